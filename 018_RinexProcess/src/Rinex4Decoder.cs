/*
 * Reads observation files of the satellite exchange format into per-epoch measurement records, and
 * navigation files into per-constellation lists of broadcast orbit records. Observations are read
 * either in one pass by the static Load_OFile, or in steps: Load_ObsBaseHeader once, then
 * Decode_OneEpochObs repeatedly on the same reader. In the stepwise path, instance fields carry
 * epoch counts, recent epoch flags and the open site occupation between calls. Both paths key
 * header records on the label at column 60, subtract per-system phase shifts from non-zero values,
 * and copy observation codes into fixed fields. Navigation loaders find lines starting with '>'
 * and hand the reader to a per-message parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using GNSSBase.BaseCls;
namespace RinexProcess
{
    /// <summary>
    /// Instances exist only for the stepwise path. Load_ObsBaseHeader fills the instance
    /// phase-shift tables, and Decode_OneEpochObs reads and updates the other instance fields, none
    /// of which are ever reset. One instance therefore serves one file read from start to end.
    /// Every other method is static and touches no instance state.
    /// </summary>
    public class Rinex4Decoder
    {
        public static event ConStepEvent ConvertStepMsg;
        /// <summary>
        /// Number of data epochs that Decode_OneEpochObs has decoded on this instance. It is never
        /// reset, so it counts across every call. It is the basis for occupation epoch counts and
        /// for spotting the first epoch, which sets FirstEpochTime.
        /// </summary>
        public int CntObs = 0;
        /// <summary>
        /// Value of CntObs when the current site occupation opened (or the last one closed).
        /// Subtracting it from CntObs gives the epochs that belong to the occupation now being
        /// closed. Example: closing at CntObs 250 after an opening at 100 records 150 epochs, and
        /// this field then becomes 250.
        /// </summary>
        int uPrePointsEpoches;
        /// <summary>
        /// Start time of the occupation that Decode_OneEpochObs opens at the first data epoch after
        /// a flag-3 record. The new OneKinematic takes both its start and its initial end from this
        /// value.
        /// </summary>
        private GPStime stopstarttime=new GPStime();
        private GPStime stopendtime = new GPStime();
        /// <summary>
        /// Site occupation currently open in the stepwise path, or null. It is created at the first
        /// data epoch after a flag-3 record, and its end time follows each later data epoch. It is
        /// appended to header.listinfo and set back to null when a flag-2, flag-3 or flag-4 record
        /// closes it, or when a call reaches the end of the stream.
        /// </summary>
        GNSSBase.BaseCls.OneKinematic one;

        /// <summary>
        /// Antenna height and horizontal offsets from the ANTENNA: DELTA H/E/N line inside a flag-3
        /// or flag-4 record. The space-split tokens are read in the order height, east, north, and
        /// are copied into the next occupation this instance opens.
        /// </summary>
        private double stopH = 0d;
        private double stopN = 0d;
        private double stopE = 0d;
        /// <summary>
        /// Approximate coordinates from the APPROX POSITION XYZ line inside an event record. They
        /// are split on spaces, not read by column, and become the X, Y and Z of the next
        /// occupation.
        /// </summary>
        private double stopApX = 0d;
        private double stopApY = 0d;
        private double stopApZ = 0d;

        /// <summary>
        /// Marker name and number from event records. The name is the first 60 columns and the
        /// number the first 20, both trimmed. Each keeps its value until another event record
        /// replaces it, so consecutive occupations can share them.
        /// </summary>
        private string stopmarkername = "";
        private string stopmarkernumber = "";
        /// <summary>
        /// Phase-shift tables for the stepwise path: Load_ObsBaseHeader fills them and
        /// Decode_OneEpochObs subtracts from them. This class never clears them, so reading a
        /// second header with the same instance appends to the entries from the first. The static
        /// Load_OFile uses the separate static tables at the end of the class.
        /// </summary>
        public PhaseShiftGNSS uGPSPhShfts = new PhaseShiftGNSS();
        public PhaseShiftGNSS uGLOPhShfts = new PhaseShiftGNSS();
        public PhaseShiftGNSS uBDSPhShfts = new PhaseShiftGNSS();
        public PhaseShiftGNSS uGALPhShfts = new PhaseShiftGNSS();
        /// <summary>
        /// Epoch flags of the record before last and of the last record, -1 until records are seen.
        /// A data epoch uses them to tell whether it follows a flag-3 record directly, or through a
        /// flag-4 record that itself followed flag 3. In either case it opens a new occupation.
        /// </summary>
        int prepremode = -1;
        int premode = -1;
        /// <summary>
        /// Set by a flag-2 record and cleared by flag 3. While it is set, every data epoch sets the
        /// header's observationType to 1. That value then stops later flag-3 records from closing
        /// base-station occupations.
        /// </summary>
        bool movestart = false;
        /// <summary>
        /// Cleared by a flag-2 record and set again by flag 3. A flag-3 record closes or builds an
        /// occupation only while this is set and observationType is still 0, so a flag 3 that
        /// directly ends a moving stretch does not close anything.
        /// </summary>
        bool build = true;
        /// <summary>
        /// Times of the first and the latest decoded epoch. If a flag-3 record arrives with no
        /// occupation open, these two times bound the occupation built for all the epochs decoded
        /// before it.
        /// </summary>
        public GPStime FirstEpochTime = new GPStime();
        public GPStime LastEpochTime = new GPStime();

        
        /// <summary>
        /// Reads a whole observation file in one pass. It returns false if the first line is
        /// missing or is not a version line, or if any exception is raised while parsing. Header
        /// values go into header. Decoded epochs replace the contents of listObserv. Site
        /// occupations derived from event records replace header.listinfo. Phase shifts are
        /// gathered into the static tables, which are cleared on entry and still filled on return.
        /// </summary>
        public static bool Load_OFile(string FILESTRING, List<EpochObserv> listObserv, ref RinexHeader header)
        {
            // The reader is opened before the try block, so a missing or unreadable file raises to
            // the caller instead of returning false. On .NET Framework, Encoding.Default is the
            // system ANSI code page, the same encoding the byte-based label slicing below uses.
            StreamReader fs = new StreamReader(FILESTRING,Encoding.Default);
            try
            {
                string str=fs.ReadLine();
                // A null first line means the file is empty; nothing is parsed and the caller's
                // epoch list is left untouched.
                if (str == null)
                {
                    fs.Close();
                    return false;
                }
                // The first line must carry the version label in columns 60 to 79. An empty line
                // takes the false branch. A line shorter than 80 characters throws in Substring
                // and ends in the catch. Either way the file is rejected.
                if (str != "" && str.Substring(60, 20).Trim() == "RINEX VERSION / TYPE")
                {
                    header.rinexVersion = str.Substring(0, 9).Trim();
                    // Maps the version text to a small ordinal that later chooses the BeiDou code
                    // layout. Any 2.x gives 1, 3.02 to 3.05 give 5 to 8, and 4.xx shares 8 with
                    // 3.05. Other versions, such as 3.01, leave header.rinexVersionNumber at
                    // whatever value the header object already held, and that value then decides
                    // the BeiDou mapping.
                    if (header.rinexVersion.StartsWith("2"))
                    {
                        
                        header.rinexVersionNumber = 1;
                    }
                    else if (header.rinexVersion.StartsWith("3.02"))
                    {
                        header.rinexVersionNumber = 5;
                    }
                    else if (header.rinexVersion.StartsWith("3.03"))
                    {
                        header.rinexVersionNumber = 6;
                    }
                    else if (header.rinexVersion.StartsWith("3.04"))
                    {
                        header.rinexVersionNumber = 7;
                    }
                    else if (header.rinexVersion.StartsWith("3.05") || header.rinexVersion.StartsWith("4"))
                    {
                        header.rinexVersionNumber = 8;
                    }
                    // File type and default system are kept as raw 20-character slices without
                    // trimming. The later test IndexOf('R') == 0 therefore needs the letter
                    // exactly at column 40, while IndexOf('C') >= 0 accepts a C anywhere in the
                    // slice.
                    header.rinexFileType = str.Substring(20, 20);
                    header.defaultSatelliteSystem = str.Substring(40, 20);
                }
                else
                {
                    fs.Close();
                    return false;
                }
                // The second line is read before the header loop. If it is null at end of file,
                // the check on str.Length throws and the load fails through the catch.
                str = fs.ReadLine();
                string strr="";
                string strs = "";
                GPStime gpstime = new GPStime();
                int index = 0;
                int obsIdx = 0;
                int iSatByte = 0;
                int iSatCount = 0;
                int iGloSatCount = 0;
                int ni = 0;
                // Placeholder target for phase-shift continuation lines. It is reassigned to one
                // of the shared static tables whenever a phase-shift line starts with a system
                // letter, so a continuation line always extends the latest entry of the most
                // recently named system.
                PhaseShiftGNSS systemPhaseShift = new PhaseShiftGNSS();
                // The static tables are shared by every call, so they are emptied here to keep a
                // previous file's shifts out of this file's values.
                GPSPhShfts.phshfts.Clear();
                GLOPhShfts.phshfts.Clear();
                BDSPhShfts.phshfts.Clear();
                GALPhShfts.phshfts.Clear();
                // Collects site occupations while epochs are read. It is assigned to
                // header.listinfo only after the whole file has been read, so a failed load leaves
                // the header's earlier list in place.
                List<OneKinematic> onelist = new List<OneKinematic>();
                // The label is cut at byte offset 60 of the Default-encoded line, not at character
                // offset 60, so multibyte characters in the first 60 columns do not move where the
                // label starts. A line of 60 or fewer characters leaves strr empty, and the loop
                // treats that as the end of the header.
                if (str.Length > 60)
                {
                    byte[] byStr = System.Text.Encoding.Default.GetBytes(str);
                    if (byStr != null)
                    {
                        strr = System.Text.Encoding.Default.GetString(byStr, 60, byStr.Length - 60).Trim();
                    }
                }
                // The loop stops at END OF HEADER or at any line with no label text. Labels that
                // match no case are skipped, so unknown records cost nothing.
                while (strr != "" && strr != "END OF HEADER")
                {
                    switch (strr)
                    {
                        case "PGM / RUN BY / DATE":
                            // Program name comes from columns 0 to 19 and agency from columns 20
                            // to 39. The run date in columns 40 to 59 is not kept.
                            header.nameOfPGM = str.Substring(0, 20).Trim();
                            header.nameOfAgency = str.Substring(20, 20).Trim();
                            break;
                        case "MARKER NAME":
                            // The name is everything before the label text, so a name longer than
                            // 20 characters is kept whole instead of being cut at a fixed width.
                            index = str.IndexOf("MARKER NAME");
                            header.markerName = str.Substring( 0,index).Trim();
                            break;
                        case "MARKER NUMBER":
                            // Marker number is the first 20 columns, trimmed.
                            header.markerNumber = str.Substring(0, 20).Trim();
                            break;
                        case "REC # / TYPE / VERS":
                            // Receiver serial, type and firmware version come from three
                            // 20-character columns that end at column 60.
                            header.receiverNumber = str.Substring(0, 20).Trim();
                            header.receiverType = str.Substring(20, 20).Trim();
                            header.receiverVersion = str.Substring(40, 20).Trim();
                            break;
                        case "ANT # / TYPE":
                            // Antenna serial and type come from the first two 20-character
                            // columns; the rest of the line before the label is ignored.
                            header.antennaNumber = str.Substring(0, 20).Trim();
                            header.antennaType = str.Substring(20, 20).Trim();
                            break;
                        case "APPROX POSITION XYZ":
                            if (str.Substring(0, 14).Trim().Length > 0)
                            {
                                header.approxPosX = Convert.ToDouble(str.Substring(0, 14).Trim());
                            }
                            if (str.Substring(14, 14).Trim().Length > 0)
                            {
                                header.approxPosY = Convert.ToDouble(str.Substring(14, 14).Trim());
                            }
                            if (str.Substring(28, 14).Trim().Length > 0)
                            {
                                header.approxPosZ = Convert.ToDouble(str.Substring(28, 14).Trim());
                            }
                            break;
                        case "ANTENNA: DELTA H/E/N":
                            // The three 14-character fields are height, then east, then north, the
                            // order the label names them; they are stored under matching header
                            // names.
                            if (str.Substring(0, 14).Trim().Length > 0)
                            {
                                header.deltaH = Convert.ToDouble(str.Substring(0, 14).Trim());
                            }
                            if (str.Substring(14, 14).Trim().Length > 0)
                            {
                                header.deltaE = Convert.ToDouble(str.Substring(14, 14).Trim());
                            }
                            if (str.Substring(28, 14).Trim().Length > 0)
                            {
                                header.deltaN = Convert.ToDouble(str.Substring(28, 14).Trim());
                            }
                            break;
                        case "SYS / # / OBS TYPES":
                            // The system letter is in column 0 and the number of types in columns
                            // 3 to 5. Each line holds up to 13 four-character codes, and
                            // continuation lines are read inside this case, so the outer loop
                            // never sees them.
                            char csys = str[0];
                            int obsTypeCount = 0;
                            int obsTypeLineCount = 0;
                            if (str.Substring(3, 3).Trim().Length > 0)
                            {
                                obsTypeCount = Convert.ToInt32(str.Substring(3, 3).Trim());
                                // obsTypeLineCount is the number of lines the list spans: the count divided by
                                // 13, rounded up. Example: 20 types give 20 / 13 = 1 remainder 7,
                                // so obsTypeLineCount is 2. Exactly 13 types give obsTypeLineCount = 1. A blank count leaves
                                // both values at 0, so the list stays empty and no continuation
                                // line is read.
                                obsTypeLineCount = obsTypeCount % 13 == 0 ? (obsTypeCount / 13) : (obsTypeCount / 13 + 1);
                            }

                            switch (csys)
                            {
                                case 'G':
                                    // A fresh list replaces any earlier GPS list, so if a system
                                    // appears twice only its last block is kept.
                                    header.gps_obstypelist = new List<string>();
                                    // Each pass reads up to 13 codes from the current line, then
                                    // reads the next line only if codes remain. Example with 20
                                    // types: the first pass adds 13, finds 13 < 20 and reads the
                                    // continuation line. The second pass adds 7 and stops at jj =
                                    // 7, because 7 + 13 reaches 20. No further line is read, so
                                    // the outer header loop goes on to the following record.
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            // Code jj starts at column 6 + 4 * jj; for jj = 2 that
                                            // is columns 14 to 17. jj restarts at 0 on each
                                            // continuation line, because continuation codes sit in
                                            // the same columns as on the first line.
                                            header.gps_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {
                                            str = fs.ReadLine();
                                        }
                                    }
                                    break;
                                case 'J':
                                    // QZSS codes get their own list, so the epoch decoder can
                                    // index QZSS satellite lines by their own layout, which may
                                    // differ from GPS.
                                    header.qzss_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.qzss_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {
                                            str = fs.ReadLine();
                                        }
                                    }
                                    break;
                                case 'R':
                                    // GLONASS codes; the GLONASS decoder later finds values by
                                    // position in this list.
                                    header.glo_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.glo_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {

                                            str = fs.ReadLine();
                                        }
                                    }
                                    break;
                                case 'E':
                                    // Galileo codes; the epoch decoder later fills five slots per
                                    // satellite from the frequency digits 1, 5, 7, 8 and 6 in
                                    // these codes.
                                    header.gal_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.gal_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {
                                            str = fs.ReadLine();
                                        }

                                    }
                                    break;
                                case 'S':
                                    // SBAS codes are stored, but SBAS satellite lines are dropped
                                    // during epoch decoding, so this list matters only to callers
                                    // that read the header.
                                    header.sbas_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.sbas_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {

                                            str = fs.ReadLine();
                                        }

                                    }
                                    break;
                                case 'C':
                                    // BeiDou codes; the epoch decoder checks the version ordinal
                                    // before deciding which of these codes feeds which field.
                                    header.cmp_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.cmp_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {
                                            str = fs.ReadLine();
                                        }

                                    }
                                    break;
                            }
                            break;
                        case "INTERVAL":
                            // A blank interval field leaves header.dataInterval unchanged; a
                            // non-numeric one fails the load.
                            if (str.Substring(0, 10).Trim().Length > 0)
                            {
                                header.dataInterval = Convert.ToDouble(str.Substring(0, 10).Trim());
                            }
                            break;
                        case "TIME OF FIRST OBS":
                            // The first 43 columns hold year, month, day, hour, minute and seconds
                            // separated by spaces. If StrToGPStime fails, header.timeOfFirstObs
                            // keeps its previous value instead of failing the load.
                            if (StrToGPStime(str.Substring(0, 43).Trim(), ref gpstime))
                            {
                                header.timeOfFirstObs = gpstime.datetime;
                            }
                            // Columns 48 to 50 name the time system. The epoch decoder searches
                            // this text for BDT or GLO to decide whether to shift every epoch
                            // time. A line shorter than 51 characters throws here and fails the
                            // load.
                            header.timetype = str.Substring(48, 3).Trim();
                            break;
                        case "TIME OF LAST OBS":
                            // The same gpstime object is reused for the last-observation time;
                            // when this parse fails, timeOfLastObs is left as it was.
                            if (StrToGPStime(str.Substring(0, 43).Trim(), ref gpstime))
                            {
                                header.timeOfLastObs = gpstime.datetime;
                            }
                            break;
                        case "SYS / PHASE SHIFT":
                            // A phase-shift record either starts an entry, with a system letter in
                            // column 0, or adds satellites to the previous entry, with the first
                            // 18 columns blank. The new PhaseShift is appended before its fields
                            // are parsed. A starting line whose type cannot be read therefore
                            // still leaves an entry with default fields in the table.
                            PhaseShift phaseShift = new PhaseShift();
                            iSatByte = 0;
                            // systemPhaseShift becomes the shared static table itself, not a copy.
                            // Appending here and later filling the same PhaseShift object both
                            // show in that table.
                            if (str[0] == 'G')
                            {
                                systemPhaseShift = GPSPhShfts;
                                systemPhaseShift.phshfts.Add(phaseShift);
                            }
                            else if (str[0] == 'R')
                            {
                                systemPhaseShift = GLOPhShfts;
                                systemPhaseShift.phshfts.Add(phaseShift);
                            }
                            else if (str[0] == 'C')
                            {
                                systemPhaseShift = BDSPhShfts;
                                systemPhaseShift.phshfts.Add(phaseShift);
                            }
                            else if (str[0] == 'E')
                            {
                                systemPhaseShift = GALPhShfts;
                                systemPhaseShift.phshfts.Add(phaseShift);
                            }
                            else
                            {
                                // A line with no recognised system letter extends the latest entry
                                // of the most recently named system. If there is no entry yet,
                                // nothing can be extended and the line is ignored.
                                if (systemPhaseShift.phshfts.Count == 0)
                                {
                                    break;
                                }
                                phaseShift = systemPhaseShift.phshfts[systemPhaseShift.phshfts.Count - 1];
                                iSatByte = 18;
                                // Only lines whose first 18 columns are blank and that carry a
                                // three-character satellite token are read as satellite
                                // continuations; any other line is passed over.
                                if (str.Substring(0, 18).Trim().Length == 0 && str.Substring(iSatByte + 1, 3).Trim().Length == 3)
                                {
                                    // At most 10 tokens are read, 4 characters apart, from offset
                                    // 19. Reading stops early at the first token that trims to
                                    // fewer than 3 characters. Example: tokens G05 and G12 add
                                    // PRNs 5 and 12, and a blank third token ends the loop.
                                    for (int i = 0; i < 10; i++)
                                    {
                                        strs = str.Substring(iSatByte + 1, 3).Trim();
                                        if (strs.Length < 3)
                                        {
                                            break;
                                        }
                                        // The PRN is the two digits after the system letter. The
                                        // letter is dropped because the entry already belongs to
                                        // one system's table. Non-digit characters throw and fail
                                        // the load.
                                        phaseShift.prns.Add(Convert.ToInt32(strs.Substring(1, 2)));
                                        iSatByte += 4;

                                    }
                                }
                                break;
                            }
                            // A starting line is read field by field, each step moving iSatByte
                            // past the previous field. The three-character observation type is at
                            // offset 2. The 8-character shift is at offset 6. A 2-character count
                            // is at offset 16.
                            iSatByte += 2;
                            strs = str.Substring(iSatByte, 3).Trim();
                            if (strs.Length < 3)
                            {
                                break;
                            }
                            // A type shorter than 3 characters ends the record here. Only the
                            // empty entry appended above remains.
                            phaseShift.obstype = strs;
                            iSatByte += 4;
                            strs = str.Substring(iSatByte, 8).Trim();
                            // A blank shift field counts as zero, so subtracting it later leaves
                            // the values unchanged.
                            phaseShift.dphi = strs.Length > 0 ? Convert.ToDouble(strs) : 0;
                            iSatByte += 10;
                            strs = str.Substring(iSatByte, 2).Trim();
                            // A zero count ends the record. Otherwise up to 10 satellites on the
                            // starting line itself are collected, 4 characters apart from offset
                            // 19; continuation lines add the rest.
                            iSatCount = strs.Length > 0 ? Convert.ToInt32(strs) : 0;
                            if (iSatCount == 0)
                            {
                                break;
                            }
                            for (int i = 0; i < 10 && i < iSatCount; i++)
                            {
                                strs = str.Substring(19 + 4 * i, 3).Trim();
                                if (strs.Length < 3)
                                {
                                    break;
                                }
                                phaseShift.prns.Add(Convert.ToInt32(strs.Substring(1, 2)));
                            }
                            break;
                        case "GLONASS SLOT / FRQ #":
                            // The slot count is on the first line only. Math.Max keeps the largest
                            // count seen, so continuation lines with a blank count leave it
                            // unchanged.
                            if (str.Substring(0, 3).Trim().Length > 0)
                            {
                                iGloSatCount = Math.Max(iGloSatCount, Convert.ToInt32(str.Substring(0, 3).Trim()));
                            }
                            // Each line holds up to 8 seven-character entries after column 3. ni
                            // counts entries across all lines, so reading stops once the declared
                            // count is reached, even in the middle of a line. Example: 10 slots
                            // give 8 entries on the first line; on the second line ni passes 10
                            // after two entries and breaks out.
                            for (int i = 0; i < 8; i++)
                            {
                                ni++;
                                if (ni > iGloSatCount)
                                {
                                    break;
                                }
                                // For entry i, the slot number is at 3 + 7i + 2 and the frequency
                                // number at 3 + 7i + 4. For i = 1 that is columns 12 to 13 and 14
                                // to 16. The slot number indexes prn_glo_freqNumList directly.
                                int prn = Convert.ToInt32(str.Substring(3 + i * 7 + 2, 2).Trim());
                                header.prn_glo_freqNumList[prn] = Convert.ToInt32(str.Substring(3 + i * 7 + 4, 3).Trim());

                            }
                            break;
                        case "LEAP SECONDS":
                            // double.TryParse sets its out value to 0 on failure, so an unparsable
                            // field resets header.leapSeconds to 0 instead of keeping an earlier
                            // value.
                            double.TryParse(str.Substring(0, 6), out header.leapSeconds);
                            break;
                        // These labels are recognised but carry nothing that later code needs.
                        case "# OF SATELLITES":
                            break;
                        case "PRN / # OF OBS":
                            break;
                    }
                    // If the file ends before END OF HEADER, this returns null and the check on
                    // str.Length throws, failing the load through the catch.
                    str = fs.ReadLine();
                    if (str.Length > 60)
                    {
                        byte[] byStr = System.Text.Encoding.Default.GetBytes(str);
                        if (byStr != null)
                        {
                            strr = System.Text.Encoding.Default.GetString(byStr, 60, byStr.Length - 60).Trim();
                        }
                    }
                    else
                    {
                        strr = "";
                    }

                }
                // The caller's list is emptied only once the header has parsed, so a file rejected
                // earlier leaves the caller's data intact.
                listObserv.Clear();
                // The per-system buffers are reused for every epoch and cleared at its start.
                // ToArray copies them into the epoch object, so clearing them does not disturb
                // epochs already stored.
                List<GpsObsev> listGpsobs = new List<GpsObsev>();
                List<QzsObsev> listQzsobs = new List<QzsObsev>();
                List<GlonassObsev> listGlonassobs = new List<GlonassObsev>();
                List<CmpObsev> listCmpobs = new List<CmpObsev>();
                List<GalileoObsev> ListGaloobs = new List<GalileoObsev>();
                // utc holds the epoch time exactly as written. The system-specific shift is
                // applied only to the value stored in EpochTime.
                GPStime utc = new GPStime();
                GPStime gps = new GPStime();
                // Open site occupation, or null. The values below hold the site description from
                // the latest flag-3 or flag-4 record until the next data epoch turns them into an
                // occupation.
                OneKinematic onekinematic = null;
                string markerName = "";
                string markerNumber = "";
                double deltaH = 0;
                double deltaE = 0;
                double deltaN = 0;
                double Xobserve = 0.0;
                double Yobserve = 0.0;
                double Zobserve = 0.0;
                // Epoch flags of the last record and of the one before it, -1 at the start. They
                // decide when a data epoch starts a new occupation and when a flag-4 record closes
                // one.
                int movestep = -1;
                int movesteppre = -1;
                // Number of epochs in listObserv when the current occupation opened (or the last
                // one closed); the next closure records the difference as its epoch count.
                int lastbaseCnt = 0;
                // ismove is set by flag 2 and makes later data epochs set the header's
                // observationType to 1. statrecord is cleared by flag 2 and blocks flag-3 closing
                // until a flag-3 record sets it again.
                bool ismove = false;
                bool statrecord = true;
                while (!fs.EndOfStream)
                {
                    str = fs.ReadLine();
                    // Only lines that start with '>' and are at least 30 characters long are epoch
                    // records. Satellite lines are read inside each epoch, so these checks only
                    // pass over stray lines, and over the satellite lines of epochs whose time
                    // could not be parsed.
                    if (str == "")
                    {
                        continue;
                    }
                    if (str.Length < 30)
                    {
                        continue;
                    }
                    if (str[0] != '>')
                    {
                        continue;
                    }
                    EpochObserv oneObsv = new EpochObserv();
                    listGpsobs.Clear();
                    listGlonassobs.Clear();
                    listCmpobs.Clear();
                    ListGaloobs.Clear();
                    listQzsobs.Clear();
                    // The epoch flag is at column 31 and the count at columns 32 to 34. For data
                    // epochs the count is the number of satellite lines; for event records it is
                    // the number of special lines that follow. A non-numeric flag throws and fails
                    // the whole load.
                    int epochflag = int.Parse(str.Substring(31, 1).Trim());
                    int nsat = int.Parse(str.Substring(32, 3).Trim());
                    // Flag-4 records carry header-style lines. They are always read, but their
                    // site values are kept only when the previous record was flag 3. A new
                    // occupation's site description can therefore be spread over a flag-3 record
                    // and the flag-4 record after it.
                    if (epochflag == 4)
                    {
                        for (int i = 0; i < nsat; i++)
                        {
                            strs = fs.ReadLine();
                            if (movestep == 3)
                            {
                                if (strs.IndexOf("MARKER NAME") != -1)
                                {
                                    markerName = strs.Substring(0, 60).Trim();
                                }
                                else if (strs.IndexOf("MARKER NUMBER") != -1)
                                {
                                    markerNumber = strs.Substring(0, 20).Trim();
                                }
                                else if (strs.IndexOf("APPROX POSITION XYZ") != -1)
                                {
                                    // Coordinates and offsets are split on spaces rather than read
                                    // by column, so the first three tokens are used whatever their
                                    // width. A line with fewer than three tokens throws and fails
                                    // the load.
                                    string[] subStr = strs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    double.TryParse(subStr[0], out Xobserve);
                                    double.TryParse(subStr[1], out Yobserve);
                                    double.TryParse(subStr[2], out Zobserve);
                                }
                                else if (strs.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                                {
                                    string[] subStr = strs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    double.TryParse(subStr[0], out deltaH);
                                    double.TryParse(subStr[1], out deltaE);
                                    double.TryParse(subStr[2], out deltaN);
                                }

                            }
                        }
                        // When the record before last was flag 2, any occupation still open is
                        // closed here. An occupation whose start time equals a fresh GPStime
                        // counts as never started and stays open.
                        if (movesteppre == 2 && onekinematic != null)  //流动站结束
                        {
                            if (!onekinematic.starttime.Equals(new GPStime()))
                            {
                                onelist.Add(onekinematic);
                                onekinematic = null;
                            }
                        }
                    }
                    else if (epochflag == 3)
                    {
                        // Flag 3 ends moving mode and, for base-station data, closes the
                        // occupation built up so far.
                        ismove = false;
                        // Closing happens only while observationType is still 0 and no flag-2
                        // record has come since the last flag 3. Once moving data has set the type
                        // to 1, flag-3 records only refresh the site values.
                        if (header.observationType == 0 && statrecord) //基站记录点结束时
                        {
                            // An open occupation is closed with the epochs collected since the
                            // previous closure. Example: 300 epochs read and lastbaseCnt 120 give
                            // nEpoch 180, after which lastbaseCnt becomes 300.
                            if (onekinematic != null && !onekinematic.starttime.Equals(new GPStime()))
                            {
                                onekinematic.nEpoch = listObserv.Count - lastbaseCnt;
                                onelist.Add(onekinematic);
                                lastbaseCnt = listObserv.Count;
                                onekinematic = null;

                            }
                            else if (onekinematic == null && listObserv.Count > 0)
                            {
                                // With no occupation open but epochs already read, the epochs
                                // before the first flag-3 record become one occupation. It uses
                                // the header's marker, offsets and approximate position, and spans
                                // the first to the last stored epoch. Example: 120 epochs before
                                // the first flag 3 give one entry with nEpoch 120, and lastbaseCnt
                                // becomes 120.
                                onekinematic = new OneKinematic();
                                onekinematic.starttime = listObserv[0].EpochTime;
                                onekinematic.endtime = listObserv[listObserv.Count - 1].EpochTime;
                                onekinematic.markername = header.markerName;
                                onekinematic.markerNumber = header.markerNumber;
                                onekinematic.nEpoch = listObserv.Count;
                                onekinematic.deltaH = header.deltaH;
                                onekinematic.deltaE = header.deltaE;
                                onekinematic.deltaN = header.deltaN;
                                onekinematic.X = header.approxPosX;
                                onekinematic.Y = header.approxPosY;
                                onekinematic.Z = header.approxPosZ;
                                onelist.Add(onekinematic);
                                lastbaseCnt = listObserv.Count;
                                onekinematic = null;

                            }
                        }
                        // Set again so that the next flag-3 record can close the occupation this
                        // record is about to describe.
                        statrecord = true;
                        // All special lines are read so the reader lands on the next epoch record.
                        // Lines that match a label refresh the site values used when the next data
                        // epoch opens an occupation; other lines are discarded.
                        for (int i = 0; i < nsat; i++)
                        {
                            strs = fs.ReadLine();
                            if (strs.IndexOf("MARKER NAME") != -1)
                            {
                                markerName = strs.Substring(0, 60).Trim();
                            }
                            else if (strs.IndexOf("MARKER NUMBER") != -1)
                            {
                                markerNumber = strs.Substring(0, 20).Trim();
                            }
                            else if (strs.IndexOf("APPROX POSITION XYZ") != -1)
                            {
                                string[] subStr = strs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(subStr[0], out Xobserve);
                                double.TryParse(subStr[1], out Yobserve);
                                double.TryParse(subStr[2], out Zobserve);
                            }
                            else if (strs.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                            {
                                string[] subStr = strs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(subStr[0], out deltaH);
                                double.TryParse(subStr[1], out deltaE);
                                double.TryParse(subStr[2], out deltaN);
                            }

                        }

                    }
                    else if (epochflag == 2)
                    {
                        // Flag 2 starts moving mode. Later data epochs set observationType to 1,
                        // and statrecord stays false until the next flag 3.
                        ismove = true;
                        statrecord = false;
                        for (int i = 0; i < nsat; i++)
                        {
                            // The special lines of a flag-2 record are read and discarded to keep
                            // the reader aligned on epoch records.
                            fs.ReadLine();
                        }
                        // Any open occupation with a start time is recorded when moving starts,
                        // with the epochs read since it opened.
                        if (onekinematic != null)
                        {
                            if (!onekinematic.starttime.Equals(new GPStime()))
                            {
                                onekinematic.nEpoch = listObserv.Count - lastbaseCnt;
                                onelist.Add(onekinematic);
                                onekinematic = null;
                            }
                        }
                    }
                    else if (epochflag == 0 || epochflag == 1)
                    {
                        // Once moving mode has been seen, observationType stays 1 for the rest of
                        // the file, because nothing in this method sets it back.
                        if (ismove) //启动流动观测
                        {
                            header.observationType = 1;
                        }
                        // Columns 1 to 28 hold the epoch time as six space-separated fields.
                        string strtime = str.Substring(1, 28).Trim();
                        if (!StrToGPStime(strtime, ref utc))
                        {
                            // An unreadable time skips the epoch. continue also skips the flag
                            // bookkeeping at the end of the loop, and the '>' check then passes
                            // over this epoch's satellite lines.
                            continue;
                        }
                        oneObsv.EpochTime = utc.Clone();
                        // When the time system is BDT, or is unnamed and the default-system text
                        // contains a C, 14 is added to the epoch through GPStime's addition
                        // operator.
                        if (header.timetype.IndexOf("BDT") >= 0 || (header.timetype.Length == 0 && header.defaultSatelliteSystem.IndexOf('C') >= 0))
                        {
                            oneObsv.EpochTime = oneObsv.EpochTime + 14d;
                        }
                        else if (header.timetype.IndexOf("GLO") >= 0 || (header.timetype.Length == 0 && header.defaultSatelliteSystem.IndexOf('R') == 0))
                        {
                            // When the time system is GLO, or is unnamed and the default-system
                            // text starts with R, header.leapSeconds is added instead. The else-if
                            // means at most one of the two shifts applies.
                            oneObsv.EpochTime = oneObsv.EpochTime + header.leapSeconds;
                        }
                        // An open occupation's end time follows every data epoch, so when the
                        // occupation closes it ends at the last epoch read before the closing
                        // record.
                        if (onekinematic != null)
                        {
                            onekinematic.endtime = oneObsv.EpochTime.Clone();
                        }

                        if (movestep == 2 || (movestep == 4 && movesteppre == 2))  //流动站结束
                        {
                            GPStime flst = oneObsv.EpochTime.Clone();
                            if (onekinematic != null)
                            {
                                if (!onekinematic.starttime.Equals(new GPStime()))
                                {
                                    
                                }
                            }
                        }
                        else if (movestep == 3 || (movestep == 4 && movesteppre == 3))
                        {
                            // The first data epoch after a flag-3 record, directly or through a
                            // flag-4 record, opens a new occupation at this epoch using the site
                            // values captured from those records. Example: flags 3, 4, 0 in a row
                            // give movestep 4 and movesteppre 3 at the data epoch, so the
                            // occupation starts here.
                            gps = oneObsv.EpochTime.Clone();
                            lastbaseCnt = listObserv.Count;
                            onekinematic = new OneKinematic();
                            onekinematic.starttime = gps.Clone();
                            onekinematic.endtime = gps.Clone();
                            onekinematic.markername = markerName;
                            onekinematic.markerNumber = markerNumber;
                            onekinematic.deltaH = deltaH;
                            onekinematic.deltaE = deltaE;
                            onekinematic.deltaN = deltaN;
                            onekinematic.X = Xobserve;
                            onekinematic.Y = Yobserve;
                            onekinematic.Z = Zobserve;
                        }
                        // indexs holds every position in the type list whose code contains a given
                        // prefix. values holds the corrected numbers of one satellite line, in the
                        // same order as that system's type list.
                        int[] indexs = null;
                        double[] values;
                        double bias = 0.0;
                        double rinexVersionNumber = 0.0;
                        if (double.TryParse(header.rinexVersion, out rinexVersionNumber))
                        {
                            rinexVersionNumber = double.Parse(header.rinexVersion);
                        }
                        // Exactly nsat lines are read as satellite lines. A null line at end of
                        // file throws on str.Length and fails the load.
                        for (int i = 0; i < nsat; i++)
                        {
                            str = fs.ReadLine();

                            if (str.Length < 1)
                            {
                                continue;
                            }
                            // The system letter in column 0 picks the decoder. Letters with no
                            // case below fall out of the switch, so their lines are read and
                            // ignored.
                            char satsys = str[0];
                            switch (satsys)
                            {
                                // SBAS satellite lines are read and dropped.
                                case 'S':
                                    {
                                        continue;
                                    }
                                case 'G':
                                    {
                                        // GPS values are parsed using the GPS type list,
                                        // phase-shifted, then copied into named fields by their
                                        // frequency digit.
                                        GpsObsev gpssatdata = new GpsObsev();
                                        values = new double[header.gps_obstypelist.Count];
                                        // PRN from columns 1 and 2; a non-numeric PRN throws and
                                        // fails the load.
                                        gpssatdata.Prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.gps_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            // Value ni sits in a 16-character field starting at
                                            // column 3 + 16 * ni. The first 14 characters hold the
                                            // number; the last two flag digits are not kept. The
                                            // length check ensures the 14-character slice fits:
                                            // for ni = 2 the line must be at least 49 characters
                                            // to read columns 35 to 48. On shorter lines the
                                            // trailing values stay 0.
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            // All whitespace is removed and an empty field becomes
                                            // "0", so missing observations are stored as zero.
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            // An unparsable field also yields 0, because TryParse
                                            // zeroes its out value on failure.
                                            double.TryParse(strr, out values[ni]);
                                            // Only present values are shifted, so zero keeps
                                            // meaning absent. The shift comes from the static GPS
                                            // table through GetPhaseShift, looked up by this PRN
                                            // and the full type code.
                                            if (values[ni] != 0)
                                            {
                                                bias = GPSPhShfts.GetPhaseShift(gpssatdata.Prn, header.gps_obstypelist[ni]);
                                                values[ni] -= bias;
                                            }

                                        }
                                        // GetObsIndexes matches by substring, so "C1" collects
                                        // C1C, C1W, C1L and so on, in header order, and the first
                                        // non-zero value wins. Example: with C1C blank and C1W
                                        // present, C1 gets the C1W value. The result is never
                                        // null, so an absent type just leaves the field untouched.
                                        indexs = GetObsIndexes("C1", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.C1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Any C2 code fills P2, again taking the first non-zero
                                        // value in header order.
                                        indexs = GetObsIndexes("C2", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.P2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Frequency-5 pseudoranges fill P5 by the same rule.
                                        indexs = GetObsIndexes("C5", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.P5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Carrier-phase fields follow the same first-non-zero rule
                                        // for each frequency digit.
                                        indexs = GetObsIndexes("L1", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.L1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L2", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.L2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L5", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.L5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Signal-strength fields S1, S2 and S5 use the same rule.
                                        indexs = GetObsIndexes("S1", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.S1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S2", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.S2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S5", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.S5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Doppler fields D1, D2 and D5 use the same rule.
                                        indexs = GetObsIndexes("D1", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.D1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D2", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.D2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D5", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.D5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // The satellite is kept even if every value was zero.
                                        listGpsobs.Add(gpssatdata);

                                        break;
                                    }
                                case 'J':
                                    {
                                        // QZSS lines are decoded like GPS lines, but with the QZSS
                                        // type list and no phase-shift subtraction.
                                        QzsObsev qzssatdata = new QzsObsev();
                                        values = new double[header.qzss_obstypelist.Count];
                                        qzssatdata.Prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.qzss_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            double.TryParse(strr, out values[ni]);

                                        }
                                        // QZSS fields use the same frequency-digit mapping as GPS:
                                        // C1 to C1, C2 to P2, C5 to P5, and likewise for L, S and
                                        // D.
                                        indexs = GetObsIndexes("C1", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.C1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C2", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.P2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C5", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.P5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L1", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.L1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L2", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.L2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L5", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.L5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S1", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.S1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S2", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.S2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S5", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.S5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D1", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.D1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D2", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.D2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D5", header.qzss_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    qzssatdata.D5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        listQzsobs.Add(qzssatdata);
                                        break;
                                    }
                                case 'R':
                                    {
                                        // GLONASS lines use the GLONASS type list and the static
                                        // GLONASS phase-shift table.
                                        GlonassObsev Glonasssatdata = new GlonassObsev();
                                        values = new double[header.glo_obstypelist.Count];
                                        Glonasssatdata.Prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.glo_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            double.TryParse(strr, out values[ni]);
                                            if (values[ni] != 0)
                                            {
                                                bias = GLOPhShfts.GetPhaseShift(Glonasssatdata.Prn, header.glo_obstypelist[ni]);
                                                values[ni] -= bias;
                                            }

                                        }
                                        int SNRO_num;
                                        // C1C and C1P each come from the first code containing
                                        // them and are assigned even when zero. A blank C1C
                                        // therefore writes 0 into C1 instead of falling back to
                                        // another code.
                                        if ((SNRO_num = GetObsIdx("C1C", header.glo_obstypelist)) >= 0)
                                        {
                                            Glonasssatdata.C1 = values[SNRO_num];
                                        }
                                        if ((SNRO_num = GetObsIdx("C1P", header.glo_obstypelist)) >= 0)
                                        {
                                            Glonasssatdata.P1 = values[SNRO_num];
                                        }
                                        // All C2 codes feed P2 with the first non-zero value; this
                                        // decoder fills no third-frequency GLONASS fields.
                                        indexs = GetObsIndexes("C2", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.P2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // L1, L2, S1, D1, S2 and D2 each take the first non-zero
                                        // value among codes with that prefix.
                                        indexs = GetObsIndexes("L1", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.L1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L2", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.L2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }

                                        // Signal strength and Doppler appear here in the order S1,
                                        // D1, S2, D2. Each fills its field independently, so the
                                        // order makes no difference.
                                        indexs = GetObsIndexes("S1", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.S1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D1", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.D1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S2", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.S2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D2", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.D2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        listGlonassobs.Add(Glonasssatdata);
                                        break;
                                    }
                                case 'E':
                                    {
                                        // Galileo lines fill five parallel slots per quantity,
                                        // indexed 0 to 4 for frequency digits 1, 5, 7, 8 and 6.
                                        GalileoObsev Galileosatdata = new GalileoObsev();
                                        values = new double[header.gal_obstypelist.Count];
                                        // The Galileo observation type names its PRN field prn
                                        // rather than Prn.
                                        Galileosatdata.prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.gal_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            double.TryParse(strr, out values[ni]);
                                            if (values[ni] != 0)
                                            {
                                                bias = GALPhShfts.GetPhaseShift(Galileosatdata.prn, header.gal_obstypelist[ni]);
                                                values[ni] -= bias;
                                            }

                                        }
                                        // Each pseudorange slot also records, through
                                        // RTKLIB_TOOLS.GetObsCode, the code of the full type
                                        // chosen for it. Callers can then tell which tracking mode
                                        // supplied the value.
                                        indexs = GetObsIndexes("C1", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[0] = values[indexs[j]];
                                                    Galileosatdata.code[0] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        // Slot 1 takes frequency-5 codes, slot 2 frequency 7, slot
                                        // 3 frequency 8 and slot 4 frequency 6. Each records its
                                        // chosen code the same way.
                                        indexs = GetObsIndexes("C5", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[1] = values[indexs[j]];
                                                    Galileosatdata.code[1] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C7", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[2] = values[indexs[j]];
                                                    Galileosatdata.code[2] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C8", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[3] = values[indexs[j]];
                                                    Galileosatdata.code[3] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C6", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[4] = values[indexs[j]];
                                                    Galileosatdata.code[4] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        // The phase slots write to the same code array as the
                                        // pseudorange slots. When both are present, the code of
                                        // the chosen phase type replaces the one set for the
                                        // pseudorange.
                                        indexs = GetObsIndexes("L1", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[0] = values[indexs[j]];
                                                    Galileosatdata.code[0] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L5", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[1] = values[indexs[j]];
                                                    Galileosatdata.code[1] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L7", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[2] = values[indexs[j]];
                                                    Galileosatdata.code[2] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L8", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[3] = values[indexs[j]];
                                                    Galileosatdata.code[3] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L6", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[4] = values[indexs[j]];
                                                    Galileosatdata.code[4] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        // Signal strengths are narrowed to float for the S array,
                                        // and no code is recorded for them.
                                        indexs = GetObsIndexes("S1", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[0] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S5", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[1] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S7", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[2] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S8", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[3] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S6", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[4] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Doppler slots follow the same index order and leave the
                                        // code array alone.
                                        indexs = GetObsIndexes("D1", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[0] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D5", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[1] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D7", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[2] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D8", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[3] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D6", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[4] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        ListGaloobs.Add(Galileosatdata);
                                        break;
                                    }
                                case 'C':
                                    {
                                        // BeiDou lines use the BeiDou type list and static table.
                                        // Which codes feed which fields depends on
                                        // header.rinexVersionNumber.
                                        CmpObsev Cmpsatdata = new CmpObsev();
                                        values = new double[header.cmp_obstypelist.Count];
                                        Cmpsatdata.Prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.cmp_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            double.TryParse(strr, out values[ni]);
                                            if (values[ni] != 0)
                                            {
                                                bias = BDSPhShfts.GetPhaseShift(Cmpsatdata.Prn, header.cmp_obstypelist[ni]);
                                                values[ni] -= bias;
                                            }

                                        }
                                        //循环是将3.04之前有的替换为之前的，最后结果统一采用3.04的
                                        if (header.rinexVersionNumber < 7)
                                        {
                                            // Below ordinal 7, the first candidate code that is
                                            // present, tried in the written order, supplies C1,
                                            // and only if its value is non-zero. Example: with C2I
                                            // and C1X both present, C1X is found first and used.
                                            // If its value is 0, C1 stays unset even when C2I has
                                            // data.
                                            if ((obsIdx = GetObsIdx("C1I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C1Q", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("C1X", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C2I", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("C2Q", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.C1 = values[obsIdx];
                                                }
                                            }
                                        }
                                        // For older files, phase follows the same candidate order
                                        // and first-present rule.
                                        if (header.rinexVersionNumber < 7)
                                        {
                                            if ((obsIdx = GetObsIdx("L1I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L1Q", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("L1X", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L2I", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("L2Q", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.L1 = values[obsIdx];
                                                }
                                            }
                                        }
                                        // For older files, signal strength comes from the first
                                        // present of S1I to S2X, kept only when non-zero.
                                        if (header.rinexVersionNumber < 7)
                                        {
                                            if ((obsIdx = GetObsIdx("S1I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S1Q", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("S1X", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S2I", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("S2Q", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.S1 = values[obsIdx];
                                                }
                                            }
                                        }
                                        // For older files, Doppler comes from the first present of
                                        // D1I to D2X, under the same rule.
                                        if (header.rinexVersionNumber < 7)
                                        {
                                            if ((obsIdx = GetObsIdx("D1I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D1Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("D1X", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D2I", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("D2Q", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.D1 = values[obsIdx];
                                                }
                                            }
                                        }

                                        // Frequency-7 I, Q and X codes feed P2, L2, S2 and D2 in
                                        // every version; each value is used only when non-zero.
                                        if ((obsIdx = GetObsIdx("C7I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C7Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("C7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            if (values[obsIdx] != 0)
                                            {
                                                Cmpsatdata.P2 = values[obsIdx];
                                            }
                                        }
                                        // Frequency-7 phase fills L2 from the first of L7I, L7Q
                                        // and L7X that is present.
                                        if ((obsIdx = GetObsIdx("L7I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L7Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("L7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            if (values[obsIdx] != 0)
                                            {
                                                Cmpsatdata.L2 = values[obsIdx];
                                            }
                                        }
                                        if ((obsIdx = GetObsIdx("S7I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S7Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("S7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            if (values[obsIdx] != 0)
                                            {
                                                Cmpsatdata.S2 = values[obsIdx];
                                            }
                                        }
                                        if ((obsIdx = GetObsIdx("D7I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D7Q", header.cmp_obstypelist)) >= 0 ||
                                          (obsIdx = GetObsIdx("D7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            if (values[obsIdx] != 0)
                                            {
                                                Cmpsatdata.D2 = values[obsIdx];
                                            }
                                        }

                                        // Frequency-6 codes feed P5, L5, S5 and D5 in every
                                        // version, using the first non-zero match.
                                        indexs = GetObsIndexes("C6", header.cmp_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Cmpsatdata.P5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Frequency-6 phase fills L5 by the same rule.
                                        indexs = GetObsIndexes("L6", header.cmp_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Cmpsatdata.L5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S6", header.cmp_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Cmpsatdata.S5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D6", header.cmp_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Cmpsatdata.D5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }

                                        // From ordinal 7 onward, frequency-2 codes feed C1, L1, S1
                                        // and D1, replacing the older mixed candidate list.
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("C2I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C2Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("C2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.C1 = values[obsIdx];
                                                }
                                            }
                                        }
                                        // Newer files take phase L1 from the first present of L2I,
                                        // L2Q and L2X.
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("L2I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L2Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("L2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.L1 = values[obsIdx];
                                                }
                                            }
                                        }
                                        // Newer files take signal strength S1 from frequency-2
                                        // codes.
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("S2I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S2Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("S2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.S1 = values[obsIdx];
                                                }
                                            }
                                        }
                                        // Newer files take Doppler D1 from frequency-2 codes.
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("D2I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D2Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("D2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.D1 = values[obsIdx];
                                                }
                                            }
                                        }

                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            // For newer files, any code containing C1 goes to
                                            // P1_B1C, and likewise L1 to L1_B1C, S1 to S1_B1C and
                                            // D1 to D1_B1C. Each takes the first non-zero match.
                                            indexs = GetObsIndexes("C1", header.cmp_obstypelist);
                                            if (indexs != null && indexs.Length > 0)
                                            {
                                                for (int j = 0; j < indexs.Length; j++)
                                                {
                                                    if (values[indexs[j]] != 0)
                                                    {
                                                        Cmpsatdata.P1_B1C = values[indexs[j]];
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            // Frequency-1 phase for newer files goes to the L1_B1C
                                            // field.
                                            indexs = GetObsIndexes("L1", header.cmp_obstypelist);
                                            if (indexs != null && indexs.Length > 0)
                                            {
                                                for (int j = 0; j < indexs.Length; j++)
                                                {
                                                    if (values[indexs[j]] != 0)
                                                    {
                                                        Cmpsatdata.L1_B1C = values[indexs[j]];
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            indexs = GetObsIndexes("S1", header.cmp_obstypelist);
                                            if (indexs != null && indexs.Length > 0)
                                            {
                                                for (int j = 0; j < indexs.Length; j++)
                                                {
                                                    if (values[indexs[j]] != 0)
                                                    {
                                                        Cmpsatdata.S1_B1C = values[indexs[j]];
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            indexs = GetObsIndexes("D1", header.cmp_obstypelist);
                                            if (indexs != null && indexs.Length > 0)
                                            {
                                                for (int j = 0; j < indexs.Length; j++)
                                                {
                                                    if (values[indexs[j]] != 0)
                                                    {
                                                        Cmpsatdata.D1_B1C = values[indexs[j]];
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            // Frequency-5 codes use GetObsIdx, so only the first
                                            // code containing C5 is checked. If that one is zero,
                                            // later C5 codes are not tried.
                                            if ((obsIdx = GetObsIdx("C5", header.cmp_obstypelist)) >= 0 && values[obsIdx] != 0)
                                            {
                                                Cmpsatdata.P2_B2a = values[obsIdx];
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("L5", header.cmp_obstypelist)) >= 0 && values[obsIdx] != 0)
                                            {
                                                Cmpsatdata.L2_B2a = values[obsIdx];
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("S5", header.cmp_obstypelist)) >= 0 && values[obsIdx] != 0)
                                            {
                                                Cmpsatdata.S2_B2a = values[obsIdx];
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("D5", header.cmp_obstypelist)) >= 0 && values[obsIdx] != 0)
                                            {
                                                Cmpsatdata.D2_B2a = values[obsIdx];
                                            }
                                        }

                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            // Frequency-7 D, P and Z codes feed the B2b fields,
                                            // separate from the I, Q and X codes that fill P2 and
                                            // L2.
                                            if ((obsIdx = GetObsIdx("C7D", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C7P", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("C7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.P2_B2b = values[obsIdx];
                                                }
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("L7D", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L7P", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("L7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.L2_B2b = values[obsIdx];
                                                }
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("S7D", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S7P", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("S7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.S2_B2b = values[obsIdx];
                                                }
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            if ((obsIdx = GetObsIdx("D7D", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D7P", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("D7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (values[obsIdx] != 0)
                                                {
                                                    Cmpsatdata.D2_B2b = values[obsIdx];
                                                }
                                            }
                                        }

                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            // Frequency-8 codes feed the B2 fields with the first
                                            // non-zero match.
                                            indexs = GetObsIndexes("C8", header.cmp_obstypelist);
                                            if (indexs != null && indexs.Length > 0)
                                            {
                                                for (int j = 0; j < indexs.Length; j++)
                                                {
                                                    if (values[indexs[j]] != 0)
                                                    {
                                                        Cmpsatdata.P2_B2 = values[indexs[j]];
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        // Frequency-8 phase goes to L2_B2 for newer files.
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            indexs = GetObsIndexes("L8", header.cmp_obstypelist);
                                            if (indexs != null && indexs.Length > 0)
                                            {
                                                for (int j = 0; j < indexs.Length; j++)
                                                {
                                                    if (values[indexs[j]] != 0)
                                                    {
                                                        Cmpsatdata.L2_B2 = values[indexs[j]];
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            indexs = GetObsIndexes("S8", header.cmp_obstypelist);
                                            if (indexs != null && indexs.Length > 0)
                                            {
                                                for (int j = 0; j < indexs.Length; j++)
                                                {
                                                    if (values[indexs[j]] != 0)
                                                    {
                                                        Cmpsatdata.S2_B2 = values[indexs[j]];
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        if (header.rinexVersionNumber >= 7)
                                        {
                                            indexs = GetObsIndexes("D8", header.cmp_obstypelist);
                                            if (indexs != null && indexs.Length > 0)
                                            {
                                                for (int j = 0; j < indexs.Length; j++)
                                                {
                                                    if (values[indexs[j]] != 0)
                                                    {
                                                        Cmpsatdata.D2_B2 = values[indexs[j]];
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        listCmpobs.Add(Cmpsatdata);
                                        break;
                                    }
                            }
                        }
                        // A system's array is attached only when that system had satellites, so
                        // absent systems keep whatever defaults EpochObserv gives them. The
                        // per-system times use utc, the time as written, not the shifted
                        // EpochTime.
                        if (listGpsobs.Count > 0)
                        {
                            oneObsv.Gps.GpsObsevN = listGpsobs.ToArray();
                            oneObsv.Gps.obsnum = listGpsobs.Count;
                            oneObsv.Gps.Gpstime = utc.Clone();
                        }
                        // GLONASS receives the array and the count, but no per-system time.
                        if (listGlonassobs.Count > 0)
                        {
                            oneObsv.Glo.GlonassObsevN = listGlonassobs.ToArray();
                            oneObsv.Glo.obsnum = listGlonassobs.Count;
                        }
                        if (listCmpobs.Count > 0)
                        {
                            oneObsv.Cmp.CmpObsevN = listCmpobs.ToArray();
                            oneObsv.Cmp.obsnum = listCmpobs.Count;
                            oneObsv.Cmp.Gpstime = utc.Clone();
                        }
                        if (ListGaloobs.Count > 0)
                        {
                            oneObsv.Gal.GalileoObsevN = ListGaloobs.ToArray();
                            oneObsv.Gal.obsnum = ListGaloobs.Count;
                            oneObsv.Gal.Gpstime = utc.Clone();
                        }
                        if (listQzsobs.Count > 0)
                        {
                            oneObsv.Qzs.QzsObsevN = listQzsobs.ToArray();
                            oneObsv.Qzs.qzsobsnum = listQzsobs.Count;
                            oneObsv.Qzs.Qzstime = utc.Clone();
                        }
                        // The epoch is stored even when none of its satellites were decoded.
                        listObserv.Add(oneObsv);
                    }
                    // This runs for every epoch record that does not hit continue, event or data.
                    // Flags 5 and 6 match no branch; their following lines are skipped by the '>'
                    // test, but they still enter the flag history.
                    movesteppre = movestep;
                    movestep = epochflag;
                }
                // An occupation still open at end of file is closed with the epochs read since the
                // last closure.
                if (onekinematic != null)
                {
                    if (!onekinematic.starttime.Equals(new GPStime()))
                    {
                        onekinematic.nEpoch = listObserv.Count - lastbaseCnt;
                        onelist.Add(onekinematic);
                        onekinematic = null;
                    }
                }
                // header.listinfo is replaced rather than appended to, so occupations from earlier
                // loads are dropped.
                header.listinfo = onelist;
                fs.Close();
                return true;
            }
            catch (Exception)
            {
                // Any parse failure ends here. fs is set to null so the finally block does not
                // close it a second time. listObserv may still hold the epochs read before the
                // failure.
                if(fs!=null)
                {
                    fs.Close();
                    fs = null;
                }
                return false;
            }
            finally
            {
                // On success this closes the reader a second time; closing an already closed
                // StreamReader has no further effect.
                if(fs!=null)
                {
                    fs.Close();
                }
            }

        }
        /// <summary>
        /// Parses the header of an observation file from a reader that is already open. It leaves
        /// the reader just after END OF HEADER, so Decode_OneEpochObs can continue from there. It
        /// fills the same header fields as Load_OFile, but adds phase shifts to this instance's
        /// tables. Returns false on an empty stream or any exception.
        /// </summary>
        public bool Load_ObsBaseHeader(StreamReader sr, ref RinexHeader header)
        {
            try
            {
                // The first line is read only to test for an empty stream. Version, file type and
                // default system are not taken from it.
                string str = sr.ReadLine();
                if (str == null)
                {
                    return false;
                }
                string strr="";
                string strs = "";
                GPStime gpstime = new GPStime();
                int index = 0;
                int iSatByte = 0;
                int iSatCount = 0;
                int iGloSatCount = 0;
                int ni = 0;
                // Continuation lines extend the latest entry of whichever instance table a
                // starting line named most recently.
                PhaseShiftGNSS systemPhaseShift = new PhaseShiftGNSS();

                List<OneKinematic> onelist = new List<OneKinematic>();
                str = sr.ReadLine();
                // Labels are cut at byte offset 60, as in Load_OFile; a short line ends the header
                // loop.
                if (str.Length > 60)
                {
                    byte[] byStr = System.Text.Encoding.Default.GetBytes(str);
                    if (byStr != null)
                    {
                        strr = System.Text.Encoding.Default.GetString(byStr, 60, byStr.Length - 60).Trim();
                    }
                }
                while (strr != "" && strr != "END OF HEADER")
                {
                    switch (strr)
                    {
                        case "PGM / RUN BY / DATE":
                            header.nameOfPGM = str.Substring(0, 20).Trim();
                            header.nameOfAgency = str.Substring(20, 20).Trim();
                            break;
                        case "MARKER NAME":
                            index = str.IndexOf("MARKER NAME");
                            // The name is all text before the label.
                            header.markerName = str.Substring(0, index).Trim();
                            break;
                        case "MARKER NUMBER":
                            header.markerNumber = str.Substring(0, 20).Trim();
                            break;
                        case "REC # / TYPE / VERS":
                            header.receiverNumber = str.Substring(0, 20).Trim();
                            header.receiverType = str.Substring(20, 20).Trim();
                            header.receiverVersion = str.Substring(40, 20).Trim();
                            break;
                        case "ANT # / TYPE":
                            header.antennaNumber = str.Substring(0, 20).Trim();
                            header.antennaType = str.Substring(20, 20).Trim();
                            break;
                        case "APPROX POSITION XYZ":
                            if (str.Substring(0, 14).Trim().Length > 0)
                            {
                                header.approxPosX = Convert.ToDouble(str.Substring(0, 14).Trim());
                            }
                            if (str.Substring(14, 14).Trim().Length > 0)
                            {
                                header.approxPosY = Convert.ToDouble(str.Substring(14, 14).Trim());
                            }
                            if (str.Substring(28, 14).Trim().Length > 0)
                            {
                                header.approxPosZ = Convert.ToDouble(str.Substring(28, 14).Trim());
                            }
                            break;
                        case "ANTENNA: DELTA H/E/N":
                            if (str.Substring(0, 14).Trim().Length > 0)
                            {
                                header.deltaH = Convert.ToDouble(str.Substring(0, 14).Trim());
                            }
                            if (str.Substring(14, 14).Trim().Length > 0)
                            {
                                header.deltaE = Convert.ToDouble(str.Substring(14, 14).Trim());
                            }
                            if (str.Substring(28, 14).Trim().Length > 0)
                            {
                                header.deltaN = Convert.ToDouble(str.Substring(28, 14).Trim());
                            }
                            break;
                        case "SYS / # / OBS TYPES":
                            // Same layout as Load_OFile: count in columns 3 to 5, up to 13 codes
                            // per line, and continuation lines read inside this case.
                            char csys = str[0];
                            int obsTypeCount = 0;
                            int obsTypeLineCount = 0;
                            if (str.Substring(3, 3).Trim().Length > 0)
                            {
                                obsTypeCount = Convert.ToInt32(str.Substring(3, 3).Trim());
                                obsTypeLineCount = obsTypeCount % 13 == 0 ? (obsTypeCount / 13) : (obsTypeCount / 13 + 1);
                            }

                            switch (csys)
                            {
                                // Only the G, R, E, S and C lists are filled here. Any other
                                // system letter falls through the switch, and its continuation
                                // lines come round as separate header lines that match no case.
                                case 'G':
                                    header.gps_obstypelist = new List<string>();
                                    // Continuation example: 26 GPS types give obsTypeLineCount = 2. The first
                                    // pass adds 13 and reads one more line; the second adds 13 and
                                    // reads none, because 13 + 13 reaches 26.
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.gps_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {
                                            str = sr.ReadLine();
                                        }
                                    }
                                    break;
                                case 'R':
                                    header.glo_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.glo_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {

                                            str = sr.ReadLine();
                                        }
                                    }
                                    break;
                                case 'E':
                                    header.gal_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.gal_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {
                                            str = sr.ReadLine();
                                        }

                                    }
                                    break;
                                case 'S':
                                    header.sbas_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.sbas_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {

                                            str = sr.ReadLine();
                                        }

                                    }
                                    break;
                                case 'C':
                                    header.cmp_obstypelist = new List<string>();
                                    for (int ii = 0; ii < obsTypeLineCount; ii++)
                                    {
                                        int jj;
                                        for (jj = 0; jj < 13; jj++)
                                        {
                                            if (jj + ii * 13 >= obsTypeCount)
                                            {
                                                break;
                                            }
                                            header.cmp_obstypelist.Add(str.Substring(6 + 4 * jj, 4).Trim());
                                        }
                                        if (jj + ii * 13 < obsTypeCount)
                                        {
                                            str = sr.ReadLine();
                                        }

                                    }
                                    break;
                            }
                            break;
                        case "INTERVAL":
                            // A blank interval leaves the previous value.
                            if (str.Substring(0, 10).Trim().Length > 0)
                            {
                                header.dataInterval = Convert.ToDouble(str.Substring(0, 10).Trim());
                            }
                            break;
                        case "TIME OF FIRST OBS":
                            // Records the time of first observation and the time-system name from
                            // columns 48 to 50. Decode_OneEpochObs does not shift epochs by this
                            // name.
                            if (StrToGPStime(str.Substring(0, 43).Trim(), ref gpstime))
                            {
                                header.timeOfFirstObs = gpstime.datetime;
                            }
                            header.timetype = str.Substring(48, 3);
                            break;
                        case "TIME OF LAST OBS":
                            if (StrToGPStime(str.Substring(0, 43).Trim(), ref gpstime))
                            {
                                header.timeOfLastObs = gpstime.datetime;
                            }
                            break;
                        case "SYS / PHASE SHIFT":
                            PhaseShift phaseShift = new PhaseShift();
                            iSatByte = 0;
                            // Entries go to the instance tables, which are not cleared, so a
                            // reused instance keeps the entries from earlier headers.
                            if (str[0] == 'G')
                            {
                                systemPhaseShift = uGPSPhShfts;
                                systemPhaseShift.phshfts.Add(phaseShift);
                            }
                            else if (str[0] == 'R')
                            {
                                systemPhaseShift = uGLOPhShfts;
                                systemPhaseShift.phshfts.Add(phaseShift);
                            }
                            else if (str[0] == 'C')
                            {
                                systemPhaseShift = uBDSPhShfts;
                                systemPhaseShift.phshfts.Add(phaseShift);
                            }
                            else if (str[0] == 'E')
                            {
                                systemPhaseShift = uGALPhShfts;
                                systemPhaseShift.phshfts.Add(phaseShift);
                            }
                            else
                            {
                                if (systemPhaseShift.phshfts.Count == 0)
                                {
                                    break;
                                }
                                // Continuation lines add PRNs to the latest entry, at most 10 per
                                // line, until a token trims to fewer than 3 characters.
                                phaseShift = systemPhaseShift.phshfts[systemPhaseShift.phshfts.Count - 1];
                                iSatByte = 18;
                                if (str.Substring(0, 18).Trim().Length == 0 && str.Substring(iSatByte + 1, 3).Trim().Length == 3)
                                {
                                    for (int i = 0; i < 10; i++)
                                    {
                                        strs = str.Substring(iSatByte + 1, 3).Trim();
                                        if (strs.Length < 3)
                                        {
                                            break;
                                        }
                                        phaseShift.prns.Add(Convert.ToInt32(strs.Substring(1, 2)));
                                        iSatByte += 4;

                                    }
                                }
                                break;
                            }
                            // Type, shift and count offsets as in Load_OFile: 2, 6 and 16.
                            iSatByte += 2;
                            strs = str.Substring(iSatByte, 3).Trim();
                            if (strs.Length < 3)
                            {
                                break;
                            }
                            phaseShift.obstype = strs;
                            iSatByte += 4;
                            strs = str.Substring(iSatByte, 8).Trim();
                            // A blank shift field becomes zero.
                            phaseShift.dphi = strs.Length > 0 ? Convert.ToDouble(strs) : 0;
                            iSatByte += 10;
                            strs = str.Substring(iSatByte, 2).Trim();
                            iSatCount = strs.Length > 0 ? Convert.ToInt32(strs) : 0;
                            if (iSatCount == 0)
                            {
                                break;
                            }
                            // Satellites on the starting line, as in Load_OFile.
                            for (int i = 0; i < 10 && i < iSatCount; i++)
                            {
                                strs = str.Substring(19 + 4 * i, 3).Trim();
                                if (strs.Length < 3)
                                {
                                    break;
                                }
                                phaseShift.prns.Add(Convert.ToInt32(strs.Substring(1, 2)));
                            }
                            break;
                        case "GLONASS SLOT / FRQ #":
                            // Math.Max keeps the largest slot count seen.
                            if (str.Substring(0, 3).Trim().Length > 0)
                            {
                                iGloSatCount = Math.Max(iGloSatCount, Convert.ToInt32(str.Substring(0, 3).Trim()));
                            }
                            // ni counts entries over all slot lines, so reading stops at the
                            // declared count.
                            for (int i = 0; i < 8; i++)
                            {
                                ni++;
                                if (ni > iGloSatCount)
                                {
                                    break;
                                }
                                // Slot at 3 + 7i + 2 and frequency number at 3 + 7i + 4, as in
                                // Load_OFile.
                                int prn = Convert.ToInt32(str.Substring(3 + i * 7 + 2, 2).Trim());
                                header.prn_glo_freqNumList[prn] = Convert.ToInt32(str.Substring(3 + i * 7 + 4, 3).Trim());

                            }
                            break;
                        case "LEAP SECONDS":
                            // A failed parse zeroes header.leapSeconds.
                            double.TryParse(str.Substring(0, 6), out header.leapSeconds);
                            break;
                        case "# OF SATELLITES":
                            break;
                        case "PRN / # OF OBS":
                            break;
                    }
                    // A null line at end of stream throws, and the method returns false.
                    str = sr.ReadLine();
                    if (str.Length > 60)
                    {
                        byte[] byStr = System.Text.Encoding.Default.GetBytes(str);
                        if (byStr != null)
                        {
                            strr = System.Text.Encoding.Default.GetString(byStr, 60, byStr.Length - 60).Trim();
                        }
                    }
                    else
                    {
                        strr = "";
                    }

                }
                // The reader now sits on the line after END OF HEADER.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads forward to the next data epoch and decodes it into oneObs. Returns true once an
        /// epoch is decoded, and false at end of stream or on any exception. Event records met on
        /// the way are processed and update header.listinfo, which must already hold a list. The
        /// header's type lists and rinexVersion must be set before the first call.
        /// </summary>
        public bool Decode_OneEpochObs(StreamReader sr, out EpochObserv oneObs, ref RinexHeader header)
        {
            string str;
            string strr="";
            string strs="";
            GPStime gpstime=new GPStime();
            int obsIdx = 0;
            int ni=0;
            // oneObs is always a new object, so a false return still hands back an empty epoch.
            oneObs = new EpochObserv();
            List<GpsObsev> listGpsobs=new List<GpsObsev>();
            List<GlonassObsev> listGlonassobs = new List<GlonassObsev>();
            List<CmpObsev> listCmpobs = new List<CmpObsev>();
            List<GalileoObsev> listGaloobs=new List<GalileoObsev>();
            bool bOK=false;
            try{
                // The loop ends as soon as bOK is set, so each call reads exactly one data epoch
                // plus any event records before it.
                while (!sr.EndOfStream&&!bOK)
                {
                    str = sr.ReadLine();
                    if (str == "")
                    {
                        continue;
                    }
                    if (str.Length < 30)
                    {
                        continue;
                    }
                    if (str[0] != '>')
                    {
                        continue;
                    }
                    listGpsobs.Clear();
                    listGlonassobs.Clear();
                    listCmpobs.Clear();
                    listGaloobs.Clear();
                    // Flag at column 31 and count at columns 32 to 34, as in Load_OFile. A
                    // non-numeric flag is caught and the call returns false.
                    int epochflag = int.Parse(str.Substring(31, 1).Trim());
                    int nsat = int.Parse(str.Substring(32, 3).Trim());
                    if (epochflag == 4)
                    {
                        for (int i = 0; i < nsat; i++)
                        {
                            strs = sr.ReadLine();
                            // Site values in a flag-4 record are kept only when the previous
                            // record was flag 3.
                            if (premode == 3)
                            {
                                if (strs.IndexOf("MARKER NAME") != -1)
                                {
                                    // The marker name keeps the first 60 columns.
                                    stopmarkername = strs.Substring(0, 60).Trim();
                                }
                                else if (strs.IndexOf("MARKER NUMBER") != -1)
                                {
                                    stopmarkernumber = strs.Substring(0, 20).Trim();
                                }
                                else if (strs.IndexOf("APPROX POSITION XYZ") != -1)
                                {
                                    // Space-split tokens give the approximate coordinates whatever
                                    // their width.
                                    string[] subStr = strs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    double.TryParse(subStr[0], out stopApX);
                                    double.TryParse(subStr[1], out stopApY);
                                    double.TryParse(subStr[2], out stopApZ);
                                }
                                else if (strs.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                                {
                                    string[] subStr = strs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    double.TryParse(subStr[0], out stopH);
                                    double.TryParse(subStr[1], out stopE);
                                    double.TryParse(subStr[2], out stopN);
                                }

                            }
                        }
                        // Closes an open occupation when the record just before this flag-4 record
                        // was flag 2.
                        if (premode == 2 && one != null)  //流动站结束
                        {
                            if (!one.starttime.Equals(new GPStime()))
                            {
                                header.listinfo.Add(one);
                                one = null;
                            }
                        }
                    }
                    else if (epochflag == 3)
                    {
                        // Flag 3 leaves moving mode and, for base-station data, closes the
                        // occupation built so far.
                        movestart = false;
                        if (header.observationType == 0 && build) //基站记录点结束时
                        {
                            if (one != null && !one.starttime.Equals(new GPStime()))
                            {
                                // The epochs since the last closure become the occupation's count.
                                // Example: CntObs 400 and uPrePointsEpoches 250 give 150.
                                one.nEpoch = CntObs - uPrePointsEpoches;
                                header.listinfo.Add(one);
                                uPrePointsEpoches = CntObs;
                                one = null;

                            }
                            else if(one==null&&CntObs>0)
                            {
                                // With nothing open but epochs already decoded, all epochs so far
                                // become one occupation from FirstEpochTime to LastEpochTime,
                                // described by the header's marker, offsets and position.
                                one = new OneKinematic();
                                one.starttime = FirstEpochTime.Clone();
                                one.endtime = LastEpochTime.Clone();
                                one.markername = header.markerName;
                                one.markerNumber = header.markerNumber;
                                one.nEpoch = CntObs;
                                one.deltaH = header.deltaH;
                                one.deltaE = header.deltaE;
                                one.deltaN = header.deltaN;
                                one.X = header.approxPosX;
                                one.Y = header.approxPosY;
                                one.Z = header.approxPosZ;
                                header.listinfo.Add(one);
                                uPrePointsEpoches = CntObs;
                                one = null;
                            }
                        }
                        // Set again so the next flag-3 record can close the occupation this one
                        // describes.
                        build = true;
                        // All special lines are read; recognised ones refresh the stop fields used
                        // by the next occupation.
                        for (int i = 0; i < nsat; i++)
                        {
                            strs = sr.ReadLine();
                            if (strs.IndexOf("MARKER NAME") != -1)
                            {
                                // The name keeps the first 60 columns, trimmed.
                                stopmarkername = strs.Substring(0, 60).Trim();
                            }
                            else if (strs.IndexOf("MARKER NUMBER") != -1)
                            {
                                stopmarkernumber = strs.Substring(0, 20).Trim();
                            }
                            else if (strs.IndexOf("APPROX POSITION XYZ") != -1)
                            {
                                string[] subStr = strs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(subStr[0], out stopApX);
                                double.TryParse(subStr[1], out stopApY);
                                double.TryParse(subStr[2], out stopApZ);
                            }
                            else if (strs.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                            {
                                string[] subStr = strs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(subStr[0], out stopH);
                                double.TryParse(subStr[1], out stopE);
                                double.TryParse(subStr[2], out stopN);
                            }

                        }

                    }
                    else if (epochflag == 2)
                    {
                        // Flag 2 turns on moving mode and suspends flag-3 closing until the next
                        // flag 3.
                        movestart = true;
                        build = false;
                        for (int i = 0; i < nsat; i++)
                        {
                            sr.ReadLine();
                        }
                        // Records any open occupation that has a start time when moving starts.
                        if (one != null)
                        {
                            if (!one.starttime.Equals(new GPStime()))
                            {
                                one.nEpoch = CntObs - uPrePointsEpoches;
                                header.listinfo.Add(one);
                                one = null;
                            }
                        }
                    }
                    else if (epochflag == 0 || epochflag == 1)
                    {
                        // Moving mode sets the header's observationType to 1 from this epoch on.
                        if (movestart) //启动流动观测
                        {
                            header.observationType = 1;
                        }
                        string strtime = str.Substring(1, 28).Trim();
                        // An unreadable time skips this record without counting it or updating the
                        // flags; the '>' check then skips its satellite lines.
                        if (!StrToGPStime(strtime, ref gpstime))
                        {
                            continue;
                        }
                        // Unlike Load_OFile, no BDT or GLO shift is applied here; EpochTime is the
                        // time as written.
                        oneObs.EpochTime = gpstime.Clone();
                        if (one != null)
                        {
                            // The open occupation's end time tracks each decoded epoch.
                            one.endtime = oneObs.EpochTime.Clone();
                        }
                        
                        if (premode == 2 || (premode == 4 && prepremode == 2))  //流动站结束
                        {
                            stopendtime = oneObs.EpochTime.Clone();
                            if (one!=null)
                            {
                                if (!one.starttime.Equals(new GPStime()))
                                {
                                }
                            }
                        }
                        else if (premode == 3 || (premode == 4 && prepremode == 3))
                        {
                            // The first data epoch after flag 3, directly or through flag 4, opens
                            // a new occupation here with the stored stop values.
                            stopstarttime = oneObs.EpochTime.Clone();
                            uPrePointsEpoches = CntObs;
                            one = new OneKinematic();
                            one.starttime = stopstarttime.Clone();
                            one.endtime = stopstarttime.Clone();
                            one.markername = stopmarkername;
                            one.markerNumber = stopmarkernumber;
                            one.deltaH = stopH;
                            one.deltaE = stopE;
                            one.deltaN = stopN;
                            one.X = stopApX;
                            one.Y = stopApY;
                            one.Z = stopApZ;
                        }
                        int[] indexs = null;
                        double[] values;
                        double bias = 0.0;
                        double rinexVersionNumber = 0.0;
                        if (double.TryParse(header.rinexVersion, out rinexVersionNumber))
                        {
                            rinexVersionNumber = double.Parse(header.rinexVersion);
                        }
                        // nsat satellite lines follow. Per-system decoding matches Load_OFile
                        // except for the phase-shift tables; BeiDou takes its layout from the
                        // version number parsed above.
                        for (int i = 0; i < nsat; i++)
                        {
                            str = sr.ReadLine();

                            if (str.Length < 1)
                            {
                                continue;
                            }
                            char satsys = str[0];
                            switch (satsys)
                            {
                                // Satellite lines of systems D, F and S are read and dropped.
                                // Other unhandled letters fall out of the switch.
                                case 'D':
                                    {
                                        continue;
                                    }
                                case 'F':
                                    {
                                        continue;
                                    }
                                case 'S':
                                    {
                                        continue;
                                    }
                                case 'G':
                                    {
                                        // GPS decoding uses this instance's GPS phase-shift table.
                                        GpsObsev gpssatdata = new GpsObsev();
                                        values = new double[header.gps_obstypelist.Count];
                                        // PRN from columns 1 and 2.
                                        gpssatdata.Prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.gps_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            // Same 16-character field layout as Load_OFile: the
                                            // 14-character value at 3 + 16 * ni, read only if the
                                            // line is long enough.
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            // Whitespace is stripped and blanks become "0".
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            double.TryParse(strr, out values[ni]);
                                            // Zero values are left unshifted, so zero still marks
                                            // a missing observation.
                                            if (values[ni] != 0)
                                            {
                                                bias = uGPSPhShfts.GetPhaseShift(gpssatdata.Prn, header.gps_obstypelist[ni]);
                                                values[ni] -= bias;
                                            }

                                        }
                                        // Takes the first non-zero value among codes containing
                                        // the prefix, in header order, as in Load_OFile.
                                        indexs = GetObsIndexes("C1", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.C1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C2", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.P2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C5", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.P5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L1", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.L1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L2", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.L2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L5", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.L5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S1", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.S1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S2", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.S2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S5", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.S5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D1", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.D1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D2", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.D2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D5", header.gps_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    gpssatdata.D5 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        listGpsobs.Add(gpssatdata);
                                        break;
                                    }
                                case 'R':
                                    {
                                        // GLONASS decoding uses this instance's GLONASS table.
                                        GlonassObsev Glonasssatdata = new GlonassObsev();
                                        values = new double[header.glo_obstypelist.Count];
                                        // PRN from columns 1 and 2; a bad value is caught and the
                                        // call returns false.
                                        Glonasssatdata.Prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.glo_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            double.TryParse(strr, out values[ni]);
                                            if (values[ni] != 0)
                                            {
                                                bias = uGLOPhShfts.GetPhaseShift(Glonasssatdata.Prn, header.glo_obstypelist[ni]);
                                                values[ni] -= bias;
                                            }

                                        }
                                        int SNRO_num;
                                        if ((SNRO_num = GetObsIdx("C1C", header.glo_obstypelist)) >= 0)
                                        {
                                            // C1C and C1P are copied even when zero.
                                            Glonasssatdata.C1 = values[SNRO_num];
                                        }
                                        if ((SNRO_num = GetObsIdx("C1P", header.glo_obstypelist)) >= 0)
                                        {
                                            Glonasssatdata.P1 = values[SNRO_num];
                                        }
                                        // Remaining GLONASS fields take the first non-zero value
                                        // per prefix.
                                        indexs = GetObsIndexes("C2", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.P2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L1", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.L1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L2", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.L2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }

                                        indexs = GetObsIndexes("S1", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.S1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D1", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.D1 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S2", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.S2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D2", header.glo_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Glonasssatdata.D2 = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        listGlonassobs.Add(Glonasssatdata);
                                        break;
                                    }
                                case 'E':
                                    {
                                        // Galileo slots 0 to 4 follow frequency digits 1, 5, 7, 8
                                        // and 6, and phase types overwrite the code recorded by
                                        // pseudorange types.
                                        GalileoObsev Galileosatdata = new GalileoObsev();
                                        values = new double[header.gal_obstypelist.Count];
                                        // Galileo uses the lowercase prn field.
                                        Galileosatdata.prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.gal_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            double.TryParse(strr, out values[ni]);
                                            if (values[ni] != 0)
                                            {
                                                bias = uGALPhShfts.GetPhaseShift(Galileosatdata.prn, header.gal_obstypelist[ni]);
                                                values[ni] -= bias;
                                            }

                                        }
                                        // Each pseudorange slot also records its code through
                                        // RTKLIB_TOOLS.GetObsCode.
                                        indexs = GetObsIndexes("C1", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[0] = values[indexs[j]];
                                                    Galileosatdata.code[0] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C5", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[1] = values[indexs[j]];
                                                    Galileosatdata.code[1] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C7", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[2] = values[indexs[j]];
                                                    Galileosatdata.code[2] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C8", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[3] = values[indexs[j]];
                                                    Galileosatdata.code[3] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("C6", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.P[4] = values[indexs[j]];
                                                    Galileosatdata.code[4] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        // Phase slots record their code in the same array.
                                        indexs = GetObsIndexes("L1", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[0] = values[indexs[j]];
                                                    Galileosatdata.code[0] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L5", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[1] = values[indexs[j]];
                                                    Galileosatdata.code[1] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L7", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[2] = values[indexs[j]];
                                                    Galileosatdata.code[2] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L8", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[3] = values[indexs[j]];
                                                    Galileosatdata.code[3] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("L6", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.L[4] = values[indexs[j]];
                                                    Galileosatdata.code[4] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[indexs[j]]);
                                                    break;
                                                }
                                            }
                                        }
                                        // Signal strengths are stored as float.
                                        indexs = GetObsIndexes("S1", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[0] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S5", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[1] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S7", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[2] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S8", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[3] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("S6", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.S[4] = (float)values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D1", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[0] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D5", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[1] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D7", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[2] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D8", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[3] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        indexs = GetObsIndexes("D6", header.gal_obstypelist);
                                        if (indexs != null && indexs.Length > 0)
                                        {
                                            for (int j = 0; j < indexs.Length; j++)
                                            {
                                                if (values[indexs[j]] != 0)
                                                {
                                                    Galileosatdata.D[4] = values[indexs[j]];
                                                    break;
                                                }
                                            }
                                        }
                                        listGaloobs.Add(Galileosatdata);
                                        break;
                                    }
                                case 'C':
                                    {
                                        // BeiDou decoding picks its mapping by the version number
                                        // parsed from header.rinexVersion: 3.04 and later take
                                        // the newer mapping, as the ordinal does in Load_OFile.
                                        CmpObsev Cmpsatdata = new CmpObsev();
                                        values = new double[header.cmp_obstypelist.Count];
                                        // PRN from columns 1 and 2.
                                        Cmpsatdata.Prn = short.Parse(str.Substring(1, 2));
                                        for (ni = 0; ni < header.cmp_obstypelist.Count; ni++)
                                        {
                                            strr = "0";
                                            values[ni] = 0.0;
                                            if (str.Length >= ni * 16 + 17)
                                            {
                                                strr = str.Substring(3 + 16 * ni, 14);
                                            }
                                            strr = strr.Replace(" ", "");
                                            strr = strr.Replace("\r", "");
                                            strr = strr.Replace("\n", "");
                                            strr = strr.Replace("\t", "");
                                            if (strr == "")
                                            {
                                                strr = "0";
                                            }

                                            double.TryParse(strr, out values[ni]);
                                            if (values[ni] != 0)
                                            {
                                                // Present values are shifted using this instance's
                                                // BeiDou table.
                                                bias = uBDSPhShfts.GetPhaseShift(Cmpsatdata.Prn, header.cmp_obstypelist[ni]);
                                                values[ni] -= bias;
                                            }

                                        }
                                        //循环是将3.04之前有的替换为之前的，最后结果统一采用3.04的
                                        if (rinexVersionNumber < 3.04)
                                        {
                                            // Here the first candidate found is copied even when
                                            // its value is zero.
                                            if ((obsIdx = GetObsIdx("C1I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C1Q", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("C1X", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C2I", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("C2Q", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.C1 = values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber < 3.04)
                                        {
                                            // Older-layout phase, strength and Doppler follow the
                                            // same first-present rule, zero values included.
                                            if ((obsIdx = GetObsIdx("L1I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L1Q", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("L1X", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L2I", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("L2Q", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.L1 = values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber < 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("S1I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S1Q", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("S1X", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S2I", header.cmp_obstypelist)) >= 0 ||
                                            (obsIdx = GetObsIdx("S2Q", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.S1 = values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber < 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("D1I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D1Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("D1X", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D2I", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("D2Q", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.D1 = values[obsIdx];
                                            }
                                        }

                                        // Frequency-7 I, Q and X codes fill the second-frequency
                                        // fields for every version, zero values included.
                                        if ((obsIdx = GetObsIdx("C7I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C7Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("C7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            Cmpsatdata.P2 = values[obsIdx];
                                        }
                                        // L7 phase goes to L2.
                                        if ((obsIdx = GetObsIdx("L7I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L7Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("L7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            Cmpsatdata.L2 = values[obsIdx];
                                        }
                                        if ((obsIdx = GetObsIdx("S7I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S7Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("S7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            Cmpsatdata.S2 = values[obsIdx];
                                        }
                                        if ((obsIdx = GetObsIdx("D7I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D7Q", header.cmp_obstypelist)) >= 0 ||
                                          (obsIdx = GetObsIdx("D7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            Cmpsatdata.D2 = values[obsIdx];
                                        }

                                        // Frequency-6 values come from the first code containing
                                        // the prefix, with no search for a non-zero one.
                                        if ((obsIdx = GetObsIdx("C6", header.cmp_obstypelist)) >= 0)
                                        {
                                            Cmpsatdata.P5 = values[obsIdx];
                                        }
                                        if ((obsIdx = GetObsIdx("L6", header.cmp_obstypelist)) >= 0)
                                        {
                                            Cmpsatdata.L5 = values[obsIdx];
                                        }
                                        if ((obsIdx = GetObsIdx("S6", header.cmp_obstypelist)) >= 0)
                                        {
                                            Cmpsatdata.S5 = values[obsIdx];
                                        }
                                        if ((obsIdx = GetObsIdx("D6", header.cmp_obstypelist)) >= 0)
                                        {
                                            Cmpsatdata.D5 = values[obsIdx];
                                        }

                                        // For 3.04 and later headers, frequency-2 codes fill C1,
                                        // L1, S1 and D1. The B1C, B2a, B2b and B2 fields are filled
                                        // from frequency-1, frequency-5, frequency-7 D/P/Z and
                                        // frequency-8 codes.
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("C2I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C2Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("C2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.C1 = values[obsIdx];
                                            }
                                        }
                                        // For 3.04 and later headers, phase, strength and Doppler
                                        // also come from frequency-2 codes.
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("L2I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L2Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("L2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.L1 = values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("S2I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S2Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("S2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.S1 = values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("D2I", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D2Q", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("D2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.D1 = values[obsIdx];
                                            }
                                        }

                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            // Only the first code containing C1 is used, even if
                                            // its value is zero.
                                            if ((obsIdx = GetObsIdx("C1", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.P1_B1C=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("L1", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.L1_B1C=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("S1", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.S1_B1C=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("D1", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.D1_B1C=values[obsIdx];
                                            }
                                        }

                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            // Frequency-5 codes fill the B2a fields.
                                            if ((obsIdx = GetObsIdx("C5", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.P2_B2a=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("L5", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.L2_B2a=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("S5", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.S2_B2a=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("D5", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.D2_B2a=values[obsIdx];
                                            }
                                        }

                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            // Frequency-7 D, P and Z codes fill the B2b fields.
                                            if ((obsIdx = GetObsIdx("C7D", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("C7P", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("C7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.P2_B2b=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("L7D", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("L7P", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("L7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.L2_B2b=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("S7D", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("S7P", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("S7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.S2_B2b=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("D7D", header.cmp_obstypelist)) >= 0 || (obsIdx = GetObsIdx("D7P", header.cmp_obstypelist)) >= 0 ||
                                           (obsIdx = GetObsIdx("D7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.D2_B2b=values[obsIdx];
                                            }
                                        }

                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            // Frequency-8 codes fill the B2 fields.
                                            if ((obsIdx = GetObsIdx("C8", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.P2_B2=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("L8", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.L2_B2=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("S8", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.S2_B2=values[obsIdx];
                                            }
                                        }
                                        if (rinexVersionNumber >= 3.04)
                                        {
                                            if ((obsIdx = GetObsIdx("D8", header.cmp_obstypelist)) >= 0)
                                            {
                                                Cmpsatdata.D2_B2=values[obsIdx];
                                            }
                                        }
                                        // The satellite is stored whatever values it carried.
                                        listCmpobs.Add(Cmpsatdata);
                                        break;
                                    }
                            }
                        }
                        // Arrays are attached per system only when non-empty; the per-system time
                        // is the epoch time as written.
                        if (listGpsobs.Count > 0)
                        {
                            // ToArray copies the buffer, so the next call's Clear does not touch
                            // this epoch.
                            oneObs.Gps.GpsObsevN = listGpsobs.ToArray();
                            oneObs.Gps.obsnum = listGpsobs.Count;
                            oneObs.Gps.Gpstime = gpstime.Clone();
                        }
                        if (listGlonassobs.Count > 0)
                        {
                            oneObs.Glo.GlonassObsevN = listGlonassobs.ToArray();
                            oneObs.Glo.obsnum = listGlonassobs.Count;
                        }
                        if (listCmpobs.Count > 0)
                        {
                            oneObs.Cmp.CmpObsevN = listCmpobs.ToArray();
                            oneObs.Cmp.obsnum = listCmpobs.Count;
                            oneObs.Cmp.Gpstime = gpstime.Clone();
                        }
                        if (listGaloobs.Count > 0)
                        {
                            oneObs.Gal.GalileoObsevN = listGaloobs.ToArray();
                            oneObs.Gal.obsnum = listGaloobs.Count;
                            oneObs.Gal.Gpstime = gpstime.Clone();
                        }
                        // Only decoded data epochs are counted. The first one sets FirstEpochTime,
                        // and every one moves LastEpochTime forward.
                        bOK = true;
                        CntObs++;
                        if (CntObs == 1)
                        {
                            FirstEpochTime = gpstime.Clone();
                        }
                        LastEpochTime = gpstime.Clone();
                    }
                    // Flags shift for every record handled, event or data, so the next call sees
                    // them.
                    prepremode = premode;
                    premode = epochflag;
                }
                // This runs whenever the loop exits, after a decoded epoch as well as at end of
                // stream. Only at end of stream is any open occupation with a start time appended
                // to header.listinfo with nEpoch = CntObs - uPrePointsEpoches, then set to null.
                if (one != null && sr.EndOfStream)
                {
                    if (!one.starttime.Equals(new GPStime()))
                    {
                        one.nEpoch = CntObs - uPrePointsEpoches;
                        header.listinfo.Add(one);
                        one = null;
                    }
                }
            }catch(Exception)
            {
                // Any exception, including a null header list or a short line, makes the call
                // return false; the reader may then be partway through an epoch.
                bOK = false;
            }
            return bOK;
        }
        /// <summary>
        /// Returns the index of the first type code that contains type as a substring, or -1 if
        /// none does. Because the match is by substring, "C1" finds C1C, while "C1C" finds only C1C
        /// itself. Example: for the list [L1C, C1C, C1W] and "C1", the result is 1.
        /// </summary>
        public static int GetObsIdx(string type, List<string> sys_obstypelist)
        {
            for (int i = 0; i < sys_obstypelist.Count; i++)
            {
                if (sys_obstypelist[i].Contains(type))
                {
                    return i;
                }

            }
            return -1;
        }
        /// <summary>
        /// ///获取某种类型的所有编号
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sys_obstypelist"></param>
        /// <returns></returns>
        public static int[] GetObsIndexes(string type, List<string> sys_obstypelist)
        {
            // Same substring test as GetObsIdx, but collects every match in list order and returns
            // an empty array when none match. Example: [C1C, L1C, C1W, L2W] with "C1" gives {0,
            // 2}.
            List<int> Idxes = new List<int>();
            for (int i = 0; i < sys_obstypelist.Count; i++)
            {
                if (sys_obstypelist[i].Contains(type))
                {
                    Idxes.Add(i);
                }
            }
            return Idxes.ToArray(); ;
        }
        /// <summary>
        /// Returns the first non-zero value among a fixed list of full codes built from a
        /// two-character type, or 0 when none is present. Lookup is by exact code match, and type
        /// must have at least two characters.
        /// </summary>
        public static double GetGPSObs(string type, List<string> obstype, double[] val)
        {
            int idx = 0;
            int suffixCount = 0;
            string obs;
            string[] l1l2Suffixes = { "P", "C", "W", "S", "L", "X", "Y", "M", "D" };
            string[] suffixes = { "" };
            string[] l5Suffixes = { "I", "Q", "X" };
            // Frequency 1 tries the first 8 suffixes of l1l2Suffixes, frequency 2 all 9, and frequency 5
            // the three suffixes I, Q and X. Any other digit tries nothing, so the result is 0.
            if (type[1] == '1')
            {
                suffixCount = 8;
                suffixes = l1l2Suffixes;
            }
            else if (type[1] == '2')
            {
                suffixCount = 9;
                suffixes = l1l2Suffixes;
            }
            else if (type[1] == '5')
            {
                suffixCount = 3;
                suffixes = l5Suffixes;
            }
            for (int i = 0; i < suffixCount; i++)
            {
                // For C types the P suffix is skipped. Example: "C1" tries C1C, C1W, C1S, C1L,
                // C1X, C1Y and C1M in that order. For "L1" every suffix is tried, starting with
                // L1P.
                if (type[0] == 'C' && i == 0)
                {
                    continue;
                }
                // P5 is rewritten to C5 on the first pass, so it tries C5I, C5Q and C5X. C5 itself
                // skips the first suffix and tries only C5Q and C5X.
                if (type == "P5")
                {
                    type = "C5";
                }
                obs = type + suffixes[i];
                // P1 looks only for C1P and breaks after one try. P2 tries C2 with every suffix,
                // from C2P to C2D.
                if (type[0] == 'P' && type[1] != '5')
                {
                    if (type[1] == '1')
                    {
                        obs = "C1P";
                        if (i > 0)
                            break;

                    }
                    else
                    {
                        obs = "C2" + suffixes[i];
                    }
                }

                // If the found value is 0 it counts as absent, and the search moves on to the next
                // suffix.
                idx = obstype.IndexOf(obs);
                if (idx >= 0 && val[idx] != 0.0)
                {
                    return val[idx];
                }
            }
            return 0.0;
        }
        
        /// <summary>
        /// Parses exactly six space-separated tokens as year, month, day, hour, minute and seconds
        /// into time. Returns false, leaving time unchanged, when there are not six tokens or an
        /// integer token does not parse. An unparsable seconds token becomes 0 instead of failing.
        /// </summary>
        public static bool StrToGPStime(string str, ref GPStime time)
        {
            string[] pp = { " " };
            try
            {
                // Runs of spaces are removed, so single-digit fields padded with spaces still give
                // six tokens.
                string[] substr = str.Split(pp, StringSplitOptions.RemoveEmptyEntries);
                if(substr.Length!=6)
                {
                    return false;
                }
                int y = int.Parse(substr[0]);
                int m= int.Parse(substr[1]);
                int d = int.Parse(substr[2]);
                int h = int.Parse(substr[3]);
                int mm = int.Parse(substr[4]);
                double s = 0;
                // TryParse leaves s at 0 when the seconds token is not a number.
                double.TryParse(substr[5], out s);
                // time is replaced only after every integer has parsed, so a failure never leaves
                // it half-filled; an exception from the constructor is caught as false.
                time = new GPStime(y, m,d,h,mm,s);
                return true;

            }catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a navigation file and appends each recognised record to the list for its system.
        /// An empty path returns true with nothing read. On an exception, the GPS, GLONASS, BeiDou
        /// and Galileo lists are cleared and false is returned.
        /// </summary>
        public static bool LoadNavFile(string FILESTRING,ref List<NavData> navs,ref List<GLONav> glonavs,ref List<CMPNav> Cmpnavs,
            ref List<GALNav> Galnavs,ref List<NavData> Qzsnavs, ref NFileHeader nfileHeader)
        {
            StreamReader strReader = null;
            try
            {
                string str="";
                bool bEndOfHeader = false;
                if (FILESTRING == "")
                {
                    return true;
                }
                // The reader is opened inside the try, so a missing file is caught and reported as
                // false.
                strReader = new StreamReader(FILESTRING);
                // Header lines are skipped except LEAP SECONDS, whose first six columns become
                // nfileHeader.LeapSeconds if they parse as an integer. If the file ends before END
                // OF HEADER, the loop stops.
                while (!bEndOfHeader)
                {

                    // A null line means the file ended inside the header.
                    str = strReader.ReadLine();
                    if (str == null)
                    {
                        break;
                    }
                    // Any line containing END OF HEADER ends the header, whatever its column.
                    if (str.IndexOf("END OF HEADER") != -1)
                    {
                        bEndOfHeader = true;
                    }
                    else if (str.IndexOf("LEAP SECONDS") != -1)
                    {
                        int iLS = 0;
                        if (int.TryParse(str.Substring(0, 6), out iLS))
                        {
                            nfileHeader.LeapSeconds = iLS;
                        }
                    }
                }
                // Body lines that do not start with '>' are skipped, so records of types not
                // handled below are passed over line by line. An empty line throws on str[0] and
                // ends in the catch.
                while (!strReader.EndOfStream)
                {
                    str = strReader.ReadLine();
                    if (str[0] == '>')
                    {
                        // The system letter is at column 6 and the message type at column 10.
                        // BeiDou D1 and D2 names are two characters, so only two are taken when a
                        // C record has D there; otherwise four characters are trimmed.
                        string satsys = str.Substring(6, 1);
                        string mode = "";
                        if (satsys == "C" && str.Substring(10, 1) == "D")
                        {
                            // Two characters give D1 or D2 without trailing text.
                            mode = str.Substring(10, 2).Trim();
                        }
                        else
                        {
                            mode = str.Substring(10, 4).Trim();
                        }
                        // Each loader reads the record's data lines from the same reader. Its
                        // return value is ignored, so a record that fails to parse is dropped and
                        // its remaining lines are skipped as non-record lines.
                        if (satsys == "G")
                        {
                            if (satsys == "G" && mode == "LNAV")
                            {
                                LoadGPSNFile_LNAV(ref navs, strReader);
                            }
                            else if (satsys == "G" && mode == "CNAV")
                            {
                                LoadGPSNFile_CNAV(ref navs, strReader);
                            }
                            else if (satsys == "G" && mode == "CNV2")
                            {
                                LoadGPSNFile_CNV2(ref navs, strReader);
                            }
                        }
                        else if (satsys == "R")
                        {
                            if (mode == "FDMA")
                            {
                                // GLONASS records also need nfileHeader, whose leap seconds are
                                // copied into each record.
                                LoadGLONavFile_FDMA(nfileHeader,ref glonavs, strReader);
                            }
                        }
                        else if (satsys == "E")
                        {
                            if (mode == "INAV" || mode == "FNAV")
                            {
                                LoadGALNFile_IFNAV(ref Galnavs, strReader);
                            }
                        }
                        else if (satsys == "C")
                        {
                            // BeiDou message types pick one of four parsers with different line
                            // layouts.
                            if (mode == "D1" || mode == "D2")
                            {
                                LoadCMPNFile_D(ref Cmpnavs, strReader);
                            }
                            else if (mode == "CNV1")
                            {
                                LoadCMPNFile_CNV1(ref Cmpnavs, strReader);
                            }
                            else if (mode == "CNV2")
                            {
                                LoadCMPNFile_CNV2(ref Cmpnavs, strReader);
                            }
                            else if(mode == "CNV3")
                            {
                                LoadCMPNFile_CNV3(ref Cmpnavs, strReader);
                            }
                        }
                        else if (satsys == "J")
                        {
                            // QZSS records go to the QZSS list through their own parsers.
                            if (mode == "LNAV")
                            {
                                LoadQZSNFile_LNAV(ref Qzsnavs, strReader);
                            }
                            else if(mode=="CNAV")
                            {
                                LoadQZSNFile_CNAV(ref Qzsnavs, strReader);
                            }
                            else if (mode == "CNV2")
                            {
                                LoadQZSNFile_CNV2(ref Qzsnavs, strReader);
                            }
                        }
                    }
                }
                // The reader is closed here and again in finally; a second close has no further
                // effect.
                strReader.Close();
                return true;
            }catch(Exception)
            {
                navs.Clear();
                glonavs.Clear();
                Cmpnavs.Clear();
                Galnavs.Clear();
				return false;
            }finally
            {
                if(strReader!=null)
                {
                    strReader.Close();
                }
            }
        }

        /// <summary>
        /// 读取 GPS 星历 LNAV模式
        /// </summary>
        /// <param name="Gpsnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadGPSNFile_LNAV(ref List<NavData> Gpsnavs, StreamReader fs)
        {
            // Parses one GPS legacy record. The line after the '>' marker holds the PRN, the clock
            // epoch and three clock terms; seven more lines each hold four 19-character fields at
            // columns 4, 23, 42 and 61. The record is appended only when every field parses.
            // Otherwise false is returned, the list is unchanged and the reader is left partway
            // through the record.
            NavData nd = new NavData();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            // A line shorter than 42 characters cannot reach the clock terms and is rejected. The
            // three terms need 80 characters, so a shorter line throws inside the try and returns
            // false.
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                // PRN from columns 1 and 2; the system letter in column 0 is not checked.
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                // Columns 3 to 22 hold the clock epoch as six space-separated fields.
                if (!StrToGPStime(sLine.Substring(3, 20),ref  time))
                {
                    return false;
                }
                try
                {
                    // dAf0, dAf1 and dAf2 are the three 19-character fields after the epoch.
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    // Integer parameters are written as floating-point numbers, so they are parsed
                    // as double and truncated by the cast.
                    nd.iIODE = (int)double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    // The first field of the fourth line goes to lToe, which later forms
                    // referenceTime together with the week read two lines below.
                    nd.lToe = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.iL2 = (int)double.Parse(sLine.Substring(23, 19));
                    // The week in this record goes to ulRefWeek and is used with lToe for
                    // referenceTime; lWeek comes from the clock epoch instead.
                    nd.ulRefWeek=(ulong)double.Parse(sLine.Substring(42, 19));
                    nd.iL2p = (int)double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    // The seventh line holds dSatPrec, health, dTGD and dIODC.
                    nd.dSatPrec = double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    nd.dIODC = double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    // Only the first two fields of the last line are read.
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    // The fit-interval field is truncated to a long.
                    nd.Fit_Interval = (long)double.Parse(sLine.Substring(23, 19));
                    // lWeek and lToc are the week and seconds of the clock epoch, as converted by
                    // GPStime.
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    // Reference time of the ephemeris, built from the record's week and lToe.
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                // The record is added only after every line has parsed.
                Gpsnavs.Add(nd);
                return true;

            }
        }
        /// <summary>
        /// 读取 GPS 星历 CNAV模式
        /// </summary>
        /// <param name="Gpsnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadGPSNFile_CNAV(ref List<NavData> Gpsnavs, StreamReader fs)
        {
            // Parses one GPS CNAV record of nine lines. It shares the clock and orbit layout of
            // the legacy record, but carries Adot, delta-n-dot, accuracy indices and inter-signal
            // corrections in place of IODE, the L2 flags and the week.
            NavData nd = new NavData();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    // The first field of the second line is Adot rather than IODE.
                    nd.Adot = double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    // The first field of the fourth line is stored as T_op.
                    nd.T_op = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.deltnDot = double.Parse(sLine.Substring(23, 19));
                    // Accuracy indices are integers written as floats, and are truncated.
                    nd.URAI_NED0 = (int)double.Parse(sLine.Substring(42, 19));
                    nd.URAI_NED1 = (int)double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    nd.URAI_ED = (int)double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth= (int)double.Parse(sLine.Substring(23, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    nd.URAI_NED2 = (int)double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    // The eighth line holds four inter-signal corrections.
                    nd.ISC_L1CA = double.Parse(sLine.Substring(4, 19));
                    nd.ISC_L2C = double.Parse(sLine.Substring(23, 19));
                    nd.ISC_L5I5 = double.Parse(sLine.Substring(42, 19));
                    nd.ISC_L5Q5 = double.Parse(sLine.Substring(61, 19));
                    //第九行
                    sLine = fs.ReadLine();
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    // The ninth line gives the transmission time and the operation week, stored in
                    // wn_op.
                    nd.wn_op = (ulong)double.Parse(sLine.Substring(23, 19));
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.ulRefWeek = (ulong)time.Week;
                    nd.lToe = time.Second;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Gpsnavs.Add(nd);
                return true;

            }
        }
        /// <summary>
        /// 读取 GPS 星历 CNV2模式
        /// </summary>
        /// <param name="Gpsnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadGPSNFile_CNV2(ref List<NavData> Gpsnavs, StreamReader fs)
        {
            // Parses one GPS CNAV-2 record of ten lines: the CNAV layout plus, before the final
            // line, a line with two L1C inter-signal corrections.
            NavData nd = new NavData();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    nd.Adot = double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.T_op = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.deltnDot = double.Parse(sLine.Substring(23, 19));
                    nd.URAI_NED0 = (int)double.Parse(sLine.Substring(42, 19));
                    nd.URAI_NED1 = (int)double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    nd.URAI_ED = (int)double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    nd.URAI_NED2 = (int)double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    nd.ISC_L1CA = double.Parse(sLine.Substring(4, 19));
                    nd.ISC_L2C = double.Parse(sLine.Substring(23, 19));
                    nd.ISC_L5I5 = double.Parse(sLine.Substring(42, 19));
                    nd.ISC_L5Q5 = double.Parse(sLine.Substring(61, 19));
                    //第九行
                    sLine = fs.ReadLine();
                    // Ninth line: ISC_L1Cd and ISC_L1Cp from the first two fields.
                    nd.ISC_L1Cd = double.Parse(sLine.Substring(4, 19));
                    nd.ISC_L1Cp = double.Parse(sLine.Substring(23, 19));
                    //第十行
                    sLine = fs.ReadLine();
                    // Tenth line: transmission time and operation week.
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    nd.wn_op = (ulong)double.Parse(sLine.Substring(23, 19));
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.ulRefWeek = (ulong)time.Week;
                    nd.lToe = time.Second;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Gpsnavs.Add(nd);
                return true;

            }
        }
        /// <summary>
        /// Reads only GPS records from a navigation file. Returns false for a file whose first line
        /// starts with 2 in columns 0 to 8, or on any exception; on an exception the GPS list is
        /// also cleared.
        /// </summary>
        public static bool LoadGPSNFile(string FILESTRING, ref List<NavData> Gpsnavs, ref NFileHeader nfileHeader)
        {
            StreamReader strReader = null;
            try
            {
                int iLineCount=-1;
                string str = "";
                bool bEndOfHeader = false;
                // Opened inside the try, so a missing file returns false.
                strReader = new StreamReader(FILESTRING);
                while (!bEndOfHeader)
                {

                    str = strReader.ReadLine();
                    // A null line ends header reading at end of file.
                    if (str == null)
                    {
                        break;
                    }
                    iLineCount++;
                    // Substring(0, 9) runs on every header line before iLineCount is tested, so
                    // any header line shorter than 9 characters throws and fails the load. The
                    // version test itself applies only to the first line.
                    if (str.Substring(0, 9).Trim().StartsWith("2")&&iLineCount==0)
                    {
                        return false;
                    }
                    // END OF HEADER anywhere on the line ends the header.
                    if(str.IndexOf("END OF HEADER")!=-1)
                    {
                        bEndOfHeader = true;
                    }
                    else if(str.IndexOf("LEAP SECONDS")!=-1)
                    {
                        int iLS = 0;
                        if (int.TryParse(str.Substring(0, 6), out iLS))
                        {
                            // Values below 14 are raised by 14 before being stored. Example: 4
                            // becomes 18, while 18 stays 18.
                            if(iLS<14)
                            {
                                iLS += 14;
                            }
                            nfileHeader.LeapSeconds = iLS;
                        }
                    }
                }
                while (!strReader.EndOfStream)
                {
                    str = strReader.ReadLine();
                    if (str[0] == '>')
                    {
                        string satsys = str.Substring(6, 1);
                        // The message type here is always four trimmed characters at column 10.
                        string mode = str.Substring(10, 4).Trim();
                        if (satsys == "G")
                        {
                            if (mode == "LNAV")
                            {
                                LoadGPSNFile_LNAV(ref Gpsnavs, strReader);
                            }
                            else if (mode == "CNAV")
                            {
                                LoadGPSNFile_CNAV(ref Gpsnavs, strReader);
                            }
                            else if (mode == "CNV2")
                            {
                                LoadGPSNFile_CNV2(ref Gpsnavs, strReader);
                            }
                        }
                    }
                }
                // Closing again in finally has no further effect.
                strReader.Close();
                return true;
            }
            catch (Exception)
            {
                // A failure discards every GPS record read so far.
                Gpsnavs.Clear();
                return false;
            }
            finally
            {
                if (strReader != null)
                {
                    strReader.Close();
                }
            }
        }

        /// <summary>
        /// Parses one five-line GLONASS FDMA record into a GLONav, copying the header's leap
        /// seconds into it. The record is added inside the try, only after every field has parsed;
        /// false means nothing was added.
        /// </summary>
        public static bool LoadGLONavFile_FDMA(NFileHeader nfileHeader, ref List<GLONav> glonavs, StreamReader fs)
        {
            GLONav nd = new GLONav();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            // A first line shorter than 42 characters is rejected.
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                // Leap seconds come from the header passed in, so the header must be read before
                // the records.
                nd.leapseconds = (int)nfileHeader.LeapSeconds;
                // Slot number from columns 1 and 2.
                if (!int.TryParse(sLine.Substring(1, 2), out nd.prn))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                // The record epoch is kept as read, and Tb is derived from it by
                // Constant.GetTKFromUTC.
                nd.referenceTime = time;
                nd.Tb = Constant.GetTKFromUTC(time);
                try
                {
                    // TauN, GammaN and Tk come from the three first-line fields.
                    nd.TauN = double.Parse(sLine.Substring(23, 19));
                    nd.GammaN = double.Parse(sLine.Substring(42, 19));
                    nd.Tk = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    // Lines two to four share one layout, filling x, y and z in turn with their
                    // companion values. The fourth field of each line goes to status, channel and
                    // rundays respectively.
                    nd.x = double.Parse(sLine.Substring(4, 19));
                    nd.u = double.Parse(sLine.Substring(23, 19));
                    nd.xls = double.Parse(sLine.Substring(42, 19));
                    nd.status = (int)double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.y = double.Parse(sLine.Substring(4, 19));
                    nd.v = double.Parse(sLine.Substring(23, 19));
                    nd.yls = double.Parse(sLine.Substring(42, 19));
                    nd.channel = (int)double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.z = double.Parse(sLine.Substring(4, 19));
                    nd.w = double.Parse(sLine.Substring(23, 19));
                    nd.zls = double.Parse(sLine.Substring(42, 19));
                    nd.rundays = (int)double.Parse(sLine.Substring(61, 19));
                    // The fifth line holds StatusFlag, Tgd, URAI and HealthFlag.
                    sLine = fs.ReadLine();
                    nd.StatusFlag = (int)double.Parse(sLine.Substring(4, 19));
                    nd.Tgd = double.Parse(sLine.Substring(23, 19));
                    nd.URAI = (int)double.Parse(sLine.Substring(42, 19));
                    nd.HealthFlag = (int)double.Parse(sLine.Substring(61, 19));
                    // The record is added only after all five lines have parsed.
                    glonavs.Add(nd);
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Reads only GLONASS FDMA records from a navigation file. Leap seconds are stored as read,
        /// with no adjustment and no version check. Any exception clears the list and returns
        /// false.
        /// </summary>
        public static bool LoadGLONavFile(string FILESTRING, ref List<GLONav> glonavs, ref NFileHeader nfileHeader)
        {
            StreamReader strReader = null;
            try
            {
                string str = "";
                bool bEndOfHeader = false;
                // Opened inside the try, so a missing file returns false.
                strReader = new StreamReader(FILESTRING);
                while (!bEndOfHeader)
                {
                    str = strReader.ReadLine();
                    if (str == null)
                    {
                        break;
                    }
                    if (str.IndexOf("END OF HEADER") != -1)
                    {
                        bEndOfHeader = true;
                    }
                    else if (str.IndexOf("LEAP SECONDS") != -1)
                    {
                        int iLS = 0;
                        // Leap seconds from the first six columns, stored unchanged.
                        if (int.TryParse(str.Substring(0, 6), out iLS))
                        {
                            nfileHeader.LeapSeconds = iLS;
                        }
                    }
   
                }
                while (!strReader.EndOfStream)
                {
                    str = strReader.ReadLine();
                    // Only lines starting with '>' are examined; the others are skipped.
                    if (str[0] == '>')
                    {
                        string satsys = str.Substring(6, 1);
                        string mode = str.Substring(10, 4).Trim();
                        // Only R records of type FDMA are parsed.
                        if (satsys == "R")
                        {
                            if (mode == "FDMA")
                            {
                                LoadGLONavFile_FDMA(nfileHeader,ref glonavs, strReader);
                            }
                        }
                    }
                }
                strReader.Close();
                return true;
            }
            catch (Exception)
            {
                glonavs.Clear();
                return false;
            }
            finally
            {
                if (strReader != null)
                {
                    strReader.Close();
                }
            }
        }

        /// <summary>
        /// 读取BDS 星历 D1/D2模式
        /// </summary>
        /// <param name="Cmpnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadCMPNFile_D(ref List<CMPNav> Cmpnavs, StreamReader fs)
        {
            // Parses one eight-line BeiDou D1 or D2 record into a CMPNav, adjusting week numbers
            // so that both are at least 1356.
            CMPNav nd = new CMPNav();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                // PRN from columns 1 and 2.
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                // A clock-epoch week below 1356 is raised by 1356. Example: week 800 becomes 2156;
                // week 2000 is unchanged. The adjusted week is stored in lWeek.
                if(time.Week<1356)
                {
                    time.Week += 1356;
                }
                try
                {
                    // The three clock terms after the epoch.
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    // IODE is an integer written as a float, truncated.
                    nd.iIODE = (int)double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.lToe = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    // The second field of the sixth line is skipped. The week is the third field
                    // and is raised by 1356 when below 1356, before it forms referenceTime.
                    nd.ulRefWeek =(ulong)double.Parse(sLine.Substring(42, 19));
                    if (nd.ulRefWeek < 1356)
                    {
                        nd.ulRefWeek +=1356;
                    }
                    //第七行
                    sLine = fs.ReadLine();
                    nd.dSatPrec = double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    // The seventh line holds two group delays, dTGD and dTGD2.
                    nd.dTGD2 = double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    // In this record, the second field of the last line is read as dIODC.
                    nd.dIODC = double.Parse(sLine.Substring(23, 19));
                    nd.lWeek= time.Week;
                    nd.lToc = time.Second;
                    nd.referenceTime=new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                // Added only after every line has parsed.
                Cmpnavs.Add(nd);
                return true;

            }
        }

        /// <summary>
        /// 读取BDS 星历 CNV1模式
        /// </summary>
        /// <param name="Cmpnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadCMPNFile_CNV1(ref List<CMPNav> Cmpnavs, StreamReader fs)
        {
            // Parses one ten-line BeiDou CNV1 record, with the same week adjustment on the clock
            // epoch.
            CMPNav nd = new CMPNav();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                // Weeks below 1356 are raised by 1356.
                if(time.Week<1356)
                {
                    time.Week += 1356;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    nd.Adot = double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.lToe = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.deltnDot = double.Parse(sLine.Substring(23, 19));
                    // Satellite type and T_op share the sixth line with delta-n-dot.
                    nd.SatType = (int)double.Parse(sLine.Substring(42, 19));
                    nd.T_op = double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    // Four signal accuracy indices, truncated to integers.
                    nd.SISAI_oe= (int)double.Parse(sLine.Substring(4, 19));
                    nd.SISAI_ocb = (int)double.Parse(sLine.Substring(23, 19));
                    nd.SISAI_oc1 = (int)double.Parse(sLine.Substring(42, 19));
                    nd.SISAI_oc2 = (int)double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    // Eighth line: ISC1 from the first field; the second field is skipped; then
                    // two group delays.
                    nd.ISC1 = double.Parse(sLine.Substring(4, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    nd.dTGD2 = double.Parse(sLine.Substring(61, 19));
                    sLine = fs.ReadLine();
                    // Ninth line: SISMAI, health, integrity flags and IODC.
                    nd.SISMAI = double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.Integrityflag = (int)double.Parse(sLine.Substring(42, 19));
                    nd.dIODC=double.Parse(sLine.Substring(61, 19));
                    sLine = fs.ReadLine();
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    // IODE comes from the fourth field of the last line; the fields between are
                    // not read.
                    nd.iIODE = (int)double.Parse(sLine.Substring(61, 19));
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.ulRefWeek = (ulong)time.Week;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Cmpnavs.Add(nd);
                return true;

            }
        }

        /// <summary>
        /// 读取BDS 星历 CNV2模式
        /// </summary>
        /// <param name="Cmpnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadCMPNFile_CNV2(ref List<CMPNav> Cmpnavs, StreamReader fs)
        {
            // Parses one ten-line BeiDou CNV2 record. It differs from CNV1 in the eighth line,
            // where ISC2 is read from the second field and the first field is skipped.
            CMPNav nd = new CMPNav();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                // Weeks below 1356 are raised by 1356.
                if(time.Week<1356)
                {
                    time.Week += 1356;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    nd.Adot = double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.lToe = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.deltnDot = double.Parse(sLine.Substring(23, 19));
                    nd.SatType = (int)double.Parse(sLine.Substring(42, 19));
                    nd.T_op = double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    nd.SISAI_oe = (int)double.Parse(sLine.Substring(4, 19));
                    nd.SISAI_ocb = (int)double.Parse(sLine.Substring(23, 19));
                    nd.SISAI_oc1 = (int)double.Parse(sLine.Substring(42, 19));
                    nd.SISAI_oc2 = (int)double.Parse(sLine.Substring(61, 19));
                    //第八行

                    sLine = fs.ReadLine();
                    // ISC2 from the second field; the first field of this line is not read.
                    nd.ISC2 = double.Parse(sLine.Substring(23, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    nd.dTGD2 = double.Parse(sLine.Substring(61, 19));
                    //第九行
                    sLine = fs.ReadLine();
                    nd.SISMAI = double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.Integrityflag = (int)double.Parse(sLine.Substring(42, 19));
                    nd.dIODC = double.Parse(sLine.Substring(61, 19));
                    //第十行
                    sLine = fs.ReadLine();
                    // Transmission time from the first field and IODE from the fourth field of the
                    // tenth line.
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    nd.iIODE = (int)double.Parse(sLine.Substring(61, 19));
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.ulRefWeek = (ulong)time.Week;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Cmpnavs.Add(nd);
                return true;

            }
        }

        /// <summary>
        /// 读取BDS 星历 CNV3模式
        /// </summary>
        /// <param name="Cmpnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadCMPNFile_CNV3(ref List<CMPNav> Cmpnavs, StreamReader fs)
        {
            // Parses one nine-line BeiDou CNV3 record; its eighth line holds SISMAI, health,
            // integrity flags and a single group delay.
            CMPNav nd = new CMPNav();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                // Weeks below 1356 are raised by 1356.
                if(time.Week<1356)
                {
                    time.Week += 1356;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    nd.Adot = double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.lToe = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.deltnDot = double.Parse(sLine.Substring(23, 19));
                    nd.SatType = (int)double.Parse(sLine.Substring(42, 19));
                    nd.T_op = double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    nd.SISAI_oe = (int)double.Parse(sLine.Substring(4, 19));
                    nd.SISAI_ocb = (int)double.Parse(sLine.Substring(23, 19));
                    nd.SISAI_oc1 = (int)double.Parse(sLine.Substring(42, 19));
                    nd.SISAI_oc2 = (int)double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    // Eighth line: accuracy, health, integrity flags and group delay.
                    nd.SISMAI = double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.Integrityflag = (int)double.Parse(sLine.Substring(42, 19));
                    // Only one group delay is stored for this message type.
                    nd.dTGD = double.Parse(sLine.Substring(61, 19));
                    //第九行
                    sLine = fs.ReadLine();
                    // Only the transmission time is read from the last line.
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.ulRefWeek = (ulong)time.Week;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Cmpnavs.Add(nd);
                return true;

            }
        }
        /// <summary>
        /// Reads only BeiDou records from a navigation file. Rejects a first line starting with 2,
        /// and raises leap seconds below 14 by 14. Any exception clears the list and returns false.
        /// </summary>
        public static bool LoadCMPNFile(string FILESTRING, ref List<CMPNav> Cmpnavs, ref NFileHeader nfileHeader)
        {
            StreamReader strReader = null;
            try
            {
                int iLineCount = -1;
                string str = "";
                bool bEndOfHeader = false;
                strReader = new StreamReader(FILESTRING);
                while (!bEndOfHeader)
                {

                    str = strReader.ReadLine();
                    if (str == null)
                    {
                        break;
                    }
                    iLineCount++;
                    // Every header line shorter than 9 characters throws here, because Substring
                    // runs before iLineCount is tested.
                    if (str.Substring(0, 9).Trim().StartsWith("2") && iLineCount == 0)
                    {
                        return false;
                    }
                    if (str.IndexOf("END OF HEADER") != -1)
                    {
                        bEndOfHeader = true;
                    }
                    else if (str.IndexOf("LEAP SECONDS") != -1 )
                    {
                        int iLS = 0;
                        if (int.TryParse(str.Substring(0, 6), out iLS))
                        {
                            // Example: 4 becomes 18; 14 and above stay as read.
                            if (iLS < 14)
                            {
                                iLS += 14;
                            }
                            nfileHeader.LeapSeconds = iLS;
                        }
                    }
                }
                while (!strReader.EndOfStream)
                {
                    str = strReader.ReadLine();
                    // Only lines starting with '>' are examined.
                    if (str[0] == '>')
                    {
                        string satsys = str.Substring(6, 1);
                        string mode = "";
                        // The message type is read by its first letter. D takes two characters,
                        // for D1 or D2; C takes four, for CNV1 to CNV3. Anything else leaves mode
                        // empty, so the record is skipped.
                        if (str.Substring(10, 1) == "D")
                        {
                            mode = str.Substring(10, 2).Trim();
                        }
                        else if (str.Substring(10, 1) == "C")
                        {
                            mode = str.Substring(10, 4).Trim();
                        }
                        // Records of other systems are passed over.
                        if (satsys == "C")
                        {
                            if (mode == "D1" || mode == "D2")
                            {
                                LoadCMPNFile_D(ref Cmpnavs, strReader);
                            }
                            else if (mode == "CNV1")
                            {
                                LoadCMPNFile_CNV1(ref Cmpnavs, strReader);
                            }
                            else if (mode == "CNV2")
                            {
                                LoadCMPNFile_CNV2(ref Cmpnavs, strReader);
                            }
                            else if (mode == "CNV3")
                            {
                                LoadCMPNFile_CNV3(ref Cmpnavs, strReader);
                            }
                        }
                    }
                }
                strReader.Close();
                return true;
            }
            catch (Exception)
            {
                Cmpnavs.Clear();
                return false;
            }
            finally
            {
                if (strReader != null)
                {
                    strReader.Close();
                }
            }
        }
        /// <summary>
        /// 读取GAL 星历 INAV模式
        /// </summary>
        /// <param name="Galnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadGALNFile_IFNAV(ref List<GALNav> Galnavs, StreamReader fs)
        {
            // Parses one eight-line Galileo I/NAV or F/NAV record; the same parser serves both
            // message types.
            GALNav nd = new GALNav();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                // PRN from columns 1 and 2.
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    nd.iIODE = (int)double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N= double.Parse(sLine.Substring(42, 19));
                    nd.dM0= double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.lToe = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    // The data-source field from the sixth line is kept as an integer; the week is
                    // the third field.
                    nd.dataSource= (int)double.Parse(sLine.Substring(23, 19));
                    nd.ulRefWeek = (ulong)double.Parse(sLine.Substring(42, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    nd.dSatPrec = double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth  = (int)double.Parse(sLine.Substring(23, 19));
                    // Two group delays go into the dTGD array, at indexes 0 and 1.
                    nd.dTGD[0] = double.Parse(sLine.Substring(42, 19));
                    nd.dTGD[1] = double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    // lWeek and lToc come from the clock epoch; referenceTime uses the record's
                    // own week and lToe.
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Galnavs.Add(nd);
                return true;

            }
        }
        /// <summary>
        /// Reads only Galileo records from a navigation file, with the same version check and
        /// leap-second adjustment as the GPS loader.
        /// </summary>
        public static bool LoadGALNFile(string FILESTRING, ref List<GALNav> Galnavs, ref NFileHeader nfileHeader)
        {
            StreamReader strReader = null;
            try
            {
                int iLineCount = -1;
                string str = "";
                bool bEndOfHeader = false;
                strReader = new StreamReader(FILESTRING);
                while (!bEndOfHeader)
                {

                    str = strReader.ReadLine();
                    if (str == null)
                    {
                        break;
                    }
                    iLineCount++;
                    // Header lines shorter than 9 characters throw, because Substring runs before
                    // the line index is tested.
                    if (str.Substring(0, 9).Trim().StartsWith("2") && iLineCount == 0)
                    {
                        return false;
                    }
                    if (str.IndexOf("END OF HEADER") != -1)
                    {
                        bEndOfHeader = true;
                    }
                    else if (str.IndexOf("LEAP SECONDS") != -1 )
                    {
                        int iLS = 0;
                        if (int.TryParse(str.Substring(0, 6), out iLS))
                        {
                            // Values below 14 are raised by 14.
                            if (iLS < 14)
                            {
                                iLS += 14;
                            }
                            nfileHeader.LeapSeconds = iLS;
                        }
                    }
                }
                while (!strReader.EndOfStream)
                {
                    str = strReader.ReadLine();
                    if (str[0] == '>')
                    {
                        string satsys = str.Substring(6, 1);
                        string mode = str.Substring(10, 4).Trim();
                        // Only E records are considered.
                        if (satsys == "E")
                        {
                            // I/NAV and F/NAV share one parser.
                            if (mode == "INAV" || mode == "FNAV")
                            {
                                LoadGALNFile_IFNAV(ref Galnavs, strReader);
                            }
                        }
                    }
                }
                strReader.Close();
                return true;
            }
            catch (Exception)
            {
                Galnavs.Clear();
                return false;
            }
            finally
            {
                if (strReader != null)
                {
                    strReader.Close();
                }
            }
        }
        /// <summary>
        /// 读取QZS 星历 LNAV模式
        /// </summary>
        /// <param name="Qzsnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadQZSNFile_LNAV(ref List<NavData> Qzsnavs, StreamReader fs)
        {
            // Parses one QZSS legacy record, using the same eight-line layout as the GPS legacy
            // record.
            NavData nd = new NavData();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                // PRN from columns 1 and 2; the system letter is not checked.
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    nd.iIODE = (int)double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.lToe = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.iL2 = (int)double.Parse(sLine.Substring(23, 19));
                    // The record's week goes to ulRefWeek and forms referenceTime with lToe.
                    nd.ulRefWeek = (ulong)double.Parse(sLine.Substring(42, 19));
                    nd.iL2p = (int)double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    nd.dSatPrec = double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    nd.dIODC = double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    // The fit interval is truncated to a long.
                    nd.Fit_Interval = (long)double.Parse(sLine.Substring(23, 19));
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Qzsnavs.Add(nd);
                return true;

            }
        }
        /// <summary>
        /// 读取QZS 星历 CNAV模式
        /// </summary>
        /// <param name="Qzsnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadQZSNFile_CNAV(ref List<NavData> Qzsnavs, StreamReader fs)
        {
            // Parses one QZSS CNAV record, using the GPS CNAV layout.
            NavData nd = new NavData();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    // Adot takes the first field of the second line.
                    nd.Adot = double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.T_op = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.deltnDot = double.Parse(sLine.Substring(23, 19));
                    nd.URAI_NED0 = (int)double.Parse(sLine.Substring(42, 19));
                    nd.URAI_NED1 = (int)double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    nd.URAI_ED = (int)double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    nd.URAI_NED2 = (int)double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    nd.ISC_L1CA = double.Parse(sLine.Substring(4, 19));
                    nd.ISC_L2C = double.Parse(sLine.Substring(23, 19));
                    nd.ISC_L5I5 = double.Parse(sLine.Substring(42, 19));
                    nd.ISC_L5Q5 = double.Parse(sLine.Substring(61, 19));
                    //第九行
                    sLine = fs.ReadLine();
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    // Operation week stored in wn_op.
                    nd.wn_op = (ulong)double.Parse(sLine.Substring(23, 19));
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.ulRefWeek = (ulong)time.Week;
                    nd.lToe = time.Second;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Qzsnavs.Add(nd);
                return true;

            }
        }
        /// <summary>
        /// 读取QZS 星历 CNV2模式
        /// </summary>
        /// <param name="Qzsnavs"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static bool LoadQZSNFile_CNV2(ref List<NavData> Qzsnavs, StreamReader fs)
        {
            // Parses one QZSS CNAV-2 record, using the GPS CNAV-2 layout.
            NavData nd = new NavData();
            string sLine = "";
            //开始读取下一组数据
            sLine = fs.ReadLine();
            if (sLine.Length < 42)
            {
                return false;
            }
            else
            {
                if (!ulong.TryParse(sLine.Substring(1, 2), out nd.ulPRN))
                {
                    return false;
                }
                GPStime time = new GPStime();
                if (!StrToGPStime(sLine.Substring(3, 20), ref time))
                {
                    return false;
                }
                try
                {
                    nd.dAf0 = double.Parse(sLine.Substring(23, 19));
                    nd.dAf1 = double.Parse(sLine.Substring(42, 19));
                    nd.dAf2 = double.Parse(sLine.Substring(61, 19));
                    //第二行
                    sLine = fs.ReadLine();
                    nd.Adot = double.Parse(sLine.Substring(4, 19));
                    nd.dCrs = double.Parse(sLine.Substring(23, 19));
                    nd.dDlta_N = double.Parse(sLine.Substring(42, 19));
                    nd.dM0 = double.Parse(sLine.Substring(61, 19));
                    //第三行
                    sLine = fs.ReadLine();
                    nd.dCuc = double.Parse(sLine.Substring(4, 19));
                    nd.dE = double.Parse(sLine.Substring(23, 19));
                    nd.dCus = double.Parse(sLine.Substring(42, 19));
                    nd.dSqr_A = double.Parse(sLine.Substring(61, 19));
                    //第四行
                    sLine = fs.ReadLine();
                    nd.T_op = double.Parse(sLine.Substring(4, 19));
                    nd.dCic = double.Parse(sLine.Substring(23, 19));
                    nd.dOmega = double.Parse(sLine.Substring(42, 19));
                    nd.dCis = double.Parse(sLine.Substring(61, 19));
                    //第五行
                    sLine = fs.ReadLine();
                    nd.dI = double.Parse(sLine.Substring(4, 19));
                    nd.dCrc = double.Parse(sLine.Substring(23, 19));
                    nd.dW = double.Parse(sLine.Substring(42, 19));
                    nd.dOmegaDot = double.Parse(sLine.Substring(61, 19));
                    //第六行
                    sLine = fs.ReadLine();
                    nd.dIdot = double.Parse(sLine.Substring(4, 19));
                    nd.deltnDot = double.Parse(sLine.Substring(23, 19));
                    nd.URAI_NED0 = (int)double.Parse(sLine.Substring(42, 19));
                    nd.URAI_NED1 = (int)double.Parse(sLine.Substring(61, 19));
                    //第七行
                    sLine = fs.ReadLine();
                    nd.URAI_ED = (int)double.Parse(sLine.Substring(4, 19));
                    nd.iSatHealth = (int)double.Parse(sLine.Substring(23, 19));
                    nd.dTGD = double.Parse(sLine.Substring(42, 19));
                    nd.URAI_NED2 = (int)double.Parse(sLine.Substring(61, 19));
                    //第八行
                    sLine = fs.ReadLine();
                    nd.ISC_L1CA = double.Parse(sLine.Substring(4, 19));
                    nd.ISC_L2C = double.Parse(sLine.Substring(23, 19));
                    nd.ISC_L5I5 = double.Parse(sLine.Substring(42, 19));
                    nd.ISC_L5Q5 = double.Parse(sLine.Substring(61, 19));
                    //第九行
                    sLine = fs.ReadLine();
                    // L1C inter-signal corrections from the ninth line.
                    nd.ISC_L1Cd = double.Parse(sLine.Substring(4, 19));
                    nd.ISC_L1Cp = double.Parse(sLine.Substring(23, 19));
                    //第十行
                    sLine = fs.ReadLine();
                    nd.tom = double.Parse(sLine.Substring(4, 19));
                    nd.wn_op = (ulong)double.Parse(sLine.Substring(23, 19));
                    nd.lWeek = time.Week;
                    nd.lToc = time.Second;
                    nd.ulRefWeek = (ulong)time.Week;
                    nd.lToe = time.Second;
                    nd.referenceTime = new GPStime((int)nd.ulRefWeek, nd.lToe);
                }
                catch (Exception)
                {
                    return false;
                }
                Qzsnavs.Add(nd);
                return true;

            }
        }
        /// <summary>
        /// Reads only QZSS records from a navigation file, with the same version check and
        /// leap-second adjustment as the GPS loader.
        /// </summary>
        public static bool LoadQZSNFile(string FILESTRING, ref List<NavData> Qzsnavs, ref NFileHeader nfileHeader)
        {
            StreamReader strReader = null;
            try
            {
                int iLineCount = -1;
                string str = "";
                bool bEndOfHeader = false;
                strReader = new StreamReader(FILESTRING);
                while (!bEndOfHeader)
                {

                    str = strReader.ReadLine();
                    if (str == null)
                    {
                        break;
                    }
                    iLineCount++;
                    // Header lines shorter than 9 characters throw here.
                    if (str.Substring(0, 9).Trim().StartsWith("2") && iLineCount == 0)
                    {
                        return false;
                    }
                    if (str.IndexOf("END OF HEADER") != -1)
                    {
                        bEndOfHeader = true;
                    }
                    else if (str.IndexOf("LEAP SECONDS") != -1 )
                    {
                        int iLS = 0;
                        if (int.TryParse(str.Substring(0, 6), out iLS))
                        {
                            // Values below 14 are raised by 14.
                            if (iLS < 14)
                            {
                                iLS += 14;
                            }
                            nfileHeader.LeapSeconds = iLS;
                        }
                    }
                }
                while (!strReader.EndOfStream)
                {
                    str = strReader.ReadLine();
                    // Only lines starting with '>' are examined.
                    if (str[0] == '>')
                    {
                        string satsys = str.Substring(6, 1);
                        string mode = str.Substring(10, 4).Trim();
                        // Only J records of the three listed types are parsed.
                        if (satsys == "J")
                        {
                            if (mode == "LNAV")
                            {
                                LoadQZSNFile_LNAV(ref Qzsnavs, strReader);
                            }
                            else if (mode == "CNAV")
                            {
                                LoadQZSNFile_CNAV(ref Qzsnavs, strReader);
                            }
                            else if (mode == "CNV2")
                            {
                                LoadQZSNFile_CNV2(ref Qzsnavs, strReader);
                            }
                        }
                    }
                }
                strReader.Close();
                return true;
            }
            catch (Exception)
            {
                Qzsnavs.Clear();
                return false;
            }
            finally
            {
                if (strReader != null)
                {
                    strReader.Close();
                }
            }
        }
        /// <summary>
        /// Static phase-shift tables used by Load_OFile. Being static, they are shared by all
        /// callers, and each load clears them before reading its header. Values from one load
        /// therefore last only until the next load starts.
        /// </summary>
        public static PhaseShiftGNSS GPSPhShfts = new PhaseShiftGNSS();
        public static PhaseShiftGNSS GLOPhShfts =new PhaseShiftGNSS();
        public static PhaseShiftGNSS BDSPhShfts = new PhaseShiftGNSS();
        public static PhaseShiftGNSS GALPhShfts = new PhaseShiftGNSS();
    }
}
