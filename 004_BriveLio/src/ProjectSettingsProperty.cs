/*
 * Holds the project settings, exposes them through attributes a property grid reads in basic, auto
 * check, observation file and database categories, and keeps them in a text file of tag,value
 * lines. Construction sets defaults, points the project folder at a Projects directory under the
 * application start folder, creates it and refills the file type dropdown. Save writes every
 * field; Read matches each line's tag and overwrites only the fields it finds, so absent lines
 * keep their current values. A project path, from the editor or from the file, goes through
 * IsPathValid, which creates a missing folder.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace BriveLio
{
    /// <summary>
    /// Serializable covers .NET serialization of the object; the settings file written by Save is a
    /// separate text format.
    /// </summary>
    [Serializable()]
    public class ProjectSettingsProperty : GlobalizedObject
    {
        #region 属性列表

        /// <summary>
        /// Keys handed to GlobalizedCategory that group the properties below into four categories.
        /// </summary>
        private const String attrPrjBasicSetting = "Basic";
        private const String attrPrjAcSetting = "AutoCheckSetting";
        private const String attrPrjObsFileSetting = "ObsFileSetting";
        private const String attrDataBaseSetting = "DataBaseSetting";

        /// <summary>
        /// Separator between tag and value. Read splits each line at its first comma only, so a
        /// value may itself contain commas: a saved path D:\a,b\ reads back as D:\a,b\.
        /// </summary>
        private const String seperator = ",";
        /// <summary>
        /// Each setting is one line of tag, comma, value, for example &gt;AntID,0 for the default
        /// antenna id. Read compares the trimmed first field against these constants exactly, so
        /// the case and the leading &gt; must match.
        /// </summary>
        private const String tagPrjPath = ">PrjPath";
        private const String tagIntervalForGraphics = ">GraphicsInterval";
        private const String tagAcBTSuccRateMin = ">BTSuccRateMin";
        private const String tagAcMaxSearchingTime = ">MaxSearching";
        private const String tagDiffMessageTotal = ">DiffMsgTotal";
        private const String tagDiffMessageMinAccepted = ">DiffMsgMinAccepted";
        private const String tagCORSLoginTimeout = ">CORSLoginTimeout";
        private const String tagCombineToType = ">CombineToType";
        private const String tagAntID = ">AntID";

        /// <summary>
        /// Database lines use the same tag,value layout as the project lines above.
        /// </summary>
        private const String tagUseDataBase = ">UseDataBase";
        private const String tagDataSource = ">DataSource";
        private const String tagDataBaseName = ">DataBaseName";
        private const String tagUser = ">User";
        private const String tagPassWord = ">PassWord";



        #endregion

        /// <summary>
        /// projectPath starts empty and is replaced in the constructor by the default Projects
        /// folder.
        /// </summary>
        private String projectPath = "";//工程存放路径
        private Double intervalForGraphics = 60;//绘图中显示的时段长度
        private FileType combineToType = FileType.RINEXFILE;
        private Int32 antID = 0;

        /// <summary>
        /// Kept as a fraction, so 0.95 means 95 percent; the editor edits it through
        /// AcBTSuccRateMinPercent, and the file stores the fraction.
        /// </summary>
        private Double acBTSuccRateMin = 0.95;//基线向量检核：基线结算中固定的最小比率
        private Double acMaxSearchingTime = 60;//基线向量检核：从数据文件起始搜索新文件的最长时段
        private Int32 acDiffMessageTotal = 120;//基线向量检核：用于基线解算的模拟RTK差分数据总数
        private Int32 acDiffMessageMinAccepted = 100;//基线向量检核：基线解算过程中，最少有多少差分数据量能正常完成解算（一半成功率）
        private Double acCORSLoginTimeout = 120;//基线向量检核：登录CORS的超时时间

        /// <summary>
        /// The editor only switches useDataBase on after the user confirms the prompt in
        /// UseDataBase; Read sets the field directly, with no prompt.
        /// </summary>
        private bool useDataBase = false;
        private String dataSource = "SQLSERVER2008";
        private String dataBaseName = "BriveLio";
        private String usr = "sa";
        private String pwd = "<db-password>";

        /// <summary>
        /// Supplies the warning text that UseDataBase shows, looked up in the
        /// BriveLio.ProjectSettingsProperty resources of this assembly.
        /// </summary>
        private ResourceManager rm = new ResourceManager("BriveLio.ProjectSettingsProperty", Assembly.GetExecutingAssembly());
        
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ProjectSettingsProperty()
        {
            this.acBTSuccRateMin = 0.95;//基线向量检核：基线结算中固定的最小比率
            this.acMaxSearchingTime = 60;//基线向量检核：从数据文件起始搜索新文件的最长时段
            this.acDiffMessageTotal = 120;//基线向量检核：用于基线解算的模拟RTK差分数据总数
            this.acDiffMessageMinAccepted = 100;//基线向量检核：基线解算过程中，最少有多少差分数据量能正常完成解算（一半成功率）
            this.acCORSLoginTimeout = 120;//基线向量检核：登录CORS的超时时间

            // The path has to be set before the existence check below, because the field starts as
            // an empty string.
            this.InitializeProjectPath();
            // Refills the list that the CombineToTypeStr dropdown offers.
            this.InitializeFileTypeList();
            // Creates the default Projects folder on first run; an exception from CreateDirectory
            // is not caught here and ends construction.
            if (!System.IO.Directory.Exists(this.projectPath))
                System.IO.Directory.CreateDirectory(this.projectPath);
        }

        #region 初始化参数

        /// <summary>
        /// 初始化文件类型列表
        /// </summary>
        public void InitializeFileTypeList()
        {
            // Values is static and shared by every FileTypeStringConverter, so it is cleared
            // first; otherwise each new settings object would add another copy of the five names.
            // CombineToTypeStr maps names by comparing strings, so the order here only affects how
            // the dropdown is shown.
            FileTypeStringConverter.Values.Clear();
            FileTypeStringConverter.Values.Add(BriveLio.Properties.Resources.strFileRINEX);
            FileTypeStringConverter.Values.Add(BriveLio.Properties.Resources.strFileHCN);
            FileTypeStringConverter.Values.Add(BriveLio.Properties.Resources.strFileTrimbleBD9);
            FileTypeStringConverter.Values.Add(BriveLio.Properties.Resources.strFileNovatelNOV);
            FileTypeStringConverter.Values.Add(BriveLio.Properties.Resources.strFileHemisphere);
        }
        /// <summary>
        /// 初始化当前工程目录
        /// </summary>
        private void InitializeProjectPath()
        {
            // Application.StartupPath has no trailing separator, so both backslashes are added and
            // the result always ends in one, for example C:\Tool\Projects\.
            this.projectPath = Application.StartupPath + "\\Projects\\";
        }

        #endregion

        #region 保存与读取所有参数

        /// <summary>
        /// Overwrites the file MainForm.prjectSettingFileName under MainForm.localAppDataPath with
        /// one tag,value line per field. Numbers are written with the current culture's formatting
        /// and booleans as True or False, which bool.Parse in Read accepts.
        /// </summary>
        public void Save(String prjFile)
        {
            System.IO.StreamWriter sw = null;
            try
            {
                // Passing false for append truncates an existing file. Encoding.Default is the
                // system ANSI code page, and Read opens the file with the same encoding.
                sw = new System.IO.StreamWriter(MainForm.localAppDataPath + MainForm.prjectSettingFileName, false, Encoding.Default);

                sw.Write(tagPrjPath);
                sw.Write(seperator);
                sw.WriteLine(this.projectPath);

                sw.Write(tagIntervalForGraphics);
                sw.Write(seperator);
                sw.WriteLine(this.intervalForGraphics);

                sw.Write(tagAcBTSuccRateMin);
                sw.Write(seperator);
                sw.WriteLine(this.acBTSuccRateMin);

                sw.Write(tagAcMaxSearchingTime);
                sw.Write(seperator);
                sw.WriteLine(this.acMaxSearchingTime);

                sw.Write(tagDiffMessageTotal);
                sw.Write(seperator);
                sw.WriteLine(this.acDiffMessageTotal);

                sw.Write(tagDiffMessageMinAccepted);
                sw.Write(seperator);
                sw.WriteLine(this.acDiffMessageMinAccepted);

                sw.Write(tagCORSLoginTimeout);
                sw.Write(seperator);
                sw.WriteLine(this.acCORSLoginTimeout);

                sw.Write(tagCombineToType);
                sw.Write(seperator);
                // The enum is written as its underlying integer, and Read casts that integer back
                // to FileType.
                sw.WriteLine((Int32)combineToType);

                sw.Write(tagAntID);
                sw.Write(seperator);
                sw.WriteLine(this.antID);

                sw.Write(tagUseDataBase);
                sw.Write(seperator);
                sw.WriteLine(this.useDataBase);

                sw.Write(tagDataSource);
                sw.Write(seperator);
                sw.WriteLine(this.dataSource);

                sw.Write(tagDataBaseName);
                sw.Write(seperator);
                sw.WriteLine(this.dataBaseName);

                sw.Write(tagUser);
                sw.Write(seperator);
                sw.WriteLine(this.usr);

                sw.Write(tagPassWord);
                sw.Write(seperator);
                sw.WriteLine(this.pwd);

                sw.Close();
            }
            catch (Exception ex)
            {
                // A failure, such as a missing folder or a locked file, only shows its message in
                // a box and is not rethrown, so the caller gets no exception.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closes the writer when an exception skipped the Close inside the try block.
                if (sw != null)
                    sw.Close();
            }
        }

        /// <summary>
        /// Loads from MainForm.localAppDataPath plus prjFile. Each recognised tag overwrites one
        /// field; unknown tags, blank lines and lines without a comma are skipped. A missing file,
        /// or the first value that fails to parse (for example &gt;DiffMsgTotal,abc), ends reading
        /// silently in the empty catch, so fields read before it stay updated and the rest keep
        /// their values.
        /// </summary>
        public void Read(String prjFile)
        {
            System.IO.StreamReader sr = null;

            String strLine = "";
            String[] vals = null;
            Char[] seps = seperator.ToCharArray();
            try
            {
                sr = new System.IO.StreamReader(MainForm.localAppDataPath + prjFile, Encoding.Default);
                while (!sr.EndOfStream)
                {
                    strLine = sr.ReadLine();

                    if (strLine.Length == 0)
                        continue;

                    // vals[1] holds all the text after the first comma, commas included.
                    vals = strLine.Split(seps, 2);
                    if (vals == null || vals.Length < 2)
                        continue;

                    // Trimming removes the spaces around the tag and the value, so " >AntID , 3 "
                    // still sets antID to 3.
                    for (int i = 0; i < vals.Length; i++)
                        vals[i] = vals[i].Trim();

                    if (vals[0] == tagPrjPath)
                    {
                        // The path is reset to the default before it is checked, so a saved folder
                        // that cannot be created falls back to the default Projects folder and not
                        // to the earlier value.
                        InitializeProjectPath();
                        if (this.IsPathValid(vals[1]))
                            this.projectPath = vals[1];
                    }
                    else if (vals[0] == tagIntervalForGraphics)
                        this.intervalForGraphics = Double.Parse(vals[1]);
                    else if (vals[0] == tagAcBTSuccRateMin)
                        this.acBTSuccRateMin = Double.Parse(vals[1]);
                    else if (vals[0] == tagAcMaxSearchingTime)
                        this.acMaxSearchingTime = Double.Parse(vals[1]);
                    else if (vals[0] == tagDiffMessageTotal)
                        this.acDiffMessageTotal = Int32.Parse(vals[1]);
                    else if (vals[0] == tagDiffMessageMinAccepted)
                        this.acDiffMessageMinAccepted = Int32.Parse(vals[1]);
                    else if (vals[0] == tagCORSLoginTimeout)
                        this.acCORSLoginTimeout = Double.Parse(vals[1]);
                    else if (vals[0] == tagCombineToType)
                        this.combineToType = (FileType)Int32.Parse(vals[1]);
                    else if (vals[0] == tagAntID)
                        this.antID = Int32.Parse(vals[1]);
                    else if (vals[0] == tagUseDataBase)
                        this.useDataBase = bool.Parse(vals[1]);
                    else if (vals[0] == tagDataSource)
                        this.dataSource = vals[1];
                    else if (vals[0] == tagDataBaseName)
                        this.dataBaseName = vals[1];
                    else if (vals[0] == tagUser)
                        this.usr = vals[1];
                    else if (vals[0] == tagPassWord)
                        this.pwd = vals[1];
                }

            }
            catch (Exception)
            {

            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }

        #endregion

        /// <summary>
        /// The raw enum is hidden from the editor, which edits the same field through
        /// CombineToTypeStr.
        /// </summary>
        [Browsable(false)]
        public FileType CombineToType
        {
            get { return this.combineToType; }
            set { this.combineToType = value; }
        }

        #region 属性
        /// <summary>
        /// Shown under the observation file category; the setter accepts any integer.
        /// </summary>
        [GlobalizedCategory(attrPrjObsFileSetting)]
        public Int32 AntID
        {
            get { return this.antID; }
            set { this.antID = value; }
        }

        /// <summary>
        /// Editor view of combineToType: the getter maps the enum to its resource display name, and
        /// the setter maps the text back by exact string comparison. FileTypeStringConverter
        /// supplies the five names from InitializeFileTypeList as a closed dropdown.
        /// </summary>
        [RinexNameDefaultValue]
        [GlobalizedCategory(attrPrjObsFileSetting)]
        [TypeConverter(typeof(FileTypeStringConverter))]
        public String CombineToTypeStr
        {
            get
            {
                // The RINEX name is the fallback, so any enum value not tested below is also shown
                // as RINEX.
                String str = BriveLio.Properties.Resources.strFileRINEX;

                if (combineToType == FileType.HCNFILE)
                    str = BriveLio.Properties.Resources.strFileHCN;
                else if (combineToType == FileType.BD9FILE)
                    str = BriveLio.Properties.Resources.strFileTrimbleBD9;
                else if (combineToType == FileType.NOVFILE)
                    str = BriveLio.Properties.Resources.strFileNovatelNOV;
                else if (combineToType == FileType.HEMIFILE)
                    str = BriveLio.Properties.Resources.strFileHemisphere;

                return str;
            }
            set
            {
                String str = value;

                // Reset first, so text that matches none of the names below, including the RINEX
                // name itself, selects RINEXFILE.
                combineToType = FileType.RINEXFILE;

                if (str == BriveLio.Properties.Resources.strFileHCN)
                    combineToType = FileType.HCNFILE;
                else if (str == BriveLio.Properties.Resources.strFileTrimbleBD9)
                    combineToType = FileType.BD9FILE;
                else if (str == BriveLio.Properties.Resources.strFileNovatelNOV)
                    combineToType = FileType.NOVFILE;
                else if (str == BriveLio.Properties.Resources.strFileHemisphere)
                    combineToType = FileType.HEMIFILE;
            }
        }

        /// <summary>
        /// Default value for CombineToTypeStr: the RINEX display name from the resources.
        /// </summary>
        private sealed class RinexNameDefaultValueAttribute : DefaultValueAttribute
        {
            public RinexNameDefaultValueAttribute()
                : base(BriveLio.Properties.Resources.strFileRINEX)
            {
            }
        }

        [GlobalizedCategory(attrPrjBasicSetting)]
        [DefaultValue("")]
        public String ProjectPath
        {
            get { return this.projectPath; }
            set
            {
                // A path that IsPathValid rejects leaves the old value. A valid path that did not
                // exist is created as a side effect of the check.
                if (this.IsPathValid(value))
                    this.projectPath = value;
            }
        }

        /// <summary>
        /// Hidden from the editor, but Save and Read still keep it in the file.
        /// </summary>
        [GlobalizedCategory(attrPrjBasicSetting)]
        [DefaultValue(60d)]
        [Browsable(false)]
        public Double IntervalForGraphics
        {
            get { return this.intervalForGraphics; }
            set { this.intervalForGraphics = value; }
        }

        /// <summary>
        /// Percent view of acBTSuccRateMin: entering 95 stores 95 / 100.0 = 0.95, and 0.95 reads
        /// back as 95 within floating point rounding. There is no range check, so 150 stores 1.5.
        /// </summary>
        [DefaultValue(95d)]
        [GlobalizedCategory(attrPrjAcSetting)]
        public Double AcBTSuccRateMinPercent
        {
            get { return this.acBTSuccRateMin * 100; }
            set { this.acBTSuccRateMin = value / 100.0; }
        }
        /// <summary>
        /// The raw fraction, hidden from the editor.
        /// </summary>
        [Browsable(false)]
        public Double AcBTSuccRateMin
        {
            get { return this.acBTSuccRateMin; }
            set { this.acBTSuccRateMin = value; }
        }

        [DefaultValue(60d)]
        [GlobalizedCategory(attrPrjAcSetting)]
        public Double AcMaxSearchingTime
        {
            get { return this.acMaxSearchingTime; }
            set { this.acMaxSearchingTime = value; }
        }

        [GlobalizedCategory(attrPrjAcSetting)]
        [DefaultValue(120)]
        public Int32 AcDiffMessageTotal
        {
            get { return this.acDiffMessageTotal; }
            set { this.acDiffMessageTotal = value; }
        }

        /// <summary>
        /// The setter does not compare this value with AcDiffMessageTotal.
        /// </summary>
        [DefaultValue(100)]
        [GlobalizedCategory(attrPrjAcSetting)]
        public Int32 AcDiffMessageMinAccepted
        {
            get { return this.acDiffMessageMinAccepted; }
            set { this.acDiffMessageMinAccepted = value; }
        }

        [DefaultValue(120d)]
        [GlobalizedCategory(attrPrjAcSetting)]
        public Double AcCORSLoginTimeout
        {
            get { return this.acCORSLoginTimeout; }
            set { this.acCORSLoginTimeout = value; }
        }

        [GlobalizedCategory(attrDataBaseSetting)]
        [DefaultValue(false)]
        public bool UseDataBase
        {
            get { return useDataBase; }
            set 
            {
                // Assigning true opens an OK/Cancel box, and only OK stores it, so Cancel leaves
                // the previous value. Assigning false needs no confirmation. The box appears on
                // every assignment of true, even when the option is already on.
                if (value)
                {
                    DialogResult result = MessageBox.Show(rm.GetString("strSQLValidationWarning"), "", MessageBoxButtons.OKCancel);
                    if (result == DialogResult.OK)
                        useDataBase = value;
                }
                else
                    useDataBase = value;
            }
        }

        [GlobalizedCategory(attrDataBaseSetting)]
        [DefaultValue("SQLSERVER2008")]
        public String DataSource
        {
            get { return dataSource; }
            set
            {
                // Text that is empty or all whitespace is ignored and the old source is kept; any
                // other text is stored untrimmed.
                if (value.Trim().Length > 0)
                    dataSource = value;
            }
        }

        [DefaultValue("BriveLio")]
        [GlobalizedCategory(attrDataBaseSetting)]
        public String DataBaseName
        {
            get { return dataBaseName; }
            set { dataBaseName = value; }
        }

        [GlobalizedCategory(attrDataBaseSetting)]
        [DefaultValue("sa")]
        public String User
        {
            get { return usr; }
            set { usr = value; }
        }

        [GlobalizedCategory(attrDataBaseSetting)]
        [DefaultValue("<db-password>")]
        public String PassWord
        {
            get { return pwd; }
            set { pwd = value; }
        }
        #endregion

        /// <summary>
        /// 检查目录是否有效
        /// </summary>
        /// <param name="path">目标目录</param>
        /// <returns>目标目录是否有效</returns>
        public bool IsPathValid(String path)
        {
            // Returns true for an existing folder and tries to create a missing one, so true means
            // the folder exists after the call. Any exception gives false, for example from an
            // empty or malformed path or from missing permission.
            try
            {
                if (!System.IO.Directory.Exists(path))
                {
                    if (!System.IO.Directory.CreateDirectory(path).Exists)
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
