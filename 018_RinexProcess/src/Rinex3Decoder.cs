/*
 * Reads RINEX observation and navigation text files into the GNSSBase types. Load_OFile parses a
 * whole observation file in one call. Load_ObsBaseHeader, followed by repeated Decode_OneEpochObs
 * calls on the same StreamReader, reads the header and then one epoch per call. Both observation
 * paths split each epoch's satellite lines by system letter and subtract any header phase shift.
 * They then pick fields through GetObsIdx and GetObsIndexes from the header's observation-type
 * lists. Event flags 2, 3 and 4 become OneKinematic segments on the header: Load_OFile keeps that
 * state in locals, the per-epoch path in instance fields. The nav loaders fill per-system
 * ephemeris lists from fixed-width records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GNSSBase.BaseCls;

namespace RinexProcess
{
    /// <summary>
    /// Instance members hold the state Decode_OneEpochObs carries from one call to the next: the
    /// epoch counter, the open segment, the last two event flags, the last site block and the phase
    /// shift tables filled by Load_ObsBaseHeader. Nothing here resets that state, so one instance
    /// should serve one stream from its header to its end. The static members serve Load_OFile and
    /// the navigation loaders. Those keep their working state in locals, except for the static
    /// phase shift tables.
    /// </summary>
    public class Rinex3Decoder
    {
        #region Variables
        public static event ConStepEvent ConvertStepMsg;
        /// <summary>
        /// Counts the normal epochs Decode_OneEpochObs has returned on this instance. It is raised
        /// only after an epoch is fully decoded, so while an epoch is being read it still equals
        /// the number of earlier epochs. The segment bookkeeping relies on that: a segment opened
        /// by the first epoch after a site block records this value as its starting count.
        /// </summary>
        public int CntObs;
        /// <summary>
        /// Set from the epoch that takes CntObs to 1. It is read when the first flag-3 event turns
        /// all earlier epochs into an opening segment, as that segment's start time.
        /// </summary>
        public GPStime FirstEpochTime = new GPStime();
        /// <summary>
        /// Overwritten by every decoded epoch. A flag-3 event that builds the opening segment uses
        /// it as the end of that segment, so it must reflect the last epoch before the event.
        /// </summary>
        public GPStime LastEpochTime = new GPStime();
        /// <summary>
        /// Value of CntObs when the open segment began. A closed segment's nEpoch is CntObs minus
        /// this value. For example, a segment opened when CntObs was 12 and closed when it was 20
        /// gets nEpoch 8, the eight epochs decoded in between.
        /// </summary>
        private int uPrePointsEpoches = 0;
        /// <summary>
        /// Segment currently open in Decode_OneEpochObs, or null. The first normal epoch after a
        /// flag-3 block creates it. It is appended to header.listinfo, and the field set back to
        /// null, when a flag-2 or flag-3 event closes it or when the stream ends.
        /// </summary>
        private OneKinematic one = null;
        //临时保存静止点的开始结束坐标
        private GPStime stopstarttime = new GPStime();
        /// <summary>
        /// Time of the first normal epoch after a flag-2 event, whether that event came directly
        /// before the epoch or before an intervening flag-4 block.
        /// </summary>
        private GPStime stopendtime = new GPStime();
        /// <summary>
        /// stopH, stopE and stopN take the antenna H/E/N offsets from the latest flag-3 site block,
        /// or from a flag-4 block that directly follows one. A blank or unreadable value becomes 0
        /// through TryParse. They are copied into the next segment opened.
        /// </summary>
        private double stopH = 0;
        private double stopN = 0;
        private double stopE = 0;
        /// <summary>
        /// Position of the latest site block, filled from the first three space-separated tokens of
        /// its APPROX POSITION XYZ line and copied into the next segment.
        /// </summary>
        private double stopApX = 0;
        private double stopApY = 0;
        private double stopApZ = 0;
        /// <summary>
        /// Marker name and number from the latest site block; a segment opened before any site
        /// block was read gets the empty strings.
        /// </summary>
        private string stopmarkername = "";
        private string stopmarkernumber = "";
        /// <summary>
        /// Event flags of the last two '&gt;' lines handled, -1 before any. A flag-4 block is seen
        /// through to the flag before it. So a normal epoch preceded by 3 then 4 still opens a
        /// segment, and one preceded by 2 then 4 still records stopendtime.
        /// </summary>
        private int prepremode = -1;
        private int premode = -1;
        /// <summary>
        /// Set by a flag-2 event and cleared by a flag-3 event. While it is set, every normal epoch
        /// marks header.observationType as 1.
        /// </summary>
        private bool movestart = false;
        /// <summary>
        /// Cleared by flag 2 and set again at the end of flag-3 handling. A flag-3 event closes or
        /// creates a segment only if this is still true, meaning no flag-2 event came since the
        /// last flag 3.
        /// </summary>
        private bool build = true;
        /// <summary>
        /// Per-instance phase shift tables. Load_ObsBaseHeader fills them from SYS / PHASE SHIFT
        /// lines and Decode_OneEpochObs subtracts them. The per-epoch path has no QZSS table.
        /// </summary>
        public PhaseShiftGNSS uGPSPhShfts = new PhaseShiftGNSS();
        public PhaseShiftGNSS uGLOPhShfts = new PhaseShiftGNSS();
        public PhaseShiftGNSS uBDSPhShfts = new PhaseShiftGNSS();
        public PhaseShiftGNSS uGALPhShfts = new PhaseShiftGNSS();
        /// <summary>
        /// Static tables used by Load_OFile. Being static, one set is shared by every Load_OFile
        /// call in the process. Each call clears them before reading its header and fills them from
        /// that file's SYS / PHASE SHIFT lines.
        /// </summary>
        public static PhaseShiftGNSS GPSPhShfts = new PhaseShiftGNSS();
        public static PhaseShiftGNSS GLOPhShfts = new PhaseShiftGNSS();
        public static PhaseShiftGNSS BDSPhShfts = new PhaseShiftGNSS();
        public static PhaseShiftGNSS GALPhShfts = new PhaseShiftGNSS();
        public static PhaseShiftGNSS QZSPhShfts = new PhaseShiftGNSS();
        #endregion

        #region Public Methods
        /// <summary>
        /// Parses a whole observation file. Header fields go into header, every normal epoch goes
        /// into listObserv (cleared first), and the kinematic segments go into header.listinfo.
        /// Returns false when the first line has no RINEX VERSION / TYPE label at column 60, or
        /// when any parse step throws. After a throw, listObserv keeps the epochs added before the
        /// failure and header.listinfo is not assigned.
        /// </summary>
        public static bool Load_OFile(string FILESTRING, List<EpochObserv> listObserv, ref RinexHeader header)
        {
            // Encoding.Default is used both to open the file and to slice header labels by byte,
            // so the two agree on how each character maps to bytes.
            using (StreamReader file = new StreamReader(FILESTRING, Encoding.Default))
            {
                string rtnStr = "";
                string strLine = "";
                string strline = "";
                GPStime t = new GPStime();

                // i, j, k and the string variables are reused across the header and epoch stages.
                // k serves both as a loop counter and as the index that GetObsIdx returns, so each
                // use assigns it before reading it.
                int i = 0;
                int j = 0;
                int k = 0;
                int prn = 0;
                int obs_num = 0;
                // These two counters live outside the header loop so that a GLONASS slot list
                // wrapped onto several header lines is read as one list, with the total taken from
                // the first line.
                int _glonassSlotCount = 0;
                int glonassSlotMax = 0;
                // Points at the table that received the last SYS / PHASE SHIFT entry, so a
                // continuation line can add PRNs to that same entry. Before any entry it is this
                // fresh empty instance, and a continuation line then finds nothing to extend.
                PhaseShiftGNSS curPhShfts = new PhaseShiftGNSS();

                // Clearing the shared static tables here keeps shifts from an earlier file out of
                // this one. It has to happen before the header loop adds entries.
                GPSPhShfts.phshfts.Clear();
                GLOPhShfts.phshfts.Clear();
                BDSPhShfts.phshfts.Clear();
                GALPhShfts.phshfts.Clear();
                QZSPhShfts.phshfts.Clear();

                // 对动态观测数据进行处理
                List<OneKinematic> listinfo = new List<OneKinematic>();

                #region 检查是否循环良好
                // Every parse error from here on, including an out-of-range Substring on a short
                // line, is caught below and turned into a false return.
                try
                {
                    // 访问文档头
                    strLine = file.ReadLine();
                    // A null first line means an empty file and ends the load with false. An empty
                    // first line skips the version check and the load goes on to the second line.
                    if (strLine == null)
                    {
                        file.Close();
                        return false;
                    }
                    if (strLine != "")
                    {
                        // The first line must carry its label in columns 60-79. A line shorter
                        // than 80 characters makes Substring throw, which the catch turns into
                        // false.
                        if (strLine.Substring(60, 20).Trim() == "RINEX VERSION / TYPE")
                        {
                            // The version is the trimmed text of columns 0-8.
                            header.rinexVersion = strLine.Substring(0, 9).Trim();
                            // Maps the version text to rinexVersionNumber: any 2.x gives 1, 3.02
                            // gives 5, 3.03 gives 6, 3.04 gives 7 and 3.05 gives 8. Any other
                            // version leaves the field as the caller had it. The BDS decoding
                            // below uses 7 as the switch between its two code layouts.
                            if (header.rinexVersion.StartsWith("2"))
                                header.rinexVersionNumber = 1;
                            else if (header.rinexVersion.StartsWith("3.02"))
                                header.rinexVersionNumber = 5;
                            else if (header.rinexVersion.StartsWith("3.03"))
                                header.rinexVersionNumber = 6;
                            else if (header.rinexVersion.StartsWith("3.04"))
                                header.rinexVersionNumber = 7;
                            else if (header.rinexVersion.StartsWith("3.05"))
                                header.rinexVersionNumber = 8;
                            // File type and default system are kept as raw 20-character slices,
                            // untrimmed. Later tests on defaultSatelliteSystem therefore search
                            // padded text, and a test for index 0 looks at column 40 of the line.
                            header.rinexFileType = strLine.Substring(20, 20);
                            header.defaultSatelliteSystem = strLine.Substring(40, 20);
                        }
                        else
                        {
                            file.Close();
                            return false;
                        }
                    }
                    // The second line is read before the loop so the loop test can look at its
                    // label.
                    strLine = file.ReadLine();
                    // A line of 60 characters or fewer has no label area. rtnStr then becomes
                    // empty, which the loop test treats as the end of the header.
                    if (strLine.Length > 60)
                    {
                        byte[] bb = Encoding.Default.GetBytes(strLine);
                        if (bb != null)
                        {
                            // The label is whatever follows byte 60 of the line as encoded with
                            // Encoding.Default, trimmed. Cutting by byte rather than by character
                            // keeps the label aligned when earlier columns hold characters that
                            // take more than one byte. For an 80-byte line the label is bytes
                            // 60-79.
                            rtnStr = Encoding.Default.GetString(bb, 60, bb.Length - 60).Trim();
                        }
                    }
                    else
                    {
                        rtnStr = "";
                    }
                    #endregion

                    // Runs until END OF HEADER or a line with no label. Each case reads its own
                    // columns from strLine. A label not listed falls through the switch and its
                    // line is skipped. A null line inside the header makes the Length test below
                    // throw, which ends the load with false.
                    while (rtnStr != "" && rtnStr != "END OF HEADER")
                    {
                        switch (rtnStr)
                        {
                            case "PGM / RUN BY / DATE":
                                // Program name in columns 0-19, agency in columns 20-39. Columns
                                // 40-59 are not read.
                                header.nameOfPGM = strLine.Substring(0, 20).Trim();
                                header.nameOfAgency = strLine.Substring(20, 20).Trim();
                                break;

                            case "MARKER NAME":
                                // The marker name is everything before the column where the label
                                // text begins, trimmed. A name that runs right up to the label is
                                // kept whole.
                                strline = strLine.IndexOf("MARKER NAME").ToString();
                                header.markerName = strLine.Substring(0, Convert.ToInt32(strline)).Trim();
                                break;

                            case "MARKER NUMBER":
                                // Marker number from columns 0-19, trimmed.
                                header.markerNumber = strLine.Substring(0, 20).Trim();
                                break;

                            case "REC # / TYPE / VERS":
                                // Receiver number, type and version in three 20-column fields at
                                // 0, 20 and 40.
                                header.receiverNumber = strLine.Substring(0, 20).Trim();
                                header.receiverType = strLine.Substring(20, 20).Trim();
                                header.receiverVersion = strLine.Substring(40, 20).Trim();
                                break;

                            case "ANT # / TYPE":
                                // Antenna number and type in columns 0-19 and 20-39.
                                header.antennaNumber = strLine.Substring(0, 20).Trim();
                                header.antennaType = strLine.Substring(20, 20).Trim();
                                break;

                            case "APPROX POSITION XYZ":
                                if (strLine.Substring(0, 14).Trim().Length > 0)
                                {
                                    header.approxPosX = Convert.ToDouble(strLine.Substring(0, 14).Trim());
                                }
                                if (strLine.Substring(14, 14).Trim().Length > 0)
                                {
                                    header.approxPosY = Convert.ToDouble(strLine.Substring(14, 14).Trim());
                                }
                                if (strLine.Substring(28, 14).Trim().Length > 0)
                                {
                                    header.approxPosZ = Convert.ToDouble(strLine.Substring(28, 14).Trim());
                                }
                                break;

                            case "ANTENNA: DELTA H/E/N":
                                // Same 14-column layout as the position line, read in H, E, N
                                // order. Blank fields again keep the earlier values.
                                if (strLine.Substring(0, 14).Trim().Length > 0)
                                {
                                    header.deltaH = Convert.ToDouble(strLine.Substring(0, 14).Trim());
                                }
                                if (strLine.Substring(14, 14).Trim().Length > 0)
                                {
                                    header.deltaE = Convert.ToDouble(strLine.Substring(14, 14).Trim());
                                }
                                if (strLine.Substring(28, 14).Trim().Length > 0)
                                {
                                    header.deltaN = Convert.ToDouble(strLine.Substring(28, 14).Trim());
                                }
                                break;

                            case "SYS / # / OBS TYPES":
                                // The first column names the system. Columns 3-5 hold the number
                                // of types, and each line carries at most 13 four-character codes
                                // starting at column 6.
                                char csys = strLine[0];

                                int obsTypeCount = 0;
                                int obsTypeLineCount = 0;
                                // A blank count leaves both counters at 0. The selected system's
                                // list is then replaced by an empty list and no continuation line
                                // is read.
                                if (strLine.Substring(3, 3).Trim().Length > 0)
                                {
                                    obsTypeCount = Convert.ToInt32(strLine.Substring(3, 3).Trim());
                                    // Number of lines the list spans, rounded up. For 20 types, 20
                                    // % 13 = 7, so the result is 20 / 13 + 1 = 2 lines. For 26
                                    // types the remainder is 0, giving exactly 2. For 13 types it
                                    // gives 1.
                                    obsTypeLineCount = obsTypeCount % 13 == 0 ? obsTypeCount / 13 : obsTypeCount / 13 + 1;
                                }

                                switch (csys)
                                {
                                    // Each system case replaces that system's list and pulls its
                                    // own continuation lines. The outer loop's next ReadLine
                                    // therefore lands on the first line after the list.
                                    case 'G':
                                        header.gps_obstypelist = new List<string>();
                                        for (j = 0; j < obsTypeLineCount; j++)
                                        {
                                            // Code k of a line sits at column 6 + 4k, four
                                            // characters wide: k = 0 at 6-9, k = 12 at 54-57. Each
                                            // code is trimmed before it is stored.
                                            for (k = 0; k < 13; k++)
                                            {
                                                // Trace for 20 codes. Pass j = 0 adds codes 0-12 and
                                                // leaves k = 13, so 13 < 20 reads the next line.
                                                // Pass j = 1 adds codes 13-19 and stops when 7 + 13
                                                // reaches 20, leaving k = 7.
                                                if (k + j * 13 >= obsTypeCount)
                                                    break;
                                                header.gps_obstypelist.Add(strLine.Substring(6 + 4 * k, 4).Trim());
                                            }
                                            // Reads a continuation line only while codes remain.
                                            // On the last pass this is false, even at an exact
                                            // multiple of 13, so the line after the list stays for
                                            // the outer loop.
                                            if (k + j * 13 < obsTypeCount)
                                            {
                                                strLine = file.ReadLine();
                                            }
                                        }
                                        break;
                                    // QZSS codes are read the same way into their own list; this
                                    // list drives the 'J' satellite lines below.
                                    case 'J':
                                        header.qzss_obstypelist = new List<string>();
                                        for (j = 0; j < obsTypeLineCount; j++)
                                        {
                                            for (k = 0; k < 13; k++)
                                            {
                                                if (k + j * 13 >= obsTypeCount)
                                                    break;
                                                header.qzss_obstypelist.Add(strLine.Substring(6 + 4 * k, 4).Trim());
                                            }
                                            if (k + j * 13 < obsTypeCount)
                                            {
                                                strLine = file.ReadLine();
                                            }
                                        }
                                        break;
                                    // GLONASS, Galileo, SBAS and BDS codes follow the same
                                    // pattern. A line whose first column is none of the six
                                    // handled letters stores nothing.
                                    case 'R':
                                        header.glo_obstypelist = new List<string>();
                                        for (j = 0; j < obsTypeLineCount; j++)
                                        {
                                            for (k = 0; k < 13; k++)
                                            {
                                                if (k + j * 13 >= obsTypeCount)
                                                    break;
                                                header.glo_obstypelist.Add(strLine.Substring(6 + 4 * k, 4).Trim());
                                            }
                                            if (k + j * 13 < obsTypeCount)
                                            {
                                                strLine = file.ReadLine();
                                            }
                                        }
                                        break;
                                    case 'E':
                                        header.gal_obstypelist = new List<string>();
                                        for (j = 0; j < obsTypeLineCount; j++)
                                        {
                                            for (k = 0; k < 13; k++)
                                            {
                                                if (k + j * 13 >= obsTypeCount)
                                                    break;
                                                header.gal_obstypelist.Add(strLine.Substring(6 + 4 * k, 4).Trim());
                                            }
                                            if (k + j * 13 < obsTypeCount)
                                            {
                                                strLine = file.ReadLine();
                                            }
                                        }
                                        break;
                                    case 'S':
                                        header.sbas_obstypelist = new List<string>();
                                        for (j = 0; j < obsTypeLineCount; j++)
                                        {
                                            for (k = 0; k < 13; k++)
                                            {
                                                if (k + j * 13 >= obsTypeCount)
                                                    break;
                                                header.sbas_obstypelist.Add(strLine.Substring(6 + 4 * k, 4).Trim());
                                            }
                                            if (k + j * 13 < obsTypeCount)
                                            {
                                                strLine = file.ReadLine();
                                            }
                                        }
                                        break;
                                    // The BDS list decides which of the version-dependent code
                                    // groups below can be found.
                                    case 'C':
                                        header.cmp_obstypelist = new List<string>();
                                        for (j = 0; j < obsTypeLineCount; j++)
                                        {
                                            for (k = 0; k < 13; k++)
                                            {
                                                if (k + j * 13 >= obsTypeCount)
                                                    break;
                                                header.cmp_obstypelist.Add(strLine.Substring(6 + 4 * k, 4).Trim());
                                            }
                                            if (k + j * 13 < obsTypeCount)
                                            {

                                                strLine = file.ReadLine();
                                            }
                                        }
                                        break;
                                }
                                break;

                            case "INTERVAL":
                                // Sampling interval from columns 0-9; a blank field leaves the
                                // earlier value.
                                if (strLine.Substring(0, 10).Trim().Length > 0)
                                {
                                    header.dataInterval = Convert.ToDouble(strLine.Substring(0, 10).Trim());
                                }
                                break;

                            case "TIME OF FIRST OBS":
                                // The first 43 columns hold the six date and time fields. If
                                // StrToGPStime rejects them, timeOfFirstObs keeps its earlier
                                // value. The same t is reused later by the epoch parser.
                                if (StrToGPStime(strLine.Substring(0, 43).Trim(), ref t))
                                {
                                    header.timeOfFirstObs = t.datetime;
                                }
                                // The time system tag in columns 48-50 is stored trimmed. It later
                                // decides whether epoch times are shifted by 14.0 or by the leap
                                // seconds.
                                header.timetype = strLine.Substring(48, 3).Trim();
                                break;

                            case "TIME OF LAST OBS":
                                // Same field layout as the first-observation line. A failed parse
                                // keeps the earlier timeOfLastObs.
                                if (StrToGPStime(strLine.Substring(0, 43).Trim(), ref t))
                                {
                                    header.timeOfLastObs = t.datetime;
                                }
                                break;

                            case "SYS / PHASE SHIFT":
                                // Each line tagged with a known system starts a new PhaseShift
                                // entry in that system's static table. curPhShfts remembers which
                                // table it was, so a following continuation line can extend the
                                // same entry.
                                PhaseShift pht = new PhaseShift();
                                i = 0;
                                // G, R, C, E and J select the GPS, GLONASS, BDS, Galileo and QZSS
                                // tables. The entry is added before its fields are parsed, so a
                                // line that fails part-way still leaves an entry behind.
                                if (strLine[0] == 'G')
                                {
                                    curPhShfts = GPSPhShfts;
                                    curPhShfts.phshfts.Add(pht);
                                }
                                else if (strLine[0] == 'R')
                                {
                                    curPhShfts = GLOPhShfts;
                                    curPhShfts.phshfts.Add(pht);
                                }
                                else if (strLine[0] == 'C')
                                {
                                    curPhShfts = BDSPhShfts;
                                    curPhShfts.phshfts.Add(pht);
                                }
                                else if (strLine[0] == 'E')
                                {
                                    curPhShfts = GALPhShfts;
                                    curPhShfts.phshfts.Add(pht);
                                }
                                else if (strLine[0] == 'J')
                                {
                                    curPhShfts = QZSPhShfts;
                                    curPhShfts.phshfts.Add(pht);
                                }
                                else
                                {
                                    // Any other first character marks a continuation line. With no
                                    // entry yet there is nothing to extend and the line is
                                    // ignored. Otherwise PRNs are added to the last entry, but
                                    // only when columns 0-17 are blank and columns 19-21 hold a
                                    // full three-character satellite code.
                                    if (curPhShfts.phshfts.Count == 0)
                                        break;
                                    // The last entry of the table selected by the previous
                                    // system-tagged line receives the extra PRNs.
                                    pht = curPhShfts.phshfts[curPhShfts.phshfts.Count - 1];
                                    i = 18;
                                    if (strLine.Substring(0, 18).Trim().Length == 0)
                                    {
                                        if (strLine.Substring(i + 1, 3).Trim().Length == 3)
                                        {
                                            // Reads up to 10 more codes, one every 4 columns from
                                            // column 19 (19, 23, 27 and so on). The first short or
                                            // blank slot stops the loop. From "G05" the digits
                                            // "05" give PRN 5.
                                            for (int id = 0; id < 10; id++)
                                            {

                                                strline = strLine.Substring(i + 1, 3).Trim();
                                                if (strline.Length < 3)
                                                    break;
                                                // Only the two digits after the system letter are
                                                // kept. The table is already per-system, so the
                                                // letter adds nothing.
                                                pht.prns.Add(Convert.ToInt32(strline.Substring(1, 2)));
                                                i += 4;
                                            }
                                        }
                                    }
                                    break;
                                }
                                // Layout after the system letter: code at columns 2-4, shift value
                                // at 6-13, satellite count at 16-17, and satellite codes from
                                // column 19 in steps of 4. A code shorter than three characters
                                // ends the case, leaving the new entry without an obstype.
                                i += 2;
                                strline = strLine.Substring(i, 3).Trim();
                                if (strline.Length < 3)
                                    break;
                                pht.obstype = strline;
                                i += 4;
                                // The shift value occupies 8 columns starting at column 6.
                                strline = strLine.Substring(i, 8).Trim();
                                pht.dphi = strline.Length > 0 ? Convert.ToDouble(strline) : 0.0;
                                i += 10;
                                strline = strLine.Substring(i, 2).Trim();
                                // A blank count reads as 0, so no PRNs are taken from this line.
                                // If the count is 0, the entry's PRN list stays as PhaseShift
                                // created it.
                                int satCount = strline.Length > 0 ? Convert.ToInt32(strline) : 0;
                                i += 2;
                                // At most 10 PRNs are read from one line whatever the count says;
                                // the rest arrive on continuation lines handled above. The first
                                // blank slot also stops the loop.
                                for (int id = 0; id < satCount && id < 10; id++)
                                {
                                    strline = strLine.Substring(i + 1, 3).Trim();
                                    if (strline.Length < 3)
                                        break;
                                    pht.prns.Add(Convert.ToInt32(strline.Substring(1, 2)));
                                    i += 4;
                                }
                                break;

                            case "GLONASS SLOT / FRQ #":
                                // Columns 0-2 hold the total slot count on the first line.
                                // Continuation lines leave them blank, so Math.Max keeps the first
                                // line's number.
                                if (strLine.Substring(0, 3).Trim().Length > 0)
                                {
                                    glonassSlotMax = Math.Max(glonassSlotMax, Convert.ToInt32(strLine.Substring(0, 3).Trim()));
                                }

                                // Up to 8 slot/frequency pairs per line, each 7 columns wide from
                                // column 3. The running counter stops once the total is reached,
                                // so with 10 slots the first line yields 8 pairs and the second
                                // yields 2 (the counter hits 11 and breaks).
                                for (int w = 0; w < 8; w++)
                                {
                                    _glonassSlotCount++;
                                    if (_glonassSlotCount > glonassSlotMax)
                                    {
                                        break;
                                    }
                                    // For pair w the PRN digits are at columns 3 + 7w + 2 and the
                                    // next, i.e. 5-6 for w = 0 and 12-13 for w = 1.
                                    strline = strLine.Substring(3 + w * 7 + 2, 2).Trim();

                                    // A blank PRN inside the counted range makes Convert.ToInt32
                                    // throw and fails the load. A slot beyond the line's end does
                                    // the same through Substring.
                                    prn = Convert.ToInt32(strline);
                                    // The frequency number is the three columns after the PRN: 7-9
                                    // for w = 0, 14-16 for w = 1. A negative value such as -4
                                    // parses as is.
                                    int gloFreq = Convert.ToInt32(strLine.Substring(3 + w * 7 + 4, 3).Trim());

                                    // Stores the frequency number under the PRN. A PRN listed
                                    // twice keeps the later value.
                                    header.prn_glo_freqNumList[prn] = gloFreq;
                                }
                                break;

                            case "LEAP SECONDS":
                                // Columns 0-5. double.TryParse sets leapSeconds to 0 when they do
                                // not parse, so an unreadable value overwrites any earlier one
                                // with 0.
                                double.TryParse(strLine.Substring(0, 6), out header.leapSeconds);
                                break;

                            // These labels are recognised, but nothing is taken from them.
                            case "# OF SATELLITES":
                                break;
                            case "PRN / # OF OBS":
                                break;
                        }

                        // Same label extraction as before the loop.
                        strLine = file.ReadLine();
                        if (strLine.Length > 60)
                        {
                            byte[] bb = Encoding.Default.GetBytes(strLine);
                            if (bb != null)
                            {
                                rtnStr = Encoding.Default.GetString(bb, 60, bb.Length - 60).Trim();
                            }
                        }
                        else
                        {
                            rtnStr = "";
                        }
                    }

                    // Clears the caller's list so it holds only this file's epochs.
                    listObserv.Clear();
                    // The per-system lists are reused for every epoch and cleared at its start.
                    // Each epoch's data leaves through ToArray copies.
                    List<GpsObsev> gpsobslist = new List<GpsObsev>();
                    List<QzsObsev> qzsobslist = new List<QzsObsev>();
                    List<GlonassObsev> gloobslist = new List<GlonassObsev>();
                    List<CmpObsev> cmpobslist = new List<CmpObsev>();
                    List<GalileoObsev> galobslist = new List<GalileoObsev>();
                    #region 检查并读取Rinex观测文件
                    // These locals play the roles the instance fields play for Decode_OneEpochObs.
                    // stopmodel is the open segment and curidx is the listObserv count when it
                    // began. The marker fields hold the last site block read, and premode and
                    // prepremode the flags of the last two '>' lines.
                    GPStime stopStartTime = new GPStime();
                    GPStime moveStartTime = new GPStime();
                    OneKinematic stopmodel = null;
                    // Site values start empty or 0. A segment opened before any site block was
                    // read therefore carries these defaults.
                    string markername = "";
                    string markernumber = "";
                    double deltaH = 0;
                    double deltaE = 0;
                    double deltaN = 0;
                    double apx = 0;
                    double apy = 0;
                    double apz = 0;
                    // Local flags, shadowing the instance fields of the same names. This load does
                    // not touch the state of the per-epoch path.
                    int premode = -1;
                    int prepremode = -1;
                    // Starts at 0 so the first segment, if it is closed before any site block,
                    // counts from the first epoch.
                    int curidx = 0;
                    bool movestart = false;
                    bool building = true;
                    // Scans for epoch lines. Each branch consumes the lines that belong to its
                    // epoch or event. Anything left unconsumed is dropped by the tests below
                    // because it does not start with '>': blank lines, short lines, and the lines
                    // after an unhandled flag.
                    while (!file.EndOfStream)
                    {
                        strLine = file.ReadLine();
                        // A null line can only come at end of stream, which the loop test already
                        // excludes.
                        if (strLine == "") continue;
                        // An epoch line needs at least 30 characters. The flag and count read
                        // below reach column 34, so a line of 30 to 34 characters throws there and
                        // ends the load with false.
                        if (strLine.Length < 30) continue;//  如果该行不符合Epoch行的标准
                        if (strLine[0] != '>')
                            continue;
                        // A fresh EpochObserv is made for every '>' line, but it is added to
                        // listObserv only for flags 0 and 1.
                        EpochObserv epoObs = new EpochObserv();
                        gpsobslist.Clear();
                        gloobslist.Clear();
                        cmpobslist.Clear();
                        galobslist.Clear();
                        qzsobslist.Clear();
                        // The flag is column 31. A non-numeric flag makes int.Parse throw, and the
                        // whole load returns false.
                        int mode = int.Parse(strLine.Substring(31, 1).Trim());//  1表示该截之前出现了掉电，2表示天线移动，3表示有site 信息，4表示跟随mode 3 中的site信息，暂时与3保持一致都需要分支进行读取信息.对应重点站RTK数据集。
                        // Columns 32-34 give the number of lines that follow, whether those are
                        // satellite lines or event lines.
                        obs_num = int.Parse(strLine.Substring(32, 3).Trim());
                        // Flag 4 follows a flag-3 or flag-2 block. Its obs_num lines are always
                        // consumed, but site fields are taken from them only when the previous
                        // flag was 3; after any other flag they are read and dropped.
                        if (mode == 4)
                        {
                            for (i = 0; i < obs_num; i++)
                            {
                                strline = file.ReadLine();
                                if (premode == 3)
                                {
                                    if (strline.IndexOf("MARKER NAME") != -1)
                                    {
                                        // Marker name from the first 60 columns, trimmed, so the
                                        // label itself is left out.
                                        markername = strline.Substring(0, 60).Trim();
                                    }
                                    else if (strline.IndexOf("MARKER NUMBER") != -1)
                                    {
                                        // Marker number from columns 0-19.
                                        markernumber = strline.Substring(0, 20).Trim();
                                    }
                                    else if (strline.IndexOf("APPROX POSITION XYZ") != -1)
                                    {
                                        // Splitting on spaces puts the three numbers ahead of the
                                        // label words. If a coordinate is blank, a label word
                                        // shifts into its slot and TryParse sets that value to 0.
                                        string[] info = strline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                        double.TryParse(info[0], out apx);
                                        double.TryParse(info[1], out apy);
                                        double.TryParse(info[2], out apz);
                                    }
                                    else if (strline.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                                    {
                                        string[] info = strline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                        double.TryParse(info[0], out deltaH);
                                        double.TryParse(info[1], out deltaE);
                                        double.TryParse(info[2], out deltaN);
                                    }
                                }
                            }
                            // After a flag-2 event, a segment still open with a set start is added
                            // here as it stands, with its nEpoch not recomputed.
                            if (premode == 2 && stopmodel != null)
                            {
                                // Only a segment whose start differs from a fresh GPStime is kept.
                                // The same test guards every place a segment is added.
                                if (!stopmodel.starttime.Equals(new GPStime()))
                                {
                                    listinfo.Add(stopmodel);
                                    stopmodel = null;
                                }
                            }
                        }
                        //  这两条分支都是天线停留或移动点
                        else if (mode == 3)
                        {
                            // Flag 3 starts a site block. Clearing movestart means later normal
                            // epochs no longer mark the header as moving.
                            movestart = false;
                            // The close step runs only while observationType is still 0 and no
                            // flag-2 event came since the last flag 3.
                            if ((header.observationType == 0) && building)
                            {
                                if (stopmodel != null)
                                {
                                    if (!stopmodel.starttime.Equals(new GPStime()))
                                    {
                                        // The open segment is finished with the epochs added since
                                        // it began. Opened at count 5 and closed at count 9, it
                                        // gets nEpoch 4, and curidx moves to 9.
                                        stopmodel.nEpoch = listObserv.Count - curidx;
                                        listinfo.Add(stopmodel);
                                        // Moving curidx here means the next segment counts only
                                        // epochs after this event.
                                        curidx = listObserv.Count;
                                        stopmodel = null;
                                    }
                                }
                                else if (stopmodel == null && listObserv.Count > 0)
                                {
                                    // With no open segment but epochs already read, the epochs
                                    // before this first flag-3 block become a segment of their
                                    // own, spanning listObserv[0] to the last epoch so far.
                                    stopmodel = new OneKinematic();
                                    stopmodel.starttime = listObserv[0].EpochTime;
                                    stopmodel.endtime = listObserv[listObserv.Count - 1].EpochTime;
                                    // That opening segment is described by the header's own
                                    // marker, antenna offsets and approximate position, since no
                                    // site block has been read yet.
                                    stopmodel.markername = header.markerName;
                                    stopmodel.markerNumber = header.markerNumber;
                                    stopmodel.nEpoch = listObserv.Count;
                                    stopmodel.deltaH = header.deltaH;
                                    stopmodel.deltaE = header.deltaE;

                                    stopmodel.deltaN = header.deltaN;
                                    stopmodel.X = header.approxPosX;
                                    stopmodel.Y = header.approxPosY;
                                    stopmodel.Z = header.approxPosZ;
                                    // Added at once: its full span is already known, so it is
                                    // never left open.
                                    listinfo.Add(stopmodel);
                                    // Marks where the next segment's epoch count starts.
                                    curidx = listObserv.Count;
                                    stopmodel = null;
                                }
                            }
                            // Re-armed after the check, so the next flag 3 can close the segment
                            // this block is about to open.
                            building = true;
                            // The site lines are always read into the locals. The segment that
                            // uses them is opened by the next normal epoch, through the premode
                            // test below.
                            for (i = 0; i < obs_num; i++)
                            {
                                strline = file.ReadLine();
                                if (strline.IndexOf("MARKER NAME") != -1)
                                {
                                    markername = strline.Substring(0, 60).Trim();
                                }
                                else if (strline.IndexOf("MARKER NUMBER") != -1)
                                {
                                    markernumber = strline.Substring(0, 20).Trim();
                                }
                                else if (strline.IndexOf("APPROX POSITION XYZ") != -1)
                                {
                                    string[] info = strline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    double.TryParse(info[0], out apx);
                                    double.TryParse(info[1], out apy);
                                    double.TryParse(info[2], out apz);
                                }
                                else if (strline.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                                {
                                    string[] info = strline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    double.TryParse(info[0], out deltaH);
                                    double.TryParse(info[1], out deltaE);
                                    double.TryParse(info[2], out deltaN);
                                }
                            }
                        }
                        else if (mode == 2)
                        {
                            // Flag 2 marks movement. The next normal epoch will set
                            // observationType to 1, and building stays false until the next flag
                            // 3.
                            movestart = true;
                            building = false;
                            // The obs_num lines of a flag-2 block are consumed and ignored.
                            for (i = 0; i < obs_num; i++)
                            {
                                strline = file.ReadLine();
                            }
                            // Closes the open segment with its epoch count. curidx is left alone,
                            // because the next segment resets it when it opens.
                            if (stopmodel != null)
                            {
                                if (!stopmodel.starttime.Equals(new GPStime()))
                                {
                                    stopmodel.nEpoch = listObserv.Count - curidx;
                                    listinfo.Add(stopmodel);
                                    stopmodel = null;
                                }
                            }
                        }
                        //  这两分支是正常的历元行
                        else if (mode == 0 || mode == 1)
                        {
                            // Once set, observationType is never reset here. Later flag-3 events
                            // then skip the close step above, and segments are closed only by flag
                            // 2 or at the end of the file.
                            if (movestart)
                            {
                                header.observationType = 1;
                            }
                            // Columns 1-28 hold the epoch date and time. An unreadable time skips
                            // the line without updating premode, and its satellite lines are then
                            // dropped as non-'>' lines.
                            if (!StrToGPStime(strLine.Substring(1, 28).Trim(), ref t))
                                continue;
                            epoObs.EpochTime = t.Clone();
                            // A BDT tag, or no tag with a 'C' anywhere in the default system
                            // field, takes the first branch. A GLO tag, or no tag with 'R' first
                            // in that field, takes the second. Only EpochTime is shifted; the
                            // per-system time stamps set after the satellite lines use the
                            // unshifted t.
                            if (header.timetype.IndexOf("BDT") >= 0 || (header.timetype.Length == 0 && header.defaultSatelliteSystem.IndexOf('C') >= 0))
                            {
                                // The BDT case moves the epoch by a fixed 14.0 through GPStime's +
                                // operator. A parsed time T is stored as T + 14.0.
                                epoObs.EpochTime = epoObs.EpochTime + 14.0;
                            }
                            else if (header.timetype.IndexOf("GLO") >= 0 || (header.timetype.Length == 0 && header.defaultSatelliteSystem.IndexOf('R') == 0))
                            {
                                // The GLONASS case moves the epoch by the header's leap seconds.
                                // If LEAP SECONDS was absent or unreadable, the shift is whatever
                                // leapSeconds already held.
                                epoObs.EpochTime = epoObs.EpochTime + header.leapSeconds;
                            }
                            // The open segment's end follows every normal epoch, so when the
                            // segment closes it ends at the last epoch before the closing event.
                            if (stopmodel != null)
                            {
                                stopmodel.endtime = epoObs.EpochTime.Clone();
                            }
                            // Looking through a flag 4 to the flag before it lets a 2-then-4 or
                            // 3-then-4 pair act like a plain 2 or 3.
                            if ((premode == 2) || (premode == 4 && prepremode == 2))
                            {
                                // First normal epoch after a movement event.
                                moveStartTime = epoObs.EpochTime.Clone();
                            }
                            else if ((premode == 3) || (premode == 4 && prepremode == 3))
                            {
                                // First normal epoch after a site block opens a segment that, for
                                // now, starts and ends at this epoch.
                                stopStartTime = epoObs.EpochTime.Clone();
                                // The count before this epoch is added, which equals the index
                                // this epoch will take in listObserv.
                                curidx = listObserv.Count;
                                // The segment takes the site values read from the preceding flag-3
                                // or flag-4 lines.
                                stopmodel = new OneKinematic();
                                stopmodel.starttime = stopStartTime.Clone();
                                stopmodel.endtime = stopStartTime.Clone();
                                stopmodel.markername = markername;
                                stopmodel.markerNumber = markernumber;
                                stopmodel.deltaH = deltaH;
                                stopmodel.deltaE = deltaE;
                                stopmodel.deltaN = deltaN;
                                stopmodel.X = apx;
                                stopmodel.Y = apy;
                                stopmodel.Z = apz;
                            }
                            
                            // ids and data are reassigned for every satellite line.
                            // eachprn_phaseshift holds only the last looked-up shift.
                            int[] ids = null;
                            double[] data;
                            double eachprn_phaseshift = 0;
                            // Reads exactly obs_num satellite lines. A blank line still counts
                            // toward obs_num, so the next '>' line is not reached early.
                            for (j = 0; j < obs_num; j++)
                            {
                                strLine = file.ReadLine();
                                // An empty line is consumed but produces no entry.
                                if (strLine.Length < 1)
                                    continue;
                                // The first column selects the system and with it the header type
                                // list, shift table and field mapping used for the line.
                                char sys = strLine[0];
                                switch (sys)
                                {
                                    // SBAS lines are consumed but not stored.
                                    case 'S':
                                        {
                                            continue;
                                        }
                                    case 'G':
                                        {
                                            // GPS entries take their values from the GPS type
                                            // list, which gives both how many values the line
                                            // holds and what each one means.
                                            GpsObsev obs = new GpsObsev();
                                            // Sized from the GPS type list, so values beyond the
                                            // listed types are never read.
                                            data = new double[header.gps_obstypelist.Count];
                                            // PRN from columns 1-2. A blank-padded number such as
                                            // " 5" still parses, while non-numeric text throws and
                                            // fails the load.
                                            obs.Prn = short.Parse(strLine.Substring(1, 2));
                                            // Each value sits in a 16-column slot starting at
                                            // column 3. Only the first 14 columns of the slot are
                                            // read; the two after them are skipped.
                                            for (k = 0; k < header.gps_obstypelist.Count; k++)
                                            {
                                                strline = "0";
                                                data[k] = 0;
                                                // Slot k needs the line to reach column 3 + 16k +
                                                // 14, which is 49 for k = 2. On a shorter line the
                                                // value is absent and reads as 0.
                                                if (strLine.Length >= k * 16 + 3 + 14)
                                                {
                                                    strline = strLine.Substring(3 + 16 * k, 14);
                                                }
                                                // Removing spaces, tabs and line-break characters
                                                // leaves the bare number.
                                                strline = strline.Replace(" ", "");
                                                strline = strline.Replace("\r", "");
                                                strline = strline.Replace("\n", "");
                                                strline = strline.Replace("\t", "");
                                                // A blank slot becomes "0", and a TryParse failure
                                                // also leaves 0. From here on, 0 stands for a
                                                // missing value.
                                                if (strline == "")
                                                {
                                                    strline = "0";
                                                }

                                                double.TryParse(strline, out data[k]);

                                                // Only present values are corrected. The lookup runs
                                                // for every type in the list, codes, Doppler and
                                                // signal strength included, not just phases.
                                                if (data[k] != 0)
                                                {
                                                    // Subtracts whatever the static GPS table gives for
                                                    // this PRN and this exact type code.
                                                    eachprn_phaseshift = GPSPhShfts.GetPhaseShift(obs.Prn, header.gps_obstypelist[k]);
                                                    data[k] -= eachprn_phaseshift;
                                                }
                                            }

                                            //  虽然这些语句长，但一次基本就搞定了PRN号菜能确定，写的搓，读的泪流满面
                                            ids = GetObsIndexes("C1", header.gps_obstypelist);
                                            // Takes the first code containing "C1", in header
                                            // order, whose value is non-zero. With C1C blank and
                                            // C1W present, C1W is used. Every GetObsIndexes search
                                            // below follows this rule for its own pattern. A field
                                            // with no usable match keeps the value GpsObsev was
                                            // created with.
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.C1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // GPS codes on band 2 go to P2 and codes on band 5 go
                                            // to P5.
                                            ids = GetObsIndexes("C2", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("C5", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // Carrier phase for bands 1, 2 and 5, each from its
                                            // first non-zero code.
                                            ids = GetObsIndexes("L1", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L2", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L5", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // Signal strength for bands 1, 2 and 5 under the same
                                            // rule.
                                            ids = GetObsIndexes("S1", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S2", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S5", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // Doppler for bands 1, 2 and 5 under the same rule.
                                            ids = GetObsIndexes("D1", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D2", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D5", header.gps_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // Added even when no field was filled, so every G line
                                            // read becomes an entry.
                                            gpsobslist.Add(obs);
                                            break;
                                        }
                                    case 'J':
                                        {
                                            // QZSS lines are parsed exactly like GPS lines, but
                                            // with the QZSS type list and the static QZSS shift
                                            // table.
                                            QzsObsev obs = new QzsObsev();
                                            data = new double[header.qzss_obstypelist.Count];
                                            obs.Prn = short.Parse(strLine.Substring(1, 2));
                                            // A 'J' line needs the header's QZSS type list.
                                            for (k = 0; k < header.qzss_obstypelist.Count; k++)
                                            {
                                                strline = "0";
                                                data[k] = 0;
                                                if (strLine.Length >= k * 16 + 3 + 14)
                                                {
                                                    strline = strLine.Substring(3 + 16 * k, 14);
                                                }
                                                strline = strline.Replace(" ", "");
                                                strline = strline.Replace("\r", "");
                                                strline = strline.Replace("\n", "");
                                                strline = strline.Replace("\t", "");
                                                if (strline == "")
                                                {
                                                    strline = "0";
                                                }

                                                double.TryParse(strline, out data[k]);

                                                if (data[k] != 0)
                                                {
                                                    // Shifts come from the QZSS table, filled from
                                                    // J-tagged SYS / PHASE SHIFT lines.
                                                    eachprn_phaseshift = QZSPhShfts.GetPhaseShift(obs.Prn, header.qzss_obstypelist[k]);
                                                    data[k] -= eachprn_phaseshift;
                                                }
                                            }

                                            //  虽然这些语句长，但一次基本就搞定了PRN号菜能确定，写的搓，读的泪流满面
                                            ids = GetObsIndexes("C1", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.C1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("C2", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("C5", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L1", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L2", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L5", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S1", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S2", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S5", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D1", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D2", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D5", header.qzss_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // Collected separately and stored under epoObs.Qzs.
                                            qzsobslist.Add(obs);
                                            break;
                                        }
                                    case 'R':
                                        {
                                            // GLONASS values use the same slot layout and
                                            // missing-value rule, corrected with the static
                                            // GLONASS table.
                                            GlonassObsev obs = new GlonassObsev();
                                            data = new double[header.glo_obstypelist.Count];
                                            obs.Prn = short.Parse(strLine.Substring(1, 2));
                                            for (k = 0; k < header.glo_obstypelist.Count; k++)
                                            {
                                                strline = "0";
                                                data[k] = 0;
                                                if (strLine.Length >= k * 16 + 3 + 14)
                                                {
                                                    strline = strLine.Substring(3 + 16 * k, 14);
                                                }
                                                strline = strline.Replace(" ", "");
                                                strline = strline.Replace("\r", "");
                                                strline = strline.Replace("\n", "");
                                                strline = strline.Replace("\t", "");
                                                if (strline == "")
                                                {
                                                    strline = "0";
                                                }

                                                double.TryParse(strline, out data[k]);
                                                if (data[k] != 0)
                                                {
                                                    // The correction is keyed by the two-digit PRN and
                                                    // the full three-character code, such as L1C.
                                                    eachprn_phaseshift = GLOPhShfts.GetPhaseShift(obs.Prn, header.glo_obstypelist[k]);
                                                    data[k] -= eachprn_phaseshift;
                                                }
                                            }
                                            // C1C and C1P are taken as found, even when 0.
                                            // GetObsIdx returns the first code containing the
                                            // pattern without looking at its value.
                                            if ((k = GetObsIdx("C1C", header.glo_obstypelist)) >= 0)
                                                obs.C1 = data[k];
                                            if ((k = GetObsIdx("C1P", header.glo_obstypelist)) >= 0)
                                                obs.P1 = data[k];

                                            //  下面的优先级是不完全按照rinex2格式的优先级来的，考虑到uboloxN8数据中，L1 C1C数据比L1 P C1P多
                                            ids = GetObsIndexes("C2", header.glo_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // L1C fills L1 and L1P fills L1P, each taken as found
                                            // without a zero test.
                                            if ((k = GetObsIdx("L1C", header.glo_obstypelist)) >= 0)
                                                obs.L1 = data[k];
                                            if ((k = GetObsIdx("L1P", header.glo_obstypelist)) >= 0)
                                                obs.L1P = data[k];

                                            // Band-2 phase, and after it band-1 and band-2
                                            // strength and Doppler, use the first-non-zero rule.
                                            ids = GetObsIndexes("L2", header.glo_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S1", header.glo_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D1", header.glo_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D1 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S2", header.glo_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D2", header.glo_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D2 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // Added whatever fields were found; stored under
                                            // epoObs.Glo.
                                            gloobslist.Add(obs);
                                            break;
                                        }
                                    case 'E':
                                        {
                                            // Galileo values go into arrays indexed by band slot:
                                            // 0 for band 1, 1 for band 5, 2 for band 7, 3 for band
                                            // 8 and 4 for band 6. Each slot has one code entry.
                                            GalileoObsev obs = new GalileoObsev();
                                            data = new double[header.gal_obstypelist.Count];
                                            // The Galileo type stores its PRN in a lower-case
                                            // field.
                                            obs.prn = short.Parse(strLine.Substring(1, 2));
                                            for (k = 0; k < header.gal_obstypelist.Count; k++)
                                            {
                                                strline = "0";
                                                data[k] = 0;
                                                if (strLine.Length >= k * 16 + 3 + 14)
                                                {
                                                    strline = strLine.Substring(3 + 16 * k, 14);
                                                }
                                                strline = strline.Replace(" ", "");
                                                strline = strline.Replace("\r", "");
                                                strline = strline.Replace("\n", "");
                                                strline = strline.Replace("\t", "");

                                                if (strline == "")
                                                {
                                                    strline = "0";
                                                }

                                                double.TryParse(strline, out data[k]);

                                                if (data[k] != 0)
                                                {
                                                    eachprn_phaseshift = GALPhShfts.GetPhaseShift(obs.prn, header.gal_obstypelist[k]);
                                                    data[k] -= eachprn_phaseshift;
                                                }
                                            }

                                            // Code searches fill P[slot] and record the chosen
                                            // type through RTKLIB_TOOLS.GetObsCode. The phase
                                            // search below writes code[slot] again, so when both
                                            // are present the phase type's code is the one that
                                            // remains.
                                            ids = GetObsIndexes("C1", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P[0] = data[ids[ii]];
                                                        obs.code[0] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("C5", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P[1] = data[ids[ii]];
                                                        obs.code[1] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("C7", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P[2] = data[ids[ii]];
                                                        obs.code[2] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("C8", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P[3] = data[ids[ii]];
                                                        obs.code[3] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("C6", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P[4] = data[ids[ii]];
                                                        obs.code[4] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }

                                            // Phases fill L[slot] in the same band order and
                                            // overwrite code[slot] with the phase type's code.
                                            ids = GetObsIndexes("L1", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L[0] = data[ids[ii]];
                                                        obs.code[0] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L5", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L[1] = data[ids[ii]];
                                                        obs.code[1] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L7", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L[2] = data[ids[ii]];
                                                        obs.code[2] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L8", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L[3] = data[ids[ii]];
                                                        obs.code[3] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L6", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L[4] = data[ids[ii]];
                                                        obs.code[4] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                        break;
                                                    }
                                                }
                                            }

                                            // Signal strengths are narrowed to float for the S
                                            // array, slot order unchanged.
                                            ids = GetObsIndexes("S1", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S[0] = (float)data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S5", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S[1] = (float)data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S7", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S[2] = (float)data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S8", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S[3] = (float)data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("S6", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S[4] = (float)data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }

                                            // Doppler values fill D[slot] and leave code[] alone.
                                            ids = GetObsIndexes("D1", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D[0] = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D5", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D[1] = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D7", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D[2] = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D8", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D[3] = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D6", header.gal_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D[4] = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // Stored under epoObs.Gal.
                                            galobslist.Add(obs);
                                            break;
                                        }

                                    case 'C':
                                        {
                                            // BDS values are parsed as for the other systems and
                                            // corrected with the static BDS table. Which codes
                                            // feed which fields then depends on
                                            // rinexVersionNumber.
                                            CmpObsev obs = new CmpObsev();
                                            data = new double[header.cmp_obstypelist.Count];
                                            // PRN from columns 1-2, as for the other systems.
                                            obs.Prn = short.Parse(strLine.Substring(1, 2));
                                            for (k = 0; k < header.cmp_obstypelist.Count; k++)
                                            {
                                                strline = "0";
                                                data[k] = 0;
                                                if (strLine.Length >= k * 16 + 3 + 14)
                                                {
                                                    strline = strLine.Substring(3 + 16 * k, 14);
                                                }
                                                strline = strline.Replace(" ", "");
                                                strline = strline.Replace("\r", "");
                                                strline = strline.Replace("\n", "");
                                                strline = strline.Replace("\t", "");
                                                if (strline == "")
                                                {
                                                    strline = "0";
                                                }

                                                double.TryParse(strline, out data[k]);
                                                if (data[k] != 0)
                                                {
                                                    // BDS shifts come from C-tagged SYS / PHASE SHIFT
                                                    // lines.
                                                    eachprn_phaseshift = BDSPhShfts.GetPhaseShift(obs.Prn, header.cmp_obstypelist[k]);
                                                    data[k] -= eachprn_phaseshift;
                                                }
                                            }
                                            // Below 7, meaning every version except 3.04 and 3.05
                                            // or one left unset, band-1 fields come from the first
                                            // listed code present, C1I through C2X. Because ||
                                            // stops at the first code found, k names that one
                                            // column. If its value is 0, C1 stays unset even when
                                            // a later code in the chain holds data.
                                            if (header.rinexVersionNumber < 7)
                                            {
                                                if ((k = GetObsIdx("C1I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C1Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C1X", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C2I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C2Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C2X", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.C1 = data[k];
                                                    }
                                                }
                                            }
                                            // Phase, strength and Doppler use the same chain with
                                            // L, S and D codes.
                                            if (header.rinexVersionNumber < 7)
                                            {
                                                if ((k = GetObsIdx("L1I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L1Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L1X", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L2I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L2Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L2X", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.L1 = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber < 7)
                                            {
                                                if ((k = GetObsIdx("S1I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S1Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S1X", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S2I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S2Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S2X", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.S1 = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber < 7)
                                            {
                                                if ((k = GetObsIdx("D1I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D1Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D1X", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D2I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D2Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D2X", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.D1 = data[k];
                                                    }
                                                }
                                            }
                                            // Band-7 I/Q/X codes fill P2, L2, S2 and D2 in every
                                            // version, under the same first-found rule with a zero
                                            // test.
                                            if ((k = GetObsIdx("C7I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C7Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C7X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (data[k] != 0)
                                                {
                                                    obs.P2 = data[k];
                                                }
                                            }
                                            if ((k = GetObsIdx("L7I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L7Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L7X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (data[k] != 0)
                                                {
                                                    obs.L2 = data[k];
                                                }
                                            }
                                            if ((k = GetObsIdx("S7I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S7Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S7X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (data[k] != 0)
                                                {
                                                    obs.S2 = data[k];
                                                }
                                            }
                                            if ((k = GetObsIdx("D7I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D7Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D7X", header.cmp_obstypelist)) >= 0)
                                            {
                                                if (data[k] != 0)
                                                {
                                                    obs.D2 = data[k];
                                                }
                                            }

                                            // Band-6 values go to P5, L5, S5 and D5, the first
                                            // non-zero code winning.
                                            ids = GetObsIndexes("C6", header.cmp_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.P5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("L6", header.cmp_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.L5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }

                                            ids = GetObsIndexes("S6", header.cmp_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.S5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            ids = GetObsIndexes("D6", header.cmp_obstypelist);
                                            if (ids != null && ids.Length > 0)
                                            {
                                                for (int ii = 0; ii < ids.Length; ii++)
                                                {
                                                    if (data[ids[ii]] != 0)
                                                    {
                                                        obs.D5 = data[ids[ii]];
                                                        break;
                                                    }
                                                }
                                            }
                                            // From 7 up, C1, L1, S1 and D1 are fed only by band-2
                                            // I/Q/X codes. Band-1 codes go to the _B1C fields
                                            // instead.
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                if ((k = GetObsIdx("C2I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C2Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C2X", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.C1 = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                if ((k = GetObsIdx("L2I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L2Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L2X", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.L1 = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                if ((k = GetObsIdx("S2I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S2Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S2X", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.S1 = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                if ((k = GetObsIdx("D2I", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D2Q", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D2X", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.D1 = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                // Any code containing "C1" qualifies, the first
                                                // non-zero one winning.
                                                ids = GetObsIndexes("C1", header.cmp_obstypelist);
                                                if (ids != null && ids.Length > 0)
                                                {
                                                    for (int ii = 0; ii < ids.Length; ii++)
                                                    {
                                                        if (data[ids[ii]] != 0)
                                                        {
                                                            obs.P1_B1C = data[ids[ii]];
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                ids = GetObsIndexes("L1", header.cmp_obstypelist);
                                                if (ids != null && ids.Length > 0)
                                                {
                                                    for (int ii = 0; ii < ids.Length; ii++)
                                                    {
                                                        if (data[ids[ii]] != 0)
                                                        {
                                                            obs.L1_B1C = data[ids[ii]];
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                ids = GetObsIndexes("S1", header.cmp_obstypelist);
                                                if (ids != null && ids.Length > 0)
                                                {
                                                    for (int ii = 0; ii < ids.Length; ii++)
                                                    {
                                                        if (data[ids[ii]] != 0)
                                                        {
                                                            obs.S1_B1C = data[ids[ii]];
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                ids = GetObsIndexes("D1", header.cmp_obstypelist);
                                                if (ids != null && ids.Length > 0)
                                                {
                                                    for (int ii = 0; ii < ids.Length; ii++)
                                                    {
                                                        if (data[ids[ii]] != 0)
                                                        {
                                                            obs.D1_B1C = data[ids[ii]];
                                                            break;
                                                        }

                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                // Band-5 values come from the first code containing
                                                // the pattern, kept only when non-zero, with no
                                                // fallback to a later code.
                                                k = GetObsIdx("C5", header.cmp_obstypelist);
                                                if (k >= 0 && data[k] != 0)
                                                {
                                                    obs.P2_B2a = data[k];
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                k = GetObsIdx("L5", header.cmp_obstypelist);
                                                if (k >= 0 && data[k] != 0)
                                                {
                                                    obs.L2_B2a = data[k];
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                k = GetObsIdx("S5", header.cmp_obstypelist);
                                                if (k >= 0 && data[k] != 0)
                                                {
                                                    obs.S2_B2a = data[k];
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                k = GetObsIdx("D5", header.cmp_obstypelist);
                                                if (k >= 0 && data[k] != 0)
                                                {
                                                    obs.D2_B2a = data[k];
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                // Band-7 D/P/Z codes feed the _B2b fields, separate
                                                // from the I/Q/X codes read into P2 and L2 above.
                                                if ((k = GetObsIdx("C7D", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C7P", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("C7Z", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.P2_B2b = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                if ((k = GetObsIdx("L7D", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L7P", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("L7Z", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.L2_B2b = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                if ((k = GetObsIdx("S7D", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S7P", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("S7Z", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.S2_B2b = data[k];
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                if ((k = GetObsIdx("D7D", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D7P", header.cmp_obstypelist)) >= 0 ||
                                                    (k = GetObsIdx("D7Z", header.cmp_obstypelist)) >= 0)
                                                {
                                                    if (data[k] != 0)
                                                    {
                                                        obs.D2_B2b = data[k];
                                                    }
                                                }
                                            }
                                            // Band-8 values feed the _B2 fields under the
                                            // first-non-zero rule.
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                ids = GetObsIndexes("C8", header.cmp_obstypelist);
                                                if (ids != null && ids.Length > 0)
                                                {
                                                    for (int ii = 0; ii < ids.Length; ii++)
                                                    {
                                                        if (data[ids[ii]] != 0)
                                                        {
                                                            obs.P2_B2 = data[ids[ii]];
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                ids = GetObsIndexes("L8", header.cmp_obstypelist);
                                                if (ids != null && ids.Length > 0)
                                                {
                                                    for (int ii = 0; ii < ids.Length; ii++)
                                                    {
                                                        if (data[ids[ii]] != 0)
                                                        {
                                                            obs.L2_B2 = data[ids[ii]];
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                ids = GetObsIndexes("S8", header.cmp_obstypelist);
                                                if (ids != null && ids.Length > 0)
                                                {
                                                    for (int ii = 0; ii < ids.Length; ii++)
                                                    {
                                                        if (data[ids[ii]] != 0)
                                                        {
                                                            obs.S2_B2 = data[ids[ii]];
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (header.rinexVersionNumber >= 7)
                                            {
                                                ids = GetObsIndexes("D8", header.cmp_obstypelist);
                                                if (ids != null && ids.Length > 0)
                                                {
                                                    for (int ii = 0; ii < ids.Length; ii++)
                                                    {
                                                        if (data[ids[ii]] != 0)
                                                        {
                                                            obs.D2_B2 = data[ids[ii]];
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // Stored under epoObs.Cmp.
                                            cmpobslist.Add(obs);
                                            break;
                                        }
                                    // Any other system letter is consumed without being stored.
                                    default:
                                        break;
                                }
                            }

                            // Per-system arrays are copied out with ToArray, so clearing the lists
                            // for the next epoch leaves this epoch's data intact. A system with no
                            // lines keeps whatever its container held on construction.
                            if (gpsobslist.Count > 0)
                            {
                                epoObs.Gps.GpsObsevN = gpsobslist.ToArray();
                                epoObs.Gps.obsnum = gpsobslist.Count;
                                // GPS, BDS, Galileo and QZSS carry the unshifted parse time t,
                                // while EpochTime may hold the shifted one.
                                epoObs.Gps.Gpstime = t.Clone();
                            }
                            if (gloobslist.Count > 0)
                            {
                                // GLONASS gets its array and count but no time stamp here.
                                epoObs.Glo.GlonassObsevN = gloobslist.ToArray();
                                epoObs.Glo.obsnum = gloobslist.Count;
                            }
                            if (cmpobslist.Count > 0)
                            {
                                epoObs.Cmp.CmpObsevN = cmpobslist.ToArray();
                                epoObs.Cmp.obsnum = cmpobslist.Count;
                                epoObs.Cmp.Gpstime = t.Clone();
                            }
                            if (galobslist.Count > 0)
                            {
                                epoObs.Gal.GalileoObsevN = galobslist.ToArray();
                                epoObs.Gal.obsnum = galobslist.Count;
                                epoObs.Gal.Gpstime = t.Clone();
                            }
                            if (qzsobslist.Count > 0)
                            {
                                epoObs.Qzs.QzsObsevN = qzsobslist.ToArray();
                                epoObs.Qzs.qzsobsnum = qzsobslist.Count;
                                epoObs.Qzs.Qzstime = t.Clone();
                            }
                            // Only normal epochs reach the caller's list. Event blocks leave
                            // nothing in it.
                            listObserv.Add(epoObs);
                        }
                        //  基站盘点的信息先不管
                        prepremode = premode;
                        // Runs for every '>' line not skipped by a failed time parse, event lines
                        // included, so the next line sees the flags of the two lines before it.
                        premode = mode;
                    }
                    // Closes a segment still open at the end of the file with the epochs added
                    // since it began.
                    if (stopmodel != null)
                    {
                        if (!stopmodel.starttime.Equals(new GPStime()))
                        {
                            // For a segment opened at count 5 in a file of 12 epochs, this gives
                            // 7.
                            stopmodel.nEpoch = listObserv.Count - curidx;
                            listinfo.Add(stopmodel);
                            stopmodel = null;
                        }
                    }
                    // The segment list is attached only when the whole file parsed. A throw
                    // earlier leaves header.listinfo as it was.
                    header.listinfo = listinfo;
                    #endregion
                    file.Close();
                    return true;
                }
                catch (Exception)
                {
                    // The catch and the finally both close the reader, and so does the using
                    // block. Closing it again has no further effect.
                    if (file != null)
                    {
                        file.Close();
                    }
                    // Returns false after any exception. listObserv keeps the epochs parsed before
                    // the failure.
                    return false;
                }
                finally
                {
                    if (file != null)
                        file.Close();
                }
            }
        }

        /// <summary>
        /// Holds no statements. Load_ObsBaseHeader calls it before reading.
        /// </summary>
        private void init()
        {


        }
        /// <summary>
        /// Reads a header from sr and leaves the reader just past END OF HEADER, ready for
        /// Decode_OneEpochObs. It fills the same fields as Load_OFile, except that the first line
        /// is read and discarded unchecked. rinexVersion, rinexVersionNumber, rinexFileType and
        /// defaultSatelliteSystem therefore stay as the caller set them. Phase shifts go into this
        /// instance's tables. Returns false on a null first line or any exception.
        /// </summary>
        public bool Load_ObsBaseHeader(StreamReader sr, ref RinexHeader header)
        {
            string txtLine;
            string rtnStr = "";
            string strline = "";
            GPStime t = new GPStime();

            int i = 0;
            int j = 0;
            int k = 0;
            int prn = 0;
            int _glonassSlotCount = 0;
            int glonassSlotMax = 0;
            // Same role as in Load_OFile: it marks the table that received the last entry, so a
            // continuation line can extend it.
            PhaseShiftGNSS curPhShfts = new PhaseShiftGNSS();

            init();
            try
            {
                // 访问文档头
                #region 检查是否循环良好
                // 访问文档头
                txtLine = sr.ReadLine();
                // Only the presence of the version line is checked; its content is not read.
                if (txtLine == null)
                {
                    return false;
                }
                // Reading the second line here puts the reader on the first labelled header line.
                txtLine = sr.ReadLine();
                if (txtLine.Length > 60)
                {
                    byte[] bb = Encoding.Default.GetBytes(txtLine);
                    if (bb != null)
                    {
                        rtnStr = Encoding.Default.GetString(bb, 60, bb.Length - 60).Trim();
                    }
                }
                else
                {
                    rtnStr = "";
                }
                #endregion

                // Same label loop as Load_OFile. A header without END OF HEADER eventually hits a
                // null line, whose Length test throws, so the call returns false.
                while (rtnStr != "" && rtnStr != "END OF HEADER")
                {
                    switch (rtnStr)
                    {
                        case "PGM / RUN BY / DATE":
                            header.nameOfPGM = txtLine.Substring(0, 20).Trim();
                            header.nameOfAgency = txtLine.Substring(20, 20).Trim();
                            break;

                        case "MARKER NAME":
                            // Marker name is everything before the label, as in Load_OFile.
                            strline = txtLine.IndexOf("MARKER NAME").ToString();
                            header.markerName = txtLine.Substring(0, Convert.ToInt32(strline)).Trim();
                            break;

                        case "MARKER NUMBER":
                            header.markerNumber = txtLine.Substring(0, 20).Trim();
                            break;

                        case "REC # / TYPE / VERS":
                            header.receiverNumber = txtLine.Substring(0, 20).Trim();
                            header.receiverType = txtLine.Substring(20, 20).Trim();
                            header.receiverVersion = txtLine.Substring(40, 20).Trim();
                            break;

                        case "ANT # / TYPE":
                            header.antennaNumber = txtLine.Substring(0, 20).Trim();
                            header.antennaType = txtLine.Substring(20, 20).Trim();
                            break;

                        case "APPROX POSITION XYZ":
                            if (txtLine.Substring(0, 14).Trim().Length > 0)
                            {
                                header.approxPosX = Convert.ToDouble(txtLine.Substring(0, 14).Trim());
                            }
                            if (txtLine.Substring(14, 14).Trim().Length > 0)
                            {
                                header.approxPosY = Convert.ToDouble(txtLine.Substring(14, 14).Trim());
                            }
                            if (txtLine.Substring(28, 14).Trim().Length > 0)
                            {
                                header.approxPosZ = Convert.ToDouble(txtLine.Substring(28, 14).Trim());
                            }
                            break;

                        case "ANTENNA: DELTA H/E/N":
                            if (txtLine.Substring(0, 14).Trim().Length > 0)
                            {
                                header.deltaH = Convert.ToDouble(txtLine.Substring(0, 14).Trim());
                            }
                            if (txtLine.Substring(14, 14).Trim().Length > 0)
                            {
                                header.deltaE = Convert.ToDouble(txtLine.Substring(14, 14).Trim());
                            }
                            if (txtLine.Substring(28, 14).Trim().Length > 0)
                            {
                                header.deltaN = Convert.ToDouble(txtLine.Substring(28, 14).Trim());
                            }
                            break;

                        case "SYS / # / OBS TYPES":
                            // Only G, R, E, S and C lists are filled here. A J-tagged list is left
                            // unread, so later 'J' satellite lines find no case in
                            // Decode_OneEpochObs.
                            char csys = txtLine[0];

                            int obsTypeCount = 0;
                            int obsTypeLineCount = 0;
                            if (txtLine.Substring(3, 3).Trim().Length > 0)
                            {
                                obsTypeCount = Convert.ToInt32(txtLine.Substring(3, 3).Trim());
                                obsTypeLineCount = obsTypeCount % 13 == 0 ? obsTypeCount / 13 : obsTypeCount / 13 + 1;
                            }

                            switch (csys)
                            {
                                case 'G':
                                    header.gps_obstypelist = new List<string>();
                                    for (j = 0; j < obsTypeLineCount; j++)
                                    {
                                        for (k = 0; k < 13; k++)
                                        {
                                            if (k + j * 13 >= obsTypeCount)
                                                break;
                                            header.gps_obstypelist.Add(txtLine.Substring(6 + 4 * k, 4).Trim());
                                        }
                                        if (k + j * 13 < obsTypeCount)
                                        {
                                            txtLine = sr.ReadLine();
                                        }
                                    }
                                    break;
                                case 'R':
                                    header.glo_obstypelist = new List<string>();
                                    for (j = 0; j < obsTypeLineCount; j++)
                                    {
                                        for (k = 0; k < 13; k++)
                                        {
                                            if (k + j * 13 >= obsTypeCount)
                                                break;
                                            header.glo_obstypelist.Add(txtLine.Substring(6 + 4 * k, 4).Trim());
                                        }
                                        if (k + j * 13 < obsTypeCount)
                                        {
                                            txtLine = sr.ReadLine();
                                        }
                                    }
                                    break;
                                case 'E':
                                    header.gal_obstypelist = new List<string>();
                                    for (j = 0; j < obsTypeLineCount; j++)
                                    {
                                        for (k = 0; k < 13; k++)
                                        {
                                            if (k + j * 13 >= obsTypeCount)
                                                break;
                                            header.gal_obstypelist.Add(txtLine.Substring(6 + 4 * k, 4).Trim());
                                        }
                                        if (k + j * 13 < obsTypeCount)
                                        {
                                            txtLine = sr.ReadLine();
                                        }
                                    }
                                    break;
                                case 'S':
                                    header.sbas_obstypelist = new List<string>();
                                    for (j = 0; j < obsTypeLineCount; j++)
                                    {
                                        for (k = 0; k < 13; k++)
                                        {
                                            if (k + j * 13 >= obsTypeCount)
                                                break;
                                            header.sbas_obstypelist.Add(txtLine.Substring(6 + 4 * k, 4).Trim());
                                        }
                                        if (k + j * 13 < obsTypeCount)
                                        {
                                            txtLine = sr.ReadLine();
                                        }
                                    }
                                    break;
                                case 'C':
                                    header.cmp_obstypelist = new List<string>();
                                    for (j = 0; j < obsTypeLineCount; j++)
                                    {
                                        for (k = 0; k < 13; k++)
                                        {
                                            if (k + j * 13 >= obsTypeCount)
                                                break;
                                            header.cmp_obstypelist.Add(txtLine.Substring(6 + 4 * k, 4).Trim());
                                        }
                                        if (k + j * 13 < obsTypeCount)
                                        {

                                            txtLine = sr.ReadLine();
                                        }
                                    }
                                    break;
                            }
                            break;

                        case "INTERVAL":
                            if (txtLine.Substring(0, 10).Trim().Length > 0)
                            {
                                header.dataInterval = Convert.ToDouble(txtLine.Substring(0, 10).Trim());
                            }
                            break;

                        case "TIME OF FIRST OBS":
                            // Same time parse as Load_OFile.
                            if (StrToGPStime(txtLine.Substring(0, 43).Trim(), ref t))
                            {
                                header.timeOfFirstObs = t.datetime;
                            }
                            // The time system tag is stored untrimmed here, unlike in Load_OFile.
                            // Nothing in Decode_OneEpochObs reads it.
                            header.timetype = txtLine.Substring(48, 3);
                            break;

                        case "TIME OF LAST OBS":
                            if (StrToGPStime(txtLine.Substring(0, 43).Trim(), ref t))
                            {
                                header.timeOfLastObs = t.datetime;
                            }
                            break;

                        case "SYS / PHASE SHIFT":
                            // Entries go into the instance tables, which are not cleared first. A
                            // second header read on the same instance adds to what is already
                            // there.
                            PhaseShift pht = new PhaseShift();
                            i = 0;
                            // Only G, R, C and E start an entry here. Any other first character,
                            // 'J' included, is treated as a continuation of the last entry.
                            if (txtLine[0] == 'G')
                            {
                                curPhShfts = uGPSPhShfts;
                                curPhShfts.phshfts.Add(pht);
                            }
                            else if (txtLine[0] == 'R')
                            {
                                curPhShfts = uGLOPhShfts;
                                curPhShfts.phshfts.Add(pht);
                            }
                            else if (txtLine[0] == 'C')
                            {
                                curPhShfts = uBDSPhShfts;
                                curPhShfts.phshfts.Add(pht);
                            }
                            else if (txtLine[0] == 'E')
                            {
                                curPhShfts = uGALPhShfts;
                                curPhShfts.phshfts.Add(pht);
                            }
                            else
                            {
                                if (curPhShfts.phshfts.Count == 0)
                                    break;
                                pht = curPhShfts.phshfts[curPhShfts.phshfts.Count - 1];
                                i = 18;
                                if (txtLine.Substring(0, 18).Trim().Length == 0)
                                {
                                    if (txtLine.Substring(i + 1, 3).Trim().Length == 3)
                                    {
                                        for (int id = 0; id < 10; id++)
                                        {

                                            strline = txtLine.Substring(i + 1, 3).Trim();
                                            if (strline.Length < 3)
                                                break;
                                            pht.prns.Add(Convert.ToInt32(strline.Substring(1, 2)));
                                            i += 4;
                                        }
                                    }
                                }
                                break;
                            }
                            // Column layout as in Load_OFile: code at 2-4, shift at 6-13, count at
                            // 16-17, satellite codes from 19 in steps of 4.
                            i += 2;
                            strline = txtLine.Substring(i, 3).Trim();
                            if (strline.Length < 3)
                                break;
                            pht.obstype = strline;
                            i += 4;
                            strline = txtLine.Substring(i, 8).Trim();
                            pht.dphi = strline.Length > 0 ? Convert.ToDouble(strline) : 0.0;
                            i += 10;
                            strline = txtLine.Substring(i, 2).Trim();
                            int satCount = strline.Length > 0 ? Convert.ToInt32(strline) : 0;
                            i += 2;
                            for (int id = 0; id < satCount && id < 10; id++)
                            {
                                strline = txtLine.Substring(i + 1, 3).Trim();
                                if (strline.Length < 3)
                                    break;
                                pht.prns.Add(Convert.ToInt32(strline.Substring(1, 2)));
                                i += 4;
                            }
                            break;

                        // Same wrapped-line slot reading as in Load_OFile, with counters local to
                        // this call.
                        case "GLONASS SLOT / FRQ #":
                            if (txtLine.Substring(0, 3).Trim().Length > 0)
                            {
                                glonassSlotMax = Math.Max(glonassSlotMax, Convert.ToInt32(txtLine.Substring(0, 3).Trim()));
                            }

                            for (int w = 0; w < 8; w++)
                            {
                                _glonassSlotCount++;
                                if (_glonassSlotCount > glonassSlotMax)
                                {
                                    break;
                                }
                                strline = txtLine.Substring(3 + w * 7 + 2, 2).Trim();

                                prn = Convert.ToInt32(strline);
                                int gloFreq = Convert.ToInt32(txtLine.Substring(3 + w * 7 + 4, 3).Trim());

                                // The frequency table on the header is keyed by PRN, and a
                                // repeated PRN keeps its later value.
                                header.prn_glo_freqNumList[prn] = gloFreq;
                            }
                            break;

                        case "LEAP SECONDS":
                            // An unreadable value sets leapSeconds to 0.
                            double.TryParse(txtLine.Substring(0, 6), out header.leapSeconds);
                            break;

                        case "# OF SATELLITES":
                            break;
                        case "PRN / # OF OBS":
                            break;
                    }

                    // Each pass reads the next header line. The reader's position is the only
                    // thing handed on to Decode_OneEpochObs.
                    txtLine = sr.ReadLine();
                    if (txtLine.Length > 60)
                    {
                        byte[] bb = Encoding.Default.GetBytes(txtLine);
                        if (bb != null)
                        {
                            rtnStr = Encoding.Default.GetString(bb, 60, bb.Length - 60).Trim();
                        }
                    }
                    else
                    {
                        rtnStr = "";
                    }
                }

            }
            catch (Exception)
            {
                // Any parse failure returns false. Fields set before the failure stay set, and the
                // reader is left wherever the failure happened.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads forward to the next normal epoch (flag 0 or 1), decodes it into oneObs and returns
        /// true. Event blocks met on the way update this instance's segment state and
        /// header.listinfo. Call it after Load_ObsBaseHeader on the same reader, repeatedly until
        /// it returns false. header.listinfo must already be a list, and header.rinexVersion must
        /// be set, because BDS decoding tests it. Epoch times are not shifted for BDT or GLO time.
        /// </summary>
        public bool Decode_OneEpochObs(StreamReader sr, out EpochObserv oneObs, ref RinexHeader header)
        {
            string strLine = "";
            string strline = "";
            GPStime t = new GPStime();

            int i = 0;
            int j = 0;
            int k = 0;
            int obs_num = 0;
            // oneObs is created once per call. Any event blocks before the epoch leave it
            // untouched, so it carries only the epoch that ends the loop.
            oneObs = new EpochObserv();
            List<GpsObsev> gpsobslist = new List<GpsObsev>();
            List<GlonassObsev> gloobslist = new List<GlonassObsev>();
            List<CmpObsev> cmpobslist = new List<CmpObsev>();
            List<GalileoObsev> galobslist = new List<GalileoObsev>();
            // Stays false when the stream ends before a normal epoch, which is how the caller
            // learns the data is exhausted.
            bool ok = false;
            try
            {
                // The loop stops as soon as one epoch is decoded.
                while (!sr.EndOfStream && !ok)
                {
                    strLine = sr.ReadLine();
                    if (strLine == "") continue;
                    // Epoch lines need 30 characters. A line with fewer than 35 then throws on the
                    // flag and count reads, and the catch turns that into false.
                    if (strLine.Length < 30) continue;
                    // Satellite lines of a skipped epoch are dropped here because they do not
                    // start with '>'.
                    if (strLine[0] != '>')
                        continue;

                    // There is no QZSS list on this path, and 'J' lines store nothing.
                    gpsobslist.Clear();
                    gloobslist.Clear();
                    cmpobslist.Clear();
                    galobslist.Clear();
                    // Flag in column 31, line count in columns 32-34, as in Load_OFile.
                    int mode = int.Parse(strLine.Substring(31, 1).Trim());
                    obs_num = int.Parse(strLine.Substring(32, 3).Trim());
                    // Flags 2, 3 and 4 are handled as in Load_OFile but with instance fields. A
                    // site block read in one call is still known when a later call reads the
                    // following epoch.
                    if (mode == 4)
                    {
                        for (i = 0; i < obs_num; i++)
                        {
                            strline = sr.ReadLine();
                            // Site fields are taken from a flag-4 block only when the previous
                            // flag was 3.
                            if (premode == 3)
                            {
                                if (strline.IndexOf("MARKER NAME") != -1)
                                {
                                    stopmarkername = strline.Substring(0, 60).Trim();
                                }
                                else if (strline.IndexOf("MARKER NUMBER") != -1)
                                {
                                    stopmarkernumber = strline.Substring(0, 20).Trim();
                                }
                                else if (strline.IndexOf("APPROX POSITION XYZ") != -1)
                                {
                                    // Tokens are split on spaces, so a blank coordinate lets a
                                    // label word shift in and TryParse stores 0.
                                    string[] info = strline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    double.TryParse(info[0], out stopApX);
                                    double.TryParse(info[1], out stopApY);
                                    double.TryParse(info[2], out stopApZ);
                                }
                                else if (strline.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                                {
                                    string[] info = strline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    double.TryParse(info[0], out stopH);
                                    double.TryParse(info[1], out stopE);
                                    double.TryParse(info[2], out stopN);
                                }
                            }
                        }
                        // After a flag-2 event, a segment still open is added here as it stands,
                        // its nEpoch not recomputed.
                        if (premode == 2 && one != null)
                        {
                            if (!one.starttime.Equals(new GPStime()))
                            {
                                header.listinfo.Add(one);
                                one = null;
                            }
                        }
                    }
                    else if (mode == 3)
                    {
                        // Clearing movestart stops later normal epochs from marking the header as
                        // moving.
                        movestart = false;
                        // The close step runs only while observationType is 0 and no flag-2 event
                        // came since the last flag 3.
                        if ((header.observationType == 0) && build)
                        {
                            if (one != null)
                            {
                                if (!one.starttime.Equals(new GPStime()))
                                {
                                    // nEpoch counts the epochs decoded since the segment opened.
                                    // Opened at CntObs 12 and closed at 20, it gives 8.
                                    one.nEpoch = CntObs - uPrePointsEpoches;
                                    header.listinfo.Add(one);
                                    // The next segment counts from here.
                                    uPrePointsEpoches = CntObs;
                                    one = null;
                                }
                            }
                            else if (one == null && CntObs > 0)
                            {
                                // The first flag-3 event after earlier epochs turns all of them
                                // into one segment, described by the header's own marker, offsets
                                // and position, from FirstEpochTime to LastEpochTime.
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
                                // Later segments then count only epochs after this event.
                                uPrePointsEpoches = CntObs;
                                one = null;
                            }
                        }
                        // Re-armed after the check so the next flag 3 can close the segment this
                        // block is about to open.
                        build = true;
                        // Site lines are always stored in the instance fields. The next normal
                        // epoch, possibly read in a later call, opens a segment with them.
                        for (i = 0; i < obs_num; i++)
                        {
                            strline = sr.ReadLine();
                            if (strline.IndexOf("MARKER NAME") != -1)
                            {
                                stopmarkername = strline.Substring(0, 60).Trim();
                            }
                            else if (strline.IndexOf("MARKER NUMBER") != -1)
                            {
                                stopmarkernumber = strline.Substring(0, 20).Trim();
                            }
                            else if (strline.IndexOf("APPROX POSITION XYZ") != -1)
                            {
                                string[] info = strline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(info[0], out stopApX);
                                double.TryParse(info[1], out stopApY);
                                double.TryParse(info[2], out stopApZ);
                            }
                            else if (strline.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                            {
                                string[] info = strline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(info[0], out stopH);
                                double.TryParse(info[1], out stopE);
                                double.TryParse(info[2], out stopN);
                            }
                        }
                    }
                    else if (mode == 2)
                    {
                        // Flag 2 marks movement: build is false until the next flag 3, and the
                        // next epoch sets observationType to 1.
                        movestart = true;
                        build = false;
                        // The block's lines are consumed and ignored.
                        for (i = 0; i < obs_num; i++)
                        {
                            sr.ReadLine();
                        }
                        // Closes the open segment with its epoch count.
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
                    else if (mode == 0 || mode == 1)
                    {
                        if (movestart)
                        {
                            // Once set, this is never reset here, so later flag-3 events skip the
                            // close step.
                            header.observationType = 1;
                        }
                        // A bad time skips this line and leaves premode unchanged. Its satellite
                        // lines are then dropped by the '>' test.
                        if (!StrToGPStime(strLine.Substring(1, 28).Trim(), ref t))
                            continue;
                        // EpochTime is the parsed time, with no time-system shift on this path.
                        oneObs.EpochTime = t.Clone();
                        // The open segment's end follows every epoch until a closing event.
                        if (one != null)
                        {
                            one.endtime = oneObs.EpochTime.Clone();
                        }
                        // Looking through a flag 4 to the flag before it, as in Load_OFile.
                        if ((premode == 2) || (premode == 4 && prepremode == 2))
                        {
                            stopendtime = oneObs.EpochTime.Clone();
                        }
                        else if ((premode == 3) || (premode == 4 && prepremode == 3))
                        {
                            // The first epoch after a site block opens a segment that starts and
                            // ends here for now.
                            stopstarttime = oneObs.EpochTime.Clone();
                            // CntObs has not yet counted this epoch, so this records the number of
                            // earlier epochs.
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
                        
                        // Reused per satellite line, as in Load_OFile.
                        int[] ids = null;
                        double[] data;
                        double eachprn_phaseshift = 0;
                        // Reads exactly obs_num lines, blank ones included.
                        for (j = 0; j < obs_num; j++)
                        {
                            strLine = sr.ReadLine();
                            if (strLine.Length < 1)
                                continue;
                            char sys = strLine[0];
                            switch (sys)
                            {
                                // D, F and S lines are consumed but not stored. 'J' and any other
                                // letter match no case and are dropped the same way.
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
                                        // Same slot layout, missing-value rule and selection as
                                        // Load_OFile. The shift comes from this instance's GPS
                                        // table.
                                        GpsObsev obs = new GpsObsev();
                                        // Sized from the GPS type list read by Load_ObsBaseHeader.
                                        data = new double[header.gps_obstypelist.Count];
                                        obs.Prn = short.Parse(strLine.Substring(1, 2));
                                        for (k = 0; k < header.gps_obstypelist.Count; k++)
                                        {
                                            strline = "0";
                                            data[k] = 0;
                                            if (strLine.Length >= k * 16 + 3 + 14)
                                            {
                                                strline = strLine.Substring(3 + 16 * k, 14);
                                            }
                                            strline = strline.Replace(" ", "");
                                            strline = strline.Replace("\r", "");
                                            strline = strline.Replace("\n", "");
                                            strline = strline.Replace("\t", "");
                                            if (strline == "")
                                            {
                                                strline = "0";
                                            }

                                            double.TryParse(strline, out data[k]);

                                            if (data[k] != 0)
                                            {
                                                // The instance table holds the shifts from this
                                                // reader's own header, so readers on separate
                                                // instances do not mix shifts.
                                                eachprn_phaseshift = uGPSPhShfts.GetPhaseShift(obs.Prn, header.gps_obstypelist[k]);
                                                data[k] -= eachprn_phaseshift;
                                            }
                                        }
                                        //  虽然这些语句长，但一次基本就搞定了PRN号菜能确定，写的搓，读的泪流满面
                                        ids = GetObsIndexes("C1", header.gps_obstypelist);
                                        // The first non-zero code containing "C1" wins. The
                                        // following searches apply the same rule to the other GPS
                                        // fields.
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.C1 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("C2", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.P2 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("C5", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.P5 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("L1", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.L1 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("L2", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.L2 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("L5", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.L5 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("S1", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.S1 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("S2", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.S2 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("S5", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.S5 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("D1", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.D1 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("D2", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.D2 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("D5", header.gps_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.D5 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Every G line becomes an entry.
                                        gpsobslist.Add(obs);
                                        break;
                                    }
                                case 'R':
                                    {
                                        // Differs from Load_OFile in one point. L1 takes the first
                                        // non-zero code containing "L1", and L1P is never written.
                                        GlonassObsev obs = new GlonassObsev();
                                        data = new double[header.glo_obstypelist.Count];
                                        obs.Prn = short.Parse(strLine.Substring(1, 2));
                                        for (k = 0; k < header.glo_obstypelist.Count; k++)
                                        {
                                            strline = "0";
                                            data[k] = 0;
                                            if (strLine.Length >= k * 16 + 3 + 14)
                                            {
                                                strline = strLine.Substring(3 + 16 * k, 14);
                                            }
                                            strline = strline.Replace(" ", "");
                                            strline = strline.Replace("\r", "");
                                            strline = strline.Replace("\n", "");
                                            strline = strline.Replace("\t", "");
                                            if (strline == "")
                                            {
                                                strline = "0";
                                            }

                                            double.TryParse(strline, out data[k]);

                                            if (data[k] != 0)
                                            {
                                                eachprn_phaseshift = uGLOPhShfts.GetPhaseShift(obs.Prn, header.glo_obstypelist[k]);
                                                data[k] -= eachprn_phaseshift;
                                            }
                                        }
                                        // C1C and C1P are still taken as found, zero or not.
                                        if ((k = GetObsIdx("C1C", header.glo_obstypelist)) >= 0)
                                            obs.C1 = data[k];
                                        if ((k = GetObsIdx("C1P", header.glo_obstypelist)) >= 0)
                                            obs.P1 = data[k];

                                        ids = GetObsIndexes("C2", header.glo_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.P2 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Any L1 code qualifies here, so with both L1C and L1P
                                        // present the earlier non-zero one in header order is
                                        // used.
                                        ids = GetObsIndexes("L1", header.glo_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.L1 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("L2", header.glo_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.L2 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("S1", header.glo_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.S1 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("D1", header.glo_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.D1 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("S2", header.glo_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.S2 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        ids = GetObsIndexes("D2", header.glo_obstypelist);
                                        if (ids != null && ids.Length > 0)
                                        {
                                            for (int ii = 0; ii < ids.Length; ii++)
                                            {
                                                if (data[ids[ii]] != 0)
                                                {
                                                    obs.D2 = data[ids[ii]];
                                                    break;
                                                }
                                            }
                                        }
                                        // Stored under oneObs.Glo.
                                        gloobslist.Add(obs);
                                        break;
                                    }
                                case 'E':
                                {
                                    // Galileo parsing matches Load_OFile, using this instance's
                                    // Galileo shift table.
                                    GalileoObsev obs = new GalileoObsev();
                                    data = new double[header.gal_obstypelist.Count];
                                    obs.prn = short.Parse(strLine.Substring(1, 2));
                                    for (k = 0; k < header.gal_obstypelist.Count; k++)
                                    {
                                        strline = "0";
                                        data[k] = 0;
                                        if (strLine.Length >= k * 16 + 3 + 14)
                                        {
                                            strline = strLine.Substring(3 + 16 * k, 14);
                                        }

                                        strline = strline.Replace(" ", "");
                                        strline = strline.Replace("\r", "");
                                        strline = strline.Replace("\n", "");
                                        strline = strline.Replace("\t", "");

                                        if (strline == "")
                                        {
                                            strline = "0";
                                        }

                                        double.TryParse(strline, out data[k]);

                                        if (data[k] != 0)
                                        {
                                            // Shift keyed by PRN and full code.
                                            eachprn_phaseshift = uGALPhShfts.GetPhaseShift(obs.prn, header.gal_obstypelist[k]);
                                            data[k] -= eachprn_phaseshift;
                                        }
                                    }

                                    // Code searches record the type in code[slot], and the phase
                                    // searches overwrite it, as in Load_OFile.
                                    ids = GetObsIndexes("C1", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.P[0] = data[ids[ii]];
                                                obs.code[0] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("C5", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.P[1] = data[ids[ii]];
                                                obs.code[1] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("C7", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.P[2] = data[ids[ii]];
                                                obs.code[2] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("C8", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.P[3] = data[ids[ii]];
                                                obs.code[3] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("C6", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.P[4] = data[ids[ii]];
                                                obs.code[4] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }

                                    ids = GetObsIndexes("L1", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.L[0] = data[ids[ii]];
                                                obs.code[0] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("L5", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.L[1] = data[ids[ii]];
                                                obs.code[1] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("L7", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.L[2] = data[ids[ii]];
                                                obs.code[2] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("L8", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.L[3] = data[ids[ii]];
                                                obs.code[3] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("L6", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.L[4] = data[ids[ii]];
                                                obs.code[4] = RTKLIB_TOOLS.GetObsCode(header.gal_obstypelist[ids[ii]]);
                                                break;
                                            }
                                        }
                                    }

                                    ids = GetObsIndexes("S1", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.S[0] = (float)data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("S5", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.S[1] = (float)data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("S7", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.S[2] = (float)data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("S8", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.S[3] = (float)data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("S6", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.S[4] = (float)data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }

                                    ids = GetObsIndexes("D1", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.D[0] = data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("D5", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.D[1] = data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("D7", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.D[2] = data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("D8", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.D[3] = data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    ids = GetObsIndexes("D6", header.gal_obstypelist);
                                    if (ids != null && ids.Length > 0)
                                    {
                                        for (int ii = 0; ii < ids.Length; ii++)
                                        {
                                            if (data[ids[ii]] != 0)
                                            {
                                                obs.D[4] = data[ids[ii]];
                                                break;
                                            }
                                        }
                                    }
                                    // Stored under oneObs.Gal.
                                    galobslist.Add(obs);
                                    break;
                                }

                                case 'C':
                                    {
                                        // Unlike Load_OFile, values selected here are stored even
                                        // when 0. The layout switch is IsB1CVersion (3.04 or 3.05)
                                        // rather than rinexVersionNumber.
                                        CmpObsev obs = new CmpObsev();
                                        data = new double[header.cmp_obstypelist.Count];
                                        obs.Prn = short.Parse(strLine.Substring(1, 2));
                                        for (k = 0; k < header.cmp_obstypelist.Count; k++)
                                        {
                                            strline = "0";
                                            data[k] = 0;
                                            if (strLine.Length >= k * 16 + 3 + 14)
                                            {
                                                strline = strLine.Substring(3 + 16 * k, 14);
                                            }
                                            strline = strline.Replace(" ", "");
                                            strline = strline.Replace("\r", "");
                                            strline = strline.Replace("\n", "");
                                            strline = strline.Replace("\t", "");
                                            if (strline == "")
                                            {
                                                strline = "0";
                                            }

                                            double.TryParse(strline, out data[k]);
                                            if (data[k] != 0)
                                            {
                                                // Shift from this instance's BDS table.
                                                eachprn_phaseshift = uBDSPhShfts.GetPhaseShift(obs.Prn, header.cmp_obstypelist[k]);
                                                data[k] -= eachprn_phaseshift;
                                            }
                                        }
                                        // Before 3.04, band-1 fields come from the first listed
                                        // code present, C1I through C2X. k is that code's column,
                                        // whatever its value.
                                        if (!IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("C1I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C1Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C1X", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C2I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C2Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                // Stored with no zero test, so a present but blank
                                                // column gives C1 = 0.
                                                obs.C1 = data[k];
                                            }

                                        }

                                        if (!IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("L1I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L1Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L1X", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L2I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L2Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.L1 = data[k];
                                            }
                                        }
                                        if (!IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("S1I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S1Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S1X", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S2I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S2Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.S1 = data[k];
                                            }
                                        }
                                        if (!IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("D1I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D1Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D1X", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D2I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D2Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.D1 = data[k];
                                            }
                                        }
                                        // Band-7 I/Q/X codes feed the band-2 fields in every
                                        // version.
                                        if ((k = GetObsIdx("C7I", header.cmp_obstypelist)) >= 0 ||
                                            (k = GetObsIdx("C7Q", header.cmp_obstypelist)) >= 0 ||
                                            (k = GetObsIdx("C7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            // Assigned even when 0.
                                            obs.P2 = data[k];
                                        }
                                        if ((k = GetObsIdx("L7I", header.cmp_obstypelist)) >= 0 ||
                                            (k = GetObsIdx("L7Q", header.cmp_obstypelist)) >= 0 ||
                                            (k = GetObsIdx("L7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            obs.L2 = data[k];
                                        }
                                        if ((k = GetObsIdx("S7I", header.cmp_obstypelist)) >= 0 ||
                                            (k = GetObsIdx("S7Q", header.cmp_obstypelist)) >= 0 ||
                                            (k = GetObsIdx("S7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            obs.S2 = data[k];
                                        }
                                        if ((k = GetObsIdx("D7I", header.cmp_obstypelist)) >= 0 ||
                                            (k = GetObsIdx("D7Q", header.cmp_obstypelist)) >= 0 ||
                                            (k = GetObsIdx("D7X", header.cmp_obstypelist)) >= 0)
                                        {
                                            obs.D2 = data[k];
                                        }

                                        // GetObsIdx matches by substring, so "C6" picks the first
                                        // code containing C6, such as C6I.
                                        if ((k = GetObsIdx("C6", header.cmp_obstypelist)) >= 0)
                                        {
                                            obs.P5 = data[k];
                                        }
                                        if ((k = GetObsIdx("L6", header.cmp_obstypelist)) >= 0)
                                        {
                                            obs.L5 = data[k];
                                        }
                                        if ((k = GetObsIdx("S6", header.cmp_obstypelist)) >= 0)
                                        {
                                            obs.S5 = data[k];
                                        }
                                        if ((k = GetObsIdx("D6", header.cmp_obstypelist)) >= 0)
                                        {
                                            obs.D5 = data[k];
                                        }
                                        // From 3.04 on, C1, L1, S1 and D1 come from band-2 I/Q/X
                                        // codes only.
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("C2I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C2Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.C1 = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("L2I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L2Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.L1 = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("S2I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S2Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.S1 = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("D2I", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D2Q", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D2X", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.D1 = data[k];
                                            }
                                        }
                                        // Band-1 codes now fill the _B1C fields, from the first
                                        // code containing the pattern.
                                        if (IsB1CVersion(header))
                                        {
                                            // Any code containing "C1" qualifies. No zero test is
                                            // made.
                                            if ((k = GetObsIdx("C1", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.P1_B1C = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("L1", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.L1_B1C = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("S1", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.S1_B1C = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("D1", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.D1_B1C = data[k];
                                            }
                                        }
                                        // Band-5 codes fill the _B2a fields.
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("C5", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.P2_B2a = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("L5", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.L2_B2a = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("S5", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.S2_B2a = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("D5", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.D2_B2a = data[k];
                                            }
                                        }
                                        // Band-7 D/P/Z codes fill the _B2b fields, apart from the
                                        // I/Q/X codes read into P2 and L2.
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("C7D", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C7P", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("C7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.P2_B2b = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("L7D", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L7P", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("L7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.L2_B2b = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("S7D", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S7P", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("S7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.S2_B2b = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("D7D", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D7P", header.cmp_obstypelist)) >= 0 ||
                                                (k = GetObsIdx("D7Z", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.D2_B2b = data[k];
                                            }
                                        }
                                        // Band-8 codes fill the _B2 fields.
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("C8", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.P2_B2 = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("L8", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.L2_B2 = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("S8", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.S2_B2 = data[k];
                                            }
                                        }
                                        if (IsB1CVersion(header))
                                        {
                                            if ((k = GetObsIdx("D8", header.cmp_obstypelist)) >= 0)
                                            {
                                                obs.D2_B2 = data[k];
                                            }
                                        }
                                        // Stored under oneObs.Cmp.
                                        cmpobslist.Add(obs);
                                        break;
                                    }
                            }
                        }

                        // Copied out with ToArray as in Load_OFile. GPS, BDS and Galileo get the
                        // parse time, and GLONASS gets none.
                        if (gpsobslist.Count > 0)
                        {
                            oneObs.Gps.GpsObsevN = gpsobslist.ToArray();
                            oneObs.Gps.obsnum = gpsobslist.Count;
                            oneObs.Gps.Gpstime = t.Clone();
                        }
                        if (gloobslist.Count > 0)
                        {
                            oneObs.Glo.GlonassObsevN = gloobslist.ToArray();
                            oneObs.Glo.obsnum = gloobslist.Count;
                        }
                        if (cmpobslist.Count > 0)
                        {
                            oneObs.Cmp.CmpObsevN = cmpobslist.ToArray();
                            oneObs.Cmp.obsnum = cmpobslist.Count;
                            oneObs.Cmp.Gpstime = t.Clone();
                        }
                        if (galobslist.Count > 0)
                        {
                            oneObs.Gal.GalileoObsevN = galobslist.ToArray();
                            oneObs.Gal.obsnum = galobslist.Count;
                            oneObs.Gal.Gpstime = t.Clone();
                        }
                        // Ends the loop after this epoch.
                        ok = true;
                        // Counting only now is why segment starts above record the number of
                        // earlier epochs.
                        CntObs++;
                        // The first decoded epoch fixes FirstEpochTime for the lifetime of the
                        // instance.
                        if (CntObs == 1)
                        {
                            FirstEpochTime = t.Clone();
                        }
                        // Updated on every epoch so an opening segment built later ends at the
                        // last epoch before its flag-3 event.
                        LastEpochTime = t.Clone();
                    }
                    // Runs for every '>' line not skipped by a failed time parse, so the flags
                    // survive into the next call.
                    prepremode = premode;
                    premode = mode;
                }
                //  基站盘点的信息先不管
                if (one != null && sr.EndOfStream)
                {
                    // When this call reached the end of the stream, the open segment is closed
                    // with its count. This also happens right after the last epoch is decoded,
                    // since EndOfStream is then already true.
                    if (!one.starttime.Equals(new GPStime()))
                    {
                        // Uses CntObs after the final increment, so the last epoch is included.
                        one.nEpoch = CntObs - uPrePointsEpoches;
                        header.listinfo.Add(one);
                        one = null;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception returns false, even though lines have been consumed; the reader is
                // not rewound.
                ok = false;
            }
            return ok;
        }
        /// <summary>
        /// True when the version text starts with 3.04 or 3.05. A null rinexVersion makes
        /// StartsWith throw.
        /// </summary>
        private static bool IsB1CVersion(RinexHeader header)
        {
            return header.rinexVersion.StartsWith("3.04") || header.rinexVersion.StartsWith("3.05");
        }
        /// <summary>
        /// 返回ObsType类表中某类型数据的首次下标,
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sys_obstypelist"></param>
        /// <returns></returns>
        public static int GetObsIdx(string type, List<string> sys_obstypelist)
        {
            // Matches by substring, not equality: "C1" finds the first of C1C or C1W in header
            // order, and "C6" finds C6I. An empty list, or no match, gives -1, which every caller
            // tests before indexing.
            for (int i = 0; i < sys_obstypelist.Count; i++)
            {
                // Contains also matches longer codes, so a pattern of two characters covers all
                // attribute letters of that band.
                if (sys_obstypelist[i].Contains(type))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// 返回ObsType类表中某类型数据的下标集合，
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sys_obstypelist"></param>
        /// <returns></returns>
        public static int[] GetObsIndexes(string type, List<string> sys_obstypelist)
        {
            // Collects every index whose code contains type, in header order, so callers can try
            // them in turn. With no match the array is empty, and the callers' loops then do
            // nothing.
            List<int> RtnIndex = new List<int>();
            for (int i = 0; i < sys_obstypelist.Count; i++)
            {
                if (sys_obstypelist[i].Contains(type))
                {
                    RtnIndex.Add(i);
                }
            }
            return RtnIndex.ToArray();

        }
        /// <summary>
        /// Looks up a GPS value by band name such as "C1", "L2", "P1", "P2" or "P5". Attribute
        /// letters are tried in a fixed order, and the first non-zero value in val is returned, or
        /// 0.0 when none is found. obstype and val must line up index for index. The second
        /// character picks the band. Any band other than 1, 2 or 5 gives no candidates and returns
        /// 0.0.
        /// </summary>
        public static double GetGPSObs(string type, List<string> obstype, double[] val)
        {
            int i = 0;
            int suffixCount = 0;
            string obsCode;
            // Attribute letters for bands 1 and 2, in the order they are tried. Band 1 uses the
            // first eight, band 2 all nine.
            string[] l1l2Suffixes = new string[] { "P", "C", "W", "S", "L", "X", "Y", "M", "D" };
            string[] suffixes = new string[] { "" };
            string[] l5Suffixes = new string[] { "I", "Q", "X" };

            // The choice of suffix table and count depends only on type[1]. type must therefore
            // have at least two characters.
            if (type[1] == '1')
            {
                suffixCount = 8; suffixes = l1l2Suffixes;
            }
            else if (type[1] == '2')
            {
                suffixCount = 9; suffixes = l1l2Suffixes;
            }
            else if (type[1] == '5')
            {
                suffixCount = 3; suffixes = l5Suffixes;
            }
            // Up to suffixCount candidate codes are tried. The first non-zero value ends the
            // search.
            for (int j = 0; j < suffixCount; j++)
            {

                // Code names skip the first letter. For "C1" that letter is P, so the search runs
                // C1C, C1W, C1S, C1L, C1X, C1Y and C1M. For "C5" the skipped letter is I, leaving
                // C5Q and C5X.
                if ((type[0] == 'C') && (j == 0)) //从首位开始
                {
                    continue;
                }
                // A "P5" request becomes "C5" on the first pass, after the skip test has already
                // passed. It therefore tries C5I, C5Q and C5X.
                if (type == "P5")
                {
                    type = "C5";
                }
                obsCode = type + suffixes[j]; //C5 转 C5I

                // P1 only ever maps to C1P: the first pass tries it and the second pass breaks
                // out. P2 tries C2 followed by all nine letters, C2P through C2D.
                if (type[0] == 'P' && type[1] != '5')
                {
                    if (type[1] == '1')
                    {
                        obsCode = "C1P";
                        if (j > 0)
                            break;
                    }
                    else
                    {
                        obsCode = "C2" + suffixes[j];
                    }
                }
                // List.IndexOf needs an exact match. A code that is present but 0 moves the search
                // on to the next letter.
                if ((i = obstype.IndexOf(obsCode)) >= 0) //若存在（返回值为index下标）通过下标找到 数据
                {
                    if (val[i] != 0)
                    {
                        return val[i];
                    }
                }
            }
            // No usable candidate gives 0.0, the same value used for missing fields elsewhere.
            return 0.0;
        }

        /// <summary>
        /// Parses six space-separated fields into time: year, month, day, hour and minute as
        /// integers, seconds as a double. Fields ending "10 30 15.5" give hour 10, minute 30 and
        /// second 15.5. Any other field count, or an integer that fails to parse, returns false and
        /// leaves time unchanged.
        /// </summary>
        public static bool StrToGPStime(string str, ref GPStime time)
        {
            string[] sp = new string[] { " " };
            try
            {
                // Runs of spaces collapse, so padded fixed-width dates split into exactly six
                // words.
                string[] words = str.Split(sp, StringSplitOptions.RemoveEmptyEntries);
                // A time line cut short, or one with an extra field, is rejected here.
                if (words.Length != 6)
                {
                    return false;
                }
                int nYear = Int32.Parse(words[0]);
                int nMonth = Int32.Parse(words[1]);
                int nDay = Int32.Parse(words[2]);

                int nHour = Int32.Parse(words[3]);
                int nMinute = Int32.Parse(words[4]);
                double dSecond = 0;
                // Seconds that fail to parse become 0, and the call still succeeds.
                double.TryParse(words[5], out dSecond);

                // time is replaced with a new object rather than changed in place.
                time = new GPStime(nYear, nMonth, nDay, nHour, nMinute, dSecond);

                return true;
            }
            catch
            {
                // Any exception from Int32.Parse or from the GPStime constructor becomes false.
                return false;
            }
        }

        /// <summary>
        /// Parses a mixed navigation file, appending GPS, GLONASS, BDS, Galileo and QZSS records to
        /// the caller's lists and ionosphere and leap second values to nfileHeader. Records are
        /// first collected as GpsSat or GLONav and converted once the file is read. An empty path
        /// returns true with nothing changed. An exception outside a record clears all five lists,
        /// including entries held before the call, and returns false.
        /// </summary>
        public static bool LoadNavFile(string FILESTRING, ref List<NavData> navs, ref List<GLONav> glonavs, ref List<CMPNav> Cmpnavs, ref List<GALNav> Galnavs, ref List<NavData> Qzsnavs, ref NFileHeader nfileHeader)
        {
            StreamReader file = null;
            try
            {
                string strLine = "";
                //   读取导航文件头部信息
                bool isHeadEnd = false;
                // An empty path is treated as no file at all, and the call succeeds without
                // touching the lists.
                if (FILESTRING == "")
                {
                    return true;
                }
                file = new StreamReader(FILESTRING);
                // Header lines are matched by label text anywhere in the line. Reading stops at
                // END OF HEADER or at end of file; in the latter case the record loop below does
                // not run.
                while (!isHeadEnd)
                {
                    strLine = file.ReadLine();
                    if (strLine == null)
                    {
                        break;
                    }
                    #region
                    if (strLine.IndexOf("END OF HEADER") != -1)
                    {
                        isHeadEnd = true;
                    }
                    else if (strLine.IndexOf("IONOSPHERIC CORR") != -1 && strLine.IndexOf("GPSA") != -1)
                    {
                        // Four 12-character coefficients at columns 5, 17, 29 and 41, with the D
                        // exponent turned into E. "0.1118D-07" is read as 1.118e-8.
                        nfileHeader.A0 = Convert.ToDouble(strLine.Substring(5, 12).Replace("D", "E"));
                        nfileHeader.A1 = Convert.ToDouble(strLine.Substring(17, 12).Replace("D", "E"));
                        nfileHeader.A2 = Convert.ToDouble(strLine.Substring(29, 12).Replace("D", "E"));
                        nfileHeader.A3 = Convert.ToDouble(strLine.Substring(41, 12).Replace("D", "E"));
                    }
                    else if (strLine.IndexOf("IONOSPHERIC CORR") != -1 && strLine.IndexOf("GPSB") != -1)
                    {
                        // The B coefficients use the same column layout.
                        nfileHeader.B0 = Convert.ToDouble(strLine.Substring(5, 12).Replace("D", "E"));
                        nfileHeader.B1 = Convert.ToDouble(strLine.Substring(17, 12).Replace("D", "E"));
                        nfileHeader.B2 = Convert.ToDouble(strLine.Substring(29, 12).Replace("D", "E"));
                        nfileHeader.B3 = Convert.ToDouble(strLine.Substring(41, 12).Replace("D", "E"));
                    }
                    #endregion
                    else if (strLine.IndexOf("LEAP SECONDS") != -1)
                    {
                        // Leap seconds come from the first 6 columns. A parse failure leaves the
                        // header value as it was.
                        int leapseconds = 0;
                        if (int.TryParse(strLine.Substring(0, 6), out leapseconds))
                        {
                            nfileHeader.LeapSeconds = leapseconds;
                        }
                    }
                }
                // Records are gathered per system and converted after the file is closed.
                List<GpsSat> gpssat = new List<GpsSat>();
                List<GpsSat> bdssat = new List<GpsSat>();
                List<GpsSat> galileosat = new List<GpsSat>();
                List<GpsSat> qzsssat = new List<GpsSat>();
                GpsSat navSat = new GpsSat();
                GLONav tmpGLOnav = new GLONav();
                // Each record begins with a line whose first column is a system letter. The rest
                // of a record's lines are read inside its branch.
                while (!file.EndOfStream)
                {
                    strLine = file.ReadLine();
                    // Lines under 20 characters cannot hold a PRN and time, and are skipped.
                    if (strLine.Length < 20) continue;
                    // Shorter lines are padded to 80, so the fixed-column reads of the first
                    // record line stay in range.
                    if (strLine.Length < 80)
                    {
                        strLine = strLine.PadRight(80);
                    }
                    // Orbit lines start with spaces, so one left over from a dropped record
                    // matches no branch.
                    string sys = strLine.Substring(0, 1);
                    if (sys == "G")
                    {
                        navSat = new GpsSat();
                        // PRN from columns 1-2. A failure skips the line.
                        if (!short.TryParse(strLine.Substring(1, 2), out navSat.Prn))
                            continue;
                        GPStime t = new GPStime();
                        // Clock reference time from columns 3-22.
                        if (!StrToGPStime(strLine.Substring(3, 20), ref t))
                            continue;
                        navSat.TOC = t.datetime;
                        try
                        {
                            // Clock bias, drift and drift rate in 19-character fields at columns
                            // 23, 42 and 61. Every orbit line below uses the same layout after a
                            // 4-column indent.
                            navSat.Clockd = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));
                            navSat.Clockv = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));
                            navSat.Clocka = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));

                            // Each orbit line is padded to 80 before slicing. A null line at end
                            // of file makes PadRight throw, which drops the record through the
                            // catch.
                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.IODE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));         // IODE
                            navSat.Crs = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));       // Crs
                            navSat.deltan = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));       // 卫星平均角速度与计算值之差
                            navSat.M0 = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));         // 平近点角


                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.Cuc = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 纬度幅角的余弦调和改正项的幅度(rad)
                            navSat.E = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道偏心率
                            navSat.Cus = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 纬度幅角的正弦调和改正项的幅度(rad)
                            navSat.sA = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 长半径的平方根

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.TOE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 星历表参考时间(s,GPS周内秒)
                            navSat.Cic = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道倾角余弦调和改正项的幅度(rad)
                            navSat.Omega = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 参考时刻的升交点赤经(rad)
                            navSat.Cis = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 轨道倾角正弦调和改正项的幅度(rad)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.I0 = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 参考时刻的轨道倾角(rad)
                            navSat.Crc = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道半径余弦调和改正项的幅度(m)
                            navSat.W = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 近地点角距(rad)
                            navSat.Omegadot = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 升交点赤经变化率(rad/sec)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            // From this line on, fields use TryParse, so an unreadable value
                            // becomes 0 instead of dropping the record.
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Idot);  // 轨道倾角变化率(rad/sec)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.L2);  //  码相关数据
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.GpsWeek);  //   GPS周数     (无模糊度)
                            double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.L2P);  //   L2 P码数据标志

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.SateN);  //   卫星精度 (m)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.SateHealth);  //   卫星健康状况
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.TGD);  //   TGD(s)
                            double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.IODC);  //   IODC


                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            // Only the first field of the last line is read.
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Tom);  // 发送电文时间
                        }
                        catch (Exception)
                        {
                            // A failed conversion drops this record. Its remaining lines have not
                            // been read, but they start with spaces and match no system letter in
                            // the outer loop.
                            continue;
                        }

                        // Only fully read records reach the list.
                        gpssat.Add(navSat);
                        //  GLONASS
                    }
                    else if (sys == "R")
                    {
                        // Each GLONASS record starts from a fresh object.
                        tmpGLOnav = new GLONav();
                        // The header's leap seconds are stamped on every record, so the header has
                        // to be read first.
                        tmpGLOnav.leapseconds = (int)nfileHeader.LeapSeconds;
                        if (!Int32.TryParse(strLine.Substring(1, 2), out tmpGLOnav.prn))
                            continue;

                        GPStime tmpTime = new GPStime();
                        if (!StrToGPStime(strLine.Substring(3, 20), ref tmpTime))
                            continue;
                        tmpGLOnav.referenceTime = tmpTime;
                        // Tb is derived from the reference time by Constant.GetTKFromUTC.
                        tmpGLOnav.Tb = Constant.GetTKFromUTC(tmpTime);
                        try
                        {
                            tmpGLOnav.TauN = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // TauN
                            tmpGLOnav.GammaN = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     // GammaN
                            tmpGLOnav.Tk = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // 帧时间 (UTC)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            tmpGLOnav.x = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));     // x (km)
                            tmpGLOnav.u = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // (km/s)
                            tmpGLOnav.xls = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     //(km/s2)
                            tmpGLOnav.status = (int)Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // status (0=OK)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            tmpGLOnav.y = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));     // y (km)
                            tmpGLOnav.v = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // (km/s)
                            tmpGLOnav.yls = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     //(km/s2)
                            tmpGLOnav.channel = (int)Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // health (0 = normal)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            tmpGLOnav.z = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));     // z
                            tmpGLOnav.w = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));
                            tmpGLOnav.zls = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));
                            tmpGLOnav.rundays = (int)Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));

                            // Added inside the try, so a record with any unreadable field is not
                            // kept.
                            glonavs.Add(tmpGLOnav);
                        }
                        catch (Exception)
                        {
                            continue;
                        }

                    }
                    else if (sys == "C")
                    {
                        // BDS records share the GpsSat container with GPS.
                        navSat = new GpsSat();
                        if (!short.TryParse(strLine.Substring(1, 2), out navSat.Prn))
                            continue;

                        GPStime t = new GPStime();
                        if (!StrToGPStime(strLine.Substring(3, 20), ref t))
                            continue;
                        // A week below 1356 gets 1356 added to t.Week before TOC is taken from
                        // t.datetime; week 800 becomes 2156.
                        if (t.Week < 1356)
                        {
                            t.Week += 1356;
                        }
                        navSat.TOC = t.datetime;
                        try
                        {
                            navSat.Clockd = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));  // 卫星时钟修正(s)
                            navSat.Clockv = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));  // 卫星时钟修正(s/s)
                            navSat.Clocka = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));  // 卫星时钟修正(s/s2)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.IODE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));         // AODE
                            navSat.Crs = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));       // Crs
                            navSat.deltan = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));       // 卫星平均角速度与计算值之差
                            navSat.M0 = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));         // 平近点角

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.Cuc = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 纬度幅角的余弦调和改正项的幅度(rad)
                            navSat.E = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道偏心率
                            navSat.Cus = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 纬度幅角的正弦调和改正项的幅度(rad)
                            navSat.sA = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 长半径的平方根

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.TOE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 星历表参考时间(s,BDT周内秒)
                            navSat.Cic = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道倾角余弦调和改正项的幅度(rad)
                            navSat.Omega = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 参考时刻的升交点赤经(rad)
                            navSat.Cis = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 轨道倾角正弦调和改正项的幅度(rad)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.I0 = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 参考时刻的轨道倾角(rad)
                            navSat.Crc = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道半径余弦调和改正项的幅度(m)
                            navSat.W = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 近地点角距(rad)
                            navSat.Omegadot = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 升交点赤经变化率(rad/sec)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Idot);  // 轨道倾角变化率(rad/sec)
                            //  BDT数据为连续值
                            double dsigtype = 0;
                            // The second field is read as a number and stored as an integer signal
                            // type.
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out dsigtype);  //  数据源
                            navSat.SigType = (int)dsigtype;
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.GpsWeek);  //   GPS周数     (无模糊度)
                            // The padded line is always longer than 61. The fourth field goes to
                            // deltnDot, which is zeroed when the signal type is 0.
                            if (strLine.Length > 61)
                            {
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.deltnDot);  //   dot{Δn} 平均运动率差 
                                if (navSat.SigType == 0)
                                {
                                    navSat.deltnDot = 0;
                                }
                            }
                            // The week field gets the same 1356 offset when it is below 1356.
                            if (navSat.GpsWeek < 1356)
                            {
                                navSat.GpsWeek += 1356;
                            }

                            // The same fourth field is read again into L2P.
                            if (strLine.Length > 61)
                            {
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.L2P);  // 待定 备用
                            }
                            else
                            {
                                navSat.L2P = 0;
                            }
                            // Accuracy, health and both group delays.
                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.SateN);  //   卫星精度 (m)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.SateHealth);  //   卫星健康状况
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.TGD);  //   TGD_B1I, B3I(s)  控制星上在B3I和B1I上播发的群延迟修正信息
                            double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.TGD2);  //   TGD_B2I/B2b (s)
                            
                            // The last line is not padded. It needs at least 42 characters for Tom
                            // and IODC, or the record is dropped.
                            strLine = file.ReadLine();
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Tom);  // 发送电文时间
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.IODC);  // AODC
                            // The inner try lets a line too short for Isc and Adot keep the
                            // record, with those two fields left as the new GpsSat had them.
                            try
                            {
                                double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.Isc);  // ISC_B1CD
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.Adot);  //Adot
                            }
                            catch (Exception)
                            {
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }

                        //  中圆轨道卫星和倾斜轨道卫星根据文件内容有可能读出的是dot{A}, 参照RTKLIB中的处理，对中圆、倾斜轨道卫星进行修正
                        //  非参考星获得的为 dot{A}
                        if (Math.Abs(navSat.sA) < 4000 && navSat.Adot != 0)
                        {
                            // When sA is under 4000 in magnitude and Adot is non-zero, sA is
                            // rebuilt as the square root of a constant plus the value read. One
                            // constant applies to the PRNs listed here, another to all others. A
                            // value of 100 for PRN 20 gives sqrt(27906200) ≈ 5282.6; for PRN 5 it
                            // gives sqrt(42162300) ≈ 6493.2.
                            if (((navSat.Prn <= 10 && navSat.Prn >= 1) || navSat.Prn == 13 || navSat.Prn == 16 || navSat.Prn == 38 ||
                                navSat.Prn == 39 || navSat.Prn == 40 || navSat.Prn == 59 || navSat.Prn == 60))//GEO/IGSO
                            {
                                navSat.sA = Math.Sqrt(42162200 + navSat.sA);
                            }
                            else                                            //  MEO
                            {
                                navSat.sA = Math.Sqrt(27906100 + navSat.sA);
                            }
                        }
                        // Records that fail to parse never reach this list.
                        bdssat.Add(navSat);
                    }
                    else if (sys == "E")
                    {
                        // Galileo records use the GPS layout, with their own meaning for some
                        // fields.
                        navSat = new GpsSat();
                        if (!short.TryParse(strLine.Substring(1, 2), out navSat.Prn))
                            continue;

                        GPStime t = new GPStime();
                        if (!StrToGPStime(strLine.Substring(3, 20), ref t))
                            continue;

                        // No week adjustment for Galileo.
                        navSat.TOC = t.datetime;
                        try
                        {
                            navSat.Clockd = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // 卫星时钟修正(s)
                            navSat.Clockv = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     // 卫星时钟修正(s/s)
                            navSat.Clocka = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // 卫星时钟修正(s/s2)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.IODE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));         // IODE
                            navSat.Crs = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));       // Crs
                            navSat.deltan = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));       // 卫星平均角速度与计算值之差
                            navSat.M0 = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));         // 平近点角


                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.Cuc = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 纬度幅角的余弦调和改正项的幅度(rad)
                            navSat.E = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道偏心率
                            navSat.Cus = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 纬度幅角的正弦调和改正项的幅度(rad)
                            navSat.sA = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 长半径的平方根

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.TOE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 星历表参考时间(s,GPS周内秒)
                            navSat.Cic = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道倾角余弦调和改正项的幅度(rad)
                            navSat.Omega = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 参考时刻的升交点赤经(rad)
                            navSat.Cis = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 轨道倾角正弦调和改正项的幅度(rad)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.I0 = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 参考时刻的轨道倾角(rad)
                            navSat.Crc = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道半径余弦调和改正项的幅度(m)
                            navSat.W = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 近地点角距(rad)
                            navSat.Omegadot = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 升交点赤经变化率(rad/sec)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Idot);  // 轨道倾角变化率(rad/sec)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.L2);  //  Data sources
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.GpsWeek);  //   GPS周数     (无模糊度)
                            // Always true for a padded line.
                            if (strLine.Length > 61)
                            {
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.L2P);
                            }
                            else
                            {
                                navSat.L2P = 0;
                            }
                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.SateN);  //   卫星精度 (m)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.SateHealth);  //   卫星健康状况
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.TGD);  //   TGD2(s)
                            double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.IODC);  //   AODC (5)


                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Tom);  // 发送电文时间
                        }
                        catch (Exception)
                        {
                            continue;
                        }

                        // Stored for conversion to GALNav.
                        galileosat.Add(navSat);
                    }

                    // QZSS records follow the GPS layout line for line.
                    if (sys == "J")
                    {
                        navSat = new GpsSat();
                        if (!short.TryParse(strLine.Substring(1, 2), out navSat.Prn))
                            continue;

                        GPStime t = new GPStime();
                        if (!StrToGPStime(strLine.Substring(3, 20), ref t))
                            continue;

                        navSat.TOC = t.datetime;
                        try
                        {
                            navSat.Clockd = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // 卫星时钟修正(s)
                            navSat.Clockv = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     // 卫星时钟修正(s/s)
                            navSat.Clocka = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // 卫星时钟修正(s/s2)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.IODE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));         // IODE
                            navSat.Crs = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));       // Crs
                            navSat.deltan = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));       // 卫星平均角速度与计算值之差
                            navSat.M0 = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));         // 平近点角


                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.Cuc = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 纬度幅角的余弦调和改正项的幅度(rad)
                            navSat.E = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道偏心率
                            navSat.Cus = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 纬度幅角的正弦调和改正项的幅度(rad)
                            navSat.sA = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 长半径的平方根

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.TOE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 星历表参考时间(s,GPS周内秒)
                            navSat.Cic = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道倾角余弦调和改正项的幅度(rad)
                            navSat.Omega = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 参考时刻的升交点赤经(rad)
                            navSat.Cis = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 轨道倾角正弦调和改正项的幅度(rad)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.I0 = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 参考时刻的轨道倾角(rad)
                            navSat.Crc = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道半径余弦调和改正项的幅度(m)
                            navSat.W = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 近地点角距(rad)
                            navSat.Omegadot = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 升交点赤经变化率(rad/sec)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Idot);  // 轨道倾角变化率(rad/sec)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.L2);  //  码相关数据
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.GpsWeek);  //   GPS周数     (无模糊度)
                            double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.L2P);  //   L2 P码数据标志


                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.SateN);  //   卫星精度 (m)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.SateHealth);  //   卫星健康状况
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.TGD);  //   TGD(s)
                            double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.IODC);  //   IODC

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Tom);  // 发送电文时间
                        }
                        catch (Exception)
                        {
                            continue;
                        }

                        // Converted to NavData like GPS records.
                        qzsssat.Add(navSat);
                    }
                }

                // The reader is closed before conversion. The finally closes it again, which has
                // no further effect.
                file.Close();
                //   对导航文件的卫星数据进行相应的计算并保存
                for (int i = 0; i < gpssat.Count; i++)
                {
                    // One NavData per parsed GPS record, in file order.
                    NavData navdata = new NavData();
                    navdata.ulPRN = (ulong)(gpssat[i].Prn);

                    // TOC is rebuilt as a GPStime including milliseconds (12 s and 500 ms give
                    // 12.5 s), then split into seconds of week and week for lToc and lWeek.
                    GPStime t = new GPStime(gpssat[i].TOC.Year, gpssat[i].TOC.Month, gpssat[i].TOC.Day, gpssat[i].TOC.Hour, gpssat[i].TOC.Minute, gpssat[i].TOC.Second + gpssat[i].TOC.Millisecond / 1000.0);
                    navdata.lToc = t.Second;
                    navdata.lWeek = t.Week;
                    navdata.dAf2 = gpssat[i].Clocka;
                    navdata.dAf1 = gpssat[i].Clockv;
                    navdata.dAf0 = gpssat[i].Clockd;
                    // IODE is truncated to an int.
                    navdata.iIODE = (int)gpssat[i].IODE;            // IODE
                    navdata.dCrs = gpssat[i].Crs;
                    navdata.dDlta_N = gpssat[i].deltan;
                    navdata.dM0 = gpssat[i].M0;
                    navdata.dCuc = gpssat[i].Cuc;
                    navdata.dE = gpssat[i].E;
                    navdata.dCus = gpssat[i].Cus;
                    navdata.dSqr_A = gpssat[i].sA;
                    navdata.lToe = gpssat[i].TOE;
                    navdata.dCic = gpssat[i].Cic;
                    navdata.dOmega = gpssat[i].Omega;
                    navdata.dCis = gpssat[i].Cis;
                    navdata.dI = gpssat[i].I0;
                    navdata.dCrc = gpssat[i].Crc;
                    navdata.dW = gpssat[i].W;
                    navdata.dOmegaDot = gpssat[i].Omegadot;
                    navdata.dIdot = gpssat[i].Idot;
                    navdata.iL2 = (int)gpssat[i].L2;
                    // The week field read as a double is cast to ulong.
                    navdata.ulRefWeek = (ulong)gpssat[i].GpsWeek;      // 参考时间 (GPS time)
                    navdata.iL2p = (int)gpssat[i].L2P;
                    navdata.dSatPrec = gpssat[i].SateN;   // 卫星精度(m)
                    navdata.iSatHealth = (int)gpssat[i].SateHealth;      // SV Health
                    navdata.dTGD = gpssat[i].TGD;     // TGD
                    navdata.dIODC = (int)gpssat[i].IODC;     // IODC
                    // referenceTime is built from the week field and toe, not from TOC.
                    navdata.referenceTime = new GPStime((int)navdata.ulRefWeek, navdata.lToe);
                    navs.Add(navdata);
                }
                //  顺序存储时 BDT排在BDS之后，添加完GPS及GLONASS后，添加BDS
                for (int i = 0; i < bdssat.Count; i++)
                {
                    // BDS records convert TOC through GPStime's own constructor. They also carry
                    // Adot, deltnDot, the second group delay, Tom, signal type and ISC.
                    CMPNav navdata = new CMPNav();
                    navdata.ulPRN = (ulong)(bdssat[i].Prn);

                    GPStime t = new GPStime(bdssat[i].TOC);
                    navdata.lToc = t.Second;
                    navdata.lWeek = t.Week;
                    navdata.dAf2 = bdssat[i].Clocka;
                    navdata.dAf1 = bdssat[i].Clockv;
                    navdata.dAf0 = bdssat[i].Clockd;
                    navdata.iIODE = (int)bdssat[i].IODE;            // AODE
                    navdata.dCrs = bdssat[i].Crs;
                    navdata.dDlta_N = bdssat[i].deltan;
                    navdata.dM0 = bdssat[i].M0;
                    navdata.dCuc = bdssat[i].Cuc;
                    navdata.dE = bdssat[i].E;
                    navdata.dCus = bdssat[i].Cus;
                    navdata.dSqr_A = bdssat[i].sA;
                    navdata.lToe = bdssat[i].TOE;
                    navdata.dCic = bdssat[i].Cic;
                    navdata.dOmega = bdssat[i].Omega;
                    navdata.dCis = bdssat[i].Cis;
                    navdata.dI = bdssat[i].I0;
                    navdata.dCrc = bdssat[i].Crc;
                    navdata.dW = bdssat[i].W;
                    navdata.dOmegaDot = bdssat[i].Omegadot;
                    navdata.dIdot = bdssat[i].Idot;
                    // Adot is the value read from the file, also when it triggered the sA rebuild
                    // above.
                    navdata.Adot = bdssat[i].Adot;
                    navdata.ulRefWeek = (ulong)bdssat[i].GpsWeek; // 参考时间 (GPS time)
                    navdata.deltnDot = bdssat[i].deltnDot;
                    navdata.dSatPrec = bdssat[i].SateN;   // 卫星精度(m)
                    navdata.iSatHealth = (int)bdssat[i].SateHealth;      // SV Health
                    navdata.dTGD = bdssat[i].TGD;     // TGD
                    navdata.dTGD2 = bdssat[i].TGD2;     // TGD_2
                    navdata.tom = bdssat[i].Tom;     // Tom
                    // IODC is kept as a double for BDS, unlike the int cast for GPS.
                    navdata.dIODC = bdssat[i].IODC;     // AODC
                    navdata.SigType = bdssat[i].SigType; // Signal Type (0/1)
                    navdata.ISC1 = bdssat[i].Isc; // ISC_B1CD
                    // Built from the adjusted week and toe.
                    navdata.referenceTime = new GPStime((int)navdata.ulRefWeek, navdata.lToe);
                    Cmpnavs.Add(navdata);
                }
                //  顺序存储时 Galileo排在BDS之后，添加完BDS后，添加GALILEO
                for (int i = 0; i < galileosat.Count; i++)
                {
                    // Galileo records keep their single group delay in dTGD[0].
                    GALNav navdata = new GALNav();
                    navdata.ulPRN = (ulong)(galileosat[i].Prn);
                    // TOC converted with milliseconds, as for GPS.
                    GPStime t = new GPStime(galileosat[i].TOC.Year, galileosat[i].TOC.Month, galileosat[i].TOC.Day, galileosat[i].TOC.Hour, galileosat[i].TOC.Minute, galileosat[i].TOC.Second + galileosat[i].TOC.Millisecond / 1000.0);
                    navdata.lToc = t.Second;
                    navdata.lWeek = t.Week;
                    navdata.dAf2 = galileosat[i].Clocka;
                    navdata.dAf1 = galileosat[i].Clockv;
                    navdata.dAf0 = galileosat[i].Clockd;
                    navdata.iIODE = (int)galileosat[i].IODE;            // AODE
                    navdata.dCrs = galileosat[i].Crs;
                    navdata.dDlta_N = galileosat[i].deltan;
                    navdata.dM0 = galileosat[i].M0;
                    navdata.dCuc = galileosat[i].Cuc;
                    navdata.dE = galileosat[i].E;
                    navdata.dCus = galileosat[i].Cus;
                    navdata.dSqr_A = galileosat[i].sA;
                    navdata.lToe = galileosat[i].TOE;
                    navdata.dCic = galileosat[i].Cic;
                    navdata.dOmega = galileosat[i].Omega;
                    navdata.dCis = galileosat[i].Cis;
                    navdata.dI = galileosat[i].I0;
                    navdata.dCrc = galileosat[i].Crc;
                    navdata.dW = galileosat[i].W;
                    navdata.dOmegaDot = galileosat[i].Omegadot;
                    navdata.dIdot = galileosat[i].Idot;
                    navdata.iL2 = (int)galileosat[i].L2;
                    navdata.ulRefWeek = (ulong)galileosat[i].GpsWeek; // 参考时间 (GPS time)
                    navdata.iL2p = (int)galileosat[i].L2P;
                    navdata.dSatPrec = galileosat[i].SateN;   // 卫星精度(m)
                    navdata.iSatHealth = (int)galileosat[i].SateHealth;      // SV Health
                    navdata.dTGD[0] = galileosat[i].TGD;     // TGD
                    navdata.dIODC = (int)galileosat[i].IODC;     // IODC
                    navdata.referenceTime = new GPStime((int)navdata.ulRefWeek, navdata.lToe);
                    Galnavs.Add(navdata);
                }

                //  顺序存储时 Qzss排在Galileo之后，添加完Galileo后，添加Qzss
                for (int i = 0; i < qzsssat.Count; i++)
                {
                    // QZSS records are converted exactly like GPS ones.
                    NavData navdata = new NavData();
                    navdata.ulPRN = (ulong)(qzsssat[i].Prn);

                    GPStime t = new GPStime(qzsssat[i].TOC.Year, qzsssat[i].TOC.Month, qzsssat[i].TOC.Day, qzsssat[i].TOC.Hour, qzsssat[i].TOC.Minute, qzsssat[i].TOC.Second + qzsssat[i].TOC.Millisecond / 1000.0);
                    navdata.lToc = t.Second;
                    navdata.lWeek = t.Week;
                    navdata.dAf2 = qzsssat[i].Clocka;
                    navdata.dAf1 = qzsssat[i].Clockv;
                    navdata.dAf0 = qzsssat[i].Clockd;
                    navdata.iIODE = (int)qzsssat[i].IODE;            // IODE
                    navdata.dCrs = qzsssat[i].Crs;
                    navdata.dDlta_N = qzsssat[i].deltan;
                    navdata.dM0 = qzsssat[i].M0;
                    navdata.dCuc = qzsssat[i].Cuc;
                    navdata.dE = qzsssat[i].E;
                    navdata.dCus = qzsssat[i].Cus;
                    navdata.dSqr_A = qzsssat[i].sA;
                    navdata.lToe = qzsssat[i].TOE;
                    navdata.dCic = qzsssat[i].Cic;
                    navdata.dOmega = qzsssat[i].Omega;
                    navdata.dCis = qzsssat[i].Cis;
                    navdata.dI = qzsssat[i].I0;
                    navdata.dCrc = qzsssat[i].Crc;
                    navdata.dW = qzsssat[i].W;
                    navdata.dOmegaDot = qzsssat[i].Omegadot;
                    navdata.dIdot = qzsssat[i].Idot;
                    navdata.iL2 = (int)qzsssat[i].L2;
                    navdata.ulRefWeek = (ulong)qzsssat[i].GpsWeek; // 参考时间 (GPS time)
                    navdata.iL2p = (int)qzsssat[i].L2P;
                    navdata.dSatPrec = qzsssat[i].SateN;   // 卫星精度(m)
                    navdata.iSatHealth = (int)qzsssat[i].SateHealth;      // SV Health
                    navdata.dTGD = qzsssat[i].TGD;     // TGD
                    navdata.dIODC = (int)qzsssat[i].IODC;     // IODC
                    navdata.referenceTime = new GPStime((int)navdata.ulRefWeek, navdata.lToe);
                    Qzsnavs.Add(navdata);
                }

                // Success even when no record matched any system.
                return true;
            }
            catch (Exception)
            {
                // Clears every list passed in, including entries the caller had before.
                navs.Clear();
                glonavs.Clear();
                Cmpnavs.Clear();
                Galnavs.Clear();
                Qzsnavs.Clear();
                return false;
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        /// <summary>
        /// Reads only GLONASS records from a navigation file into glonavs, after taking ionosphere
        /// and leap second values from the header. Record lines are not padded here, so each one
        /// must reach column 80 or the record is skipped. An exception outside a record clears
        /// glonavs, earlier entries included, and returns false. An empty path ends the same way,
        /// since the reader cannot be opened.
        /// </summary>
        public static bool LoadGLONavFile(string FILESTRING, ref List<GLONav> glonavs, ref NFileHeader nfileHeader)
        {
            StreamReader file = null;
            try
            {
                string strLine = "";
                //   读取导航文件头部信息
                bool isHeadEnd = false;
                // No empty-path shortcut: an empty path throws here and reaches the catch.
                file = new StreamReader(FILESTRING);
                // Header handling is the same as in LoadNavFile.
                while (!isHeadEnd)
                {
                    strLine = file.ReadLine();
                    if (strLine == null)
                    {
                        break;
                    }
                    #region
                    if (strLine.IndexOf("END OF HEADER") != -1)
                    {
                        isHeadEnd = true;
                    }
                    else if (strLine.IndexOf("IONOSPHERIC CORR") != -1 && strLine.IndexOf("GPSA") != -1)
                    {
                        nfileHeader.A0 = Convert.ToDouble(strLine.Substring(5, 12).Replace("D", "E"));
                        nfileHeader.A1 = Convert.ToDouble(strLine.Substring(17, 12).Replace("D", "E"));
                        nfileHeader.A2 = Convert.ToDouble(strLine.Substring(29, 12).Replace("D", "E"));
                        nfileHeader.A3 = Convert.ToDouble(strLine.Substring(41, 12).Replace("D", "E"));
                    }
                    else if (strLine.IndexOf("IONOSPHERIC CORR") != -1 && strLine.IndexOf("GPSB") != -1)
                    {
                        nfileHeader.B0 = Convert.ToDouble(strLine.Substring(5, 12).Replace("D", "E"));
                        nfileHeader.B1 = Convert.ToDouble(strLine.Substring(17, 12).Replace("D", "E"));
                        nfileHeader.B2 = Convert.ToDouble(strLine.Substring(29, 12).Replace("D", "E"));
                        nfileHeader.B3 = Convert.ToDouble(strLine.Substring(41, 12).Replace("D", "E"));
                    }
                    #endregion
                    else if (strLine.IndexOf("LEAP SECONDS") != -1)
                    {
                        int leapseconds = 0;
                        if (int.TryParse(strLine.Substring(0, 6), out leapseconds))
                        {
                            nfileHeader.LeapSeconds = leapseconds;
                        }
                    }
                }
                // Appends to glonavs without clearing it first.
                while (!file.EndOfStream)
                {
                    strLine = file.ReadLine();
                    // A record start needs 42 characters and an R in column 0. All other lines are
                    // passed over, the orbit lines of skipped records included.
                    if (strLine.Length >= 42 && strLine.Substring(0, 1) == "R")
                    {
                        GLONav tmpGLOnav = new GLONav();
                        // Leap seconds come from the header read above.
                        tmpGLOnav.leapseconds = (int)nfileHeader.LeapSeconds;
                        if (!Int32.TryParse(strLine.Substring(1, 2), out tmpGLOnav.prn))
                            continue;

                        GPStime tmpTime = new GPStime();
                        if (!StrToGPStime(strLine.Substring(3, 20), ref tmpTime))
                            continue;
                        tmpGLOnav.referenceTime = tmpTime;
                        // Tb is derived by Constant.GetTKFromUTC.
                        tmpGLOnav.Tb = Constant.GetTKFromUTC(tmpTime);
                        try
                        {
                            tmpGLOnav.TauN = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // TauN
                            tmpGLOnav.GammaN = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     // GammaN
                            tmpGLOnav.Tk = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // 帧时间 (UTC)

                            // Orbit lines are sliced unpadded, so a line shorter than 80
                            // characters throws and drops the record.
                            strLine = file.ReadLine();
                            tmpGLOnav.x = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));     // x (km)
                            tmpGLOnav.u = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // (km/s)
                            tmpGLOnav.xls = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     //(km/s2)
                            tmpGLOnav.status = (int)Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // status (0=OK)

                            strLine = file.ReadLine();
                            tmpGLOnav.y = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));     // y (km)
                            tmpGLOnav.v = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // (km/s)
                            tmpGLOnav.yls = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     //(km/s2)
                            tmpGLOnav.channel = (int)Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // health (0 = normal)

                            strLine = file.ReadLine();
                            tmpGLOnav.z = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));     // z
                            tmpGLOnav.w = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));
                            tmpGLOnav.zls = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));
                            tmpGLOnav.rundays = (int)Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));

                            // Only complete records are added.
                            glonavs.Add(tmpGLOnav);
                        }
                        catch (Exception)
                        {
                            // The dropped record's remaining lines are skipped by the R test.
                            continue;
                        }
                    }
                }
                // Returns true even when no GLONASS record was found.
                file.Close();
                return true;
            }
            catch (Exception)
            {
                // Clears the list, including entries the caller had before.
                glonavs.Clear();
                return false;
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        /// <summary>
        /// Reads only BDS records into Cmpnavs. A first line whose version field starts with 2 is
        /// rejected, and leap seconds below 14 are raised by 14. Returns false when no record was
        /// read, leaving Cmpnavs untouched. An exception outside a record clears Cmpnavs and
        /// returns false.
        /// </summary>
        public static bool LoadCMPNFile(string FILESTRING, ref List<CMPNav> Cmpnavs, ref NFileHeader nfileHeader)
        {
            StreamReader file = null;
            try
            {
                // Counts header lines so the version test applies only to the first one.
                int idLine = -1;
                string strLine = "";

                bool isHeadEnd = false;
                // An empty or unreadable path throws here and ends in the catch.
                file = new StreamReader(FILESTRING);
                while (!isHeadEnd)
                {
                    strLine = file.ReadLine();
                    if (strLine == null)
                    {
                        break;
                    }
                    // idLine is 0 on the first header line.
                    idLine++;
                    // Only the first line is checked: columns 0-8, trimmed, starting with 2 end
                    // the load with false before anything is added. A first line shorter than 9
                    // characters throws and ends through the catch.
                    if (strLine.Substring(0, 9).Trim().StartsWith("2") && idLine == 0)//    RINEX2已舍弃
                    {
                        return false;
                    }

                    #region
                    // The remaining header handling matches LoadNavFile.
                    if (strLine.IndexOf("END OF HEADER") != -1)
                    {
                        isHeadEnd = true;
                    }
                    else if (strLine.IndexOf("IONOSPHERIC CORR") != -1 && strLine.IndexOf("GPSA") != -1)
                    {
                        nfileHeader.A0 = Convert.ToDouble(strLine.Substring(5, 12).Replace("D", "E"));
                        nfileHeader.A1 = Convert.ToDouble(strLine.Substring(17, 12).Replace("D", "E"));
                        nfileHeader.A2 = Convert.ToDouble(strLine.Substring(29, 12).Replace("D", "E"));
                        nfileHeader.A3 = Convert.ToDouble(strLine.Substring(41, 12).Replace("D", "E"));
                    }
                    else if (strLine.IndexOf("IONOSPHERIC CORR") != -1 && strLine.IndexOf("GPSB") != -1)
                    {
                        nfileHeader.B0 = Convert.ToDouble(strLine.Substring(5, 12).Replace("D", "E"));
                        nfileHeader.B1 = Convert.ToDouble(strLine.Substring(17, 12).Replace("D", "E"));
                        nfileHeader.B2 = Convert.ToDouble(strLine.Substring(29, 12).Replace("D", "E"));
                        nfileHeader.B3 = Convert.ToDouble(strLine.Substring(41, 12).Replace("D", "E"));
                    }
                    #endregion
                    else if (strLine.IndexOf("LEAP SECONDS") != -1)
                    {
                        int leapseconds = 0;
                        // Leap seconds from the first 6 columns.
                        if (int.TryParse(strLine.Substring(0, 6), out leapseconds))
                        {
                            // A value below 14 is raised by 14: 4 becomes 18, while 18 stays 18.
                            if (leapseconds < 14)
                                leapseconds += 14;
                            nfileHeader.LeapSeconds = leapseconds;
                        }
                    }
                }
                // Parsed records wait here until the file is closed.
                List<GpsSat> bdssat = new List<GpsSat>();
                GpsSat navSat = new GpsSat();
                while (!file.EndOfStream)
                {
                    strLine = file.ReadLine();
                    // A record start needs 42 characters and a C in column 0.
                    if (strLine.Length >= 42 && strLine.Substring(0, 1) == "C")
                    {
                        navSat = new GpsSat();
                        if (!short.TryParse(strLine.Substring(1, 2), out navSat.Prn))
                            continue;

                        GPStime t = new GPStime();
                        if (!StrToGPStime(strLine.Substring(3, 20), ref t))
                            continue;
                        // A week below 1356 gets 1356 added before TOC is taken.
                        if (t.Week < 1356)
                        {
                            t.Week += 1356;
                        }
                        navSat.TOC = t.datetime;
                        try
                        {
                            // The first record line is not padded, so it must reach column 80 for
                            // Clocka. A shorter one drops the record.
                            navSat.Clockd = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));  // 卫星时钟修正(s)
                            navSat.Clockv = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));  // 卫星时钟修正(s/s)
                            navSat.Clocka = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));  // 卫星时钟修正(s/s2)

                            // Orbit lines are padded, as in LoadNavFile.
                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.IODE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));         // AODE
                            navSat.Crs = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));       // Crs
                            navSat.deltan = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));       // 卫星平均角速度与计算值之差
                            navSat.M0 = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));         // 平近点角

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.Cuc = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 纬度幅角的余弦调和改正项的幅度(rad)
                            navSat.E = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道偏心率
                            navSat.Cus = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 纬度幅角的正弦调和改正项的幅度(rad)
                            navSat.sA = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 长半径的平方根

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.TOE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 星历表参考时间(s,BDT周内秒)
                            navSat.Cic = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道倾角余弦调和改正项的幅度(rad)
                            navSat.Omega = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 参考时刻的升交点赤经(rad)
                            navSat.Cis = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 轨道倾角正弦调和改正项的幅度(rad)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            navSat.I0 = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 参考时刻的轨道倾角(rad)
                            navSat.Crc = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道半径余弦调和改正项的幅度(m)
                            navSat.W = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 近地点角距(rad)
                            navSat.Omegadot = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 升交点赤经变化率(rad/sec)

                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Idot);  // 轨道倾角变化率(rad/sec)
                            //  BDT数据为连续值
                            double dsigtype = 0;
                            // Signal type, week and the fourth field are read as in LoadNavFile.
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out dsigtype);  //  数据源
                            navSat.SigType = (int)dsigtype;
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.GpsWeek);  //   GPS周数     (无模糊度)
                            if (strLine.Length > 61)
                            {
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.deltnDot);  //   dot{Δn}
                                if (navSat.SigType == 0)
                                {
                                    navSat.deltnDot = 0;
                                }
                            }
                            // Same week offset on the week field.
                            if (navSat.GpsWeek < 1356)
                            {
                                navSat.GpsWeek += 1356;
                            }

                            if (strLine.Length > 61)
                            {
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.L2P);  // 待定 备用
                            }
                            else
                            {
                                navSat.L2P = 0;
                            }
                            strLine = file.ReadLine();
                            strLine = strLine.PadRight(80);
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.SateN);  //   卫星精度 (m)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.SateHealth);  //   卫星健康状况
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.TGD);  //   TGD_B1I, B3I(s)  控制星上在B3I和B1I上播发的群延迟修正信息
                            double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.TGD2);  //   TGD_B2I/B2b (s)

                            // The last line is unpadded. Tom and IODC need 42 characters, and Isc
                            // and Adot are skipped quietly when the line is shorter.
                            strLine = file.ReadLine();
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Tom);  // 发送电文时间
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.IODC);  // AODC
                            try
                            {
                                double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.Isc);  // ISC_B1CD
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.Adot);  //Adot
                            }
                            catch (Exception)
                            {
                            }
                        }
                        catch (Exception)
                        {
                            // Dropped records leave their remaining lines to be skipped by the C
                            // test.
                            continue;
                        }

                        //  中圆轨道卫星和倾斜轨道卫星根据文件内容有可能读出的是dot{A}, 参照RTKLIB中的处理，对中圆、倾斜轨道卫星进行修正
                        //  非参考星获得的为 dot{A}
                        if (Math.Abs(navSat.sA) < 4000 && navSat.Adot != 0)
                        {
                            // Same sA rebuild as in LoadNavFile, for the same PRN grouping.
                            if (((navSat.Prn <= 10 && navSat.Prn >= 1) || navSat.Prn == 13 || navSat.Prn == 16 || navSat.Prn == 38 ||
                                navSat.Prn == 39 || navSat.Prn == 40 || navSat.Prn == 59 || navSat.Prn == 60))//GEO/IGSO
                            {
                                navSat.sA = Math.Sqrt(42162200 + navSat.sA);
                            }
                            else                                            //  MEO
                            {
                                navSat.sA = Math.Sqrt(27906100 + navSat.sA);
                            }
                        }
                        bdssat.Add(navSat);
                    }
                }

                file.Close();
                // No BDS record means failure; the caller's list is left untouched.
                if (bdssat.Count <= 0)
                {
                    return false;
                }
                // Converted in file order, as in LoadNavFile.
                for (int i = 0; i < bdssat.Count; i++)
                {
                    CMPNav navdata = new CMPNav();
                    navdata.ulPRN = (ulong)(bdssat[i].Prn);

                    // TOC converted through GPStime's own constructor.
                    GPStime t = new GPStime(bdssat[i].TOC);
                    navdata.lToc = t.Second;
                    navdata.lWeek = t.Week;
                    navdata.dAf2 = bdssat[i].Clocka;
                    navdata.dAf1 = bdssat[i].Clockv;
                    navdata.dAf0 = bdssat[i].Clockd;
                    navdata.iIODE = (int)bdssat[i].IODE;            // IODE
                    navdata.dCrs = bdssat[i].Crs;
                    navdata.dDlta_N = bdssat[i].deltan;
                    navdata.dM0 = bdssat[i].M0;
                    navdata.dCuc = bdssat[i].Cuc;
                    navdata.dE = bdssat[i].E;
                    navdata.dCus = bdssat[i].Cus;
                    navdata.dSqr_A = bdssat[i].sA;
                    navdata.lToe = bdssat[i].TOE;
                    navdata.dCic = bdssat[i].Cic;
                    navdata.dOmega = bdssat[i].Omega;
                    navdata.dCis = bdssat[i].Cis;
                    navdata.dI = bdssat[i].I0;
                    navdata.dCrc = bdssat[i].Crc;
                    navdata.dW = bdssat[i].W;
                    navdata.dOmegaDot = bdssat[i].Omegadot;
                    navdata.dIdot = bdssat[i].Idot;
                    navdata.Adot = bdssat[i].Adot;
                    navdata.ulRefWeek = (ulong)bdssat[i].GpsWeek; // 参考时间 (GPS time)
                    navdata.deltnDot = bdssat[i].deltnDot;
                    navdata.dSatPrec = bdssat[i].SateN;   // 卫星精度(m)
                    navdata.iSatHealth = (int)bdssat[i].SateHealth;      // SV Health
                    navdata.dTGD = bdssat[i].TGD;     // TGD
                    navdata.dTGD2 = bdssat[i].TGD2;     // TGD_2
                    navdata.tom = bdssat[i].Tom;     // Tom
                    navdata.dIODC = bdssat[i].IODC;     // AODC
                    navdata.SigType = bdssat[i].SigType; // Signal Type (0/1)
                    navdata.ISC1 = bdssat[i].Isc; // ISC_B1CD
                    navdata.referenceTime = new GPStime((int)navdata.ulRefWeek, navdata.lToe);
                    Cmpnavs.Add(navdata);
                }
                // True only when at least one record was converted.
                return true;
            }
            catch (Exception)
            {
                // Clears the list, including entries the caller had before.
                Cmpnavs.Clear();
                return false;
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        /// <summary>
        /// Reads only Galileo records into Galnavs, with the same header handling as LoadCMPNFile,
        /// leap second adjustment included. The first five record lines are read field by field
        /// behind length tests, the last two without them. Returns false when no record was read,
        /// or on an exception outside a record, which also clears Galnavs.
        /// </summary>
        public static bool LoadGALNFile(string FILESTRING, ref List<GALNav> Galnavs, ref NFileHeader nfileHeader)
        {
            StreamReader file = null;
            try
            {
                // Counts header lines so the version test applies only to the first one.
                int idLine = -1;
                string strLine = "";

                bool isHeadEnd = false;
                file = new StreamReader(FILESTRING);
                while (!isHeadEnd)
                {
                    strLine = file.ReadLine();
                    if (strLine == null)
                    {
                        break;
                    }
                    idLine++;
                    // Same first-line version test as LoadCMPNFile.
                    if (strLine.Substring(0, 9).Trim().StartsWith("2") && idLine == 0)//    RINEX2已舍弃
                    {
                        return false;
                    }

                    #region
                    if (strLine.IndexOf("END OF HEADER") != -1)
                    {
                        isHeadEnd = true;
                    }
                    else if (strLine.IndexOf("IONOSPHERIC CORR") != -1 && strLine.IndexOf("GPSA") != -1)
                    {
                        nfileHeader.A0 = Convert.ToDouble(strLine.Substring(5, 12).Replace("D", "E"));
                        nfileHeader.A1 = Convert.ToDouble(strLine.Substring(17, 12).Replace("D", "E"));
                        nfileHeader.A2 = Convert.ToDouble(strLine.Substring(29, 12).Replace("D", "E"));
                        nfileHeader.A3 = Convert.ToDouble(strLine.Substring(41, 12).Replace("D", "E"));
                    }
                    else if (strLine.IndexOf("IONOSPHERIC CORR") != -1 && strLine.IndexOf("GPSB") != -1)
                    {
                        nfileHeader.B0 = Convert.ToDouble(strLine.Substring(5, 12).Replace("D", "E"));
                        nfileHeader.B1 = Convert.ToDouble(strLine.Substring(17, 12).Replace("D", "E"));
                        nfileHeader.B2 = Convert.ToDouble(strLine.Substring(29, 12).Replace("D", "E"));
                        nfileHeader.B3 = Convert.ToDouble(strLine.Substring(41, 12).Replace("D", "E"));
                    }
                    #endregion
                    else if (strLine.IndexOf("LEAP SECONDS") != -1)
                    {
                        int leapseconds = 0;
                        if (int.TryParse(strLine.Substring(0, 6), out leapseconds))
                        {
                            // Same adjustment as in LoadCMPNFile: 4 becomes 18, 18 stays 18.
                            if (leapseconds < 14)
                                leapseconds += 14;
                            nfileHeader.LeapSeconds = leapseconds;
                        }
                    }
                }
                List<GpsSat> gpssat = new List<GpsSat>();
                GpsSat navSat = new GpsSat();
                while (!file.EndOfStream)
                {
                    strLine = file.ReadLine();
                    // A record start needs 42 characters and an E in column 0.
                    if (strLine.Length >= 42 && strLine.Substring(0, 1) == "E")
                    {
                        navSat = new GpsSat();
                        if (!short.TryParse(strLine.Substring(1, 2), out navSat.Prn))
                            continue;
                        GPStime t = new GPStime();
                        if (!StrToGPStime(strLine.Substring(3, 20), ref t))
                            continue;

                        navSat.TOC = t.datetime;
                        try
                        {
                            // A line that ends before a field's start column leaves that field as
                            // the new GpsSat had it, rather than dropping the record.
                            if (strLine.Length > 23)
                            {
                                navSat.Clockd = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));     // 卫星时钟修正(s)
                            }
                            if (strLine.Length > 42)
                            {
                                navSat.Clockv = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));     // 卫星时钟修正(s/s)
                            }
                            if (strLine.Length > 61)
                            {
                                navSat.Clocka = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));     // 卫星时钟修正(s/s2)
                            }
                            // Orbit lines are not padded here. The length tests decide which
                            // fields are read.
                            strLine = file.ReadLine();
                            if (strLine.Length > 4)
                            {
                                navSat.IODE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));         // IODE
                            }
                            if (strLine.Length > 23)
                            {
                                navSat.Crs = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));       // Crs
                            }
                            if (strLine.Length > 42)
                            {
                                navSat.deltan = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));       // 卫星平均角速度与计算值之差
                            }
                            if (strLine.Length > 61)
                            {
                                navSat.M0 = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));         // 平近点角
                            }

                            strLine = file.ReadLine();
                            if (strLine.Length > 4)
                            {
                                navSat.Cuc = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 纬度幅角的余弦调和改正项的幅度(rad)
                            }
                            if (strLine.Length > 23)
                            {
                                navSat.E = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道偏心率
                            }
                            if (strLine.Length > 42)
                            {
                                navSat.Cus = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 纬度幅角的正弦调和改正项的幅度(rad)
                            }
                            if (strLine.Length > 61)
                            {
                                navSat.sA = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 长半径的平方根
                            }

                            strLine = file.ReadLine();
                            if (strLine.Length > 4)
                            {
                                navSat.TOE = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));   // 星历表参考时间(s,GPS周内秒)
                            }
                            if (strLine.Length > 23)
                            {
                                navSat.Cic = Convert.ToDouble(strLine.Substring(23, 19).Replace("D", "E"));   // 轨道倾角余弦调和改正项的幅度(rad)
                            }
                            if (strLine.Length > 42)
                            {
                                navSat.Omega = Convert.ToDouble(strLine.Substring(42, 19).Replace("D", "E"));   // 参考时刻的升交点赤经(rad)
                            }
                            if (strLine.Length > 61)
                            {
                                navSat.Cis = Convert.ToDouble(strLine.Substring(61, 19).Replace("D", "E"));   // 轨道倾角正弦调和改正项的幅度(rad)
                            }

                            // This line uses TryParse, so unreadable values become 0 and keep the
                            // record.
                            strLine = file.ReadLine();
                            if (strLine.Length > 4)
                            {
                                double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.I0);   // 参考时刻的轨道倾角(rad)
                            }
                            if (strLine.Length > 23)
                            {
                                double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.Crc);   // 轨道半径余弦调和改正项的幅度(m)
                            }
                            if (strLine.Length > 42)
                            {
                                double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.W);   // 近地点角距(rad)
                            }
                            if (strLine.Length > 61)
                            {
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.Omegadot);   // 升交点赤经变化率(rad/sec)
                            }


                            // Week and flags, also by TryParse.
                            strLine = file.ReadLine();
                            if (strLine.Length > 4)
                            {
                                double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Idot);  //  轨道倾角变化率(rad/sec)
                            }
                            if (strLine.Length > 23)
                            {
                                double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.L2);  //  码相关数据
                            }
                            if (strLine.Length > 42)
                            {
                                double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.GpsWeek);  //   GPS周数     (无模糊度)
                            }
                            if (strLine.Length > 61)
                            {
                                double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.L2P);  //   L2 P码数据标志
                            }


                            // The sixth line has no length test. Reading column 61 needs 80
                            // characters, or the record is dropped.
                            strLine = file.ReadLine();

                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.SateN);  //   卫星精度 (m)
                            double.TryParse(strLine.Substring(23, 19).Replace("D", "E"), out navSat.SateHealth);  //   卫星健康状况
                            double.TryParse(strLine.Substring(42, 19).Replace("D", "E"), out navSat.TGD);  //   TGD(s)
                            double.TryParse(strLine.Substring(61, 19).Replace("D", "E"), out navSat.IODC);  //   IODC

                            // The seventh line needs at least 23 characters for Tom.
                            strLine = file.ReadLine();
                            double.TryParse(strLine.Substring(4, 19).Replace("D", "E"), out navSat.Tom);  // 发送电文时间
                            {
                                navSat.Tom = Convert.ToDouble(strLine.Substring(4, 19).Replace("D", "E"));  // 发送电文时间
                            }
                        }
                        catch (Exception)
                        {
                            // The dropped record's remaining lines are skipped by the E test.
                            continue;
                        }

                        gpssat.Add(navSat);
                    }
                }
                file.Close();
                // No Galileo record means failure, with Galnavs untouched.
                if (gpssat.Count <= 0)
                {
                    return false;
                }
                for (int i = 0; i < gpssat.Count; i++)
                {
                    GALNav navdata = new GALNav();
                    navdata.ulPRN = (ulong)(gpssat[i].Prn);
                    // TOC converted with milliseconds, as in LoadNavFile.
                    GPStime t = new GPStime(gpssat[i].TOC.Year, gpssat[i].TOC.Month, gpssat[i].TOC.Day, gpssat[i].TOC.Hour, gpssat[i].TOC.Minute, gpssat[i].TOC.Second + gpssat[i].TOC.Millisecond / 1000.0);
                    navdata.lToc = t.Second;
                    navdata.lWeek = t.Week;
                    navdata.dAf2 = gpssat[i].Clocka;
                    navdata.dAf1 = gpssat[i].Clockv;
                    navdata.dAf0 = gpssat[i].Clockd;
                    navdata.iIODE = (int)gpssat[i].IODE;            // IODE
                    navdata.dCrs = gpssat[i].Crs;
                    navdata.dDlta_N = gpssat[i].deltan;
                    navdata.dM0 = gpssat[i].M0;
                    navdata.dCuc = gpssat[i].Cuc;
                    navdata.dE = gpssat[i].E;
                    navdata.dCus = gpssat[i].Cus;
                    navdata.dSqr_A = gpssat[i].sA;
                    navdata.lToe = gpssat[i].TOE;
                    navdata.dCic = gpssat[i].Cic;
                    navdata.dOmega = gpssat[i].Omega;
                    navdata.dCis = gpssat[i].Cis;
                    navdata.dI = gpssat[i].I0;
                    navdata.dCrc = gpssat[i].Crc;
                    navdata.dW = gpssat[i].W;
                    navdata.dOmegaDot = gpssat[i].Omegadot;
                    navdata.dIdot = gpssat[i].Idot;
                    navdata.iL2 = (int)gpssat[i].L2;
                    navdata.ulRefWeek = (ulong)gpssat[i].GpsWeek; // 参考时间 (GPS time)
                    navdata.iL2p = (int)gpssat[i].L2P;
                    navdata.dSatPrec = gpssat[i].SateN;   // 卫星精度(m)
                    navdata.iSatHealth = (int)gpssat[i].SateHealth;      // SV Health
                    // The single group delay goes to dTGD[0].
                    navdata.dTGD[0] = gpssat[i].TGD;     // TGD
                    navdata.dIODC = (int)gpssat[i].IODC;     // IODC
                    navdata.referenceTime = new GPStime((int)navdata.ulRefWeek, navdata.lToe);
                    Galnavs.Add(navdata);
                }
                // True only when at least one record was converted.
                return true;
            }
            catch (Exception)
            {
                // Clears the list, including entries the caller had before.
                Galnavs.Clear();
                return false;
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        #endregion
    }
}
