/*
 * Loads antenna data from text files into static lists that the whole program shares, and writes a
 * summary of that data as XML. LoadEVMELIXAntennaList fills AntTypeList with one column, chosen by
 * language, from each CSV row. LoadHpcFiles empties AntennaList, then runs ReadHpcFile on every
 * .hpc file in a folder and appends one inner list for each file that parsed without error.
 * ReadHpcFile is a line-by-line state machine driven by bracketed tag lines. OutPutXMLFile reads
 * AntennaList, so its output reflects whatever the last LoadHpcFiles call left there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
namespace ManagerUtility
{
    public class AntennaManager
    {
        /// <summary>
        /// Type names from the last LoadEVMELIXAntennaList run, one per CSV row that had enough
        /// columns. The setter swaps in a whole new list, and later loads clear and refill that new
        /// list.
        /// </summary>
        static List<string> antTypeList = new List<string>();
        public static List<string> AntTypeList
        {
            get { return AntennaManager.antTypeList; }
            set { AntennaManager.antTypeList = value; }
        }
        /// <summary>
        /// The outer list has one entry per .hpc file that LoadHpcFiles read, in the order GetFiles
        /// returned the files. Each inner list holds that file's antennas in file order.
        /// OutPutXMLFile treats the first antenna of each inner list as naming the manufacturer for
        /// the whole group.
        /// </summary>
        static List<List<Antenna>> antennaList = new List<List<Antenna>>();
        public static List<List<Antenna>> AntennaList
        {
            get { return AntennaManager.antennaList; }
            set { AntennaManager.antennaList = value; }
        }
        /// <summary>
        /// Loading antenna type list
        /// </summary>
        public static bool LoadEVMELIXAntennaList(string fileName,string lang)
        {
            // Returns false without touching AntTypeList when the path is null, empty or not an
            // existing file. Otherwise the list is cleared and refilled. If a read error is thrown
            // part-way, the rows read so far stay in the list and the method returns false.
            bool b = false;
            //检查
            if (fileName == null || fileName.Length == 0 || File.Exists(fileName) == false) return false;
            string str = fileName;
            string row = "";
            string[] cols = null;
            string spliter = ",";
            char[] chs = spliter.ToCharArray();
            // Column 1 is taken for "zh-cn" and column 2 for every other language value, null
            // included. Example: the row "a , b , c" trims to a, b and c, which gives "b" for
            // zh-cn and "c" otherwise.
            int pos = lang == "zh-cn" ? 1 : 2;
            StreamReader sr = null;
            try
            {
                // What Encoding.Default means depends on the runtime and the machine, so non-ASCII
                // names read correctly only if the file uses that encoding.
                sr = new StreamReader(str, Encoding.Default);
                antTypeList.Clear();
                while (!sr.EndOfStream)
                {
                    row = sr.ReadLine();
                    if (row.Length == 0) continue;
                    cols = row.Split(chs);
                    for (int i = 0; i < cols.Length; i++) cols[i] = cols[i].Trim();
                    // Rows with too few columns for the chosen index are skipped instead of
                    // failing the load.
                    if (pos < cols.Length)
                    {
                        antTypeList.Add(cols[pos]);
                    }
                }
                b = true;
            }
            catch (Exception ex)
            {
                b = false;
            }
            // The reader is closed after the catch, so it is released on both the success path and
            // the error path.
            if (sr != null) sr.Close();
            return b;
        }
        /// <summary>
        /// Load  .hpc Files
        /// </summary>
        public static bool LoadHpcFiles(string directory)
        {
            // Returns false, leaving AntennaList as it was, only when the folder does not exist;
            // otherwise AntennaList is emptied first. A file that fails to parse sets the result
            // to false but does not stop the loop, so the remaining files are still loaded and
            // their lists kept.
            string dir = directory;
            string str = "";
            DirectoryInfo di = null;
            List<Antenna> antList = null;
            bool ok = true;
            //检查
            if (Directory.Exists(dir) == false) return false;
            di = new DirectoryInfo(dir);
            ClearAntennaList();
            // GetFiles lists only the top level of the folder, so .hpc files in subfolders are not
            // read.
            FileInfo[] fl = di.GetFiles();
            foreach (FileInfo fi in fl)
            {
                str = Path.GetExtension(fi.Name);
                // 读取Hpc文件
                if (str.ToLower() == ".hpc")
                {
                    antList = new List<Antenna>();
                    // A file's list is added only if its read finished without error. A file that
                    // failed part-way is dropped together with any antennas it had already
                    // produced.
                    if (ReadHpcFile(fi.DirectoryName + "\\" + fi.Name, ref antList))
                        antennaList.Add(antList);
                    else
                        ok = false;
                }
            }
            return ok;
        }

        /// <summary>
        /// These are the tag lines that drive ReadHpcFile. A line counts as a tag only when it
        /// equals one of these strings exactly, with no surrounding spaces. Most tags are followed
        /// by one value line; the frequency tags are followed by a block of lines.
        /// </summary>
        static string HCPCV_STRAT_ANTENNA = "[START OF ANTENNA]";
        static string HCPCV_IS_READONLY = "[READ ONLY]";
        static string HCPCV_END_ANTENNA = "[END OF ANTENNA]";
        static string HCPCV_TYPE_ANTENNA = "[TYPE]";
        static string HCPCV_MANUFACTURER_ANTENNA = "[MANUFACTURER]";
        static string HCPCV_SATPRN_ANTENNA = "[SAT]";
        static string HCPCV_SERIALNO_ANTENNA = "[SERIAL NO]";
        static string HCPCV_DESCRIPTION_ANTENNA = "[DESCRIPTION]";
        static string HCPCV_VALID_FROM_ANTENNA = "[VALID FROM]";
        static string HCPCV_VALID_UNTIL_ANTENNA = "[VALID UNTIL]";
        static string HCPCV_DAZI_ANTENNA = "[DAZI]";
        static string HCPCV_ZEN1_ZEN2_DZEN_ANTENNA = "[ZEN1 / ZEN2 / DZEN]";
        static string HCPCV_R0_H0_DH_ANTENNA = "[R0 / H0 / DH]";
        static string HCPCV_FREQ_G01_ANTENNA = "[G01]";
        static string HCPCV_FREQ_G02_ANTENNA = "[G02]";
        static string HCPCV_FREQ_G03_ANTENNA = "[G03]";
        static string HCPCV_FREQ_R01_ANTENNA = "[R01]";
        static string HCPCV_FREQ_R02_ANTENNA = "[R02]";
        static string HCPCV_FREQ_R03_ANTENNA = "[R03]";
        static string HCPCV_FREQ_C01_ANTENNA = "[C01]";
        static string HCPCV_FREQ_C02_ANTENNA = "[C02]";
        static string HCPCV_FREQ_C03_ANTENNA = "[C03]";
        /// <summary>
        /// read hpc file function
        /// </summary>
        static bool ReadHpcFile(string hpcfile, ref List<Antenna> antList)
        {
            // Walks the file once. START creates a new Antenna and resets the azimuth row count,
            // the value tags fill in that antenna, and END appends it to antList. Lines that match
            // no tag are ignored, and an antenna with no END line is never added. The ref list is
            // appended to, not cleared. Returns false for a null list, or when any read or number
            // conversion throws.
            if (antList == null) return false;
            bool b = false;
            string str = "";
            string[] arr = null;
            string spliter = ",";
            char[] chs = spliter.ToCharArray();
            int numOfAzi = 0;
            StreamReader sr = null;
            Antenna ant = null;
            try
            {
                sr = new StreamReader(hpcfile, Encoding.Default);
                while (!sr.EndOfStream)
                {
                    str = sr.ReadLine();
                    if (str.Length == 0) continue;
                    if (str == HCPCV_STRAT_ANTENNA)
                    {
                        ant = new Antenna();
                        // The count is reset for each antenna, so an antenna without a [DAZI] line
                        // reads no azimuth rows instead of reusing the previous antenna's count.
                        numOfAzi=0;
                        continue;
                    }
                    else if (str == HCPCV_END_ANTENNA)
                    {
                        if (ant != null)
                        {
                            antList.Add(ant);

                            ant = null;
                        }
                        continue;
                    }
                    else if (str == HCPCV_IS_READONLY)
                    {
                        // The value line is read even when no antenna is open. It is consumed and
                        // dropped, so it is never tested as a possible tag.
                        str = sr.ReadLine();
                        if (ant != null)
                        {
                            // The flag is stored as an integer: 0 gives false and any other number
                            // gives true. A non-numeric line throws, which fails the whole file.
                            ant.IsReadOnly = Convert.ToBoolean(Convert.ToInt32(str));
                        }
                        continue;
                    }
                    else if (str == HCPCV_TYPE_ANTENNA)
                    {
                        str = sr.ReadLine();
                        if (ant != null)
                        {
                            ant.Type = str;
                        }
                        continue;
                    }
                    else if (str == HCPCV_MANUFACTURER_ANTENNA)
                    {
                        str = sr.ReadLine();
                        if (ant != null)
                        {
                            ant.Manufacturer = str;
                        }
                        continue;
                    }
                    else if (str == HCPCV_SATPRN_ANTENNA)
                    {
                        str = sr.ReadLine();
                        if (ant != null)
                        {
                            ant.Sat = Convert.ToInt32(str);
                        }
                        continue;
                    }
                    else if (str == HCPCV_SERIALNO_ANTENNA)
                    {
                        str = sr.ReadLine();
                        if (ant != null)
                        {
                            ant.Code = str;
                        }
                        continue;
                    }
                    else if (str == HCPCV_DESCRIPTION_ANTENNA)
                    {
                        str = sr.ReadLine();
                        if (ant != null)
                        {
                            ant.Description = str;
                        }
                        continue;
                    }
                    else if (str == HCPCV_VALID_FROM_ANTENNA)
                    {
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        if (ant != null)
                        {
                            // At most the first six fields are copied and any extra fields are
                            // ignored. If there are fewer, the remaining ValidFrom entries keep
                            // the values the new Antenna started with.
                            for (int i = 0; i < arr.Length && i < 6; i++)
                            {
                                ant.ValidFrom[i] = Convert.ToDouble(arr[i], CultureInfo.InvariantCulture);
                            }
                        }
                        continue;
                    }
                    else if (str == HCPCV_VALID_UNTIL_ANTENNA)
                    {
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        if (ant != null)
                        {
                            for (int i = 0; i < arr.Length && i < 6; i++)
                            {
                                ant.ValidUntil[i] = Convert.ToDouble(arr[i], CultureInfo.InvariantCulture);
                            }
                        }
                        continue;
                    }
                    else if (str == HCPCV_DAZI_ANTENNA)
                    {
                        str = sr.ReadLine();
                        if (ant != null)
                        {
                            ant.DAzimuth = Convert.ToDouble(str, CultureInfo.InvariantCulture);
                            // This is the number of azimuth rows per frequency block, counting
                            // both 0 and 360 degrees. Example: DAZI 5 gives 360/5+1 = 73 rows, and
                            // DAZI 7 gives (int)(51.43+1) = 52. A DAZI of 0 or less leaves the
                            // count as it was, which is 0 unless an earlier [DAZI] line in this
                            // antenna set it.
                            if (ant.DAzimuth > 0) numOfAzi = (int)(360 / ant.DAzimuth + 1);
                        }
                        continue;
                    }
                    else if (str == HCPCV_ZEN1_ZEN2_DZEN_ANTENNA)
                    {
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        if (ant != null)
                        {
                            // A missing trailing field leaves its property unset; fields beyond
                            // the third are ignored.
                            if (arr.Length > 0)
                            {
                                ant.Zenith0 = Convert.ToDouble(arr[0], CultureInfo.InvariantCulture);
                            }
                            if (arr.Length > 1)
                            {
                                ant.Zenith = Convert.ToDouble(arr[1], CultureInfo.InvariantCulture);
                            }
                            if (arr.Length > 2)
                            {
                                ant.DZenith = Convert.ToDouble(arr[2], CultureInfo.InvariantCulture);
                            }
                        }
                        continue;
                    }
                    else if (str == HCPCV_R0_H0_DH_ANTENNA)
                    {
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        if (ant != null)
                        {
                            if (arr.Length > 0)
                            {
                                ant.Radius = Convert.ToDouble(arr[0], CultureInfo.InvariantCulture);
                            }
                            if (arr.Length > 1)
                            {
                                ant.ToPhase = Convert.ToDouble(arr[1], CultureInfo.InvariantCulture);
                            }
                            if (arr.Length > 2)
                            {
                                ant.ToBottom = Convert.ToDouble(arr[2], CultureInfo.InvariantCulture);
                            }
                        }
                        continue;
                    }
                    else if (str == HCPCV_FREQ_G01_ANTENNA)
                    {
                        // Outside an antenna only the tag line is skipped. Its data lines then
                        // fall through the loop as unmatched lines and are ignored, unless one of
                        // them happens to equal a tag.
                        if (ant == null) continue;
                        #region g01
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            // Offset values and values without azimuth are multiplied by 0.001 as
                            // they are read, while the azimuth rows below are stored as read.
                            // Values from every block of the same system go into one flat list, in
                            // file order.
                            ant.OffGPS.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture) * 0.001);
                        }
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.VarGPS.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture) * 0.001);
                        }
                        // Reads numOfAzi lines, one per azimuth step, each into a new list in
                        // VarGPSAzi. The [DAZI] line must therefore come before this block for the
                        // row count to match the file.
                        for (int i = 0; i < numOfAzi; i++)
                        {
                            ant.VarGPSAzi.Add(new List<double>());
                            List<double> listPatternGPS = ant.VarGPSAzi[i];
                            str = sr.ReadLine();
                            arr = str.Split(chs);
                            for (int j = 0; j < arr.Length; j++)
                            {
                                listPatternGPS.Add(Convert.ToDouble(arr[j], CultureInfo.InvariantCulture));
                            }
                        }
                        #endregion
                        continue;
                    }
                    else if (str == HCPCV_FREQ_G02_ANTENNA)
                    {
                        if (ant == null) continue;
                        #region g02
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.OffGPS.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.VarGPS.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        for (int i = 0; i < numOfAzi; i++)
                        {
                            // G02 appends to the azimuth lists that G01 created instead of making
                            // new ones. [G01] must therefore come before [G02] in the same
                            // antenna, with the same row count; otherwise the index is out of
                            // range and the exception fails the whole file.
                            List<double> listPatternGPS = ant.VarGPSAzi[i];
                            str = sr.ReadLine();
                            arr = str.Split(chs);
                            for (int j = 0; j < arr.Length; j++)
                            {
                                listPatternGPS.Add(Convert.ToDouble(arr[j], CultureInfo.InvariantCulture));
                            }
                        }
                        #endregion
                        continue;
                    }
                    else if (str == HCPCV_FREQ_G03_ANTENNA)
                    {
                        // Only the tag is consumed. The G03 data lines match no tag and are
                        // skipped one at a time.
                        continue;
                    }
                    else if (str == HCPCV_FREQ_R01_ANTENNA)
                    {
                        if (ant == null) continue;
                        #region r01
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.OffGLO.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.VarGLO.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        for (int i = 0; i < numOfAzi; i++)
                        {
                            // Same layout as the GPS blocks: R01 creates the azimuth lists and R02
                            // appends to them.
                            ant.VarGLOAzi.Add(new List<double>());
                            List<double> listPatternGLO = ant.VarGLOAzi[i];
                            str = sr.ReadLine();
                            arr = str.Split(chs);
                            for (int j = 0; j < arr.Length; j++)
                            {
                                listPatternGLO.Add(Convert.ToDouble(arr[j], CultureInfo.InvariantCulture));
                            }
                        }
                        #endregion
                        continue;
                    }
                    else if (str == HCPCV_FREQ_R02_ANTENNA)
                    {
                        if (ant == null) continue;
                        #region r02
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.OffGLO.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.VarGLO.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        for (int i = 0; i < numOfAzi; i++)
                        {
                            // Needs VarGLOAzi to have been filled by an earlier [R01] block of the
                            // same antenna.
                            List<double> listPatternGLO = ant.VarGLOAzi[i];
                            str = sr.ReadLine();
                            arr = str.Split(chs);
                            for (int j = 0; j < arr.Length; j++)
                            {
                                listPatternGLO.Add(Convert.ToDouble(arr[j], CultureInfo.InvariantCulture));
                            }
                        }
                        #endregion
                        continue;
                    }
                    else if (str == HCPCV_FREQ_R03_ANTENNA)
                    {
                        // Only the tag is consumed; the R03 data lines that follow match no tag
                        // and are skipped.
                        continue;
                    }
                    else if (str == HCPCV_FREQ_C01_ANTENNA)
                    {
                        if (ant == null) continue;
                        #region c01
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.OffBDS.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.VarBDS.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        for (int i = 0; i < numOfAzi; i++)
                        {
                            // Same layout again: C01 creates the BDS azimuth lists that C02 later
                            // extends.
                            ant.VarBDSAzi.Add(new List<double>());
                            List<double> listPatternBDS = ant.VarBDSAzi[i];
                            str = sr.ReadLine();
                            arr = str.Split(chs);
                            for (int j = 0; j < arr.Length; j++)
                            {
                                listPatternBDS.Add(Convert.ToDouble(arr[j], CultureInfo.InvariantCulture));
                            }
                        }
                        #endregion
                        continue;
                    }
                    else if (str == HCPCV_FREQ_C02_ANTENNA)
                    {
                        if (ant == null) continue;
                        #region c02
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.OffBDS.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        str = sr.ReadLine();
                        arr = str.Split(chs);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            ant.VarBDS.Add(Convert.ToDouble(arr[i], CultureInfo.InvariantCulture)*0.001);
                        }
                        for (int i = 0; i < numOfAzi; i++)
                        {
                            // Needs VarBDSAzi to have been filled by an earlier [C01] block of the
                            // same antenna.
                            List<double> listPatternBDS = ant.VarBDSAzi[i];
                            str = sr.ReadLine();
                            arr = str.Split(chs);
                            for (int j = 0; j < arr.Length; j++)
                            {
                                listPatternBDS.Add(Convert.ToDouble(arr[j], CultureInfo.InvariantCulture));
                            }
                        }
                        #endregion
                        continue;
                    }
                    else if (str == HCPCV_FREQ_C03_ANTENNA)
                    {
                        // Only the tag is consumed; the C03 data lines that follow are skipped as
                        // unmatched lines.
                        continue;
                    }

                }//end of while
                b = true;
            }
            catch (Exception ex)
            {
                b = false;
            }
            // Closing the reader after the catch releases the file whether parsing finished or
            // threw.
            if (sr != null) sr.Close();
            return b;
        }
        /// <summary>
        /// output antenna files
        /// </summary>
        public static bool OutPutXMLFile(string fileName)
        {
            // Writes an AntennaInfo element containing ipAntennaTypes, which holds one
            // manufactureName element per non-empty inner list of AntennaList. Each of those holds
            // one type element per antenna. A null path returns false. The writer is created
            // before the try, so an error opening the file reaches the caller instead of producing
            // false.
            bool b = false;
            if (fileName == null) return false;
            // A null encoding makes XmlTextWriter write UTF-8 and leave the encoding attribute out
            // of the declaration.
            XmlTextWriter myXmlTextWriter = new XmlTextWriter(fileName, null);
            try
            {
                myXmlTextWriter.Formatting = Formatting.Indented;
                // Passing false writes standalone="no" in the XML declaration.
                myXmlTextWriter.WriteStartDocument(false);
                myXmlTextWriter.WriteStartElement("AntennaInfo");
                myXmlTextWriter.WriteStartElement("ipAntennaTypes");
                // body
                for (int i = 0; i < antennaList.Count; i++)
                {
                    List<Antenna> antList = antennaList[i];
                    if (antList == null || antList.Count == 0) continue;
                    myXmlTextWriter.WriteStartElement("manufactureName");
                    // The group is named after its first antenna's manufacturer; the other
                    // antennas in the list are not checked against it.
                    myXmlTextWriter.WriteAttributeString("name", antList[0].Manufacturer);

                    for (int j = 0; j < antList.Count; j++)
                    {
                        Antenna antenna = antList[j];
                        if (antenna == null) continue;
                        myXmlTextWriter.WriteElementString("type", antenna.Type);
                    }

                    myXmlTextWriter.WriteEndElement();
                }
                // These two calls close ipAntennaTypes and then AntennaInfo.
                myXmlTextWriter.WriteEndElement();
                myXmlTextWriter.WriteEndElement();

                b = true;
            }
            catch (Exception ex)
            {
                b = false;
            }
            // Flush and Close run on both the success and the error path, so anything written
            // before an error still reaches the file.
            if (myXmlTextWriter != null)
            {
                myXmlTextWriter.Flush();
                myXmlTextWriter.Close();
            }
            return b;

        }
        /// <summary>
        /// Empties every inner list before dropping them from the outer list, so any code still
        /// holding one of the old inner lists sees it empty as well. LoadHpcFiles calls this before
        /// reloading.
        /// </summary>
        private static void ClearAntennaList()
        {
            if (antennaList == null) return;
            for(int i=0;i<antennaList.Count;i++)
            {
                if(antennaList[i]!=null) antennaList[i].Clear();
            }
            antennaList.Clear();
        }
    }
}
