/*
 * Writes GNSS data as RINEX 3 text through a StreamWriter: an observation header, per-epoch
 * observation records, site-occupation event records, and a navigation header with per-satellite
 * ephemeris records. SaveRinexOfile3x drives a whole observation file. It calls WriteHeader once,
 * then WriteOneEpochData for each epoch, grouping epochs by the time windows in a list of
 * OneKinematic and writing event blocks around each window. WriteKinematic is a second, per-epoch
 * way to write those events; it keeps its place in the site list in static fields, so
 * RestartKinematic must run before each new file. WriteHeader changes the RinexHeader it is given
 * (system text and BDS code names), and WriteOneEpochData later looks codes up in those same
 * lists. The navigation writers each format one ephemeris record on their own and depend on no
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using GNSSBase.BaseCls;

namespace RinexProcess {
    /// <summary>
    /// Only static members: the event, the kinematic state fields and brivelio are shared by every
    /// caller in the process. Two conversions running at the same time would therefore share one
    /// set of flags.
    /// </summary>
    public class Rinex305Builder {
        #region PublicVar
        /// <summary>
        /// Raised by SaveRinexOfile3x before each site with (site index, site count), then once
        /// more with (count, count) when it finishes. The sender is null and the text is empty.
        /// Each raise is guarded by a null check, so the method works without subscribers.
        /// </summary>
        public static event ConStepEvent ConvertStepMsg; //<--- 显示数据转换进度

        /// <summary>
        /// Position in the site list used by WriteKinematic. Only WriteKinematic moves it forward,
        /// one site at a time, and only RestartKinematic sets it back to zero. Once it reaches the
        /// list's count, WriteKinematic writes nothing more.
        /// </summary>
        public static int ikinematic = 0;
        /// <summary>
        /// Set when WriteKinematic has written the new-site block for the current window, so later
        /// epochs in the same window do not write it again. When the epochs then leave the window,
        /// this flag being set is what makes WriteKinematic move ikinematic to the next site.
        /// </summary>
        public static bool stopflg = false;
        /// <summary>
        /// Set once a moving-antenna event has been written, so further epochs outside every window
        /// write no repeat event. It is cleared when the next new-site block is written.
        /// </summary>
        public static bool goflg = false;
        /// <summary>
        /// Chooses between two antenna type fields and two ways of forming the antenna height in
        /// WriteHeader. It is static, so a value set for one file applies to every header written
        /// later until it is changed.
        /// </summary>
        public static bool brivelio = false;
        #endregion
        #region PublicFunc

        /// <summary>
        /// Puts WriteKinematic back at the first site with neither event written. Without this call
        /// the index and flags from the previous file carry over, and the next file may start
        /// partway through its site list. brivelio is not touched.
        /// </summary>
        public static void RestartKinematic() {
            ikinematic = 0;
            stopflg = false;
            goflg = false;
        }
        /// <summary>
        /// Writes a complete observation file for a list of site windows. Epochs before the first
        /// window are written plain. Each window that holds epochs is wrapped in a start event with
        /// four header records and an end event with one comment. Epochs between windows are
        /// written plain. Every epoch in data is scanned once per site, so the cost grows with
        /// epochs times sites. Within each group, epochs keep their array order. With an empty
        /// list, only the header and one final progress report are written, because every epoch
        /// write happens inside the site loop. A null list throws at .Count.
        /// </summary>
        public static void SaveRinexOfile3x(StreamWriter sw,EpochObserv[] data,RinexHeader header,List<OneKinematic> listinfo) {
            if (null == sw) return;
            int d, i;           
            // The header goes first. WriteHeader also rewrites header.defaultSatelliteSystem and
            // the BDS code names, which the epoch records below must match.
            WriteHeader(sw, header);
            for (i = 0; i < listinfo.Count; i++) {
                // The progress report before each site counts finished sites. For three sites the
                // reports are 0/3, 1/3, 2/3, and then 3/3 after the loop.
                if (Rinex305Builder.ConvertStepMsg != null) {
                    Rinex305Builder.ConvertStepMsg(null, new ConStepEventArgs(i, listinfo.Count, ""));
                }
                var info = listinfo[i];
                OneKinematic info_next = null;
                // The next site's start ends the gap of plain epochs after this site. null marks
                // the last site, whose gap runs to the end of the data.
                if(i < listinfo.Count - 1) info_next = listinfo[i + 1];
                var epochs = new List<EpochObserv>();
                // Only for the first site: epochs earlier than its start time are written as plain
                // records with no event, so data recorded before the first occupation is kept.
                if (i == 0) {
                    for(int x = 0; x < data.Length; x++) {
                        if (data[x].EpochTime.datetime < info.starttime.datetime) epochs.Add(data[x]);
                    }
                    for (int x = 0; x < epochs.Count; x++) WriteOneEpochData(epochs[x], sw, header);
                }
                // Selects the epochs in this window. The start is inclusive through GPStime's >=
                // operator; the end is exclusive through the DateTime comparison. An epoch exactly
                // at endtime therefore lands in the following gap, not in the window.
                epochs = new List<EpochObserv>();
                for (int x = 0; x < data.Length; x++) {
                    if (data[x].EpochTime >= info.starttime && data[x].EpochTime.datetime < info.endtime.datetime) epochs.Add(data[x]);
                }
                // A site whose window holds no epochs gets neither a start nor an end event. Its
                // epochs, if any fall just after it, still go out in the gap below.
                if (epochs.Count != 0) {
                // The start event uses the site's start time, not the first epoch's time. The out
                // value from ConvertToDatetime is added to the whole seconds to fill the F7
                // seconds field. The 2+4+4×3+11 characters put the flag that follows at column 32,
                // the same column used by the epoch records.
                double sec; System.DateTime t = info.starttime.ConvertToDatetime(out sec);                
                string strbuff = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11 :F7}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second + sec);
                // Event flag 3 with a record count of 4, matching the four lines written next:
                // marker name, position, antenna delta and comment. Adding or removing one of
                // those lines requires changing this count too. WriteLine ends the line with the
                // writer's NewLine, while the records below end with an explicit \r\n.
                sw.WriteLine(strbuff + "  3  4");
                // The marker name is padded to 60 columns but not cut, so a longer name pushes its
                // label to the right.
                sw.Write(info.markername.PadRight(60)); sw.Write("MARKER NAME\r\n");
                // "#0.0000" keeps a leading zero, so 0.5 prints as 0.5000. Three 14-column values
                // plus 18 blanks fill the 60 data columns before the label.
                sw.Write(info.X.ToString("#0.0000").PadLeft(14)); sw.Write(info.Y.ToString("#0.0000").PadLeft(14));
                sw.Write(info.Z.ToString("#0.0000").PadLeft(14)); sw.Write("".PadLeft(18)); sw.Write("APPROX POSITION XYZ \r\n");
                sw.Write(info.deltaH.ToString("#0.0000").PadLeft(14)); sw.Write(info.deltaE.ToString("#0.0000").PadLeft(14));
                sw.Write(info.deltaN.ToString("#0.0000").PadLeft(14)); sw.Write("".PadLeft(18)); sw.Write("ANTENNA: DELTA H/E/N\r\n");
                sw.WriteLine("          --> THIS IS THE START OF A NEW SITE <--           COMMENT");
                // Window epochs are written with the same header, so the same system filter and
                // code lists apply as for plain epochs.
                for (d = 0; d < epochs.Count; d++) WriteOneEpochData(epochs[d], sw, header);
                // The end event is stamped with the site's end time and carries flag 2 with one
                // following record, the comment line. It marks that the antenna moves after this
                // point.
                t = info.endtime.ConvertToDatetime(out sec);
                strbuff = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11 :F7}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second + sec);
                sw.WriteLine(strbuff + "  2  1");
                sw.WriteLine("            *** FROM NOW ON KINEMATIC DATA! ***             COMMENT");
                }
                // Selects the gap after this site. It runs from endtime inclusive to the next
                // site's start exclusive, or to the end of the data for the last site. Here both
                // bounds compare DateTime values.
                epochs = new List<EpochObserv>();
                if(info_next != null) {
                    for (int x = 0; x < data.Length; x++) {
                        if (data[x].EpochTime.datetime >= info.endtime.datetime && data[x].EpochTime.datetime < info_next.starttime.datetime) epochs.Add(data[x]);
                    }
                }else {
                    for (int x = 0; x < data.Length; x++) {
                        if (data[x].EpochTime.datetime >= info.endtime.datetime) epochs.Add(data[x]);
                    }
                }
                // Gap epochs are written as plain records with no event line, even though the
                // antenna is moving.
                for (int x = 0; x < epochs.Count; x++) WriteOneEpochData(epochs[x], sw, header);
            }
            // The final report equals count/count, so a listener can treat it as completion. It is
            // raised even for an empty list, as 0/0.
            if (Rinex305Builder.ConvertStepMsg != null) {
                Rinex305Builder.ConvertStepMsg(null, new ConStepEventArgs(listinfo.Count, listinfo.Count, ""));
            }
            return;
        }
        /// <summary>
        /// Writes the observation header, each record as 60 data columns followed by a 20-column
        /// label. It modifies the header it receives: defaultSatelliteSystem is recomputed from
        /// RUsedSys_Act, and BDS names in cmp_obstypelist are rewritten for the version.
        /// RUsedSys_Act needs at least six entries, in the order GPS, GLONASS, BDS, Galileo, SBAS,
        /// QZSS, as the letters written below show. Records for inactive systems are skipped.
        /// String fields are padded but never cut.
        /// </summary>
        public static void WriteHeader(StreamWriter sw, RinexHeader header) {
            if (null == sw) return;
            // The first record holds the version right-aligned in 9 columns, 11 blanks, and the
            // file type in 20 columns, followed by the system text in 20 columns.
            sw.Write(header.rinexVersion.PadLeft(9));
            sw.Write("".PadLeft(11));
            sw.Write(header.rinexFileType.PadRight(20));
            int x = 0;

            // Counts the active systems. More than one makes the file mixed, whatever text the
            // header held.
            for (int s = 0; s < header.RUsedSys_Act.Length; s++) if (header.RUsedSys_Act[s] == 1) x++;
            if (x > 1) header.defaultSatelliteSystem = "M (MIXED)";
            else {
                if (header.RUsedSys_Act[0] == 1) header.defaultSatelliteSystem = "G (GPS)";
                if (header.RUsedSys_Act[1] == 1) header.defaultSatelliteSystem = "R (GLONASS)";
                if (header.RUsedSys_Act[2] == 1) header.defaultSatelliteSystem = "C (COMPASS)";
                if (header.RUsedSys_Act[3] == 1) header.defaultSatelliteSystem = "E (GALILEO)";
                if (header.RUsedSys_Act[4] == 1) header.defaultSatelliteSystem = "S (SBAS)";
                if (header.RUsedSys_Act[5] == 1) header.defaultSatelliteSystem = "J (QZSS)";
            }
            sw.Write(header.defaultSatelliteSystem.PadRight(20));
            sw.Write("RINEX VERSION / TYPE".PadRight(20)); sw.Write("\r\n");
            sw.Write("BLANK OR G = GPS,  R = GLONASS,  E = GALILEO,  M = MIXED".PadRight(60));
            sw.Write("COMMENT             \r\n");
            sw.Write(header.nameOfPGM.PadRight(20));
            sw.Write(header.nameOfAgency.PadRight(20));
            // The run date is the local time of writing, in day-month-year form. The navigation
            // header uses UTC instead.
            sw.Write(DateTime.Now.ToString("dd-MM-yy HH:mm").PadRight(20));
            sw.Write("PGM / RUN BY / DATE ".PadRight(20));
            sw.Write("\r\n");

            // Pads the marker name to 60 bytes in Encoding.Default, not to 60 characters. Example:
            // a 4-character name at 2 bytes per character becomes 64 bytes after PadRight(60), so
            // fit is 56. PadRight(56) then yields 8 + 52 = 60 bytes. A name that is pure ASCII
            // gets fit 60. A name already over 60 characters stays as it is, and fit <= 0 falls
            // back to 60.
            int fit = 120 - System.Text.Encoding.Default.GetByteCount(header.markerName.PadRight(60));
            sw.Write(header.markerName.PadRight(fit <= 0 ? 60 : fit));
            sw.Write("MARKER NAME         \r\n");
            // The marker number's text gets the same byte-width padding.
            fit = 120 - System.Text.Encoding.Default.GetByteCount(header.markerNumber.ToString().PadRight(60));
            sw.Write(header.markerNumber.ToString().PadRight(fit <= 0 ? 60 : fit));
            sw.Write("MARKER NUMBER       \r\n");
            sw.Write(header.observer.PadRight(20));
            sw.Write(header.agency.PadRight(20));
            sw.Write("".PadLeft(20));
            sw.Write("OBSERVER / AGENCY   \r\n");
            // Receiver number, type and version are each padded to 20 columns and not cut.
            sw.Write(header.receiverNumber.PadRight(20));
            sw.Write(header.receiverType.PadRight(20));
            sw.Write(header.receiverVersion.PadRight(20));
            sw.Write("REC # / TYPE / VERS \r\n");

            sw.Write(header.antennaNumber.PadRight(20));
            // brivelio selects rinexantennaType; otherwise antennaType is used. Both are padded to
            // 20 columns.
            sw.Write((brivelio ? header.rinexantennaType : header.antennaType).PadRight(20));           
            sw.Write("".PadRight(20));
            sw.Write("ANT # / TYPE        \r\n");
            // Approximate coordinates in "#0.0000": three 14-column fields plus 18 blanks make 60
            // columns.
            sw.Write(header.approxPosX.ToString("#0.0000").PadLeft(14));
            sw.Write(header.approxPosY.ToString("#0.0000").PadLeft(14));
            sw.Write(header.approxPosZ.ToString("#0.0000").PadLeft(14));
            sw.Write("".PadLeft(18));
            sw.Write("APPROX POSITION XYZ \r\n");      
            // Antenna height: with brivelio it is deltaH_ when reduceToPhase is set and verticalH
            // otherwise. Without brivelio it is deltaH_ plus antoffset; for example, 1.5 + 0.0625
            // prints as 1.5625. East and north offsets are written unchanged in every case.
            if(brivelio) {
                if (header.reduceToPhase) {
                    sw.Write(header.deltaH_.ToString("#0.0000").PadLeft(14));
                } else {
                    sw.Write(header.verticalH.ToString("#0.0000").PadLeft(14));
                }
            } else {
                sw.Write((header.deltaH_ + header.antoffset).ToString("#0.0000").PadLeft(14));
            }
            sw.Write(header.deltaE.ToString("#0.0000").PadLeft(14));
            sw.Write(header.deltaN.ToString("#0.0000").PadLeft(14));
            sw.Write("".PadLeft(18));
            sw.Write("ANTENNA: DELTA H/E/N\r\n");
            //GPS
            int n = header.gps_obstypelist.Count;
            // Observation codes are written in rows of up to 13; the number of rows is the ceiling
            // of n / 13. For example, 15 codes give 2 rows, 13 codes give 1, and 0 codes give
            // none, so no record is written.
            int line = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < line; i++) {
                // For an inactive system every row is skipped, but the loop still runs through all
                // of them.
                if (header.RUsedSys_Act[0] != 1) continue;

                // The first row carries the system letter in 3 columns and the code count in 3.
                // Continuation rows start with 6 blanks instead.
                if (i == 0) {
                    sw.Write("G".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                } else {
                    sw.Write("".PadLeft(6));
                }
                int index = 0;
                // Each code is right-aligned in 4 columns. A code longer than 4 characters would
                // shift the rest of the row.
                for (index = i * 13; index < Math.Min(n, (i + 1) * 13); index++) {
                    sw.Write(header.gps_obstypelist[index].PadLeft(4));
                }
                // The last row is filled out to 52 columns. With 15 codes, the second row holds 2,
                // so it is padded by 52 - 8 = 44. The row is then 6 + 52 = 58 wide, and the
                // label's two leading spaces bring it to 60.
                if (i == line - 1) {
                    sw.Write("".PadLeft(52 - (n - 13 * i) * 4));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");

            }

            //GLO
            n = header.glo_obstypelist.Count;
            // GLONASS uses the same row layout, gated on the second active flag.
            line = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < line; i++) {
                if (header.RUsedSys_Act[1] != 1) continue;

                if (i == 0) {
                    sw.Write("R".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                } else {
                    sw.Write("".PadLeft(6));
                }
                int index = 0;
                for (index = i * 13; index < Math.Min(n, (i + 1) * 13); index++) {
                    sw.Write(header.glo_obstypelist[index].PadLeft(4));
                }
                if (i == line - 1) {
                    sw.Write("".PadLeft(52 - (n - 13 * i) * 4));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");

            }

            //bds
            if(header.cmp_obstypelist.Count > 0) {
                for(int i = 0; i < header.cmp_obstypelist.Count; i++) {
                    if(header.rinexVersion.StartsWith("3.02") || header.rinexVersion.StartsWith("3.01")) {
                        header.cmp_obstypelist[i] = header.cmp_obstypelist[i].Replace("2I", "1I");
                    } else if(header.rinexVersionNumber >= 6) {
                        header.cmp_obstypelist[i] = header.cmp_obstypelist[i].Replace("1I", "2I");
                    }
                }
            }
            n = header.cmp_obstypelist.Count;
            // BDS uses the same 13-per-row layout, applied to the renamed list.
            line = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < line; i++) {
                if (header.RUsedSys_Act[2] != 1) continue;

                if (i == 0) {
                    sw.Write("C".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                } else {
                    sw.Write("".PadLeft(6));
                }
                int index = 0;
                for (index = i * 13; index < Math.Min(n, (i + 1) * 13); index++) {
                    sw.Write(header.cmp_obstypelist[index].PadLeft(4));
                }
                if (i == line - 1) {
                    sw.Write("".PadLeft(52 - (n - 13 * i) * 4));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");

            }

            //GAL
            n = header.gal_obstypelist.Count;
            // Galileo uses the same layout, gated on the fourth active flag.
            line = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < line; i++) {
                if (header.RUsedSys_Act[3] != 1) continue;

                if (i == 0) {
                    sw.Write("E".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                } else {
                    sw.Write("".PadLeft(6));
                }
                int index = 0;
                for (index = i * 13; index < Math.Min(n, (i + 1) * 13); index++) {
                    sw.Write(header.gal_obstypelist[index].PadLeft(4));
                }
                if (i == line - 1) {
                    sw.Write("".PadLeft(52 - (n - 13 * i) * 4));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");

            }

            //SBS
            n = header.sbas_obstypelist.Count;
            // SBAS uses the same layout, gated on the fifth active flag.
            line = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < line; i++) {

                if (header.RUsedSys_Act[4] != 1) continue;

                if (i == 0) {
                    sw.Write("S".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                } else {
                    sw.Write("".PadLeft(6));
                }
                int index = 0;
                for (index = i * 13; index < Math.Min(n, (i + 1) * 13); index++) {
                    sw.Write(header.sbas_obstypelist[index].PadLeft(4));
                }
                if (i == line - 1) {
                    sw.Write("".PadLeft(52 - (n - 13 * i) * 4));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");

            }

            //QZSS

            n = header.qzss_obstypelist.Count;
            // QZSS uses the same layout, gated on the sixth active flag.
            line = n % 13 == 0 ? n / 13 : n / 13 + 1;
            for (int i = 0; i < line; i++) {

                if (header.RUsedSys_Act[5] != 1) continue;

                if (i == 0) {
                    sw.Write("J".PadRight(3));
                    sw.Write(n.ToString().PadLeft(3));
                } else {
                    sw.Write("".PadLeft(6));
                }
                int index = 0;
                for (index = i * 13; index < Math.Min(n, (i + 1) * 13); index++) {
                    sw.Write(header.qzss_obstypelist[index].PadLeft(4));
                }
                if (i == line - 1) {
                    sw.Write("".PadLeft(52 - (n - 13 * i) * 4));
                }
                sw.Write("  SYS / # / OBS TYPES \r\n");

            }
            // The interval is written as F10.3, for example 1 as 1.000, followed by 50 blanks.
            sw.Write(header.dataInterval.ToString("#0.000").PadLeft(10));
            sw.Write("".PadLeft(50));
            sw.Write("INTERVAL            \r\n");
            // Five 6-column integer fields and F13.7 seconds with the milliseconds added: 30 s and
            // 500 ms print as 30.5000000. The time system follows in 8 columns, then 9 blanks,
            // reaching 60. Ticks below one millisecond are not carried.
            string strbuff = String.Format("{0,6}{1,6}{2,6}{3,6}{4,6}{5,13:F7}", header.timeOfFirstObs.Year, header.timeOfFirstObs.Month,
                                        header.timeOfFirstObs.Day, header.timeOfFirstObs.Hour, header.timeOfFirstObs.Minute,
                                        header.timeOfFirstObs.Second + header.timeOfFirstObs.Millisecond / 1000.0);
            strbuff += header.timetype.PadLeft(8) + "".PadLeft(9) + "TIME OF FIRST OBS   \r\n";
            sw.Write(strbuff);
            // The last-observation record uses the same layout.
            strbuff = String.Format("{0,6}{1,6}{2,6}{3,6}{4,6}{5,13:F7}", header.timeOfLastObs.Year, header.timeOfLastObs.Month,
                                        header.timeOfLastObs.Day, header.timeOfLastObs.Hour, header.timeOfLastObs.Minute,
                                        header.timeOfLastObs.Second + header.timeOfLastObs.Millisecond / 1000.0);
            strbuff += header.timetype.PadLeft(8) + "".PadLeft(9) + "TIME OF LAST OBS    \r\n";
            sw.Write(strbuff);
            int j = 0;
            int k = 0;
            // A sorted copy of the GLONASS slot numbers, so the slot record lists them in
            // ascending order while prn_glo_list keeps its own order.
            int[] GloNum = new int[header.prn_glo_list.Count];
            for (int i = 0; i < header.prn_glo_list.Count; i++) {
                GloNum[i] = header.prn_glo_list[i];
            }
            Array.Sort(GloNum);
            // Writes 8 slots per row. j counts slots written in total and k counts finished rows.
            // Each pass of the while loop writes one row: the for loop starts at k * 8 and breaks
            // when j reaches a multiple of 8 or the end of the list. An empty list writes no slot
            // record at all.
            if (header.prn_glo_list.Count > 0) {
                while (j < header.prn_glo_list.Count) {
                    // Only the first row carries the total slot count in its 3 columns; the other
                    // rows get 3 blanks.
                    if (k == 0) {
                        sw.Write(header.prn_glo_list.Count.ToString().PadLeft(3));
                    } else {
                        sw.Write("".PadLeft(3));
                    }
                    for (int i = k * 8; i < header.prn_glo_list.Count; i++) {
                        j++;
                        strbuff = String.Format(" R{0,2:00}", GloNum[i]);
                        // The frequency number is looked up by slot value, not by list position,
                        // so prn_glo_freqNumList must be indexable by the largest slot number
                        // present.
                        sw.Write(strbuff + header.prn_glo_freqNumList[GloNum[i]].ToString().PadLeft(3));
                        if (j % 8 == 0 || j == header.prn_glo_list.Count) {
                            // Each entry is 7 columns wide (" Rnn" plus a 3-column number), so
                            // padding is 56 minus the entries in this row times 7. With 10 slots,
                            // row one ends at j = 8 with no padding, and row two holds two slots
                            // and pads 56 - 14 = 42. The 3 + 56 columns plus the label's leading
                            // space make 60.
                            sw.Write("".PadLeft(56 - (j - k * 8) * 7) + " GLONASS SLOT / FRQ #\r\n");
                            k++;
                            break;
                        }
                    }
                }
            }
            // The receiver clock offset flag is already text and is right-aligned to 6 columns.
            sw.Write(header.rcvClockOffs.PadLeft(6));
            sw.Write("".PadLeft(54));
            sw.Write("RCV CLOCK OFFS APPL \r\n");

            // The leap-second record is written only when the value is nonzero.
            if (header.leapSeconds != 0) {
                sw.Write(header.leapSeconds.ToString().PadLeft(6));
                sw.Write("".PadLeft(54));
                sw.Write("LEAP SECONDS        \r\n");
            }

            // The satellite count sums the PRN lists of the active systems. It is independent of
            // how many PRN / # OF OBS records follow.
            int gnum = 0;
            if (header.RUsedSys_Act[2] == 1) gnum = header.prn_bds_list.Count;
            if (header.RUsedSys_Act[3] == 1) gnum += header.prn_gal_list.Count;
            if (header.RUsedSys_Act[1] == 1) gnum += header.prn_glo_list.Count;
            if (header.RUsedSys_Act[0] == 1) gnum += header.prn_gps_list.Count;
            if (header.RUsedSys_Act[4] == 1) gnum += header.prn_sbas_list.Count;
            if (header.RUsedSys_Act[5] == 1) gnum += header.prn_qzs_list.Count;
            sw.Write(gnum.ToString().PadLeft(6));
            sw.Write("".PadLeft(54));
            sw.Write("# OF SATELLITES".PadRight(20));
            sw.Write("\r\n");
            //PRN / # OF OBS
            int count = 0, obstypecount = 0, lastindex = 0, line_h = 0;
            // For each ofobs entry whose system is active, writes its observation counts in rows
            // of up to 9 fields of 6 columns each, after a 6-column name such as "   C05". The
            // number of rows is the ceiling of n / 9, where n is that system's code count; for
            // example, 11 codes give 2 rows. An entry whose system is inactive or unmatched writes
            // nothing.
            for (int i = 0; i < header.ofobs.ToArray().Length; i++) {//ofobs中的卫星
                if (header.ofobs[i].sys == (int)Constant.ESatType.EST_BDS && header.RUsedSys_Act[2] == 1) {
                    n = header.cmp_obstypelist.Count;
                    line_h = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int row = 0; row < line_h; row++) {
                        if (row == 0) {
                            sw.Write("C".PadLeft(4));
                            // The satellite number is zero-padded to two digits, so 5 becomes 05.
                            strbuff = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            sw.Write(strbuff);
                        } else {
                            sw.Write("".PadLeft(6));
                        }
                        // obstypecount and lastindex restart on each row, but idx keeps its
                        // position across rows. The scan below therefore counts again from slot 0
                        // and still finds the same slot for a given idx.
                        obstypecount = 0;//BDS系统中的卫星
                        lastindex = 0;
                        for (int idx = row * 9; idx < Math.Min(n, (row + 1) * 9); idx++) {
                            // Finds the slot holding the (idx+1)-th nonzero flag in cmpObsType;
                            // that slot's count is written. Example: with flags 1,0,1, idx 0 maps
                            // to slot 0 and idx 1 to slot 2. The scan bound is 29 slots for BDS.
                            // If fewer flags are set than there are codes, the scan reaches the
                            // bound and that field is not written.
                            for (count = lastindex; count < 29; count++) {
                                if (header.cmpObsType[count] != 0) {
                                    obstypecount++;
                                }
                                if (obstypecount == idx + 1) {
                                    lastindex = count + 1;
                                    break;
                                }
                            }
                            if (count < 29) {
                                // The count is read from the entry's gpsObsType array at the
                                // matched slot. Every system's block below reads from this same
                                // array.
                                strbuff = header.ofobs[i].gpsObsType[count].ToString();
                                sw.Write(strbuff.PadLeft(6));
                            }
                        }
                        // The last row is padded to 54 columns. With 11 codes, row two holds 2, so
                        // 54 - 12 = 42 blanks. Together with the 6-column name this gives 60
                        // columns.
                        if (row == line_h - 1) {
                            sw.Write("".PadLeft(54 - (n - 9 * row) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // Galileo uses the same layout, with galObsType flags and a scan bound of 28
                // slots.
                if (header.ofobs[i].sys == (int)Constant.ESatType.EST_GAL && header.RUsedSys_Act[3] == 1) {
                    n = header.gal_obstypelist.Count;
                    line_h = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int row = 0; row < line_h; row++) {
                        if (row == 0) {
                            sw.Write("E".PadLeft(4));
                            strbuff = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            sw.Write(strbuff);
                        } else {
                            sw.Write("".PadLeft(6));
                        }
                        obstypecount = 0; lastindex = 0;
                        for (int idx = row * 9; idx < Math.Min(n, (row + 1) * 9); idx++) {
                            for (count = lastindex; count < 28; count++) {
                                if (header.galObsType[count] != 0) {
                                    obstypecount++;
                                }
                                if (obstypecount == idx + 1) {
                                    lastindex = count + 1;
                                    break;
                                }
                            }
                            if (count < 28) {
                                strbuff = header.ofobs[i].gpsObsType[count].ToString();
                                sw.Write(strbuff.PadLeft(6));
                            }
                        }
                        if (row == line_h - 1) {
                            sw.Write("".PadLeft(54 - (n - 9 * row) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // GLONASS uses the same layout, with gloObsType flags and a bound of 28.
                if (header.ofobs[i].sys == (int)Constant.ESatType.EST_GLO && header.RUsedSys_Act[1] == 1) {
                    n = header.glo_obstypelist.Count;
                    line_h = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int row = 0; row < line_h; row++) {
                        if (row == 0) {
                            sw.Write("R".PadLeft(4));
                            strbuff = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            sw.Write(strbuff);
                        } else {
                            sw.Write("".PadLeft(6));
                        }
                        obstypecount = 0; lastindex = 0;
                        for (int idx = row * 9; idx < Math.Min(n, (row + 1) * 9); idx++) {
                            for (count = lastindex; count < 28; count++) {
                                if (header.gloObsType[count] != 0) {
                                    obstypecount++;
                                }
                                if (obstypecount == idx + 1) {
                                    lastindex = count + 1;
                                    break;
                                }
                            }
                            if (count < 28) {
                                strbuff = header.ofobs[i].gpsObsType[count].ToString();
                                sw.Write(strbuff.PadLeft(6));
                            }
                        }
                        if (row == line_h - 1) {
                            sw.Write("".PadLeft(54 - (n - 9 * row) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // GPS uses the same layout, with gpsObsType flags from the header and a bound of
                // 28.
                if (header.ofobs[i].sys == (int)Constant.ESatType.EST_GPS && header.RUsedSys_Act[0] == 1) {//区分系统
                    n = header.gps_obstypelist.Count;
                    line_h = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int row = 0; row < line_h; row++) {
                        if (row == 0) {
                            sw.Write("G".PadLeft(4));
                            strbuff = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            sw.Write(strbuff);
                        } else {
                            sw.Write("".PadLeft(6));
                        }
                        obstypecount = 0; lastindex = 0;
                        for (int idx = row * 9; idx < Math.Min(n, (row + 1) * 9); idx++) {
                            for (count = lastindex; count < 28; count++) {
                                if (header.gpsObsType[count] != 0) {
                                    obstypecount++;
                                }
                                if (obstypecount == idx + 1) {
                                    lastindex = count + 1;
                                    break;
                                }
                            }
                            if (count < 28) {
                                strbuff = header.ofobs[i].gpsObsType[count].ToString();
                                sw.Write(strbuff.PadLeft(6));
                            }
                        }
                        if (row == line_h - 1) {
                            sw.Write("".PadLeft(54 - (n - 9 * row) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // SBAS uses the same layout, with sbsObsType flags and a bound of 28.
                if (header.ofobs[i].sys == (int)Constant.ESatType.EST_SBS && header.RUsedSys_Act[4] == 1) {
                    n = header.sbas_obstypelist.Count;
                    line_h = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int row = 0; row < line_h; row++) {
                        if (row == 0) {
                            sw.Write("S".PadLeft(4));
                            strbuff = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            sw.Write(strbuff);
                        } else {
                            sw.Write("".PadLeft(6));
                        }
                        obstypecount = 0; lastindex = 0;
                        for (int idx = row * 9; idx < Math.Min(n, (row + 1) * 9); idx++) {
                            for (count = lastindex; count < 28; count++) {
                                if (header.sbsObsType[count] != 0) {
                                    obstypecount++;
                                }
                                if (obstypecount == idx + 1) {
                                    lastindex = count + 1;
                                    break;
                                }
                            }
                            if (count < 28) {
                                strbuff = header.ofobs[i].gpsObsType[count].ToString();
                                sw.Write(strbuff.PadLeft(6));
                            }
                        }
                        if (row == line_h - 1) {
                            sw.Write("".PadLeft(54 - (n - 9 * row) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // QZSS uses the same layout, with qzsObsType flags and a bound of 28.
                if (header.ofobs[i].sys == (int)Constant.ESatType.EST_QZS && header.RUsedSys_Act[5] == 1) {
                    n = header.qzss_obstypelist.Count;
                    line_h = n % 9 == 0 ? n / 9 : n / 9 + 1;
                    for (int row = 0; row < line_h; row++) {
                        if (row == 0) {
                            sw.Write("J".PadLeft(4));
                            strbuff = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            sw.Write(strbuff);
                        } else {
                            sw.Write("".PadLeft(6));
                        }
                        obstypecount = 0; lastindex = 0;
                        for (int idx = row * 9; idx < Math.Min(n, (row + 1) * 9); idx++) {
                            for (count = lastindex; count < 28; count++) {
                                if (header.qzsObsType[count] != 0) {
                                    obstypecount++;
                                }
                                if (obstypecount == idx + 1) {
                                    lastindex = count + 1;
                                    break;
                                }
                            }
                            if (count < 28) {
                                strbuff = header.ofobs[i].gpsObsType[count].ToString();
                                sw.Write(strbuff.PadLeft(6));
                            }
                        }
                        if (row == line_h - 1) {
                            sw.Write("".PadLeft(54 - (n - 9 * row) * 6));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
            }

            // The last comment record is chosen by reduceToPhase. The constant must be at most 60
            // characters long, because PadLeft with a negative width throws.
            var rinexantennainfo = header.reduceToPhase ? Constant.GARVIVEX_PHASE_CENTER : Constant.GARVIVEX_ANTENNA_REFERENCE;
            sw.Write(rinexantennainfo);
            sw.Write("".PadLeft(60 - rinexantennainfo.Length));
            sw.Write("COMMENT             \r\n");
            // The END OF HEADER record: 60 blanks and its label.
            sw.Write("".PadLeft(60));
            sw.Write("END OF HEADER       \r\n");
        }

        /// <summary>
        /// Per-epoch alternative to SaveRinexOfile3x's windows. It compares epoch time obsepoch
        /// with the current site and writes a new-site block or a moving-antenna event once per
        /// transition, using goflg and stopflg. Here the window includes both ends. Trace,
        /// observationType 1, sites A [100,200] and B [300,400]: epoch 50 writes a moving event;
        /// 150 writes A's block; 250 advances to B and writes a moving event; 350 writes B's block.
        /// Any other observationType advances on every epoch outside the current window, even one
        /// before it, and writes no moving event.
        /// </summary>
        public static void WriteKinematic(StreamWriter fs, List<OneKinematic> listppk,GPStime obsepoch,int observationType) {
            if (fs == null || listppk == null || listppk.Count == 0 ) return;
            // Past the last site, or at a negative index, nothing more is written until
            // RestartKinematic.
            if (ikinematic < 0 || ikinematic >= listppk.Count) return;
            OneKinematic oneppk = listppk[ikinematic];
            // A null entry is skipped; the index moves on, and this epoch gets no event.
            if (oneppk == null) { ikinematic++; return; }
            
            // Seconds since the window's start and end, by GPStime subtraction. An epoch is inside
            // when sinceStart >= 0 and sinceEnd <= 0, so both ends count as inside.
            double sinceStart= obsepoch - oneppk.starttime;
            double sinceEnd= obsepoch - oneppk.endtime;
            if (sinceStart < 0 || sinceEnd > 0) {
                if (observationType == 1) {
                    // Only the first outside epoch after a change writes the event; later ones
                    // find goflg set and write nothing. If a site block was written before
                    // (stopflg), that site is done and the index moves to the next.
                    if (!goflg) {
                        if (stopflg) {
                            ikinematic++;
                        }
                        // ">" left-aligned in 31 columns puts flag 2 at column 32, followed by a
                        // count of 1 for the comment line written next.
                        fs.Write(string.Format("{0, -31}{1, 1}{2, 3}\r\n", ">", 2, 1));
                        fs.Write(string.Format("{0, -60}{1, -20}\r\n", "  *** START MOVING ANTENNA ! ***", "COMMENT"));
                        goflg = true;
                        stopflg = false;
                        return;
                    }            
                } else {
                    // For observation types other than 1, the index moves to the next site with no
                    // event. An epoch before a window therefore skips that window's site.
                    ikinematic++;
                    stopflg = false;
                    return; 
                }               
            } else {               
                // The first epoch inside the window writes flag 3 with a count of 5, matching the
                // five records that follow: marker name, marker number, position, antenna delta
                // and comment.
                if (!stopflg) {
                    fs.Write(string.Format("{0,-31}{1,1}{2,3}\r\n", ">", 3, 5));
                    fs.Write(string.Format("{0,-60}{1,-20}\r\n", oneppk.markername, "MARKER NAME"));
                    fs.Write(string.Format("{0,-20}{1,40}{2,-20}\r\n",oneppk.markerNumber , " " , "MARKER NUMBER"));
                    // ".0000" has no digit before the point, so magnitudes below 1 print without a
                    // leading zero: 0.5 becomes .5000, unlike "#0.0000" in SaveRinexOfile3x.
                    fs.Write(string.Format("{0,14:.0000}{1,14:.0000}{2,14:.0000}{3,18}{4,-20}\r\n", oneppk.X, oneppk.Y, oneppk.Z, " ", "APPROX POSITION XYZ"));

                    fs.Write(string.Format("{0,14:.0000}{1,14:.0000}{2,14:.0000}{3,18}{4,-20}\r\n", oneppk.deltaH, oneppk.deltaE, oneppk.deltaN, " ", "ANTENNA: DELTA H/E/N"));

                    fs.Write(string.Format("{0,-60}{1,-20}\r\n", "  *** NEW SITE OCCUPATION FOLLOWS ! ***", "COMMENT"));                
                    stopflg = true;                 
                    goflg = false;
                }               
            }
            return;
        }

        /// <summary>
        /// Writes one epoch: an epoch line with flag 0 and a satellite count, then one line per
        /// satellite for each active system, in the order GPS, GLONASS, BDS, Galileo, SBAS, QZSS.
        /// Each satellite line has one field for every code in that system's header list, in list
        /// order, so the codes must be the same names WriteHeader wrote. The count is obsnum minus
        /// the records for which Rinex303Builder.judgeObsValue returns 1. The lines themselves are
        /// filtered by exsats and by having a positive value.
        /// </summary>
        public static void WriteOneEpochData(EpochObserv data, StreamWriter sw, RinexHeader header) {
            if (null == sw) return;
            int i = 0, j = 0, k = 0;
            double[] obs_out;
            double[] lli_out;
            double[] strength_out;
            double sec;
            DateTime t = data.EpochTime.ConvertToDatetime(out sec);
            // The epoch line layout is the same as in SaveRinexOfile3x. The flag and count are
            // appended once the count is known.
            string strbuff = String.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11 :F7}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second + sec);
            int gnum = 0;
            // Starts from the record counts of the active systems. SBAS and QZSS keep their counts
            // in differently named fields.
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0) gnum += data.Gps.obsnum;
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0) gnum += data.Glo.obsnum;
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0) gnum += data.Cmp.obsnum;
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0) gnum += data.Gal.obsnum;
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0) gnum += data.Sbas.sbasobsnum;
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0) gnum += data.Qzs.qzsobsnum;
            // Each record that Rinex303Builder.judgeObsValue rates 1 is taken off the count. The
            // first argument is the system index 0-5, in the RUsedSys_Act order.
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0) {
                for (i = 0; i < data.Gps.obsnum; i++) {
                    if (RinexProcess.Rinex303Builder.judgeObsValue(0, i, data, header) == 1)                    
                    gnum--;
                }
            }
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0) {
                for (i = 0; i < data.Glo.obsnum; i++) {
                    if (RinexProcess.Rinex303Builder.judgeObsValue(1, i, data, header) == 1) 
                    gnum--;

                }
            }
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0) {
                for (i = 0; i < data.Cmp.obsnum; i++) {
                    if (RinexProcess.Rinex303Builder.judgeObsValue(2, i, data, header) == 1) 
                    gnum--;

                }
            }
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0) {
                for (i = 0; i < data.Gal.obsnum; i++) {
                    if (RinexProcess.Rinex303Builder.judgeObsValue(3, i, data, header) == 1) 
                    gnum--;

                }
            }
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0) {
                for (i = 0; i < data.Sbas.sbasobsnum; i++) {
                    if (RinexProcess.Rinex303Builder.judgeObsValue(4, i, data, header) == 1) 
                    gnum--;

                }
            }
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0) {
                for (i = 0; i < data.Qzs.qzsobsnum; i++) {
                    if (RinexProcess.Rinex303Builder.judgeObsValue(5, i, data, header) == 1) 
                    gnum--;

                }
            }
            // If nothing remains to count, the whole epoch, including its epoch line, is left out.
            if (gnum <= 0) return;
            // Flag 0 in 3 columns lands at column 32, followed by the count in 3 columns.
            strbuff = strbuff + "0".PadLeft(3) + gnum.ToString().PadLeft(3);
            sw.WriteLine(strbuff);
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0) {
                
                for (j =  0; j < data.Gps.obsnum; j++) {
                    // Satellites flagged 1 in exsats are not written. The index comes from
                    // RinexHeader.satno with system index 0.
                    if (header.exsats[RinexHeader.satno(data.Gps.GpsObsevN[j].Prn,0)] == 1) continue;
                    // Fresh arrays per satellite, sized to the code list. Codes not filled below
                    // stay 0 and print as 0.000 with blank flag columns.
                    obs_out = new double[header.gps_obstypelist.Count];
                    lli_out = new double[header.gps_obstypelist.Count];
                    strength_out = new double[header.gps_obstypelist.Count];
                    
                    // Each known code is placed at its position in the header list; a code absent
                    // from the list is skipped because IndexOf returns -1. Strength is the signal
                    // value divided by 6, truncated and clamped to 1..9. For example, S1 = 45.3
                    // gives 7, 0 gives 1, and 60 gives 10, then 9.
                    if ((k = header.gps_obstypelist.IndexOf("C1C")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].C1;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("L1C")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].L1;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S1 / 6), 1), 9);
                    }
                    // Signal-strength codes get strength 0, so their strength column stays blank.
                    if ((k = header.gps_obstypelist.IndexOf("S1C")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].S1;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI1;
                        strength_out[k] = 0;
                    }
                    if ((k = header.gps_obstypelist.IndexOf("D1C")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].D1;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S1 / 6), 1), 9);
                    }


                    // The P group uses its own loss-of-lock and signal fields, separate from the C
                    // group.
                    if ((k = header.gps_obstypelist.IndexOf("C1P")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].P1;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI1P;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S1P / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("L1P")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].L1P;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI1P;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S1P / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("S1P")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].S1P;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI1P;
                        strength_out[k] = 0;
                    }
                    if ((k = header.gps_obstypelist.IndexOf("D1P")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].D1P;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI1P;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S1P / 6), 1), 9);
                    }
                    // The 2W group reads the second-band fields and the 5X group the fifth-band
                    // fields.
                    if ((k = header.gps_obstypelist.IndexOf("L2W")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].L2;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("C2W")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].P2;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("S2W")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].S2;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI2;
                        strength_out[k] = 0;
                    }
                    if ((k = header.gps_obstypelist.IndexOf("D2W")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].D2;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("L5X")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].L5;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("C5X")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].P5;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("D5X")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].D5;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gps.GpsObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.gps_obstypelist.IndexOf("S5X")) >= 0) {
                        obs_out[k] = data.Gps.GpsObsevN[j].S5;
                        lli_out[k] = data.Gps.GpsObsevN[j].LLI5;
                        strength_out[k] = 0;
                    }
                    // A satellite is written only if at least one code has a value above zero. A
                    // record with all zeros or all negatives produces no line.
                    bool flg = false;
                    for (k = 0; k < header.gps_obstypelist.Count; k++) {
                        if (obs_out[k] > 0) {
                            flg = true;
                            break;
                        }
                    }
                    if (flg) {
                        // The line starts with the system letter and a two-digit PRN, for example
                        // G07.
                        strbuff = String.Format("G{0,2:00}", data.Gps.GpsObsevN[j].Prn);
                        for (k = 0; k < header.gps_obstypelist.Count; k++) {
                            string lliText = " ";
                            string strengthText = " ";
                            // The loss-of-lock digit is written only for codes containing "L" with
                            // a nonzero value; the strength digit only when nonzero. Each field is
                            // F14.3 followed by these two columns, 16 in all, with blanks keeping
                            // the columns aligned. A lock value of 10 or more would widen its
                            // field.
                            if (obs_out[k] != 0 && header.gps_obstypelist[k].IndexOf("L") >= 0) { lliText = String.Format("{0:D}", (int)(lli_out[k])); }
                            if (obs_out[k] != 0 && (int)(strength_out[k]) != 0) { strengthText = String.Format("{0:D}", (int)(strength_out[k])); }
                            strbuff += String.Format("{0,14:F3}", obs_out[k]) + lliText + strengthText;
                        }
                        sw.WriteLine(strbuff);
                    }
                }
            }
            // The GLONASS block has the same shape. Its loss-of-lock column takes each band's
            // locktime field.
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0) {
                for (j = 0; j < data.Glo.obsnum; j++) {
                    // exsats is looked up with system index 1.
                    if (header.exsats[RinexHeader.satno(data.Glo.GlonassObsevN[j].Prn,1)] == 1) continue;
                    obs_out = new double[header.glo_obstypelist.Count];
                    lli_out = new double[header.glo_obstypelist.Count];
                    strength_out = new double[header.glo_obstypelist.Count];
                    if ((k = header.glo_obstypelist.IndexOf("C1C")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].C1;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("L1C")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].L1;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("S1C")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].S1;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime1;
                        strength_out[k] = 0;
                    }
                    if ((k = header.glo_obstypelist.IndexOf("D1C")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].D1;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S1 / 6), 1), 9);
                    }


                    if ((k = header.glo_obstypelist.IndexOf("C1P")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].P1;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S1P / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("L1P")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].L1P;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S1P / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("S1P")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].S1P;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime1;
                        strength_out[k] = 0;
                    }
                    if ((k = header.glo_obstypelist.IndexOf("D1P")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].D1P;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S1P / 6), 1), 9);
                    }
                    // Band 2 codes use the C attribute for GLONASS, and band 5 codes use I.
                    if ((k = header.glo_obstypelist.IndexOf("L2C")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].L2;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("C2C")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].P2;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("S2C")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].S2;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime2;
                        strength_out[k] = 0;
                    }
                    if ((k = header.glo_obstypelist.IndexOf("D2C")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].D2;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("L5I")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].L5;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("C5I")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].P5;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.glo_obstypelist.IndexOf("S5I")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].S5;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime5;
                        strength_out[k] = 0;
                    }
                    if ((k = header.glo_obstypelist.IndexOf("D5I")) >= 0) {
                        obs_out[k] = data.Glo.GlonassObsevN[j].D5;
                        lli_out[k] = data.Glo.GlonassObsevN[j].locktime5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Glo.GlonassObsevN[j].S5 / 6), 1), 9);
                    }
                    bool flg = false;
                    for (k = 0; k < header.glo_obstypelist.Count; k++) {
                        if (obs_out[k] > 0) {
                            flg = true;
                            break;
                        }
                    }
                    if (flg) {
                        strbuff = String.Format("R{0,2:00}", data.Glo.GlonassObsevN[j].Prn);
                        for (k = 0; k < header.glo_obstypelist.Count; k++) {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obs_out[k] != 0 && header.glo_obstypelist[k].IndexOf("L") >= 0) { lliText = String.Format("{0:D}", (int)(lli_out[k])); }
                            if (obs_out[k] != 0 && (int)(strength_out[k]) != 0) { strengthText = String.Format("{0:D}", (int)(strength_out[k])); }
                            strbuff += String.Format("{0,14:F3}", obs_out[k]) + lliText + strengthText;
                        }
                        sw.WriteLine(strbuff);
                    }
                }
            }
            // The BDS block has the same shape, with the most code groups of any system.
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0) {
                for (j = 0; j < data.Cmp.obsnum; j++) {
                    if (header.exsats[RinexHeader.satno(data.Cmp.CmpObsevN[j].Prn,2)] == 1) continue;
                    obs_out = new double[header.cmp_obstypelist.Count];
                    lli_out = new double[header.cmp_obstypelist.Count];
                    strength_out = new double[header.cmp_obstypelist.Count];
                    // Either spelling of the B1 group is accepted: IndexOf("C2I") is tried first,
                    // and only if that code is absent is k reassigned from IndexOf("C1I"). This
                    // matches WriteHeader's renaming by version. The same pattern follows for L, S
                    // and D.
                    if ((k = header.cmp_obstypelist.IndexOf("C2I")) >= 0 || (k = header.cmp_obstypelist.IndexOf("C1I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].C1;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("L2I")) >= 0 || (k = header.cmp_obstypelist.IndexOf("L1I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L1;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S2I")) >= 0 || (k = header.cmp_obstypelist.IndexOf("S1I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S1;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D2I")) >= 0 || (k = header.cmp_obstypelist.IndexOf("D1I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D1;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1 / 6), 1), 9);
                    }
                    // The 7I group takes the second-band fields and the 6I group the fifth-band
                    // fields.
                    if ((k = header.cmp_obstypelist.IndexOf("L7I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L2;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("C7I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].P2;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S7I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S2;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D7I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D2;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("C6I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].P5;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("L6I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L5;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S6I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S5;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI5;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D6I")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D5;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S5 / 6), 1), 9);
                    }
                    // The 1X and 1Z groups both read the B1C fields, so a list holding both gets
                    // the same values twice.
                    if ((k = header.cmp_obstypelist.IndexOf("C1X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].P1_B1C;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1_B1C;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1_B1C / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("L1X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L1_B1C;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1_B1C;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1_B1C / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S1X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S1_B1C;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1_B1C;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D1X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D1_B1C;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1_B1C;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1_B1C / 6), 1), 9);


                    }
                    // The 5X group reads the B2a fields, 8X reads B2, and 7Z reads B2b.
                    if ((k = header.cmp_obstypelist.IndexOf("C5X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].P2_B2a;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2a;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2a / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("L5X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L2_B2a;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2a;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2a / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S5X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S2_B2a;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2a;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D5X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D2_B2a;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2a;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2a / 6), 1), 9);
                    }

                    if ((k = header.cmp_obstypelist.IndexOf("C8X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].P2_B2;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("L8X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L2_B2;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S8X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S2_B2;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D8X")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D2_B2;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("C7Z")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].P2_B2b;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2b;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2b / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("L7Z")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L2_B2b;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2b;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2b / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S7Z")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S2_B2b;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2b;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D7Z")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D2_B2b;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI2_B2b;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S2_B2b / 6), 1), 9);
                    }

                    // The 6D group reads the same fifth-band fields as the 6I group.
                    if ((k = header.cmp_obstypelist.IndexOf("C6D")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].P5;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("L6D")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L5;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S6D")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S5;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI5;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D6D")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D5;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S5 / 6), 1), 9);
                    }

                    if ((k = header.cmp_obstypelist.IndexOf("C1Z")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].P1_B1C;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1_B1C;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1_B1C / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("L1Z")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].L1_B1C;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1_B1C;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1_B1C / 6), 1), 9);
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("S1Z")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].S1_B1C;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1_B1C;
                        strength_out[k] = 0;
                    }
                    if ((k = header.cmp_obstypelist.IndexOf("D1Z")) >= 0) {
                        obs_out[k] = data.Cmp.CmpObsevN[j].D1_B1C;
                        lli_out[k] = data.Cmp.CmpObsevN[j].LLI1_B1C;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Cmp.CmpObsevN[j].S1_B1C / 6), 1), 9);
                    }

                    bool flg = false;
                    for (k = 0; k < header.cmp_obstypelist.Count; k++) {
                        if (obs_out[k] > 0) {
                            flg = true;
                            break;
                        }
                    }
                    if (flg) {
                        // Prefix C with a two-digit PRN.
                        strbuff = String.Format("C{0,2:00}", data.Cmp.CmpObsevN[j].Prn);
                        for (k = 0; k < header.cmp_obstypelist.Count; k++) {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obs_out[k] != 0 && header.cmp_obstypelist[k].IndexOf("L") >= 0) { lliText = String.Format("{0:D}", (int)(lli_out[k])); }
                            if (obs_out[k] != 0 && (int)(strength_out[k]) != 0) { strengthText = String.Format("{0:D}", (int)(strength_out[k])); }
                            strbuff += String.Format("{0,14:F3}", obs_out[k]) + lliText + strengthText;
                        }
                        sw.WriteLine(strbuff);
                    }
                }
            }
            // Galileo fields are arrays indexed by band: 0 for 1X, 1 for 5X, 2 for 7X, 3 for 8X
            // and 4 for 6X. Each array must hold an entry for every band whose codes are listed.
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0) {
                for (j = 0; j < data.Gal.obsnum; j++) {
                    // exsats is looked up with system index 3. The PRN field here is the lowercase
                    // prn.
                    if (header.exsats[RinexHeader.satno(data.Gal.GalileoObsevN[j].prn,3)] == 1) continue;
                    obs_out = new double[header.gal_obstypelist.Count];
                    lli_out = new double[header.gal_obstypelist.Count];
                    strength_out = new double[header.gal_obstypelist.Count];
                    if ((k = header.gal_obstypelist.IndexOf("C1X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].P[0];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[0];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[0] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("L1X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].L[0];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[0];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[0] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("S1X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].S[0];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[0];
                        strength_out[k] = 0;
                    }
                    if ((k = header.gal_obstypelist.IndexOf("D1X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].D[0];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[0];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[0] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("C5X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].P[1];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[1];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[1] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("L5X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].L[1];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[1];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[1] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("S5X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].S[1];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[1];
                        strength_out[k] = 0;
                    }
                    if ((k = header.gal_obstypelist.IndexOf("D5X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].D[1];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[1];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[1] / 6), 1), 9);
                    }

                    if ((k = header.gal_obstypelist.IndexOf("C7X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].P[2];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[2];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[2] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("L7X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].L[2];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[2];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[2] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("S7X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].S[2];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[2];
                        strength_out[k] = 0;
                    }
                    if ((k = header.gal_obstypelist.IndexOf("D7X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].D[2];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[2];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[2] / 6), 1), 9);
                    }

                    if ((k = header.gal_obstypelist.IndexOf("C8X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].P[3];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[3];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[3] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("L8X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].L[3];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[3];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[3] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("S8X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].S[3];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[3];
                        strength_out[k] = 0;
                    }
                    if ((k = header.gal_obstypelist.IndexOf("D8X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].D[3];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[3];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[3] / 6), 1), 9);
                    }

                    if ((k = header.gal_obstypelist.IndexOf("C6X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].P[4];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[4];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[4] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("L6X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].L[4];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[4];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[4] / 6), 1), 9);
                    }
                    if ((k = header.gal_obstypelist.IndexOf("S6X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].S[4];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[4];
                        strength_out[k] = 0;
                    }
                    if ((k = header.gal_obstypelist.IndexOf("D6X")) >= 0) {
                        obs_out[k] = data.Gal.GalileoObsevN[j].D[4];
                        lli_out[k] = data.Gal.GalileoObsevN[j].LLI[4];
                        strength_out[k] = Math.Min(Math.Max((int)(data.Gal.GalileoObsevN[j].S[4] / 6), 1), 9);
                    }
                    bool flg = false;
                    for (k = 0; k < header.gal_obstypelist.Count; k++) {
                        if (obs_out[k] > 0) {
                            flg = true;
                            break;
                        }
                    }
                    if (flg) {
                        // Prefix E with a two-digit PRN.
                        strbuff = String.Format("E{0,2:00}", data.Gal.GalileoObsevN[j].prn);
                        for (k = 0; k < header.gal_obstypelist.Count; k++) {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obs_out[k] != 0 && header.gal_obstypelist[k].IndexOf("L") >= 0) { lliText = String.Format("{0:D}", (int)(lli_out[k])); }
                            if (obs_out[k] != 0 && (int)(strength_out[k]) != 0) { strengthText = String.Format("{0:D}", (int)(strength_out[k])); }
                            strbuff += String.Format("{0,14:F3}", obs_out[k]) + lliText + strengthText;
                        }
                        sw.WriteLine(strbuff);
                    }
                }
            }
            // SBAS has only the 1C and 5X groups.
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0) {
                for (j = 0; j < data.Sbas.sbasobsnum; j++) {
                    // exsats is looked up with system index 4.
                    if (header.exsats[RinexHeader.satno(data.Sbas.SbasObsevN[j].Prn,4)] == 1) continue;
                    obs_out = new double[header.sbas_obstypelist.Count];
                    lli_out = new double[header.sbas_obstypelist.Count];
                    strength_out = new double[header.sbas_obstypelist.Count];
                    if ((k = header.sbas_obstypelist.IndexOf("C1C")) >= 0) {
                        obs_out[k] = data.Sbas.SbasObsevN[j].C1;
                        lli_out[k] = data.Sbas.SbasObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.sbas_obstypelist.IndexOf("L1C")) >= 0) {
                        obs_out[k] = data.Sbas.SbasObsevN[j].L1;
                        lli_out[k] = data.Sbas.SbasObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.sbas_obstypelist.IndexOf("S1C")) >= 0) {
                        obs_out[k] = data.Sbas.SbasObsevN[j].S1;
                        lli_out[k] = data.Sbas.SbasObsevN[j].LLI1;
                        strength_out[k] = 0;
                    }
                    if ((k = header.sbas_obstypelist.IndexOf("D1C")) >= 0) {
                        obs_out[k] = data.Sbas.SbasObsevN[j].D1;
                        lli_out[k] = data.Sbas.SbasObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.sbas_obstypelist.IndexOf("L5X")) >= 0) {
                        obs_out[k] = data.Sbas.SbasObsevN[j].L5;
                        lli_out[k] = data.Sbas.SbasObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.sbas_obstypelist.IndexOf("C5X")) >= 0) {
                        obs_out[k] = data.Sbas.SbasObsevN[j].P5;
                        lli_out[k] = data.Sbas.SbasObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.sbas_obstypelist.IndexOf("S5X")) >= 0) {
                        obs_out[k] = data.Sbas.SbasObsevN[j].S5;
                        lli_out[k] = data.Sbas.SbasObsevN[j].LLI5;
                        strength_out[k] = 0;
                    }
                    if ((k = header.sbas_obstypelist.IndexOf("D5X")) >= 0) {
                        obs_out[k] = data.Sbas.SbasObsevN[j].D5;
                        lli_out[k] = data.Sbas.SbasObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Sbas.SbasObsevN[j].S5 / 6), 1), 9);
                    }
                    bool flg = false;
                    for (k = 0; k < header.sbas_obstypelist.Count; k++) {
                        if (obs_out[k] > 0) {
                            flg = true;
                            break;
                        }
                    }
                    if (flg) {
                        // The PRN is printed with 19 added: a stored 1 prints as S20. Stored
                        // values of 81 or more would give three digits.
                        strbuff = String.Format("S{0,2:00}", data.Sbas.SbasObsevN[j].Prn + 19);
                        for (k = 0; k < header.sbas_obstypelist.Count; k++) {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obs_out[k] != 0 && header.sbas_obstypelist[k].IndexOf("L") >= 0) { lliText = String.Format("{0:D}", (int)(lli_out[k])); }
                            if (obs_out[k] != 0 && (int)(strength_out[k]) != 0) { strengthText = String.Format("{0:D}", (int)(strength_out[k])); }
                            strbuff += String.Format("{0,14:F3}", obs_out[k]) + lliText + strengthText;
                        }
                        sw.WriteLine(strbuff);
                    }
                }
            }
            // QZSS has the same shape, with 1C, 1P, 2X, 5X and 6X groups.
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0) {
                for (j = 0; j < data.Qzs.qzsobsnum; j++) {
                    // exsats is looked up with system index 5.
                    if (header.exsats[RinexHeader.satno(data.Qzs.QzsObsevN[j].Prn,5)] == 1) continue;
                    obs_out = new double[header.qzss_obstypelist.Count];
                    lli_out = new double[header.qzss_obstypelist.Count];
                    strength_out = new double[header.qzss_obstypelist.Count];
                    if ((k = header.qzss_obstypelist.IndexOf("C1C")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].C1;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("L1C")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].L1;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("S1C")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].S1;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI1;
                        strength_out[k] = 0;
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("D1C")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].D1;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI1;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S1 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("C1P")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].P1;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI1P;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S1P / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("L1P")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].L1P;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI1P;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S1P / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("S1P")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].S1P;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI1P;
                        strength_out[k] = 0;
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("D1P")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].D1P;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI1P;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S1P / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("L2X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].L2;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("C2X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].P2;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("S2X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].S2;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI2;
                        strength_out[k] = 0;
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("D2X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].D2;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI2;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S2 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("L5X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].L5;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("C5X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].P5;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("D5X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].D5;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI5;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S5 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("S5X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].S5;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI5;
                        strength_out[k] = 0;
                    }
                    // The 6X group reads the sixth-band fields, which QZSS alone has here.
                    if ((k = header.qzss_obstypelist.IndexOf("L6X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].L6;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI6;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S6 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("C6X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].P6;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI6;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S6 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("D6X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].D6;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI6;
                        strength_out[k] = Math.Min(Math.Max((int)(data.Qzs.QzsObsevN[j].S6 / 6), 1), 9);
                    }
                    if ((k = header.qzss_obstypelist.IndexOf("S6X")) >= 0) {
                        obs_out[k] = data.Qzs.QzsObsevN[j].S6;
                        lli_out[k] = data.Qzs.QzsObsevN[j].LLI6;
                        strength_out[k] = 0;
                    }

                    bool flg = false;
                    for (k = 0; k < header.qzss_obstypelist.Count; k++) {
                        if (obs_out[k] > 0) {
                            flg = true;
                            break;
                        }
                    }
                    if (flg) {
                        // Prefix J with a two-digit PRN.
                        strbuff = String.Format("J{0,2:00}", data.Qzs.QzsObsevN[j].Prn);
                        for (k = 0; k < header.qzss_obstypelist.Count; k++) {
                            string lliText = " ";
                            string strengthText = " ";
                            if (obs_out[k] != 0 && header.qzss_obstypelist[k].IndexOf("L") >= 0) { lliText = String.Format("{0:D}", (int)(lli_out[k])); }
                            if (obs_out[k] != 0 && (int)(strength_out[k]) != 0) { strengthText = String.Format("{0:D}", (int)(strength_out[k])); }
                            strbuff += String.Format("{0,14:F3}", obs_out[k]) + lliText + strengthText;
                        }
                        sw.WriteLine(strbuff);
                    }
                }
            }
        }

        #region NFile
        /// <summary>
        /// Writes the navigation header. sys 1 to 6 selects GPS, GLONASS, BDS, Galileo, SBAS or
        /// QZSS; 0 or any other value keeps Mixed. Ionosphere and UTC records are written for every
        /// sys except 3, each only when its values are nonzero. The leap-second record is written
        /// when either header holds a nonzero value.
        /// </summary>
        public static void WriteNfileHeadEx(StreamWriter f, NFileHeader NFHeader, RinexHeader oheader,int sys) {
            string strsys = "M: Mixed";
            if (null == f) return;
            if(sys == 1) {
                strsys = "G: GPS";
            }else if(sys == 2) {
                strsys = "R: GLONASS";
            }else if(sys == 3) {
                strsys = "C: BDS";
            }else if(sys == 4) {
                strsys = "E: GALILEO";
            }else if(sys == 5) {
                strsys = "S: SBAS";
            }else if(sys == 6) {
                strsys = "J: QZSS";
            }
            // The version is right-aligned in 4 columns after 5 blanks, so "3.05" fills columns
            // 6-9. The literal supplies 11 blanks and the 20-column type, so the system text
            // starts at column 41.
            f.Write("     " + oheader.rinexVersion.PadLeft(4) + "           N: GNSS NAV DATA    ");
            f.Write(strsys.PadRight(20)); f.Write("RINEX VERSION / TYPE\r\n");
            f.Write(oheader.nameOfPGM.PadRight(20));
            f.Write(oheader.nameOfAgency.PadRight(20));
            // The run date here is UTC, unlike the local time in the observation header.
            f.Write((DateTime.UtcNow.ToString("yyyyMMdd HHmmss") + " UTC ").PadRight(20));
            f.Write("PGM / RUN BY / DATE".PadRight(20));
            f.Write("\r\n");
            if(sys != 3) {
                // The alpha record is written only when A0 is nonzero, even if A1-A3 are not.
                if(NFHeader.A0 != 0) {
                    string s = "GPSA " + NFHeader.A0.ToString("e4").PadLeft(13) + NFHeader.A1.ToString("e4").PadLeft(13) +
                    NFHeader.A2.ToString("e4").PadLeft(13) + NFHeader.A3.ToString("e4").PadLeft(13) + " ".PadLeft(7);
                    // .NET's "e4" writes a three-digit exponent, such as 1.1176e-008. Replacing
                    // "e-0" with "D-" gives 1.1176D-08. An exponent of 100 or more keeps its
                    // lowercase e.
                    s = s.Replace("e+0", "D+");
                    s = s.Replace("e-0", "D-");
                    f.Write(s + "IONOSPHERIC CORR    \r\n");
                }
                // The beta record follows the same rule, keyed on B0.
                if(NFHeader.B0 != 0) {
                    string s = "GPSB " + NFHeader.B0.ToString("e4").PadLeft(13) + NFHeader.B1.ToString("e4").PadLeft(13) + NFHeader.B2.ToString("e4").PadLeft(13) + NFHeader.B3.ToString("e4").PadLeft(13) + " ".PadLeft(7);
                    s = s.Replace("e+0", "D+");
                    s = s.Replace("e-0", "D-");
                    f.Write(s + "IONOSPHERIC CORR    \r\n");
                }
                // The UTC record is written when any of A0, A1, T or W is nonzero. T and W are
                // printed as plain numbers without exponent.
                if(NFHeader.UTC_A0 != 0 || NFHeader.UTC_A1 != 0 || (NFHeader.UTC_T != 0) || NFHeader.UTC_W != 0) {
                    string s = "GPUT " + NFHeader.UTC_A0.ToString("e10").PadLeft(18) +
                                        NFHeader.UTC_A1.ToString("e9").PadLeft(17) + NFHeader.UTC_T.ToString().PadLeft(7) + NFHeader.UTC_W.ToString().PadLeft(5) + " ".PadLeft(10);
                    s = s.Replace("e+0", "D+");
                    s = s.Replace("e-0", "D-");
                    f.Write(s + "DELTA-UTC: A0,A1,T,W\r\n");
                }
            }
            // -1 stands for "no value". NFHeader's leap seconds take priority, then oheader's.
            // When both are 0, the value stays -1 and the record is omitted.
            double LeapSeconds = -1;
            if(NFHeader.LeapSeconds != 0) {
                LeapSeconds = NFHeader.LeapSeconds;
            }else if(oheader.leapSeconds != 0) {
                LeapSeconds = oheader.leapSeconds ;
            }
            // For sys 3, the value is lowered by 14 when it is at least 14, so 18 becomes 4. A
            // smaller value is written unchanged.
            if (sys == 3 && LeapSeconds >= 14) LeapSeconds -= 14;
            if(LeapSeconds >= 0) {
               
                f.Write(LeapSeconds.ToString().PadLeft(6));
                f.Write("".PadLeft(54));
                f.Write("LEAP SECONDS        \r\n");
            }
            f.Write("".PadLeft(60));
            f.Write("END OF HEADER       \r\n");
        }
        /// <summary>
        /// Mixed-system header: passes sys 0.
        /// </summary>
        public static void WriteNfileHead(StreamWriter f, NFileHeader NFHeader, RinexHeader oheader) {
            WriteNfileHeadEx(f, NFHeader, oheader, 0);
        }
        /// <summary>
        /// 写目标格式文件中一条GPS星历文件数据
        /// </summary>
        public static void WriteOneNavData(NavData one, StreamWriter fs) {
            // Eight lines per ephemeris. The first holds the PRN, the clock epoch built from week
            // lWeek and seconds lToc, and three clock terms. The other seven hold four 20-column
            // fields each after 4 blanks. The clock epoch shows whole seconds only.
            if (null == fs) return;
            DateTime tt =new GPStime((int)one.lWeek,one.lToc).datetime ;
            int iYear = tt.Year;
            // "e12" gives 19 characters for a positive value, such as 1.234567890123e-005, which
            // is padded to 20. The replacement below shortens it to 1.234567890123D-05. A negative
            // value goes from 20 to 19 characters the same way, so each field ends up 19 wide.
            string snBuf = String.Format("G{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}", one.ulPRN, iYear, tt.Month, tt.Day, tt.Hour, tt.Minute, tt.Second, one.dAf0, one.dAf1, one.dAf2);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            // The fields are in a fixed order that readers rely on; moving one changes its
            // meaning.
            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", (one.iIODE), one.dCrs, one.dDlta_N, one.dM0);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            // Integer-valued fields go through the same exponent format, so 2 prints as
            // 2.000000000000D+00.
            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, (one.iL2), (one.ulRefWeek), (one.iL2p));
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, (one.iSatHealth), one.dTGD, one.dIODC);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            // The last line holds two values and two empty 19-column fields, 38 blanks in all.
            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}", one.tom, one.Fit_Interval,"","");
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);
        }
        /// <summary>
        /// 写目标格式文件中一条GLONASS星历文件数据
        /// </summary>
        public static void WriteOneGLONav(GLONav one, StreamWriter fs) {
            // Builds five lines as one string with embedded line breaks and writes it once. The
            // fields come from GetEString: 19 columns, E notation with an uppercase E, and no D
            // replacement.
            if (null == fs) return;

            string snBuf;
            // The reference time is used directly as the record epoch, with whole seconds.
            DateTime tt = one.referenceTime.datetime ;

            snBuf = string.Format("R{0,2:00}", one.prn)  + tt.ToString(" yyyy MM dd HH mm ss") 
                + GetEString(one.TauN) + GetEString(one.GammaN)  + GetEString(one.Tk) + "\r\n    "
                + GetEString(one.x) + GetEString(one.u) + GetEString(one.xls)  + GetEString(one.status) +  "\r\n    "
                + GetEString(one.y) + GetEString(one.v) + GetEString(one.yls) + GetEString(one.channel)  + "\r\n    "
                + GetEString(one.z) + GetEString(one.w) + GetEString(one.zls) + GetEString(one.rundays) +  "\r\n    "
                + GetEString(one.StatusFlag) + GetEString(one.Tgd) + GetEString(one.URAI) + GetEString(one.HealthFlag) + "\r\n";       
            fs.Write(snBuf);
        }
        private static string GetEString(double va) {
            // The custom format keeps a two-digit exponent. For example, -0.5 gives
            // -5.000000000000E-01, exactly 19 characters; positive values gain one leading blank.
            return String.Format("{0:0.000000000000E+00}", va).PadLeft(19);
        }
        public static void WriteOneQzsNav(NavData one, StreamWriter fs) {
            if (null == fs) return;
            // Same eight-line layout as WriteOneNavData with a J prefix. The PRN passes through
            // Constant.GetSatPrn_I before printing.
            DateTime tt = new GPStime((int)one.lWeek, one.lToc).datetime;
            int iYear = tt.Year;
            string snBuf = String.Format("J{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}", 
                Constant.GetSatPrn_I((int)one.ulPRN), iYear, tt.Month, tt.Day, tt.Hour, tt.Minute, tt.Second, one.dAf0, one.dAf1, one.dAf2);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", (one.iIODE), one.dCrs, one.dDlta_N, one.dM0);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, (one.iL2), (one.ulRefWeek), (one.iL2p));
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, (one.iSatHealth), one.dTGD, one.dIODC);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}", one.tom, one.Fit_Interval, "", "");
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);
        }
        /// <summary>
        /// 写目标格式文件中一条BDS星历文件数据
        /// </summary>
        public static void WriteOneCMPNavData(CMPNav one, StreamWriter fs) {
            if (null == fs) return;
            // The BDS record has the same first five lines as GPS; the last three carry
            // BDS-specific terms.
            DateTime tt = new GPStime((int)one.lWeek, one.lToc).datetime;
            int iYear = tt.Year;
            string snBuf = String.Format("C{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}", one.ulPRN, iYear, tt.Month, tt.Day, tt.Hour, tt.Minute, tt.Second, one.dAf0, one.dAf1, one.dAf2);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", (one.iIODE), one.dCrs, one.dDlta_N, one.dM0);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            // The reference week is lowered by 1356 when it is at least 1356, so 2250 prints as
            // 894. Smaller values print unchanged.
            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, (one.SigType), (one.ulRefWeek >= 1356 ? one.ulRefWeek-1356 : one.ulRefWeek), (one.deltnDot));
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            // The seventh line carries both group delays.
            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, (one.iSatHealth), one.dTGD, one.dTGD2);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            // The eighth line fills all four fields, so no blank columns follow.
            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.tom, one.dIODC, one.ISC1, one.Adot);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);
        }
        /// <summary>
        /// 写目标格式文件中一条GAL星历文件数据
        /// </summary>
        public static void WriteOneGALNavData(GALNav one, StreamWriter fs) {
            if (null == fs) return;
            // Galileo record: dTGD must hold at least two entries.
            DateTime tt = new GPStime((int)one.lWeek, one.lToc).datetime;
            int iYear = tt.Year;
            string snBuf = String.Format("E{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}", one.ulPRN, iYear, tt.Month, tt.Day, tt.Hour, tt.Minute, tt.Second, one.dAf0, one.dAf1, one.dAf2);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", (one.iIODE), one.dCrs, one.dDlta_N, one.dM0);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            // The sixth line has dataSource in the second field and a fixed 0 in the fourth.
            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, (one.dataSource), (one.ulRefWeek), 0);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, (one.iSatHealth), one.dTGD[0], one.dTGD[1]);
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);

            // The last line holds tom, a fixed 0, then 38 blanks.
            snBuf = String.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}", one.tom, 0, "", "");
            snBuf = snBuf.Replace("e+0", "D+");
            snBuf = snBuf.Replace("e-0", "D-");
            fs.WriteLine(snBuf);
        }
        #endregion
        
        #endregion

    }
}
