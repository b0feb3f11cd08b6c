/*
 * Writes GNSS data as RINEX 3 text. SaveRinexOfile3x writes the observation header through
 * WriteHeader, then writes each epoch through WriteOneEpochData, grouping the epochs around the
 * static intervals of a kinematic list and putting event records between the groups.
 * WriteKinematic is a per-epoch alternative driven by the shared static fields ikinematic, stopflg
 * and goflg, which RestartKinematic resets. Before writing an epoch, WriteOneEpochData asks
 * judgeObsValue which satellites will get a record, so the satellite count on the epoch line
 * matches the lines below it; the two methods therefore have to map observation codes to receiver
 * fields in exactly the same way. The navigation writers emit a RINEX 3.02 header and one
 * ephemeris block per satellite for GPS, QZSS, BeiDou, Galileo and GLONASS. The static brivelio
 * flag changes which antenna fields the observation header uses, and ConvertStepMsg reports
 * progress while an observation file is saved.
 */
using GNSSBase.BaseCls;
using System;
using System.Collections.Generic;
using System.IO;

namespace RinexProcess
{
    /// <summary>
    /// Every member is static, so the kinematic state fields, the brivelio flag and the progress
    /// event are shared by every caller in the process. Settings made by one caller are seen by the
    /// next. Throughout the class, system index 0 to 5 means GPS, GLONASS, BeiDou, Galileo, SBAS
    /// and QZSS. The same indices are used for RUsedSys_Act, for the sys field of header.ofobs, for
    /// judgeObsValue and for the second argument of RinexHeader.satno.
    /// </summary>
    public class Rinex3Builder
    {
        /// <summary>
        /// Writes a whole observation file: the header first, then the epochs of data grouped by
        /// the intervals in listinfo. Each entry of listinfo is a static occupation from starttime
        /// to endtime. Epochs inside an entry are preceded by a new-site event record and followed
        /// by a start-moving event record. The epochs after an entry, up to the next entry's start,
        /// are written as plain epochs. data is scanned in full once for each range, so output
        /// follows the order of listinfo and, inside a range, the order of data. With an empty
        /// listinfo only the header is written, with no epochs at all.
        /// </summary>
        public static void SaveRinexOfile3x(StreamWriter sw, EpochObserv[] data, RinexHeader header, List<OneKinematic> listinfo)
        {
            // A null writer makes the whole call a no-op. In that case no header is written and no
            // progress event is raised.
            if (sw == null)
            {
                return;
            }
            // Index of the interval being written. It also serves as the progress counter passed
            // to the event.
            int epKth;
            GPStime tp1; //epoch time tag
            //the header of rinex part
            WriteHeader(sw, header);
            //the epoch record data of rinex
            for (epKth = 0; epKth < listinfo.Count; epKth++)
            {
                // Progress is reported before each interval as (index, total). Handlers are
                // invoked synchronously with a null sender, so a slow handler delays the writing.
                // No event is raised when nobody has subscribed.
                if (ConvertStepMsg != null)
                {
                    ConStepEventArgs es = new ConStepEventArgs(epKth, listinfo.Count, "");
                    ConvertStepMsg(null, es);
                }
                // ohk is the current interval. ohk2 is the next interval and bounds the plain
                // epochs that follow ohk; it stays null on the last interval, and the tail then
                // runs to the end of data.
                OneKinematic ohk = listinfo[epKth];
                OneKinematic ohk2 = null;
                if (epKth < listinfo.Count - 1)
                {
                    ohk2 = listinfo[epKth + 1];
                }
                // Collects the epochs of one range before they are written. It is replaced with a
                // new list before each range, so epochs are never carried into the next range.
                List<EpochObserv> lstEpochObsevEx = new List<EpochObserv>();
                //first-time with position
                if (epKth == 0)
                {
                    // Only on the first interval, epochs strictly earlier than its start are
                    // written, with no event record before them. Data recorded before the first
                    // occupation therefore appears as ordinary epochs straight after the header.
                    // If the first interval is empty, these epochs are still written.
                    for (int dn = 0; dn < data.Length; dn++)
                    {
                        // The comparison is on DateTime and strict. An epoch stamped exactly at
                        // the first start is left out here and is picked up by the interval range
                        // below instead.
                        if (data[dn].EpochTime.datetime < ohk.starttime.datetime)
                        {
                            lstEpochObsevEx.Add(data[dn]);
                        }
                    }
                    for (int i = 0; i < lstEpochObsevEx.Count; i++)
                    {
                        WriteOneEpochData(lstEpochObsevEx[i], sw, header);
                    }
                }
                // A fresh list keeps the pre-interval epochs gathered above out of this range.
                // Without it they would be written a second time after the event record.
                lstEpochObsevEx = new List<EpochObserv>();
                for (int i = 0; i < data.Length; i++)
                {
                    // The range is half-open: the start is inclusive through GPStime's >=
                    // operator, and the end is exclusive through DateTime. An epoch stamped
                    // exactly at endtime is therefore written after the start-moving event as part
                    // of the plain tail, not inside the occupation.
                    if (data[i].EpochTime >= ohk.starttime && data[i].EpochTime.datetime < ohk.endtime.datetime)
                    {
                        lstEpochObsevEx.Add(data[i]);
                    }
                }
                // Event records are written only when the interval holds at least one epoch. An
                // interval with no data leaves no trace in the file, but the epochs after it are
                // still written by the tail step below.
                if (lstEpochObsevEx.Count != 0)
                {
                // The new-site event epoch carries the interval's own start time, not the time of
                // the first epoch found in it. The two can differ when the data rate does not line
                // up with starttime.
                tp1 = ohk.starttime;
                //write first kinematic epoch 1
                string sEpochTag = null;
                // Receives the fractional seconds returned by ConvertToDatetime. They are added to
                // DateTime.Second to form the seconds field of each event line.
                double fsSec0;
                // Example: if Second is 5 and fsSec0 is 0.25, the seconds field is "5.2500000",
                // right-aligned in 11 columns as "  5.2500000".
                DateTime dttrue = tp1.ConvertToDatetime(out fsSec0);
                // The layout matches the epoch lines of WriteOneEpochData: ">" then year in 4
                // columns, two-digit month, day, hour and minute separated by spaces, then seconds
                // in 11 columns with 7 decimals. Event lines and data lines therefore line up for
                // a reader.
                sEpochTag = $"> {dttrue.Year,4} {dttrue.Month,2:00} {dttrue.Day,2:00} {dttrue.Hour,2:00} {dttrue.Minute,2:00}{dttrue.Second + fsSec0,11:F7}";
                // Appends epoch flag 3 and a record count of 4. The four records that follow are
                // the marker name, approximate position, antenna delta and the comment line.
                // Adding or removing one of those lines requires changing the 4, or a reader will
                // treat the wrong number of lines as header records.
                sw.WriteLine(sEpochTag + "  3  4");
                // The marker name is left-aligned in 60 columns so the label starts at column 61.
                // PadRight never shortens, so a name longer than 60 characters pushes the label to
                // the right.
                sw.Write(ohk.markername.PadRight(60));
                sw.Write("MARKER NAME\r\n");
                // Each coordinate is written with four decimals, right-aligned in 14 columns.
                // Three fields plus 18 blanks give the 60 data columns: 3×14+18 = 60.
                sw.Write(ohk.X.ToString("#0.0000").PadLeft(14));
                sw.Write(ohk.Y.ToString("#0.0000").PadLeft(14));
                sw.Write(ohk.Z.ToString("#0.0000").PadLeft(14));
                sw.Write(("".PadLeft(18)));
                sw.Write("APPROX POSITION XYZ \r\n");
                // The height, east and north offsets come from the interval entry, not the file
                // header, so each occupation can carry its own antenna setup. They are written in
                // H, E, N order to match the label.
                sw.Write(ohk.deltaH.ToString("#0.0000").PadLeft(14));
                sw.Write(ohk.deltaE.ToString("#0.0000").PadLeft(14));
                sw.Write(ohk.deltaN.ToString("#0.0000").PadLeft(14));
                sw.Write(("".PadLeft(18)));
                sw.Write("ANTENNA: DELTA H/E/N\r\n");
                // This comment line is the fourth of the records announced by the count of 4
                // above.
                sw.WriteLine("          --> THIS IS THE START OF A NEW SITE <--           COMMENT");
                // The epochs of the occupation are written in full. Each gets its own epoch line
                // with flag 0 from WriteOneEpochData, and an epoch whose satellites are all
                // filtered out is dropped.
                for (int i = 0; i < lstEpochObsevEx.Count; i++)
                {
                    WriteOneEpochData(lstEpochObsevEx[i], sw, header);
                }
                //static position of last epoch
                dttrue = ohk.endtime.ConvertToDatetime(out fsSec0);
                // The start-moving event is stamped with the interval's endtime, formatted exactly
                // like the new-site event line above.
                sEpochTag = $"> {dttrue.Year,4} {dttrue.Month,2:00} {dttrue.Day,2:00} {dttrue.Hour,2:00} {dttrue.Minute,2:00}{dttrue.Second + fsSec0,11:F7}";
                // Flag 2 with a count of 1 marks the antenna starting to move. The single record
                // announced is the comment line written next.
                sw.WriteLine(sEpochTag + "  2  1");
                sw.WriteLine("            *** FROM NOW ON KINEMATIC DATA! ***             COMMENT");
                }
                // The tail range is gathered into a new list so the occupation epochs just written
                // are not repeated.
                lstEpochObsevEx = new List<EpochObserv>();
                // While a next interval exists, the tail runs from this interval's end (inclusive)
                // to the next interval's start (exclusive). The next iteration begins at that same
                // start, so with intervals in time order and not overlapping, each epoch after the
                // first start falls into exactly one range.
                if (ohk2 != null)
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        if (data[i].EpochTime.datetime >= ohk.endtime.datetime && data[i].EpochTime.datetime < ohk2.starttime.datetime)
                        {
                            lstEpochObsevEx.Add(data[i]);
                        }
                    }
                }
                else
                {
                    // On the last interval every epoch from its end onward is written, which
                    // closes the file with the remaining kinematic data.
                    for (int i = 0; i < data.Length; i++)
                    {
                        if (data[i].EpochTime.datetime >= ohk.endtime.datetime)
                        {
                            lstEpochObsevEx.Add(data[i]);
                        }
                    }
                }
                // Tail epochs get no event record of their own; the start-moving event above
                // already covers them.
                for (int i = 0; i < lstEpochObsevEx.Count; i++)
                {
                    WriteOneEpochData(lstEpochObsevEx[i], sw, header);
                }
            }
            // A final event with index equal to total marks completion. It is raised even when
            // listinfo is empty, so a progress display can always reach its end.
            if (ConvertStepMsg != null)
            {
                ConStepEventArgs es = new ConStepEventArgs(listinfo.Count, listinfo.Count, "");
                ConvertStepMsg(null, es);
            }
        }

        /// <summary>
        /// Writes the observation header as lines of 60 data columns followed by a 20-column label,
        /// ending with END OF HEADER. It also changes header: defaultSatelliteSystem is set from
        /// the active systems, and the BeiDou code list is rewritten. Code that reads header after
        /// this call, including WriteOneEpochData and judgeObsValue, sees the changed values, so
        /// the header must be written before any epoch.
        /// </summary>
        public static void WriteHeader(StreamWriter sw, RinexHeader header)
        {
            // A null writer returns before header is touched, so in that case
            // defaultSatelliteSystem and the BeiDou codes stay as they were.
            if (sw == null)
            {
                return;
            }
            // The version is right-aligned in 9 columns, followed by 11 blanks and the file type
            // in 20 columns. The satellite system field therefore starts at column 41.
            sw.Write(header.rinexVersion.PadLeft(9));
            sw.Write("".PadLeft(11));
            sw.Write(header.rinexFileType.PadRight(20));
            int cnt = 0;
            // Counts the active systems. RUsedSys_Act must have at least six entries, because
            // indices 0 to 5 are read throughout this method and in WriteOneEpochData.
            for (int n = 0; n < header.RUsedSys_Act.Length; n++)
            {
                if (header.RUsedSys_Act[n] == 1)
                {
                    cnt++;
                }
            }
            // More than one active system gives the mixed value. With exactly one, the branch for
            // that index sets its name. With none, whatever defaultSatelliteSystem already held is
            // written unchanged.
            if (cnt > 1)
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
            // Padding the system name to 20 columns brings the data to 60 columns, so the label
            // starts at column 61.
            sw.Write(header.defaultSatelliteSystem.PadRight(20));

            sw.Write("RINEX VERSION / TYPE\r\n");
            // A fixed explanatory comment line, padded to 60 columns, with the COMMENT label after
            // it.
            sw.Write("BLANK OR G = GPS,  R = GLONASS,  E = GALILEO,  M = MIXED".PadRight(60));
            sw.Write("COMMENT             \r\n");
            // The program and agency names take 20 columns each, and the run date fills the third
            // 20-column field.
            sw.Write(header.nameOfPGM.PadRight(20));
            sw.Write(header.nameOfAgency.PadRight(20));
            // The run date is the local clock at the moment of writing, as "dd-MM-yy HH:mm". Two
            // runs on the same data therefore produce headers that differ in this field.
            string dted = DateTime.Now.ToString("dd-MM-yy HH:mm");
            sw.Write(dted.PadRight(20));
            sw.Write("PGM / RUN BY / DATE \r\n");
            // Width is measured in bytes of the default encoding rather than in characters, so the
            // label stays at byte 61. Example: an ASCII name padded to 60 characters is 60 bytes,
            // so numsize is 60. A name with five characters that take two bytes each gives 65
            // bytes, so numsize is 55. That string is then 55 characters but 60 bytes.
            int numsize = 120 - System.Text.Encoding.Default.GetByteCount(header.markerName.PadRight(60));
            // A non-positive width falls back to 60 characters. PadRight never truncates, so an
            // overlong name still overruns the field.
            sw.Write(header.markerName.PadRight(numsize <= 0 ? 60 : numsize));
            sw.Write("MARKER NAME         \r\n");
            // The marker number gets the same byte-based padding after it is converted to a
            // string.
            numsize = 120 - System.Text.Encoding.Default.GetByteCount(header.markerNumber.ToString().PadRight(60));
            sw.Write(header.markerNumber.ToString().PadRight(numsize <= 0 ? 60 : numsize));
            sw.Write("MARKER NUMBER       \r\n");
            // Observer and agency take 20 columns each, and 20 blanks complete the 60 data
            // columns.
            sw.Write(header.observer.PadRight(20));
            sw.Write(header.agency.PadRight(20));
            sw.Write("".PadLeft(20));
            sw.Write("OBSERVER / AGENCY   \r\n");
            // Receiver number, type and version fill three 20-column fields.
            sw.Write(header.receiverNumber.PadRight(20));
            sw.Write(header.receiverType.PadRight(20));
            sw.Write(header.receiverVersion.PadRight(20));
            sw.Write("REC # / TYPE / VERS \r\n");
            sw.Write(header.antennaNumber.PadRight(20));
            // With brivelio set, the RINEX-style antenna type is written instead of antennaType.
            // The same flag also picks the height written in the antenna delta line below.
            if (brivelio)
            {
                sw.Write(header.rinexantennaType.PadRight(20));
            }
            else
            {
                sw.Write(header.antennaType.PadRight(20));
            }
            sw.Write("".PadRight(20));
            sw.Write("ANT # / TYPE        \r\n");
            // The header's approximate position uses the same 14-column, four-decimal layout as
            // the position lines in the event records.
            sw.Write(header.approxPosX.ToString("#0.0000").PadLeft(14));
            sw.Write(header.approxPosY.ToString("#0.0000").PadLeft(14));
            sw.Write(header.approxPosZ.ToString("#0.0000").PadLeft(14));
            sw.Write(("".PadLeft(18)));
            sw.Write("APPROX POSITION XYZ \r\n");
            // With brivelio set, the height is deltaH_ when reduceToPhase is on and verticalH
            // otherwise. Without brivelio it is deltaH_ plus antoffset. Example: deltaH_ 1.5 and
            // antoffset 0.0625 give 1.5625, written as "        1.5625".
            if (brivelio)
            {
                if (header.reduceToPhase)
                {
                    sw.Write(header.deltaH_.ToString("#0.0000").PadLeft(14));
                }
                else
                {
                    sw.Write((header.verticalH).ToString("#0.0000").PadLeft(14));
                }
            }
            else
            {
                sw.Write((header.deltaH_ + header.antoffset).ToString("#0.0000").PadLeft(14));
            }
            // The east and north offsets come from header in all cases; only the height depends on
            // brivelio.
            sw.Write(header.deltaE.ToString("#0.0000").PadLeft(14));
            sw.Write(header.deltaN.ToString("#0.0000").PadLeft(14));
            sw.Write(("".PadLeft(18)));
            sw.Write("ANTENNA: DELTA H/E/N\r\n");
            // cnts, linecnts and i are reused by every system's block of code-type lines and by
            // the PRN lines further down.
            int cnts;
            int linecnts;
            int i;
            // Observation code lines are written only for active systems, in the order G, R, C, E,
            // S, J. Each line holds up to 13 codes of 4 columns. A system with an empty code list
            // writes no line at all, because linecnts is then 0.
            if (header.RUsedSys_Act[0] == 1)
            {
                cnts = header.gps_obstypelist.Count;
                // This is the number of lines needed, rounding up. Example: 16 codes give 16/13 =
                // 1 with remainder 3, so 2 lines; 13 codes give exactly 1 line.
                linecnts = cnts % 13 == 0 ? cnts / 13 : cnts / 13 + 1;
                for (int j = 0; j < linecnts; j++)
                {
                    if (j == 0)
                    {
                        // The first line starts with the system letter padded to 3 columns and the
                        // code count right-aligned in 3 columns, 6 columns in all.
                        sw.Write("G".PadRight(3));
                        sw.Write(cnts.ToString().PadLeft(3));
                    }
                    else
                    {
                        // Continuation lines replace the letter and count with 6 blanks, so their
                        // codes line up with the first line.
                        sw.Write("".PadLeft(6));
                    }
                    // i is the position in the code list of this line's first code: 0, 13, 26 and
                    // so on.
                    i = j * 13;
                    for (; i < Math.Min(cnts, (j + 1) * 13); i++)
                    {
                        sw.Write(header.gps_obstypelist[i].PadLeft(4));
                    }
                    // Only the last line can be short, so only it is padded: 52 minus 4 per code
                    // written. Example: with 16 codes the second line holds 3, so it gets 52-12 =
                    // 40 blanks. A full last line gets 0.
                    if (j == linecnts - 1)
                    {
                        sw.Write("".PadLeft((52 - (cnts - 13 * j) * 4)));
                    }
                    // The label starts with two spaces, so 6 + 52 + 2 = 60 columns come before its
                    // text.
                    sw.Write("  SYS / # / OBS TYPES \r\n");
                }
            }
            // GLONASS codes use the same 13-per-line layout with letter R.
            if (header.RUsedSys_Act[1] == 1)
            {
                cnts = header.glo_obstypelist.Count;
                linecnts = cnts % 13 == 0 ? cnts / 13 : cnts / 13 + 1;
                for (int j = 0; j < linecnts; j++)
                {
                    if (j == 0)
                    {
                        sw.Write("R".PadRight(3));
                        sw.Write(cnts.ToString().PadLeft(3));
                    }
                    else
                    {
                        sw.Write("".PadLeft(6));
                    }
                    i = j * 13;
                    for (; i < Math.Min(cnts, (j + 1) * 13); i++)
                    {
                        sw.Write(header.glo_obstypelist[i].PadLeft(4));
                    }
                    if (j == linecnts - 1)
                    {
                        sw.Write("".PadLeft((52 - (cnts - 13 * j) * 4)));
                    }
                    sw.Write("  SYS / # / OBS TYPES \r\n");
                }
            }
            // Every '2' in each BeiDou code becomes '1', for example C2I becomes C1I. This runs
            // even when BeiDou is inactive, and it changes the list stored in header.
            // WriteOneEpochData and judgeObsValue later look up "C1I" and the like, so a list that
            // held "C2I" before this call now matches. A second call changes nothing more, since
            // no '2' remains.
            if (header.cmp_obstypelist.Count > 0)
            {
                for (i = 0; i < header.cmp_obstypelist.Count; i++)
                {
                    header.cmp_obstypelist[i] = header.cmp_obstypelist[i].Replace('2', '1');
                }
            }
            // BeiDou codes are written with letter C, after the rewrite above.
            if (header.RUsedSys_Act[2] == 1)
            {
                cnts = header.cmp_obstypelist.Count;
                linecnts = cnts % 13 == 0 ? cnts / 13 : cnts / 13 + 1;
                for (int j = 0; j < linecnts; j++)
                {
                    if (j == 0)
                    {
                        sw.Write("C".PadRight(3));
                        sw.Write(cnts.ToString().PadLeft(3));
                    }
                    else
                    {
                        sw.Write("".PadLeft(6));
                    }
                    i = j * 13;
                    for (; i < Math.Min(cnts, (j + 1) * 13); i++)
                    {
                        sw.Write(header.cmp_obstypelist[i].PadLeft(4));
                    }
                    if (j == linecnts - 1)
                    {
                        sw.Write("".PadLeft((52 - (cnts - 13 * j) * 4)));
                    }
                    sw.Write("  SYS / # / OBS TYPES \r\n");
                }
            }
            // Galileo codes use letter E and the same layout.
            if (header.RUsedSys_Act[3] == 1)
            {
                cnts = header.gal_obstypelist.Count;
                linecnts = cnts % 13 == 0 ? cnts / 13 : cnts / 13 + 1;
                for (int j = 0; j < linecnts; j++)
                {
                    if (j == 0)
                    {
                        sw.Write("E".PadRight(3));
                        sw.Write(cnts.ToString().PadLeft(3));
                    }
                    else
                    {
                        sw.Write("".PadLeft(6));
                    }
                    i = j * 13;
                    for (; i < Math.Min(cnts, (j + 1) * 13); i++)
                    {
                        sw.Write(header.gal_obstypelist[i].PadLeft(4));
                    }
                    if (j == linecnts - 1)
                    {
                        sw.Write("".PadLeft((52 - (cnts - 13 * j) * 4)));
                    }
                    sw.Write("  SYS / # / OBS TYPES \r\n");
                }
            }
            // SBAS codes use letter S and the same layout.
            if (header.RUsedSys_Act[4] == 1)
            {
                cnts = header.sbas_obstypelist.Count;
                linecnts = cnts % 13 == 0 ? cnts / 13 : cnts / 13 + 1;
                for (int j = 0; j < linecnts; j++)
                {
                    if (j == 0)
                    {
                        sw.Write("S".PadRight(3));
                        sw.Write(cnts.ToString().PadLeft(3));
                    }
                    else
                    {
                        sw.Write("".PadLeft(6));
                    }
                    i = j * 13;
                    for (; i < Math.Min(cnts, (j + 1) * 13); i++)
                    {
                        sw.Write(header.sbas_obstypelist[i].PadLeft(4));
                    }
                    if (j == linecnts - 1)
                    {
                        sw.Write("".PadLeft((52 - (cnts - 13 * j) * 4)));
                    }
                    sw.Write("  SYS / # / OBS TYPES \r\n");
                }
            }
            // QZSS codes use letter J and the same layout.
            if (header.RUsedSys_Act[5] == 1)
            {
                cnts = header.qzss_obstypelist.Count;
                linecnts = cnts % 13 == 0 ? cnts / 13 : cnts / 13 + 1;
                for (int j = 0; j < linecnts; j++)
                {
                    if (j == 0)
                    {
                        sw.Write("J".PadRight(3));
                        sw.Write(cnts.ToString().PadLeft(3));
                    }
                    else
                    {
                        sw.Write("".PadLeft(6));
                    }
                    i = j * 13;
                    for (; i < Math.Min(cnts, (j + 1) * 13); i++)
                    {
                        sw.Write(header.qzss_obstypelist[i].PadLeft(4));
                    }
                    if (j == linecnts - 1)
                    {
                        sw.Write("".PadLeft((52 - (cnts - 13 * j) * 4)));
                    }
                    sw.Write("  SYS / # / OBS TYPES \r\n");
                }
            }
            // The interval has three decimals, right-aligned in 10 columns, followed by 50 blanks.
            sw.Write(header.dataInterval.ToString("#0.000").PadLeft(10));
            sw.Write("".PadLeft(50));
            sw.Write("INTERVAL            \r\n");
            // Five integer fields of 6 columns and a seconds field of 13 columns with 7 decimals.
            // The seconds are DateTime Second plus Millisecond/1000, so finer fractions are not
            // carried. Example: 30 s and 500 ms give "   30.5000000". Adding the 8-column time
            // system and 9 blanks gives 30+13+8+9 = 60 columns.
            string timestr = string.Format("{0,6}{1,6}{2,6}{3,6}{4,6}{5,13:F7}",
                                            header.timeOfFirstObs.Year, header.timeOfFirstObs.Month, header.timeOfFirstObs.Day, header.timeOfFirstObs.Hour, header.timeOfFirstObs.Minute, header.timeOfFirstObs.Second + header.timeOfFirstObs.Millisecond / 1000.0);
            string face = timestr + header.timetype.PadLeft(8);
            sw.Write(face);
            sw.Write("".PadLeft(9));
            sw.Write("TIME OF FIRST OBS   \r\n");
            // The last observation time uses the same layout and the same time system as the
            // first.
            timestr = string.Format("{0,6}{1,6}{2,6}{3,6}{4,6}{5,13:F7}", header.timeOfLastObs.Year, header.timeOfLastObs.Month, header.timeOfLastObs.Day, header.timeOfLastObs.Hour, header.timeOfLastObs.Minute, header.timeOfLastObs.Second + header.timeOfLastObs.Millisecond / 1000.0);
            face = timestr + header.timetype.PadLeft(8);
            sw.Write(face);
            sw.Write("".PadLeft(9));
            sw.Write("TIME OF LAST OBS    \r\n");
            // The clock offset flag is a string right-aligned in 6 columns, followed by 54 blanks.
            sw.Write(header.rcvClockOffs.PadLeft(6));
            sw.Write("".PadLeft(54));
            sw.Write("RCV CLOCK OFFS APPL \r\n");
            // The leap seconds line is written only for a nonzero value. A header whose leap
            // second count is zero leaves the line out entirely.
            if (header.leapSeconds != 0)
            {
                sw.Write(header.leapSeconds.ToString().PadLeft(6));
                sw.Write("".PadLeft(54));
                sw.Write("LEAP SECONDS        \r\n");
            }
            // Totals the satellite lists of the active systems only. A list filled for an inactive
            // system does not add to the count.
            int tmp;
            tmp = 0;
            if (header.RUsedSys_Act[2] == 1)
            {
                tmp = header.prn_bds_list.Count;
            }
            if (header.RUsedSys_Act[3] == 1)
                tmp += header.prn_gal_list.Count;
            if (header.RUsedSys_Act[1] == 1)
                tmp += header.prn_glo_list.Count;
            if (header.RUsedSys_Act[0] == 1)
                tmp += header.prn_gps_list.Count;
            if (header.RUsedSys_Act[4] == 1)
                tmp += header.prn_sbas_list.Count;
            if (header.RUsedSys_Act[5] == 1)
                tmp += header.prn_qzs_list.Count;
            sw.Write(tmp.ToString().PadLeft(6));
            sw.Write("".PadLeft(54));
            sw.Write("# OF SATELLITES".PadRight(20));
            sw.Write("\r\n");
            // cnt2 counts the nonzero mask slots seen so far, lin is where the next mask search
            // starts, and sll is the slot found. All three are reused by every system's PRN block.
            int cnt2;
            int lin = 0;
            int sll = 0;
            int linecnt = 0;
            // One or more PRN lines are written per entry of ofobs, in the order of that list.
            // Each entry's sys index picks its block. Entries whose system is inactive, or whose
            // index is outside 0 to 5, produce no line.
            for (int j = 0; j < header.ofobs.ToArray().Length; j++)
            {
                if (header.ofobs[j].sys == 2 && header.RUsedSys_Act[2] == 1)
                {
                    cnts = header.cmp_obstypelist.Count;
                    // PRN lines hold up to 9 counts of 6 columns, rounding up. Example: 20 codes
                    // need 20/9 = 2 with remainder 2, so 3 lines.
                    linecnt = cnts % 9 == 0 ? cnts / 9 : cnts / 9 + 1;
                    for (int js = 0; js < linecnt; js++)
                    {
                        if (js == 0)
                        {
                            // The first line starts with "   C" and the two-digit satellite
                            // number, 6 columns in all. Example: satno 5 gives "   C05".
                            sw.Write("C".PadLeft(4));
                            string str = header.ofobs[j].satno.ToString().PadLeft(2, '0');
                            sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        // cnt2 and lin restart on each line, so the mask search starts again from
                        // slot 0 for that line's first code.
                        cnt2 = 0;
                        lin = 0;
                        // i is the position in the code list of this line's first count: 0, 9, 18
                        // and so on.
                        i = js * 9;
                        for (; i < Math.Min(cnts, (js + 1) * 9); i++)
                        {
                            // Finds the slot of the 28-entry cmpObsType mask that holds its
                            // (i+1)-th nonzero entry, scanning forward from just after the
                            // previous match. Example: with nonzero slots 0, 3 and 7, i=0 gives
                            // slot 0, i=1 gives slot 3 and i=2 gives slot 7. The counts line up
                            // with the codes only if the code list follows the mask's slot order.
                            for (sll = lin; sll < 28; sll++)
                            {
                                if (header.cmpObsType[sll] != 0)
                                {
                                    cnt2++;
                                }
                                if (cnt2 == i + 1)
                                {
                                    lin = sll + 1;
                                    break;
                                }
                            }
                            // If the mask has fewer than i+1 nonzero slots, the scan ends with sll
                            // at 28 and no count is written for that column. The padding below
                            // still assumes every column was written.
                            if (sll < 28)
                            {
                                // The count comes from the entry's gpsObsType array, indexed by
                                // the slot found in the system's own mask. It is right-aligned in
                                // 6 columns.
                                string str = (header.ofobs[j].gpsObsType[sll].ToString());
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        // The last line is padded by 54 minus 6 per count, so 6 + 54 columns come
                        // before the label. Example: with 20 codes the third line holds 2, so it
                        // gets 54-12 = 42 blanks.
                        if (js == linecnt - 1)
                        {
                            sw.Write("".PadLeft((54 - (cnts - 9 * js) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // Galileo PRN lines use the same scheme, with letter E and the galObsType mask.
                if (header.ofobs[j].sys == 3 && header.RUsedSys_Act[3] == 1)
                {
                    cnts = header.gal_obstypelist.Count;
                    linecnt = cnts % 9 == 0 ? cnts / 9 : cnts / 9 + 1;
                    for (int js = 0; js < linecnt; js++)
                    {
                        if (js == 0)
                        {
                            sw.Write("E".PadLeft(4));
                            string str = header.ofobs[j].satno.ToString().PadLeft(2, '0');
                            sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        cnt2 = 0;
                        lin = 0;
                        i = js * 9;
                        for (; i < Math.Min(cnts, (js + 1) * 9); i++)
                        {
                            for (sll = lin; sll < 28; sll++)
                            {
                                if (header.galObsType[sll] != 0)
                                {
                                    cnt2++;
                                }
                                if (cnt2 == i + 1)
                                {
                                    lin = sll + 1;
                                    break;
                                }
                            }
                            if (sll < 28)
                            {
                                string str = (header.ofobs[j].gpsObsType[sll].ToString());
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (js == linecnt - 1)
                        {
                            sw.Write("".PadLeft((54 - (cnts - 9 * js) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // GLONASS PRN lines use letter R and the gloObsType mask.
                if (header.ofobs[j].sys == 1 && header.RUsedSys_Act[1] == 1)
                {
                    cnts = header.glo_obstypelist.Count;
                    linecnt = cnts % 9 == 0 ? cnts / 9 : cnts / 9 + 1;
                    for (int js = 0; js < linecnt; js++)
                    {
                        if (js == 0)
                        {
                            sw.Write("R".PadLeft(4));
                            string str = header.ofobs[j].satno.ToString().PadLeft(2, '0');
                            sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        cnt2 = 0;
                        lin = 0;
                        i = js * 9;
                        for (; i < Math.Min(cnts, (js + 1) * 9); i++)
                        {
                            for (sll = lin; sll < 28; sll++)
                            {
                                if (header.gloObsType[sll] != 0)
                                {
                                    cnt2++;
                                }
                                if (cnt2 == i + 1)
                                {
                                    lin = sll + 1;
                                    break;
                                }
                            }
                            if (sll < 28)
                            {
                                string str = (header.ofobs[j].gpsObsType[sll].ToString());
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (js == linecnt - 1)
                        {
                            sw.Write("".PadLeft((54 - (cnts - 9 * js) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // GPS PRN lines use letter G and the gpsObsType mask.
                if (header.ofobs[j].sys == 0 && header.RUsedSys_Act[0] == 1)
                {
                    cnts = header.gps_obstypelist.Count;
                    linecnt = cnts % 9 == 0 ? cnts / 9 : cnts / 9 + 1;
                    for (int js = 0; js < linecnt; js++)
                    {
                        if (js == 0)
                        {
                            sw.Write("G".PadLeft(4));
                            string str = header.ofobs[j].satno.ToString().PadLeft(2, '0');
                            sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        cnt2 = 0;
                        lin = 0;
                        i = js * 9;
                        for (; i < Math.Min(cnts, (js + 1) * 9); i++)
                        {
                            for (sll = lin; sll < 28; sll++)
                            {
                                if (header.gpsObsType[sll] != 0)
                                {
                                    cnt2++;
                                }
                                if (cnt2 == i + 1)
                                {
                                    lin = sll + 1;
                                    break;
                                }
                            }
                            if (sll < 28)
                            {
                                string str = (header.ofobs[j].gpsObsType[sll].ToString());
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (js == linecnt - 1)
                        {
                            sw.Write("".PadLeft((54 - (cnts - 9 * js) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // SBAS PRN lines use letter S and the sbsObsType mask. The number shown is satno
                // as stored, without the offset that epoch records add to SBAS PRNs.
                if (header.ofobs[j].sys == 4 && header.RUsedSys_Act[4] == 1)
                {
                    cnts = header.sbas_obstypelist.Count;
                    linecnt = cnts % 9 == 0 ? cnts / 9 : cnts / 9 + 1;
                    for (int js = 0; js < linecnt; js++)
                    {
                        if (js == 0)
                        {
                            sw.Write("S".PadLeft(4));
                            string str = header.ofobs[j].satno.ToString().PadLeft(2, '0');
                            sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        cnt2 = 0;
                        lin = 0;
                        i = js * 9;
                        for (; i < Math.Min(cnts, (js + 1) * 9); i++)
                        {
                            for (sll = lin; sll < 28; sll++)
                            {
                                if (header.sbsObsType[sll] != 0)
                                {
                                    cnt2++;
                                }
                                if (cnt2 == i + 1)
                                {
                                    lin = sll + 1;
                                    break;
                                }
                            }
                            if (sll < 28)
                            {
                                string str = (header.ofobs[j].gpsObsType[sll].ToString());
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (js == linecnt - 1)
                        {
                            sw.Write("".PadLeft((54 - (cnts - 9 * js) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
                // QZSS PRN lines use letter J and the qzsObsType mask.
                if (header.ofobs[j].sys == 5 && header.RUsedSys_Act[5] == 1)
                {
                    cnts = header.qzss_obstypelist.Count;
                    linecnt = cnts % 9 == 0 ? cnts / 9 : cnts / 9 + 1;
                    for (int js = 0; js < linecnt; js++)
                    {
                        if (js == 0)
                        {
                            sw.Write("J".PadLeft(4));
                            string str = header.ofobs[j].satno.ToString().PadLeft(2, '0');
                            sw.Write(str);
                        }
                        else
                        {
                            sw.Write("".PadLeft(6));
                        }
                        cnt2 = 0;
                        lin = 0;
                        i = js * 9;
                        for (; i < Math.Min(cnts, (js + 1) * 9); i++)
                        {
                            for (sll = lin; sll < 28; sll++)
                            {
                                if (header.qzsObsType[sll] != 0)
                                {
                                    cnt2++;
                                }
                                if (cnt2 == i + 1)
                                {
                                    lin = sll + 1;
                                    break;
                                }
                            }
                            if (sll < 28)
                            {
                                string str = (header.ofobs[j].gpsObsType[sll].ToString());
                                sw.Write(str.PadLeft(6));
                            }
                        }
                        if (js == linecnt - 1)
                        {
                            sw.Write("".PadLeft((54 - (cnts - 9 * js) * 6)));
                        }
                        sw.Write("PRN / # OF OBS ".PadRight(20));
                        sw.Write("\r\n");
                    }
                }
            }
            // The closing comment states which antenna reference was used. reduceToPhase picks the
            // phase-centre constant, otherwise the antenna-reference constant, and the text is
            // padded to 60 columns.
            sw.Write(header.reduceToPhase ? Constant.GARVIVEX_PHASE_CENTER : Constant.GARVIVEX_ANTENNA_REFERENCE);
            sw.Write("".PadLeft(60 - (header.reduceToPhase ? Constant.GARVIVEX_PHASE_CENTER : Constant.GARVIVEX_ANTENNA_REFERENCE).Length));
            sw.Write("COMMENT             \r\n");
            // END OF HEADER with 60 blank data columns closes the header. Readers switch to epoch
            // records after this line.
            sw.Write("".PadLeft(60));
            sw.Write("END OF HEADER       \r\n");
        }

        /// <summary>
        /// 出现静止点或者动态解 情况时写入相应头文件  
        /// </summary>
        public static void WriteKinematic(StreamWriter fs, List<OneKinematic> listppk, GPStime obsepoch, int observationType)
        {
            // Called once per observation epoch. ikinematic walks through listppk, stopflg marks
            // that the site record of the current interval is out, and goflg marks that the moving
            // event is out. Nothing is written when there is no writer or list, or once ikinematic
            // has passed the last interval. After that, only RestartKinematic brings the records
            // back.
            if (fs == null || listppk == null || listppk.Count == 0)
                return;
            if (ikinematic < 0 || ikinematic >= listppk.Count)
                return;
            // Time differences against the current interval's end and start. They decide whether
            // obsepoch lies inside the occupation.
            double sinceEnd = 0;
            OneKinematic oneppk = listppk[ikinematic];
            // A null entry is skipped by advancing the index. Nothing is written for this epoch
            // even if the next interval covers it.
            if (oneppk == null)
            {
                ikinematic++;
                return;
            }
            // A negative sinceStart means the epoch is before the interval, and a positive
            // sinceEnd means it is after. Both ends therefore count as inside, unlike
            // SaveRinexOfile3x, whose interval end is exclusive.
            double sinceStart = obsepoch - oneppk.starttime;
            sinceEnd = obsepoch - oneppk.endtime;
            // Trace with observationType 1 and one interval from 100 to 200. Epoch 50 writes the
            // moving event and sets goflg. Epoch 150 writes the site record and sets stopflg.
            // Epoch 250 finds stopflg set, so it moves ikinematic to the next interval and writes
            // the moving event again.
            if (sinceStart < 0 || sinceEnd > 0)
            {
                // For observationType 1, being outside the interval means moving data follows. The
                // moving event is written once per stretch, guarded by goflg.
                if (observationType == 1)
                {
                    if (!goflg)
                    {
                        // Leaving an occupation moves on to the next interval, so the following
                        // site record uses the next entry.
                        if (stopflg)
                            ikinematic++;
                        // ">" is left-aligned in 31 columns, which puts flag 2 in column 32 and
                        // the count of 1 in three columns after it. No epoch time is written on
                        // this event line.
                        fs.Write($"{">",-31}{2,1}{1,3}\r\n");
                        // The one record announced by the count: a comment of 60 columns and its
                        // 20-column label.
                        fs.Write($"{"  *** START MOVING ANTENNA ! ***",-60}{"COMMENT",-20}\r\n");
                        // Setting goflg stops repeated moving events, and clearing stopflg lets
                        // the next occupation write its site record.
                        goflg = true;
                        stopflg = false;
                    }
                }
                else
                {
                    // Any other observationType writes nothing outside an interval. It advances
                    // ikinematic on every such call and clears stopflg.
                    ikinematic++;
                    stopflg = false;
                }
            }
            else
            {
                // Inside the interval, the site record is written once, on the first epoch after
                // entry. It is guarded by stopflg.
                if (!stopflg)
                {
                    // Flag 3 with a count of 5 announces the marker name, marker number, position,
                    // antenna delta and comment lines written below.
                    fs.Write($"{">",-31}{3,1}{5,3}\r\n");
                    fs.Write($"{oneppk.markername,-60}{"MARKER NAME",-20}\r\n");
                    // The marker number is left-aligned in 20 columns, followed by 40 blanks, so
                    // the label starts at column 61.
                    fs.Write($"{oneppk.markerNumber,-20}{" ",40}{"MARKER NUMBER",-20}\r\n");
                    // Position and antenna delta use the ".0000" custom format right-aligned in 14
                    // columns, then 18 blanks: 3×14+18 = 60 columns.
                    fs.Write($"{oneppk.X,14:.0000}{oneppk.Y,14:.0000}{oneppk.Z,14:.0000}{" ",18}{"APPROX POSITION XYZ",-20}\r\n");
                    fs.Write($"{oneppk.deltaH,14:.0000}{oneppk.deltaE,14:.0000}{oneppk.deltaN,14:.0000}{" ",18}{"ANTENNA: DELTA H/E/N",-20}\r\n");
                    fs.Write($"{"  *** NEW SITE OCCUPATION FOLLOWS ! ***",-60}{"COMMENT",-20}\r\n");
                    // The flags switch so that the next epoch outside the interval writes a moving
                    // event and advances to the next interval.
                    stopflg = true;
                    goflg = false;
                }
            }

        }
        /// <summary>
        /// Writes one epoch: an epoch line with flag 0 and a satellite count, then one line per
        /// satellite of the active systems, in the order G, R, C, E, S, J. Columns follow the
        /// header's code lists, so WriteHeader must have run on the same header first. Nothing at
        /// all is written when no satellite survives the filters.
        /// </summary>
        public static void WriteOneEpochData(EpochObserv data, StreamWriter sw, RinexHeader header)
        {
            // A null writer returns before the epoch is converted.
            if (sw == null) return;
            int obsno;
            int typeNo;
            int typeIdx = 0;
            double[] obsValues, lliValues, strengthValues;
            string s;
            double offss;
            // offss holds the fractional seconds, which are added to DateTime Second in the epoch
            // line exactly as in the event lines.
            DateTime dttrue = data.EpochTime.ConvertToDatetime(out offss);
            // This builds only the date part. The flag and count are added once the count is
            // known, and the line is written only if it is positive.
            s = string.Format("> {0,4} {1,2:00} {2,2:00} {3,2:00} {4,2:00}{5,11:F7}", dttrue.Year, dttrue.Month, dttrue.Day, dttrue.Hour, dttrue.Minute, dttrue.Second + offss);
            // Starts from the number of satellites reported for each active system that has any.
            int satCount = 0;
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0)
            {
                satCount += data.Gps.obsnum;
            }
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0)
            {
                satCount += data.Glo.obsnum;
            }
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0)
            {
                satCount += data.Cmp.obsnum;
            }
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0)
            {
                satCount += data.Gal.obsnum;
            }
            // SBAS and QZSS keep their counts in differently named fields from the other systems.
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0)
            {
                satCount += data.Sbas.sbasobsnum;
            }
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0)
            {
                satCount += data.Qzs.qzsobsnum;
            }
            // Removes each satellite that judgeObsValue rejects, either as excluded or as having
            // no positive value in the listed codes. The records below skip exactly the same
            // satellites, so the count on the epoch line equals the number of satellite lines.
            // Changing either method's mapping without the other breaks that match.
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0)
            {
                for (obsno = 0; obsno < data.Gps.obsnum; obsno++)
                {
                    if (judgeObsValue(0, obsno, data, header) == 1)
                    {
                        satCount--;
                        continue;
                    }
                }
            }
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0)
            {
                for (obsno = 0; obsno < data.Glo.obsnum; obsno++)
                {
                    if (judgeObsValue(1, obsno, data, header) == 1)
                    {
                        satCount--;
                        continue;
                    }
                }
            }
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0)
            {
                for (obsno = 0; obsno < data.Cmp.obsnum; obsno++)
                {
                    if (judgeObsValue(2, obsno, data, header) == 1)
                    {
                        satCount--;
                        continue;
                    }
                }
            }
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0)
            {
                for (obsno = 0; obsno < data.Gal.obsnum; obsno++)
                {
                    if (judgeObsValue(3, obsno, data, header) == 1)
                    {
                        satCount--;
                        continue;
                    }
                }
            }
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0)
            {
                for (obsno = 0; obsno < data.Sbas.sbasobsnum; obsno++)
                {
                    if (judgeObsValue(4, obsno, data, header) == 1)
                    {
                        satCount--;
                        continue;
                    }
                }
            }
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0)
            {
                for (obsno = 0; obsno < data.Qzs.qzsobsnum; obsno++)
                {
                    if (judgeObsValue(5, obsno, data, header) == 1)
                    {
                        satCount--;
                        continue;
                    }
                }
            }
            // With no satellite left, even the epoch line is skipped. The epoch vanishes from the
            // file rather than appearing with zero satellites.
            if (satCount <= 0)
                return;
            // Appends epoch flag 0 in three columns and the count in three. Example: 12 satellites
            // give "  0 12" after the seconds.
            s = s + "0".PadLeft(3) + satCount.ToString().PadLeft(3);
            sw.WriteLine(s);
            if (header.RUsedSys_Act[0] == 1 && data.Gps.obsnum > 0)
            {
                for (obsno = 0; obsno < data.Gps.obsnum; obsno++)
                {
                    // Satellites marked 1 in exsats are skipped. The index comes from
                    // RinexHeader.satno for the PRN and system 0.
                    if (header.exsats[RinexHeader.satno(data.Gps.GpsObsevN[obsno].Prn, 0)] == 1)
                        continue;
                    // The arrays are sized to the header's GPS code list, so columns follow that
                    // order. A listed code that the mapping below does not know stays 0 and is
                    // written as 0.000 with blank flags.
                    obsValues = new double[header.gps_obstypelist.Count];
                    lliValues = new double[header.gps_obstypelist.Count];
                    strengthValues = new double[header.gps_obstypelist.Count];
                    for (typeNo = 0; typeNo < header.gps_obstypelist.Count; typeNo++)
                    {
                        obsValues[typeNo] = lliValues[typeNo] = strengthValues[typeNo] = 0;
                    }
                    // Each known code is looked up in the list, and only codes present fill their
                    // column. The C1C, L1C, S1C and D1C columns take the receiver's band 1 values
                    // and LLI1.
                    if ((typeIdx = header.gps_obstypelist.IndexOf("C1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].C1; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI1;
                        // Strength is the signal value divided by 6, cut to an integer and clamped
                        // to 1 to 9. Examples: 45 gives 7, 3 gives 0 and is raised to 1, and 60
                        // gives 10 and is lowered to 9.
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("L1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].L1; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("S1C")) >= 0)
                    {
                        // Signal-strength columns store the raw value and a strength of 0, so
                        // their strength flag is left blank.
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].S1; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI1; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("D1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].D1; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("C1P")) >= 0)
                    {
                        // The P-code columns on band 1 use the separate P1, L1P, S1P and D1P
                        // fields, with LLI1P and S1P for the flags.
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].P1; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI1P;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("L1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].L1P; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI1P;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("S1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].S1P; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI1P; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("D1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].D1P; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI1P;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    // Band 2 W codes take the L2, P2, S2 and D2 fields with LLI2 and S2.
                    if ((typeIdx = header.gps_obstypelist.IndexOf("L2W")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].L2; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("C2W")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].P2; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("S2W")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].S2; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI2; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("D2W")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].D2; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    // Band 5 X codes take the L5, P5, D5 and S5 fields with LLI5.
                    if ((typeIdx = header.gps_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].L5; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].P5; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].D5; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gps.GpsObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gps_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gps.GpsObsevN[obsno].S5; lliValues[typeIdx] = data.Gps.GpsObsevN[obsno].LLI5; strengthValues[typeIdx] = 0;
                    }
                    // A satellite gets a line only if some column holds a positive value. Zero or
                    // negative values alone, such as only a negative Doppler, leave it out. This
                    // is the same test judgeObsValue uses, which keeps the epoch count right.
                    bool bsignobs = false;
                    for (typeNo = 0; typeNo < header.gps_obstypelist.Count; typeNo++)
                    {
                        if (obsValues[typeNo] > 0)
                            bsignobs = true;
                    }
                    if (bsignobs == false)
                        continue;
                    // The PRN is written as two digits after the letter. Example: PRN 5 gives
                    // "G05".
                    s = string.Format("G{0,2:00}", data.Gps.GpsObsevN[obsno].Prn);
                    for (typeNo = 0; typeNo < header.gps_obstypelist.Count; typeNo++)
                    {
                        // Each column is the value in 14 columns with three decimals, then one LLI
                        // character and one strength character: 16 characters in all.
                        string lliText = " ";
                        string strengthText = " ";
                        // LLI is written only for a nonzero value whose code contains "L", that
                        // is, the phase columns. Other columns get a blank.
                        if (obsValues[typeNo] != 0 && header.gps_obstypelist[typeNo].IndexOf("L") >= 0)
                        {
                            lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                        }
                        // Strength is written for any nonzero value with a nonzero strength. This
                        // leaves out the signal columns, whose strength is 0.
                        if (obsValues[typeNo] != 0 && ((int)strengthValues[typeNo]) != 0)
                        {
                            strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                        }
                        // Example: a C1C value of 21234567.891 with strength 7 becomes "
                        // 21234567.891 7", with the LLI character blank because the code has no L.
                        s = s + string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText;
                    }
                    sw.WriteLine(s);
                }
            }
            // GLONASS records use the same layout. Their LLI column is taken from the locktime1,
            // locktime2 and locktime5 fields.
            if (header.RUsedSys_Act[1] == 1 && data.Glo.obsnum > 0)
            {
                for (obsno = 0; obsno < data.Glo.obsnum; obsno++)
                {
                    // Excluded GLONASS satellites are looked up with system index 1.
                    if (header.exsats[RinexHeader.satno(data.Glo.GlonassObsevN[obsno].Prn, 1)] == 1)
                        continue;
                    obsValues = new double[header.glo_obstypelist.Count];
                    lliValues = new double[header.glo_obstypelist.Count];
                    strengthValues = new double[header.glo_obstypelist.Count];
                    for (typeNo = 0; typeNo < header.glo_obstypelist.Count; typeNo++)
                    {
                        obsValues[typeNo] = lliValues[typeNo] = strengthValues[typeNo] = 0;
                    }
                    // Band 1 C codes take C1, L1, S1 and D1, with locktime1 and S1 for the flags.
                    if ((typeIdx = header.glo_obstypelist.IndexOf("C1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].C1; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("L1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].L1; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("S1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].S1; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime1; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("D1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].D1; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    // The P codes on band 1 take P1, L1P, S1P and D1P. They still use locktime1,
                    // with S1P for strength.
                    if ((typeIdx = header.glo_obstypelist.IndexOf("C1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].P1; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("L1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].L1P; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("S1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].S1P; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime1; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("D1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].D1P; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    // Band 2 C codes take the L2, P2, S2 and D2 fields with locktime2.
                    if ((typeIdx = header.glo_obstypelist.IndexOf("L2C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].L2; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("C2C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].P2; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("S2C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].S2; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime2; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("D2C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].D2; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("L5I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].L5; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("C5I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].P5; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("S5I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].S5; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime5; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.glo_obstypelist.IndexOf("D5I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Glo.GlonassObsevN[obsno].D5; lliValues[typeIdx] = data.Glo.GlonassObsevN[obsno].locktime5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Glo.GlonassObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    // A GLONASS satellite with no positive value is skipped, matching
                    // judgeObsValue for system 1.
                    bool bsignobs = false;
                    for (typeNo = 0; typeNo < header.glo_obstypelist.Count; typeNo++)
                    {
                        if (obsValues[typeNo] > 0)
                            bsignobs = true;
                    }
                    if (bsignobs == false)
                        continue;
                    // Example: PRN 7 gives "R07".
                    s = string.Format("R{0,2:00}", data.Glo.GlonassObsevN[obsno].Prn);
                    for (typeNo = 0; typeNo < header.glo_obstypelist.Count; typeNo++)
                    {
                        string lliText = " ", strengthText = " ";
                        if (obsValues[typeNo] != 0 && header.glo_obstypelist[typeNo].IndexOf("L") >= 0)
                        {
                            lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                        }
                        if (obsValues[typeNo] != 0 && ((int)strengthValues[typeNo]) != 0)
                        {
                            strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                        }
                        s = s + string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText;
                    }
                    sw.WriteLine(s);
                }
            }
            // BeiDou codes are matched against the list as WriteHeader rewrote it, so names
            // written with 1 here also cover lists that held 2 before the header was written.
            if (header.RUsedSys_Act[2] == 1 && data.Cmp.obsnum > 0)
            {
                for (obsno = 0; obsno < data.Cmp.obsnum; obsno++)
                {
                    // Excluded BeiDou satellites are looked up with system index 2.
                    if (header.exsats[RinexHeader.satno(data.Cmp.CmpObsevN[obsno].Prn, 2)] == 1)
                        continue;
                    obsValues = new double[header.cmp_obstypelist.Count];
                    lliValues = new double[header.cmp_obstypelist.Count];
                    strengthValues = new double[header.cmp_obstypelist.Count];
                    for (typeNo = 0; typeNo < header.cmp_obstypelist.Count; typeNo++)
                    {
                        obsValues[typeNo] = lliValues[typeNo] = strengthValues[typeNo] = 0;
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("C1I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].C1; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("L1I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].L1; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("S1I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].S1; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI1; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("D1I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].D1; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    // The 7I codes take the L2, P2, S2 and D2 fields with LLI2 and S2.
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("L7I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].L2; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("C7I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].P2; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("S7I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].S2; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("D7I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].D2; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    // The 6I codes take the P5, L5, S5 and D5 fields with LLI5 and S5.
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("C6I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].P5; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("L6I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].L5; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("S6I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].S5; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI5; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("D6I")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].D5; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    // The 1X codes take the fields with suffix _B1C.
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("C1X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].P1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI1_B1C;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S1_B1C) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("L1X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].L1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI1_B1C;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S1_B1C) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("S1X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].S1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI1_B1C; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("D1X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].D1_B1C; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI1_B1C;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S1_B1C) / 6.0f), 1), 9);
                    }
                    // The 5X codes take the fields with suffix _B2a.
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].P2_B2a; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2a;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2a) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].L2_B2a; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2a;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2a) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].S2_B2a; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2a; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].D2_B2a; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2a;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2a) / 6.0f), 1), 9);
                    }
                    // The 8X codes take the fields with suffix _B2.
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("C8X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].P2_B2; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("L8X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].L2_B2; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("S8X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].S2_B2; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("D8X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].D2_B2; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2) / 6.0f), 1), 9);
                    }
                    // The 7X codes take the fields with suffix _B2b. 7I and 7X therefore come from
                    // different field groups.
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("C7X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].P2_B2b; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2b;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2b) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("L7X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].L2_B2b; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2b;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2b) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("S7X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].S2_B2b; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2b; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.cmp_obstypelist.IndexOf("D7X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Cmp.CmpObsevN[obsno].D2_B2b; lliValues[typeIdx] = data.Cmp.CmpObsevN[obsno].LLI2_B2b;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Cmp.CmpObsevN[obsno].S2_B2b) / 6.0f), 1), 9);
                    }
                    // A BeiDou satellite with no positive value is skipped, matching judgeObsValue
                    // for system 2.
                    bool bsignobs = false;
                    for (typeNo = 0; typeNo < header.cmp_obstypelist.Count; typeNo++)
                    {
                        if (obsValues[typeNo] > 0)
                            bsignobs = true;
                    }
                    if (bsignobs == false)
                        continue;
                    // Example: PRN 12 gives "C12".
                    s = string.Format("C{0,2:00}", data.Cmp.CmpObsevN[obsno].Prn);
                    for (typeNo = 0; typeNo < header.cmp_obstypelist.Count; typeNo++)
                    {
                        string lliText = " ", strengthText = " ";
                        if (obsValues[typeNo] != 0 && header.cmp_obstypelist[typeNo].IndexOf("L") >= 0)
                        {
                            lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                        }
                        if (obsValues[typeNo] != 0 && ((int)strengthValues[typeNo]) != 0)
                        {
                            strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                        }
                        s = s + string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText;
                    }
                    sw.WriteLine(s);
                }
            }
            // Galileo keeps its values in arrays P, L, S, D and LLI. Index 0 to 4 serves the codes
            // of bands 1, 5, 7, 8 and 6, in that order.
            if (header.RUsedSys_Act[3] == 1 && data.Gal.obsnum > 0)
            {
                for (obsno = 0; obsno < data.Gal.obsnum; obsno++)
                {
                    // The Galileo PRN field is the lower-case prn. It is used with system index 3
                    // for the exclusion lookup.
                    if (header.exsats[RinexHeader.satno(data.Gal.GalileoObsevN[obsno].prn, 3)] == 1)
                        continue;
                    obsValues = new double[header.gal_obstypelist.Count];
                    lliValues = new double[header.gal_obstypelist.Count];
                    strengthValues = new double[header.gal_obstypelist.Count];
                    for (typeNo = 0; typeNo < header.gal_obstypelist.Count; typeNo++)
                    {
                        obsValues[typeNo] = lliValues[typeNo] = strengthValues[typeNo] = 0;
                    }
                    // Band 1 X codes take index 0 of each array.
                    if ((typeIdx = header.gal_obstypelist.IndexOf("C1X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].P[0]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[0];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[0]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("L1X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].L[0]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[0];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[0]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("S1X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].S[0]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[0]; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("D1X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].D[0]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[0];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[0]) / 6.0f), 1), 9);
                    }
                    // Band 5 X codes take index 1.
                    if ((typeIdx = header.gal_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].P[1]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[1];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[1]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].L[1]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[1];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[1]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].S[1]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[1]; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].D[1]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[1];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[1]) / 6.0f), 1), 9);
                    }
                    // Band 7 X codes take index 2.
                    if ((typeIdx = header.gal_obstypelist.IndexOf("C7X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].P[2]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[2];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[2]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("L7X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].L[2]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[2];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[2]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("S7X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].S[2]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[2]; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("D7X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].D[2]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[2];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[2]) / 6.0f), 1), 9);
                    }
                    // Band 8 X codes take index 3.
                    if ((typeIdx = header.gal_obstypelist.IndexOf("C8X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].P[3]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[3];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[3]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("L8X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].L[3]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[3];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[3]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("S8X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].S[3]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[3]; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("D8X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].D[3]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[3];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[3]) / 6.0f), 1), 9);
                    }
                    // Band 6 X codes take index 4, so each array needs at least five entries when
                    // C6X, L6X, S6X or D6X is listed.
                    if ((typeIdx = header.gal_obstypelist.IndexOf("C6X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].P[4]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[4];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[4]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("L6X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].L[4]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[4];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[4]) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("S6X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].S[4]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[4]; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.gal_obstypelist.IndexOf("D6X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Gal.GalileoObsevN[obsno].D[4]; lliValues[typeIdx] = data.Gal.GalileoObsevN[obsno].LLI[4];
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Gal.GalileoObsevN[obsno].S[4]) / 6.0f), 1), 9);
                    }
                    // A Galileo satellite with no positive value is skipped, matching
                    // judgeObsValue for system 3.
                    bool bsignobs = false;
                    for (typeNo = 0; typeNo < header.gal_obstypelist.Count; typeNo++)
                    {
                        if (obsValues[typeNo] > 0)
                            bsignobs = true;
                    }
                    if (bsignobs == false)
                        continue;
                    // Example: prn 11 gives "E11".
                    s = string.Format("E{0,2:00}", data.Gal.GalileoObsevN[obsno].prn);
                    for (typeNo = 0; typeNo < header.gal_obstypelist.Count; typeNo++)
                    {
                        string lliText = " ", strengthText = " ";
                        if (obsValues[typeNo] != 0 && header.gal_obstypelist[typeNo].IndexOf("L") >= 0)
                        {
                            lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                        }
                        if (obsValues[typeNo] != 0 && ((int)strengthValues[typeNo]) != 0)
                        {
                            strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                        }
                        s = s + string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText;
                    }
                    sw.WriteLine(s);
                }
            }
            // SBAS records carry band 1 C codes and band 5 X codes only.
            if (header.RUsedSys_Act[4] == 1 && data.Sbas.sbasobsnum > 0)
            {
                for (obsno = 0; obsno < data.Sbas.sbasobsnum; obsno++)
                {
                    // The exclusion lookup uses the stored PRN with system index 4, before the
                    // offset added on output.
                    if (header.exsats[RinexHeader.satno(data.Sbas.SbasObsevN[obsno].Prn, 4)] == 1)
                        continue;
                    obsValues = new double[header.sbas_obstypelist.Count];
                    lliValues = new double[header.sbas_obstypelist.Count];
                    strengthValues = new double[header.sbas_obstypelist.Count];
                    for (typeNo = 0; typeNo < header.sbas_obstypelist.Count; typeNo++)
                    {
                        obsValues[typeNo] = lliValues[typeNo] = strengthValues[typeNo] = 0;
                    }
                    // Band 1 C codes take C1, L1, S1 and D1 with LLI1.
                    if ((typeIdx = header.sbas_obstypelist.IndexOf("C1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Sbas.SbasObsevN[obsno].C1; lliValues[typeIdx] = data.Sbas.SbasObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Sbas.SbasObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.sbas_obstypelist.IndexOf("L1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Sbas.SbasObsevN[obsno].L1; lliValues[typeIdx] = data.Sbas.SbasObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Sbas.SbasObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.sbas_obstypelist.IndexOf("S1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Sbas.SbasObsevN[obsno].S1; lliValues[typeIdx] = data.Sbas.SbasObsevN[obsno].LLI1; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.sbas_obstypelist.IndexOf("D1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Sbas.SbasObsevN[obsno].D1; lliValues[typeIdx] = data.Sbas.SbasObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Sbas.SbasObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    // Band 5 X codes take L5, P5, S5 and D5 with LLI5.
                    if ((typeIdx = header.sbas_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Sbas.SbasObsevN[obsno].L5; lliValues[typeIdx] = data.Sbas.SbasObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Sbas.SbasObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.sbas_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Sbas.SbasObsevN[obsno].P5; lliValues[typeIdx] = data.Sbas.SbasObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Sbas.SbasObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.sbas_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Sbas.SbasObsevN[obsno].S5; lliValues[typeIdx] = data.Sbas.SbasObsevN[obsno].LLI5; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.sbas_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Sbas.SbasObsevN[obsno].D5; lliValues[typeIdx] = data.Sbas.SbasObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Sbas.SbasObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    // An SBAS satellite with no positive value is skipped, matching judgeObsValue
                    // for system 4.
                    bool bsignobs = false;
                    for (typeNo = 0; typeNo < header.sbas_obstypelist.Count; typeNo++)
                    {
                        if (obsValues[typeNo] > 0)
                            bsignobs = true;
                    }
                    if (bsignobs == false)
                        continue;
                    // The PRN written is the stored PRN plus 19. Example: a stored 1 gives "S20".
                    s = string.Format("S{0,2:00}", data.Sbas.SbasObsevN[obsno].Prn + 19);
                    for (typeNo = 0; typeNo < header.sbas_obstypelist.Count; typeNo++)
                    {
                        string lliText = " ", strengthText = " ";
                        if (obsValues[typeNo] != 0 && header.sbas_obstypelist[typeNo].IndexOf("L") >= 0)
                        {
                            lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                        }
                        if (obsValues[typeNo] != 0 && ((int)strengthValues[typeNo]) != 0)
                        {
                            strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                        }
                        s = s + string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText;
                    }
                    sw.WriteLine(s);
                }
            }
            // QZSS records map bands 1, 2, 5 and 6, including separate P fields on band 1.
            if (header.RUsedSys_Act[5] == 1 && data.Qzs.qzsobsnum > 0)
            {
                for (obsno = 0; obsno < data.Qzs.qzsobsnum; obsno++)
                {
                    // Excluded QZSS satellites are looked up with system index 5.
                    if (header.exsats[RinexHeader.satno(data.Qzs.QzsObsevN[obsno].Prn, 5)] == 1) continue;
                    obsValues = new double[header.qzss_obstypelist.Count];
                    lliValues = new double[header.qzss_obstypelist.Count];
                    strengthValues = new double[header.qzss_obstypelist.Count];
                    for (typeNo = 0; typeNo < header.qzss_obstypelist.Count; typeNo++)
                    {
                        obsValues[typeNo] = lliValues[typeNo] = strengthValues[typeNo] = 0;
                    }
                    // Band 1 C codes take C1, L1, S1 and D1 with LLI1.
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("C1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].C1; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("L1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].L1; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("S1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].S1; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI1; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("D1C")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].D1; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI1;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S1) / 6.0f), 1), 9);
                    }
                    // Band 1 P codes take P1, L1P, S1P and D1P with LLI1P and S1P.
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("C1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].P1; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI1P;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("L1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].L1P; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI1P;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("S1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].S1P; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI1P; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("D1P")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].D1P; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI1P;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S1P) / 6.0f), 1), 9);
                    }
                    // Band 2 X codes take L2, P2, S2 and D2 with LLI2.
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("L2X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].L2; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("C2X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].P2; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("S2X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].S2; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI2; strengthValues[typeIdx] = 0;
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("D2X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].D2; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI2;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S2) / 6.0f), 1), 9);
                    }
                    // Band 5 X codes take L5, P5, D5 and S5 with LLI5.
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("L5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].L5; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("C5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].P5; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("D5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].D5; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI5;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S5) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("S5X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].S5; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI5; strengthValues[typeIdx] = 0;
                    }
                    // Band 6 X codes take L6, P6, D6 and S6 with LLI6.
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("L6X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].L6; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI6;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S6) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("C6X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].P6; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI6;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S6) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("D6X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].D6; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI6;
                        strengthValues[typeIdx] = Math.Min(Math.Max((int)((data.Qzs.QzsObsevN[obsno].S6) / 6.0f), 1), 9);
                    }
                    if ((typeIdx = header.qzss_obstypelist.IndexOf("S6X")) >= 0)
                    {
                        obsValues[typeIdx] = data.Qzs.QzsObsevN[obsno].S6; lliValues[typeIdx] = data.Qzs.QzsObsevN[obsno].LLI6; strengthValues[typeIdx] = 0;
                    }
                    // A QZSS satellite with no positive value is skipped, matching judgeObsValue
                    // for system 5.
                    bool bsignobs = false;
                    for (typeNo = 0; typeNo < header.qzss_obstypelist.Count; typeNo++)
                    {
                        if (obsValues[typeNo] > 0)
                            bsignobs = true;
                    }
                    if (bsignobs == false)
                        continue;
                    // Example: PRN 3 gives "J03".
                    s = string.Format("J{0,2:00}", data.Qzs.QzsObsevN[obsno].Prn);
                    for (typeNo = 0; typeNo < header.qzss_obstypelist.Count; typeNo++)
                    {
                        string lliText = " ", strengthText = " ";
                        if (obsValues[typeNo] != 0 && header.qzss_obstypelist[typeNo].IndexOf("L") >= 0)
                        {
                            lliText = string.Format("{0:D}", (int)lliValues[typeNo]);
                        }
                        if (obsValues[typeNo] != 0 && ((int)strengthValues[typeNo]) != 0)
                        {
                            strengthText = string.Format("{0:D}", (int)strengthValues[typeNo]);
                        }
                        s = s + string.Format("{0,14:F3}", obsValues[typeNo]) + lliText + strengthText;
                    }
                    sw.WriteLine(s);
                }
            }
        }
        /// <summary>
        /// Returns 1 when satellite i of system sys gets no record, and 0 otherwise. A satellite
        /// gets no record when it is excluded or when none of the header's listed codes holds a
        /// positive value. The value mapping per code repeats the one in WriteOneEpochData, and the
        /// two must stay identical for the epoch count to match the lines written.
        /// </summary>
        public static int judgeObsValue(int sys, int i, EpochObserv data, RinexHeader header)
        {
            // cnt holds the column index found for each code, and no is the loop index over the
            // columns.
            int cnt = 0;
            int no = 0;
            double[] tempval;            
            // GPS: the exclusion check comes first, and then the listed columns are filled just as
            // in the record writer.
            if (sys == 0)
            {
                // An excluded satellite is rejected before its values are looked at.
                if (header.exsats[RinexHeader.satno(data.Gps.GpsObsevN[i].Prn, 0)] == 1) return 1;
                // The temporary values are sized to the code list, so a code missing from the list
                // contributes nothing.
                tempval = new double[header.gps_obstypelist.Count];
                for (no = 0; no < header.gps_obstypelist.Count; no++)
                {
                    tempval[no] = 0;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("C1C")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].C1;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("L1C")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].L1;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("S1C")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].S1;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("D1C")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].D1;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("C1P")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].P1;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("L1P")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].L1P;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("S1P")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].S1P;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("D1P")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].D1P;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("L2W")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].L2;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("C2W")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].P2;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("S2W")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].S2;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("D2W")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].D2;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("L5X")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].L5;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("C5X")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].P5;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("D5X")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].D5;
                }
                if ((cnt = header.gps_obstypelist.IndexOf("S5X")) >= 0)
                {
                    tempval[cnt] = data.Gps.GpsObsevN[i].S5;
                }
                // Any single positive value keeps the satellite. Zero or negative values alone
                // reject it.
                bool bsignobs = false;
                for (no = 0; no < header.gps_obstypelist.Count; no++)
                {
                    if (tempval[no] > 0)
                        bsignobs = true;
                }
                if (bsignobs == false)
                {
                    return 1;
                }
            }
            else if (sys == 1)
            {
                // GLONASS uses the same codes as the record writer. Only the values matter here,
                // not the locktime flags.
                if (header.exsats[RinexHeader.satno(data.Glo.GlonassObsevN[i].Prn, 1)] == 1) return 1;
                tempval = new double[header.glo_obstypelist.Count];
                for (no = 0; no < header.glo_obstypelist.Count; no++)
                {
                    tempval[no] = 0;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("C1C")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].C1;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("L1C")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].L1;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("S1C")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].S1;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("D1C")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].D1;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("C1P")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].P1;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("L1P")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].L1P;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("S1P")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].S1P;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("D1P")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].D1P;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("L2C")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].L2;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("C2C")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].P2;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("S2C")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].S2;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("D2C")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].D2;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("L5I")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].L5;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("C5I")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].P5;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("S5I")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].S5;
                }
                if ((cnt = header.glo_obstypelist.IndexOf("D5I")) >= 0)
                {
                    tempval[cnt] = data.Glo.GlonassObsevN[i].D5;
                }
                bool bsignobs = false;
                for (no = 0; no < header.glo_obstypelist.Count; no++)
                {
                    if (tempval[no] > 0)
                        bsignobs = true;
                }
                if (bsignobs == false)
                {
                    return 1;
                }
            }
            else if (sys == 2)
            {
                // BeiDou uses the same rewritten code names and the same field groups, _B1C, _B2a,
                // _B2 and _B2b, as the record writer.
                if (header.exsats[RinexHeader.satno(data.Cmp.CmpObsevN[i].Prn, 2)] == 1) return 1;
                tempval = new double[header.cmp_obstypelist.Count];
                for (no = 0; no < header.cmp_obstypelist.Count; no++)
                {
                    tempval[no] = 0;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("C1I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].C1;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("L1I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].L1;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("S1I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].S1;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("D1I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].D1;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("L7I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].L2;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("C7I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].P2;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("S7I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].S2;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("D7I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].D2;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("C6I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].P5;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("L6I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].L5;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("S6I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].S5;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("D6I")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].D5;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("C1X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].P1_B1C;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("L1X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].L1_B1C;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("S1X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].S1_B1C;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("D1X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].D1_B1C;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("C5X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].P2_B2a;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("L5X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].L2_B2a;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("S5X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].S2_B2a;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("D5X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].D2_B2a;
                }

                if ((cnt = header.cmp_obstypelist.IndexOf("C8X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].P2_B2;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("L8X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].L2_B2;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("S8X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].S2_B2;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("D8X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].D2_B2;
                }

                if ((cnt = header.cmp_obstypelist.IndexOf("C7X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].P2_B2b;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("L7X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].L2_B2b;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("S7X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].S2_B2b;
                }
                if ((cnt = header.cmp_obstypelist.IndexOf("D7X")) >= 0)
                {
                    tempval[cnt] = data.Cmp.CmpObsevN[i].D2_B2b;
                }
                bool bsignobs = false;
                for (no = 0; no < header.cmp_obstypelist.Count; no++)
                {
                    if (tempval[no] > 0)
                        bsignobs = true;
                }
                if (bsignobs == false)
                {
                    return 1;
                }
            }
            else if (sys == 3)
            {
                // Galileo uses array indices 0 to 4 for bands 1, 5, 7, 8 and 6, as in the record
                // writer.
                if (header.exsats[RinexHeader.satno(data.Gal.GalileoObsevN[i].prn, 3)] == 1) return 1;
                tempval = new double[header.gal_obstypelist.Count];
                for (no = 0; no < header.gal_obstypelist.Count; no++)
                {
                    tempval[no] = 0;
                }
                if ((cnt = header.gal_obstypelist.IndexOf("C1X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].P[0];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("L1X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].L[0];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("S1X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].S[0];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("D1X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].D[0];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("C5X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].P[1];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("L5X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].L[1];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("S5X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].S[1];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("D5X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].D[1];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("C7X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].P[2];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("L7X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].L[2];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("S7X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].S[2];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("D7X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].D[2];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("C8X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].P[3];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("L8X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].L[3];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("S8X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].S[3];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("D8X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].D[3];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("C6X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].P[4];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("L6X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].L[4];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("S6X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].S[4];
                }
                if ((cnt = header.gal_obstypelist.IndexOf("D6X")) >= 0)
                {
                    tempval[cnt] = data.Gal.GalileoObsevN[i].D[4];
                }
                bool bsignobs = false;
                for (no = 0; no < header.gal_obstypelist.Count; no++)
                {
                    if (tempval[no] > 0)
                        bsignobs = true;
                }
                if (bsignobs == false)
                {
                    return 1;
                }
            }
            else if (sys == 4)
            {
                // SBAS checks band 1 C codes and band 5 X codes, using the stored PRN for the
                // exclusion lookup.
                if (header.exsats[RinexHeader.satno(data.Sbas.SbasObsevN[i].Prn, 4)] == 1) return 1;
                tempval = new double[header.sbas_obstypelist.Count];
                for (no = 0; no < header.sbas_obstypelist.Count; no++)
                {
                    tempval[no] = 0;
                }
                if ((cnt = header.sbas_obstypelist.IndexOf("C1C")) >= 0)
                {
                    tempval[cnt] = data.Sbas.SbasObsevN[i].C1;
                }
                if ((cnt = header.sbas_obstypelist.IndexOf("L1C")) >= 0)
                {
                    tempval[cnt] = data.Sbas.SbasObsevN[i].L1;
                }
                if ((cnt = header.sbas_obstypelist.IndexOf("S1C")) >= 0)
                {
                    tempval[cnt] = data.Sbas.SbasObsevN[i].S1;
                }
                if ((cnt = header.sbas_obstypelist.IndexOf("D1C")) >= 0)
                {
                    tempval[cnt] = data.Sbas.SbasObsevN[i].D1;
                }
                if ((cnt = header.sbas_obstypelist.IndexOf("L5X")) >= 0)
                {
                    tempval[cnt] = data.Sbas.SbasObsevN[i].L5;
                }
                if ((cnt = header.sbas_obstypelist.IndexOf("C5X")) >= 0)
                {
                    tempval[cnt] = data.Sbas.SbasObsevN[i].P5;
                }
                if ((cnt = header.sbas_obstypelist.IndexOf("S5X")) >= 0)
                {
                    tempval[cnt] = data.Sbas.SbasObsevN[i].S5;
                }
                if ((cnt = header.sbas_obstypelist.IndexOf("D5X")) >= 0)
                {
                    tempval[cnt] = data.Sbas.SbasObsevN[i].D5;
                }

                bool bsignobs = false;
                for (no = 0; no < header.sbas_obstypelist.Count; no++)
                {
                    if (tempval[no] > 0)
                        bsignobs = true;
                }
                if (bsignobs == false)
                {
                    return 1;
                }
            }
            else if (sys == 5)
            {
                // QZSS checks bands 1, 2, 5 and 6, as in the record writer.
                if (header.exsats[RinexHeader.satno(data.Qzs.QzsObsevN[i].Prn, 5)] == 1) return 1;
                tempval = new double[header.qzss_obstypelist.Count];
                for (no = 0; no < header.qzss_obstypelist.Count; no++)
                {
                    tempval[no] = 0;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("C1C")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].C1;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("L1C")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].L1;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("S1C")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].S1;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("D1C")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].D1;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("C1P")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].P1;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("L1P")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].L1P;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("S1P")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].S1P;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("D1P")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].D1P;
                }

                if ((cnt = header.qzss_obstypelist.IndexOf("L2X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].L2;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("C2X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].P2;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("S2X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].S2;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("D2X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].D2;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("L5X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].L5;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("C5X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].P5;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("D5X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].D5;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("S5X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].S5;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("L6X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].L6;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("C6X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].P6;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("D6X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].D6;
                }
                if ((cnt = header.qzss_obstypelist.IndexOf("S6X")) >= 0)
                {
                    tempval[cnt] = data.Qzs.QzsObsevN[i].S6;
                }

                bool bsignobs = false;
                for (no = 0; no < header.qzss_obstypelist.Count; no++)
                {
                    if (tempval[no] > 0)
                        bsignobs = true;
                }
                if (bsignobs == false)
                {
                    return 1;
                }

            }
            // Reached when the satellite has a positive value. Also reached for a sys value
            // outside 0 to 5, which is never rejected.
            return 0;
        }
        /// <summary>
        /// Writes a RINEX 3.02 navigation header. Here sys uses 1 to 6 for G, R, C, E, S and J,
        /// unlike the 0 to 5 indices used elsewhere in this class. Any other value, including 0,
        /// writes the mixed type. The ionospheric and UTC lines are left out for BeiDou (3), and
        /// leap seconds are written only when a non-negative value is found.
        /// </summary>
        public static void WriteNfileHeadEx(StreamWriter f, NFileHeader NFHeader, RinexHeader oheader, int sys)
        {
            // The mixed label is the default and is kept for every sys value not matched below.
            string sss = "M: Mixed";
            // A null writer returns before anything is written.
            if (f == null) return;
            if (sys == 1)
            {
                sss = "G: GPS";
            }
            else if (sys == 2)
            {
                sss = "R: GLONASS";
            }
            else if (sys == 3)
            {
                sss = "C: BDS";
            }
            else if (sys == 4)
            {
                sss = "E: GALILEO";
            }
            else if (sys == 5)
            {
                sss = "S: SBAS";
            }
            else if (sys == 6)
            {
                sss = "J: QZSS";
            }
            // Version and file type are fixed text taking the first 40 columns. The system name
            // fills the next 20.
            f.Write("     3.02           N: GNSS NAV DATA    ");
            f.Write(sss.PadRight(20));
            f.Write("RINEX VERSION / TYPE\r\n");
            f.Write(oheader.nameOfPGM.PadRight(20));
            f.Write(oheader.nameOfAgency.PadRight(20));
            // The run date is UTC as "yyyyMMdd HHmmss UTC", 19 characters padded to 20. The
            // observation header uses local time in a different layout.
            f.Write((DateTime.UtcNow.ToString("yyyyMMdd HHmmss") + " UTC ").PadRight(20));
            f.Write("PGM / RUN BY / DATE".PadRight(20));
            f.Write("\r\n");
            // Holds the leap second count to write, or -1 when none is to be written.
            double tmp;
            // Ionospheric and UTC correction lines are written for every sys value except 3.
            if (sys != 3)
            {
                // The GPSA line is written only when A0 is nonzero, so A1 to A3 are dropped
                // whenever A0 is zero.
                if (NFHeader.A0 != 0)
                {
                    // Each value uses .NET "e4", which writes a three-digit exponent. Example:
                    // 1.1176e-008 in a 13-column field. The Replace calls turn it into
                    // "1.1176D-08", removing one character per value. The line then measures 5 +
                    // 4×12 + 7 = 60 columns, so the label lands at column 61 only after both
                    // replacements.
                    string lint = "GPSA " + NFHeader.A0.ToString("e4").PadLeft(13) + NFHeader.A1.ToString("e4").PadLeft(13) + NFHeader.A2.ToString("e4").PadLeft(13) + NFHeader.A3.ToString("e4").PadLeft(13) + " ".PadLeft(7);
                    lint = lint.Replace("e+0", "D+");
                    lint = lint.Replace("e-0", "D-");
                    f.Write(lint + "IONOSPHERIC CORR    \r\n");
                }
                // The GPSB line follows the same rules and width arithmetic as GPSA, keyed on B0.
                if (NFHeader.B0 != 0)
                {
                    string lint = "GPSB " + NFHeader.B0.ToString("e4").PadLeft(13) + NFHeader.B1.ToString("e4").PadLeft(13) + NFHeader.B2.ToString("e4").PadLeft(13) + NFHeader.B3.ToString("e4").PadLeft(13) + " ".PadLeft(7);
                    lint = lint.Replace("e+0", "D+");
                    lint = lint.Replace("e-0", "D-");
                    f.Write(lint + "IONOSPHERIC CORR    \r\n");
                }
                // The time correction line is written when any one of its four values is nonzero.
                if (NFHeader.UTC_A0 != 0 || NFHeader.UTC_A1 != 0 || NFHeader.UTC_T != 0 || NFHeader.UTC_W != 0)
                {
                    // The widths are 5 + 18 + 17 + 7 + 5 + 10 = 62. The two exponent replacements
                    // remove one character each, bringing the line to 60. T and W are written with
                    // plain ToString.
                    string lint = "GPUT " + NFHeader.UTC_A0.ToString("e10").PadLeft(18) + NFHeader.UTC_A1.ToString("e9").PadLeft(17) + NFHeader.UTC_T.ToString().PadLeft(7) + NFHeader.UTC_W.ToString().PadLeft(5) + " ".PadLeft(10);
                    lint = lint.Replace("e+0", "D+");
                    lint = lint.Replace("e-0", "D-");
                    f.Write(lint + "DELTA-UTC: A0,A1,T,W\r\n");
                }
            }
            // The navigation header's own count wins. The observation header's count is used only
            // when the first is zero, and with both zero nothing is written.
            tmp = -1;
            if (NFHeader.LeapSeconds != 0)
            {
                tmp = NFHeader.LeapSeconds;
            }
            else if (oheader.leapSeconds != 0)
            {
                tmp = oheader.leapSeconds;
            }
            // For BeiDou a count of 14 or more is reduced by 14. Example: 18 becomes 4. A smaller
            // count is kept as it is.
            if (sys == 3)
            {
                if (tmp >= 14)
                {
                    tmp -= 14;
                }
            }
            // The line is written only for a non-negative count. After the BeiDou reduction a
            // written 0 is possible, for example from 14.
            if (tmp >= 0)
            {
                f.Write(tmp.ToString().PadLeft(6));
                f.Write("".PadLeft(54));
                f.Write("LEAP SECONDS".PadRight(20));
                f.Write("\r\n");
            }
            // END OF HEADER with 60 blank data columns closes the header.
            f.Write("".PadLeft(60));
            f.Write("END OF HEADER".PadRight(20));
            f.Write("\r\n");
        }
        /// <summary>
        /// Writes the header for a mixed file by passing sys 0. The correction lines are included,
        /// and no BeiDou leap second reduction is made.
        /// </summary>
        public static void WriteNfileHead(StreamWriter f, NFileHeader NFHeader, RinexHeader oheader)
        {
            WriteNfileHeadEx(f, NFHeader, oheader, 0);
        }
        /// <summary>
        /// Writes one GPS ephemeris as eight lines: an epoch line with the satellite, clock time
        /// and three clock terms, then seven lines of four values each. Values are formatted with
        /// "e12" and then given D exponents.
        /// </summary>
        public static void WriteOneNavData(NavData one, StreamWriter fs)
        {
            if (fs == null) return;
            // The clock time is built from week lWeek and seconds lToc through GPStime. Only whole
            // seconds of the resulting DateTime are printed.
            GPStime gpsstarttime = new GPStime((int)one.lWeek, one.lToc);
            DateTime dtime = gpsstarttime.datetime;
            int year = dtime.Year;
            // "e12" gives a mantissa with 12 decimals and a three-digit exponent, 19 characters
            // for a positive value or 20 for a negative one, right-aligned in 20 columns.
            // Replacing "e+0" and "e-0" removes one character, so each value ends up 19 columns
            // wide. Example: 1.5e-4 becomes " 1.500000000000D-04".
            string datetoexcel = string.Format("G{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}", one.ulPRN, year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute, dtime.Second, one.dAf0, one.dAf1, one.dAf2);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Orbit lines start with 4 blanks and hold four values, 4 + 4×19 = 80 columns after
            // replacement. Integer fields such as IODE go through the same "e12" format.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Third line: dCuc, dE, dCus and dSqr_A, in that order.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Fourth line: lToe, dCic, dOmega and dCis.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Fifth line: dI, dCrc, dW and dOmegaDot.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Sixth line: dIdot, iL2, ulRefWeek as stored, and iL2p.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.iL2, one.ulRefWeek, one.iL2p);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Seventh line: dSatPrec, iSatHealth, dTGD and dIODC.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth, one.dTGD, one.dIODC);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // The last line holds tom and Fit_Interval, followed by two blank fields of 19
            // columns. Those blanks match the width the values have after the replacement.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}", one.tom, one.Fit_Interval, "", "");
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
        }
        /// <summary>
        /// Writes one GLONASS ephemeris as four lines. Values go through GetEString, which writes a
        /// two-digit exponent with E, so no D replacement is applied here.
        /// </summary>
        public static void WriteOneGLONav(GLONav one, StreamWriter fs)
        {
            if (fs == null) return;
            string lint;
            DateTime dtime = one.referenceTime.datetime;
            // The first line is the PRN, the reference time to whole seconds, and TauN, GammaN and
            // Tk. The next three lines each start with 4 blanks and hold x, u, xls, status; then
            // y, v, yls, channel; then z, w, zls, rundays.
            lint = string.Format("R{0,2:00}", one.prn) + dtime.ToString(" yyyy MM dd HH mm ss") + GetEString(one.TauN) + GetEString(one.GammaN) + GetEString(one.Tk) + "\r\n    " + GetEString(one.x) + GetEString(one.u) + GetEString(one.xls) + GetEString(one.status) + "\r\n    " + GetEString(one.y) + GetEString(one.v) + GetEString(one.yls) + GetEString(one.channel) + "\r\n    " + GetEString(one.z) + GetEString(one.w) + GetEString(one.zls) + GetEString(one.rundays) + "\r\n";
            fs.Write(lint);
        }
        /// <summary>
        /// Formats a value with 12 decimals and a two-digit exponent, padded to 19 columns.
        /// Example: 0.5 gives "5.000000000000E-01", 18 characters, so one leading blank is added.
        /// -0.5 fills all 19 columns with no blank.
        /// </summary>
        static string GetEString(double va)
        {
            return string.Format("{0:0.000000000000E+00}",va).PadLeft(19);
        }
        /// <summary>
        /// Writes one QZSS ephemeris in the same eight-line layout as GPS. The letter is J, and the
        /// number comes from Constant.GetSatPrn_I applied to ulPRN.
        /// </summary>
        public static void WriteOneQzsNav(NavData one, StreamWriter fs)
        {
            if (fs == null) return;
            GPStime gpsstarttime = new GPStime((int)one.lWeek, one.lToc);
            DateTime dtime = gpsstarttime.datetime;
            int year = dtime.Year;
            // The epoch line matches the GPS one except for the letter and the PRN source. The
            // replacement steps that follow give the same 19-column fields.
            string datetoexcel = string.Format("J{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}", Constant.GetSatPrn_I((int)one.ulPRN), year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute, dtime.Second, one.dAf0, one.dAf1, one.dAf2);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Orbit lines two to eight carry the same fields, in the same order, as
            // WriteOneNavData.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.iL2, one.ulRefWeek, one.iL2p);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth, one.dTGD, one.dIODC);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}", one.tom, one.Fit_Interval, "", "");
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
        }
        /// <summary>
        /// Writes one BeiDou ephemeris in eight lines with letter C. Lines six to eight differ from
        /// GPS: they carry SigType, an adjusted week, deltnDot, two group delays, IODC, ISC1 and
        /// Adot.
        /// </summary>
        public static void WriteOneCMPNavData(CMPNav one, StreamWriter fs)
        {
            if (fs == null) return;
            // The clock time is built through GPStime from lWeek and lToc, the same way as for GPS
            // records.
            GPStime gpsstarttime = new GPStime((int)one.lWeek, one.lToc);
            DateTime dtime = gpsstarttime.datetime;
            int year = dtime.Year;
            string datetoexcel = string.Format("C{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}", one.ulPRN, year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute, dtime.Second, one.dAf0, one.dAf1, one.dAf2);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // SigType takes the place GPS uses for iL2, and deltnDot takes the fourth field. A
            // ulRefWeek of 1356 or more is reduced by 1356, for example 2200 becomes 844; smaller
            // weeks are written unchanged.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.SigType, one.ulRefWeek >= 1356 ? one.ulRefWeek - 1356 : one.ulRefWeek, one.deltnDot);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Both group delays are written, dTGD and then dTGD2.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth, one.dTGD, one.dTGD2);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // The eighth line holds four values, tom, dIODC, ISC1 and Adot, with no blank fields.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.tom, one.dIODC, one.ISC1, one.Adot);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);

        }
        /// <summary>
        /// Writes one Galileo ephemeris in eight lines with letter E. The sixth line carries
        /// dataSource, the week and a zero. The seventh carries two group delays from the dTGD
        /// array, and the eighth carries tom and a zero.
        /// </summary>
        public static void WriteOneGALNavData(GALNav one, StreamWriter fs)
        {
            if (fs == null)
                return;
            GPStime gpsstarttime = new GPStime((int)one.lWeek, one.lToc);
            DateTime dtime = gpsstarttime.datetime;
            int year = dtime.Year;
            string datetoexcel = string.Format("E{0,02:d2} {1,04:d4} {2,02:d2} {3,2:d2} {4,2:d2} {5,2:d2} {6,2:d2}{7,20:e12}{8,20:e12}{9,20:e12}", one.ulPRN, year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute, dtime.Second, one.dAf0, one.dAf1, one.dAf2);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // dataSource takes the place GPS uses for iL2, and the fourth field is a literal 0
            // formatted like the others.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.dataSource,one.ulRefWeek,0);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // Reads dTGD[0] and dTGD[1], so the array must hold at least two entries.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth,one.dTGD[0],one.dTGD[1]);
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);
            // The last line holds tom and a 0, followed by two blank fields of 19 columns.
            datetoexcel = string.Format("    {0,20:e12}{1,20:e12}{2,19}{3,19}",one.tom,0, "", "");
            datetoexcel = datetoexcel.Replace("e+0", "D+");
            datetoexcel = datetoexcel.Replace("e-0", "D-");
            fs.WriteLine(datetoexcel);

        }

        /// <summary>
        /// Position in the interval list used by WriteKinematic. It persists between calls and
        /// between files until RestartKinematic sets it back to 0.
        /// </summary>
        public static int ikinematic = 0;
        /// <summary>
        /// True once the current interval's site record has been written. It is cleared when the
        /// epochs leave the interval.
        /// </summary>
        public static bool stopflg = false;
        /// <summary>
        /// True once the moving event has been written for the current stretch outside an interval.
        /// It is cleared when a site record is written.
        /// </summary>
        public static bool goflg = false;
        /// <summary>
        /// Read only by WriteHeader, where it chooses the antenna type and the height written in
        /// the delta line.
        /// </summary>
        public static bool brivelio = false;
        /// <summary>
        /// Progress event raised by SaveRinexOfile3x before each interval and once at the end.
        /// </summary>
        public static event ConStepEvent ConvertStepMsg;
        /// <summary>
        /// Call before feeding a new epoch sequence to WriteKinematic. Without it the index and
        /// flags left by the previous run carry over, and records for earlier intervals are not
        /// written.
        /// </summary>
        public static void RestartKinematic()
        {
            ikinematic = 0;
            stopflg = false;
            goflg = false;

        }
    }  //END
}
