/*
 * Writes RINEX observation and navigation text through a caller-supplied StreamWriter: a header
 * built from a RinexHeader, one record per EpochObserv, event records that mark static site
 * occupations and kinematic stretches, and per-satellite ephemeris records for GPS, GLONASS, BDS,
 * Galileo and QZSS. SaveRinexOfile4x produces a whole observation file. It calls WriteHeader once,
 * then WriteOneEpochData for each epoch, grouping epochs into segments by a list of OneKinematic
 * windows. WriteKinematic is an alternative that works one epoch at a time and keeps its position
 * in static fields, so RestartKinematic must run before each new file. Navigation output takes one
 * WriteNfileHeadEx call, then one dispatcher call per ephemeris.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using GNSSBase;
using GNSSBase.BaseCls;

namespace RinexProcess
{
    /// <summary>
    /// Every member is static, so the kinematic cursor and flags below are shared by all callers in
    /// the process. Header-style records put 60 columns of data before a label that starts at
    /// column 61.
    /// </summary>
    public class Rinex4Builder
    {
        /// <summary>
        /// Index into the OneKinematic list that WriteKinematic is currently matching epochs
        /// against. It only grows. Once it reaches the list's count, WriteKinematic writes nothing
        /// more until RestartKinematic sets it back to 0.
        /// </summary>
        public static int ikinematic;
        /// <summary>
        /// True after WriteKinematic has written the site-occupation event for the current window.
        /// It keeps that event from repeating on every epoch inside the window, and when the window
        /// is left it tells WriteKinematic to advance ikinematic.
        /// </summary>
        public static bool stopflg;
        /// <summary>
        /// True once WriteKinematic has written a kinematic-start event and no site event has
        /// followed it, so a run of epochs outside every window produces that event only once.
        /// </summary>
        public static bool goflg;
        /// <summary>
        /// Raised by SaveRinexOfile4x with a null sender, the index of the window being processed
        /// and the window count, and once more with count/count at the end. It is skipped when no
        /// handler is attached.
        /// </summary>
        public static event ConStepEvent ConvertStepMsg;

        /// <summary>
        /// Switches WriteHeader between two antenna sources. When true it writes rinexantennaType
        /// and a delta H chosen by reduceToPhase; when false it writes antennaType and deltaH_ plus
        /// antoffset.
        /// </summary>
        public static bool brivelio = false;

        /// <summary>
        /// Resets the shared WriteKinematic state. Without this call, a second file would start
        /// with the window index and flags left by the previous one, and no events would be written
        /// once the old index lies past the end of the new list.
        /// </summary>
        public static void RestartKinematic()
        {
            ikinematic = 0;
            stopflg = false;
            goflg = false;
        }

        /// <summary>
        /// Writes a complete observation body: the header, then for each OneKinematic window the
        /// epochs inside it wrapped in event records, followed by the epochs up to the next window.
        /// Each window rescans the whole data array, and epochs keep their array order within each
        /// segment. When listinfo is empty only the header is written, because epochs are only
        /// emitted inside the window loop. A null writer returns before anything is written.
        /// </summary>
        public static void SaveRinexOfile4x(StreamWriter sw,GNSSBase.BaseCls.EpochObserv[] data,RinexHeader header, List<OneKinematic> listinfo)
        {
            if (null == sw) return;
            WriteHeader(sw, header);
            for (int i = 0; i < listinfo.Count; i++)
            {
                // Progress is reported before each window is processed, so with 3 windows the
                // handler sees 0/3, 1/3 and 2/3, and then 3/3 after the loop.
                if (ConvertStepMsg != null) ConvertStepMsg(null, new ConStepEventArgs(i, listinfo.Count, ""));
                OneKinematic kin = listinfo[i];
                OneKinematic NextKin = null;
                // NextKin bounds the kinematic segment that follows this window. The last window
                // has none, so its kinematic segment runs to the end of the data.
                if (i < listinfo.Count - 1) NextKin = listinfo[i + 1];
                //如果是第一个天线位置信息，需要把观测时段前也要处理
                List<EpochObserv> ems = new List<EpochObserv>();
                // Only the first window also writes the epochs before its start time. Later
                // windows get the time before them from the previous window's kinematic segment.
                // For example, with windows starting at 10:00 and 11:00 and data from 09:30, the
                // 09:30 to 09:59 epochs are written here, and the stretch before 11:00 comes from
                // the first window's end-to-11:00 segment.
                if (i == 0)
                {
                    for (int j = 0; j < data.Length; j++)
                    {
                        // This compares only the datetime values, so an epoch exactly at the first
                        // window's start is not part of this lead-in; it becomes the first static
                        // epoch.
                        if (data[j].EpochTime.datetime < kin.starttime.datetime)
                            ems.Add(data[j]);
                    }
                    // Lead-in epochs are written with no event record before them.
                    for (int j = 0; j < ems.Count; j++) WriteOneEpochData(ems[j], sw,header);
                }
                
                //静态部分写入
                ems = new List<EpochObserv>();
                for (int j = 0; j < data.Length; j++)
                {
                    // Static epochs satisfy start <= time < end. The start test compares GPStime
                    // values directly, while the end test uses their datetime. An epoch exactly at
                    // endtime is therefore left for the kinematic segment below.
                    if (data[j].EpochTime >= kin.starttime && data[j].EpochTime.datetime < kin.endtime.datetime) ems.Add(data[j]);
                }
                // When no epochs fall in the window, neither the site-occupation event nor the
                // kinematic event is written, but the following segment still is.
                if (ems.Count != 0)
                {
                    double dsec;
                    // ConvertToDatetime returns the whole-second DateTime and hands back the
                    // fractional second through dsec. That fraction is added to Second so the
                    // epoch field keeps its sub-second part; for example, 5 s plus 0.25 prints as
                    // 5.2500000.
                    DateTime ttmp = kin.starttime.ConvertToDatetime(out dsec);
                    // Epoch line layout: '> ', a 4-digit year, month, day, hour and minute as
                    // 2-digit fields, then seconds in 11 columns with 7 decimals.
                    string fstr = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11:F7}", ttmp.Year, ttmp.Month, ttmp.Day, ttmp.Hour, ttmp.Minute, ttmp.Second+dsec);
                    // Flag 3 with a count of 4 announces four header-style records: marker name,
                    // approximate position, antenna delta and the comment line. The count must
                    // stay equal to the number of lines written below it.
                    sw.WriteLine(fstr + "  3  4");
                    // The marker name is padded by characters to 60 columns, not by bytes as
                    // WriteHeader does, so a multi-byte name ends past byte 60.
                    sw.Write(kin.markername.PadRight(60)); sw.Write("MARKER NAME\r\n");
                    // Each coordinate fills 14 columns with four decimals ("#0.0000" keeps a
                    // leading 0, e.g. 0.2500), and 18 blanks follow so the label starts at column
                    // 61.
                    sw.Write(kin.X.ToString("#0.0000").PadLeft(14));
                    sw.Write(kin.Y.ToString("#0.0000").PadLeft(14));
                    sw.Write(kin.Z.ToString("#0.0000").PadLeft(14));
                    sw.Write("".PadLeft(18));
                    sw.Write("APPROX POSITION XYZ \r\n");
                    sw.Write(kin.deltaH.ToString("#0.0000").PadLeft(14));
                    sw.Write(kin.deltaE.ToString("#0.0000").PadLeft(14));
                    sw.Write(kin.deltaN.ToString("#0.0000").PadLeft(14));
                    sw.Write("".PadLeft(18));
                    sw.Write("ANTENNA: DELTA H/E/N\r\n");

                    // This comment is the fourth record promised by the event line above.
                    sw.WriteLine("          --> THIS IS THE START OF A NEW SITE <--           COMMENT");
                    for (int j = 0; j < ems.Count; j++) WriteOneEpochData(ems[j], sw,header);

                    //动态部分写入
                    ttmp = kin.endtime.ConvertToDatetime(out dsec);
                    fstr = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11:F7}", ttmp.Year, ttmp.Month, ttmp.Day, ttmp.Hour, ttmp.Minute, ttmp.Second+dsec);
                    // Flag 2 with a count of 1: exactly one record, the comment line written next,
                    // follows this event line.
                    sw.WriteLine(fstr + "  2  1");
                    sw.WriteLine("            *** FROM NOW ON KINEMATIC DATA! ***             COMMENT");
                }
                    // This segment runs for every window, whether or not the window had static
                    // epochs. It covers the time from the window's end up to, but not including,
                    // the next window's start.
                    ems = new List<EpochObserv>();
                    if (NextKin != null)
                    {
                        for (int j = 0; j < data.Length; j++)
                        {
                            // An epoch exactly at NextKin.starttime is excluded here and is
                            // written as the first static epoch of the next window instead.
                            if (data[j].EpochTime.datetime >= kin.endtime.datetime && data[j].EpochTime.datetime < NextKin.starttime.datetime) ems.Add(data[j]);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < data.Length; j++)
                        {
                            // For the last window the segment is open-ended: every epoch at or
                            // after its end time is written here.
                            if (data[j].EpochTime.datetime >= kin.endtime.datetime) ems.Add(data[j]);
                        }
                    }
                    // Kinematic epochs are written without any further event records between them.
                    for (int j = 0; j < ems.Count; j++) WriteOneEpochData(ems[j], sw,header);
            }
            // The final progress call reports completion as count/count; with an empty list this
            // is 0/0.
            if (ConvertStepMsg != null) ConvertStepMsg(null, new ConStepEventArgs(listinfo.Count, listinfo.Count, ""));
        }


        /// <summary>
        /// Writes the observation header record by record, in the order below, ending with END OF
        /// HEADER. It also changes the header it receives: defaultSatelliteSystem is recomputed
        /// from RUsedSys_Act, and BDS codes in cmp_obstypelist are rewritten between 1I and 2I by
        /// version. WriteOneEpochData depends on that rewrite when it looks the codes up. Indices 0
        /// to 5 of RUsedSys_Act stand for GPS, GLONASS, BDS, Galileo, SBAS and QZSS throughout this
        /// class.
        /// </summary>
        public static void WriteHeader(StreamWriter sw,RinexHeader header)
        {
            if (null == sw) return;
            // Version right-aligned in 9 columns plus 11 blanks, file type in 20 and system in 20:
            // 9 + 11 + 20 + 20 = 60, then the label.
            sw.Write(header.rinexVersion.PadLeft(9)); sw.Write("".PadLeft(11));
            sw.Write(header.rinexFileType.PadRight(20));
            // Counts the systems flagged 1; more than one makes the file Mixed. With exactly one,
            // the matching branch below sets the system. With none, defaultSatelliteSystem keeps
            // the value it already had.
            int cou = 0;
            for (int i = 0; i < header.RUsedSys_Act.Length; i++)
            {
                if (header.RUsedSys_Act[i] == 1) cou++;
            }
            if (cou > 1) header.defaultSatelliteSystem = "M: Mixed";
            else
            {
                // These are separate ifs rather than else-if, but with at most one flag set only
                // one of them matches.
                if (header.RUsedSys_Act[0] == 1) header.defaultSatelliteSystem = "G: GPS";
                if (header.RUsedSys_Act[1] == 1) header.defaultSatelliteSystem = "R: GLONASS";
                if (header.RUsedSys_Act[2] == 1) header.defaultSatelliteSystem = "C: BDS";
                if (header.RUsedSys_Act[3] == 1) header.defaultSatelliteSystem = "E: Galileo";
                if (header.RUsedSys_Act[4] == 1) header.defaultSatelliteSystem = "S: SBAS"; 
                if (header.RUsedSys_Act[5] == 1) header.defaultSatelliteSystem = "J: QZSS";
            }
            // PadRight(20) only pads and never truncates, so a longer value would push the label
            // out of its column. These strings need to stay within 20 characters.
            sw.Write(header.defaultSatelliteSystem.PadRight(20)); 
            sw.Write("RINEX VERSION / TYPE".PadRight(20));
            sw.Write("\r\n");
            sw.Write(header.nameOfPGM.PadRight(20));
            sw.Write(header.nameOfAgency.PadRight(20));
            // The run date is the local clock formatted as dd-MM-yy HH:mm, unlike the UTC stamp in
            // the navigation header.
            sw.Write((DateTime.Now.ToString("dd-MM-yy HH:mm")).PadRight(20));
            sw.Write("PGM / RUN BY / DATE ".PadRight(20));
            sw.Write("\r\n");
            // Pads by byte count under Encoding.Default so that a multi-byte name still ends at
            // byte 60. An ASCII name padded to 60 chars is 60 bytes, so leng = 60. Ten two-byte
            // characters plus 50 blanks make 70 bytes, so leng = 50, and the padded name is 20 +
            // 40 = 60 bytes. If the byte count reaches 120, leng is not positive and the code
            // falls back to 60 characters.
            int leng = 120 - Encoding.Default.GetByteCount(header.markerName.PadRight(60));
            sw.Write(header.markerName.PadRight(leng <= 0 ? 60 : leng));
            sw.Write("MARKER NAME         \r\n");
            // The same byte-based padding is applied to the text of the marker number.
            leng = 120 - Encoding.Default.GetByteCount(header.markerNumber.ToString().PadRight(60));
            sw.Write(header.markerNumber.ToString().PadRight(leng<=0 ? 60: leng));
            sw.Write("MARKER NUMBER       \r\n");
            sw.Write(header.observer.PadRight(20)); //观测者（多个观测者之间用逗号隔开）
            sw.Write(header.agency.PadRight(20));
            sw.Write("".PadLeft(20));
            sw.Write("OBSERVER / AGENCY   \r\n");
            sw.Write(header.receiverNumber.PadRight(20));
            sw.Write(header.receiverType.PadRight(20));
            sw.Write(header.receiverVersion.PadRight(20));
            sw.Write("REC # / TYPE / VERS \r\n");
            sw.Write(header.antennaNumber.PadRight(20));

            // brivelio picks which antenna type string goes into the ANT # / TYPE record.
            if (brivelio)
            {
                sw.Write(header.rinexantennaType.PadRight(20));
            }
            else
            {
                sw.Write(header.antennaType.PadRight(20));
            }
            // These 20 blanks complete the 60 data columns before the label.
            sw.Write("".PadRight(20));
            sw.Write("ANT # / TYPE        \r\n");
            // Three 14-wide coordinates plus 18 blanks make the 60 columns.
            sw.Write(header.approxPosX.ToString("#0.0000").PadLeft(14));
            sw.Write(header.approxPosY.ToString("#0.0000").PadLeft(14));
            sw.Write(header.approxPosZ.ToString("#0.0000").PadLeft(14));
            sw.Write("".PadLeft(18));
            sw.Write("APPROX POSITION XYZ \r\n");
            // Delta H: with brivelio set, reduceToPhase chooses between deltaH_ and verticalH.
            // Otherwise antoffset is added to deltaH_; for example, 1.5 + 0.1 writes 1.6000.
            if (brivelio)
            {
                if (header.reduceToPhase)
                    sw.Write(header.deltaH_.ToString("#0.0000").PadLeft(14));
                else
                    sw.Write(header.verticalH.ToString("#0.0000").PadLeft(14));
            }
            else
            {
                sw.Write((header.deltaH_ + header.antoffset).ToString("#0.0000").PadLeft(14));
            }
            sw.Write(header.deltaE.ToString("#0.0000").PadLeft(14));
            sw.Write(header.deltaN.ToString("#0.0000").PadLeft(14));
            sw.Write("".PadLeft(18));
            sw.Write("ANTENNA: DELTA H/E/N\r\n");
            
            // GPS observation types go 13 per line at 4 columns each, so the list fills 52 columns
            // after the 6-column system-and-count prefix. lineNum rounds up: 13 types give 1 line,
            // 14 give 2, and 0 give none, so nothing is written.
            int numOfType = header.gps_obstypelist.Count;
            int lineNum = numOfType%13 == 0 ? numOfType/13 : numOfType/13 + 1;
            for (int i = 0; i < lineNum; i++)
            {
                // An inactive system exits on its first line, so no SYS / # / OBS TYPES record
                // appears for it even if its list is filled.
                if (header.RUsedSys_Act[0] != 1) break;
                if (i == 0)
                {
                    // 'G' padded to 3 columns plus the count right-aligned in 3, e.g. 'G    8' for
                    // 8 types.
                    sw.Write("G".PadRight(3));sw.Write(numOfType.ToString().PadLeft(3));
                }
                else
                {
                    // Continuation lines leave those 6 prefix columns blank.
                    sw.Write("".PadLeft(6)); 
                }
                for (int j = i*13; j < Math.Min(numOfType, (i + 1)*13); j++)
                {
                    sw.Write(header.gps_obstypelist[j].PadLeft(4));
                }
                // Only the last line can be short, and it is padded so the label stays aligned.
                // With 16 types the second line holds 3, so 52 - 12 = 40 blanks are added.
                if (i == lineNum - 1)
                {
                    sw.Write("".PadLeft(52 - ((numOfType - 13 * i) * 4)));
                }
                // The label begins with two blanks, so 6 + 52 + 2 places its text at column 61.
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            // GLONASS types use the same 13-per-line layout, gated on RUsedSys_Act[1].
            numOfType = header.glo_obstypelist.Count;
            lineNum = numOfType%13 == 0 ? numOfType/13 : numOfType/13 + 1;
            for (int i = 0; i < lineNum; i++)
            {
                if (header.RUsedSys_Act[1] != 1) break;
                if (i == 0)
                {
                    sw.Write("R".PadRight(3));sw.Write(numOfType.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                for (int j = i*13; j < Math.Min(numOfType, (i + 1)*13); j++)
                {
                    sw.Write(header.glo_obstypelist[j].PadLeft(4));
                }
                if (i == lineNum - 1)
                {
                    sw.Write("".PadLeft(52 - ((numOfType - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            // The replacement changes the header's own list. The rewritten codes are both printed
            // here and used later as column names when epochs are written, and the rewrite runs
            // again on every WriteHeader call.
            if (header.cmp_obstypelist.Count > 0)
            {
                for (int i = 0; i < header.cmp_obstypelist.Count; i++)
                {
                    // Version text starting with 3.02 or 3.01 turns every 2I in a code into 1I;
                    // for example, C2I becomes C1I. Otherwise, a rinexVersionNumber of 6 or more
                    // turns 1I into 2I. Any other version leaves the list unchanged.
                    if (header.rinexVersion.StartsWith("3.02") || header.rinexVersion.StartsWith("3.01")) //Rinex3.02和3.01版本没有2I码，需要改成1I码
                    {
                        header.cmp_obstypelist[i] = header.cmp_obstypelist[i].Replace("2I", "1I");
                    }
                    else if (header.rinexVersionNumber >= 6)//如果是4.0以上
                    {
                        header.cmp_obstypelist[i] = header.cmp_obstypelist[i].Replace("1I", "2I");
                    }
                }
            }
            // BDS types are counted after the rewrite, so the count and the printed codes describe
            // the same list.
            numOfType = header.cmp_obstypelist.Count;
            lineNum = numOfType % 13 == 0 ? numOfType / 13 : numOfType / 13 + 1;
            for (int i = 0; i < lineNum; i++)
            {
                if (header.RUsedSys_Act[2] != 1) break;
                if (i == 0)
                {
                    sw.Write("C".PadRight(3)); sw.Write(numOfType.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                for (int j = i * 13; j < Math.Min(numOfType, (i + 1) * 13); j++)
                {
                    sw.Write(header.cmp_obstypelist[j].PadLeft(4));
                }
                if (i == lineNum - 1)
                {
                    sw.Write("".PadLeft(52 - ((numOfType - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            //Galileo系统观测数据类型
            numOfType = header.gal_obstypelist.Count;
            lineNum = numOfType % 13 == 0 ? numOfType / 13 : numOfType / 13 + 1;
            for (int i = 0; i < lineNum; i++)
            {
                if (header.RUsedSys_Act[3] != 1) break;
                if (i == 0)
                {
                    sw.Write("E".PadRight(3)); sw.Write(numOfType.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                for (int j = i * 13; j < Math.Min(numOfType, (i + 1) * 13); j++)
                {
                    sw.Write(header.gal_obstypelist[j].PadLeft(4));
                }
                if (i == lineNum - 1)
                {
                    sw.Write("".PadLeft(52 - ((numOfType - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            //SBAS系统观测数据类型
            numOfType = header.sbas_obstypelist.Count;
            lineNum = numOfType % 13 == 0 ? numOfType / 13 : numOfType / 13 + 1;
            for (int i = 0; i < lineNum; i++)
            {
                if (header.RUsedSys_Act[4] != 1) break;
                if (i == 0)
                {
                    sw.Write("S".PadRight(3)); sw.Write(numOfType.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                for (int j = i * 13; j < Math.Min(numOfType, (i + 1) * 13); j++)
                {
                    sw.Write(header.sbas_obstypelist[j].PadLeft(4));
                }
                if (i == lineNum - 1)
                {
                    sw.Write("".PadLeft(52 - ((numOfType - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }

            //QZSS系统观测数据类型
            numOfType = header.qzss_obstypelist.Count;
            lineNum = numOfType % 13 == 0 ? numOfType / 13 : numOfType / 13 + 1;
            for (int i = 0; i < lineNum; i++)
            {
                if (header.RUsedSys_Act[5] != 1) break;
                if (i == 0)
                {
                    sw.Write("J".PadRight(3)); sw.Write(numOfType.ToString().PadLeft(3));
                }
                else
                {
                    sw.Write("".PadLeft(6));
                }
                for (int j = i * 13; j < Math.Min(numOfType, (i + 1) * 13); j++)
                {
                    sw.Write(header.qzss_obstypelist[j].PadLeft(4));
                }
                if (i == lineNum - 1)
                {
                    sw.Write("".PadLeft(52 - ((numOfType - 13 * i) * 4)));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");
            }
            // INTERVAL: 10 columns with three decimals plus 50 blanks, so 1 is written as '
            // 1.000'.
            sw.Write(header.dataInterval.ToString("#0.000").PadLeft(10));
            sw.Write("".PadLeft(50));
            sw.Write("INTERVAL            \r\n");
            // Seconds carry the milliseconds as a fraction: 12 s and 500 ms give 12.5000000 in a
            // 13-wide field. Five 6-wide fields, 13 for seconds, 8 for the time system and 9
            // blanks make 60 columns.
            string str = string.Format("{0,6}{1,6}{2,6}{3,6}{4,6}{5,13:F7}", header.timeOfFirstObs.Year, header.timeOfFirstObs.Month, header.timeOfFirstObs.Day, header.timeOfFirstObs.Hour, header.timeOfFirstObs.Minute, header.timeOfFirstObs.Second + header.timeOfFirstObs.Millisecond / 1000.0);
            // timetype is right-aligned in 8 columns, e.g. GPS becomes '     GPS'.
            str += (header.timetype.PadLeft(8) + "".PadLeft(9) + "TIME OF FIRST OBS   \r\n");
            sw.Write(str);
            str = string.Format("{0,6}{1,6}{2,6}{3,6}{4,6}{5,13:F7}", header.timeOfLastObs.Year, header.timeOfLastObs.Month, header.timeOfLastObs.Day, header.timeOfLastObs.Hour, header.timeOfLastObs.Minute, header.timeOfLastObs.Second + header.timeOfLastObs.Millisecond/1000.0);
            str += (header.timetype.PadLeft(8) + "".PadLeft(9) + "TIME OF LAST OBS    \r\n");
            sw.Write(str);
            {
                // GLONASS slot/frequency records hold 8 satellites per line. Each entry is ' Rnn'
                // plus a 3-wide frequency number, so entries fill 56 columns after the 3-column
                // count. counts is how many satellites have been written so far, and routecounts
                // is how many lines are finished.
                int counts = 0;
                int routecounts = 0;
                // A sorted copy sets the output order; the unsorted list only supplies the count.
                // Frequency numbers are looked up by slot number, so prn_glo_freqNumList must be
                // indexable by every slot in the list.
                int[] prnlist = new int[header.prn_glo_list.Count];
                for (int i = 0; i < header.prn_glo_list.Count; i++) prnlist[i] = header.prn_glo_list[i];
                Array.Sort(prnlist);
                if (header.prn_glo_list.Count > 0)
                {
                    while (counts < header.prn_glo_list.Count)
                    {
                        // Only the first line carries the satellite total; continuation lines
                        // start with 3 blanks.
                        if (routecounts == 0)
                        {
                            sw.Write(header.prn_glo_list.Count.ToString().PadLeft(3));
                        }
                        else
                        {
                            sw.Write("".PadLeft(3));
                        }
                        // Each pass writes one line, starting at the first slot not yet written.
                        // It breaks when 8 entries are on the line or the list is done. With 10
                        // satellites, the first line holds 8 and gets 56 - 56 = 0 pad; the second
                        // holds 2 and gets 56 - 14 = 42 blanks.
                        for (int j = routecounts * 8; j < header.prn_glo_list.Count; j++)
                        {
                            string cc = "";
                            counts++;
                            // The slot prints as R plus two digits, e.g. 3 gives R03.
                            cc = string.Format(" R{0,2:00}", prnlist[j]);
                            sw.Write(cc + header.prn_glo_freqNumList[prnlist[j]].ToString().PadLeft(3));
                            if (counts % 8 == 0 || counts == header.prn_glo_list.Count)
                            {
                                // A line with n entries gets 56 - 7n blanks, then a space before
                                // the label text, which keeps the label at column 61.
                                sw.Write("".PadLeft(56 - (((counts - routecounts * 8)) * 7)) + " GLONASS SLOT / FRQ #\r\n");
                                routecounts++; break;
                            }
                        }
                    }
                }
            }
            // RCV CLOCK OFFS APPL is written on every call; LEAP SECONDS only when the value is
            // nonzero.
            sw.Write(header.rcvClockOffs.PadLeft(6));
            sw.Write("".PadLeft(54));
            sw.Write("RCV CLOCK OFFS APPL \r\n");
            if (header.leapSeconds != 0)
            {
                sw.Write(header.leapSeconds.ToString().PadLeft(6));
                sw.Write("".PadLeft(54));
                sw.Write("LEAP SECONDS        \r\n");
            }
            // The satellite total adds up the PRN lists of the active systems only. The BDS term
            // is assigned rather than added, which gives the same sum because it comes first.
            int usedSatCou = 0;
            if (header.RUsedSys_Act[2] == 1) usedSatCou = header.prn_bds_list.Count;
            if (header.RUsedSys_Act[3] == 1) usedSatCou += header.prn_gal_list.Count;
            if (header.RUsedSys_Act[1] == 1) usedSatCou += header.prn_glo_list.Count;
            if (header.RUsedSys_Act[0] == 1) usedSatCou += header.prn_gps_list.Count;
            if (header.RUsedSys_Act[4] == 1) usedSatCou += header.prn_sbas_list.Count;
            if (header.RUsedSys_Act[5] == 1) usedSatCou += header.prn_qzs_list.Count;
            // Count in 6 columns, 54 blanks, and the label padded to 20.
            sw.Write(usedSatCou.ToString().PadLeft(6));
            sw.Write("".PadLeft(54));
            sw.Write("# OF SATELLITES".PadRight(20));
            sw.Write("\r\n");
            // PRN / # OF OBS records, one group per entry in ofobs. An entry's sys value (0 GPS to
            // 5 QZSS) must match an active system; otherwise nothing is written for that entry.
            int kkk = 0; int rou = 0; int rout = 0; int len = 0;
            for (int i = 0; i < header.ofobs.ToArray().Length; i++)
            {
                // BDS entry: counts go 9 per line at 6 columns each, so they fill 54 columns after
                // the 6-column prefix.
                if (header.ofobs[i].sys == 2 && header.RUsedSys_Act[2] == 1)
                {
                    numOfType = header.cmp_obstypelist.Count;
                    len = numOfType % 9 == 0 ? numOfType / 9 : numOfType / 9 + 1;
                    for (int k = 0; k < len; k++)
                    {
                        if (k == 0)
                        {
                            // 'C' right-aligned in 4 columns, then the satellite number
                            // zero-padded to 2, e.g. '   C05'.
                            sw.Write("C".PadLeft(4)); str = header.ofobs[i].satno.ToString().PadLeft(2, '0'); sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        rou = 0;
                        rout = 0;
                        // For output slot j, the scan finds the (j+1)-th nonzero flag in
                        // cmpObsType and prints the count stored at that flag's index. For
                        // example, flags 1,0,1,1 give slots 0, 1 and 2 the indexes 0, 2 and 3. rou
                        // and rout restart on each line, so every line scans from index 0 and
                        // still reaches the right index.
                        for (int j = k * 9; j < Math.Min(numOfType, (k + 1) * 9); j++)
                        {
                            for (kkk = rout; kkk < 29; kkk++)
                            {
                                if (header.cmpObsType[kkk] != 0) rou++;
                                if (rou == j + 1)
                                {
                                    rout = kkk + 1; break;
                                }
                            }
                            // kkk at the limit means no flag was found for this slot, and the slot
                            // is left out of the line.
                            if (kkk < 29)
                            {
                                // The count is read from the entry's gpsObsType array at the flag
                                // index, for this system as for the others.
                                str = header.ofobs[i].gpsObsType[kkk].ToString();
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        // The last line is padded to 54 columns; with 11 types the second line has
                        // 2 counts and gets 54 - 12 = 42 blanks.
                        if (k == len - 1)
                        {
                            sw.Write("".PadLeft(54 - ((numOfType - 9 * k) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // Galileo entry: same layout as BDS, with flags taken from galObsType and a scan
                // limit of 28 instead of 29.
                if (header.ofobs[i].sys == 3 && header.RUsedSys_Act[3] == 1)
                {
                    numOfType = header.gal_obstypelist.Count;
                    len = numOfType % 9 == 0 ? numOfType / 9 : numOfType / 9 + 1;
                    for (int k = 0; k < len; k++)
                    {
                        if (k == 0)
                        {
                            sw.Write("E".PadLeft(4)); str = header.ofobs[i].satno.ToString().PadLeft(2, '0'); sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        rou = 0;
                        rout = 0;
                        for (int j = k * 9; j < Math.Min(numOfType, (k + 1) * 9); j++)
                        {
                            for (kkk = rout; kkk < 28; kkk++)
                            {
                                if (header.galObsType[kkk] != 0) rou++;
                                if (rou == j + 1)
                                {
                                    rout = kkk + 1; break;
                                }
                            }
                            if (kkk < 28)
                            {
                                str = header.ofobs[i].gpsObsType[kkk].ToString();
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (k == len - 1)
                        {
                            sw.Write("".PadLeft(54 - ((numOfType - 9 * k) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // GLONASS entry: same layout, with flags from gloObsType and a scan limit of 28.
                if (header.ofobs[i].sys == 1 && header.RUsedSys_Act[1] == 1)
                {
                    numOfType = header.glo_obstypelist.Count;
                    len = numOfType % 9 == 0 ? numOfType / 9 : numOfType / 9 + 1;
                    for (int k = 0; k < len; k++)
                    {
                        if (k == 0)
                        {
                            sw.Write("R".PadLeft(4)); str = header.ofobs[i].satno.ToString().PadLeft(2, '0'); sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        rou = 0;
                        rout = 0;
                        for (int j = k * 9; j < Math.Min(numOfType, (k + 1) * 9); j++)
                        {
                            for (kkk = rout; kkk < 28; kkk++)
                            {
                                if (header.gloObsType[kkk] != 0) rou++;
                                if (rou == j + 1)
                                {
                                    rout = kkk + 1; break;
                                }
                            }
                            if (kkk < 28)
                            {
                                str = header.ofobs[i].gpsObsType[kkk].ToString();
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (k == len - 1)
                        {
                            sw.Write("".PadLeft(54 - ((numOfType - 9 * k) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // GPS entry: same layout, with flags from the header's gpsObsType and a scan limit
                // of 28.
                if (header.ofobs[i].sys == 0 && header.RUsedSys_Act[0] == 1)
                {
                    numOfType = header.gps_obstypelist.Count;
                    len = numOfType % 9 == 0 ? numOfType / 9 : numOfType / 9 + 1;
                    for (int k = 0; k < len; k++)
                    {
                        if (k == 0)
                        {
                            sw.Write("G".PadLeft(4)); str = header.ofobs[i].satno.ToString().PadLeft(2, '0'); sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        rou = 0;
                        rout = 0;
                        for (int j = k * 9; j < Math.Min(numOfType, (k + 1) * 9); j++)
                        {
                            for (kkk = rout; kkk < 28; kkk++)
                            {
                                if (header.gpsObsType[kkk] != 0) rou++;
                                if (rou == j + 1)
                                {
                                    rout = kkk + 1; break;
                                }
                            }
                            if (kkk < 28)
                            {
                                str = header.ofobs[i].gpsObsType[kkk].ToString();
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (k == len - 1)
                        {
                            sw.Write("".PadLeft(54 - ((numOfType - 9 * k) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // SBAS entry: same layout, with flags from sbsObsType.
                if (header.ofobs[i].sys == 4 && header.RUsedSys_Act[4] == 1)
                {
                    numOfType = header.sbas_obstypelist.Count;
                    len = numOfType % 9 == 0 ? numOfType / 9 : numOfType / 9 + 1;
                    for (int k = 0; k < len; k++)
                    {
                        if (k == 0)
                        {
                            sw.Write("S".PadLeft(4)); str = header.ofobs[i].satno.ToString().PadLeft(2, '0'); sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        rou = 0;
                        rout = 0;
                        for (int j = k * 9; j < Math.Min(numOfType, (k + 1) * 9); j++)
                        {
                            for (kkk = rout; kkk < 28; kkk++)
                            {
                                if (header.sbsObsType[kkk] != 0) rou++;
                                if (rou == j + 1)
                                {
                                    rout = kkk + 1; break;
                                }
                            }
                            if (kkk < 28)
                            {
                                str = header.ofobs[i].gpsObsType[kkk].ToString();
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (k == len - 1)
                        {
                            sw.Write("".PadLeft(54 - ((numOfType - 9 * k) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // QZSS entry: same layout, with flags from qzsObsType.
                if (header.ofobs[i].sys == 5 && header.RUsedSys_Act[5] == 1)
                {
                    numOfType = header.qzss_obstypelist.Count;
                    len = numOfType % 9 == 0 ? numOfType / 9 : numOfType / 9 + 1;
                    for (int k = 0; k < len; k++)
                    {
                        if (k == 0)
                        {
                            sw.Write("J".PadLeft(4)); str = header.ofobs[i].satno.ToString().PadLeft(2, '0'); sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        rou = 0;
                        rout = 0;
                        for (int j = k * 9; j < Math.Min(numOfType, (k + 1) * 9); j++)
                        {
                            for (kkk = rout; kkk < 28; kkk++)
                            {
                                if (header.qzsObsType[kkk] != 0) rou++;
                                if (rou == j + 1)
                                {
                                    rout = kkk + 1; break;
                                }
                            }
                            if (kkk < 28)
                            {
                                str = header.ofobs[i].gpsObsType[kkk].ToString();
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (k == len - 1)
                        {
                            sw.Write("".PadLeft(54 - ((numOfType - 9 * k) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
            }

            // The comment text depends only on reduceToPhase and is padded to 60 columns. It must
            // not exceed 60 characters, or PadLeft would get a negative width and throw.
            string cdata = header.reduceToPhase ? Constant.GARVIVEX_PHASE_CENTER : Constant.GARVIVEX_ANTENNA_REFERENCE;
            sw.Write(cdata); sw.Write("".PadLeft(60 - cdata.Length));
            sw.Write("COMMENT             \r\n");

            // END OF HEADER: 60 blanks, then the label.
            sw.Write("".PadLeft(60)); sw.Write("END OF HEADER       \r\n");
        }

        /// <summary>
        /// Called once per epoch with that epoch's time, this writes only event records to fs,
        /// never observation data. It walks listppk in order using the static ikinematic, stopflg
        /// and goflg. With observationType 1 and one window 100–200: epoch 50 writes the kinematic
        /// event, 100 writes the site event, and 150 writes nothing. Epoch 201 moves ikinematic to
        /// 1 and writes the kinematic event, and every later call returns at once.
        /// </summary>
        public static void WriteKinematic(StreamWriter fs,List<OneKinematic> listppk, GNSSBase.BaseCls.GPStime obsepoch, int observationType)
        {
            // A null writer, a null or empty list, or an index already past the end of the list
            // all return without writing or changing state.
            if (null == fs || null == listppk || listppk.Count == 0) return;
            if (ikinematic < 0 || ikinematic >= listppk.Count)
                return;
            double sinceStart = 0;
            OneKinematic oneppk;
            oneppk = listppk[ikinematic];
            // A null entry is skipped by advancing the index; the epoch is not matched against the
            // next window until the following call.
            if (oneppk == null)
            {
                ikinematic++;
                return;
            }
            
            // GPStime subtraction gives the time difference. A negative value means the epoch is
            // before the window start, and a positive difference from endtime means after the end,
            // so epochs at exactly start or end count as inside.
            sinceStart = obsepoch - oneppk.starttime;
            if (sinceStart < 0 || ((obsepoch - oneppk.endtime) > 0))
            {
                // With observationType 1, a kinematic event is written once per outside stretch.
                // The index advances only when a site event came before it, so epochs before the
                // first window leave ikinematic at 0.
                if (observationType == 1)
                {
                    if (goflg == false)
                    {
                        if (stopflg) ikinematic++;
                        // '>' padded to 31 columns puts event flag 2 in column 32 and the record
                        // count 1 in columns 33–35; one COMMENT line follows.
                        fs.Write(string.Format("{0, -31}{1, 1}{2, 3}\r\n", ">", 2, 1));
                        // The comment text is left-aligned in 60 columns and COMMENT in 20.
                        fs.Write(string.Format("{0, -60}{1, -20}\r\n", "  *** FROM NOW ON KINEMATIC DATA! ***", "COMMENT"));
                        goflg = true;
                        stopflg = false;
                    }
                }
                else
                {
                    // Any other observationType writes nothing outside a window and advances the
                    // index on each such epoch. For example, an epoch before the first window's
                    // start moves ikinematic from 0 to 1.
                    ikinematic++;
                    stopflg = false;
                }
            }
            else
            {
                // Inside the window, the site event is written only on the first epoch. stopflg
                // blocks repeats, and clearing goflg lets the next outside epoch write a kinematic
                // event again.
                if (stopflg == false)
                {
                    // Flag 3 with a count of 5 matches the five lines that follow: marker name,
                    // marker number, position, antenna delta and comment.
                    fs.Write(string.Format("{0,-31}{1,1}{2,3}\r\n", ">", 3, 5));
                    // The marker name is left-aligned in 60 columns; unlike in WriteHeader, this
                    // does not pad by bytes.
                    fs.Write(string.Format("{0,-60}{1,-20}\r\n", oneppk.markername, "MARKER NAME"));
                    // markerNumber takes 20 columns, then 40 blanks, then the label.
                    fs.Write(string.Format("{0,-20}{1,40}{2,-20}\r\n", oneppk.markerNumber, " ", "MARKER NUMBER"));
                    // '.0000' gives four decimals with no forced leading digit, so 0.25 prints as
                    // .2500 in a 14-wide field, unlike the '#0.0000' used in SaveRinexOfile4x.
                    fs.Write(string.Format("{0,14:.0000}{1,14:.0000}{2,14:.0000}{3,18}{4,-20}\r\n", oneppk.X, oneppk.Y, oneppk.Z, " ", "APPROX POSITION XYZ"));
                    fs.Write(string.Format("{0,14:.0000}{1,14:.0000}{2,14:.0000}{3,18}{4,-20}\r\n", oneppk.deltaH, oneppk.deltaE, oneppk.deltaN, " ", "ANTENNA: DELTA H/E/N"));
                    // This is the fifth record promised by the event line.
                    fs.Write(string.Format("{0,-60}{1,-20}\r\n", "  --> THIS IS THE START OF A NEW SITE <--", "COMMENT"));
                    stopflg = true;
                    goflg = false;
                }
            }
            return;
        }


        /// <summary>
        /// Writes one epoch: the '&gt;' epoch line with flag 0 and a satellite count, then one line
        /// per satellite for GPS, GLONASS, BDS, Galileo, SBAS and QZSS in that order. Columns on
        /// each satellite line follow the header's obstype list for that system, so WriteHeader
        /// must have run on the same header, including its BDS code rewrite, for the codes to
        /// match. Satellites flagged in header.exsats, and satellites with no positive value, get
        /// no line.
        /// </summary>
        public static void WriteOneEpochData(GNSSBase.BaseCls.EpochObserv data, StreamWriter sw,RinexHeader header)
        {
            if (null == sw) return;
            int kk = 0;
            int j = 0;
            int pos = 0; double[] obsvalue; double[] lostlock;
            double[] strength;
            double df1 = 0;
            // df1 holds the fractional second returned by ConvertToDatetime and is added to the
            // whole seconds, e.g. 30 + 0.5 prints 30.5000000.
            DateTime ttmp= data.EpochTime.ConvertToDatetime(out df1);
            string str = "";
            str = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11:F7}", ttmp.Year, ttmp.Month, ttmp.Day, ttmp.Hour, ttmp.Minute, ttmp.Second+df1);
            // The count starts with every observation of each active system that has any.
            int totalnum = 0;
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0)
                totalnum += data.Gps.obsnum;
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0)
                totalnum += data.Glo.obsnum;
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0)
                totalnum += data.Cmp.obsnum;
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0)
                totalnum += data.Gal.obsnum;
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0)
                totalnum += data.Sbas.sbasobsnum;
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0)
                totalnum += data.Qzs.qzsobsnum;

            //判断确实观测值
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0)
            {
                for (kk = 0; kk < data.Gps.obsnum; kk++)
                {
                    // judgeObsValue receives the system code 0 to 5, the satellite index within
                    // that system, the epoch and the header.
                    if (Rinex303Builder.judgeObsValue(0, kk, data, header) == 1)
                    {
                        totalnum--;
                    }
                }
            }
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0)
            {
                for (kk = 0; kk < data.Glo.obsnum; kk++)
                {
                    if (Rinex303Builder.judgeObsValue(1, kk, data, header) == 1)
                    {
                        totalnum--;
                    }
                }
            }
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0)
            {
                for (kk = 0; kk < data.Cmp.obsnum; kk++)
                {
                    if (Rinex303Builder.judgeObsValue(2, kk, data, header) == 1)
                    {
                        totalnum--;
                    }
                }
            }
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0)
            {
                for (kk = 0; kk < data.Gal.obsnum; kk++)
                {
                    if (Rinex303Builder.judgeObsValue(3, kk, data, header) == 1)
                    {
                        totalnum--;
                    }
                }
            }
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0)
            {
                for (kk = 0; kk < data.Sbas.sbasobsnum; kk++)
                {
                    if (Rinex303Builder.judgeObsValue(4, kk, data, header) == 1)
                    {
                        totalnum--;
                    }
                }
            }
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0)
            {
                for (kk = 0; kk < data.Qzs.qzsobsnum; kk++)
                {
                    if (Rinex303Builder.judgeObsValue(5, kk, data, header) == 1)
                    {
                        totalnum--;
                    }
                }
            }

            // If nothing remains, the epoch is skipped entirely: no epoch line and no satellite
            // lines.
            if (totalnum <= 0)
            {
                return;
            }
            // Epoch flag 0 in 3 columns and the count in 3 more, e.g. '  0 12' for 12 satellites.
            str += ("0".PadLeft(3) + totalnum.ToString().PadLeft(3));
            sw.WriteLine(str);

            // The six system blocks below share one pattern: skip excluded satellites, map each
            // known code to its column, then write the line if any value is positive.
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0)
            {
                for (kk = 0; kk < data.Gps.obsnum; kk++)
                {
                    // exsats is indexed by the number RinexHeader.satno gives for a PRN and a
                    // system code (0 for GPS here). A 1 at that index drops the satellite from the
                    // output.
                    if (header.exsats[RinexHeader.satno(data.Gps.GpsObsevN[kk].Prn, 0)] == 1)
                    {
                        continue;
                    }
                    // Fresh arrays are created per satellite, one slot per header column, all
                    // starting at 0. A column whose code is not matched below keeps the value 0
                    // and prints as 0.000 with no LLI or strength digit.
                    obsvalue = new double[header.gps_obstypelist.Count];
                    lostlock = new double[header.gps_obstypelist.Count];
                    strength = new double[header.gps_obstypelist.Count];

                    // Each IndexOf places a value in the column named by its code; a code absent
                    // from the list is skipped. The strength digit is the signal value divided by
                    // 6, truncated and clamped to 1..9: 45 gives 7, 3 gives 1 and 60 gives 9.
                    if ((pos = header.gps_obstypelist.IndexOf("C1C")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].C1;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("L1C")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].L1;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    // Signal-strength columns get a strength of 0, so no strength digit is printed
                    // after them.
                    if ((pos = header.gps_obstypelist.IndexOf("S1C")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].S1;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI1;
                        strength[pos] = 0;
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("D1C")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].D1;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    // P-code columns take their LLI and strength from the LLI1P and S1P fields,
                    // not from the C/A ones.
                    if ((pos = header.gps_obstypelist.IndexOf("C1P")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].P1;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI1P;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S1P / 6.0), 1), 9);
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("L1P")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].L1P;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI1P;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S1P / 6.0), 1), 9);

                    }
                    if ((pos = header.gps_obstypelist.IndexOf("S1P")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].S1P;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI1P; 
                        strength[pos] = 0;
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("D1P")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].D1P;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI1P;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S1P / 6.0), 1), 9);
                    }
                    // The L2W, C2W, S2W and D2W columns read the second-frequency fields; L5X,
                    // C5X, D5X and S5X read the fifth.
                    if ((pos = header.gps_obstypelist.IndexOf("L2W")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].L2;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if((pos = header.gps_obstypelist.IndexOf("C2W")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].P2;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("S2W")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].S2;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI2;
                        strength[pos] = 0;
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("D2W")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].D2;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].L5;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].P5;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].D5;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.gps_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsvalue[pos] = data.Gps.GpsObsevN[kk].S5;
                        lostlock[pos] = data.Gps.GpsObsevN[kk].LLI5;
                        strength[pos] = 0;
                    }
                    // The satellite line is written only if some column is positive; a satellite
                    // whose values are all zero or negative produces no line.
                    bool writeflg = false;
                    for (int jj = 0; jj < header.gps_obstypelist.Count; jj++)
                    {
                        if (obsvalue[jj] > 0.0) writeflg = true;
                    }
                    if (writeflg == true)
                    {
                        // The line starts with the system letter and a two-digit PRN, e.g. G07.
                        str = string.Format("G{0,2:00}", data.Gps.GpsObsevN[kk].Prn);
                        for (j = 0; j < header.gps_obstypelist.Count; j++)
                        {
                            string lliText = " ", strengthText = " "; //lli,信号强度
                            // The LLI digit is written only for codes containing the letter L that
                            // have a nonzero value; otherwise a blank keeps the column layout.
                            if (obsvalue[j] != 0 && header.gps_obstypelist[j].IndexOf("L") >= 0)
                            {
                                lliText = string.Format("{0:D}", (int)lostlock[j]);
                            }
                            if (obsvalue[j] != 0 && ((int)strength[j]) > 0)
                            {
                                strengthText = string.Format("{0:D}", (int)strength[j]);
                            }

                            // Each column is 14 wide with 3 decimals, plus one LLI and one
                            // strength character, for 16 characters per observation.
                            str += string.Format("{0,14:F3}", obsvalue[j]) + lliText + strengthText;
                        }
                        // WriteLine ends each satellite line with the writer's NewLine, while
                        // header records end with an explicit CR LF.
                        sw.WriteLine(str);
                    }
                }
            }
            // GLONASS rows use system code 1 for exsats. Their LLI slot is filled from locktime1,
            // locktime2 or locktime5 according to the band.
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0)
            {
                for (kk = 0; kk < data.Glo.obsnum; kk++)
                {
                    if (header.exsats[RinexHeader.satno(data.Glo.GlonassObsevN[kk].Prn, 1)] == 1)
                    {
                        continue;
                    }
                    // Arrays are sized to the GLONASS obstype list, so column positions come from
                    // that list alone.
                    obsvalue = new double[header.glo_obstypelist.Count];
                    lostlock = new double[header.glo_obstypelist.Count];
                    strength = new double[header.glo_obstypelist.Count];

                    if ((pos = header.glo_obstypelist.IndexOf("C1C")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].C1;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime1;
                        strength[pos] =  Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("L1C")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].L1;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("S1C")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].S1;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime1;
                        strength[pos] = 0;
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("D1C")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].D1;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("C1P")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].P1;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S1P / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("L1P")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].L1P;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S1P / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("S1P")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].S1P;
                        lostlock[pos] =  data.Glo.GlonassObsevN[kk].locktime1;
                        strength[pos] = 0;
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("D1P")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].D1P;
                        lostlock[pos] =  data.Glo.GlonassObsevN[kk].locktime1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S1P / 6.0), 1), 9);
                    }
                    // Second-band GLONASS codes use the C suffix here (L2C, C2C, S2C, D2C), and
                    // the fifth band uses I (L5I, C5I, S5I, D5I).
                    if ((pos = header.glo_obstypelist.IndexOf("L2C")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].L2;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("C2C")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].P2;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("S2C")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].S2;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime2;
                        strength[pos] = 0;
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("D2C")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].D2;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("L5I")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].L5;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("C5I")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].P5;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("S5I")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].S5;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime5;
                        strength[pos] = 0;
                    }
                    if ((pos = header.glo_obstypelist.IndexOf("D5I")) >= 0)
                    {
                        obsvalue[pos] = data.Glo.GlonassObsevN[kk].D5;
                        lostlock[pos] = data.Glo.GlonassObsevN[kk].locktime5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    bool writeflg = false;
                    for (int jj = 0; jj < header.glo_obstypelist.Count; jj++)
                    {
                        if (obsvalue[jj] > 0.0) writeflg = true;
                    }
                    if (writeflg == true)
                    {
                        // R plus the two-digit slot number.
                        str = string.Format("R{0,2:00}", data.Glo.GlonassObsevN[kk].Prn);
                        for (j = 0; j < header.glo_obstypelist.Count; j++)
                        {
                            string lliText = " ", strengthText = " ";//lli，信号强度
                            if (obsvalue[j] != 0 && header.glo_obstypelist[j].IndexOf("L") >= 0)
                            {
                                lliText = string.Format("{0:D}", (int)lostlock[j]);
                            }
                            if (obsvalue[j] != 0 && ((int)strength[j]) > 0)
                            {
                                strengthText = string.Format("{0:D}", (int)strength[j]);
                            }
                            str += string.Format("{0,14:F3}", obsvalue[j]) + lliText + strengthText;
                        }
                        sw.WriteLine(str);
                    }
                }
            }

            // BDS rows use system code 2 for exsats.
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0)
            {
                for (kk = 0; kk < data.Cmp.obsnum; kk++)
                {
                    if (header.exsats[RinexHeader.satno(data.Cmp.CmpObsevN[kk].Prn, 2)] == 1)
                    {
                        continue;
                    }
                    obsvalue = new double[header.cmp_obstypelist.Count];
                    lostlock = new double[header.cmp_obstypelist.Count];
                    strength = new double[header.cmp_obstypelist.Count];

                    // Either C2I or C1I is accepted. The || evaluates the second IndexOf only when
                    // the first finds nothing, so pos ends at whichever code exists. After
                    // WriteHeader's rewrite the list holds one form, and the first band's values
                    // land in that column.
                    if ((pos = header.cmp_obstypelist.IndexOf("C2I")) >= 0 || (pos = header.cmp_obstypelist.IndexOf("C1I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].C1;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    // The same either-form lookup applies to the carrier-phase, signal and Doppler
                    // columns of this band.
                    if ((pos = header.cmp_obstypelist.IndexOf("L2I")) >= 0 || (pos = header.cmp_obstypelist.IndexOf("L1I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L1;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S2I")) >= 0 || (pos = header.cmp_obstypelist.IndexOf("S1I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S1;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D2I")) >= 0 || (pos = header.cmp_obstypelist.IndexOf("D1I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D1;
                        lostlock[pos] =  data.Cmp.CmpObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("L7I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L2;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("C7I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].P2;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S7I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S2;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D7I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D2;
                        lostlock[pos] =  data.Cmp.CmpObsevN[kk].LLI2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    // The 6I codes here and the 6D codes further down both read the L5, P5, S5 and
                    // D5 fields.
                    if ((pos = header.cmp_obstypelist.IndexOf("C6I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].P5;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("L6I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L5;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S6I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S5;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI5;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D6I")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D5;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    // X- and Z-suffixed first-band codes both read the _B1C fields. 5X reads _B2a,
                    // 8X reads _B2 and 7Z reads _B2b.
                    if ((pos = header.cmp_obstypelist.IndexOf("C1X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].P1_B1C;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1_B1C;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1_B1C / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("L1X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L1_B1C;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1_B1C;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1_B1C / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S1X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S1_B1C;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1_B1C;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D1X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D1_B1C;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1_B1C;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1_B1C / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].P2_B2a;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2a;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2a / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L2_B2a;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2a;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2a / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S2_B2a;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2a;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D2_B2a;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2a;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2a / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("C8X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].P2_B2;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("L8X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L2_B2;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S8X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S2_B2;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D8X")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D2_B2;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2;
                        strength[pos] =  Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("C7Z")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].P2_B2b;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2b;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2b / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("L7Z")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L2_B2b;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2b;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2b / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S7Z")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S2_B2b;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2b;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D7Z")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D2_B2b;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI2_B2b;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S2_B2b / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("C6D")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].P5;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("L6D")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L5;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S6D")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S5;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI5;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D6D")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D5;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("C1Z")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].P1_B1C;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1_B1C;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1_B1C / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("L1Z")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].L1_B1C;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1_B1C;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1_B1C / 6.0), 1), 9);
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("S1Z")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].S1_B1C;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1_B1C;
                        strength[pos] = 0;
                    }
                    if ((pos = header.cmp_obstypelist.IndexOf("D1Z")) >= 0)
                    {
                        obsvalue[pos] = data.Cmp.CmpObsevN[kk].D1_B1C;
                        lostlock[pos] = data.Cmp.CmpObsevN[kk].LLI1_B1C;
                        strength[pos] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[kk].S1_B1C / 6.0), 1), 9);
                    }
                    bool writeflg = false;
                    for (int jj = 0; jj < header.cmp_obstypelist.Count; jj++)
                    {
                        if (obsvalue[jj] > 0.0) writeflg = true;
                    }
                    if (writeflg == true)
                    {
                        // C plus the two-digit PRN.
                        str = string.Format("C{0,2:00}", data.Cmp.CmpObsevN[kk].Prn);
                        for (j = 0; j < header.cmp_obstypelist.Count; j++)
                        {
                            string lliText = " ", strengthText = " ";//lli，信号强度
                            if (obsvalue[j] != 0 && header.cmp_obstypelist[j].IndexOf("L") >= 0)
                            {
                                lliText = string.Format("{0:D}", (int)lostlock[j]);
                            }
                            if (obsvalue[j] != 0 && ((int)strength[j]) > 0)
                            {
                                strengthText = string.Format("{0:D}", (int)strength[j]);
                            }
                            str += string.Format("{0,14:F3}", obsvalue[j]) + lliText + strengthText;
                        }
                        sw.WriteLine(str);
                    }
                }
            }
            // Galileo rows index per-band arrays: 0 for the 1X codes, 1 for 5X, 2 for 7X, 3 for 8X
            // and 4 for 6X. The PRN field is the lower-case prn here.
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0)
            {
                for (kk = 0; kk < data.Gal.obsnum; kk++)
                {
                    if (header.exsats[RinexHeader.satno(data.Gal.GalileoObsevN[kk].prn, 3)] == 1)
                    {
                        continue;
                    }
                    obsvalue = new double[header.gal_obstypelist.Count];
                    lostlock = new double[header.gal_obstypelist.Count];
                    strength = new double[header.gal_obstypelist.Count];

                    if ((pos = header.gal_obstypelist.IndexOf("C1X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].P[0];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[0];
                        // Dividing by 6f works in float, but the truncation and the 1..9 clamp
                        // match the other systems.
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[0] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("L1X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].L[0];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[0];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[0] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("S1X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].S[0];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[0];
                        strength[pos] = 0;
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("D1X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].D[0];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[0];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[0] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].P[1];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[1];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[1] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].L[1];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[1];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[1] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].S[1];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[1];
                        strength[pos] = 0;
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].D[1];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[1];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[1] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("C7X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].P[2];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[2];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[2] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("L7X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].L[2];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[2];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[2] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("S7X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].S[2];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[2];
                        strength[pos] = 0;
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("D7X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].D[2];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[2];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[2] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("C8X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].P[3];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[3];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[3] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("L8X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].L[3];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[3];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[3] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("S8X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].S[3];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[3];
                        strength[pos] = 0;
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("D8X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].D[3];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[3];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[3] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("C6X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].P[4];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[4];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[4] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("L6X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].L[4];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[4];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[4] / 6f), 1), 9);
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("S6X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].S[4];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[4];
                        strength[pos] = 0;
                    }
                    if ((pos = header.gal_obstypelist.IndexOf("D6X")) >= 0)
                    {
                        obsvalue[pos] = data.Gal.GalileoObsevN[kk].D[4];
                        lostlock[pos] = data.Gal.GalileoObsevN[kk].LLI[4];
                        strength[pos] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[kk].S[4] / 6f), 1), 9);
                    }
                    bool writeflg = false;
                    for (int jj = 0; jj < header.gal_obstypelist.Count; jj++)
                    {
                        if (obsvalue[jj] > 0.0) writeflg = true;
                    }
                    if (writeflg == true)
                    {
                        // E plus the two-digit prn.
                        str = string.Format("E{0,2:00}", data.Gal.GalileoObsevN[kk].prn);
                        for (j = 0; j < header.gal_obstypelist.Count; j++)
                        {
                            string lliText = " ", strengthText = " ";
                            if (obsvalue[j] != 0 && header.gal_obstypelist[j].IndexOf("L") >= 0)
                            {
                                lliText = string.Format("{0:D}", (int)lostlock[j]);
                            }
                            if (obsvalue[j] != 0 && ((int)strength[j]) > 0)
                            {
                                strengthText = string.Format("{0:D}", (int)strength[j]);
                            }
                            str += string.Format("{0,14:F3}", obsvalue[j]) + lliText + strengthText;
                        }
                        sw.WriteLine(str);
                    }
                }
            }
            // SBAS rows use system code 4 for exsats and read only the first- and fifth-band
            // fields.
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0)
            {
                for (kk = 0; kk < data.Sbas.sbasobsnum; kk++)
                {
                    if (header.exsats[RinexHeader.satno(data.Sbas.SbasObsevN[kk].Prn, 4)] == 1)
                    {
                        continue;
                    }
                    obsvalue = new double[header.sbas_obstypelist.Count];
                    lostlock = new double[header.sbas_obstypelist.Count];
                    strength = new double[header.sbas_obstypelist.Count];

                    if ((pos = header.sbas_obstypelist.IndexOf("C1C")) >= 0)
                    {
                        obsvalue[pos] = data.Sbas.SbasObsevN[kk].C1;
                        lostlock[pos] = data.Sbas.SbasObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.sbas_obstypelist.IndexOf("L1C")) >= 0)
                    {
                        obsvalue[pos] = data.Sbas.SbasObsevN[kk].L1;
                        lostlock[pos] = data.Sbas.SbasObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.sbas_obstypelist.IndexOf("S1C")) >= 0)
                    {
                        obsvalue[pos] = data.Sbas.SbasObsevN[kk].S1;
                        lostlock[pos] = data.Sbas.SbasObsevN[kk].LLI1;
                        strength[pos] = 0;
                    }
                    if ((pos = header.sbas_obstypelist.IndexOf("D1C")) >= 0)
                    {
                        obsvalue[pos] = data.Sbas.SbasObsevN[kk].D1;
                        lostlock[pos] = data.Sbas.SbasObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.sbas_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsvalue[pos] = data.Sbas.SbasObsevN[kk].L5;
                        lostlock[pos] = data.Sbas.SbasObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.sbas_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsvalue[pos] = data.Sbas.SbasObsevN[kk].P5;
                        lostlock[pos] = data.Sbas.SbasObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.sbas_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsvalue[pos] = data.Sbas.SbasObsevN[kk].S5;
                        lostlock[pos] = data.Sbas.SbasObsevN[kk].LLI5;
                        strength[pos] = 0;
                    }
                    if ((pos = header.sbas_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsvalue[pos] = data.Sbas.SbasObsevN[kk].D5;
                        lostlock[pos] = data.Sbas.SbasObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    bool writeflg = false;
                    for (int jj = 0; jj < header.sbas_obstypelist.Count; jj++)
                    {
                        if (obsvalue[jj] > 0.0) writeflg = true;
                    }
                    if (writeflg == true)
                    {
                        // The printed number is Prn plus 19, so a Prn of 1 prints as S20 and 20
                        // prints as S39.
                        str = string.Format("S{0,2:00}", data.Sbas.SbasObsevN[kk].Prn + 19);
                        for (j = 0; j < header.sbas_obstypelist.Count; j++)
                        {
                            string lliText = " ", strengthText = " ";//lli,信号强度
                            if (obsvalue[j] != 0 && header.sbas_obstypelist[j].IndexOf("L") >= 0)
                            {
                                lliText = string.Format("{0:D}", (int)lostlock[j]);
                            }
                            if (obsvalue[j] != 0 && ((int)strength[j]) > 0)
                            {
                                strengthText = string.Format("{0:D}", (int)strength[j]);
                            }
                            str += string.Format("{0,14:F3}", obsvalue[j]) + lliText + strengthText;
                        }
                        sw.WriteLine(str);
                    }
                }
            }
            // QZSS rows use system code 5 and add L6X, C6X, D6X and S6X from the sixth-band
            // fields.
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0)
            {
                for (kk = 0; kk < data.Qzs.qzsobsnum; kk++)
                {
                    if (header.exsats[RinexHeader.satno(data.Qzs.QzsObsevN[kk].Prn, 5)] == 1)
                    {
                        continue;
                    }
                    obsvalue = new double[header.qzss_obstypelist.Count];
                    lostlock = new double[header.qzss_obstypelist.Count];
                    strength = new double[header.qzss_obstypelist.Count];
                    if ((pos = header.qzss_obstypelist.IndexOf("C1C")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].C1;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("L1C")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].L1;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("S1C")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].S1;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI1;
                        strength[pos] = 0;
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("D1C")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].D1;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI1;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S1 / 6.0), 1), 9);
                    }
                    // As for GPS, P-code columns take LLI1P and S1P.
                    if ((pos = header.qzss_obstypelist.IndexOf("C1P")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].P1;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI1P;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S1P / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("L1P")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].L1P;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI1P;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S1P / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("S1P")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].S1P;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI1P;
                        strength[pos] = 0;
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("D1P")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].D1P;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI1P;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S1P / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("L2X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].L2;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("C2X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].P2;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI2;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("S2X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].S2;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI2;
                        strength[pos] = 0;
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("D2X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].D2;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI2;
                        strength[pos] =  Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S2 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].L5;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].P5;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].D5;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI5;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S5 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].S5;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI5;
                        strength[pos] = 0;
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("L6X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].L6;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI6;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S6 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("C6X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].P6;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI6;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S6 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("D6X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].D6;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI6;
                        strength[pos] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[kk].S6 / 6.0), 1), 9);
                    }
                    if ((pos = header.qzss_obstypelist.IndexOf("S6X")) >= 0)
                    {
                        obsvalue[pos] = data.Qzs.QzsObsevN[kk].S6;
                        lostlock[pos] = data.Qzs.QzsObsevN[kk].LLI6;
                        strength[pos] = 0;
                    }
                    bool writeflg = false;
                    for (int jj = 0; jj < header.qzss_obstypelist.Count; jj++)
                    {
                        if (obsvalue[jj] > 0.0) writeflg = true;
                    }
                    if (writeflg == true)
                    {
                        // J plus the Prn as stored, with no offset, unlike the SBAS line.
                        str = string.Format("J{0,2:00}", data.Qzs.QzsObsevN[kk].Prn);
                        for (j = 0; j < header.qzss_obstypelist.Count; j++)
                        {
                            string lliText = " ", strengthText = " "; //lli，信号强度
                            if (obsvalue[j] != 0 && header.qzss_obstypelist[j].IndexOf("L") >= 0)
                            {
                                lliText = string.Format("{0:D}", (int)lostlock[j]);
                            }
                            if (obsvalue[j] != 0 && ((int)strength[j]) > 0)
                            {
                                strengthText = string.Format("{0:D}", (int)strength[j]);
                            }
                            str += string.Format("{0,14:F3}", obsvalue[j]) + lliText + strengthText;
                        }
                        sw.WriteLine(str);
                    }
                }
            }
        }


        /// <summary>
        /// Writes a navigation header: the version/type line, the program line, a receiver line for
        /// single-system files, optional leap seconds and END OF HEADER. sys uses 1 to 6 for GPS,
        /// GLONASS, Beidou, Galileo, SBAS and QZSS, unlike the 0-based indices of RUsedSys_Act. Any
        /// other value, such as the 0 passed by WriteNfileHead, gives Mixed.
        /// </summary>
        public static void WriteNfileHeadEx(StreamWriter f, GNSSBase.BaseCls.NFileHeader NFHeader,
            RinexHeader oheader,int sys)
        {
            string sysname = "M: Mixed";
            if (null == f) return;

            if (sys == 1) sysname = "G: GPS";
            else if (sys == 2) sysname = "R: GLONASS";
            else if (sys == 3) sysname = "C: Beidou";
            else if (sys == 4) sysname = "E: Galileo";
            else if (sys == 5) sysname = "S: SBAS";
            else if (sys == 6) sysname = "J: QZSS";


            // 5 blanks, the version right-aligned in 4, then the fixed type text: 40 columns
            // together, then 20 for the system, so the label starts at 61.
            f.Write("     " + oheader.rinexVersion.PadLeft(4) + "           N: GNSS NAV DATA    ");
            f.Write(sysname.PadRight(20));
            f.Write("RINEX VERSION / TYPE\r\n");
            f.Write(oheader.nameOfPGM.PadRight(20));
            f.Write(oheader.nameOfAgency.PadRight(20));
            // The UTC time is formatted as yyyyMMdd HHmmss, followed by ' UTC' and padded to 20.
            f.Write((DateTime.UtcNow.ToString("yyyyMMdd HHmmss") + " UTC ").PadRight(20));
            f.Write("PGM / RUN BY / DATE".PadRight(20));
            f.Write("\r\n");
            // Only single-system files carry the receiver record.
            if (sysname != "M: Mixed")
            {
                f.Write(oheader.receiverNumber.PadRight(20));
                f.Write(oheader.receiverType.PadRight(20));
                f.Write(oheader.receiverVersion.PadRight(20));
                f.Write("REC # / TYPE / VERS \r\n");
            }

            // -1 means no leap-second record. The navigation header's value wins when nonzero,
            // otherwise the observation header's is used; when both are 0, nothing is written.
            double ls=-1.0;
            if (NFHeader.LeapSeconds != 0) ls=NFHeader.LeapSeconds;
            else if (oheader.leapSeconds != 0)
            {
                ls = oheader.leapSeconds;
            }
            // For sys 3, a value of 14 or more is reduced by 14, so 18 becomes 4; smaller values
            // are written unchanged.
            if (sys == 3 && ls >= 14.0) ls=ls-14;
            if (ls >= 0)
            {
                // double.ToString prints whole values without decimals, e.g. 18.
                f.Write(ls.ToString().PadLeft(6));
                f.Write("".PadLeft(54));
                f.Write("LEAP SECONDS        \r\n");
            }

            // END OF HEADER: 60 blanks, then the label.
            f.Write("".PadLeft(60)); f.Write("END OF HEADER       \r\n");
        }

        /// <summary>
        /// Mixed-system header; delegates with sys 0.
        /// </summary>
        public static void WriteNfileHead(StreamWriter f, GNSSBase.BaseCls.NFileHeader NFHeader,
            RinexHeader oheader)
        {
            WriteNfileHeadEx(f, NFHeader, oheader, 0);
        }

        /// <summary>
        /// Writes one GPS LNAV ephemeris: a '&gt; EPH' line, the satellite/epoch line with three
        /// clock terms, six lines of four values, and a last line of two. Toc is built from lWeek
        /// and lToc through GPStime, and only its whole seconds are printed.
        /// </summary>
        public static void WriteOneGPSNavData_LNAV(GNSSBase.BaseCls.NavData one, StreamWriter fs)
        {
            // {0,02:d2} pads the PRN to two digits, e.g. 7 gives G07.
            string edata= string.Format("> EPH G{0,02:d2} LNAV",one.ulPRN);
            fs.WriteLine( edata);
            // The cast on lWeek truncates it to int before GPStime turns week and lToc into the
            // clock epoch.
            GPStime gps=new GPStime((int)one.lWeek,one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            // The epoch line holds the PRN, the year in 4 digits and the rest of the date and time
            // in 2 digits each, then af0, af1 and af2 in 20-wide exponent fields.
            edata=string.Format("G{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            // The e12 format writes a three-digit exponent, and dropping its leading zero leaves
            // two. For example, 2.5 formats as ' 2.500000000000e+000' (20 wide) and ends as '
            // 2.500000000000e+00' (19 wide). Exponents of 100 or more do not match either pattern
            // and stay as they are.
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            // Continuation lines begin with 4 blanks. After the exponent trim each value is 19
            // wide, matching the 19-wide blank fields used for empty slots.
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            // iL2, ulRefWeek and iL2p are printed in the same exponent form as the real-valued
            // terms.
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dIdot, one.iL2, one.ulRefWeek, one.iL2p);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dSatPrec, one.iSatHealth, one.dTGD, one.dIODC);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            // The last line holds tom and Fit_Interval and pads the two remaining slots with 19
            // blanks each.
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.tom, one.Fit_Interval, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }


        /// <summary>
        /// CNAV layout: Adot takes the issue-of-data slot, T_op takes the place of lToe, and later
        /// lines carry delta-n dot, the URAI terms, health, group delay and four ISC values. It
        /// ends with tom and wn_op, so eight lines follow the '&gt; EPH' line.
        /// </summary>
        public static void WriteOneGPSNavData_CNAV(GNSSBase.BaseCls.NavData one, StreamWriter fs)
        {
            string edata = string.Format("> EPH G{0,02:d2} CNAV", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("G{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.Adot, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.T_op, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dIdot, one.deltnDot, one.URAI_NED0, one.URAI_NED1);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            // iSatHealth and dTGD sit between URAI_ED and URAI_NED2 on this line.
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.URAI_ED, one.iSatHealth, one.dTGD, one.URAI_NED2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.ISC_L1CA, one.ISC_L2C, one.ISC_L5I5, one.ISC_L5Q5);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.tom, one.wn_op, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }


        /// <summary>
        /// Same as the CNAV writer plus one extra line holding ISC_L1Cd and ISC_L1Cp before the
        /// final tom/wn_op line, so nine lines follow the '&gt; EPH' line.
        /// </summary>
        public static void WriteOneGPSNavData_CNV2(GNSSBase.BaseCls.NavData one, StreamWriter fs)
        {
            string edata = string.Format("> EPH G{0,02:d2} CNV2", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("G{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.Adot, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.T_op, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dIdot, one.deltnDot, one.URAI_NED0, one.URAI_NED1);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.URAI_ED, one.iSatHealth, one.dTGD, one.URAI_NED2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.ISC_L1CA, one.ISC_L2C, one.ISC_L5I5, one.ISC_L5Q5);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.ISC_L1Cd, one.ISC_L1Cp, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.tom, one.wn_op, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }

        /// <summary>
        /// Selects the GPS layout from NavType: 0 is LNAV, 1 is CNAV and 2 is CNV2. Any other
        /// value, or a null writer, writes nothing.
        /// </summary>
        public static void WriteOneGPSNavData(GNSSBase.BaseCls.NavData one, StreamWriter fs)
        {
            if (null == fs) return;
            if (one.NavType == 0)
                WriteOneGPSNavData_LNAV(one, fs);
            else if (one.NavType == 1)
                WriteOneGPSNavData_CNAV(one, fs);
            else if(one.NavType==2)
                WriteOneGPSNavData_CNV2(one, fs);
        }

        /// <summary>
        /// Writes a GLONASS FDMA record: the '&gt; EPH' line, and an epoch line with TauN, GammaN
        /// and Tk. Three lines follow, each pairing one of x, y, z with u, v or w, the matching
        /// xls/yls/zls value and status, channel or rundays. A last line carries StatusFlag, Tgd,
        /// URAI and HealthFlag.
        /// </summary>
        public static void WriteOneGLONavData_FDMA(GNSSBase.BaseCls.GLONav one, StreamWriter fs)
        {
            string edata = string.Format("> EPH R{0,02:d2} FDMA", one.prn);
            fs.WriteLine(edata);
            // The epoch comes directly from referenceTime.datetime, not from a week and
            // time-of-clock pair as in the other systems' records.
            DateTime dt = one.referenceTime.datetime;
            int yyyy = dt.Year;
            edata = string.Format("R{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.prn, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.TauN, one.GammaN, one.Tk);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.x, one.u, one.xls, one.status);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.y, one.v, one.yls, one.channel);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.z, one.w, one.zls, one.rundays);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
                one.StatusFlag, one.Tgd,one.URAI,one.HealthFlag);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }




        /// <summary>
        /// Only the FDMA layout exists, so every non-null writer gets it.
        /// </summary>
        public static void WriteOneGLONavData(GNSSBase.BaseCls.GLONav one, StreamWriter fs)
        {
            if (null == fs) return;
            WriteOneGLONavData_FDMA(one, fs);
        }

        /// <summary>
        /// Same line layout as the GPS LNAV writer. The differences are the J label and a printed
        /// number taken from Constant.GetSatPrn_I applied to ulPRN, used on both the '&gt; EPH'
        /// line and the epoch line.
        /// </summary>
        public static void WriteOneQzsNavData_LNAV(GNSSBase.BaseCls.NavData one, StreamWriter fs)
        {
            string edata = string.Format("> EPH J{0,02:d2} LNAV", Constant.GetSatPrn_I((int)one.ulPRN));
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("J{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
                Constant.GetSatPrn_I((int)one.ulPRN), yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                 one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dIdot, one.iL2, one.ulRefWeek, one.iL2p);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dSatPrec, one.iSatHealth, one.dTGD, one.dIODC);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.tom, one.Fit_Interval, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }


        /// <summary>
        /// Same layout as the GPS CNAV writer, with the number from Constant.GetSatPrn_I.
        /// </summary>
        public static void WriteOneQzsNavData_CNAV(GNSSBase.BaseCls.NavData one, StreamWriter fs)
        {
            string edata = string.Format("> EPH J{0,02:d2} CNAV", Constant.GetSatPrn_I((int)one.ulPRN));
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("J{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
                Constant.GetSatPrn_I((int)one.ulPRN), yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                 one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.Adot, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.T_op, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dIdot, one.deltnDot, one.URAI_NED0, one.URAI_NED1);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.URAI_ED, one.iSatHealth, one.dTGD, one.URAI_NED2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.ISC_L1CA, one.ISC_L2C, one.ISC_L5I5, one.ISC_L5Q5);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.tom, one.wn_op, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }


        /// <summary>
        /// Same layout as the GPS CNV2 writer, including the extra ISC_L1Cd/ISC_L1Cp line.
        /// </summary>
        public static void WriteOneQzsNavData_CNV2(GNSSBase.BaseCls.NavData one, StreamWriter fs)
        {
            string edata = string.Format("> EPH J{0,02:d2} CNV2", Constant.GetSatPrn_I((int)one.ulPRN));
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("J{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
                Constant.GetSatPrn_I((int)one.ulPRN), yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                 one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.Adot, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.T_op, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dIdot, one.deltnDot, one.URAI_NED0, one.URAI_NED1);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.URAI_ED, one.iSatHealth, one.dTGD, one.URAI_NED2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.ISC_L1CA, one.ISC_L2C, one.ISC_L5I5, one.ISC_L5Q5);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.ISC_L1Cd, one.ISC_L1Cp, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.tom, one.wn_op, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }


        /// <summary>
        /// Selects the QZSS layout from NavType with the same codes as for GPS: 0 is LNAV, 1 is
        /// CNAV and 2 is CNV2.
        /// </summary>
        public static void WriteOneQzsNavData(GNSSBase.BaseCls.NavData one, StreamWriter fs)
        {
            if (null == fs) return;
            if (one.NavType == 0)
                WriteOneQzsNavData_LNAV(one, fs);
            else if (one.NavType == 1)
                WriteOneQzsNavData_CNAV(one, fs);
            else if (one.NavType == 2)
                WriteOneQzsNavData_CNV2(one, fs);
        }

        /// <summary>
        /// Writes a BDS D1 record. The sixth line has blanks where GPS places its L2 fields, the
        /// seventh puts dTGD and dTGD2 side by side, and the last line pairs tom with dIODC. Toc is
        /// converted through GPStime as in the GPS records.
        /// </summary>
        public static void WriteOneCMPNavData_D1(GNSSBase.BaseCls.CMPNav one, StreamWriter fs)
        {
            string edata = string.Format("> EPH C{0,02:d2} D1", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("C{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            // A ulRefWeek of 1356 or more is reduced by 1356, so 2300 prints as 944, i.e.
            // 9.440000000000e+02. Smaller values are written unchanged.
            edata = string.Format("    {0,20:e12}{1,19}{2,20:e12}{3,19}",
                one.dIdot, "", one.ulRefWeek >= 1356 ? one.ulRefWeek - 1356 : one.ulRefWeek, "");
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dSatPrec, one.iSatHealth, one.dTGD, one.dTGD2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.tom, one.dIODC, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }


        /// <summary>
        /// Identical layout to D1 apart from the D2 label. WriteOneCMPNavData picks it for NavType
        /// 1 and for PRNs 1 to 5.
        /// </summary>
        public static void WriteOneCMPNavData_D2(GNSSBase.BaseCls.CMPNav one, StreamWriter fs)
        {
            string edata = string.Format("> EPH C{0,02:d2} D2", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("C{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,19}{2,20:e12}{3,19}",
                one.dIdot, "", one.ulRefWeek >= 1356 ? one.ulRefWeek - 1356 : one.ulRefWeek, "");
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dSatPrec, one.iSatHealth, one.dTGD, one.dTGD2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",
               one.tom, one.dIODC, "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }

        /// <summary>
        /// CNV1 record: Adot on the second line and lToe (not T_op) on the fourth. Then come
        /// delta-n dot, SatType and T_op; a line of four SISAI terms; ISC1, a blank slot, dTGD and
        /// dTGD2; SISMAI, health, Integrityflag and dIODC; and last tom, two blanks and iIODE.
        /// </summary>
        public static void WriteOneCMPNavData_CNV1(GNSSBase.BaseCls.CMPNav one, StreamWriter fs)
        {
            string edata = string.Format("> EPH C{0,02:d2} CNV1", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("C{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.Adot, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
                one.dIdot, one.deltnDot, one.SatType, one.T_op);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.SISAI_oe, one.SISAI_ocb, one.SISAI_oc1, one.SISAI_oc2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            // A blank slot sits between ISC1 and the two group delays.
            edata = string.Format("    {0,20:e12}{1,19}{2,20:e12}{3,20:e12}",
               one.ISC1, "", one.dTGD, one.dTGD2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.SISMAI, one.iSatHealth, one.Integrityflag, one.dIODC);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,19}{2,19}{3,20:e12}",
               one.tom, "", "", one.iIODE); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }

        /// <summary>
        /// Same as CNV1 except the group-delay line leaves the first slot blank and puts ISC2
        /// second.
        /// </summary>
        public static void WriteOneCMPNavData_CNV2(GNSSBase.BaseCls.CMPNav one, StreamWriter fs)
        {
            string edata = string.Format("> EPH C{0,02:d2} CNV2", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("C{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.Adot, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
                one.dIdot, one.deltnDot, one.SatType, one.T_op);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.SISAI_oe, one.SISAI_ocb, one.SISAI_oc1, one.SISAI_oc2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,19}{1,20:e12}{2,20:e12}{3,20:e12}",
               "", one.ISC2, one.dTGD, one.dTGD2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.SISMAI, one.iSatHealth, one.Integrityflag, one.dIODC);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,19}{2,19}{3,20:e12}",
               one.tom, "", "", one.iIODE); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }

        /// <summary>
        /// Shorter than CNV1 and CNV2: there is no ISC line, dTGD moves onto the
        /// SISMAI/health/integrity line, and the last line has only tom.
        /// </summary>
        public static void WriteOneCMPNavData_CNV3(GNSSBase.BaseCls.CMPNav one, StreamWriter fs)
        {
            string edata = string.Format("> EPH C{0,02:d2} CNV3", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("C{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.Adot, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
                one.dIdot, one.deltnDot, one.SatType, one.T_op);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.SISAI_oe, one.SISAI_ocb, one.SISAI_oc1, one.SISAI_oc2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.SISMAI, one.iSatHealth, one.Integrityflag, one.dTGD);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,19}{2,19}{3,19}",
               one.tom, "", "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }

        /// <summary>
        /// PRNs 1 to 5 are forced to NavType 1 before dispatch, so they get the D2 layout whatever
        /// NavType held. The checks are separate ifs, but NavType has one value, so at most one
        /// writer runs; values outside 0 to 4 write nothing.
        /// </summary>
        public static void WriteOneCMPNavData(GNSSBase.BaseCls.CMPNav one, StreamWriter fs)
        {
            if (null == fs) return;
            if (one.ulPRN >= 1 && one.ulPRN <= 5)
                one.NavType = 1;
            if (one.NavType == 0)
                WriteOneCMPNavData_D1(one, fs);
            if (one.NavType == 1)
                WriteOneCMPNavData_D2(one, fs);
            if (one.NavType == 2)
                WriteOneCMPNavData_CNV1(one, fs);
            if (one.NavType == 3)
                WriteOneCMPNavData_CNV2(one, fs);
            if (one.NavType == 4)
                WriteOneCMPNavData_CNV3(one, fs);
        }

        /// <summary>
        /// Galileo INAV: the sixth line carries dIdot, dataSource and ulRefWeek with a blank last
        /// slot. The seventh pairs dSatPrec and iSatHealth with the two dTGD array entries, and the
        /// last line has only tom.
        /// </summary>
        public static void WriteOneGALNavData_INAV(GNSSBase.BaseCls.GALNav one, StreamWriter fs)
        {
            string edata = string.Format("> EPH E{0,02:d2} INAV", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("E{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,19}",
                one.dIdot, one.dataSource, one.ulRefWeek, "");
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dSatPrec, one.iSatHealth, one.dTGD[0], one.dTGD[1]);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,19}{2,19}{3,19}",
               one.tom, "", "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }


        /// <summary>
        /// FNAV uses the same lines and fields as INAV; only the record label differs, so NavType
        /// alone decides which label appears.
        /// </summary>
        public static void WriteOneGALNavData_FNAV(GNSSBase.BaseCls.GALNav one, StreamWriter fs)
        {
            string edata = string.Format("> EPH E{0,02:d2} FNAV", one.ulPRN);
            fs.WriteLine(edata);
            GPStime gps = new GPStime((int)one.lWeek, one.lToc);
            DateTime dt = gps.datetime;
            int yyyy = dt.Year;
            edata = string.Format("E{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}",
               one.ulPRN, yyyy, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second,
                one.dAf0, one.dAf1, one.dAf2);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dCuc, one.dE, one.dCus, one.dSqr_A);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.lToe, one.dCic, one.dOmega, one.dCis);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dI, one.dCrc, one.dW, one.dOmegaDot);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,19}",
                one.dIdot, one.dataSource, one.ulRefWeek, "");
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}",
               one.dSatPrec, one.iSatHealth, one.dTGD[0], one.dTGD[1]);
            edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
            edata = string.Format("    {0,20:e12}{1,19}{2,19}{3,19}",
               one.tom, "", "", ""); edata = edata.Replace("e+0", "e+"); edata = edata.Replace("e-0", "e-");
            fs.WriteLine(edata);
        }

        /// <summary>
        /// Selects the Galileo label from NavType: 0 is INAV and 1 is FNAV. Other values, or a null
        /// writer, write nothing.
        /// </summary>
        public static void WriteOneGALNavData(GNSSBase.BaseCls.GALNav one, StreamWriter fs)
        {
            if (null == fs) return;
            if (one.NavType == 0)
                WriteOneGALNavData_INAV(one, fs);
            else if (one.NavType == 1)
                WriteOneGALNavData_FNAV(one, fs);
        }
    }

}
