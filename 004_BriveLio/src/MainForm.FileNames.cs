/*
 * Holds shared static settings for the main form: the program folder with a trailing backslash,
 * file extensions that each include the leading dot, two configuration file names, a table of
 * query columns, and global quality-check and RINEX option objects that any form can read or
 * change.
 */
using System.Windows.Forms;

namespace BriveLio
{	
    public partial class MainForm
	{
        /// <summary>
        /// Built by appending a backslash to the startup folder, so a bare file name can be
        /// concatenated to it directly.
        /// </summary>
        public static string localAppDataPath = Application.StartupPath + "\\";
		//文件扩展名，包括小数点
        public static string dotqc = ".qc";	//质量检测报告，扩展名
		public static string dotqcsql = ".qcsql";
        public static string dotac = ".ac";	//自动检查报告
        public static string dotqa = ".qa";	//人工检查报告
        public static string dothtml = ".html";	//网页，扩展名
        public static string dotqs = ".qs";		//质量报表内容
        public static string dotepok = ".epok";
        public static string dotphs = ".phs";
        public static string dotsnrsky = ".snrsky";
        public static string dotmpsky = ".mpsky";
        public static string dotsatnum = ".satnum";
        public static string dotmp = ".mp";
		public static string recvSetFileName = "Recv.conf";
        public static string prjectSettingFileName = "Proj.log";
        /// <summary>
        /// One shared, non-generic table for the whole process; it starts empty and is filled
        /// elsewhere.
        /// </summary>
        public static System.Collections.Hashtable hashQueryTableCols = new System.Collections.Hashtable();


        //针对在计算机中建立工程目录，存储相关信息

        public static IxbeVex.QCSettingParamCLR glb_qcsetting = new IxbeVex.QCSettingParamCLR();

        public static RINEXOptionProptery glb_rnxoption = new RINEXOptionProptery();

    }
}
