/*
 * Writes GNSS observation and navigation data as fixed-column RINEX 3 text through a StreamWriter
 * the caller opens and closes. SaveRinexOfile3x first writes the header with WriteHeader. It then
 * splits the epoch array by each kinematic interval into a pre-start slice, a static slice and a
 * moving slice, wraps each static slice in event records, and prints every epoch through
 * WriteOneEpochData. That method asks judgeObsValue which satellite records will be dropped, so
 * the epoch's satellite count matches the lines that follow. WriteKinematic is a separate
 * per-epoch event writer whose progress lives in static fields that RestartKinematic resets. The
 * navigation writers emit a header and per-satellite ephemeris blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using GNSSBase;


namespace RinexProcess
{
    /// <summary>
    /// Every member is static, so the kinematic tracking fields and the brivelio switch are shared
    /// by the whole process. Two conversions running at the same time would read and change the
    /// same values.
    /// </summary>
    public class Rinex303Builder
    {
        /// <summary>
        /// Progress callback raised by SaveRinexOfile3x. It passes the index of the interval about
        /// to be written and the total interval count, with a null sender. A last call reports
        /// count of count when all intervals are done.
        /// </summary>
        public static event ConStepEvent ConvertStepMsg;

        /// <summary>
        /// Index into the list passed to WriteKinematic of the interval being tracked. It only
        /// moves forward, and once it leaves the list's range every later WriteKinematic call
        /// returns without writing.
        /// </summary>
        public static int ikinematic = 0;
        /// <summary>
        /// Set by WriteKinematic once the site-occupation block of the current interval has been
        /// written, so that block appears once per interval. It is cleared when a start-moving
        /// event is written or when the index is advanced for a non-type-1 epoch.
        /// </summary>
        public static bool stopflg = false;
        /// <summary>
        /// Set by WriteKinematic after it writes a start-moving event, so a run of out-of-interval
        /// epochs of observation type 1 yields only one such event. It is cleared when the next
        /// occupation block is written.
        /// </summary>
        public static bool goflg = false;
        /// <summary>
        /// Switch read only by WriteHeader. When true, the antenna type line uses rinexantennaType
        /// and the height comes from deltaH_ or verticalH depending on reduceToPhase. When false,
        /// antennaType is written and the height is deltaH_ plus antoffset.
        /// </summary>
        public static bool brivelio;
        /// <summary>
        /// Puts WriteKinematic back at the first interval with neither flag set. Call it before
        /// feeding a new file's epochs; otherwise tracking resumes wherever the previous file
        /// stopped.
        /// </summary>
        public static void RestartKinematic()
        {
            ikinematic = 0;
            stopflg = false;
            goflg = false;
        }
        /// <summary>
        /// Save rinex observation data to file, including kinematic data info. and POS info.
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="data"></param>
        /// <param name="header"></param>
        /// <param name="listinfo"></param>
        public static void SaveRinexOfile3x(StreamWriter sw, BaseCls.EpochObserv[] data, RinexHeader header, List<BaseCls.OneKinematic> listinfo)
        {
            // A null writer makes the whole call a no-op, including the progress events.
            if (sw == null)
            {
                return;
            }           

            // The header's per-system obs-type lists fix the column order that every epoch record
            // written below uses, so the header must be complete before any epoch goes out.
            WriteHeader(sw, header);//写入文件头

            // Each interval produces up to three slices, written in this order: epochs before the
            // first interval (first pass only), epochs inside [start, end), and epochs from end up
            // to the next interval's start. With an empty list only the header is written. The
            // data array is rescanned for every slice, so output keeps the array's order. An epoch
            // lands in exactly one slice only when the intervals are in time order and do not
            // overlap.
            for (int ie = 0; ie < listinfo.Count; ie++)
            {
                if (ConvertStepMsg != null)
                {
                    // Raised before the interval is processed, so the index runs from 0 to Count-1
                    // here.
                    ConvertStepMsg(null, new ConStepEventArgs(ie, listinfo.Count, ""));
                }

                BaseCls.OneKinematic oneinfo = listinfo[ie];
                // Stays null on the last interval, which makes the moving slice below run
                // open-ended to the end of the data.
                BaseCls.OneKinematic oneinfoNext = null;
                if (ie < listinfo.Count - 1)
                {
                    oneinfoNext = listinfo[ie + 1];
                }
                List<BaseCls.EpochObserv> pData = new List<BaseCls.EpochObserv>();
                // Only the first interval looks backward. Epochs earlier than its start are
                // written before any event record and without a marker block.
                if (ie == 0)
                {
                    //处理开始点
                    for (int oi = 0; oi < data.Length; oi++)
                    {
                        // Strict less-than, so an epoch exactly at the first start time falls into
                        // the static slice instead.
                        if (data[oi].EpochTime.datetime < oneinfo.starttime.datetime)
                        {
                            pData.Add(data[oi]);
                        }
                    }
                    for (int ni = 0; ni < pData.Count; ni++)
                    {
                        WriteOneEpochData(pData[ni], sw, header);
                    }
                }

                pData = new List<BaseCls.EpochObserv>();
                //处理静开始点
                for (int oi = 0; oi < data.Length; oi++)
                {
                    // The lower bound uses the GPStime comparison operator, while the upper bound
                    // compares datetime values. The end time is exclusive, so an epoch at exactly
                    // endtime goes to the moving slice.
                    if ((data[oi].EpochTime >= oneinfo.starttime) &&
                        data[oi].EpochTime.datetime < oneinfo.endtime.datetime)
                    {
                        pData.Add(data[oi]);
                    }
                }
                // If no epoch lies inside the interval, neither the site block nor the
                // end-of-static marker is written for it. The moving slice below is still written.
                if (pData.Count != 0)
                {
                    double timesec;
                    // The out value is added to the whole seconds of the returned DateTime, so the
                    // 11-wide F7 field keeps the sub-second part. For example, 15 s with 0.5 gives
                    // 15.5000000.
                    DateTime dt = oneinfo.starttime.ConvertToDatetime(out timesec);
                    string str = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11:F7}",
                        dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second + timesec);
                    // Event flag 3 with a count of 4 announces a new site occupation followed by
                    // exactly four special lines: marker name, position, antenna delta and
                    // comment. Adding or removing a line below means changing this count, or
                    // readers will misparse the records that follow.
                    sw.WriteLine(str + "  3  4");
                    // The marker name is padded to 60 characters so its label starts in column 61.
                    sw.Write(oneinfo.markername.PadRight(60));
                    sw.Write("MARKER NAME\r\n");
                    // Three 14-wide coordinates with four decimals plus 18 blanks make up the
                    // 60-column data field of the position line.
                    sw.Write(oneinfo.X.ToString("#0.0000").PadLeft(14));
                    sw.Write(oneinfo.Y.ToString("#0.0000").PadLeft(14));
                    sw.Write(oneinfo.Z.ToString("#0.0000").PadLeft(14));
                    sw.Write("".PadLeft(18));
                    sw.Write("APPROX POSITION XYZ \r\n");
                    // Antenna offsets are written in H, E, N order to match the label.
                    sw.Write(oneinfo.deltaH.ToString("#0.0000").PadLeft(14));
                    sw.Write(oneinfo.deltaE.ToString("#0.0000").PadLeft(14));
                    sw.Write(oneinfo.deltaN.ToString("#0.0000").PadLeft(14));
                    sw.Write("".PadLeft(18));
                    sw.Write("ANTENNA: DELTA H/E/N\r\n");
                    sw.WriteLine("          --> THIS IS THE START OF A NEW SITE <--           COMMENT");
                    for (int ni = 0; ni < pData.Count; ni++)
                    {
                        WriteOneEpochData(pData[ni], sw, header);
                    }

                    //写入静止段结束观测特征
                    dt = oneinfo.endtime.ConvertToDatetime(out timesec);
                    str = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11:F7}",
                        dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second + timesec);
                    // Event flag 2 with one following line marks the switch back to moving data.
                    // The single comment line on the next line is that one line.
                    sw.WriteLine(str + "  2  1");
                    sw.WriteLine("            *** FROM NOW ON KINEMATIC DATA! ***             COMMENT");
                }

                    // Moving slice: epochs from this interval's end up to, but not including, the
                    // next interval's start. Epochs from that start onward are taken by the next
                    // pass's static slice.
                    pData = new List<BaseCls.EpochObserv>();
                    //处理动点
                    if (oneinfoNext != null)
                    {
                        for (int oi = 0; oi < data.Length; oi++)
                        {
                            // Both bounds compare datetime values here, inclusive of this
                            // interval's end and exclusive of the next start.
                            if ((data[oi].EpochTime.datetime >= oneinfo.endtime.datetime) &&
                                data[oi].EpochTime.datetime < oneinfoNext.starttime.datetime)
                            {
                                pData.Add(data[oi]);
                            }
                        }
                    }
                    else
                    {
                        // Last interval: every epoch at or after its end counts as moving, however
                        // far it runs.
                        for (int oi = 0; oi < data.Length; oi++)
                        {
                            if (data[oi].EpochTime.datetime >= oneinfo.endtime.datetime)
                            {
                                pData.Add(data[oi]);
                            }
                        }
                    }
                    for (int ni = 0; ni < pData.Count; ni++)
                    {
                        WriteOneEpochData(pData[ni], sw, header);
                    }
            }

            // The final report, with index equal to count, tells listeners the conversion
            // finished.
            if (ConvertStepMsg != null)
            {
                ConvertStepMsg(null, new ConStepEventArgs(listinfo.Count, listinfo.Count, ""));
            }
        }

        /// <summary>
        /// 写入文件头
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="header"></param>
        public static void WriteHeader(StreamWriter sw, RinexHeader header)
        {
            // A null writer returns before the header is touched, so defaultSatelliteSystem keeps
            // its previous value.
            if (sw == null)
            {
                return;
            }
            // First line: version right-aligned in 9 columns, 11 blanks, file type in 20 columns
            // and system in 20 columns, so the label starts at column 61.
            sw.Write(header.rinexVersion.PadLeft(9));
            sw.Write("".PadLeft(11));
            sw.Write(header.rinexFileType.PadRight(20));
            // Counts the enabled systems. RUsedSys_Act is indexed 0 GPS, 1 GLONASS, 2 COMPASS/BDS,
            // 3 Galileo, 4 SBAS, 5 QZSS throughout this file, and six entries are read.
            int g = 0;
            for (int i = 0; i < header.RUsedSys_Act.Length; i++)
            {
                if (header.RUsedSys_Act[i] == 1)
                {
                    g++;
                }
            }
            // More than one enabled system forces the mixed type. Exactly one picks that system's
            // label. With none enabled, the header's existing value is written unchanged. The
            // chosen text is stored back into the header object, so callers see it after this
            // returns.
            if (g > 1)
            {
                header.defaultSatelliteSystem = "M (MIXED)";
            }
            else
            {
                if (header.RUsedSys_Act[0] == 1)
                    header.defaultSatelliteSystem = "G (GPS)";
                if (header.RUsedSys_Act[1] == 1)
                    header.defaultSatelliteSystem = "R (GLONASS)";
                if (header.RUsedSys_Act[2] == 1)
                    header.defaultSatelliteSystem = "C (COMPASS)";
                if (header.RUsedSys_Act[3] == 1)
                    header.defaultSatelliteSystem = "E (GALILEO)";
                if (header.RUsedSys_Act[4] == 1)
                    header.defaultSatelliteSystem = "S (SBAS)";
                if (header.RUsedSys_Act[5] == 1)
                    header.defaultSatelliteSystem = "J (QZSS)";

            }
            sw.Write(header.defaultSatelliteSystem.PadRight(20));
            sw.Write("RINEX VERSION / TYPE".PadRight(20));          
            sw.Write("\r\n");
            // Fixed comment line; its text is padded to 60 so the label starts at column 61.
            sw.Write("BLANK OR G = GPS,  R = GLONASS,  E = GALILEO,  M = MIXED".PadRight(60));
            sw.Write("COMMENT             \r\n");
            sw.Write(header.nameOfPGM.PadRight(20));
            sw.Write(header.nameOfAgency.PadRight(20));
            // The run date uses local time in dd-MM-yy HH:mm form, so two runs of the same data
            // produce different headers.
            sw.Write(DateTime.Now.ToString("dd-MM-yy HH:mm").PadRight(20));
            sw.Write("PGM / RUN BY / DATE ".PadRight(20));
            sw.Write("\r\n");
            // Pads by bytes rather than characters, so the label still starts at byte 61 when the
            // default encoding spends more than one byte on a character. For example, a
            // 10-character name at 2 bytes each pads to 70 bytes, so lenth is 50 and PadRight(50)
            // yields 60 bytes. A single-byte name gives lenth exactly 60. Names that already fill
            // 60 bytes get no padding.
            int lenth = 120 - Encoding.Default.GetByteCount(header.markerName.PadRight(60));

            sw.Write(header.markerName.PadRight(lenth <= 0 ? 60 : lenth));

            sw.Write("MARKER NAME         \r\n");

            // Same byte-based padding for the marker number, converted to text first.
            lenth = 120 - Encoding.Default.GetByteCount(header.markerNumber.ToString().PadRight(60));
            sw.Write(header.markerNumber.ToString().PadRight(lenth <= 0 ? 60 : lenth));
            sw.Write("MARKER NUMBER       \r\n");
            // Observer and agency take 20 columns each, then 20 blanks.
            sw.Write(header.observer.PadRight(20));
            sw.Write(header.agency.PadRight(20));
            sw.Write("".PadLeft(20));
            sw.Write("OBSERVER / AGENCY   \r\n");

            // Receiver number, type and version, 20 columns each.
            sw.Write(header.receiverNumber.PadRight(20));
            sw.Write(header.receiverType.PadRight(20));
            sw.Write(header.receiverVersion.PadRight(20));
            sw.Write("REC # / TYPE / VERS \r\n");

            sw.Write(header.antennaNumber.PadRight(20));

            // brivelio decides which antenna type field goes on this line. The antenna number
            // before it is always antennaNumber.
            if (brivelio == true)
            {
                sw.Write(header.rinexantennaType.PadRight(20));
            }
            else
            {
                sw.Write(header.antennaType.PadRight(20));
            }
            sw.Write("".PadRight(20));
            sw.Write("ANT # / TYPE        \r\n");

            // Approximate position: three 14-wide values with four decimals, then 18 blanks.
            sw.Write(header.approxPosX.ToString("#0.0000").PadLeft(14));
            sw.Write(header.approxPosY.ToString("#0.0000").PadLeft(14));
            sw.Write(header.approxPosZ.ToString("#0.0000").PadLeft(14));
            sw.Write("".PadLeft(18));
            sw.Write("APPROX POSITION XYZ \r\n");

            // The height written here depends on two flags. With brivelio set, it is deltaH_ when
            // reduceToPhase is true and verticalH otherwise. Without brivelio, antoffset is added
            // to deltaH_. E and N are written as stored in every case.
            if (brivelio == true)
            {
                if (header.reduceToPhase == true)
                {
                    sw.Write(header.deltaH_.ToString("#0.0000").PadLeft(14));
                }
                else
                {
                    sw.Write(header.verticalH.ToString("#0.0000").PadLeft(14));                    
                }
            }
            else
            {
                sw.Write((header.deltaH_ + header.antoffset).ToString("#0.0000").PadLeft(14));
            }

            sw.Write(header.deltaE.ToString("#0.0000").PadLeft(14));
            sw.Write(header.deltaN.ToString("#0.0000").PadLeft(14));
            sw.Write("".PadLeft(18));
            sw.Write("ANTENNA: DELTA H/E/N\r\n");
            int n = 0;

            //1 GPS
            n = header.gps_obstypelist.Count;
            // Observation-type lines hold 13 four-character codes after a 6-column prefix: system
            // letter and count on the first line, blanks on continuation lines. itr is the ceiling
            // of n/13, so n = 15 gives 2 lines holding 13 and 2 codes. An empty list writes
            // nothing for the system.
            int itr = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < itr; i++)
            {
                // A disabled system writes no lines even when its list has codes. The check sits
                // inside the loop but breaks on the first pass.
                if (header.RUsedSys_Act[0] != 1)
                {
                    break;
                }

                if (i == 0)
                {
                    sw.Write("G".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                // Writes codes i*13 up to the smaller of n and (i+1)*13, each right-aligned in 4
                // columns.
                for (int j = i * 13; j < Math.Min(n, (i + 1) * 13); j++)
                {
                    sw.Write(header.gps_obstypelist[j].PadLeft(4));
                }
                if (i == itr - 1)
                {
                    // Pads the last line so the label lands after column 60. With 2 codes left the
                    // pad is 52 - 8 = 44; a full last line gets 0.
                    sw.Write("".PadLeft((52 - (n - 13 * i) * 4)));
                }
                // The label carries two leading blanks because 6 prefix columns plus 52 code
                // columns end at column 58.
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            // GLONASS lines follow the same layout, with letter R and the GLONASS code list.
            n = header.glo_obstypelist.Count;
            itr = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < itr; i++)
            {
                if (header.RUsedSys_Act[1] != 1)
                {
                    break;
                }
                if (i == 0)
                {
                    sw.Write("R".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                for (int j = i * 13; j < Math.Min(n, (i + 1) * 13); j++)
                {
                    sw.Write(header.glo_obstypelist[j].PadLeft(4));
                }
                if (i == itr - 1)
                {
                    sw.Write("".PadLeft((52 - (n - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            // Rewrites BDS code names in the header list before they are printed. For versions
            // starting 3.01 or 3.02, every 2I becomes 1I; otherwise, when rinexVersionNumber is 6
            // or more, every 1I becomes 2I. Because the list itself changes, WriteOneEpochData
            // later sees the same names, and it looks up either spelling.
            if (header.cmp_obstypelist.Count > 0)
            {
                int iii = 0;
                for (; iii < header.cmp_obstypelist.Count; iii ++)
                {
                    if (header.rinexVersion.StartsWith("3.02") || header.rinexVersion.StartsWith("3.01"))
                    {
                        header.cmp_obstypelist[iii] = header.cmp_obstypelist[iii].Replace("2I", "1I");
                    }
                    else if (header.rinexVersionNumber >= 6)
                    {
                        header.cmp_obstypelist[iii] = header.cmp_obstypelist[iii].Replace("1I", "2I");
                    }
                }
            }

            // BDS lines use letter C and are written from the list as just renamed.
            n = header.cmp_obstypelist.Count;
            itr = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < itr; i++)
            {
                if (header.RUsedSys_Act[2] != 1)
                {
                    break;
                }
                if (i == 0)
                {
                    sw.Write("C".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                for (int j = i * 13; j < Math.Min(n, (i + 1) * 13); j++)
                {
                    sw.Write(header.cmp_obstypelist[j].PadLeft(4));
                }
                if (i == itr - 1)
                {
                    sw.Write("".PadLeft((52 - (n - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            // Galileo lines, letter E, same 13-per-line layout.
            n = header.gal_obstypelist.Count;
            itr = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < itr; i++)
            {
                if (header.RUsedSys_Act[3] != 1)
                {
                    break;
                }
                if (i == 0)
                {
                    sw.Write("E".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                for (int j = i * 13; j < Math.Min(n, (i + 1) * 13); j++)
                {
                    sw.Write(header.gal_obstypelist[j].PadLeft(4));
                }
                if (i == itr - 1)
                {
                    sw.Write("".PadLeft((52 - (n - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            // SBAS lines, letter S, same layout.
            n = header.sbas_obstypelist.Count;
            itr = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < itr; i++)
            {
                if (header.RUsedSys_Act[4] != 1)
                {
                    break;
                }
                if (i == 0)
                {
                    sw.Write("S".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
               
                for (int j = i * 13; j < Math.Min(n, (i + 1) * 13); j++)
                {
                    sw.Write(header.sbas_obstypelist[j].PadLeft(4));
                }
                if (i == itr - 1)
                {
                    sw.Write("".PadLeft((52 - (n - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            // QZSS lines, letter J, same layout.
            n = header.qzss_obstypelist.Count;
            itr = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < itr; i++)
            {
                if (header.RUsedSys_Act[5] != 1)
                {
                    break;
                }
                if (i == 0)
                {
                    sw.Write("J".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
               
                for (int j = i * 13; j < Math.Min(n, (i + 1) * 13); j++)
                {
                    sw.Write(header.qzss_obstypelist[j].PadLeft(4));
                }
                if (i == itr - 1)
                {
                    sw.Write("".PadLeft((52 - (n - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            // The interval is written with three decimals, right-aligned in 10 columns, then 50
            // blanks.
            sw.Write(header.dataInterval.ToString("#0.000").PadLeft(10));
            sw.Write("".PadLeft(50));
            sw.Write("INTERVAL            \r\n");

            // Time lines have five 6-wide integer fields and a 13-wide F7 seconds field, with
            // milliseconds folded into the seconds: 12 s and 250 ms give 12.2500000. The time
            // system follows, right-aligned in 8 columns, then 9 blanks before the label.
            string lastPartOfString = "";
            string head = "";
            //TIME OF FIRST OBS
            head = string.Format("{0,6}{1,6}{2,6}{3,6}{4,6}{5,13:F7}",
                header.timeOfFirstObs.Year, header.timeOfFirstObs.Month, header.timeOfFirstObs.Day,
                header.timeOfFirstObs.Hour, header.timeOfFirstObs.Minute, header.timeOfFirstObs.Second + header.timeOfFirstObs.Millisecond / 1000.0);
            lastPartOfString = header.timetype.PadLeft(8) + "".PadLeft(9) + "TIME OF FIRST OBS   \r\n";
            head += lastPartOfString;
            sw.Write(head);

            //TIME OF LAST OBS
            head = string.Format("{0,6}{1,6}{2,6}{3,6}{4,6}{5,13:F7}",
                header.timeOfLastObs.Year, header.timeOfLastObs.Month, header.timeOfLastObs.Day,
                header.timeOfLastObs.Hour, header.timeOfLastObs.Minute, header.timeOfLastObs.Second + header.timeOfLastObs.Millisecond / 1000.0);
            // The last-observation line uses the same layout and the same time system text as the
            // first.
            lastPartOfString = header.timetype.PadLeft(8) + "".PadLeft(9) + "TIME OF LAST OBS    \r\n";
            head += lastPartOfString;
            sw.Write(head);

            // GLONASS slot lines hold a 3-wide count on the first line only, then up to 8
            // seven-character entries per line. Each entry is R, a two-digit slot and a 3-wide
            // frequency number read from prn_glo_freqNumList at the slot value.
            int glonum = 0;
            int gloi = 0;
            // A sorted copy lists slots in ascending order without reordering the header's own
            // list.
            int[] slot_fake = new int[header.prn_glo_list.Count];
            for (int i = 0; i < header.prn_glo_list.Count; i++)
            {
                slot_fake[i] = header.prn_glo_list[i];
            }
            Array.Sort(slot_fake);
            if (header.prn_glo_list.Count > 0)
            {
                // glonum counts entries written so far and gloi counts finished lines. Each inner
                // pass resumes at gloi*8 and breaks after every eighth entry or the last one. For
                // example, 10 slots give a first line of 8 with no pad and a second line of 2
                // padded by 56 - 14 = 42.
                while (glonum < header.prn_glo_list.Count)
                {
                    if (gloi == 0)
                    {
                        sw.Write(header.prn_glo_list.Count.ToString().PadLeft(3));
                    }
                    else
                    {
                        sw.Write("".PadLeft(3));
                    }

                    for (int giter = gloi * 8; giter < header.prn_glo_list.Count; giter++)
                    {

                        string gloSatno = "";
                        glonum++;
                        gloSatno = string.Format(" R{0,2:00}", slot_fake[giter]);//RINEX3.02中的PRN号直接就是SLOT号
                        sw.Write(gloSatno + header.prn_glo_freqNumList[slot_fake[giter]].ToString().PadLeft(3));
                        if (glonum % 8 == 0 || glonum == header.prn_glo_list.Count)
                        {
                            // The label's leading blank completes 60 columns: 3 count columns plus
                            // 56 entry columns.
                            sw.Write("".PadLeft((56 - (glonum - gloi * 8) * 7)) + " GLONASS SLOT / FRQ #\r\n");
                            gloi++;
                            break;
                        }
                    }
                }
            }

            // The receiver clock offset flag is written as stored text, right-aligned in 6
            // columns.
            sw.Write(header.rcvClockOffs.PadLeft(6));//接收机钟差改正
            sw.Write("".PadLeft(54));          
            sw.Write("RCV CLOCK OFFS APPL \r\n");

            // A leap-second value of zero is treated as unknown and the line is left out.
            if (header.leapSeconds != 0)
            {
                sw.Write(header.leapSeconds.ToString().PadLeft(6));
                sw.Write("".PadLeft(54));
                sw.Write("LEAP SECONDS        \r\n");
            }

            // Sums the satellite lists of enabled systems only. A disabled system adds nothing
            // even when its list is filled.
            int satCount = 0;
            if (header.RUsedSys_Act[2] == 1)
            {
                satCount = header.prn_bds_list.Count;
            }
            if (header.RUsedSys_Act[3] == 1)
            {
                satCount += header.prn_gal_list.Count;
            }
            if (header.RUsedSys_Act[1] == 1)
            {
                satCount += header.prn_glo_list.Count;
            }
            if (header.RUsedSys_Act[0] == 1)
            {
                satCount += header.prn_gps_list.Count;
            }
            if (header.RUsedSys_Act[4] == 1)
            {
                satCount += header.prn_sbas_list.Count;
            }
            if (header.RUsedSys_Act[5] == 1)
            {
                satCount += header.prn_qzs_list.Count;
            }

            sw.Write(satCount.ToString().PadLeft(6));
            sw.Write("".PadLeft(54));
            sw.Write("# OF SATELLITES".PadRight(20));
            sw.Write("\r\n");
            // PRN / # OF OBS lines have a 6-column prefix (system letter right-aligned in 4
            // columns plus a zero-padded two-digit number), then up to 9 counts of 6 columns each,
            // continuing on further lines.
            int setTypeCount = 0, nextType = 0, typeNo = 0, lineCount = 0;

            // One pass per ofobs entry. Its sys value uses the same 0..5 numbering as
            // RUsedSys_Act, and entries of disabled systems are skipped. Lines come out in list
            // order.
            for (int iti = 0; iti < header.ofobs.ToArray().Length; iti++)
            {
                if (header.ofobs[iti].sys == 2 && header.RUsedSys_Act[2] == 1)
                {
                    n = header.cmp_obstypelist.Count;
                    // lineCount is the ceiling of n/9, where n is the number of listed codes: 20
                    // codes give 3 lines holding 9, 9 and 2 counts.
                    lineCount = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int i = 0; i < lineCount; i++)
                    {

                        if (i == 0)
                        {
                            sw.Write("C".PadLeft(4));
                            string strA = header.ofobs[iti].satno.ToString().PadLeft(2, '0');
                            sw.Write(strA);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));

                        }
                        setTypeCount = 0;
                        nextType = 0;
                        // For column j, the inner scan finds the (j+1)-th nonzero flag in
                        // cmpObsType and prints the count stored at that index. Counts therefore
                        // follow the order in which the type flags are set: flags 1,0,1 map column
                        // 0 to index 0 and column 1 to index 2. The scan restarts from index 0 on
                        // every line because both counters are reset above.
                        for (int j = i * 9; j < Math.Min(n, (i + 1) * 9); j++)
                        {
                            typeNo = nextType;
                            for (; typeNo < 29; typeNo++)
                            {
                                if (header.cmpObsType[typeNo] != 0)
                                {
                                    setTypeCount++;
                                }
                                if (setTypeCount == j + 1)
                                {
                                    nextType = typeNo + 1;
                                    break;
                                }
                            }
                            // If fewer flags are set than there are codes, the scan runs to the
                            // end and that column is left out of the line.
                            if (typeNo < 29)
                            {
                                string strA = header.ofobs[iti].gpsObsType[typeNo].ToString();
                                sw.Write(strA.PadLeft(6));
                            }
                        }
                        if (i == lineCount - 1)
                        {
                            // Pads the last line to 54 columns of counts: 2 counts give 54 - 12 =
                            // 42 blanks.
                            sw.Write("".PadLeft(54 - (n - 9 * i) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }

                // Galileo variant: scans galObsType over 28 entries, with letter E.
                if (header.ofobs[iti].sys == 3 && header.RUsedSys_Act[3] == 1)
                {
                    n = header.gal_obstypelist.Count;
                    lineCount = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int i = 0; i < lineCount; i++)
                    {

                        if (i == 0)
                        {
                            sw.Write("E".PadLeft(4));
                            string strA = header.ofobs[iti].satno.ToString().PadLeft(2, '0');
                            sw.Write(strA);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        setTypeCount = 0;
                        nextType = 0;
                        for (int j = i * 9; j < Math.Min(n, (i + 1) * 9); j++)
                        {
                            typeNo = nextType;
                            for (; typeNo < 28; typeNo++)
                            {
                                if (header.galObsType[typeNo] != 0)
                                {
                                    setTypeCount++;
                                }
                                if (setTypeCount == j + 1)
                                {
                                    nextType = typeNo + 1;
                                    break;
                                }
                            }
                            if (typeNo < 28)
                            {
                                string strA = header.ofobs[iti].gpsObsType[typeNo].ToString();
                                sw.Write(strA.PadLeft(6));
                            }
                        }
                        if (i == lineCount - 1)
                        {
                            sw.Write("".PadLeft(54 - (n - 9 * i) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // GLONASS variant: scans gloObsType, with letter R.
                if (header.ofobs[iti].sys == 1 && header.RUsedSys_Act[1] == 1)
                {
                    n = header.glo_obstypelist.Count;
                    lineCount = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int i = 0; i < lineCount; i++)
                    {

                        if (i == 0)
                        {
                            sw.Write("R".PadLeft(4));
                            string strA = header.ofobs[iti].satno.ToString().PadLeft(2, '0');
                            sw.Write(strA);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        setTypeCount = 0;
                        nextType = 0;
                        for (int j = i * 9; j < Math.Min(n, (i + 1) * 9); j++)
                        {
                            typeNo = nextType;
                            for (; typeNo < 28; typeNo++)
                            {
                                if (header.gloObsType[typeNo] != 0)
                                {
                                    setTypeCount++;
                                }
                                if (setTypeCount == j + 1)
                                {
                                    nextType = typeNo + 1;
                                    break;
                                }
                            }
                            if (typeNo < 28)
                            {
                                string strA = header.ofobs[iti].gpsObsType[typeNo].ToString();
                                sw.Write(strA.PadLeft(6));
                            }
                        }
                        if (i == lineCount - 1)
                        {
                            sw.Write("".PadLeft(54 - (n - 9 * i) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // GPS variant: scans gpsObsType, with letter G.
                if (header.ofobs[iti].sys == 0 && header.RUsedSys_Act[0] == 1)
                {
                    n = header.gps_obstypelist.Count;
                    lineCount = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int i = 0; i < lineCount; i++)
                    {

                        if (i == 0)
                        {
                            sw.Write("G".PadLeft(4));
                            string strA = header.ofobs[iti].satno.ToString().PadLeft(2, '0');
                            sw.Write(strA);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        setTypeCount = 0;
                        nextType = 0;
                        for (int j = i * 9; j < Math.Min(n, (i + 1) * 9); j++)
                        {
                            typeNo = nextType;
                            for (; typeNo < 28; typeNo++)
                            {
                                if (header.gpsObsType[typeNo] != 0)
                                {
                                    setTypeCount++;
                                }
                                if (setTypeCount == j + 1)
                                {
                                    nextType = typeNo + 1;
                                    break;
                                }
                            }
                            if (typeNo < 28)
                            {
                                string strA = header.ofobs[iti].gpsObsType[typeNo].ToString();
                                sw.Write(strA.PadLeft(6));
                            }
                        }
                        if (i == lineCount - 1)
                        {
                            sw.Write("".PadLeft(54 - (n - 9 * i) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // SBAS variant: scans sbsObsType, with letter S.
                if (header.ofobs[iti].sys == 4 && header.RUsedSys_Act[4] == 1)
                {
                    n = header.sbas_obstypelist.Count;
                    lineCount = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int i = 0; i < lineCount; i++)
                    {

                        if (i == 0)
                        {
                            sw.Write("S".PadLeft(4));
                            string strA = header.ofobs[iti].satno.ToString().PadLeft(2, '0');
                            sw.Write(strA);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        setTypeCount = 0;
                        nextType = 0;
                        for (int j = i * 9; j < Math.Min(n, (i + 1) * 9); j++)
                        {
                            typeNo = nextType;
                            for (; typeNo < 28; typeNo++)
                            {
                                if (header.sbsObsType[typeNo] != 0)
                                {
                                    setTypeCount++;
                                }
                                if (setTypeCount == j + 1)
                                {
                                    nextType = typeNo + 1;
                                    break;
                                }
                            }
                            if (typeNo < 28)
                            {
                                string strA = header.ofobs[iti].gpsObsType[typeNo].ToString();
                                sw.Write(strA.PadLeft(6));
                            }
                        }
                        if (i == lineCount - 1)
                        {
                            sw.Write("".PadLeft(54 - (n - 9 * i) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // QZSS variant: scans qzsObsType, with letter J.
                if (header.ofobs[iti].sys == 5 && header.RUsedSys_Act[5] == 1)
                {
                    n = header.qzss_obstypelist.Count;
                    lineCount = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int i = 0; i < lineCount; i++)
                    {

                        if (i == 0)
                        {
                            sw.Write("J".PadLeft(4));
                            string strA = header.ofobs[iti].satno.ToString().PadLeft(2, '0');
                            sw.Write(strA);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        setTypeCount = 0;
                        nextType = 0;
                        for (int j = i * 9; j < Math.Min(n, (i + 1) * 9); j++)
                        {
                            typeNo = nextType;
                            for (; typeNo < 28; typeNo++)
                            {
                                if (header.qzsObsType[typeNo] != 0)
                                {
                                    setTypeCount++;
                                }
                                if (setTypeCount == j + 1)
                                {
                                    nextType = typeNo + 1;
                                    break;
                                }
                            }
                            if (typeNo < 28)
                            {
                                string strA = header.ofobs[iti].gpsObsType[typeNo].ToString();
                                sw.Write(strA.PadLeft(6));
                            }
                        }
                        if (i == lineCount - 1)
                        {
                            sw.Write("".PadLeft(54 - (n - 9 * i) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
            }

            // Picks one of two fixed comment texts by reduceToPhase. The text must be 60
            // characters or shorter, since a negative pad width makes PadLeft throw.
            string appendinfo1 = header.reduceToPhase ? BaseCls.Constant.GARVIVEX_PHASE_CENTER : BaseCls.Constant.GARVIVEX_ANTENNA_REFERENCE;
            sw.Write(appendinfo1);
            sw.Write("".PadLeft(60 - (appendinfo1.Length)));
            sw.Write("COMMENT             \r\n");
            // END OF HEADER closes the header; the first epoch record follows directly.
            sw.Write("".PadLeft(60));
            sw.Write("END OF HEADER       \r\n");
        }


        /// <summary>
        /// Called once per epoch to write site-occupation and start-moving event records into a
        /// stream written elsewhere. Progress through listppk is kept in ikinematic, stopflg and
        /// goflg, so epochs must arrive in time order, and RestartKinematic must run before a new
        /// file starts.
        /// </summary>
        public static void WriteKinematic(StreamWriter fs, List<BaseCls.OneKinematic> listppk, BaseCls.GPStime obsepoch, int observationType)
        {
            if (fs == null || listppk == null)
            {
                return;
            }

            if (listppk.Count == 0)
            {
                return;
            }

            // Once ikinematic passes the last interval, every later call returns here and no more
            // events are written.
            if (ikinematic < 0 || ikinematic >= listppk.Count)
            {
                return;
            }

            double sinceEnd = 0.0;

            BaseCls.OneKinematic oneinfo = listppk[ikinematic];
            // A null interval entry is skipped by advancing the index without writing anything.
            if (oneinfo == null)
            {
                ikinematic++;
                return;
            }
            // Seconds from the interval start and end, via GPStime subtraction. The epoch counts
            // as inside when sinceStart >= 0 and sinceEnd <= 0, so both ends are inclusive. For
            // example, start 100 s, end 400 s and an epoch at 400 s give sinceEnd 0, which is
            // inside.
            double sinceStart = ((obsepoch - oneinfo.starttime));
            sinceEnd = (obsepoch - oneinfo.endtime);

            // Outside the interval. With observationType 1, the first such epoch after an
            // occupation advances to the next interval and writes a start-moving event. Before any
            // occupation stopflg is false, so only the event is written. goflg stops repeats. Any
            // other observationType advances the index on each outside epoch without writing.
            if (sinceStart < 0 || sinceEnd > 0)
            {
                if (1 == observationType)
                {
                    if (!goflg)
                    {
                        if (stopflg)
                        {
                            ikinematic++;
                        }

                        // The event line is '>' left-aligned in 31 columns, then the flag in one
                        // column and the count of following lines in three. It carries no epoch
                        // time.
                        fs.Write(string.Format("{0, -31}{1, 1}{2, 3}\r\n", ">", 2, 1));
                        fs.Write(string.Format("{0, -60}{1, -20}\r\n", "  *** START MOVING ANTENNA ! ***",
                            "COMMENT"));
                        goflg = true;
                        stopflg = false;
                    }
                }
                else
                {
                    ikinematic++;
                    stopflg = false;
                }
                return;
            }
            // Inside the interval. The first epoch writes flag 3 with five following lines: marker
            // name, marker number, position, antenna delta and comment. stopflg keeps later epochs
            // of the same interval from repeating the block.
            if (!stopflg)
            {
                fs.Write(string.Format("{0,-31}{1,1}{2,3}\r\n", ">", 3, 5));

                fs.Write(string.Format("{0,-60}{1,-20}\r\n", oneinfo.markername, "MARKER NAME"));

                fs.Write(string.Format("{0,-20}{1,40}{2,-20}\r\n", oneinfo.markerNumber, " ", "MARKER NUMBER"));

                // The .0000 format drops the leading zero for values below one, so 0.5 prints as
                // .5000.
                fs.Write(string.Format("{0,14:.0000}{1,14:.0000}{2,14:.0000}{3,18}{4,-20}\r\n", oneinfo.X, oneinfo.Y, oneinfo.Z, " ", "APPROX POSITION XYZ"));
                fs.Write(string.Format("{0,14:.0000}{1,14:.0000}{2,14:.0000}{3,18}{4,-20}\r\n", oneinfo.deltaH, oneinfo.deltaE, oneinfo.deltaN, " ", "ANTENNA: DELTA H/E/N"));
                fs.Write(string.Format("{0,-60}{1,-20}\r\n", "  *** NEW SITE OCCUPATION FOLLOWS ! ***",
                    "COMMENT"));
                stopflg = true;
                goflg = false;
            }
        }




        /// <summary>
        /// RINEX38
        /// 以3.02格式写出observation
        /// 即将输出的GPS、BDS、GLOASS、GAL
        /// 仅仅针对取出的数据进行处理
        /// 需要写文件时，注意将将数据进行循环逐个类型逐个卫星写出
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sw"></param>
        /// <param name="header"></param>
        public static void WriteOneEpochData(BaseCls.EpochObserv data, StreamWriter sw, RinexHeader header)
        {
            // With a null writer nothing is written and the header is not read.
            if (sw == null)
            {
                return;
            }

            int i = 0;
            int typeIdx = 0;
            double[] obsValues, lliValues, strengthValues;

            double time_sec;

            // The epoch line starts as '> yyyy mm dd hh mm' plus an 11-wide F7 seconds field. The
            // flag and satellite count are added only after the counting below, because the count
            // depends on which satellites survive.
            DateTime dt = data.EpochTime.ConvertToDatetime(out time_sec);

            string line = "";

            line = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11:F7}",
                dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second + time_sec);

            // First pass: totals the satellites of enabled systems, ignoring counts that are not
            // positive.
            int satCount = 0;
            if (header.RUsedSys_Act[0] == 1)
            {
                if (data.Gps.obsnum > 0)
                {
                    satCount += data.Gps.obsnum;
                }
            }
            if (header.RUsedSys_Act[1] == 1)
            {
                if (data.Glo.obsnum > 0)
                {
                    satCount += data.Glo.obsnum;
                }
            }
            if (header.RUsedSys_Act[2] == 1)
            {
                if (data.Cmp.obsnum > 0)
                {
                    satCount += data.Cmp.obsnum;
                }
            }
            if (header.RUsedSys_Act[3] == 1)
            {
                if (data.Gal.obsnum > 0)
                {
                    satCount += data.Gal.obsnum;
                }
            }
            if (header.RUsedSys_Act[4] == 1)
            {
                if (data.Sbas.sbasobsnum > 0)
                {
                    satCount += data.Sbas.sbasobsnum;
                }
            }
            if (header.RUsedSys_Act[5] == 1)
            {
                if (data.Qzs.qzsobsnum > 0)
                {
                    satCount += data.Qzs.qzsobsnum;
                }
            }

            // Second pass removes each satellite that judgeObsValue rejects, either excluded or
            // with no listed value above zero. That function copies the field mapping and tests
            // used below, so the final count equals the number of satellite lines that follow, and
            // the two must change together. For example, 10 GPS satellites with one excluded and
            // one all-zero leave 8.
            if (header.RUsedSys_Act[0] == 1)
            {
                if (data.Gps.obsnum > 0)
                {
                    for (i = 0; i < data.Gps.obsnum; i++)
                    {
                        if (1 == judgeObsValue(0, i, data, header))
                        {
                            satCount -= 1;
                        }

                    }
                }
            }
            //Glonass
            if (header.RUsedSys_Act[1] == 1)
            {
                if (data.Glo.obsnum > 0)
                {
                    for (i = 0; i < data.Glo.obsnum; i++)
                    {
                        if (1 == judgeObsValue(1, i, data, header))
                        {
                            satCount -= 1;
                        }
                    }
                }
            }

            if (header.RUsedSys_Act[2] == 1)
            {
                if (data.Cmp.obsnum > 0)
                {
                    for (i = 0; i < data.Cmp.obsnum; i++)
                    {
                        if (1 == judgeObsValue(2, i, data, header))
                        {
                            satCount -= 1;
                        }
                    }
                }
            }

            if (header.RUsedSys_Act[3] == 1)
            {
                if (data.Gal.obsnum > 0)
                {
                    for (i = 0; i < data.Gal.obsnum; i++)
                    {
                        if (1 == judgeObsValue(3, i, data, header))
                        {
                            satCount -= 1;
                        }
                    }
                }
            }
            if (header.RUsedSys_Act[4] == 1)
            {
                if (data.Sbas.sbasobsnum > 0)
                {
                    for (i = 0; i < data.Sbas.sbasobsnum; i++)
                    {
                        if (1 == judgeObsValue(4, i, data, header))
                        {
                            satCount -= 1;
                        }
                    }
                }
            }

            if (header.RUsedSys_Act[5] == 1)
            {
                if (data.Qzs.qzsobsnum > 0)
                {
                    for (i = 0; i < data.Qzs.qzsobsnum; i++)
                    {
                        if (1 == judgeObsValue(5, i, data, header))
                        {
                            satCount -= 1;
                        }
                    }
                }
            }

            // If no satellite survives, the epoch is dropped entirely rather than written with a
            // zero count.
            if (satCount <= 0)
            {
                return;
            }
            // Epoch flag 0 in 3 columns, then the satellite count in 3 columns.
            line += "0".PadLeft(3) + satCount.ToString().PadLeft(3);
            sw.WriteLine(line);

            if (header.RUsedSys_Act[0] == 1)
            {
                if (data.Gps.obsnum > 0)
                {
                    for (i = 0; i < data.Gps.obsnum; i++)
                    {
                        // Excluded satellites are skipped. exsats is indexed by the combined
                        // number from RinexHeader.satno for this system.
                        if (header.exsats[RinexHeader.satno(data.Gps.GpsObsevN[i].Prn, 0)] == 1) continue;

                        // The arrays are sized to the header's GPS code list, so columns follow
                        // that list's order. A listed code that this block does not map stays 0
                        // and prints as 0.000 with blank flags.
                        obsValues = new double[header.gps_obstypelist.Count]; lliValues = new double[header.gps_obstypelist.Count]; strengthValues = new double[header.gps_obstypelist.Count];
                        if ((typeIdx = header.gps_obstypelist.IndexOf("C1C")) >= 0)
                        {
                            // The signal strength digit is the SNR divided by 6, truncated and
                            // clamped to 1..9: S1 of 45 gives 7, 3 gives 1, and 60 gives 9. C1C,
                            // L1C and D1C all take LLI1.
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].C1; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("L1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].L1; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("S1C")) >= 0)
                        {
                            // SNR rows carry the raw value with a zero strength, which prints as a
                            // blank.
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].S1; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI1; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("D1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].D1; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S1 / 6.0), 1), 9);
                        }

                        // P-code rows use their own fields: P1, L1P, S1P and D1P, with LLI1P and
                        // S1P for flags and strength.
                        if ((typeIdx = header.gps_obstypelist.IndexOf("C1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].P1; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI1P; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S1P / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("L1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].L1P; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI1P; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S1P / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("S1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].S1P; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI1P; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("D1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].D1P; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI1P; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S1P / 6.0), 1), 9);
                        }

                        // W codes read the second-band fields, and the 5X rows below read the
                        // fifth-band fields, each with its own LLI and SNR.
                        if ((typeIdx = header.gps_obstypelist.IndexOf("L2W")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].L2; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("C2W")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].P2; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("S2W")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].S2; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI2; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("D2W")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].D2; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("L5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].L5; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("C5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].P5; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("D5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].D5; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.gps_obstypelist.IndexOf("S5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gps.GpsObsevN[i].S5; lliValues[typeIdx] = data.Gps.GpsObsevN[i].LLI5; strengthValues[typeIdx] = 0.0;
                        }

                        // A satellite whose listed values are all zero or negative is skipped.
                        // judgeObsValue applies the same test, so the epoch count stays in step.
                        bool flag = false;
                        for (int typeNo = 0; typeNo < header.gps_obstypelist.Count; typeNo++)
                        {
                            if (obsValues[typeNo] > 0)
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            continue;
                        }

                        // The record starts with G and the two-digit PRN.
                        line = string.Format("G{0,2:00}", data.Gps.GpsObsevN[i].Prn);
                        for (int typeNo = 0; typeNo < header.gps_obstypelist.Count; typeNo++)
                        {
                            string lliText = " ";
                            string strengthText = " ";
                            // Each field is a 14-wide F3 value, an LLI digit and a strength digit.
                            // The LLI is printed only for nonzero values of codes containing L,
                            // the phase codes here, and the strength only when both value and
                            // strength are nonzero. Everything else becomes a blank, so each field
                            // stays 16 characters.
                            if (obsValues[typeNo] != 0 && header.gps_obstypelist[typeNo].IndexOf("L") >= 0) lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                            if (obsValues[typeNo] != 0 && (int)(strengthValues[typeNo]) != 0) strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                            line += (string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText);
                        }
                        sw.WriteLine(line);
                    }


                }
            }


            //Glonass
            if (header.RUsedSys_Act[1] == 1)
            {
                if (data.Glo.obsnum > 0)
                {
                    for (i = 0; i < data.Glo.obsnum; i++)
                    {
                        // GLONASS block, letter R, same layout. The lock-time fields locktime1,
                        // locktime2 and locktime5 fill the LLI column.
                        if (header.exsats[RinexHeader.satno(data.Glo.GlonassObsevN[i].Prn, 1)] == 1) continue;

                        obsValues = new double[header.glo_obstypelist.Count]; lliValues = new double[header.glo_obstypelist.Count]; strengthValues = new double[header.glo_obstypelist.Count];
                        if ((typeIdx = header.glo_obstypelist.IndexOf("C1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].C1; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("L1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].L1; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("S1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].S1; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime1; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("D1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].D1; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S1 / 6.0), 1), 9);
                        }

                        // C1P to D1P still take locktime1 but read the P-code fields and S1P for
                        // strength.
                        if ((typeIdx = header.glo_obstypelist.IndexOf("C1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].P1; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S1P / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("L1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].L1P; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S1P / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("S1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].S1P; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime1; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("D1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].D1P; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S1P / 6.0), 1), 9);
                        }

                        // Second-band fields feed the 2C codes and fifth-band fields feed the 5I
                        // codes.
                        if ((typeIdx = header.glo_obstypelist.IndexOf("L2C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].L2; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("C2C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].P2; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("S2C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].S2; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime2; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("D2C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].D2; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("L5I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].L5; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("C5I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].P5; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("S5I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].S5; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime5; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.glo_obstypelist.IndexOf("D5I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Glo.GlonassObsevN[i].D5; lliValues[typeIdx] = data.Glo.GlonassObsevN[i].locktime5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[i].S5 / 6.0), 1), 9);
                        }

                        bool flag = false;
                        for (int typeNo = 0; typeNo < header.glo_obstypelist.Count; typeNo++)
                        {
                            if (obsValues[typeNo] > 0)
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            continue;
                        }

                        line = string.Format("R{0,2:00}", data.Glo.GlonassObsevN[i].Prn);
                        for (int typeNo = 0; typeNo < header.glo_obstypelist.Count; typeNo++)
                        {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obsValues[typeNo] != 0 && header.glo_obstypelist[typeNo].IndexOf("L") >= 0) lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                            if (obsValues[typeNo] != 0 && (int)(strengthValues[typeNo]) != 0) strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                            line += string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText;
                        }
                        sw.WriteLine(line);
                    }
                }
            }

            //BDS
            if (header.RUsedSys_Act[2] == 1)
            {
                if (data.Cmp.obsnum > 0)
                {
                    for (i = 0; i < data.Cmp.obsnum; i++)
                    {
                        // BDS block, letter C, same record layout.
                        if (header.exsats[RinexHeader.satno(data.Cmp.CmpObsevN[i].Prn, 2)] == 1) continue;

                        obsValues = new double[header.cmp_obstypelist.Count]; lliValues = new double[header.cmp_obstypelist.Count]; strengthValues = new double[header.cmp_obstypelist.Count];
                        // The first-band codes accept either spelling. If the 2I name is absent,
                        // the || falls through and typeIdx takes the index of the 1I name,
                        // matching whichever form WriteHeader left in the list. If both are
                        // absent, typeIdx ends at -1 and the row is skipped.
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C2I")) >= 0 || (typeIdx = header.cmp_obstypelist.IndexOf("C1I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].C1; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L2I")) >= 0 || (typeIdx = header.cmp_obstypelist.IndexOf("L1I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L1; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S2I")) >= 0 || (typeIdx = header.cmp_obstypelist.IndexOf("S1I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S1; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D2I")) >= 0 || (typeIdx = header.cmp_obstypelist.IndexOf("D1I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D1; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1 / 6.0), 1), 9);
                        }

                        // 7I codes read the second-band fields and 6I codes the fifth-band fields.
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L7I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L2; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C7I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].P2; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S7I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S2; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D7I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D2; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C6I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].P5; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L6I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L5; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S6I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S5; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI5; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D6I")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D5; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S5 / 6.0), 1), 9);
                        }
                        // The B1C fields feed both the 1X codes here and the 1Z codes below, and
                        // 6D shares the fifth-band fields with 6I. One measurement can therefore
                        // fill several columns when both spellings are listed.
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C1X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].P1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1_B1C; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1_B1C / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L1X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1_B1C; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1_B1C / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S1X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1_B1C; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D1X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1_B1C; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1_B1C / 6.0), 1), 9);
                        }

                        // 5X reads the B2a fields, 8X the B2 fields and 7Z the B2b fields, each
                        // with its own LLI and SNR.
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].P2_B2a; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2a; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2a / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L2_B2a; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2a; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2a / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S2_B2a; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2a; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D2_B2a; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2a; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2a / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C8X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].P2_B2; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L8X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L2_B2; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S8X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S2_B2; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D8X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D2_B2; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C7Z")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].P2_B2b; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2b; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2b / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L7Z")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L2_B2b; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2b; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2b / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S7Z")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S2_B2b; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2b; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D7Z")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D2_B2b; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI2_B2b; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S2_B2b / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C6D")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].P5; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L6D")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L5; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S6D")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S5; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI5; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D6D")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D5; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("C1Z")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].P1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1_B1C; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1_B1C / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("L1Z")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].L1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1_B1C; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1_B1C / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("S1Z")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].S1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1_B1C; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.cmp_obstypelist.IndexOf("D1Z")) >= 0)
                        {
                            obsValues[typeIdx] = data.Cmp.CmpObsevN[i].D1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[i].LLI1_B1C; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[i].S1_B1C / 6.0), 1), 9);
                        }

                        bool flag = false;
                        for (int typeNo = 0; typeNo < header.cmp_obstypelist.Count; typeNo++)
                        {
                            if (obsValues[typeNo] > 0)
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            continue;
                        }

                        line = string.Format("C{0,2:00}", data.Cmp.CmpObsevN[i].Prn);
                        for (int typeNo = 0; typeNo < header.cmp_obstypelist.Count; typeNo++)
                        {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obsValues[typeNo] != 0 && header.cmp_obstypelist[typeNo].IndexOf("L") >= 0) lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                            if (obsValues[typeNo] != 0 && (int)(strengthValues[typeNo]) != 0) strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                            line += (string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText);
                        }

                        sw.WriteLine(line);
                    }
                }
            }
            //Gal
            if (header.RUsedSys_Act[3] == 1)
            {
                if (data.Gal.obsnum > 0)
                {
                    for (i = 0; i < data.Gal.obsnum; i++)
                    {
                        // Galileo block, letter E. The per-band arrays are read at index 0 for 1X,
                        // 1 for 5X, 2 for 7X, 3 for 8X and 4 for 6X, so each array needs at least
                        // five entries.
                        if (header.exsats[RinexHeader.satno(data.Gal.GalileoObsevN[i].prn, 3)] == 1) continue;

                        obsValues = new double[header.gal_obstypelist.Count]; lliValues = new double[header.gal_obstypelist.Count]; strengthValues = new double[header.gal_obstypelist.Count];
                        if ((typeIdx = header.gal_obstypelist.IndexOf("C1X")) >= 0)
                        {
                            // Divides by 6f rather than 6.0; the truncation and the 1..9 clamp
                            // work the same way.
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].P[0]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[0]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[0] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("L1X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].L[0]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[0]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[0] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("S1X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].S[0]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[0]; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("D1X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].D[0]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[0]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[0] / 6f), 1), 9);
                        }

                        if ((typeIdx = header.gal_obstypelist.IndexOf("C5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].P[1]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[1]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[1] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("L5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].L[1]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[1]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[1] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("S5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].S[1]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[1]; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("D5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].D[1]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[1]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[1] / 6f), 1), 9);
                        }

                        if ((typeIdx = header.gal_obstypelist.IndexOf("C7X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].P[2]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[2]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[2] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("L7X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].L[2]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[2]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[2] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("S7X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].S[2]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[2]; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("D7X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].D[2]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[2]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[2] / 6f), 1), 9);
                        }

                        if ((typeIdx = header.gal_obstypelist.IndexOf("C8X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].P[3]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[3]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[3] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("L8X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].L[3]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[3]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[3] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("S8X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].S[3]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[3]; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("D8X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].D[3]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[3]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[3] / 6f), 1), 9);
                        }

                        if ((typeIdx = header.gal_obstypelist.IndexOf("C6X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].P[4]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[4]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[4] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("L6X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].L[4]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[4]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[4] / 6f), 1), 9);
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("S6X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].S[4]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[4]; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.gal_obstypelist.IndexOf("D6X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Gal.GalileoObsevN[i].D[4]; lliValues[typeIdx] = data.Gal.GalileoObsevN[i].LLI[4]; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[i].S[4] / 6f), 1), 9);
                        }

                        bool flag = false;
                        for (int typeNo = 0; typeNo < header.gal_obstypelist.Count; typeNo++)
                        {
                            if (obsValues[typeNo] > 0)
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            continue;
                        }

                        line = string.Format("E{0,2:00}", data.Gal.GalileoObsevN[i].prn);
                        for (int typeNo = 0; typeNo < header.gal_obstypelist.Count; typeNo++)
                        {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obsValues[typeNo] != 0 && header.gal_obstypelist[typeNo].IndexOf("L") >= 0) lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                            if (obsValues[typeNo] != 0 && (int)(strengthValues[typeNo]) != 0) strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                            line += (string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText);
                        }

                        sw.WriteLine(line);
                    }
                }
            }

            //SBAS
            if (header.RUsedSys_Act[4] == 1)
            {
                if (data.Sbas.sbasobsnum > 0)
                {
                    for (i = 0; i < data.Sbas.sbasobsnum; i++)
                    {
                        // SBAS block, letter S. Only the L1 (1C) and fifth-band (5X) code sets are
                        // mapped.
                        if (header.exsats[RinexHeader.satno(data.Sbas.SbasObsevN[i].Prn, 4)] == 1) continue;

                        obsValues = new double[header.sbas_obstypelist.Count]; lliValues = new double[header.sbas_obstypelist.Count]; strengthValues = new double[header.sbas_obstypelist.Count];
                        if ((typeIdx = header.sbas_obstypelist.IndexOf("C1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Sbas.SbasObsevN[i].C1; lliValues[typeIdx] = data.Sbas.SbasObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.sbas_obstypelist.IndexOf("L1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Sbas.SbasObsevN[i].L1; lliValues[typeIdx] = data.Sbas.SbasObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.sbas_obstypelist.IndexOf("S1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Sbas.SbasObsevN[i].S1; lliValues[typeIdx] = data.Sbas.SbasObsevN[i].LLI1; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.sbas_obstypelist.IndexOf("D1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Sbas.SbasObsevN[i].D1; lliValues[typeIdx] = data.Sbas.SbasObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.sbas_obstypelist.IndexOf("L5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Sbas.SbasObsevN[i].L5; lliValues[typeIdx] = data.Sbas.SbasObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.sbas_obstypelist.IndexOf("C5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Sbas.SbasObsevN[i].P5; lliValues[typeIdx] = data.Sbas.SbasObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.sbas_obstypelist.IndexOf("S5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Sbas.SbasObsevN[i].S5; lliValues[typeIdx] = data.Sbas.SbasObsevN[i].LLI5; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.sbas_obstypelist.IndexOf("D5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Sbas.SbasObsevN[i].D5; lliValues[typeIdx] = data.Sbas.SbasObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[i].S5 / 6.0), 1), 9);
                        }

                        bool flag = false;
                        for (int typeNo = 0; typeNo < header.sbas_obstypelist.Count; typeNo++)
                        {
                            if (obsValues[typeNo] > 0)
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            continue;
                        }

                        // The printed number is the stored Prn plus 19, so a stored 1 prints as
                        // S20.
                        line = string.Format("S{0,2:00}", data.Sbas.SbasObsevN[i].Prn + 19);
                        for (int typeNo = 0; typeNo < header.sbas_obstypelist.Count; typeNo++)
                        {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obsValues[typeNo] != 0 && header.sbas_obstypelist[typeNo].IndexOf("L") >= 0) lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                            if (obsValues[typeNo] != 0 && (int)(strengthValues[typeNo]) != 0) strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                            line += (string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText);
                        }
                        sw.WriteLine(line);
                    }


                }
            }

            //QZSS
            if (header.RUsedSys_Act[5] == 1)
            {
                if (data.Qzs.qzsobsnum > 0)
                {
                    for (i = 0; i < data.Qzs.qzsobsnum; i++)
                    {
                        // QZSS block, letter J. It maps band 1 C and P codes, then 2X, 5X and 6X,
                        // each with its own LLI and SNR fields.
                        if (header.exsats[RinexHeader.satno(data.Qzs.QzsObsevN[i].Prn, 5)] == 1) continue;

                        obsValues = new double[header.qzss_obstypelist.Count]; lliValues = new double[header.qzss_obstypelist.Count]; strengthValues = new double[header.qzss_obstypelist.Count];

                        if ((typeIdx = header.qzss_obstypelist.IndexOf("C1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].C1; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("L1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].L1; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S1 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("S1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].S1; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI1; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("D1C")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].D1; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI1; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S1 / 6.0), 1), 9);
                        }

                        if ((typeIdx = header.qzss_obstypelist.IndexOf("C1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].P1; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI1P; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S1P / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("L1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].L1P; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI1P; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S1P / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("S1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].S1P; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI1P; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("D1P")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].D1P; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI1P; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S1P / 6.0), 1), 9);
                        }

                        if ((typeIdx = header.qzss_obstypelist.IndexOf("L2X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].L2; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("C2X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].P2; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S2 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("S2X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].S2; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI2; strengthValues[typeIdx] = 0.0;
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("D2X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].D2; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI2; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S2 / 6.0), 1), 9);
                        }

                        if ((typeIdx = header.qzss_obstypelist.IndexOf("L5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].L5; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("C5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].P5; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("D5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].D5; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI5; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S5 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("S5X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].S5; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI5; strengthValues[typeIdx] = 0.0;
                        }

                        if ((typeIdx = header.qzss_obstypelist.IndexOf("L6X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].L6; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI6; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S6 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("C6X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].P6; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI6; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S6 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("D6X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].D6; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI6; strengthValues[typeIdx] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[i].S6 / 6.0), 1), 9);
                        }
                        if ((typeIdx = header.qzss_obstypelist.IndexOf("S6X")) >= 0)
                        {
                            obsValues[typeIdx] = data.Qzs.QzsObsevN[i].S6; lliValues[typeIdx] = data.Qzs.QzsObsevN[i].LLI6; strengthValues[typeIdx] = 0.0;
                        }

                        bool flag = false;
                        for (int typeNo = 0; typeNo < header.qzss_obstypelist.Count; typeNo++)
                        {
                            if (obsValues[typeNo] > 0)
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            continue;
                        }

                        // The stored Prn is printed as is, as two digits.
                        line = string.Format("J{0,2:00}", data.Qzs.QzsObsevN[i].Prn);
                        for (int typeNo = 0; typeNo < header.qzss_obstypelist.Count; typeNo++)
                        {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obsValues[typeNo] != 0 && header.qzss_obstypelist[typeNo].IndexOf("L") >= 0) lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                            if (obsValues[typeNo] != 0 && (int)(strengthValues[typeNo]) != 0) strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                            line += (string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText);
                        }
                        sw.WriteLine(line);
                    }

                }
            }

        }
        /// <summary>
        /// Returns 1 when satellite i of system sys (0 GPS to 5 QZSS) will not be written by
        /// WriteOneEpochData, because exsats marks it or none of its listed values is above zero;
        /// otherwise it returns 0. A sys outside 0..5 returns 0. It fills only the values, using
        /// the writer's code-to-field mapping, so a code added there must be added here too.
        /// </summary>
        public static int judgeObsValue(int sys, int i, BaseCls.EpochObserv data, RinexHeader header)
        {

            int ab = 0, i1 = 0;
            double[] fake1;
            if (sys == 0)
            {
                if (header.exsats[RinexHeader.satno(data.Gps.GpsObsevN[i].Prn, 0)] == 1) return 1;

                // Scratch array sized to the GPS code list; codes not found stay zero.
                fake1 = new double[header.gps_obstypelist.Count];
                if ((ab = header.gps_obstypelist.IndexOf("C1C")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].C1;
                }
                if ((ab = header.gps_obstypelist.IndexOf("L1C")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].L1;
                }
                if ((ab = header.gps_obstypelist.IndexOf("S1C")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].S1;
                }
                if ((ab = header.gps_obstypelist.IndexOf("D1C")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].D1;
                }

                if ((ab = header.gps_obstypelist.IndexOf("C1P")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].P1;
                }
                if ((ab = header.gps_obstypelist.IndexOf("L1P")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].L1P;
                }
                if ((ab = header.gps_obstypelist.IndexOf("S1P")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].S1P;
                }
                if ((ab = header.gps_obstypelist.IndexOf("D1P")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].D1P;
                }

                if ((ab = header.gps_obstypelist.IndexOf("L2W")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].L2;
                }
                if ((ab = header.gps_obstypelist.IndexOf("C2W")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].P2;
                }
                if ((ab = header.gps_obstypelist.IndexOf("S2W")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].S2;
                }
                if ((ab = header.gps_obstypelist.IndexOf("D2W")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].D2;
                }
                if ((ab = header.gps_obstypelist.IndexOf("L5X")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].L5;
                }
                if ((ab = header.gps_obstypelist.IndexOf("C5X")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].P5;
                }
                if ((ab = header.gps_obstypelist.IndexOf("D5X")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].D5;
                }
                if ((ab = header.gps_obstypelist.IndexOf("S5X")) >= 0)
                {
                    fake1[ab] = data.Gps.GpsObsevN[i].S5;
                }
                // Any single value above zero keeps the satellite.
                bool flag = false;
                i1 = 0;
                for (; i1 < header.gps_obstypelist.Count; i1++)
                {
                    if (fake1[i1] > 0)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    return 1;
                }
            }
            else if (sys == 1)
            {
                // GLONASS mapping, the same codes and fields as the writer.
                if (header.exsats[RinexHeader.satno(data.Glo.GlonassObsevN[i].Prn, 1)] == 1) return 1;

                fake1 = new double[header.glo_obstypelist.Count];
                if ((ab = header.glo_obstypelist.IndexOf("C1C")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].C1;
                }
                if ((ab = header.glo_obstypelist.IndexOf("L1C")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].L1;
                }
                if ((ab = header.glo_obstypelist.IndexOf("S1C")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].S1;
                }
                if ((ab = header.glo_obstypelist.IndexOf("D1C")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].D1;
                }

                if ((ab = header.glo_obstypelist.IndexOf("C1P")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].P1;
                }
                if ((ab = header.glo_obstypelist.IndexOf("L1P")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].L1P;
                }
                if ((ab = header.glo_obstypelist.IndexOf("S1P")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].S1P;
                }
                if ((ab = header.glo_obstypelist.IndexOf("D1P")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].D1P;
                }

                if ((ab = header.glo_obstypelist.IndexOf("L2C")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].L2;
                }
                if ((ab = header.glo_obstypelist.IndexOf("C2C")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].P2;
                }
                if ((ab = header.glo_obstypelist.IndexOf("S2C")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].S2;
                }
                if ((ab = header.glo_obstypelist.IndexOf("D2C")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].D2;
                }
                if ((ab = header.glo_obstypelist.IndexOf("L5I")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].L5;
                }
                if ((ab = header.glo_obstypelist.IndexOf("C5I")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].P5;
                }
                if ((ab = header.glo_obstypelist.IndexOf("S5I")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].S5;
                }
                if ((ab = header.glo_obstypelist.IndexOf("D5I")) >= 0)
                {
                    fake1[ab] = data.Glo.GlonassObsevN[i].D5;
                }
                bool flag = false;
                i1 = 0;
                for (; i1 < header.glo_obstypelist.Count; i1++)
                {
                    if (fake1[i1] > 0)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    return 1;
                }
            }
            else if (sys == 2)
            {
                if (header.exsats[RinexHeader.satno(data.Cmp.CmpObsevN[i].Prn, 2)] == 1) return 1;

                fake1 = new double[header.cmp_obstypelist.Count];
                // Same 2I-or-1I fallback as the writer, so either spelling left by WriteHeader is
                // found.
                if ((ab = header.cmp_obstypelist.IndexOf("C2I")) >= 0 || (ab = header.cmp_obstypelist.IndexOf("C1I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].C1;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("L2I")) >= 0 || (ab = header.cmp_obstypelist.IndexOf("L1I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L1;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S2I")) >= 0 || (ab = header.cmp_obstypelist.IndexOf("S1I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S1;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D2I")) >= 0 || (ab = header.cmp_obstypelist.IndexOf("D1I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D1;
                }

                if ((ab = header.cmp_obstypelist.IndexOf("L7I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L2;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("C7I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].P2;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S7I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S2;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D7I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D2;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("C6I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].P5;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("L6I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L5;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S6I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S5;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D6I")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D5;
                }
                // 1X and 1Z both read the B1C fields here too, matching the writer.
                if ((ab = header.cmp_obstypelist.IndexOf("C1X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].P1_B1C;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("L1X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L1_B1C;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S1X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S1_B1C;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D1X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D1_B1C;
                }

                if ((ab = header.cmp_obstypelist.IndexOf("C5X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].P2_B2a;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("L5X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L2_B2a;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S5X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S2_B2a;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D5X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D2_B2a;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("C8X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].P2_B2;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("L8X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L2_B2;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S8X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S2_B2;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D8X")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D2_B2;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("C7Z")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].P2_B2b;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("L7Z")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L2_B2b;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S7Z")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S2_B2b;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D7Z")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D2_B2b;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("C6D")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].P5;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("L6D")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L5;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S6D")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S5;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D6D")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D5;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("C1Z")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].P1_B1C;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("L1Z")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].L1_B1C;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("S1Z")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].S1_B1C;
                }
                if ((ab = header.cmp_obstypelist.IndexOf("D1Z")) >= 0)
                {
                    fake1[ab] = data.Cmp.CmpObsevN[i].D1_B1C;
                }


                bool flag = false;
                i1 = 0;
                for (; i1 < header.cmp_obstypelist.Count; i1++)
                {
                    if (fake1[i1] > 0)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    return 1;
                }
            }
            else if (sys == 3)
            {
                // Galileo mapping, reading the band arrays at indexes 0 to 4 as the writer does.
                if (header.exsats[RinexHeader.satno(data.Gal.GalileoObsevN[i].prn, 3)] == 1) return 1;

                fake1 = new double[header.gal_obstypelist.Count];
                if ((ab = header.gal_obstypelist.IndexOf("C1X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].P[0];
                }
                if ((ab = header.gal_obstypelist.IndexOf("L1X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].L[0];
                }
                if ((ab = header.gal_obstypelist.IndexOf("S1X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].S[0];
                }
                if ((ab = header.gal_obstypelist.IndexOf("D1X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].D[0];
                }

                if ((ab = header.gal_obstypelist.IndexOf("C5X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].P[1];
                }
                if ((ab = header.gal_obstypelist.IndexOf("L5X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].L[1];
                }
                if ((ab = header.gal_obstypelist.IndexOf("S5X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].S[1];
                }
                if ((ab = header.gal_obstypelist.IndexOf("D5X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].D[1];
                }

                if ((ab = header.gal_obstypelist.IndexOf("C7X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].P[2];
                }
                if ((ab = header.gal_obstypelist.IndexOf("L7X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].L[2];
                }
                if ((ab = header.gal_obstypelist.IndexOf("S7X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].S[2];
                }
                if ((ab = header.gal_obstypelist.IndexOf("D7X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].D[2];
                }

                if ((ab = header.gal_obstypelist.IndexOf("C8X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].P[3];
                }
                if ((ab = header.gal_obstypelist.IndexOf("L8X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].L[3];
                }
                if ((ab = header.gal_obstypelist.IndexOf("S8X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].S[3];
                }
                if ((ab = header.gal_obstypelist.IndexOf("D8X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].D[3];
                }

                if ((ab = header.gal_obstypelist.IndexOf("C6X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].P[4];
                }
                if ((ab = header.gal_obstypelist.IndexOf("L6X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].L[4];
                }
                if ((ab = header.gal_obstypelist.IndexOf("S6X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].S[4];
                }
                if ((ab = header.gal_obstypelist.IndexOf("D6X")) >= 0)
                {
                    fake1[ab] = data.Gal.GalileoObsevN[i].D[4];
                }

                bool flag = false;
                i1 = 0;
                for (; i1 < header.gal_obstypelist.Count; i1++)
                {
                    if (fake1[i1] > 0)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    return 1;
                }
            }
            else if (sys == 4)
            {
                // SBAS mapping, 1C and 5X codes only.
                if (header.exsats[RinexHeader.satno(data.Sbas.SbasObsevN[i].Prn, 4)] == 1) return 1;

                fake1 = new double[header.sbas_obstypelist.Count];
                if ((ab = header.sbas_obstypelist.IndexOf("C1C")) >= 0)
                {
                    fake1[ab] = data.Sbas.SbasObsevN[i].C1;
                }
                if ((ab = header.sbas_obstypelist.IndexOf("L1C")) >= 0)
                {
                    fake1[ab] = data.Sbas.SbasObsevN[i].L1;
                }
                if ((ab = header.sbas_obstypelist.IndexOf("S1C")) >= 0)
                {
                    fake1[ab] = data.Sbas.SbasObsevN[i].S1;
                }
                if ((ab = header.sbas_obstypelist.IndexOf("D1C")) >= 0)
                {
                    fake1[ab] = data.Sbas.SbasObsevN[i].D1;
                }

                if ((ab = header.sbas_obstypelist.IndexOf("L5X")) >= 0)
                {
                    fake1[ab] = data.Sbas.SbasObsevN[i].L5;
                }
                if ((ab = header.sbas_obstypelist.IndexOf("C5X")) >= 0)
                {
                    fake1[ab] = data.Sbas.SbasObsevN[i].P5;
                }
                if ((ab = header.sbas_obstypelist.IndexOf("S5X")) >= 0)
                {
                    fake1[ab] = data.Sbas.SbasObsevN[i].S5;
                }
                if ((ab = header.sbas_obstypelist.IndexOf("D5X")) >= 0)
                {
                    fake1[ab] = data.Sbas.SbasObsevN[i].D5;
                }

                bool flag = false;
                i1 = 0;
                for (; i1 < header.sbas_obstypelist.Count; i1++)
                {
                    if (fake1[i1] > 0)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    return 1;
                }
            }
            else if (sys == 5)
            {
                // QZSS mapping, band 1 C and P, then 2X, 5X and 6X.
                if (header.exsats[RinexHeader.satno(data.Qzs.QzsObsevN[i].Prn, 5)] == 1) return 1;

                fake1 = new double[header.qzss_obstypelist.Count];

                if ((ab = header.qzss_obstypelist.IndexOf("C1C")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].C1;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("L1C")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].L1;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("S1C")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].S1;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("D1C")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].D1;
                }

                if ((ab = header.qzss_obstypelist.IndexOf("C1P")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].P1;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("L1P")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].L1P;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("S1P")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].S1P;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("D1P")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].D1P;
                }

                if ((ab = header.qzss_obstypelist.IndexOf("L2X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].L2;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("C2X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].P2;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("S2X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].S2;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("D2X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].D2;
                }

                if ((ab = header.qzss_obstypelist.IndexOf("L5X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].L5;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("C5X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].P5;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("D5X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].D5;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("S5X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].S5;
                }

                if ((ab = header.qzss_obstypelist.IndexOf("L6X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].L6;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("C6X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].P6;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("D6X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].D6;
                }
                if ((ab = header.qzss_obstypelist.IndexOf("S6X")) >= 0)
                {
                    fake1[ab] = data.Qzs.QzsObsevN[i].S6;
                }

                bool flag = false;
                i1 = 0;
                for (; i1 < header.qzss_obstypelist.Count; i1++)
                {
                    if (fake1[i1] > 0)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    return 1;
                }
            }



            // Reached for a satellite that is kept and for unknown sys values.
            return 0;
        }

        /// <summary>
        /// RINEX38
        /// 写头文件
        /// </summary>
        /// <param name="f"></param>
        /// <param name="NFHeader"></param>
        /// <param name="oheader"></param>
        public static void WriteNfileHeadEx(StreamWriter f, BaseCls.NFileHeader NFHeader, RinexHeader oheader, int sys)
        {
            // Default for sys 0 or any unlisted value. This method numbers systems 1 GPS to 6
            // QZSS, one higher than the RUsedSys_Act indexes.
            string navsys = "M: Mixed";
            if (f == null)
            {
                return;
            }
            if (sys == 1)
            {
                navsys = "G: GPS";//: system GPS
            }

            else if (sys == 2)
            {
                navsys = "R: GLONASS";//: system Glonass
            }
            else if (sys == 3)
            {
                navsys = "C: BDS";//: system BDS
            }
            else if (sys == 4)
            {
                navsys = "E: GALILEO";//: system GALILEO
            }
            else if (sys == 5)
            {
                navsys = "S: SBAS";//: system SBS
            }
            else if (sys == 6)
            {
                navsys = "J: QZSS";//: system QZSS
            }

            // First line: five blanks plus the version right-aligned in 4 columns fill 9 columns,
            // the fixed type text the next 31, and the system label 20, so the label starts at
            // column 61. A version longer than 4 characters pushes it right.
            f.Write("     " + oheader.rinexVersion.PadLeft(4));
            f.Write("           N: GNSS NAV DATA    ");
            f.Write(navsys.PadRight(20));
            f.Write("RINEX VERSION / TYPE");
            f.Write("\r\n");
            f.Write(oheader.nameOfPGM.PadRight(20));
            f.Write(oheader.nameOfAgency.PadRight(20));
            // The run date is in UTC as yyyyMMdd HHmmss plus ' UTC ', padded to 20.
            f.Write((DateTime.UtcNow.ToString("yyyyMMdd HHmmss") + " UTC ").PadRight(20));
            f.Write("PGM / RUN BY / DATE".PadRight(20));
            f.Write("\r\n");

            // For BDS (sys 3) no ionospheric or UTC lines are written. For every other value, each
            // line appears only when its coefficients are nonzero: A0 alone gates the GPSA line,
            // and B0 alone gates the GPSB line.
            if (sys != 3)//bds 无电离层改正
            {
                if (NFHeader.A0 != 0)
                {
                    // Four e4 values are padded to 13, then .NET's three-digit exponent is
                    // rewritten to D with two digits, which shortens each value by one:
                    // 1.2345e-005 becomes 1.2345D-05. Each field ends up 12 wide, and 5 + 48 + 7 =
                    // 60 columns. The rewrite matches only exponents below 100.
                    string temp = "GPSA " + NFHeader.A0.ToString("e4").PadLeft(13) + NFHeader.A1.ToString("e4").PadLeft(13) +
                    NFHeader.A2.ToString("e4").PadLeft(13) + NFHeader.A3.ToString("e4").PadLeft(13) + " ".PadLeft(7);
                    temp = temp.Replace("e+0", "D+");
                    temp = temp.Replace("e-0", "D-");
                    f.Write(temp + "IONOSPHERIC CORR    \r\n");
                }
                if (NFHeader.B0 != 0)
                {
                    string temp = "GPSB " + NFHeader.B0.ToString("e4").PadLeft(13) + NFHeader.B1.ToString("e4").PadLeft(13) +
                     NFHeader.B2.ToString("e4").PadLeft(13) + NFHeader.B3.ToString("e4").PadLeft(13) + " ".PadLeft(7);
                    temp = temp.Replace("e+0", "D+");
                    temp = temp.Replace("e-0", "D-");
                    f.Write(temp + "IONOSPHERIC CORR    \r\n");
                }
                if (NFHeader.UTC_A0 != 0 || NFHeader.UTC_A1 != 0 || NFHeader.UTC_T != 0 || NFHeader.UTC_W != 0)
                {
                    // Same exponent rewrite. A0 in e10 ends 17 wide and A1 in e9 16 wide, then T
                    // takes 7 columns, W 5, and 10 blanks, 60 in all.
                    string temp = "GPUT " + NFHeader.UTC_A0.ToString("e10").PadLeft(18) + NFHeader.UTC_A1.ToString("e9").PadLeft(17) +
                    NFHeader.UTC_T.ToString().PadLeft(7) + NFHeader.UTC_W.ToString().PadLeft(5) + " ".PadLeft(10);
                    temp = temp.Replace("e+0", "D+");
                    temp = temp.Replace("e-0", "D-");
                    f.Write(temp + "DELTA-UTC: A0,A1,T,W\r\n");
                }
            }

            // -1 means no leap-second value. A zero in either source counts as unknown, and the
            // navigation header's value wins over the observation header's.
            double leap = -1;
            if (NFHeader.LeapSeconds != 0)
            {
                leap = NFHeader.LeapSeconds;
            }
            else if (oheader.leapSeconds != 0)
            {
                leap = oheader.leapSeconds;
            }

            // For BDS, values of 14 or more lose 14, so 18 becomes 4; smaller values pass through
            // unchanged.
            if (sys == 3 && (int)(leap) >= 14)
            {
                leap -= 14;
            }

            // The leap-second line is written only when a value was found.
            if (leap >= 0)
            {
                f.Write(leap.ToString().PadLeft(6));
                f.Write("".PadLeft(54));
                f.Write("LEAP SECONDS        \r\n");
            }
            f.Write("".PadLeft(60));
            f.Write("END OF HEADER       \r\n");
        }

        /// <summary>
        /// 写头文件
        /// </summary>
        /// <param name="f"></param>
        /// <param name="NFHeader"></param>
        /// <param name="oheader"></param>
        public static void WriteNfileHead(StreamWriter f, BaseCls.NFileHeader NFHeader, RinexHeader oheader)
        {
            // sys 0 selects the mixed label and keeps the ionospheric and UTC lines whenever their
            // coefficients are set.
            WriteNfileHeadEx(f, NFHeader, oheader, 0);
        }

        /// <summary>
        /// RINEX38
        /// 写GPS星历
        /// </summary>
        /// <param name="one"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static void WriteOneNavData(BaseCls.NavData one, StreamWriter fs)
        {
            if (fs == null)
            {
                return;
            }

            DateTime DT;
            // The clock reference time is built as a GPStime from the week and lToc, then turned
            // into calendar fields for the first line.
            BaseCls.GPStime gpst = new BaseCls.GPStime((int)one.lWeek, one.lToc);
            DT = gpst.datetime;

            int year = DT.Year;

            string st = "";
            // First line: G plus two-digit PRN, year and five two-digit date and time fields (23
            // columns), then af0, af1 and af2. Each e12 value is padded to 20, and the exponent
            // rewrite removes one character, leaving 19: 1.234567890123e-005 becomes '
            // 1.234567890123D-05', and a negative value fills all 19.
            st = string.Format("G{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
                one.ulPRN, year, DT.Month, DT.Day, DT.Hour, DT.Minute, DT.Second, one.dAf0, one.dAf1, one.dAf2);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            // Six full broadcast-orbit lines follow, each four spaces and four 19-wide values with
            // the same formatting and rewrite. Positions are fixed, so moving a field moves it
            // into another parameter's slot for any reader.
            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.iL2, one.ulRefWeek, one.iL2p);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth, one.dTGD, one.dIODC);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            // The last line carries only the transmission time and fit interval; the two remaining
            // slots are blank.
            st = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}", one.tom, one.Fit_Interval, "", "");
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);
        }

        /// <summary>
        /// 写GLONASS星历
        /// </summary>
        /// <param name="one"></param>
        /// <param name="fs"></param>
        public static void WriteOneGLONav(BaseCls.GLONav one, StreamWriter fs)
        {
            if (fs == null)
            {
                return;
            }

            string GLOStr;

            DateTime DT;

            // The epoch line uses referenceTime's calendar value, formatted directly as year,
            // month, day, hour, minute and second.
            DT = one.referenceTime.datetime;

            // Builds the four-line record in one string: R plus two-digit number, date and three
            // clock values, then three lines each holding one axis (x/u/xls, y/v/yls, z/w/zls).
            // The fourth slots hold status, channel and rundays.
            GLOStr = string.Format("R{0,2:00}", one.prn) + DT.ToString(" yyyy MM dd HH mm ss") +
                GetEString(one.TauN) + GetEString(one.GammaN) + GetEString(one.Tk) + "\r\n"
             + "    " + GetEString(one.x) + GetEString(one.u) + GetEString(one.xls) + GetEString(one.status) + "\r\n"
            + "    " + GetEString(one.y) + GetEString(one.v) + GetEString(one.yls) + GetEString(one.channel) + "\r\n"
            + "    " + GetEString(one.z) + GetEString(one.w) + GetEString(one.zls) + GetEString(one.rundays) + "\r\n";
            fs.Write(GLOStr);

        }
        /// <summary>
        /// A custom pattern that gives a two-digit E exponent directly, so no rewrite is needed:
        /// 1234.5 gives 1.234500000000E+03 (18 characters), padded to 19 so negative values fit.
        /// Unlike the other writers, the exponent letter stays E.
        /// </summary>
        static string GetEString(double va)
        {
            return string.Format("{0:0.000000000000E+00}", va).PadLeft(19);
        }

        /// <summary>
        /// 写QZS星历
        /// </summary>
        /// <param name="one"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static void WriteOneQzsNav(BaseCls.NavData one, StreamWriter fs)
        {
            if (fs == null)
            {
                return;
            }

            DateTime DT;
            BaseCls.GPStime gpst = new BaseCls.GPStime((int)one.lWeek, one.lToc);
            DT = gpst.datetime;

            int year = DT.Year;

            string st = "";
            // Same layout as the GPS writer except for the letter J and the number, which is
            // passed through BaseCls.Constant.GetSatPrn_I before printing.
            st = string.Format("J{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
                BaseCls.Constant.GetSatPrn_I((int)one.ulPRN), year, DT.Month, DT.Day, DT.Hour, DT.Minute, DT.Second, one.dAf0, one.dAf1, one.dAf2);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.iL2, one.ulRefWeek, one.iL2p);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth, one.dTGD, one.dIODC);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}", one.tom, one.Fit_Interval, "", "");
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);
        }

        /// <summary>
        /// 写BDS星历
        /// </summary>
        /// <param name="one"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static void WriteOneCMPNavData(BaseCls.CMPNav one, StreamWriter fs)
        {
            if (fs == null)
            {
                return;
            }

            DateTime DT;
            BaseCls.GPStime gpst = new BaseCls.GPStime((int)one.lWeek, one.lToc);
            DT = gpst.datetime;

            int year = DT.Year;

            string st = "";
            st = string.Format("C{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
                one.ulPRN, year, DT.Month, DT.Day, DT.Hour, DT.Minute, DT.Second, one.dAf0, one.dAf1, one.dAf2);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            // The second slot carries SigType. The week is reduced by 1356 when it is at least
            // 1356: 2100 prints as 744, while 700 stays 700. The fourth slot holds deltnDot.
            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.SigType, ((one.ulRefWeek >= 1356) ? (one.ulRefWeek - 1356) : (one.ulRefWeek)), one.deltnDot);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            // dTGD and dTGD2 take the last two slots, where the GPS writer puts dTGD and dIODC.
            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth, one.dTGD, one.dTGD2);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            // The final line fills all four slots (tom, dIODC, ISC1 and Adot), unlike the two-slot
            // last line of the GPS writer.
            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.tom, one.dIODC, one.ISC1, one.Adot);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);
        }

        /// <summary>
        /// 写GALILEO星历
        /// </summary>
        /// <param name="one"></param>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static void WriteOneGALNavData(BaseCls.GALNav one, StreamWriter fs)
        {
            if (fs == null)
            {
                return;
            }

            DateTime DT;
            BaseCls.GPStime gpst = new BaseCls.GPStime((int)one.lWeek, one.lToc);
            DT = gpst.datetime;

            int year = DT.Year;

            string st = "";
            st = string.Format("E{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
                one.ulPRN, year, DT.Month, DT.Day, DT.Hour, DT.Minute, DT.Second, one.dAf0, one.dAf1, one.dAf2);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            // The second slot holds dataSource and the fourth a literal 0.
            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.dataSource, one.ulRefWeek, 0);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            // dTGD[0] and dTGD[1] fill the last two slots, so dTGD needs at least two entries.
            st = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth, one.dTGD[0], one.dTGD[1]);
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

            // Last line: tom and a literal 0, then two blank slots.
            st = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}", one.tom, 0, "", "");
            st = st.Replace("e+0", "D+");
            st = st.Replace("e-0", "D-");
            fs.WriteLine(st);

        }
    }
}
