/*
 * Loads one GNSS observation file and keeps its header, decoded epochs and broadcast ephemerides
 * on an ObsfileInfo instance; .HCN, .HRC, .RAW, .NOV, .BD9 and .RTCM3 files go through the binary
 * decoder, and every other extension is read as RINEX. ScanFileHeader has to run first: it derives
 * the marker name, sets the decoder's ReceiverCodeType from the extension or the binary header's
 * version, fills Header, resolves antenna and receiver manufacturers, and reduces the antenna
 * height. ReadBinFile then decodes the whole file with that code type. It fills the caller's epoch
 * list and merges ephemerides into the instance lists through the Put/Append methods. It also
 * derives the data interval, the frequency count and the per-band flags.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using IxbeVex;
using WeifenLuo.WinFormsUI.Docking;
using RinexProcess;

using GNSSBase.BaseCls;
using GNSSBase.Decode;
using System.IO;

using System.Collections.Generic;
using Receiver = ManagerUtility.Receiver;
using ReceiverManager = ManagerUtility.ReceiverManager;
namespace BriveLio
{
    /// <summary>
    /// A serializable holder for everything known about one observation file. Header, decoder,
    /// antenna and the ephemeris lists are shared by ScanFileHeader and ReadBinFile, so calling
    /// them in that order on the same instance is what ties the code type and header values to the
    /// decoded data.
    /// </summary>
    [Serializable]
    public class ObsfileInfo : IDisposable
    {
        /// <summary>
        /// A Comparison&lt;ObsfileInfo&gt; that orders files by Header.timeOfFirstObs, earliest
        /// first, so it can be passed straight to List.Sort. Two files with the same first
        /// observation time compare equal and keep no guaranteed relative order.
        /// </summary>
        public static int SortCompareObsFile(ObsfileInfo obsfileA, ObsfileInfo obsfileB)
        {
            // Starts at 0 and is overwritten by one of the three branches below, so the result is
            // always -1, 0 or 1.
            int compareResult = 0;
            if( obsfileA.Header.timeOfFirstObs > obsfileB.Header.timeOfFirstObs)
            {
                compareResult = 1;
            }
            else if( obsfileA.Header.timeOfFirstObs < obsfileB.Header.timeOfFirstObs )
            {
                compareResult = -1;
            }
            else
            {
                compareResult = 0;
            }
            return compareResult;
        }

        /// <summary>
        /// Exposes only the name part of FileFullPath. Setting it either renames within the current
        /// directory or resolves a fresh full path, so FileFullPath stays the single source of
        /// truth.
        /// </summary>
        public string FileName
        {
            get
            {
                // Path.GetFileName returns the text after the last directory separator, e.g.
                // "C:\data\base.hcn" gives "base.hcn"; an empty FileFullPath gives an empty name.
                return Path.GetFileName(this.FileFullPath);
            }
            set
            {
                string newFileName = value;
                // With no stored path there is no directory to keep, so the new name is resolved
                // against the process working directory in the else branch.
                if (this.FileFullPath != "")
                {
                    // The first test covers a FileFullPath that is itself a directory. In that
                    // case Path.GetDirectoryName yields its parent, so the new name is placed
                    // beside that directory rather than inside it.
                    if (Directory.Exists(FileFullPath) || Directory.Exists(Path.GetDirectoryName(FileFullPath)))
                    {
                        // Only the file-name part of the new value is kept, so setting
                        // "other\b.hcn" while FileFullPath is "C:\data\a.hcn" gives
                        // "C:\data\b.hcn".
                        this.FileFullPath = Path.Combine(Path.GetDirectoryName(this.FileFullPath), Path.GetFileName(newFileName));
                    }
                    else
                    {
                        // The stored path points into a directory that no longer exists, so the
                        // new value is taken as a path of its own and made absolute against the
                        // working directory.
                        FileFullPath = Path.GetFullPath(newFileName);
                    }
                }
                else
                {
                    // Path.GetFullPath throws on an empty or invalid value, so the setter is not
                    // safe to call with "".
                    FileFullPath = Path.GetFullPath(newFileName);
                }
            }
        }

        /// <summary>
        /// This and the following report and temporary-file properties only store and return path
        /// strings. Nothing in this class opens, creates or validates these paths, and each
        /// defaults to "".
        /// </summary>
        public string ReportPath
        {
            get
            {
                return reportPath;
            }
            set
            {
                reportPath = value;
            }
        }

        public string ReportFileHtml
        {
            get
            {
                return reportFileHtml;
            }
            set
            {
                reportFileHtml = value;
            }
        }

        public string ReportFileDoc
        {
            get
            {
                return reportFileDoc;
            }
            set
            {
                reportFileDoc = value;
            }
        }

        public string QcResultTmpFile
        {
            get
            {
                return qcResultTmpFile;
            }
            set
            {
                qcResultTmpFile = value;
            }
        }

        public string QcSettingTmpFile
        {
            get
            {
                return qcSettingTmpFile;
            }
            set
            {
                qcSettingTmpFile = value;
            }
        }

        public string ObsEpochsTmpFile
        {
            get
            {
                return obsEpochsTmpFile;
            }
            set
            {
                obsEpochsTmpFile = value;
            }
        }

        public string ObsPhaseTmpFile
        {
            get
            {
                return obsPhaseTmpFile;
            }
            set
            {
                obsPhaseTmpFile = value;
            }
        }

        public string ObsSNRSkyTmpFile
        {
            get
            {
                return obsSNRSkyTmpFile;
            }
            set
            {
                obsSNRSkyTmpFile = value;
            }
        }

        public string ObsMPSkyTmpFile
        {
            get 
            {
                return obsMPSkyTmpFile;
            }
            set
            {
                obsMPSkyTmpFile = value;
            }
        }

        public string ObsSatNumTmpFile
        {
            get
            {
                return obsSatNumTmpFile;
            }
            set
            {
                obsSatNumTmpFile = value;
            }
        }

        public string ObsMPTmpFile
        {
            get
            {
                return obsMPTmpFile;
            }
            set
            {
                obsMPTmpFile = value;
            }
        }

        /// <summary>
        /// Only suppresses finalization. The decoder, lists and other fields are left as they are,
        /// and no file handles stay open between calls because both reading methods close their
        /// streams in finally blocks.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Fills Header from the file name and file header and chooses the decoder's code type,
        /// returning true when the header was recognised. Any exception while reading a binary
        /// header is caught, reported with a message box, and turned into false. The manufacturer
        /// lookups and ReduceAntHeight at the end run whatever the branch outcome, so
        /// Header.antennaType and Header.receiverType always leave normalised to list entries or
        /// defaults.
        /// </summary>
        public bool ScanFileHeader()
        {
            int iAtPos = 0;             /*! Position where 'AtPos' is */
            int nextLinePos = 0;          /* Position of next '\n' from iAtPos position*/
            int headerPos = 0;
            int headerTagPos = 0;         /*! Position where header tag is */
            string headerLine = "";       /* header line in HCN/HRC */
            string headerTag = "";        /* header tag in realted line */
            string headerVal = "";        /* header value in related line */
            char[] separator = { '/' };
            string[] dayFormat = null;
            // Extension comparisons below all use ToUpper, so ".hcn" and ".HCN" are treated alike.
            // A path with no extension gives "" and falls through to the RINEX branch.
            string FileExt = Path.GetExtension(FileFullPath);

            // Only this many bytes of a binary file are examined for the text header; version and
            // tag lines beyond the first 500 bytes are never seen.
            const int readLen = 500;    /*! Head length read*/
            bool retValue = false;
            // The marker name defaults to the file name without extension. Header tags or the
            // RINEX scan may overwrite it later.
            Header.markerName = Path.GetFileNameWithoutExtension(FileFullPath);
            int len = Header.markerName.Length;
            // Names of four characters or fewer are kept whole; longer ones may lose a trailing
            // suffix depending on their last two characters.
            if (len > 4)
            {
                char little_letter = Header.markerName[len - 1];
                char big_letter = Header.markerName[len - 2];
                // Last character a digit and the one before it a letter: if the name is longer
                // than five characters, its last five are dropped. For example "BASE12345A1" (11
                // characters) becomes "BASE12". A digit preceded by another digit leaves the name
                // unchanged.
                if (little_letter >= '0' && little_letter <= '9')
                { 
                    if( (big_letter >='a' && big_letter <='z') || (big_letter >='A' && big_letter <= 'Z' ))
                    {
                        if (len > 5)
                        {
                            Header.markerName = Header.markerName.Substring(0, len - 5);
                        }
                    }
                }
                else if ((little_letter >= 'a' && little_letter <= 'z') || (little_letter >= 'A' && little_letter <= 'Z'))
                {
                    // Last character a letter: the last four characters are dropped, e.g.
                    // "SITE001a" (8 characters) becomes "SITE". Any other last character leaves
                    // the name unchanged.
                    Header.markerName = Header.markerName.Substring(0, len - 4);
                }

            }
            // The marker number starts as a copy of the derived marker name and is only replaced
            // if a "MARKER NUMBER" tag is found.
            Header.markerNumber = Header.markerName;

            // .HCN and .HRC files carry a text header in their first bytes, so both take the
            // parsing path below. Only .HRC gets a code type and a true result before reading, and
            // both can still be overwritten by what the header says.
            if (FileExt.ToUpper() == ".HCN"  || FileExt.ToUpper() == ".HRC" )
            {
                if (FileExt.ToUpper() == ".HRC")
                {
                    this.decoder.Codetype = GNSSBase.BaseCls.ReceiverCodeType.VELBEVAN_HRC;
                    retValue = true;
                }
                // Default measurement method for these files, later cast to AntSurveyMethod in
                // ReduceAntHeight. A "MeasuredTo"/"MeasureTo" tag replaces it.
                this.Header.measuredto = 3;
                // Holds exactly readLen bytes; a file shorter than that fails the readLens check
                // below and the method returns false without parsing.
                byte[] buf = new byte[readLen];
                FileStream fs = null;
                BinaryReader br = null;
                string VersionInfo = "";

                // Every parse below (double.Parse, int.Parse, Convert.ToInt32, new DateTime) can
                // throw on malformed values. All such failures land in the catch, which shows a
                // message and returns false, leaving any Header fields already set in place.
                try
                {
                    fs = new FileStream(FileFullPath, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    int readLens = br.Read(buf, 0, readLen);

                    // A single Read call is relied on to return the full 500 bytes; if it returns
                    // fewer, the header is treated as unreadable.
                    if (readLens == readLen)
                    {
                        VersionInfo = Encoding.ASCII.GetString(buf, 0, readLen);
                        // The header text ends at the first NUL byte, so padding after it is
                        // excluded from tag scanning.
                        int VersionEnd = VersionInfo.IndexOf('\0');
                        if (VersionEnd >= 0 && VersionEnd < VersionInfo.Length)
                        {
                            VersionInfo = VersionInfo.Substring(0, VersionEnd);
                        }
                        // The version marker is searched in lower case first and then in upper
                        // case; mixed case such as "Ver" is not found and the header is rejected.
                        int iAtPoss = VersionInfo.IndexOf("ver");
                        if (iAtPoss < 0) iAtPoss = VersionInfo.IndexOf("VER");
                        // The header is accepted only when it contains both the fixed banner text
                        // and a version marker. Otherwise retValue stays false and the decoder
                        // type keeps whatever was set earlier, which for .HRC is the value set
                        // above.
                        if (VersionInfo.IndexOf("HUACENAV COLLECTED DATA FILE") >= 0 && iAtPoss >= 0)
                        {
                            // The number starts right after the three marker characters and runs
                            // to the end of that line.
                            iAtPos = iAtPoss + 3;
                            nextLinePos = VersionInfo.IndexOf("\r\n", iAtPos);
                            if (nextLinePos == -1)
                                nextLinePos = VersionInfo.IndexOf("\n", iAtPos);
                            // The text between marker and line end is parsed as the version
                            // number. If no line ending exists, nextLinePos is -1, Substring
                            // receives a negative length and throws, and the method returns false
                            // through the catch.
                            double version = double.Parse(VersionInfo.Substring(iAtPos, nextLinePos - iAtPos));
                            // Maps the parsed version to a ReceiverCodeType: exact matches for 0,
                            // 60, 85, 86, 87, 88, 89, 91, 92, 94 and 95, plus the ranges 70 to
                            // below 80 and above 50 to below 58. Any other version leaves
                            // decoder.Codetype unchanged, but it is still stored in Header.oemver
                            // below.
                            if (version == 0)
                            {
                                this.decoder.Codetype = ReceiverCodeType.VELBEVAN;
                            }
                            else if (version >= 70 && version < 80)
                            {
                                this.decoder.Codetype = ReceiverCodeType.TRIMBLE;
                            }
                            else if (version == 60)
                            {
                                this.decoder.Codetype = ReceiverCodeType.GARVIVEX_N72;
                            }
                            else if (version > 50 && version < 58)
                            {
                                this.decoder.Codetype = ReceiverCodeType.NV08;
                            }
                            else if (version == 85)
                            {
                                this.decoder.Codetype = ReceiverCodeType.RTCM3;
                            }
                            else if (version == 86)
                            {
                                this.decoder.Codetype = ReceiverCodeType.GARVIVEX_I80;
                            }
                            else if (version == 88)
                            {
                                this.decoder.Codetype = ReceiverCodeType.GARVIVEX_I70;
                            }
                            else if (version == 89)
                            {
                                this.decoder.Codetype = ReceiverCodeType.GARVIVEX_X91;
                            }
                            else if (version == 87)
                            {
                                this.decoder.Codetype = ReceiverCodeType.GARVIVEX_X90;
                            }
                            else if (version == 91)
                            {
                                this.decoder.Codetype = ReceiverCodeType.VELBEVAN_NV08C;
                            }
                            else if (version == 92)
                            {
                                this.decoder.Codetype = ReceiverCodeType.GARVIVEX_X900;
                            }
                            else if (version == 94)
                            {
                                this.decoder.Codetype = ReceiverCodeType.GARVIVEX_X91PLUS;
                            }
                            else if (version == 95)
                            {
                                this.decoder.Codetype = ReceiverCodeType.VELBEVAN_HRC;
                            }

                            // The version and the resulting code type are recorded in the header,
                            // so later code can see which decoder was chosen for the file.
                            this.Header.oemver = version;
                            this.Header.oemtype = this.decoder.Codetype;
                            // Walks the remaining header one line at a time, starting after the
                            // version line. Each line has the form "Tag:Value", and the loop ends
                            // at the first line without a colon before its line end, or when no
                            // further line ending is found.
                            while (nextLinePos >= iAtPos)
                            {
                                // Skips the two-character line ending to reach the start of the
                                // next line.
                                iAtPos = nextLinePos + 2;
                                nextLinePos = VersionInfo.IndexOf("\r\n", iAtPos);
                                if (nextLinePos == -1)
                                    nextLinePos = VersionInfo.IndexOf("\n", iAtPos);
                                // The colon search is not limited to the current line, so the
                                // check below compares its position with the line end to tell
                                // whether this line has a tag.
                                headerTagPos = VersionInfo.IndexOf(":", iAtPos);
                                // Stops parsing when there is no further line ending, no colon at
                                // all, or the nearest colon lies on a later line. The tags read so
                                // far stay in Header.
                                if (nextLinePos < iAtPos || headerTagPos < 0 || headerTagPos > nextLinePos) break;
                                // A zero-length line carries nothing to parse and is passed over.
                                if (nextLinePos != iAtPos)
                                {
                                    headerLine = VersionInfo.Substring(iAtPos, nextLinePos - iAtPos);
                                    headerTag = VersionInfo.Substring(iAtPos, headerTagPos - iAtPos);
                                    // The value is everything after the first colon, without
                                    // trimming. For "AntHigh:1520" the tag is "AntHigh" and the
                                    // value "1520". Tag comparisons below are exact and
                                    // case-sensitive.
                                    headerVal = headerLine.Substring(headerTag.Length + 1, headerLine.Length - headerTag.Length - 1);

                                    // ReceiverID and "REC #" both write Header.receiverNumber, so
                                    // whichever appears later in the header wins.
                                    if (headerTag == "ReceiverID")
                                    {

                                        Header.receiverNumber = headerVal;

                                    }
                                    else if (headerTag == "Date")
                                    {
                                        // Expects a four-digit year, a separator, a month, a '/'
                                        // and a day. The year is taken from characters 0–3, the
                                        // month from character 5 up to the next '/', and the day
                                        // from the rest. The result goes only to hcnDate, not to
                                        // Header.
                                        if (headerVal.Length > 0)
                                        {
                                            // A value shorter than the expected layout, or with no
                                            // '/' after position 5, makes Substring or int.Parse
                                            // throw, which ends the scan with false.
                                            int year = int.Parse(headerVal.Substring(0, 4));
                                            headerPos = (int)headerVal.IndexOf("/", 5);
                                            int month = int.Parse(headerVal.Substring(5, headerPos - 5));
                                            int day = int.Parse(headerVal.Substring(headerPos + 1));
                                            this.hcnDate = new DateTime(year, month, day);
                                        }
                                    }
                                    else if (headerTag == "OBSERVER")
                                    {
                                        Header.observer = headerVal;
                                    }
                                    else if (headerTag == "AGENCY")
                                    {
                                        Header.agency = headerVal;
                                    }
                                    else if (headerTag == "Model")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.receiverType = headerVal;
                                        }
                                    }
                                    else if (headerTag == "AntHigh")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            // Values above 100 are divided by 1000, so 1520
                                            // becomes 1.52 while 1.52 stays as it is. The result
                                            // is the raw height that ReduceAntHeight later
                                            // converts.
                                            Header.deltaH = double.Parse(headerVal);
                                            if (Header.deltaH > 100)
                                                Header.deltaH = Header.deltaH / 1000;
                                        }
                                    }
                                    else if (headerTag == "AntType")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            // The raw text is stored first; a one- or
                                            // two-character value is then treated as an index into
                                            // AntennaManager.AntTypeList and replaced by that list
                                            // entry.
                                            Header.antennaType = headerVal;
                                            int idx = 0;
                                            // A short non-numeric value such as "AB" makes
                                            // int.Parse throw, ending the whole scan with false.
                                            // Longer values are kept as literal antenna type
                                            // names.
                                            if (Header.antennaType.Length > 0 && Header.antennaType.Length < 3)
                                            {
                                                idx = int.Parse(Header.antennaType);
                                                if (idx < 0 || idx >= (int)AntennaManager.AntTypeList.Count)
                                                {
                                                    idx = 0;
                                                }
                                                // An index outside the list falls back to entry 0,
                                                // so a short numeric value always resolves to some
                                                // list entry.
                                                Header.antennaType = AntennaManager.AntTypeList[idx];
                                            }
                                        }
                                    }
                                    else if (headerTag == "MeasuredTo" || headerTag == "MeasureTo")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            // Overrides the default of 3 set before reading.
                                            // Convert.ToInt32 throws on non-integer text, which
                                            // ends the scan with false.
                                            Header.measuredto = Convert.ToInt32(headerVal);
                                        }
                                    }
                                    else if (headerTag == "X")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.approxPosX = double.Parse(headerVal);
                                        }
                                    }
                                    else if (headerTag == "Y")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.approxPosY = double.Parse(headerVal);
                                        }
                                    }
                                    else if (headerTag == "Z")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.approxPosZ = double.Parse(headerVal);
                                        }
                                    }
                                    else if (headerTag == "MARKER NAME")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.markerName = headerVal;
                                        }
                                    }
                                    else if (headerTag == "MARKER NUMBER")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.markerNumber = headerVal;
                                        }
                                    }
                                    else if (headerTag == "REC #")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.receiverNumber = headerVal;
                                        }
                                    }
                                    else if (headerTag == "REC TYPE")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.receiverType = headerVal;
                                        }
                                    }
                                    else if (headerTag == "REC VERS")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.receiverVersion = headerVal;
                                        }
                                    }
                                    else if (headerTag == "ANT #")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.antennaNumber = headerVal;
                                        }
                                    }
                                    else if (headerTag == "ANT TYPE")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.antennaType = headerVal;
                                        }
                                    }
                                    else if (headerTag == "INTERVAL")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.dataInterval = double.Parse(headerVal);
                                        }
                                    }
                                    else if (headerTag == "TIME OF FIRST OBS")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            // The value must split on '/' into exactly six fields
                                            // (year, month, day, hour, minute, seconds); any other
                                            // field count leaves timeOfFirstObs unchanged.
                                            dayFormat = headerVal.Split(separator);
                                            if (dayFormat.Length == 6)
                                            {
                                                int year = int.Parse(dayFormat[0]);
                                                int month = int.Parse(dayFormat[1]);
                                                int day = int.Parse(dayFormat[2]);
                                                int hour = int.Parse(dayFormat[3]);
                                                int minute = int.Parse(dayFormat[4]);
                                                double second = double.Parse(dayFormat[5]);
                                                // The fractional seconds become the milliseconds
                                                // argument of DateTime, so a seconds field of 30.25
                                                // gives 30 s and 250 ms. Any finer fraction is
                                                // truncated.
                                                int usec = (int)((second - (int)second) * 1000);
                                                Header.timeOfFirstObs = new DateTime(year, month, day, hour, minute, (int)second, usec);
                                            }

                                        }
                                    }
                                    else if (headerTag == "LEAP SECONDS")
                                    {
                                        if (headerVal.Length > 0)
                                        {
                                            Header.leapSeconds = double.Parse(headerVal);
                                        }
                                    }

                                }
                            }

                            retValue = true;

                        }
                        else
                        {
                            retValue = false;
                        }
                    }
                    else
                    {
                        retValue = false;
                    }
                }
                catch (Exception err)
                {
                    // Any parse or I/O failure in the header is reported to the user with a
                    // message box before false is returned. This makes the method interactive on
                    // error.
                    MessageBox.Show(Properties.Resources.strErrorInFileHeader);
                    err.GetType();
                    retValue = false;
                }
                finally
                {
                    // Both the reader and the stream are closed whatever happened above, so the
                    // file is not held open after the scan.
                    if (br != null)
                        br.Close();
                    if (fs != null)
                        fs.Close();

                }
            }
            else if (FileExt.ToUpper() == ".RAW")
            {
                // .RAW, .NOV, .BD9 and .RTCM3 have no text header to parse; the extension alone
                // fixes the decoder type, and the result is true without opening the file.
                this.decoder.Codetype = ReceiverCodeType.TRIMBLE;
                retValue = true;
            }
            else if (FileExt.ToUpper() == ".NOV")
            {
                this.decoder.Codetype = ReceiverCodeType.NV08;
                retValue = true;
            }
            else if (FileExt.ToUpper() == ".BD9")
            {
                this.decoder.Codetype = ReceiverCodeType.GARVIVEX_N72;
                retValue = true;
            }
            else if (FileExt.ToUpper() == ".RTCM3")
            {
                this.decoder.Codetype = ReceiverCodeType.RTCM3;
                retValue = true;
            }
            else
            {
                // Every other extension is treated as RINEX observation text, and Header is filled
                // by the RINEX scanner through the ref parameter.
                retValue = RinexDecoder.ScanRinexHeader(FileFullPath, ref Header);
            }

            // The antenna type is passed by reference and may be rewritten to the default type
            // when no list entry matches. This also sets this.antenna, which ReduceAntHeight
            // depends on, so the order of these three calls matters.
            Header.antManufacturer = SearchAntennaManufacturer(ref Header.antennaType);
            Header.receiverManufacturer = SearchReceiverManufacturer(ref Header.receiverType);
            // Runs after the antenna lookup so that the antenna model found for Header.antennaType
            // is used for the height reduction.
            ReduceAntHeight();

            return retValue;
        }

        /*!
          *  通过天线类型，搜索厂商
          */
        public string SearchAntennaManufacturer(ref string antType)
        {
            // Manufacturer and type of the group whose first entry's manufacturer is "UNKNOWN"
            // (compared case-insensitively). They are returned when nothing matches, or "" if no
            // such group exists.
            string strManufacturer = "";
            string strDefAntType = "";
            for (int i = 0; i < AntennaManager.AntennaList.Count; i++)
            {
                var antList = AntennaManager.AntennaList[i];
                if (antList != null && antList.Count >= 1)
                {
                    // The default is recorded while scanning, so it is available even when the
                    // unknown group comes after the group being searched.
                    if (antList[0].Manufacturer.ToUpper() == "UNKNOWN")
                    {
                        strManufacturer = antList[0].Manufacturer;
                        strDefAntType = antList[0].Type;
                    }
                    for (int j = 0; j < antList.Count; j++)
                    {
                        // The match is exact and case-sensitive on the type string. On a hit
                        // this.antenna is replaced with that entry and antType is left unchanged.
                        if (antType == antList[j].Type)
                        {
                            this.antenna = antList[j];
                            return antList[j].Manufacturer;
                        }
                    }
                }
            }
            // No match: antType is rewritten to the default type, or "" when there is no unknown
            // group, and this.antenna keeps its previous value.
            antType = strDefAntType;
            return strManufacturer;
        }

        /*!
         *  通过接收机类型，搜索厂商
         */
        public string SearchReceiverManufacturer(ref string rcvType)
        {
            string strManufacturer = "";
            string strDefRcvType = "";
            string strGARVIVEXManufacturer = "GARVIVEX Navigation";
            string strOtherManufacturer = "Other";
            List<Receiver> listGARVIVEX = null;
            List<Receiver> listOther = null;
            // The type is trimmed in place, so the caller's Header.receiverType loses surrounding
            // spaces even when nothing else changes.
            rcvType = rcvType.Trim();

            // An empty or all-space type is looked up as "Unknown".
            if (rcvType.Length == 0)
            {
                rcvType = "Unknown";
            }
            // bFind is never set to true in this method, so the branch that adds to the GARVIVEX
            // list is never taken.
            bool bFind = false;

            // Scans each manufacturer group in ReceiverManager.ReceiverList. Along the way it
            // records the unknown default, the group whose manufacturer contains
            // strGARVIVEXManufacturer and the group whose manufacturer contains "Other". If
            // several groups contain one of these strings, the last one seen is kept.
            for (int idx = 0; idx < ReceiverManager.ReceiverList.Count; idx++)
            {
                List<Receiver> rcvList = ReceiverManager.ReceiverList[idx];
                if (rcvList != null && rcvList.Count >= 1)
                {
                    if (rcvList[0].Manufacturer.ToUpper() == "UNKNOWN")
                    {
                        strManufacturer = rcvList[0].Manufacturer;
                        strDefRcvType = rcvList[0].Type;
                    }
                    if (rcvList[0].Manufacturer.ToUpper().Contains(strGARVIVEXManufacturer.ToUpper()))
                    {
                        listGARVIVEX = rcvList;
                    }
                    if (rcvList[0].Manufacturer.ToUpper().Contains(strOtherManufacturer.ToUpper()))
                    {
                        listOther = rcvList;
                    }
                    for (int i = 0; i < rcvList.Count; i++)
                    {
                        // Matching is case-insensitive, and on a hit rcvType is rewritten to the
                        // list's own spelling. For example "abc-1" becomes "ABC-1" if that is how
                        // the list stores it.
                        if (rcvType.ToUpper() == rcvList[i].Type.ToUpper())
                        {
                            rcvType = rcvList[i].Type;
                            strManufacturer = rcvList[i].Manufacturer;
                            return strManufacturer;
                        }
                    }
                }
            }
            // Reached only with no match. An unknown group whose type is "Unknown", or no unknown
            // group at all, allows the new type to be registered under "Other" instead of being
            // replaced by the default.
            if (strDefRcvType.ToUpper() == "UNKNOWN" || strDefRcvType.Length == 0)
            {
                if (bFind && listGARVIVEX != null)
                {
                    Receiver unknntype = new Receiver();
                    unknntype.Manufacturer = strGARVIVEXManufacturer;
                    unknntype.Type = rcvType;
                    listGARVIVEX.Add(unknntype);
                    return strGARVIVEXManufacturer;
                }
                else if (listOther != null)
                {
                    
                    // Appends a new entry to the shared "Other" group in ReceiverManager. Later
                    // lookups of the same type in this process therefore match directly and return
                    // "Other" without adding again. rcvType keeps the caller's trimmed spelling.
                    Receiver unknntype = new Receiver();
                    unknntype.Manufacturer = strOtherManufacturer;
                    unknntype.Type = rcvType;
                    listOther.Add(unknntype);
                    return strOtherManufacturer;
                }
            }
            // Fallback when no "Other" group exists or the unknown default type is a real name:
            // the type becomes the default type and the unknown manufacturer is returned ("" for
            // both if no unknown group was found).
            rcvType = strDefRcvType;
            return strManufacturer;
        }

        public void ReduceAntHeight()
        {

            // deltaH_ receives the converted height; the raw deltaH is kept untouched so the
            // conversion can be redone after measuredto or reduceToPhase change.
            this.Header.deltaH_ = this.Header.deltaH;
            // Header.reduceToPhase picks the target of the reduction: phase centre when true,
            // vertical height otherwise.
            AntSurveyMethod pchasm = (Header.reduceToPhase) ? AntSurveyMethod.PHASECENTER : AntSurveyMethod.VERTICAL;
            // Header.measuredto is cast straight to AntSurveyMethod, so the integer read from the
            // header must match one of that enum's values. The antenna used is whichever
            // SearchAntennaManufacturer last assigned.
            Header.deltaH_ = antenna.GetAntennaHeight(this.Header.deltaH, (AntSurveyMethod)this.Header.measuredto, pchasm);

        }
        /*! check whether two ION file contents are equal or not 
         * 
         */
        private bool IsTwoNFilesEqual(NFileHeader nfile1, NFileHeader nfile2)
        {
            // Two ionosphere/UTC parameter sets count as equal only when all twelve coefficients
            // match exactly, with no tolerance. Callers compare only against the last stored set,
            // so a set that repeats after a different one is stored again.
            if (nfile1.A0  == nfile2.A0 &&
                nfile1.A1  == nfile2.A1 &&
                nfile1.A2  == nfile2.A2 &&
                nfile1.A3  == nfile2.A3 &&
                nfile1.B0  == nfile2.B0 &&
                nfile1.B1  == nfile2.B1 &&
                nfile1.B2  == nfile2.B2 &&
                nfile1.B3  == nfile2.B3 &&
                nfile1.UTC_A0  == nfile2.UTC_A0 &&
                nfile1.UTC_A1  == nfile2.UTC_A1 &&
                nfile1.UTC_T  == nfile2.UTC_T &&
                nfile1.UTC_W  == nfile2.UTC_W )
                return true;

            return false;
        }

        /// <summary>
        /// Decodes the whole observation file into epochdatas (the out parameter, not the field of
        /// the same name) and returns true only when decoding succeeds. For binary files that also
        /// requires at least two epochs. ScanFileHeader must have set decoder.Codetype first,
        /// because every branch below depends on it. IONs, IONs_BDS and Header lists are cleared on
        /// entry. The ephemeris lists, CurrentNavTime and CurrentGloNavTime are not cleared, so a
        /// second call on the same instance builds on what earlier calls stored.
        /// </summary>
        public bool ReadBinFile(out List<EpochObserv> epochdatas)
        {
            bool IsGlonassHcnGpstime = false; 
            bool readRetVal = false;


            string FileExt = Path.GetExtension(FileFullPath);

            // The code type chosen by ScanFileHeader is saved because decoding may switch
            // decoder.Codetype. The end-of-file handling below compares against this value to
            // decide whether to decode the file again.
            GNSSBase.BaseCls.ReceiverCodeType orgCodeType = this.decoder.Codetype;
            decoder.TrimuniDecoder.matchTrimbleEpoch = true;

            epochdatas = new List<EpochObserv>();
          
            Header.ClearSatPRNList();
            
            /* --- Obtain notes */
            IONs.Clear();
            IONs_BDS.Clear();
            Header.listinfo.Clear();
          
            // These are static GLONASS leap-second settings. Resetting them here affects every
            // other file decoded in the same process, not just this instance.
            GNSSBase.Sate.GloSatellite.LeapSecondsDefault = 18;
            GNSSBase.Sate.GloSatellite.LeapSecondsMaximum = 30;
            GNSSBase.Sate.GloSatellite.LeapSeconds = 18;

            // The RTCM3 decoder state is static and reset on every call, so two files cannot be
            // decoded concurrently without interfering.
            GNSSBase.Decode.CRTCM3Decode.Initialize();

            decoder.SetAntID(this.AntID);
            
            // These six extensions use the binary decoder; anything else goes through the RINEX
            // loaders in the else branch.
            if (FileExt.ToUpper() == ".HCN" || FileExt.ToUpper() == ".RAW" || FileExt.ToUpper() == ".NOV" || FileExt.ToUpper() == ".BD9" || FileExt.ToUpper() == ".HRC" || FileExt.ToUpper() == ".RTCM3")
            {
                FileStream fs = null;
                BinaryReader br = null;
                try
                {

                    // The decoder is reset before each file so that partial messages from a
                    // previous file do not carry over into this one.
                    decoder.InitiliazeDecoder();

                    fs = new FileStream(FileFullPath, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    const int cDataLen = 500;
                    byte[] buf = new byte[cDataLen];
                    int readLen;

                    // A separate pass over the stream collects Header.listinfo and the observation
                    // types. The seek that follows rewinds, so the decoding loops start from byte
                    // 0.
                    GNSSBase.BaseCls.PPKDecode.decoding(br, ref Header.listinfo, ref Header.observationType);
                    fs.Seek(0, SeekOrigin.Begin);

                    NavData[] navs;
                    GLONav glo;
                    GLONav[] glos;
                    CMPNav[] bdss;
                    GALNav[] gals;
                    NFileHeader[] nheads;
                    NFileHeader[] iheads;


                    // For these two code types the file is read once up front only to learn
                    // navigation times. This fixes CurrentGloNavTime and sets IsGlonassHcnGpstime
                    // when any navigation message is seen, so epochs decoded in the main pass can
                    // have their week resolved from it.
                    if (decoder.Codetype == ReceiverCodeType.GARVIVEX_I80 || decoder.Codetype == ReceiverCodeType.RTCM3)
                    {

                        while (true)
                        {
                            if (Processing.Quit) break;
                            readLen = br.Read(buf, 0, cDataLen);
                            if (readLen == 0)
                            {
                                // At end of file the stream is rewound so the main pass below
                                // reads the same data again from the start.
                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                break;
                            }
                            decoder.ParseByteArray(buf, 0, readLen);


                            /* --- obtain Epoch data*/
                            if (decoder._bIs_GPSNavFinished)
                            {
                                IsGlonassHcnGpstime = true;
                                navs = decoder.GetGPSNdatas();
                            }
                            if (decoder._bIs_GLONavFinished)
                            {
                                IsGlonassHcnGpstime = true;
                                glos = decoder.GetGLONdatas();
                                if (decoder.Codetype == ReceiverCodeType.RTCM3 || decoder.Codetype == ReceiverCodeType.VELBEVAN_HRC)
                                {
                                    for (int i = 0; i < glos.Length; i++)
                                    {
                                        glo = glos[i];
                                        // Keeps the latest GLONASS reference time that has a real
                                        // week. The subtraction gives a difference in seconds, so
                                        // a positive value means this orbit is newer than the
                                        // current one.
                                        if (glo.referenceTime - CurrentGloNavTime > 0 && glo.referenceTime.Week > 0)
                                        {
                                            CurrentGloNavTime = glo.referenceTime.Clone();
                                        }
                                    }
                                }
                            }
                            if (decoder._bIs_BDSNavFinished)
                            {
                                IsGlonassHcnGpstime = true;
                                bdss = decoder.GetCMPNdatas();

                            }
                            if (decoder.Codetype == ReceiverCodeType.RTCM3 && decoder._bIs_BDSNavFinished)
                            {
                                bdss = decoder.GetCMPNdatas();
                            }
                            if (decoder._bIs_1005Finished)
                            {
                                decoder.GetStationPosList();
                            }
                            // ION sets are stored during this first pass as well; the main pass
                            // below adds them again, and only adjacent exact duplicates are
                            // skipped.
                            if (decoder._bIs_ION_Finished)
                            {
                                nheads = decoder.GetIONdatas();
                                for (int i = 0; i < nheads.Length; i++)
                                {
                                    if (IONs.Count == 0)
                                    {
                                        IONs.Add(nheads[i]);
                                    }
                                    else if (IsTwoNFilesEqual(IONs[IONs.Count - 1], nheads[i]) == false)
                                    {
                                        IONs.Add(nheads[i]);
                                    }
                                }
                            }

                            if (decoder._bIs_ION_GLO_Finished)
                            {

                            }
                            if (decoder._bIs_ION_BDS_Finished)
                            {
                                iheads = decoder.GetION_BDSdatas();
                                for (int i = 0; i < iheads.Length; i++)
                                {
                                    if (IONs_BDS.Count == 0)
                                    {
                                        IONs_BDS.Add(iheads[i]);
                                    }
                                    else if (IsTwoNFilesEqual(IONs_BDS[IONs_BDS.Count - 1], iheads[i]) == false)
                                    {
                                        IONs_BDS.Add(iheads[i]);
                                    }
                                }
                            }
                            if (decoder._bIs_ION_GAL_Finished)
                            {

                            }
                            if (decoder._bIs_ION_QZS_Finished)
                            {

                            }

                            if (decoder._bIs_1004Finished)
                            {

                                // Epochs returned here are discarded; this pass only advances the
                                // decoder and navigation times.
                                decoder.GetGNSSEpochdatas();
                            }



                        }

                    }
                    // With no antenna ID set and .HRC decoding, the decoder is reset and up to 20
                    // blocks of 500 bytes (10,000 bytes) are fed to velbevanHRCPreread before the
                    // main pass. The stream is rewound here only if end of file is reached within
                    // those blocks.
                    if (AntID < 0 && decoder.Codetype == ReceiverCodeType.VELBEVAN_HRC)
                    {



                        decoder.InitiliazeDecoder();

                        int cMaxPreread = 20;
                        while (cMaxPreread-- > 0)
                        {
                            readLen = br.Read(buf, 0, cDataLen);
                            if (readLen == 0)
                            {
                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                break;
                            }
                            decoder.velbevanHRCPreread(buf, 0, readLen);
                        }

                    }
                    // Without any navigation message from the first pass, the time captured when
                    // this object was created stands in for the reference week used below. This
                    // holds for every code type that skips the first pass.
                    if (!IsGlonassHcnGpstime)
                    {
                        CurrentNavTime = this.SystemTimeNow;
                        CurrentGloNavTime = this.SystemTimeNow; 
                    }
                    /* --- Start to obtain remained data */
                    while (true)
                    {
                        // Processing.Quit lets another part of the program cancel decoding; the
                        // loop stops and the epochs collected so far are still post-processed and
                        // returned.
                        if (Processing.Quit) break;
                        readLen = br.Read(buf, 0, cDataLen);
                        if (readLen == 0)
                        {
                            // If decoding switched the code type, the original type is restored
                            // and the whole file is decoded again from byte 0. Epochs and
                            // ephemerides from the first run stay in place and are merged with the
                            // second run's.
                            if (orgCodeType != decoder.Codetype)
                            {
                                decoder.Codetype = orgCodeType;
                                fs.Seek(0, SeekOrigin.Begin);
                                continue;
                            }
                            break;
                        }
                        decoder.ParseByteArray(buf, 0, readLen);

                        /* --- First step, obtain nav data */
                        if (decoder._bIs_GPSNavFinished)
                        {
                            // Each GPS orbit pushes CurrentNavTime forward to the newest reference
                            // time seen, which the RTCM3 week resolution below uses. PutNavData
                            // replaces any stored orbit with the same PRN and reference time.
                            navs = decoder.GetGPSNdatas();
                            for (int i = 0; i < navs.Length; i++)
                            {
                                if (navs[i].referenceTime - CurrentNavTime > 0)
                                {
                                    CurrentNavTime = navs[i].referenceTime.Clone();
                                }
                                PutNavData(navs[i]);
                            }
                        }
                        if (decoder._bIs_GLONavFinished)
                        {
                            glos = decoder.GetGLONdatas();
                            // RTCM3 and .HRC GLONASS orbits may arrive without a week. Those
                            // orbits get a reference time rebuilt here from the latest decoded
                            // epoch. Orbits from other code types are stored as decoded.
                            if (decoder.Codetype == ReceiverCodeType.RTCM3 || decoder.Codetype == ReceiverCodeType.VELBEVAN_HRC)
                            {
                                // The last epoch in the list supplies the date for week-less
                                // orbits, so it has to be read before the loop.
                                EpochObserv header = null;
                                if (epochdatas.Count > 0)
                                {
                                    header = epochdatas[epochdatas.Count - 1];
                                }

                                for (int i = 0; i < glos.Length; i++)
                                {
                                    glo = glos[i];
                                    if (glo.referenceTime.Week > 0)
                                    {
                                        AppendGLOEphemeris(glo);
                                    }
                                    else
                                    {
                                        // Leap seconds above 8 from the orbit replace the header
                                        // value; otherwise the orbit takes the header value, so
                                        // every orbit leaves with some leap-second count.
                                        if (glo.leapseconds > 8)
                                        {
                                            this.Header.leapSeconds = glo.leapseconds;
                                        }
                                        else
                                        {
                                            glo.leapseconds = (int)this.Header.leapSeconds;
                                        }

                                        if (CurrentNavTime.Week > 0 && header != null)
                                        {
                                            GPStime sectime = new GPStime();
                                            // The orbit record carries no usable week, so the date
                                            // is taken from the last epoch read. That makes the
                                            // result depend on epochs coming before their orbit
                                            // records, which is why this step is skipped while
                                            // the epoch list is empty.
                                            glo.referenceTime = header.EpochTime;//通过星历的秒数+week  得到一个时间 可能会不准确i
                                            // Positive leap seconds are subtracted from the epoch
                                            // time. Only a zero count falls back to gpst2utc.
                                            double delta_sec = (glo.leapseconds > 0) ? (-glo.leapseconds) : glo.leapseconds;
                                            if (delta_sec != 0)
                                            {
                                                sectime = glo.referenceTime + delta_sec;
                                            }
                                            else
                                            {
                                                sectime = GNSSBase.Decode.CommonDecoding.gpst2utc(glo.referenceTime);
                                            }
                                           
                                           // The week is the later of the converted epoch's week
                                           // and the latest navigation week.
                                           int nWeek = Math.Max(sectime.Week, CurrentNavTime.Week);//通过当前系统时间


                                            // togs is the seconds into the current day and tow is
                                            // reduced to the start of that day. For sectime.Second
                                            // = 200000, togs = 27200 and tow = 172800.
                                            double tow = sectime.Second;
                                            double togs = tow % 86400;  //含小数点秒   
                                            tow -= togs;

                                            // Tk is shifted back by 10800 s (3 × 3600) and then
                                            // wrapped by a whole day so it lies within 43200 s of
                                            // togs. For Tk = 3600 and togs = 27200, tk = -7200,
                                            // which is inside the range and stays unchanged.
                                            double tk = glo.Tk - 10800;
                                            if (tk < (togs - 43200)) tk += 86400;
                                            else if (tk > (togs + 43200)) tk -= 86400;
                                            glo.Tk = tk;

                                            // Tb gets the same shift and wrap, and the reference
                                            // time becomes that week at start-of-day plus tb. For
                                            // Tb = 86000 and togs = 27200, tb = 75200 exceeds
                                            // 70400 and wraps to -11200, giving second 172800 −
                                            // 11200 = 161600.
                                            double tb = glo.Tb - 10800;
                                            if (tb < (togs - 43200)) tb += 86400;
                                            else if (tb > (togs + 43200)) tb -= 86400;
                                            glo.referenceTime = new GPStime(nWeek, tow + tb);
                                            
                                        }
                                        // Orbits without a usable date (no navigation week yet or
                                        // no decoded epoch) are still stored, with their week-less
                                        // reference time. AppendGLOEphemeris then matches them by
                                        // PRN and Tb.
                                        AppendGLOEphemeris(glo);
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < glos.Length; i++)
                                {
                                    AppendGLOEphemeris(glos[i]);
                                }
                            }
                        }
                        if (decoder._bIs_BDSNavFinished)
                        {
                            bdss = decoder.GetCMPNdatas();
                            for (int i = 0; i < bdss.Length; i++)
                            {

                                // BeiDou orbits also advance CurrentNavTime, so the week used for
                                // RTCM3 epoch resolution comes from whichever constellation
                                // supplied the newest orbit.
                                if (bdss[i].referenceTime - CurrentNavTime > 0)
                                {
                                    CurrentNavTime = bdss[i].referenceTime.Clone();
                                }
                                PutinBDEphemeris(bdss[i]);

                            }
                        }
                        if (decoder._bIs_GALNavFinished)
                        {
                            gals = decoder.GetGALNdatas();
                            for (int i = 0; i < gals.Length; i++)
                            {
                                if (gals[i].referenceTime - CurrentNavTime > 0)
                                {
                                    CurrentNavTime = gals[i].referenceTime.Clone();
                                }
                                PutinGALEphemeris(gals[i]);

                            }

                        }
                        if (decoder._bIs_1005Finished)
                        {
                            decoder.GetStationPosList();

                        }
                        if (decoder._bIs_ION_Finished)
                        {
                            nheads = decoder.GetIONdatas();
                            for (int i = 0; i < nheads.Length; i++)
                            {
                                if (IONs.Count == 0)
                                {
                                    IONs.Add(nheads[i]); 
                                }
                                else if (IsTwoNFilesEqual(IONs[IONs.Count - 1], nheads[i]) == false)
                                {
                                    IONs.Add(nheads[i]);
                                }

                                // The ION message's leap seconds update the header only when they
                                // differ and exceed 8, the same threshold used for GLONASS orbits
                                // above.
                                if (this.Header.leapSeconds != nheads[i].LeapSeconds && (nheads[i].LeapSeconds > 8))
                                {
                                    this.Header.leapSeconds = nheads[i].LeapSeconds;
                                }
                            }

                        }
                        if (decoder._bIs_ION_GLO_Finished)
                        {

                        }
                        if (decoder._bIs_ION_BDS_Finished)
                        {
                            iheads = decoder.GetION_BDSdatas();
                            for (int i = 0; i < iheads.Length; i++)
                            {
                                if (IONs_BDS.Count == 0)
                                {
                                    IONs_BDS.Add(iheads[i]);
                                }
                                else if (IsTwoNFilesEqual(IONs_BDS[IONs_BDS.Count - 1], iheads[i]) == false)
                                {
                                    IONs_BDS.Add(iheads[i]);
                                }
                            }

                        }
                        if (decoder._bIs_ION_GAL_Finished)
                        {

                        }
                        if (decoder._bIs_ION_QZS_Finished)
                        {

                        }
                        /* --- Second setp, obtain epoch */
                        if (decoder._bIs_1004Finished)
                        {

                            EpochObserv[] edatas = decoder.GetGNSSEpochdatas();

                            // RTCM3 epochs may carry only a time of week, or no time at all for
                            // GLONASS-only epochs, so each one gets its week resolved here before
                            // insertion.
                            if (decoder.Codetype == ReceiverCodeType.RTCM3)
                            {
                                for (int i = 0; i < edatas.Length; i++)
                                {
                                    EpochObserv header = edatas[i];

                                    #region---bit3用于记录钟差信息 但还未解码 所以在此用周二的标记表示获取到的时间戳没有钟差校正 还是一个历元的星期序 3//13
                                    // Week and second both zero mark an epoch whose time must be
                                    // rebuilt from the GLONASS tk field. This needs a known
                                    // GLONASS navigation time; otherwise the epoch keeps its zero
                                    // time.
                                    if ((header.EpochTime.Week == 0) && (header.EpochTime.Second == 0))   /*GLONASS钟差*/
                                    {
                                        if (CurrentGloNavTime.Week > 0)
                                        {
                                            double tk = header.Glo.tk;
                                            // The latest GLONASS navigation time is shifted
                                            // forward by three hours, its day start is taken, tk
                                            // is wrapped to within half a day of it, and the three
                                            // hours are removed again. For a shifted second of
                                            // 100000 (togs 13600, day start 86400) and tk = 20000,
                                            // the epoch becomes second 86400 + 20000 − 10800 =
                                            // 95600 of that week.
                                            GPStime sectime = CurrentGloNavTime + (3 * 3600);//基于轨道时与北斗时时差3小时
                                            int nWeek = sectime.Week;
                                            double tow = sectime.Second;
                                            double togs = tow % 86400;
                                            tow -= togs;
                                            if (tk < (togs - 43200)) tk += 86400;
                                            else if (tk > (togs + 43200)) tk -= 86400;
                                            GPStime sectime1 = new GPStime(nWeek, tow + tk - 3 * 3600);
                                            header.EpochTime = sectime1.Clone();
                                        }
                                    }
                                    else if (CurrentNavTime.Week > 0)
                                    {
                                        // The epoch's week is taken from the latest navigation
                                        // time, moved by one when the time-of-week gap exceeds
                                        // half a week (302400 s). For a navigation second of 100
                                        // in week W, an epoch at second 604000 differs by 603900,
                                        // so it is placed in week W − 1.
                                        if (header.EpochTime.Second - CurrentNavTime.Second > 3600 * 24 * 7 / 2)
                                        {
                                            header.EpochTime.Week = CurrentNavTime.Week - 1;
                                        }
                                        else if (header.EpochTime.Second - CurrentNavTime.Second < -3600 * 24 * 7 / 2)
                                        {
                                            header.EpochTime.Week = CurrentNavTime.Week + 1;
                                        }
                                        else
                                        {
                                            header.EpochTime.Week = CurrentNavTime.Week;
                                        }
                                    }
                                    #endregion
                                }
                            }

                            // Each new epoch is inserted after the last stored epoch that is
                            // strictly earlier. This keeps the list ordered by time even when
                            // epochs arrive out of order. An epoch with the same time as a stored
                            // one lands in front of it.
                            if (epochdatas.Count > 0)
                            {
                                for (int i = 0; i < edatas.Length; i++)
                                {
                                    EpochObserv head = edatas[i];
                                    int nTail = 0;
                                    nTail = epochdatas.Count - 1;
                                    for (; nTail >= 0; nTail--)
                                    {
                                        EpochObserv tail = epochdatas[nTail];
                                        if (head.EpochTime - tail.EpochTime > 0)
                                        {
                                            epochdatas.Insert(nTail + 1, head);
                                            break;
                                        }
                                    }
                                    // No stored epoch is earlier, so the new one goes to the front
                                    // of the list.
                                    if(nTail == -1)
                                    {
                                        epochdatas.Insert(nTail + 1, head);
                                    }
                                }
                            }
                            else
                            {
                                // The first batch is added as delivered, without its own ordering
                                // check; later batches are placed by the loop above.
                                epochdatas.AddRange(edatas);
                            }
                        }
                    } /* while(true) */

                    // Epochs the decoder still held at end of input are appended at the end
                    // without ordering; the final pass of the method removes any that do not move
                    // forward in time.
                    EpochObserv[] epochsRemained = decoder.GetRemainGNSSEpochdatas();
                    if (epochsRemained != null && epochsRemained.Length > 0)
                    {
                        epochdatas.AddRange(epochsRemained);
                    }

                    // Finds the first epoch with a real week. Epochs before it only know their
                    // time of week.
                    int nFirst = -1;
                    for (int i = 0; i < epochdatas.Count; i++)
                    {
                        EpochObserv head = epochdatas[i];
                        if (head.EpochTime.Week > 0)
                        {
                            nFirst = i;
                            break;
                        }
                    }
                    // Walks backwards from that epoch and gives each earlier epoch a week inferred
                    // from its successor. An earlier epoch with a larger second must be in the
                    // previous week. Equal seconds leave the week unchanged. For seconds 604790,
                    // 604795 and 5 with the last one in week W, the middle one gets W − 1 because
                    // 604795 > 5, and the first one also gets W − 1.
                    if(nFirst > 0)
                    {
                        for (int i = nFirst - 1; i >= 0; i--)
                        {
                            EpochObserv sec = epochdatas[i + 1];
                            EpochObserv fir = epochdatas[i];
                            if (fir.EpochTime.Second > sec.EpochTime.Second)
                            {
                                fir.EpochTime.Week = sec.EpochTime.Week - 1;
                                
                            }
                            else if (fir.EpochTime.Second < sec.EpochTime.Second)
                            {
                                fir.EpochTime.Week = sec.EpochTime.Week;
                            }
                        }

                    }
                    // For these receiver variants the backup BeiDou block is used whenever the
                    // primary is missing or a backup exists.
                    if (decoder.Codetype == ReceiverCodeType.VELBEVAN_NV08C || (decoder.Codetype == ReceiverCodeType.VELBEVAN_HRC && this.decoder.velbevanHRCType == 1))
                    {
                        for (int i = 0; i < epochdatas.Count; i++)
                        {
                            if (epochdatas[i].Cmp == null || epochdatas[i].BackupCmp != null)
                            {
                                epochdatas[i].Cmp = epochdatas[i].BackupCmp;
                            }
                        }
                    }

                    // Observation arrays for each constellation are sorted with their element
                    // type's default comparison, so every epoch's satellites come out in a
                    // consistent order.
                    for (int i = 0; i < epochdatas.Count; i++)
                    {
                        EpochObserv epoch = epochdatas[i];

                        Array.Sort(epoch.Gps.GpsObsevN);
                        Array.Sort(epoch.Glo.GlonassObsevN);
                        Array.Sort(epoch.Cmp.CmpObsevN);
                        Array.Sort(epoch.Gal.GalileoObsevN);
                    }

                    // The band flags are cleared before scanning, so they describe only this
                    // file's epochs.
                    Header.GPSL1Existed = false;
                    Header.GPSL2Existed = false;
                    Header.GPSL5Existed = false;
                    Header.GLOL1Existed = false;
                    Header.GLOL2Existed = false;
                    Header.GLOL3Existed = false;
                    Header.BDSL1Existed = false;
                    Header.BDSL2Existed = false;
                    Header.BDSL3Existed = false;
                    Header.GALL1Existed = false;
                    Header.GALL5Existed = false;
                    Header.GALL7Existed = false;
                    Header.GALL8Existed = false;
                    Header.GALL6Existed = false;

                    /* calculate data interval */
                    Dictionary<double, int> statisInterval = new Dictionary<double, int>();
                    int nMaxNumOfInterval = 0;
                    // Starts at 600 and is lowered to the smallest positive gap. It is then
                    // replaced by the most frequent positive gap, so it ends at 600 only when no
                    // positive gap exists.
                    double nearsetInterval = 600;

                    // With fewer than two epochs there are no gaps to measure. Interval, band
                    // flags and nFreq are then left as reset above, and the method returns false.
                    if (epochdatas.Count >= 2)
                    {

                        EpochObserv head = null;
                        int epochPRN = 0;
                        int epochCode = 0;

                        Header.nFreq = 0;

                        for (int i = 0; i < epochdatas.Count; i++)
                        {
                            head = epochdatas[i];
                            if (i < epochdatas.Count - 1)
                            {
                                // Gaps are rounded to two decimals so jitter such as 1.0004 s and
                                // 0.9998 s counts as the same 1.00 s interval.
                                double interval = Math.Round(epochdatas[i + 1].EpochTime - head.EpochTime, 2);
                                if (interval < nearsetInterval && interval > 0) nearsetInterval = interval;
                                if (statisInterval.ContainsKey(interval))
                                {
                                    statisInterval[interval]++;
                                }
                                else
                                {
                                    statisInterval.Add(interval, 1);
                                }
                            }
                            for (int nSVindex = 0; nSVindex < head.Gps.GpsObsevN.Length; nSVindex++)
                            {
                                epochPRN = head.Gps.GpsObsevN[nSVindex].Prn;

                                if (head.Gps.GpsObsevN[nSVindex].L1 != 0)
                                {
                                    // epochCode collects one bit per frequency slot across all
                                    // constellations. L1 uses 0x01, L2 0x02 and L5 (or GLONASS and
                                    // BeiDou third band) 0x04. Galileo adds 0x08, 0x10 and 0x20
                                    // for its extra bands.
                                    epochCode |= 0x01;
                                    Header.GPSL1Existed = true;
                                }
                                if (head.Gps.GpsObsevN[nSVindex].L2 != 0)
                                {
                                    epochCode |= 0x02;
                                    Header.GPSL2Existed = true;
                                }
                                if (head.Gps.GpsObsevN[nSVindex].L5 != 0)
                                {
                                    epochCode |= 0x04;
                                    Header.GPSL5Existed = true;
                                }

                                // PRN lists grow across epochs without duplicates, giving the set
                                // of satellites seen in the file for each of GPS, GLONASS and
                                // BeiDou.
                                if (!Header.prn_gps_list.Contains(epochPRN))
                                {
                                    Header.prn_gps_list.Add(epochPRN);
                                }

                            }
                            for (int nSVindex = 0; nSVindex < head.Glo.GlonassObsevN.Length; nSVindex++)
                            {
                                epochPRN = head.Glo.GlonassObsevN[nSVindex].Prn;

                                if (head.Glo.GlonassObsevN[nSVindex].L1 != 0)
                                {
                                    epochCode |= 0x01;
                                    Header.GLOL1Existed = true;
                                }
                                if (head.Glo.GlonassObsevN[nSVindex].L2 != 0)
                                {
                                    epochCode |= 0x02;
                                    Header.GLOL2Existed = true;
                                }
                                if (head.Glo.GlonassObsevN[nSVindex].L5 != 0)
                                {
                                    epochCode |= 0x04;
                                    Header.GLOL3Existed = true;
                                }

                                if (!Header.prn_glo_list.Contains(epochPRN))
                                {
                                    Header.prn_glo_list.Add(epochPRN);
                                }
                            }
                            for (int nSVindex = 0; nSVindex < head.Cmp.CmpObsevN.Length; nSVindex++)
                            {
                                epochPRN = head.Cmp.CmpObsevN[nSVindex].Prn;

                                if (head.Cmp.CmpObsevN[nSVindex].L1 != 0)
                                {
                                    epochCode |= 0x01;
                                    Header.BDSL1Existed = true;
                                }
                                if (head.Cmp.CmpObsevN[nSVindex].L2 != 0)
                                {
                                    epochCode |= 0x02;
                                    Header.BDSL2Existed = true;
                                }
                                if (head.Cmp.CmpObsevN[nSVindex].L5 != 0)
                                {
                                    epochCode |= 0x04;
                                    Header.BDSL3Existed = true;
                                }

                                if (!Header.prn_bds_list.Contains(epochPRN))
                                {
                                    Header.prn_bds_list.Add(epochPRN);
                                }
                            }

                            for (int nSVindex = 0; nSVindex < head.Gal.GalileoObsevN.Length; nSVindex++)
                            {
                                GalileoObsev gal_obs = head.Gal.GalileoObsevN[nSVindex];
                                epochPRN = gal_obs.prn;

                                if (gal_obs.L[0] != 0)
                                {
                                    epochCode |= 0x01;
                                    Header.GALL1Existed = true;
                                }
                                if (gal_obs.L[1] != 0)
                                {
                                    // Galileo's second band shares bit 0x04 with the other
                                    // systems' third band, so both count as one frequency in
                                    // nFreq.
                                    epochCode |= 0x04;
                                    Header.GALL5Existed = true;
                                }
                                if (gal_obs.L[2] != 0)
                                {
                                    epochCode |= 0x08;
                                    Header.GALL7Existed = true;
                                }
                                if (gal_obs.L[3] != 0)
                                {
                                    epochCode |= 0x10;
                                    Header.GALL8Existed = true;
                                }
                                if (gal_obs.L[4] != 0)
                                {
                                    epochCode |= 0x20;
                                    Header.GALL6Existed = true;
                                }
                            }

                        }

                        // nFreq counts the distinct bits set across all epochs. For example, GPS
                        // L1 and L2 plus Galileo L[0] and L[1] set 0x01, 0x02 and 0x04, giving 3.
                        Header.nFreq = 0;
                        if ((epochCode & 0x01) > 0) Header.nFreq += 1;
                        if ((epochCode & 0x02) > 0) Header.nFreq += 1;
                        if ((epochCode & 0x04) > 0) Header.nFreq += 1;
                        if ((epochCode & 0x08) > 0) Header.nFreq += 1;
                        if ((epochCode & 0x10) > 0) Header.nFreq += 1;
                        if ((epochCode & 0x20) > 0) Header.nFreq += 1;

                        // Picks the positive interval with the highest count. When two intervals
                        // tie, the one met first in the dictionary's enumeration keeps the slot.
                        foreach (double idx in statisInterval.Keys)
                        {
                            double val = (double)idx;
                            if (val > 0 && nMaxNumOfInterval < statisInterval[val])
                            {
                                nMaxNumOfInterval = statisInterval[val];
                                nearsetInterval = val;
                            }
                        }

                        Header.dataInterval = nearsetInterval;

                        readRetVal = true;
                    }
                    // The leap seconds gathered while decoding are copied to the navigation
                    // header, even when fewer than two epochs were found.
                    this.nheader.LeapSeconds = this.Header.leapSeconds;
                    this.Header.epochs = epochdatas.Count;
                }
                catch (System.Exception err)
                {
                    // Any decoding exception ends with false and a message box; the epochs already
                    // in the list are still filtered by the ordering pass below and remain in the
                    // out parameter.
                    err.GetType();
                    readRetVal = false;
                    MessageBox.Show(err.Message);
                }
                finally
                {
                    if(br != null) br.Close();
                    if(fs != null) fs.Close();
                }
            }
            else
            {
                RinexHeader Neheader = new RinexHeader();
                // RINEX observations are loaded into the caller's list and a separate header, from
                // which only the derived fields below are copied, so Header keeps the values set
                // by ScanFileHeader.
                readRetVal = RinexDecoder.Load_OFile(FileFullPath, epochdatas, ref  Neheader);

                this.Header.listinfo = Neheader.listinfo;
                this.Header.dataInterval = Neheader.dataInterval;
                this.Header.GPSL1Existed = Neheader.GPSL1Existed;
                this.Header.GPSL2Existed = Neheader.GPSL2Existed;
                this.Header.GPSL5Existed = Neheader.GPSL5Existed;
                this.Header.GLOL1Existed = Neheader.GLOL1Existed;
                this.Header.GLOL2Existed = Neheader.GLOL2Existed;
                this.Header.GLOL3Existed = Neheader.GLOL3Existed;
                this.Header.BDSL1Existed = Neheader.BDSL1Existed;
                this.Header.BDSL2Existed = Neheader.BDSL2Existed;
                this.Header.BDSL3Existed = Neheader.BDSL3Existed;
                this.Header.GALL1Existed = Neheader.GALL1Existed;
                this.Header.GALL5Existed = Neheader.GALL5Existed;
                this.Header.GALL7Existed = Neheader.GALL7Existed;
                this.Header.GALL8Existed = Neheader.GALL8Existed;
                this.Header.GALL6Existed = Neheader.GALL6Existed;
                this.Header.nFreq = Neheader.nFreq;
                this.Header.epochs = epochdatas.Count;

                this.Header.prn_gps_list = Neheader.prn_gps_list;
                this.Header.prn_glo_list = Neheader.prn_glo_list;
                this.Header.prn_bds_list = Neheader.prn_bds_list;
                this.Header.prn_gal_list = Neheader.prn_gal_list;


                string NavFileP = "";
                string NavFileG = "";
                string NavFileC = "";
                string NavFileL = "";

                // Companion navigation files are found by replacing the last character of the
                // path. A name ending in "o" is looked up with "p", "P", "n" and then "N". The
                // first existing file wins, and "" is used when none exists.
                NavFileP = FileFullPath.Substring(0, FileFullPath.Length - 1) + "p";
                if (!File.Exists(NavFileP))
                {
                    NavFileP = FileFullPath.Substring(0, FileFullPath.Length - 1) + "P";
                }
                if (!File.Exists(NavFileP))
                {
                    NavFileP = FileFullPath.Substring(0, FileFullPath.Length - 1) + "n";
                }
                if (!File.Exists(NavFileP))
                {
                    NavFileP = FileFullPath.Substring(0, FileFullPath.Length - 1) + "N";
                }

                if (!File.Exists(NavFileP))
                {
                    NavFileP = "";
                }

                // The GLONASS file is tried with "g" then "G", the BeiDou file with "c", "C", "r",
                // "R", and the Galileo file with "l" then "L"; each falls back to "" if not found.
                NavFileG = FileFullPath.Substring(0, FileFullPath.Length - 1) + "g";
                if (!File.Exists(NavFileG))
                {
                    NavFileG = FileFullPath.Substring(0, FileFullPath.Length - 1) + "G";
                }
                if (!File.Exists(NavFileG))
                {
                    NavFileG = "";
                }
                NavFileC = FileFullPath.Substring(0, FileFullPath.Length - 1) + "c";
                if (!File.Exists(NavFileC))
                {
                    NavFileC = FileFullPath.Substring(0, FileFullPath.Length - 1) + "C";
                }
                if (!File.Exists(NavFileC))
                {
                    NavFileC = FileFullPath.Substring(0, FileFullPath.Length - 1) + "r";
                }
                if (!File.Exists(NavFileC))
                {
                    NavFileC = FileFullPath.Substring(0, FileFullPath.Length - 1) + "R";

                }
                if (!File.Exists(NavFileC))
                {
                    NavFileC = "";
                }
                NavFileL = FileFullPath.Substring(0, FileFullPath.Length - 1) + "l";
                if (!File.Exists(NavFileL))
                {
                    NavFileL = FileFullPath.Substring(0, FileFullPath.Length - 1) + "L";
                }
                if (!File.Exists(NavFileL))
                {
                    NavFileL = "";
                }

                List<NavData> Enav = new List<NavData>();
                List<GLONav> iGlo = new List<GLONav>();
                List<CMPNav> iBds = new List<CMPNav>();
                List<GALNav> iGal = new List<GALNav>();
                List<NavData> iQzs = new List<NavData>();
                // The navigation load result is ANDed into the observation result, so failing to
                // load navigation makes the whole read return false even if the observations were
                // loaded.
                readRetVal &= RinexDecoder.Load_NAVFile(NavFileP, NavFileG, NavFileC, NavFileL, ref Enav, ref iGlo, ref iBds, ref iGal, ref iQzs, ref this.nheader);

                for (int i = 0; i < Enav.Count; i++)
                {
                    PutNavData(Enav[i]);
                }
                for (int i = 0; i < iGlo.Count; i++)
                {
                    // GLONASS orbits with fewer than 8 leap seconds take the larger of the
                    // observation and navigation header values before being stored.
                    if (iGlo[i].leapseconds < 8)
                    {
                        iGlo[i].leapseconds = (int)Math.Max(this.Header.leapSeconds, this.nheader.LeapSeconds);
                    }
                    AppendGLOEphemeris(iGlo[i]);
                }
                for (int i = 0; i < iBds.Count; i++)
                {
                    PutinBDEphemeris(iBds[i]);
                }
                for (int i = 0; i < iGal.Count; i++)
                {
                    PutinGALEphemeris(iGal[i]);
                }


            }
            // Removes every epoch whose time does not move strictly forward from the last kept
            // one, keeping the first occurrence. Times 10, 20, 20, 15, 30 become 10, 20, 30.
            GPStime firstObsTime = new GPStime();
            for (int i = 0; i < epochdatas.Count; i++)
            {
                if (i == 0)
                {
                    firstObsTime = epochdatas[i].EpochTime;
                }
                else
                {
                    double t = epochdatas[i].EpochTime - firstObsTime;
                    if (t <= 0)
                    {
                        // After removal the index steps back so the element that moved into this
                        // slot is checked next.
                        epochdatas.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        firstObsTime = epochdatas[i].EpochTime;
                    }
                }
            }
            return readRetVal;
        }

        /// <summary>
        /// Stores a GPS orbit, replacing an entry with the same reference time and PRN or appending
        /// otherwise. The linear scan makes each insert cost grow with the number of stored orbits.
        /// </summary>
        public void PutNavData(NavData navdata)
        {
            bool found = false;

            for (int i = 0; i < broadcastEphemeris.Count; i++)
            {
                if (broadcastEphemeris[i].referenceTime.Equals(navdata.referenceTime) && broadcastEphemeris[i].ulPRN == navdata.ulPRN)
                {
                    broadcastEphemeris[i] = navdata;
                    found = true;
                    break;
                }
            }
            if (found == false)
            {
                broadcastEphemeris.Add(navdata);
            }
        }

        /// <summary>
        /// Matches GLONASS orbits in two ways. A stored entry with week and second both zero is
        /// matched by PRN and Tb; any other entry is matched by PRN and exact reference time. A
        /// matching entry is replaced, otherwise the orbit is appended.
        /// </summary>
        public void AppendGLOEphemeris(GLONav nglo)
        {
            bool found = false;
            for (int j = 0; j < GLOEphemerisLists.Count; j++)
            {
                if (GLOEphemerisLists[j].referenceTime.Equals(new GPStime(0,0)))
                {
                    if (GLOEphemerisLists[j].prn == nglo.prn && GLOEphemerisLists[j].Tb == nglo.Tb)
                    {
                        found = true;
                        GLOEphemerisLists[j] = nglo;
                        break;
                    }
                }
                else
                {
                    if (GLOEphemerisLists[j].prn == nglo.prn && GLOEphemerisLists[j].referenceTime.Equals(nglo.referenceTime))
                    {
                        found = true;
                        GLOEphemerisLists[j] = nglo;
                        break;
                    }
                }
            }
            if (found == false)
            {
                GLOEphemerisLists.Add(nglo);
            }
        }
        /// <summary>
        /// Same replace-or-append rule as PutNavData, keyed on PRN and reference time, for BeiDou
        /// orbits.
        /// </summary>
        public void PutinBDEphemeris(CMPNav cmp)
        {
            bool found = false;
            for (int i = 0; i < BDEphemeris.Count; i++)
            {
                if (BDEphemeris[i].referenceTime.Equals(cmp.referenceTime) && BDEphemeris[i].ulPRN == cmp.ulPRN)
                {
                    BDEphemeris[i] = cmp;
                    found = true;
                    break;
                }
            }
            if (found == false)
            {
                BDEphemeris.Add(cmp);
            }
        }

        /// <summary>
        /// Same replace-or-append rule for Galileo orbits, keyed on PRN and reference time.
        /// </summary>
        public void PutinGALEphemeris(GALNav gal)
        {
            bool found = false;
            for (int i = 0; i < GALEphemeris.Count; i++)
            {
                if (GALEphemeris[i].referenceTime.Equals(gal.referenceTime) && GALEphemeris[i].ulPRN == gal.ulPRN)
                {
                    GALEphemeris[i] = gal;
                    found = true;
                    break;
                }
            }
            if (found == false)
            {
                GALEphemeris.Add(gal);
            }
        }

        /// <summary>
        /// Full path of the observation file. It is read by both loaders and rewritten by the
        /// FileName setter.
        /// </summary>
        public string FileFullPath = "";
        /*! 保存报告路径 */
        private string reportPath = "";
        private string reportFileHtml = "";
        private string reportFileDoc = "";
        private string qcResultTmpFile = "";
        private string qcSettingTmpFile = "";
        private string obsEpochsTmpFile = "";
        private string obsPhaseTmpFile = "";
        private string obsSNRSkyTmpFile = "";
        private string obsMPSkyTmpFile = "";
        private string obsSatNumTmpFile = "";
        private string obsMPTmpFile = "";

        /// <summary>
        /// A separate field from ReadBinFile's out parameter, which only fills the caller's list;
        /// this field is not assigned anywhere in this class.
        /// </summary>
        public List<EpochObserv> epochdatas;

        /// <summary>
        /// Shared by ScanFileHeader, ReadBinFile and ReduceAntHeight. The scan fills station and
        /// receiver values, and the read adds bands, PRNs, interval, leap seconds and epoch count.
        /// </summary>
        public RinexHeader Header = new RinexHeader();

        /// <summary>
        /// Receives the leap seconds after binary decoding and is filled by the RINEX navigation
        /// loader.
        /// </summary>
        public NFileHeader nheader = new NFileHeader();

        /// <summary>
        /// Ionosphere/UTC parameter sets in the order met, with adjacent identical sets stored
        /// once. Cleared at the start of ReadBinFile.
        /// </summary>
        public List<NFileHeader> IONs = new List<NFileHeader>();

        public List<NFileHeader> IONs_BDS = new List<NFileHeader>();

        /// <summary>
        /// Starts as a default Antenna and is replaced only when SearchAntennaManufacturer finds
        /// the header's antenna type. ReduceAntHeight converts heights with it.
        /// </summary>
        public Antenna antenna = new Antenna();

        public List<SatObsPhase> ListSatObs;

        public List<SatAzel> ListSatSNRAzel;
        public List<SatAzel> ListSatMpAzel;
        public List<SatelliteVisibility> ListSatNums;

        /// <summary>
        /// Holds the code type chosen by ScanFileHeader and all per-file decoding state.
        /// ReadBinFile resets it before decoding.
        /// </summary>
        GNSSBase.Decode.AllBinDataDecode decoder = new GNSSBase.Decode.AllBinDataDecode();

        /// <summary>
        /// -1 means no antenna ID. A negative value with .HRC decoding triggers the preread step in
        /// ReadBinFile.
        /// </summary>
        public int AntID = -1;
        public QCResultData QcResult = new QCResultData();

        public ObsFileProperty obsfileProperty;

        public DateTime hcnDate = new DateTime();

        /// <summary>
        /// Latest navigation reference time seen while decoding, used to give RTCM3 epochs and
        /// rebuilt GLONASS orbits their week. It is kept across ReadBinFile calls.
        /// </summary>
        private GPStime CurrentNavTime = new GPStime();

        /// <summary>
        /// Latest GLONASS navigation time with a real week, used to rebuild the time of
        /// GLONASS-only RTCM3 epochs.
        /// </summary>
        private GPStime CurrentGloNavTime = new GPStime();

        /// <summary>
        /// Captured when the object is created, and used as the navigation time when the file
        /// supplies no navigation message before decoding.
        /// </summary>
        public GPStime SystemTimeNow = new GPStime(DateTime.Now);

        /// <summary>
        /// The GPS, GLONASS, BeiDou and Galileo orbit stores are filled through the Put/Append
        /// methods and are never cleared by the loaders in this class.
        /// </summary>
        public List<NavData> broadcastEphemeris = new List<NavData>();

        public List<GLONav> GLOEphemerisLists = new List<GLONav>();

        public List<CMPNav> BDEphemeris = new List<CMPNav>();

        public List<GALNav> GALEphemeris = new List<GALNav>();

    }

}
