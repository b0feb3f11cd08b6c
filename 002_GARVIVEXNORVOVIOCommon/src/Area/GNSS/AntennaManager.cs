/*
 * Loads antenna calibration records from every .hpc file in the Assets\Ant folder under the
 * application base directory. LoadHpcFiles resets both public lists and hands each matching file
 * to ReadHpcFile. ReadHpcFile parses line-based sections between start and end markers into
 * AntannaParameter objects. A scratch list is cleared for each file and its contents appended to
 * AntennaList, while type names go straight into AntennaTypeList during parsing. ReadHpcFile adds
 * to AntennaTypeList, so it only works after LoadHpcFiles has created that list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS
{
    public class AntennaManager
    {
        /// <summary>
        /// Section markers are matched against whole lines exactly, case-sensitive and without
        /// trimming, so a marker line with trailing spaces is treated as an unknown line and
        /// ignored.
        /// </summary>
        private string HCPCV_STRAT_ANTENNA = "[START OF ANTENNA]";
        private string HCPCV_END_ANTENNA = "[END OF ANTENNA]";
        private string HCPCV_TYPE_ANTENNA = "[TYPE]";
        private string HCPCV_MANUFACTURER_ANTENNA = "[MANUFACTURER]";
        private string HCPCV_R0_H0_DH_ANTENNA = "[R0 / H0 / DH]";
        private string HCPCV_FREQ_G01_ANTENNA = "[G01]";
        private string HCPCV_FREQ_G02_ANTENNA = "[G02]";
        private string HCPCV_FREQ_R01_ANTENNA = "[R01]";
        private string HCPCV_FREQ_R02_ANTENNA = "[R02]";
        private string HCPCV_FREQ_C01_ANTENNA = "[C01]";
        private string HCPCV_FREQ_C02_ANTENNA = "[C02]";

        /// <summary>
        /// Collects every type name read, in file order, without removing duplicates. A name is
        /// added when its TYPE section is read, even if that antenna never gets an end marker and
        /// so never reaches AntennaList.
        /// </summary>
        public List<string> AntennaTypeList { get; set; }

        /// <summary>
        /// Both lists stay null until LoadHpcFiles first finds the folder.
        /// </summary>
        public List<AntannaParameter> AntennaList { get; set; }

        /// <summary>
        /// Returns false only when the folder is missing, and leaves the previous lists untouched
        /// in that case; otherwise returns true, even when no file matches or a file fails to
        /// parse.
        /// </summary>
        public bool LoadHpcFiles()
        {
            string currentPath = AppDomain.CurrentDomain.BaseDirectory;
            string antPath = currentPath + @"Assets\Ant";

            if (!Directory.Exists(antPath))
            {
                return false;
            }

            DirectoryInfo d = new DirectoryInfo(antPath);
            List<AntannaParameter> antList = new List<AntannaParameter>();
            AntennaTypeList = new List<string>();
            AntennaList = new List<AntannaParameter>();

            foreach (FileInfo file in d.GetFiles())
            {
                string extension = Path.GetExtension(file.Name);
                // Lower-casing makes the extension check case-insensitive, so a file named FOO.HPC
                // is read too.
                if (extension.ToLower() == ".hpc")
                {
                    // Clearing before each file keeps AddRange from copying the previous file's
                    // antennas a second time.
                    antList.Clear();
                    this.ReadHpcFile(file.DirectoryName + "\\" + file.Name, ref antList);
                    AntennaList.AddRange(antList);
                }
            }

            return true;
        }

        /// <summary>
        /// Walks the file one line at a time: a START line opens a new record, header lines fill it
        /// from the line that follows, and an END line moves it into antList. A record that never
        /// sees END is dropped, and a second START before END discards the open one.
        /// </summary>
        private void ReadHpcFile(string hpcfile, ref List<AntannaParameter> antList)
        {
            if (antList == null) return;
            StreamReader sr = null;
            AntannaParameter antannaParameter = null;
            try
            {
                // Encoding.Default is the system code page, so how non-ASCII names are read
                // depends on the machine's locale.
                sr = new StreamReader(hpcfile, System.Text.Encoding.Default);

                string dot = ",";
                char[] delimiterChars = dot.ToCharArray();

                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    if (line.Length == 0) continue;
                    if (line == HCPCV_STRAT_ANTENNA)
                    {
                        antannaParameter = new AntannaParameter();
                        continue;
                    }
                    if (line == HCPCV_END_ANTENNA)
                    {
                        if (antannaParameter != null)
                        {
                            antList.Add(antannaParameter);
                            antannaParameter = null;
                        }
                        continue;
                    }
                    if (line == HCPCV_TYPE_ANTENNA)
                    {
                        // The value is always taken from the next line; if the header is the last
                        // line, ReadLine returns null, and that null is stored as the type and
                        // added to AntennaTypeList.
                        line = sr.ReadLine();
                        if (antannaParameter != null)
                        {
                            antannaParameter.Type = line;
                            AntennaTypeList.Add(line);
                        }
                        continue;
                    }
                    if (line == HCPCV_MANUFACTURER_ANTENNA)
                    {
                        line = sr.ReadLine();
                        if (antannaParameter != null)
                        {
                            antannaParameter.Manufacturer = line;
                        }
                        continue;
                    }
                    if (line == HCPCV_R0_H0_DH_ANTENNA)
                    {
                        line = sr.ReadLine();
                        string[] strArray = line.Split(delimiterChars);
                        if (antannaParameter != null)
                        {
                            if (strArray.Length > 0) antannaParameter.Radius = Convert.ToDouble(strArray[0], CultureInfo.InvariantCulture);
                            if (strArray.Length > 1) antannaParameter.ToPhase = Convert.ToDouble(strArray[1], CultureInfo.InvariantCulture);
                            if (strArray.Length > 2) antannaParameter.ToBottom = Convert.ToDouble(strArray[2], CultureInfo.InvariantCulture);
                        }
                        continue;
                    }
                    if (line == HCPCV_FREQ_G01_ANTENNA)
                    {
                        // Frequency sections check for an open record before reading the value
                        // line. Outside a record, that line is left to the loop and ignored as an
                        // unknown line.
                        if (antannaParameter == null) continue;
                        line = sr.ReadLine();
                        string[] strArray = line.Split(delimiterChars);
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            // Each field is scaled by 1e-3, e.g. 1.5,2.0,60.3 becomes 0.0015,
                            // 0.002, 0.0603. G01 and G02 both append to OffGPS, so after both
                            // sections the list holds the G01 values followed by the G02 values.
                            antannaParameter.OffGPS.Add(Convert.ToDouble(strArray[i], CultureInfo.InvariantCulture) * 1e-3);
                        }
                        continue;
                    }
                    if (line == HCPCV_FREQ_G02_ANTENNA)
                    {
                        if (antannaParameter == null) continue;
                        line = sr.ReadLine();
                        string[] strArray = line.Split(delimiterChars);
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            antannaParameter.OffGPS.Add(Convert.ToDouble(strArray[i], CultureInfo.InvariantCulture) * 1e-3);
                        }
                        continue;
                    }
                    if (line == HCPCV_FREQ_R01_ANTENNA)
                    {
                        if (antannaParameter == null) continue;
                        line = sr.ReadLine();
                        string[] strArray = line.Split(delimiterChars);
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            // R01 and R02 share OffGLO the same way, in file order.
                            antannaParameter.OffGLO.Add(Convert.ToDouble(strArray[i], CultureInfo.InvariantCulture) * 1e-3);
                        }
                        continue;
                    }
                    if (line == HCPCV_FREQ_R02_ANTENNA)
                    {
                        if (antannaParameter == null) continue;
                        line = sr.ReadLine();
                        string[] strArray = line.Split(delimiterChars);
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            antannaParameter.OffGLO.Add(Convert.ToDouble(strArray[i], CultureInfo.InvariantCulture) * 1e-3);
                        }
                        continue;
                    }
                    if (line == HCPCV_FREQ_C01_ANTENNA)
                    {
                        if (antannaParameter == null) continue;
                        line = sr.ReadLine();
                        string[] strArray = line.Split(delimiterChars);
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            // C01 and C02 likewise both append to OffBDS in file order.
                            antannaParameter.OffBDS.Add(Convert.ToDouble(strArray[i], CultureInfo.InvariantCulture) * 1e-3);
                        }
                        continue;
                    }
                    if (line == HCPCV_FREQ_C02_ANTENNA)
                    {
                        if (antannaParameter == null) continue;
                        line = sr.ReadLine();
                        string[] strArray = line.Split(delimiterChars);
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            antannaParameter.OffBDS.Add(Convert.ToDouble(strArray[i], CultureInfo.InvariantCulture) * 1e-3);
                        }
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse or I/O error is logged and ends reading of this file only. Records
                // completed before the error stay in antList, and the caller still appends them.
                AppBase.Log.Error(ex);
            }
            finally
            {
                if (sr != null) sr.Close();
            }
        }
    }
}
