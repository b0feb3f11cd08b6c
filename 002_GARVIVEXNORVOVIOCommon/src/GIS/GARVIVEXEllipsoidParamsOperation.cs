/*
 * Loads ellipsoid definitions from the comma-separated file at ConstantPath.EllipsoidCSVPath into
 * a list of entries holding a name, a semi-major axis and a flattening value. The first line is
 * treated as a header and skipped. Each later row with at least four fields becomes one entry, and
 * a fixed "UserDefined" entry is appended at the end. Any exception while reading is logged and
 * makes the whole result null rather than a partial list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    [Serializable]
    public class GARVIVEXEllipsoidParamsOperation
    {
        public class EllipsoidParams
        {
            //椭球名称
            public string Name { get; set; }
            //索引
            public int Index { get; set; }
            //扁率
            public double Doblateness { get; set; }
            //长半径
            public double SemiMajor { get; set; }
        }

        /// <summary>
        /// Index counts only accepted rows. With a header followed by "A,x,1,2", a blank line and
        /// "B,y,3,4", the result is A at 0, B at 1, then UserDefined at -1. Column 0 gives the
        /// name, column 2 the semi-major axis and column 3 the flattening; column 1 is not read.
        /// </summary>
        public static List<EllipsoidParams> ReadEllipsoidListFile()
        {
            List<EllipsoidParams> EllipsoidList = new List<EllipsoidParams>();
            string filepath = ConstantPath.EllipsoidCSVPath;
            string lineinfo = "";
            char[] splitor = ",".ToCharArray();
            string[] sp = null;
            try
            {
                using (StreamReader sr = new StreamReader(filepath, System.Text.Encoding.Default))
                {
                sr.ReadLine();//just read the first line
                EllipsoidList.Clear();
                int number = 0;
                while (!sr.EndOfStream)//读取到结尾
                {
                    lineinfo = sr.ReadLine();
                    sp = lineinfo.Split(splitor);
                    // Rows with fewer than four fields, such as blank lines, are skipped and do
                    // not use up an index number.
                    if (sp.Length < 4)
                    {
                        continue;
                    }

                    for (int i = 0; i < sp.Length; i++)
                    {
                        sp[i] = sp[i].Trim();
                    }

                    EllipsoidParams ep = new EllipsoidParams();
                    ep.Index = number;
                    number++;
                    ep.Name = sp[0];

                    double a, f;
                    a = 0;
                    f = 0;
                    // When the text is not a number, TryParse leaves 0, so a malformed value
                    // becomes a zero axis or flattening instead of an error.
                    double.TryParse(sp[2].Trim(), out a);
                    double.TryParse(sp[3].Trim(), out f);
                    ep.SemiMajor = a;
                    ep.Doblateness = f;

                    EllipsoidList.Add(ep);
                }
                }
            }
            catch (Exception ex)
            {
                System.AppBase.Log.Error("ReadEllipsoidListFile:" + ex.Message);
                return null;
            }

            // The sentinel is only appended when the file was read without an exception. Its Index
            // of -1 keeps it apart from the 0-based file rows.
            EllipsoidParams user_difine_ep = new EllipsoidParams();
            user_difine_ep.Name = "UserDefined";
            user_difine_ep.Index = -1;
            user_difine_ep.SemiMajor = 0;
            user_difine_ep.Doblateness = 1;
            EllipsoidList.Add(user_difine_ep);

            return EllipsoidList;
        }

    }
}
