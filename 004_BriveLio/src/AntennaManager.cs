/*
 * Loads antenna reference data into two static lists shared by the whole process, and writes a
 * summary of one of them as XML. LoadHCNAntennaList fills AntTypeList with one column from each
 * line of a comma-separated file in the application's startup folder. LoadHpcFiles empties
 * AntennaList and then, for each .hpc file in the Ant subfolder, has ReadHpcFile parse the file's
 * tagged antenna records into a new inner list, so each inner list holds the antennas of one file.
 * OutPutXMLFile reads that nested list, so its output reflects whatever the most recent
 * LoadHpcFiles call left behind, or only the empty root elements if none has run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace BriveLio
{
    /// <summary>
    /// Static holder for the parsed antenna data; every member is static, so all callers share one
    /// copy of both lists and nothing here guards concurrent access.
    /// </summary>
    public class AntennaManager
    {
        /// <summary>
        /// Record markers compared against whole lines in ReadHpcFile; a record's data is kept only
        /// between a start line and the matching end line.
        /// </summary>
        private static string HCPCV_STRAT_ANTENNA = "[START OF ANTENNA]";
        private static string HCPCV_IS_READONLY = "[READ ONLY]";
        private static string HCPCV_END_ANTENNA = "[END OF ANTENNA]";

        /// <summary>
        /// Tag lines whose single following line is the value; matching is exact and case-sensitive
        /// with no trimming, so a tag with trailing spaces is treated as an unknown line and
        /// skipped.
        /// </summary>
        private static string HCPCV_TYPE_ANTENNA = "[TYPE]";
        private static string HCPCV_MANUFACTURER_ANTENNA = "[MANUFACTURER]";
        private static string HCPCV_SATPRN_ANTENNA = "[SAT]";
        private static string HCPCV_SERIALNO_ANTENNA = "[SERIAL NO]";
        private static string HCPCV_DESCRIPTION_ANTENNA = "[DESCRIPTION]";

        /// <summary>
        /// Tag lines whose following line holds comma-separated numbers, parsed with the invariant
        /// culture so a dot is always the decimal separator.
        /// </summary>
        private static string HCPCV_VALID_FROM_ANTENNA = "[VALID FROM]";
        private static string HCPCV_VALID_UNTIL_ANTENNA = "[VALID UNTIL]";
        private static string HCPCV_DAZI_ANTENNA = "[DAZI]";
        private static string HCPCV_ZEN1_ZEN2_DZEN_ANTENNA = "[ZEN1 / ZEN2 / DZEN]";
        private static string HCPCV_R0_H0_DH_ANTENNA = "[R0 / H0 / DH]";

        /// <summary>
        /// Per-frequency block tags; the first and second tags of each family append to the same
        /// offset, variation and azimuth lists, while the third tag of each family is recognised
        /// but reads nothing.
        /// </summary>
        private static string HCPCV_FREQ_G01_ANTENNA = "[G01]";
        private static string HCPCV_FREQ_G02_ANTENNA = "[G02]";
        private static string HCPCV_FREQ_G03_ANTENNA = "[G03]";
        private static string HCPCV_FREQ_R01_ANTENNA = "[R01]";
        private static string HCPCV_FREQ_R02_ANTENNA = "[R02]";
        private static string HCPCV_FREQ_R03_ANTENNA = "[R03]";
        private static string HCPCV_FREQ_C01_ANTENNA = "[C01]";
        private static string HCPCV_FREQ_C02_ANTENNA = "[C02]";
        private static string HCPCV_FREQ_C03_ANTENNA = "[C03]";

        private static List<string> antTypeList = new List<string>();
        /// <summary>
        /// The setter replaces the shared list object, so code that fetched the old reference keeps
        /// seeing the old contents.
        /// </summary>
        public static List<string> AntTypeList
        {
            get { return AntennaManager.antTypeList; }
            set { AntennaManager.antTypeList = value; }
        }

        private static List<List<Antenna>> antennaList = new List<List<Antenna>>();
        /// <summary>
        /// One inner list per .hpc file read by LoadHpcFiles; the setter swaps the outer list for
        /// everyone.
        /// </summary>
        public static List<List<Antenna>> AntennaList
        {
            get { return AntennaManager.antennaList; }
            set { AntennaManager.antennaList = value; }
        }

        /// <summary>
        /// Returns true when the whole file was read, and false when it is missing or reading or
        /// splitting a line throws.
        /// </summary>
        public static bool LoadHCNAntennaList(string fileName)
        {
            string language = ConvertDoc.GetThreadLanguageString();
            string appDir = Application.StartupPath;
            // The path is built by plain concatenation under the startup folder, so fileName is
            // taken as a relative name.
            string filepath = appDir + "\\" + fileName;

            string line = "";
            string[] words = null;
            string charsp = ",";
            char[] spchar = charsp.ToCharArray();

            // Chooses which comma-separated column becomes the type name: for a line "a, b, c" a
            // thread language of exactly "zh-cn" yields "b", and any other language yields "c".
            int index = language == "zh-cn" ? 1 : 2;

            StreamReader stRead = null;
            // A missing file returns before antTypeList is cleared, so a previously loaded list
            // stays in place.
            if (filepath == null || filepath.Length == 0 || !File.Exists(filepath))
            {
                return false;
            }

            try
            {
                stRead = new StreamReader(filepath, System.Text.Encoding.Default);
                // Cleared only after the file has opened, so the old entries are dropped just when
                // a new read really starts.
                antTypeList.Clear();
                while (!stRead.EndOfStream)
                {
                    line = stRead.ReadLine();
                    if (line.Length != 0)
                    {
                        words = line.Split(spchar);
                        for (int i = 0; i < words.Length; i++)
                        {
                            // Fields are trimmed so spaces around commas do not end up in the
                            // stored names.
                            words[i] = words[i].Trim();
                        }
                        // Lines with too few columns are skipped silently; "a,b" has two fields,
                        // so with index 2 it adds nothing.
                        if (index < words.Length)
                        {
                            antTypeList.Add(words[index]);
                        }
                    }
                }
            }
            catch (Exception capExp)
            {
                // Entries added before the failing line remain in antTypeList; the caller only
                // learns of the failure through the false result and the message box.
                MessageBox.Show(capExp.Message);
                return false;
            }
            finally
            {
                // Closing in finally releases the file handle on both the success and the
                // exception paths.
                if (stRead != null)
                {
                    stRead.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only when the Ant folder does not exist; problems in individual files do
        /// not change the result.
        /// </summary>
        public static bool LoadHpcFiles()
        {
            string appDir = Application.StartupPath;
            string dirPath = appDir + "\\Ant";

            string filePath = "";
            string fileExtension = "";
            DirectoryInfo dirInfo = null;

            List<Antenna> ants = null;

            // When the folder is missing, the method returns before ClearAntennaList, so the
            // earlier AntennaList contents survive.
            if (!Directory.Exists(dirPath))
            {
                return false;
            }

            dirInfo = new DirectoryInfo(dirPath);
            // Clearing happens before enumeration, so each call rebuilds AntennaList from scratch
            // rather than appending to it.
            ClearAntennaList();
            // GetFiles does not guarantee an order, so a file's position in the outer list is not
            // fixed between runs.
            foreach (FileInfo file in dirInfo.GetFiles())
            {
                fileExtension = Path.GetExtension(file.Name);
                // The extension is lower-cased first, so ".HPC" and ".Hpc" files are read too.
                if (fileExtension.ToLower() == ".hpc")
                {
                    ants = new List<Antenna>();
                    // ReadHpcFile's result is not checked; a file that throws partway still adds a
                    // list holding the antennas completed before the error, possibly an empty
                    // list.
                    ReadHpcFile(file.DirectoryName + "\\" + file.Name, ref ants);
                    antennaList.Add(ants);
                }
            }
            return true;
        }

        /// <summary>
        /// Line-driven parser: a start marker opens a new Antenna, tag lines fill it from the line
        /// or lines that follow, and an end marker appends it to antList. Returns false for a null
        /// list or when any read or number conversion throws; antennas already appended stay in
        /// antList.
        /// </summary>
        private static bool ReadHpcFile(string hpcfile, ref List<Antenna> antList)
        {
            if (antList == null)
            {
                return false;
            }

            string line = "";
            string[] lineInfo = null;

            string charsp = ",";
            char[] spchar = charsp.ToCharArray();

            // Number of azimuth rows expected in each frequency block; reset to zero at every
            // start marker and set only by the azimuth-step tag, so that tag must come before the
            // frequency blocks of the same record.
            int numInEle = 0;

            StreamReader sreader = null;

            Antenna ant = null;

            try
            {
                sreader = new StreamReader(hpcfile, Encoding.Default);
                while (!sreader.EndOfStream)
                {
                    line = sreader.ReadLine();
                    // Blank lines are skipped between tags only; inside a frequency block the row
                    // reads below take lines directly and do not skip blanks.
                    if (line.Length == 0)
                    {
                        continue;
                    }

                    if (line == HCPCV_STRAT_ANTENNA)
                    {
                        // A second start marker before an end marker drops the unfinished antenna,
                        // and so does reaching the end of the file while a record is open.
                        ant = new Antenna();
                        numInEle = 0;
                    }
                    else if (line == HCPCV_END_ANTENNA)
                    {
                        // An end marker with no open record is ignored.
                        if (ant != null)
                        {
                            antList.Add(ant);
                            ant = null;
                        }
                    }
                    else if (line == HCPCV_IS_READONLY)
                    {
                        // Single-value tags always take the next line, even when no record is
                        // open, so a value outside a record is consumed and then thrown away.
                        line = sreader.ReadLine();
                        if (ant != null)
                        {
                            // The line is parsed as an integer, then any non-zero value becomes
                            // true; "0" gives false and non-numeric text throws, which aborts the
                            // whole file.
                            ant.IsReadOnly = Convert.ToBoolean(Convert.ToInt32(line));
                        }
                    }
                    else if (line == HCPCV_TYPE_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        if (ant != null)
                        {
                            ant.Type = line;
                        }
                    }
                    else if (line == HCPCV_MANUFACTURER_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        if (ant != null)
                        {
                            ant.Manufacturer = line;
                        }
                    }
                    else if (line == HCPCV_SATPRN_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        if (ant != null)
                        {
                            // The value must be an integer; a decimal or text line throws and ends
                            // the read of this file.
                            ant.Sat = Convert.ToInt32(line);
                        }
                    }
                    else if (line == HCPCV_SERIALNO_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        if (ant != null)
                        {
                            ant.Code = line;
                        }
                    }
                    else if (line == HCPCV_DESCRIPTION_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        if (ant != null)
                        {
                            ant.Description = line;
                        }
                    }
                    else if (line == HCPCV_VALID_FROM_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        lineInfo = line.Split(spchar);
                        if (ant != null)
                        {
                            // At most six fields are stored, so extra fields are ignored and
                            // missing ones leave the earlier entries of ValidFrom unchanged.
                            for (int i = 0; i < lineInfo.Length && i < 6; i++)
                            {
                                ant.ValidFrom[i] = Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else if (line == HCPCV_VALID_UNTIL_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        lineInfo = line.Split(spchar);
                        if (ant != null)
                        {
                            // Same six-field rule as the valid-from line, applied to ValidUntil.
                            for (int i = 0; i < lineInfo.Length && i < 6; i++)
                            {
                                ant.ValidUntil[i] = Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else if (line == HCPCV_DAZI_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        if (ant != null)
                        {
                            ant.DAzimuth = Convert.ToDouble(line, CultureInfo.InvariantCulture);
                            // A zero or negative step leaves numInEle at zero, so the frequency
                            // blocks then read no azimuth rows.
                            if (ant.DAzimuth>0)
                            {
                                // Row count covers both 0 and 360 degrees: a step of 5 gives 360/5
                                // + 1 = 73 rows, and a step of 7 gives 51.43 + 1, truncated to 52.
                                numInEle = (int)(360/ant.DAzimuth + 1);
                            }
                        }
                    }
                    else if (line == HCPCV_ZEN1_ZEN2_DZEN_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        lineInfo = line.Split(spchar);
                        if (ant != null)
                        {
                            // Each of the three fields is optional; a shorter line leaves the
                            // remaining properties at their previous values.
                            if (lineInfo.Length >0)
                            {
                                ant.Zenith0 = Convert.ToDouble(lineInfo[0], CultureInfo.InvariantCulture);
                            }
                            if (lineInfo.Length > 1)
                            {
                                ant.Zenith = Convert.ToDouble(lineInfo[1], CultureInfo.InvariantCulture);
                            }
                            if (lineInfo.Length > 2)
                            {
                                ant.DZenith = Convert.ToDouble(lineInfo[2], CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else if (line == HCPCV_R0_H0_DH_ANTENNA)
                    {
                        line = sreader.ReadLine();
                        lineInfo = line.Split(spchar);
                        if (ant != null)
                        {
                            // Same positional rule: fields one to three go to Radius, ToPhase and
                            // ToBottom, and absent fields leave those properties unchanged.
                            if (lineInfo.Length > 0)
                            {
                                ant.Radius = Convert.ToDouble(lineInfo[0], CultureInfo.InvariantCulture);
                            }
                            if (lineInfo.Length > 1)
                            {
                                ant.ToPhase = Convert.ToDouble(lineInfo[1], CultureInfo.InvariantCulture);
                            }
                            if (lineInfo.Length > 2)
                            {
                                ant.ToBottom = Convert.ToDouble(lineInfo[2], CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else if (line == HCPCV_FREQ_G01_ANTENNA)
                    {
                        // Unlike the single-value tags, the data lines are read only when a record
                        // is open; otherwise they stay unread and are later skipped as unknown
                        // lines.
                        if (ant != null)
                        {
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i= 0; i < lineInfo.Length; i++)
                            {
                                // Offset and variation values are multiplied by 0.001, so a field
                                // of 1.5 is stored as 0.0015; the azimuth rows below are stored
                                // unscaled.
                                ant.OffGPS.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture)*0.001);
                            }
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.VarGPS.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            // Creates one row per azimuth step and fills it from one line each, so
                            // the block must contain exactly numInEle row lines or the following
                            // tag lines are consumed as numbers.
                            for (int j = 0; j < numInEle; j++)
                            {
                                ant.VarGPSAzi.Add(new List<double>());
                                List<double> dlist = ant.VarGPSAzi[j];
                                line = sreader.ReadLine();
                                lineInfo = line.Split(spchar);
                                for (int i = 0; i < lineInfo.Length; i++)
                                {
                                    dlist.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture));
                                }
                            }
                        }
                    }
                    else if (line == HCPCV_FREQ_G02_ANTENNA)
                    {
                        if (ant != null)
                        {
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.OffGPS.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.VarGPS.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            // No rows are created here; values are appended to the rows made by
                            // the G01 block of the same record, so a G02 block without a preceding
                            // G01 block throws an index error and ends the file.
                            for (int j = 0; j < numInEle; j++)
                            {
                                List<double> dlist = ant.VarGPSAzi[j];
                                line = sreader.ReadLine();
                                lineInfo = line.Split(spchar);
                                for (int i = 0; i < lineInfo.Length; i++)
                                {
                                    dlist.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture));
                                }
                            }
                        }

                    }
                    else if (line == HCPCV_FREQ_G03_ANTENNA)
                    {
                    }
                    else if (line == HCPCV_FREQ_R01_ANTENNA)
                    {
                        if (ant != null)
                        {
                            // GLONASS-family block with the same layout, scaling and row count as
                            // the G01 block, filling the GLO lists.
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.OffGLO.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.VarGLO.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            // Creates the GLO azimuth rows that the R02 block later appends to.
                            for (int j = 0; j < numInEle; j++)
                            {
                                ant.VarGLOAzi.Add(new List<double>());
                                List<double> dlist = ant.VarGLOAzi[j];
                                line = sreader.ReadLine();
                                lineInfo = line.Split(spchar);
                                for (int i = 0; i < lineInfo.Length; i++)
                                {
                                    dlist.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture));
                                }
                            }
                        }
                    }
                    else if (line == HCPCV_FREQ_R02_ANTENNA)
                    {
                        if (ant != null)
                        {
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.OffGLO.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.VarGLO.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            // Appends to the rows made by R01 of the same record; without them the
                            // index lookup throws.
                            for (int j = 0; j < numInEle; j++)
                            {
                                List<double> dlist = ant.VarGLOAzi[j];
                                line = sreader.ReadLine();
                                lineInfo = line.Split(spchar);
                                for (int i = 0; i < lineInfo.Length; i++)
                                {
                                    dlist.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture));
                                }
                            }
                        }
                    }
                    else if (line == HCPCV_FREQ_R03_ANTENNA)
                    {
                    }
                    else if (line == HCPCV_FREQ_C01_ANTENNA)
                    {
                        if (ant != null)
                        {
                            // Same layout as the other first-frequency blocks, filling the BDS
                            // offset, variation and azimuth lists.
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.OffBDS.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.VarBDS.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            for (int j = 0; j < numInEle; j++)
                            {
                                // These rows are the ones the C02 block extends.
                                ant.VarBDSAzi.Add(new List<double>());
                                List<double> dlist = ant.VarBDSAzi[j];
                                line = sreader.ReadLine();
                                lineInfo = line.Split(spchar);
                                for (int i = 0; i < lineInfo.Length; i++)
                                {
                                    dlist.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture));
                                }
                            }
                        }
                    }
                    else if (line == HCPCV_FREQ_C02_ANTENNA)
                    {
                        if (ant != null)
                        {
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.OffBDS.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            line = sreader.ReadLine();
                            lineInfo = line.Split(spchar);
                            for (int i = 0; i < lineInfo.Length; i++)
                            {
                                ant.VarBDS.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture) * 0.001);
                            }
                            // The row lists come from ant.VarBDSAzi, which only the C01 block
                            // fills, so C01 must appear earlier in the same record with the same
                            // numInEle.
                            for (int j = 0; j < numInEle; j++)
                            {
                                // This needs the rows made by the C02 block of the same antenna.
                                List<double> dlist = ant.VarBDSAzi[j];
                                line = sreader.ReadLine();
                                lineInfo = line.Split(spchar);
                                for (int i = 0; i < lineInfo.Length; i++)
                                {
                                    dlist.Add(Convert.ToDouble(lineInfo[i], CultureInfo.InvariantCulture));
                                }
                            }
                        }
                    }
                    else if (line == HCPCV_FREQ_C03_ANTENNA)
                    {
                    }
                    else
                    {
                        // Unknown lines, data lines left unread outside a record, and the lines
                        // after the three recognised but empty third-frequency tags all end up
                        // skipped here one by one.
                        continue;
                    }
                }
            }
            catch (Exception capExp)
            {
                // Any conversion error, a missing line at end of file, or a missing azimuth row
                // stops parsing this file; antennas finished before it remain in antList.
                MessageBox.Show(capExp.Message);
                return false;
            }
            finally
            {
                if (sreader != null)
                {
                    sreader.Close();
                }
            }
            // Reached only when the whole file was read; a record still open at this point has
            // already been dropped.
            return true;
        }

        /// <summary>
        /// Writes the AntennaInfo summary from AntennaList under the startup folder and overwrites
        /// any existing file of that name.
        /// </summary>
        public static bool OutPutXMLFile(string fileName)
        {
            if (fileName == null)
            {
                return false;
            }

            // Created outside the try block, so an invalid path or an inaccessible folder throws
            // to the caller rather than showing a message box; a null encoding makes the writer
            // use UTF-8 without an encoding attribute.
            XmlTextWriter writer = new XmlTextWriter(Application.StartupPath + "\\" + fileName, null);
            try
            {
                writer.Formatting = Formatting.Indented;
                // Passing false declares the document as standalone="no".
                writer.WriteStartDocument(false);
                writer.WriteStartElement("AntennaInfo");
                writer.WriteStartElement("ipAntennaTypes");
                for (int i = 0; i < antennaList.Count; i++)
                {
                    List<Antenna> ants = antennaList[i];
                    // Files that yielded no antennas produce no element at all.
                    if (ants == null || ants.Count == 0) continue;

                    writer.WriteStartElement("manufactureName");
                    // The name attribute comes from the first antenna only, so a file mixing
                    // manufacturers is listed under the first one; a null first entry throws here.
                    writer.WriteAttributeString("name", ants[0].Manufacturer);
                    for (int j = 0; j < ants.Count; j++)
                    {
                        Antenna ant = ants[j];
                        if (ant == null) continue;
                        // Each antenna adds one type element, so duplicate types within a file
                        // appear twice.
                        writer.WriteElementString("type", ant.Type);
                    }
                    writer.WriteEndElement();
                }
                // These two calls close ipAntennaTypes and then AntennaInfo, in the reverse order
                // they were opened.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            catch (Exception capExp)
            {
                // Failures while writing are reported in a message box, and the method still
                // returns true.
                MessageBox.Show(capExp.Message);
            }
            finally
            {
                if (writer != null)
                {
                    // Flush before Close pushes any buffered output to the file even when writing
                    // stopped early.
                    writer.Flush();
                    writer.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Empties AntennaList in place, keeping the same outer list object.
        /// </summary>
        private static void ClearAntennaList()
        {
            if (antennaList == null)
            {
                return;
            }
            for (int i = 0; i < antennaList.Count; i++)
            {
                if (antennaList[i]!=null)
                {
                    // Each inner list is emptied as well, so anyone still holding one of these
                    // inner lists sees it become empty, not just detached.
                    antennaList[i].Clear();
                }
            }
            antennaList.Clear();
        }
    }
}
