/*
 * Writes RINEX 2.10 text output from decoded GNSS data: an observation file with a header and
 * per-epoch records for GPS, GLONASS, BeiDou, Galileo, SBAS and QZSS, and separate navigation
 * files for GPS, GLONASS, BeiDou and Galileo ephemerides. The writer methods take a StreamWriter
 * the caller has already opened, and they return without output when it is null; only
 * SaveRinexOfile closes it. SaveRinexOfile calls WriteHead once and then WriteOneEpochObserv for
 * each epoch, and it puts site-occupation event records between the time intervals it is given.
 * WriteKinematic is a second, per-epoch event writer whose position lives in static fields, so
 * RestartKinematic must run before each new file. A navigation file is made by calling the
 * matching header method once and then the matching single-record method for each ephemeris.
 */
using GNSSBase.BaseCls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RinexProcess
{
    /// <summary>
    /// Every member is static, so the event, the kinematic cursor and the flags below are shared by
    /// all callers in the process; two conversions that run interleaved would move the same
    /// WriteKinematic cursor.
    /// </summary>
    public class Rinex2Builder
    {
        /// <summary>
        /// SaveRinexOfile raises this with a null sender: once before each interval with (index,
        /// total) and once at the end with (total, total), so a subscriber can show progress. When
        /// nobody has subscribed, nothing is raised.
        /// </summary>
        public static event ConStepEvent ConvertStepMsg;

        /// <summary>
        /// Index into the interval list that WriteKinematic is tracking. It only ever increases.
        /// Once it reaches the list's count, WriteKinematic returns at its range check and writes
        /// nothing more.
        /// </summary>
        public static int ikinematic = 0;

        /// <summary>
        /// True once WriteKinematic has written the new-site block for the current interval. It
        /// keeps that block from repeating on every epoch inside the interval, and it tells the
        /// next out-of-interval epoch to advance ikinematic.
        /// </summary>
        public static bool stopflg = false;

        /// <summary>
        /// True after a start-moving event has been written. It keeps later epochs that fall
        /// outside every interval from writing that event again; writing a new-site block clears
        /// it.
        /// </summary>
        public static bool goflg = false;

        /// <summary>
        /// Chooses which antenna fields WriteHead uses. When true, the ANT # / TYPE line takes
        /// rinexantennaType and DELTA H comes from deltaH_ or verticalH, chosen by reduceToPhase.
        /// When false, the line takes antennaType and DELTA H is deltaH_ plus antoffset.
        /// </summary>
        public static bool brivelio = false;

        /// <summary>
        /// Puts the WriteKinematic cursor and both flags back to their start values. Call it before
        /// the first epoch of a new file, or the position and flags left by the previous file carry
        /// over.
        /// </summary>
        public static void RestartKinematic()
        {
            ikinematic = 0;
            stopflg = false;
            goflg = false;
        }
        /// <summary>
        ///写头文件
        /// </summary>
        /// <param name="header"></param>
        /// <param name="f"></param>
        public static void WriteHead(RinexHeader header, StreamWriter f)
        {
            // Writes the whole observation header in RINEX 2 order and ends with END OF HEADER.
            // Each string field used must be non-null, because PadRight is called on it directly.
            // The method also writes back header.defaultSatelliteSystem.
            if (f == null)
            {
                return;
            }

            // Each header line is 60 data columns followed by a 20-column label. Here that is the
            // version right-aligned in 9, 11 blanks, the file type in 20 and the system in 20.
            // PadRight never truncates, so a field longer than its width pushes the label to the
            // right.
            f.Write(header.rinexVersion.PadLeft(9));
            f.Write("".PadLeft(11));
            f.Write(header.rinexFileType.PadRight(20));

            // Counts the active systems. A value of 1 in RUsedSys_Act marks a system as active.
            // Index 0 is GPS, 1 GLONASS, 2 BeiDou, 3 Galileo, 4 SBAS and 5 QZSS, and the same
            // order is used for every per-system check in this class.
            int n = 0;

            for (int i = 0; i < header.RUsedSys_Act.Length; i++)
            {
                if (header.RUsedSys_Act[i] == 1)
                {
                    n++;
                }
            }
            // More than one active system gives the mixed label. With exactly one, the matching
            // branch below sets its letter. With none, defaultSatelliteSystem keeps whatever the
            // header already held.
            if (n > 1)
            {
                header.defaultSatelliteSystem = "M (MIXED)";
            }
            else
            {
                if (header.RUsedSys_Act[0] == 1)
                {
                    header.defaultSatelliteSystem = "G (GPS)";
                }
                if (header.RUsedSys_Act[1] == 1)
                {
                    header.defaultSatelliteSystem = "R (GLONASS)";
                }
                if (header.RUsedSys_Act[2] == 1)
                {
                    header.defaultSatelliteSystem = "C (COMPASS)";
                }
                if (header.RUsedSys_Act[3] == 1)
                {
                    header.defaultSatelliteSystem = "E (GALILEO)";
                }
                if (header.RUsedSys_Act[4] == 1)
                {
                    header.defaultSatelliteSystem = "S (SBAS)";
                }
                if (header.RUsedSys_Act[5] == 1)
                {
                    header.defaultSatelliteSystem = "J (QZSS)";
                }
            }
            f.Write(header.defaultSatelliteSystem.PadRight(20));
            f.Write("RINEX VERSION / TYPE".PadRight(20));
            f.Write("\r\n");

            // Fixed comment line that explains the system letters, padded to 60 columns before its
            // COMMENT label.
            f.Write("BLANK OR G = GPS,  R = GLONASS,  E = GALILEO,  M = MIXED".PadRight(60));
            f.Write("COMMENT".PadRight(20));
            f.Write("\r\n");

            f.Write(header.nameOfPGM.PadRight(20));
            f.Write(header.nameOfAgency.PadRight(20));
            // The run date is the local clock at the moment of writing, formatted as dd-MM-yy
            // HH:mm (14 characters) and padded to 20.
            f.Write(DateTime.Now.ToString("dd-MM-yy HH:mm").PadRight(20));
            f.Write("PGM / RUN BY / DATE".PadRight(20));
            f.Write("\r\n");

            // Pads by bytes rather than characters so the label lands at byte column 60 when the
            // default encoding uses more than one byte for some characters. Example: a name with 4
            // two-byte characters padded to 60 characters counts 64 bytes, so len = 56 and the
            // name is padded to 56 characters, which is 60 bytes.
            int len = 120 - Encoding.Default.GetByteCount(header.markerName.PadRight(60));
            // When the padded name already takes 120 or more bytes, no positive width is left. The
            // width then falls back to 60 and the label is pushed further right.
            len = len <= 0 ? 60 : len;
            f.Write(header.markerName.PadRight(len));
            f.Write("MARKER NAME".PadRight(20));
            f.Write("\r\n");

            // Same byte-aware padding as the marker name, applied to the marker number's string
            // form.
            len = 120 - Encoding.Default.GetByteCount(header.markerNumber.ToString().PadRight(60));
            len = len <= 0 ? 60 : len;
            f.Write(header.markerNumber.ToString().PadRight(len));
            f.Write("MARKER NUMBER".PadRight(20));
            f.Write("\r\n");

            f.Write(header.observer.PadRight(20));
            f.Write(header.agency.PadRight(20));
            f.Write("".PadLeft(20));
            f.Write("OBSERVER / AGENCY".PadRight(20));
            f.Write("\r\n");

            f.Write(header.receiverNumber.PadRight(20));
            f.Write(header.receiverType.PadRight(20));
            f.Write(header.receiverVersion.PadRight(20));
            f.Write("REC # / TYPE / VERS".PadRight(20));
            f.Write("\r\n");

            f.Write(header.antennaNumber.PadRight(20));
            bool flg = header.antennaType.ToLower() == "unkown";
            // The brivelio switch picks rinexantennaType over antennaType for the 20-column
            // antenna type field. The serial number and a 20-blank field surround it.
            if (brivelio)
            {
                f.Write(header.rinexantennaType.PadRight(20));
            }
            else
            {
                f.Write(header.antennaType.PadRight(20));
            }
            f.Write("".PadRight(20));
            f.Write("ANT # / TYPE".PadRight(20));
            f.Write("\r\n");

            // X, Y and Z use four decimals in 14-column fields: 42 columns, then 18 blanks, then
            // the label.
            f.Write(header.approxPosX.ToString("#0.0000").PadLeft(14));
            f.Write(header.approxPosY.ToString("#0.0000").PadLeft(14));
            f.Write(header.approxPosZ.ToString("#0.0000").PadLeft(14));
            f.Write("".PadLeft(18));
            f.Write("APPROX POSITION XYZ".PadRight(20));
            f.Write("\r\n");


            // The height written under brivelio is deltaH_ when reduceToPhase is set and verticalH
            // otherwise. Without brivelio it is the sum deltaH_ + antoffset, e.g. 1.5000 + 0.0800
            // prints 1.5800.
            if (brivelio)
            {
                if (header.reduceToPhase)
                {
                    f.Write(header.deltaH_.ToString("#0.0000").PadLeft(14));
                }
                else
                {
                    f.Write(header.verticalH.ToString("#0.0000").PadLeft(14));
                }
            }
            else
            {
                f.Write((header.deltaH_ + header.antoffset).ToString("#0.0000").PadLeft(14));
            }
            f.Write(header.deltaE.ToString("#0.0000").PadLeft(14));
            f.Write(header.deltaN.ToString("#0.0000").PadLeft(14));
            f.Write("".PadLeft(18));
            f.Write("ANTENNA: DELTA H/E/N".PadRight(20));
            f.Write("\r\n");
            // The L1 and L2 wavelength factors come from the header as strings right-aligned in 6
            // columns. The third 6-column field is a fixed 0.
            f.Write(header.fullCycleFlagL1.PadLeft(6));
            f.Write(header.fullCycleFlagL2.PadLeft(6));
            f.Write("0".PadLeft(6));
            f.Write("".PadLeft(42));
            f.Write("WAVELENGTH FACT L1/2".PadRight(20));
            f.Write("\r\n");

            // Builds the union of observation-type flags over the active systems: entry k is
            // nonzero when any active system records type k. The 28 entries are four groups of
            // seven (code, phase, strength, Doppler), each ordered by frequency slot as first 1,
            // second 1, 2, 5, 7, 8, 6.
            int nObsTypes = 0;
            int[] sumObsType = new int[28];
            for (int i = 0; i < 28; i++)
            {
                if (header.RUsedSys_Act[0] == 1)
                {
                    sumObsType[i] |= header.gpsObsType[i];
                }
                if (header.RUsedSys_Act[1] == 1)
                {
                    sumObsType[i] |= header.gloObsType[i];
                }
                if (header.RUsedSys_Act[2] == 1)
                {
                    sumObsType[i] |= header.cmpObsType[i];
                }
                if (header.RUsedSys_Act[3] == 1)
                {
                    sumObsType[i] |= header.galObsType[i];
                }
                if (header.RUsedSys_Act[4] == 1)
                {
                    sumObsType[i] |= header.sbsObsType[i];
                }
                if (header.RUsedSys_Act[5] == 1)
                {
                    sumObsType[i] |= header.qzsObsType[i];
                }
            }
            // Labels follow flag index order. For phase, strength and Doppler the two slot-1 flags
            // share one label (L1, S1, D1), so 28 flags give at most 25 labels.
            // WriteOneEpochObserv writes its columns in this same order with the same merging,
            // which keeps each record aligned with this list, so a change here needs the same
            // change in every system block there.
            string obsTypes = "";
            if (sumObsType[0] != 0)
            {
                obsTypes += "C1".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[1] != 0)
            {
                obsTypes += "P1".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[2] != 0)
            {
                obsTypes += "P2".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[3] != 0)
            {
                obsTypes += "C5".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[4] != 0)
            {
                obsTypes += "C7".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[5] != 0)
            {
                obsTypes += "C8".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[6] != 0)
            {
                obsTypes += "C6".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[7] != 0 || sumObsType[8] != 0)
            {
                obsTypes += "L1".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[9] != 0)
            {
                obsTypes += "L2".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[10] != 0)
            {
                obsTypes += "L5".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[11] != 0)
            {
                obsTypes += "L7".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[12] != 0)
            {
                obsTypes += "L8".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[13] != 0)
            {
                obsTypes += "L6".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[14] != 0 || sumObsType[15] != 0)
            {
                obsTypes += "S1".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[16] != 0)
            {
                obsTypes += "S2".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[17] != 0)
            {
                obsTypes += "S5".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[18] != 0)
            {
                obsTypes += "S7".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[19] != 0)
            {
                obsTypes += "S8".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[20] != 0)
            {
                obsTypes += "S6".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[21] != 0 || sumObsType[22] != 0)
            {
                obsTypes += "D1".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[23] != 0)
            {
                obsTypes += "D2".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[24] != 0)
            {
                obsTypes += "D5".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[25] != 0)
            {
                obsTypes += "D7".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[26] != 0)
            {
                obsTypes += "D8".PadLeft(6);
                nObsTypes++;
            }
            if (sumObsType[27] != 0)
            {
                obsTypes += "D6".PadLeft(6);
                nObsTypes++;
            }

            // The first row carries the number of types in 6 columns; continuation rows carry 6
            // blanks instead.
            int rnobs = nObsTypes;
            // Nine labels of 6 columns fit in the 54 columns left after the count. Rows are the
            // ceiling of types / 9: 9 types give 1 row, 11 give 2. With no types, rows is 0 and no
            // TYPES OF OBSERV line is written.
            int rows = (nObsTypes % 9 == 0) ? (nObsTypes / 9) : (nObsTypes / 9 + 1);
            for (int row = 0; row < rows; row++)
            {
                string str = "";
                if (row == 0)
                {
                    f.Write(rnobs.ToString().PadLeft(6));
                }
                else
                {
                    f.Write("  ".PadLeft(6));
                }
                // Every row except the last takes exactly 54 characters of the label string. The
                // last takes what remains and is padded to 54. Example: 11 types give row 1 twelve
                // characters plus 6 × (18 − 11) = 42 blanks.
                if (row < rows - 1)
                {
                    str = obsTypes.Substring(row * 54, 54);
                }
                else
                {
                    str = obsTypes.Substring(row * 54, (obsTypes.Length - row * 54));
                    if ((rows * 9 - nObsTypes) != 0)
                    {
                        str += "  ".PadLeft(6 * (rows * 9 - nObsTypes));
                    }
                }
                // The label ends in a trailing space plus the line break, which completes the
                // 20-column label area.
                str += "# / TYPES OF OBSERV \r\n";
                f.Write(str);
            }

            // The interval prints with three decimals right-aligned in 10 columns, followed by 50
            // blanks before the label.
            f.Write(header.dataInterval.ToString("#0.000").PadLeft(10));
            f.Write("".PadLeft(50));
            f.Write("INTERVAL".PadRight(20));
            f.Write("\r\n");

            // Year, month, day, hour and minute each take 6 columns. Seconds include milliseconds:
            // 5 s and 500 ms print 5.5000000 in 13 columns. The time system field is the literal
            // GPS.
            f.Write(header.timeOfFirstObs.Year.ToString().PadLeft(6));
            f.Write(header.timeOfFirstObs.Month.ToString().PadLeft(6));
            f.Write(header.timeOfFirstObs.Day.ToString().PadLeft(6));
            f.Write(header.timeOfFirstObs.Hour.ToString().PadLeft(6));
            f.Write(header.timeOfFirstObs.Minute.ToString().PadLeft(6));
            f.Write((header.timeOfFirstObs.Second + header.timeOfFirstObs.Millisecond / 1000.0).ToString("#0.0000000").PadLeft(13));
            f.Write("GPS".PadLeft(8));
            f.Write("".PadLeft(9));
            f.Write("TIME OF FIRST OBS".PadRight(20));
            f.Write("\r\n");

            // Same layout as the first-observation line, filled from timeOfLastObs.
            f.Write(header.timeOfLastObs.Year.ToString().PadLeft(6));
            f.Write(header.timeOfLastObs.Month.ToString().PadLeft(6));
            f.Write(header.timeOfLastObs.Day.ToString().PadLeft(6));
            f.Write(header.timeOfLastObs.Hour.ToString().PadLeft(6));
            f.Write(header.timeOfLastObs.Minute.ToString().PadLeft(6));
            f.Write((header.timeOfLastObs.Second + header.timeOfLastObs.Millisecond / 1000.0).ToString("#0.0000000").PadLeft(13));
            f.Write("GPS".PadLeft(8));
            f.Write("".PadLeft(9));
            f.Write("TIME OF LAST OBS".PadRight(20));
            f.Write("\r\n");

            // rcvClockOffs is already a string and is only right-aligned in 6 columns.
            f.Write(header.rcvClockOffs.PadLeft(6));
            f.Write("".PadLeft(54));
            f.Write("RCV CLOCK OFFS APPL".PadRight(20));
            f.Write("\r\n");

            // The LEAP SECONDS line is left out entirely when the value is zero.
            if (header.leapSeconds != 0)
            {
                f.Write(header.leapSeconds.ToString().PadLeft(6));
                f.Write("".PadLeft(54));
                f.Write("LEAP SECONDS".PadRight(20));
                f.Write("\r\n");
            }

            // The satellite count adds the PRN list sizes of active systems only. BeiDou is
            // checked first and assigns rather than adds, which is equivalent because total starts
            // at 0.
            int total = 0;
            // 卫星根据配置生成
            if (header.RUsedSys_Act[2] == 1)
            {
                total = header.prn_bds_list.Count;
            }
            if (header.RUsedSys_Act[3] == 1)
            {
                total += header.prn_gal_list.Count;
            }
            if (header.RUsedSys_Act[1] == 1)
            {
                total += header.prn_glo_list.Count;
            }
            if (header.RUsedSys_Act[0] == 1)
            {
                total += header.prn_gps_list.Count;
            }
            if (header.RUsedSys_Act[4] == 1)
            {
                total += header.prn_sbas_list.Count;
            }
            if (header.RUsedSys_Act[5] == 1)
            {
                total += header.prn_qzs_list.Count;
            }

            f.Write(total.ToString().PadLeft(6));
            f.Write("".PadLeft(54));
            f.Write("# OF SATELLITES".PadRight(20));
            f.Write("\r\n");

            // Writes one PRN / # OF OBS block for each ofobs entry whose system is active. Entries
            // of inactive systems produce nothing.
            int nextType = 0, setTypeCount = 0, typePos = 0, j = 0;
            rows = 0;
            for (int i = 0; i < header.ofobs.ToArray().Length; i++)
            {
                // BDS
                if (header.ofobs[i].sys == (int)NaviSys.CMP && header.RUsedSys_Act[2] == 1)
                {
                    // Rows are sized from BeiDou's obstypelist count, nine counts per row.
                    // Example: 11 types give 2 rows, the second holding 2 counts.
                    int obsTypeCount = header.cmp_obstypelist.Count;
                    rows = (obsTypeCount % 9 == 0) ? (obsTypeCount / 9) : (obsTypeCount / 9 + 1);
                    for (int row = 0; row < rows; row++)
                    {
                        if (row == 0)
                        {
                            // The first row opens with the system letter right-aligned in 4
                            // columns and the PRN as two zero-padded digits (satno 7 gives "
                            // C07"), 6 columns in all. Continuation rows open with 6 blanks.
                            f.Write("C".PadLeft(4));
                            string prnText = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            f.Write(prnText);
                        }
                        else
                        {
                            f.Write("".PadLeft(6));
                        }

                        // For column typePos, the scan finds the (typePos+1)-th nonzero flag in
                        // this system's own flag array. Each row restarts the count from flag 0 so
                        // earlier rows' flags are counted again. Example: flags set at 0, 7 and 9
                        // give column 0 at j=0, column 1 at j=7 and column 2 at j=9.
                        for (setTypeCount = 0, nextType = 0, typePos = row * 9; typePos < Math.Min(obsTypeCount, (row + 1) * 9); typePos++)
                        {
                            for (j = nextType; j < 28; j++)
                            {
                                if (header.cmpObsType[j] != 0)
                                {
                                    setTypeCount++;
                                }

                                if (setTypeCount == (typePos + 1))
                                {
                                    nextType = j + 1;
                                    break;
                                }
                            }
                            // j reaches 28 only when the scan ran out of set flags before finding
                            // the wanted one; no count is written for that column then.
                            if (j < 28)
                            {
                                // The count is read from the entry's gpsObsType array at flag
                                // index j, for every system, and right-aligned in 6 columns.
                                string str = header.ofobs[i].gpsObsType[j].ToString();
                                f.Write(str.PadLeft(6));
                            }
                        }
                        // The last row is padded so the counts always span 54 columns. Example: 11
                        // types, row 1 holds 2 counts, giving 54 − 12 = 42 blanks.
                        if (row == rows - 1)
                        {
                            f.Write("".PadLeft(54 - ((obsTypeCount - 9 * row) * 6)));
                        }

                        // The label text ends in a space and is padded to 20 columns.
                        f.Write("PRN / # OF OBS ".PadRight(20));
                        f.Write("\r\n");
                    }
                }
                // GAL
                if (header.ofobs[i].sys == (int)NaviSys.GAL && header.RUsedSys_Act[3] == 1)
                {
                    // Galileo block: the same layout as BeiDou, with letter E, row count from
                    // gal_obstypelist and column flags from galObsType.
                    int obsTypeCount = header.gal_obstypelist.Count;
                    rows = (obsTypeCount % 9 == 0) ? (obsTypeCount / 9) : (obsTypeCount / 9 + 1);
                    for (int row = 0; row < rows; row++)
                    {
                        if (row == 0)
                        {

                            f.Write("E".PadLeft(4));
                            string prnText = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            f.Write(prnText);
                        }
                        else
                        {
                            f.Write("".PadLeft(6));
                        }

                        for (setTypeCount = 0, nextType = 0, typePos = row * 9; typePos < Math.Min(obsTypeCount, (row + 1) * 9); typePos++)
                        {
                            for (j = nextType; j < 28; j++)
                            {
                                if (header.galObsType[j] != 0)
                                {
                                    setTypeCount++;
                                }

                                if (setTypeCount == (typePos + 1))
                                {
                                    nextType = j + 1;
                                    break;
                                }
                            }
                            if (j < 28)
                            {
                                string str = header.ofobs[i].gpsObsType[j].ToString();
                                f.Write(str.PadLeft(6));
                            }
                        }
                        if (row == rows - 1)
                        {
                            f.Write("".PadLeft(54 - ((obsTypeCount - 9 * row) * 6)));
                        }

                        f.Write("PRN / # OF OBS ".PadRight(20));
                        f.Write("\r\n");
                    }
                }
                // GLO
                if (header.ofobs[i].sys == (int)NaviSys.GLO && header.RUsedSys_Act[1] == 1)
                {
                    // GLONASS block: letter R, rows from glo_obstypelist, column flags from
                    // gloObsType.
                    int obsTypeCount = header.glo_obstypelist.Count;
                    rows = (obsTypeCount % 9 == 0) ? (obsTypeCount / 9) : (obsTypeCount / 9 + 1);
                    for (int row = 0; row < rows; row++)
                    {
                        if (row == 0)
                        {
                            // OBS HEAD SATELLITE PRN
                            f.Write("R".PadLeft(4));
                            string prnText = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            f.Write(prnText);
                        }
                        else
                        {
                            f.Write("".PadLeft(6));
                        }

                        for (setTypeCount = 0, nextType = 0, typePos = row * 9; typePos < Math.Min(obsTypeCount, (row + 1) * 9); typePos++)
                        {
                            for (j = nextType; j < 28; j++)
                            {
                                if (header.gloObsType[j] != 0)
                                {
                                    setTypeCount++;
                                }

                                if (setTypeCount == (typePos + 1))
                                {
                                    nextType = j + 1;
                                    break;
                                }
                            }
                            if (j < 28)
                            {
                                string str = header.ofobs[i].gpsObsType[j].ToString();
                                f.Write(str.PadLeft(6));
                            }
                        }
                        if (row == rows - 1)
                        {
                            f.Write("".PadLeft(54 - ((obsTypeCount - 9 * row) * 6)));
                        }

                        f.Write("PRN / # OF OBS ".PadRight(20));
                        f.Write("\r\n");
                    }
                }
                // GPS
                if (header.ofobs[i].sys == (int)NaviSys.GPS && header.RUsedSys_Act[0] == 1)
                {
                    // GPS block: letter G, rows from gps_obstypelist, column flags from
                    // gpsObsType.
                    int obsTypeCount = header.gps_obstypelist.Count;
                    rows = (obsTypeCount % 9 == 0) ? (obsTypeCount / 9) : (obsTypeCount / 9 + 1);
                    for (int row = 0; row < rows; row++)
                    {
                        if (row == 0)
                        {
                            // OBS HEAD SATELLITE PRN
                            f.Write("G".PadLeft(4));
                            string prnText = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            f.Write(prnText);
                        }
                        else
                        {
                            f.Write("".PadLeft(6));
                        }

                        for (setTypeCount = 0, nextType = 0, typePos = row * 9; typePos < Math.Min(obsTypeCount, (row + 1) * 9); typePos++)
                        {
                            for (j = nextType; j < 28; j++)
                            {
                                if (header.gpsObsType[j] != 0)
                                {
                                    setTypeCount++;
                                }

                                if (setTypeCount == (typePos + 1))
                                {
                                    nextType = j + 1;
                                    break;
                                }
                            }
                            if (j < 28)
                            {
                                string str = header.ofobs[i].gpsObsType[j].ToString();
                                f.Write(str.PadLeft(6));
                            }
                        }
                        if (row == rows - 1)
                        {
                            f.Write("".PadLeft(54 - ((obsTypeCount - 9 * row) * 6)));
                        }

                        f.Write("PRN / # OF OBS ".PadRight(20));
                        f.Write("\r\n");
                    }
                }
                // SBAS
                if (header.ofobs[i].sys == (int)NaviSys.SBS && header.RUsedSys_Act[4] == 1)
                {
                    // SBAS block: letter S with satno as stored, rows from sbas_obstypelist,
                    // column flags from sbsObsType.
                    int obsTypeCount = header.sbas_obstypelist.Count;
                    rows = (obsTypeCount % 9 == 0) ? (obsTypeCount / 9) : (obsTypeCount / 9 + 1);
                    for (int row = 0; row < rows; row++)
                    {
                        if (row == 0)
                        {
                            // OBS HEAD SATELLITE PRN
                            f.Write("S".PadLeft(4));
                            string prnText = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            f.Write(prnText);
                        }
                        else
                        {
                            f.Write("".PadLeft(6));
                        }
                        for (setTypeCount = 0, nextType = 0, typePos = row * 9; typePos < Math.Min(obsTypeCount, (row + 1) * 9); typePos++)
                        {
                            for (j = nextType; j < 28; j++)
                            {
                                if (header.sbsObsType[j] != 0)
                                {
                                    setTypeCount++;
                                }

                                if (setTypeCount == (typePos + 1))
                                {
                                    nextType = j + 1;
                                    break;
                                }
                            }
                            if (j < 28)
                            {
                                string str = header.ofobs[i].gpsObsType[j].ToString();
                                f.Write(str.PadLeft(6));
                            }
                        }
                        if (row == rows - 1)
                        {
                            f.Write("".PadLeft(54 - ((obsTypeCount - 9 * row) * 6)));
                        }

                        f.Write("PRN / # OF OBS ".PadRight(20));
                        f.Write("\r\n");
                    }
                }
                // QZS
                if (header.ofobs[i].sys == (int)NaviSys.QZS && header.RUsedSys_Act[5] == 1)
                {
                    // QZSS block: letter J, rows from qzss_obstypelist, column flags from
                    // qzsObsType.
                    int obsTypeCount = header.qzss_obstypelist.Count;
                    rows = (obsTypeCount % 9 == 0) ? (obsTypeCount / 9) : (obsTypeCount / 9 + 1);
                    for (int row = 0; row < rows; row++)
                    {
                        if (row == 0)
                        {
                            // OBS HEAD SATELLITE PRN
                            f.Write("J".PadLeft(4));
                            string prnText = header.ofobs[i].satno.ToString().PadLeft(2, '0');
                            f.Write(prnText);
                        }
                        else
                        {
                            f.Write("".PadLeft(6));
                        }
                        for (setTypeCount = 0, nextType = 0, typePos = row * 9; typePos < Math.Min(obsTypeCount, (row + 1) * 9); typePos++)
                        {
                            for (j = nextType; j < 28; j++)
                            {
                                if (header.qzsObsType[j] != 0)
                                {
                                    setTypeCount++;
                                }

                                if (setTypeCount == (typePos + 1))
                                {
                                    nextType = j + 1;
                                    break;
                                }
                            }
                            if (j < 28)
                            {
                                string str = header.ofobs[i].gpsObsType[j].ToString();
                                f.Write(str.PadLeft(6));
                            }
                        }
                        if (row == rows - 1)
                        {
                            f.Write("".PadLeft(54 - ((obsTypeCount - 9 * row) * 6)));
                        }

                        f.Write("PRN / # OF OBS ".PadRight(20));
                        f.Write("\r\n");

                    }
                }
            }

            // The comment text depends on whether heights refer to the phase centre or the antenna
            // reference point. It must be at most 60 characters, because a negative PadLeft width
            // throws ArgumentOutOfRangeException.
            string obsHeadComment = header.reduceToPhase ? Constant.GARVIVEX_PHASE_CENTER : Constant.GARVIVEX_ANTENNA_REFERENCE;
            f.Write(obsHeadComment);
            f.Write("".PadLeft(60 - obsHeadComment.Length));
            f.Write("COMMENT             \r\n");

            // END OF HEADER is 60 blanks followed by the padded label. Epoch records may start
            // directly after it.
            f.Write("".PadLeft(60));
            f.Write("END OF HEADER".PadRight(20));
            f.Write("\r\n");
        }
        //保存O文件
        public static void SaveRinexOfile(StreamWriter fs, RinexHeader header, EpochObserv[] data, List<OneKinematic> listinfo)
        {
            // Writes a complete observation file: the header, then epochs split by the intervals
            // in listinfo, then it closes fs. Each pass filters data by time alone, so every epoch
            // is written exactly once only when listinfo is sorted by time with no overlaps. With
            // an empty listinfo only the header is written, one progress event (0, 0) is raised,
            // and the writer is closed.
            if (fs == null)//未建立或未打开
            {
                return;
            }

            WriteHead(header, fs);
            //初始化步长
            for (int i = 0; i < listinfo.Count; i++)
            {
                // Progress is reported before each interval, with the interval index and the total
                // count.
                if (ConvertStepMsg != null)
                {
                    ConvertStepMsg(null, new ConStepEventArgs(i, listinfo.Count, ""));
                }
                OneKinematic one_new = listinfo[i];
                OneKinematic one_old = null;
                // one_old holds the interval after the current one, or stays null for the last
                // interval; it bounds the gap written after this interval.
                if (i < (listinfo.Count - 1))
                {
                    one_old = listinfo[i + 1];
                }
                List<EpochObserv> alldata = new List<EpochObserv>();

                // Only the first pass writes the epochs strictly before the first interval's
                // start. Every later gap is covered by the previous pass, from its end to this
                // interval's start.
                if (i == 0)//从第一个观测时马达起始时间的观测值
                {
                    for (int j = 0; j < data.Length; j++)
                    {
                        if (data[j].EpochTime.datetime < one_new.starttime.datetime)
                        {
                            alldata.Add(data[j]);
                        }
                    }
                    for (int j = 0; j < alldata.Count; j++)
                    {
                        WriteOneEpochObserv(alldata[j], fs, header);
                    }
                }

                //马达起始时间 马达结束时间的观测值
                alldata = new List<EpochObserv>();
                for (int j = 0; j < data.Length; j++)
                {
                    // The interval is half-open: an epoch exactly at starttime belongs to it, and
                    // one exactly at endtime goes to the gap after it. Every pass scans the whole
                    // data array, so the cost grows with intervals × epochs.
                    if (data[j].EpochTime >= one_new.starttime && data[j].EpochTime.datetime < one_new.endtime.datetime)
                    {
                        alldata.Add(data[j]);
                    }
                }
                // An interval that holds no epochs writes no event records at all, so no site
                // change appears for it.
                if (alldata.Count != 0)
                {
                    // Event record: the 26-character date, epoch flag 3 (new site occupation) and
                    // 4 special records that follow: MARKER NAME, APPROX POSITION XYZ, ANTENNA:
                    // DELTA H/E/N and one COMMENT line. The count must match the lines written
                    // below.
                    fs.WriteLine(GetRinexString(one_new.starttime.datetime) + "  3  4");
                    // The interval's marker name is padded by characters to 60, unlike the
                    // byte-aware padding in WriteHead.
                    fs.Write(one_new.markername.PadRight(60));
                    fs.Write("MARKER NAME\r\n");
                    fs.Write(one_new.X.ToString("#0.0000").PadLeft(14));
                    fs.Write(one_new.Y.ToString("#0.0000").PadLeft(14));
                    fs.Write(one_new.Z.ToString("#0.0000").PadLeft(14));
                    fs.Write("".PadLeft(18));
                    fs.Write("APPROX POSITION XYZ \r\n");
                    fs.Write(one_new.deltaH.ToString("#0.0000").PadLeft(14));
                    fs.Write(one_new.deltaE.ToString("#0.0000").PadLeft(14));
                    fs.Write(one_new.deltaN.ToString("#0.0000").PadLeft(14));
                    fs.Write("".PadLeft(18));
                    fs.Write("ANTENNA: DELTA H/E/N\r\n");
                    fs.WriteLine("          --> THIS IS THE START OF A NEW SITE <--           COMMENT");
                    // The occupation's epochs follow the event block, in data order.
                    for (int j = 0; j < alldata.Count; j++)
                    {
                        WriteOneEpochObserv(alldata[j], fs, header);
                    }
                    // An event at the interval's endtime with flag 2 (start moving antenna) and 1
                    // following record, the comment line below.
                    fs.WriteLine(GetRinexString(one_new.endtime.datetime) + "  2  1");
                    fs.WriteLine("            *** FROM NOW ON KINEMATIC DATA! ***             COMMENT");
                }

                    //马达结束时间 下一个马达起始时间的观测值
                    alldata = new List<EpochObserv>();
                    //以下if处理最后一个观测物后一个时段没数据，读取下面的数据
                    if (one_old != null)
                    {
                        // Gap after this interval: epochs from its end up to, but not including,
                        // the next interval's start.
                        for (int j = 0; j < data.Length; j++)
                        {
                            if (data[j].EpochTime.datetime >= one_new.endtime.datetime && data[j].EpochTime.datetime < one_old.starttime.datetime)
                            {
                                alldata.Add(data[j]);
                            }
                        }
                    }
                    else
                    {
                        // After the last interval, every epoch at or after its end is written, so
                        // trailing data is not lost.
                        for (int j = 0; j < data.Length; j++)
                        {
                            if (data[j].EpochTime.datetime >= one_new.endtime.datetime)
                            {
                                alldata.Add(data[j]);
                            }
                        }
                    }
                    for (int j = 0; j < alldata.Count; j++)
                    {
                        WriteOneEpochObserv(alldata[j], fs, header);
                    }
            }

            // Final progress event with index equal to total, which signals completion.
            if (ConvertStepMsg != null)
            {
                ConvertStepMsg(null, new ConStepEventArgs(listinfo.Count, listinfo.Count, ""));
            }
            // Closes the writer it was given, so the caller must not write to fs afterwards.
            // WriteHead and WriteOneEpochObserv leave the writer open.
            fs.Close();
            return;

        }
        //写记录文件KINEMATIC
        public static void WriteKinematic(StreamWriter fs, List<OneKinematic> listppk, GPStime obsepoch, int observationType)
        {
            // Writes kinematic event records for one epoch, driven by the static cursor and flags;
            // it is meant to run once per epoch, in time order, against the same listppk. Nothing
            // is written for a null writer or an empty or null list.
            if (fs == null || listppk == null || listppk.Count == 0)//未建立或未打开)
            {
                return;
            }
            // Once the cursor has passed the last interval, every further call is a no-op until
            // RestartKinematic runs.
            if (ikinematic < 0 || ikinematic >= listppk.Count)
            {
                return;
            }
            double TM_start = 0;
            double TM_end = 0;

            OneKinematic pi = listppk[ikinematic];
            // A null interval is skipped by advancing the cursor. That epoch is then not checked
            // against the next interval until the following call.
            if (pi == null)
            {
                ikinematic++;
                return;
            }

            // GPStime subtraction yields a numeric difference, and only its sign is used. An epoch
            // counts as inside when start ≤ epoch ≤ end, both ends included, unlike the half-open
            // test in SaveRinexOfile.
            TM_start = obsepoch - pi.starttime;
            TM_end = obsepoch - pi.endtime;

            // Outside the current interval, meaning before its start or after its end.
            if (TM_start < 0.0 || TM_end > 0.0)
            {
                // For observationType 1, a start-moving event is written once per stretch outside
                // an interval. Trace: before interval 0 it writes moving; inside it writes the
                // site block; after the end stopflg is set, so the cursor moves to 1 and moving is
                // written again.
                if (observationType == 1)
                {
                    if (!goflg)
                    {
                        // Having been inside an occupation means this out-of-interval epoch
                        // follows its end, so the cursor moves to the next interval.
                        if (stopflg)
                        {
                            ikinematic++;
                        }

                        // Event line: the blank char right-aligned in 28 columns gives 28 spaces,
                        // then flag 2 in one column and the record count 1 in three. One comment
                        // line follows.
                        fs.Write(string.Format("{0, 28}{1, 1}{2, 3}\r\n", ' ', 2, 1));
                        fs.Write(string.Format("{0, -60}{1, -20}\r\n", "  *** START MOVING ANTENNA ! ***", "COMMENT"));
                        goflg = true;
                        stopflg = false;
                        return;
                    }
                }
                else
                {
                    // For any other observationType, leaving an interval only advances the cursor
                    // and clears stopflg, and no event is written. An epoch before the first
                    // interval's start also advances it this way.
                    ikinematic++;
                    stopflg = false;
                    return;
                }
            }
            else
            {
                // Inside the interval the new-site block is written only on the first such epoch;
                // stopflg suppresses it for the rest.
                if (!stopflg)
                {
                    // Flag 3 (new site occupation) with 5 following records: MARKER NAME, MARKER
                    // NUMBER, APPROX POSITION XYZ, ANTENNA: DELTA H/E/N and a COMMENT.
                    fs.Write(string.Format("{0,28}{1,1}{2,3}\r\n", ' ', 3, 5));
                    fs.Write(string.Format("{0,-60}{1,-20}\r\n", pi.markername, "MARKER NAME"));
                    fs.Write(string.Format("{0,-20}{1,40}{2,-20}\r\n", pi.markerNumber, " ", "MARKER NUMBER"));
                    // Custom format .0000 gives four decimals in a 14-wide field; the 18-wide
                    // blank pads the data to 60 columns before the label.
                    fs.Write(string.Format("{0,14:.0000}{1,14:.0000}{2,14:.0000}{3,18}{4,-20}\r\n", pi.X, pi.Y, pi.Z, " ", "APPROX POSITION XYZ"));
                    fs.Write(string.Format("{0,14:.0000}{1,14:.0000}{2,14:.0000}{3,18}{4,-20}\r\n", pi.deltaH, pi.deltaE, pi.deltaN, " ", "ANTENNA: DELTA H/E/N"));
                    fs.Write(string.Format("{0,-60}{1,-20}\r\n", "  *** NEW SITE OCCUPATION FOLLOWS ! ***", "COMMENT"));
                    // Marks the occupation as announced and re-arms the moving event for when the
                    // epoch leaves the interval.
                    stopflg = true;
                    goflg = false;
                }
            }
        }

        public static void WriteOneEpochObserv(EpochObserv one, StreamWriter fs, RinexHeader rinexhead)
        {
            // Writes one epoch: the epoch line with its satellite list, then one observation
            // record per satellite, for active systems in the order GPS, GLONASS, BeiDou, Galileo,
            // SBAS, QZSS. The satellite list order and the record order match, which RINEX 2
            // requires.
            if (fs == null)
            {
                return;
            }
            // Same union of flags as in WriteHead, so every satellite's record has the header's
            // columns. The array takes the length of gpsObsType but only entries 0 to 27 are
            // filled, so gpsObsType needs at least 28 entries.
            int[] obsType = new int[rinexhead.gpsObsType.Length];
            for (int i = 0; i < 28; i++)
            {
                if (rinexhead.RUsedSys_Act[0] == 1)
                {
                    obsType[i] |= rinexhead.gpsObsType[i];
                }
                if (rinexhead.RUsedSys_Act[1] == 1)
                {
                    obsType[i] |= rinexhead.gloObsType[i];
                }
                if (rinexhead.RUsedSys_Act[2] == 1)
                {
                    obsType[i] |= rinexhead.cmpObsType[i];
                }
                if (rinexhead.RUsedSys_Act[3] == 1)
                {
                    obsType[i] |= rinexhead.galObsType[i];
                }
                if (rinexhead.RUsedSys_Act[4] == 1)
                {
                    obsType[i] |= rinexhead.sbsObsType[i];
                }
                if (rinexhead.RUsedSys_Act[5] == 1)
                {
                    obsType[i] |= rinexhead.qzsObsType[i];
                }
            }
            // count starts at 0, grows by each active system's satellite count and drops by one
            // for each excluded satellite, so it ends equal to the number of IDs in satids.
            int count = 0;

            // The 26-character date prefix used for the epoch line, built by GetRinexString.
            string datestr = GetRinexString(one.EpochTime.datetime);
            string satids = "";
            List<string> satRecords = new List<string>();

            // GPS
            if (rinexhead.RUsedSys_Act[0] == 1)
            {
                // GPS satellites whose exsats entry is 1 are skipped with count reduced; the index
                // comes from RinexHeader.satno with the PRN and system.
                count += one.Gps.GpsObsevN.Length;
                for (int i = 0; i < one.Gps.GpsObsevN.Length; i++)
                {
                    int prn = one.Gps.GpsObsevN[i].Prn;
                    if (rinexhead.exsats[RinexHeader.satno(prn, (int)NaviSys.GPS)] == 1)
                    {
                        count--;
                        continue;
                    }

                    // RINEX观测记录
                    satids += "G" + String.Format("{0,0:d2}", one.Gps.GpsObsevN[i].Prn);

                    // Each written column is 16 characters: the value with 3 decimals in 14
                    // columns, then an LLI character and a signal-strength character, or two
                    // blanks for columns that have neither.
                    string satRecord = "";

                    // Strength is the SNR divided by 6, truncated and clamped to 1–9. Examples: 45
                    // gives 7, 3 gives 1 after the clamp, 60 gives 9.
                    if (obsType[0] == 1)//GPSC1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        // A value counts as present only when its magnitude exceeds 1e-20. A
                        // missing value still prints 0.000 but leaves the LLI and strength blank.
                        if (Math.Abs(one.Gps.GpsObsevN[i].C1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Gps.GpsObsevN[i].C1) + lliText + strengthText;
                    }
                    if (obsType[1] == 1)//GPSP1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Gps.GpsObsevN[i].P1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S1P / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Gps.GpsObsevN[i].P1) + lliText + strengthText;
                    }
                    if (obsType[2] == 1)//GPSP2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Gps.GpsObsevN[i].P2) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Gps.GpsObsevN[i].P2) + lliText + strengthText;
                    }
                    if (obsType[3] == 1)//GPSP5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Gps.GpsObsevN[i].P5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Gps.GpsObsevN[i].P5) + lliText + strengthText;
                    }
                    // Types GPS does not carry here (slots 7, 8, 6) are written as 0.000 with two
                    // blanks, so the column count still matches the header.
                    if (obsType[4] == 1)//GPSP7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[5] == 1)//GPSP8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[6] == 1)//GPSP6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    // Both slot-1 phase flags share this single L1 column, matching the header's
                    // merged L1 label.
                    if (obsType[7] == 1 || obsType[8] == 1)//GPSL1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Gps.GpsObsevN[i].L1P) > 1e-20 || Math.Abs(one.Gps.GpsObsevN[i].L1) > 1e-20)
                        {
                            // When P1 is present, the P-code phase L1P supplies the value, LLI1P
                            // the LLI and S1P the strength; otherwise L1, LLI1 and S1 do. Presence
                            // of either phase is enough to fill LLI and strength.
                            lliText = String.Format("{0:D}", (Math.Abs(one.Gps.GpsObsevN[i].P1) > 1e-20)
                                        ? (int)one.Gps.GpsObsevN[i].LLI1P : (int)one.Gps.GpsObsevN[i].LLI1);
                            strengthText = String.Format("{0:D}",
                                        ((Math.Abs(one.Gps.GpsObsevN[i].P1) > 1e-20)
                                        ? Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S1P / 6), 1), 9)
                                        : Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S1 / 6), 1), 9)));
                        }
                        satRecord += String.Format("{0,14:f3}", (Math.Abs(one.Gps.GpsObsevN[i].P1) > 1e-20)
                                    ? one.Gps.GpsObsevN[i].L1P : one.Gps.GpsObsevN[i].L1) + lliText + strengthText;
                    }
                    if (obsType[9] == 1)//GPSL2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        // L2 fills its LLI from LLI2 and its strength from S2, and only when L2 is
                        // present.
                        if (Math.Abs(one.Gps.GpsObsevN[i].L2) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Gps.GpsObsevN[i].LLI2);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Gps.GpsObsevN[i].L2) + lliText + strengthText;
                    }
                    if (obsType[10] == 1)//GPSL5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Gps.GpsObsevN[i].L5) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Gps.GpsObsevN[i].LLI5);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Gps.GpsObsevN[i].L5) + lliText + strengthText;
                    }
                    if (obsType[11] == 1)//GPSL7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[12] == 1)//GPSL8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[13] == 1)//GPSL6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    // The merged S1 column prints the raw SNR, taken from S1P when P1 is present
                    // and from S1 otherwise, with two blanks instead of LLI and strength.
                    if (obsType[14] == 1 || obsType[15] == 1)//GPSS1
                    {
                        satRecord += String.Format("{0,14:f3}  ", (Math.Abs(one.Gps.GpsObsevN[i].P1) > 1e-20)
                                    ? one.Gps.GpsObsevN[i].S1P : one.Gps.GpsObsevN[i].S1);
                    }
                    if (obsType[16] == 1)//GPSS2
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Gps.GpsObsevN[i].S2);
                    }
                    if (obsType[17] == 1)//GPSS5
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Gps.GpsObsevN[i].S5);
                    }
                    if (obsType[18] == 1)//GPSS7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[19] == 1)//GPSS8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[20] == 1)//GPSS6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    // Doppler columns never carry an LLI. The merged D1 column follows the same P1
                    // choice as L1, between D1P with S1P and D1 with S1.
                    if (obsType[21] == 1 || obsType[22] == 1)//GPSD1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Gps.GpsObsevN[i].D1P) > 1e-20 || Math.Abs(one.Gps.GpsObsevN[i].D1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}", (Math.Abs(one.Gps.GpsObsevN[i].P1) > 1e-20)
                                        ? Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S1P / 6), 1), 9)
                                        : Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", (Math.Abs(one.Gps.GpsObsevN[i].P1) > 1e-20)
                                    ? one.Gps.GpsObsevN[i].D1P : one.Gps.GpsObsevN[i].D1) + lliText + strengthText;
                    }
                    if (obsType[23] == 1)//GPSD2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Gps.GpsObsevN[i].D2) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Gps.GpsObsevN[i].D2) + lliText + strengthText;
                    }
                    if (obsType[24] == 1)//GPSD5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Gps.GpsObsevN[i].D5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Gps.GpsObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Gps.GpsObsevN[i].D5) + lliText + strengthText;
                    }
                    if (obsType[25] == 1)//GPSD7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[26] == 1)//GPSD8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[27] == 1)//GPSD6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    // The record is stored and written after the epoch line; wrapping to 80
                    // columns happens at the end of the method.
                    satRecords.Add(satRecord);
                }
            }

            // GLO
            if (rinexhead.RUsedSys_Act[1] == 1)
            {
                // GLONASS block: the same column order and exclusion rule as GPS, with R IDs.
                count += one.Glo.GlonassObsevN.Length;

                for (int i = 0; i < one.Glo.GlonassObsevN.Length; i++)
                {
                    int prn = one.Glo.GlonassObsevN[i].Prn;
                    if (rinexhead.exsats[RinexHeader.satno(prn, (int)NaviSys.GLO)] == 1)
                    {
                        count--;
                        continue;
                    }
                    // RINEX观测记录
                    satids += "R" + String.Format("{0,0:d2}", one.Glo.GlonassObsevN[i].Prn);
                    string satRecord = "";

                    // Code and pseudorange columns follow the GPS pattern: strength from S1, S1P,
                    // S2 or S5, and the LLI left blank.
                    if (obsType[0] == 1)//GLOC1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].C1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Glo.GlonassObsevN[i].C1) + lliText + strengthText;
                    }
                    if (obsType[1] == 1)//GLOP1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].P1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S1P / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Glo.GlonassObsevN[i].P1) + lliText + strengthText;
                    }
                    if (obsType[2] == 1)//GLOP2
                    {
                        string lliText = " ";
                        string strengthText = " ";

                        if (Math.Abs(one.Glo.GlonassObsevN[i].P2) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Glo.GlonassObsevN[i].P2) + lliText + strengthText;
                    }
                    if (obsType[3] == 1)//GLOP5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].P5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Glo.GlonassObsevN[i].P5) + lliText + strengthText;
                    }
                    if (obsType[4] == 1)//GLOP7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[5] == 1)//GLOP8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[6] == 1)//GLOP6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[7] == 1 || obsType[8] == 1)//GLOL1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].L1P) > 1e-20 || Math.Abs(one.Glo.GlonassObsevN[i].L1) > 1e-20)
                        {
                            // For GLONASS phases the LLI character is filled from locktime1,
                            // locktime2 or locktime5, not from an LLI field.
                            lliText = String.Format("{0:D}", one.Glo.GlonassObsevN[i].locktime1);
                            strengthText = String.Format("{0:D}",
                                        ((Math.Abs(one.Glo.GlonassObsevN[i].P1) > 1e-20)
                                        ? Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S1P / 6), 1), 9)
                                        : Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S1 / 6), 1), 9)));
                        }
                        satRecord += String.Format("{0,14:f3}", (Math.Abs(one.Glo.GlonassObsevN[i].P1) > 1e-20)
                                    ? one.Glo.GlonassObsevN[i].L1P : one.Glo.GlonassObsevN[i].L1) + lliText + strengthText;
                    }
                    if (obsType[9] == 1)//GLOL2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].L2) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", one.Glo.GlonassObsevN[i].locktime2);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Glo.GlonassObsevN[i].L2) + lliText + strengthText;
                    }
                    if (obsType[10] == 1)//GLOL5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].L5) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", one.Glo.GlonassObsevN[i].locktime5);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Glo.GlonassObsevN[i].L5) + lliText + strengthText;
                    }
                    if (obsType[11] == 1)//GLOL7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[12] == 1)//GLOL8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[13] == 1)//GLOL6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    // The merged S1 column uses the same P1 choice as GPS.
                    if (obsType[14] == 1 || obsType[15] == 1)//GLOS1
                    {
                        satRecord += String.Format("{0,14:f3}  ", (Math.Abs(one.Glo.GlonassObsevN[i].P1) > 1e-20)
                                    ? one.Glo.GlonassObsevN[i].S1P : one.Glo.GlonassObsevN[i].S1);
                    }
                    if (obsType[16] == 1)//GLOS2
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Glo.GlonassObsevN[i].S2);
                    }
                    if (obsType[17] == 1)//GLOS5
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Glo.GlonassObsevN[i].S5);
                    }
                    if (obsType[18] == 1)//GLOS7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[19] == 1)//GLOS8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[20] == 1)//GLOS6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[21] == 1 || obsType[22] == 1)//GLOD1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].D1P) > 1e-20 || Math.Abs(one.Glo.GlonassObsevN[i].D1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}", (Math.Abs(one.Glo.GlonassObsevN[i].P1) > 1e-20)
                                        ? Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S1P / 6), 1), 9)
                                        : Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", (Math.Abs(one.Glo.GlonassObsevN[i].P1) > 1e-20)
                                    ? one.Glo.GlonassObsevN[i].D1P : one.Glo.GlonassObsevN[i].D1) + lliText + strengthText;
                    }
                    if (obsType[23] == 1)//GLOD2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].D2) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Glo.GlonassObsevN[i].D2) + lliText + strengthText;
                    }
                    if (obsType[24] == 1)//GLOD5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Glo.GlonassObsevN[i].D5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Glo.GlonassObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Glo.GlonassObsevN[i].D5) + lliText + strengthText;
                    }
                    if (obsType[25] == 1)//GLOD7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[26] == 1)//GLOD8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[27] == 1)//GLOD6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    satRecords.Add(satRecord);
                }
            }

            // BDS
            if (rinexhead.RUsedSys_Act[2] == 1)
            {
                // BeiDou block: the same column order, with C IDs.
                count += one.Cmp.CmpObsevN.Length;

                for (int i = 0; i < one.Cmp.CmpObsevN.Length; i++)
                {
                    int prn = one.Cmp.CmpObsevN[i].Prn;
                    if (rinexhead.exsats[RinexHeader.satno(prn, (int)NaviSys.CMP)] == 1)
                    {
                        count--;
                        continue;
                    }
                    // RINEX观测记录
                    satids += "C" + String.Format("{0,0:d2}", one.Cmp.CmpObsevN[i].Prn);
                    string satRecord = "";

                    if (obsType[0] == 1)//BDSC1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Cmp.CmpObsevN[i].C1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].C1) + lliText + strengthText;
                    }
                    if (obsType[1] == 1)//BDSP1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        // BeiDou P1 takes its strength from S1, because no separate P-code SNR is
                        // read.
                        if (Math.Abs(one.Cmp.CmpObsevN[i].P1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].P1) + lliText + strengthText;
                    }
                    if (obsType[2] == 1)//BDSP2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Cmp.CmpObsevN[i].P2) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].P2) + lliText + strengthText;
                    }
                    if (obsType[3] == 1)//BDSP5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Cmp.CmpObsevN[i].P5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].P5) + lliText + strengthText;
                    }
                    if (obsType[4] == 1)//BDSP7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[5] == 1)//BDSP8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[6] == 1)//BDSP6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[7] == 1 || obsType[8] == 1)//BDSL1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        // BeiDou L1 has no P-code alternative: the value, LLI1 and S1 are used
                        // directly.
                        if (Math.Abs(one.Cmp.CmpObsevN[i].L1) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Cmp.CmpObsevN[i].LLI1);
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].L1) + lliText + strengthText;
                    }
                    if (obsType[9] == 1)//BDSL2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Cmp.CmpObsevN[i].L2) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Cmp.CmpObsevN[i].LLI2);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].L2) + lliText + strengthText;
                    }
                    if (obsType[10] == 1)//BDSL5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Cmp.CmpObsevN[i].L5) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Cmp.CmpObsevN[i].LLI5);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].L5) + lliText + strengthText;
                    }
                    if (obsType[11] == 1)//BDSL7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[12] == 1)//BDSL8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[13] == 1)//BDSL6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    // The merged S1 column prints S1 directly.
                    if (obsType[14] == 1 || obsType[15] == 1)//BDSS1
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Cmp.CmpObsevN[i].S1);
                    }
                    if (obsType[16] == 1)//BDSS2
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Cmp.CmpObsevN[i].S2);
                    }
                    if (obsType[17] == 1)//BDSS5
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Cmp.CmpObsevN[i].S5);
                    }
                    if (obsType[18] == 1)//BDSS7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[19] == 1)//BDSS8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[20] == 1)//BDSS6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[21] == 1 || obsType[22] == 1)//BDSD1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Cmp.CmpObsevN[i].D1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].D1) + lliText + strengthText;
                    }
                    if (obsType[23] == 1)//BDSD2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Cmp.CmpObsevN[i].D2) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].D2) + lliText + strengthText;
                    }
                    if (obsType[24] == 1)//BDSD5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Cmp.CmpObsevN[i].D5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Cmp.CmpObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Cmp.CmpObsevN[i].D5) + lliText + strengthText;
                    }
                    if (obsType[25] == 1)//BDSD7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[26] == 1)//BDSD8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[27] == 1)//BDSD6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    satRecords.Add(satRecord);
                }
            }

            // GAL
            if (rinexhead.RUsedSys_Act[3] == 1)
            {
                // Galileo block: instead of one branch per type, the flag index itself decides
                // which array and which frequency slot to read.
                count += one.Gal.GalileoObsevN.Length;

                for (int i = 0; i < one.Gal.GalileoObsevN.Length; i++)
                {
                    int prn = one.Gal.GalileoObsevN[i].prn;
                    if (rinexhead.exsats[RinexHeader.satno(prn, (int)NaviSys.GAL)] == 1)
                    {
                        count--;
                        continue;
                    }
                    // RINEX观测记录
                    satids += "E" + String.Format("{0,0:d2}", one.Gal.GalileoObsevN[i].prn);
                    string satRecord = "";

                    int sel = 0;
                    // tflg records which flags produced a column for this satellite, so the
                    // duplicate slot-1 flag can be recognised.
                    int[] tflg = new int[obsType.Length];
                    for (int m = 0; m < obsType.Length; m++)
                    {
                        tflg[m] = 0;
                    }

                    for (int m = 0; m < obsType.Length; m++)
                    {
                        if (obsType[m] == 1)
                        {
                            // mm is the group (0 code, 1 phase, 2 strength, 3 Doppler) and nn the
                            // slot within it. Example: m = 10 gives mm = 1 and nn = 3, the L5
                            // flag.
                            int mm = m / 7;
                            int nn = m % 7;

                            // The second slot-1 flag of phase, strength and Doppler (m = 8, 15,
                            // 22) is dropped when the first was written, giving one merged column
                            // as in the header. P1 (m = 1) is always its own column.
                            if (nn == 1 && m != 1 && tflg[m - 1] == 1)
                            {
                                continue;
                            }
                            sel++;
                            tflg[m] = 1;

                            // 每组 7 个类型 C1, P1, P2, C5, C7, C8, C6 对应频点 E1, E1, 无, E5a, E5b, E5(a+b), E6
                            nn = new int[] { 0, 0, -1, 1, 2, 3, 4 }[nn];
                            // Slot 2 maps to no Galileo array entry, so a P2, L2, S2 or D2 column
                            // is filled with zero to keep the layout.
                            if (nn < 0)
                            {
                                satRecord += String.Format("{0,14:f3}  ", 0);
                                continue;
                            }

                            string lliText = " ";
                            string strengthText = " ";

                            switch (mm)
                            {
                                // P
                                case 0:
                                    // C1 and P1 both read P[0], so when both flags are set the
                                    // same value fills two columns.
                                    if (Math.Abs(one.Gal.GalileoObsevN[i].P[nn]) > 1e-20)
                                    {
                                        strengthText = String.Format("{0:D}",
                                                    Math.Min(Math.Max((int)(one.Gal.GalileoObsevN[i].S[nn] / 6), 1), 9));
                                    }
                                    satRecord += String.Format("{0,14:f3}", one.Gal.GalileoObsevN[i].P[nn]) + lliText + strengthText;
                                    break;
                                // L
                                case 1:
                                    // The phase column takes its LLI and strength only when the
                                    // phase is present, as in the other systems.
                                    if (Math.Abs(one.Gal.GalileoObsevN[i].L[nn]) > 1e-20)
                                    {
                                        lliText = String.Format("{0:D}", one.Gal.GalileoObsevN[i].LLI[nn]);
                                        strengthText = String.Format("{0:D}",
                                                    Math.Min(Math.Max((int)(one.Gal.GalileoObsevN[i].S[nn] / 6), 1), 9));
                                    }
                                    satRecord += String.Format("{0,14:f3}", one.Gal.GalileoObsevN[i].L[nn]) + lliText + strengthText;
                                    break;
                                // S
                                case 2:
                                    satRecord += String.Format("{0,14:f3}  ", one.Gal.GalileoObsevN[i].S[nn]);
                                    break;
                                // D
                                case 3:
                                    if (Math.Abs(one.Gal.GalileoObsevN[i].D[nn]) > 1e-20)
                                    {
                                        strengthText = String.Format("{0:D}",
                                                    Math.Min(Math.Max((int)(one.Gal.GalileoObsevN[i].S[nn] / 6), 1), 9));
                                    }
                                    satRecord += String.Format("{0,14:f3}", one.Gal.GalileoObsevN[i].D[nn]) + lliText + strengthText;
                                    break;
                                // Reached only for a group index above 3, i.e. when obsType has
                                // more than 28 entries; it writes a zero column.
                                default:
                                    satRecord += String.Format("{0,14:f3}  ", 0);
                                    break;
                            }
                        }
                    }
                    satRecords.Add(satRecord);
                }
            }

            // SBAS
            if (rinexhead.RUsedSys_Act[4] == 1)
            {
                // SBAS block: same exclusion rule, with S IDs.
                count += one.Sbas.SbasObsevN.Length;
                for (int i = 0; i < one.Sbas.SbasObsevN.Length; i++)
                {
                    int prn = one.Sbas.SbasObsevN[i].Prn;
                    if (rinexhead.exsats[RinexHeader.satno(prn, (int)NaviSys.SBS)] == 1)
                    {
                        count--;
                        continue;
                    }
                    // RINEX观测记录
                    satids += "S" + String.Format("{0,0:d2}", one.Sbas.SbasObsevN[i].Prn + 19);
                    // The ID above is the stored Prn plus 19, formatted with at least two digits.
                    // Columns SBAS lacks (P1, P2, L2, S2, D2 and slots 7, 8, 6) are filled with
                    // zero.
                    string satRecord = "";

                    if (obsType[0] == 1)//SBSC1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Sbas.SbasObsevN[i].C1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Sbas.SbasObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Sbas.SbasObsevN[i].C1) + lliText + strengthText;
                    }
                    if (obsType[1] == 1)//SBSP1
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[2] == 1)//SBSP2
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[3] == 1)//SBSP5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Sbas.SbasObsevN[i].P5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Sbas.SbasObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Sbas.SbasObsevN[i].P5) + lliText + strengthText;
                    }
                    if (obsType[4] == 1)//SBSP7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[5] == 1)//SBSP8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[6] == 1)//SBSP6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[7] == 1 || obsType[8] == 1)//SBSL1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Sbas.SbasObsevN[i].L1) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Sbas.SbasObsevN[i].LLI1);
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Sbas.SbasObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Sbas.SbasObsevN[i].L1) + lliText + strengthText;
                    }
                    if (obsType[9] == 1)//SBSL2
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[10] == 1)//SBSL5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Sbas.SbasObsevN[i].L5) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Sbas.SbasObsevN[i].LLI5);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Sbas.SbasObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Sbas.SbasObsevN[i].L5) + lliText + strengthText;
                    }
                    if (obsType[11] == 1)//SBSL7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[12] == 1)//SBSL8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[13] == 1)//SBSL6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[14] == 1 || obsType[15] == 1)//SBSS1
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Sbas.SbasObsevN[i].S1);
                    }
                    if (obsType[16] == 1)//SBSS2
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[17] == 1)//SBSS5
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Sbas.SbasObsevN[i].S5);
                    }
                    if (obsType[18] == 1)//SBSS7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[19] == 1)//SBSS8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[20] == 1)//SBSS6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[21] == 1 || obsType[22] == 1)//SBSD1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Sbas.SbasObsevN[i].D1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Sbas.SbasObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Sbas.SbasObsevN[i].D1) + lliText + strengthText;
                    }
                    if (obsType[23] == 1)//SBSD2
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[24] == 1)//SBSD5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Sbas.SbasObsevN[i].D5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Sbas.SbasObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Sbas.SbasObsevN[i].D5) + lliText + strengthText;
                    }
                    if (obsType[25] == 1)//SBSD7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[26] == 1)//SBSD8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[27] == 1)//SBSD6
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    satRecords.Add(satRecord);
                }
            }

            // QZS
            if (rinexhead.RUsedSys_Act[5] == 1)
            {
                // QZSS block: the same pattern as GPS, including the P1-based choice for L1, S1
                // and D1, plus real values for slot 6 (P6, L6, S6, D6).
                count += one.Qzs.QzsObsevN.Length;
                for (int i = 0; i < one.Qzs.QzsObsevN.Length; i++)
                {
                    int prn = one.Qzs.QzsObsevN[i].Prn;
                    if (rinexhead.exsats[RinexHeader.satno(prn, (int)NaviSys.QZS)] == 1)
                    {
                        count--;
                        continue;
                    }
                    // RINEX观测记录
                    satids += "J" + String.Format("{0,0:d2}", one.Qzs.QzsObsevN[i].Prn);
                    string satRecord = "";

                    if (obsType[0] == 1)//QZSC1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].C1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].C1) + lliText + strengthText;
                    }
                    if (obsType[1] == 1)//QZSP1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].P1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S1P / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].P1) + lliText + strengthText;
                    }
                    if (obsType[2] == 1)//QZSP2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].P2) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].P2) + lliText + strengthText;
                    }
                    if (obsType[3] == 1)//QZSP5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].P5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].P5) + lliText + strengthText;
                    }
                    if (obsType[4] == 1)//QZSP7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[5] == 1)//QZSP8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[6] == 1)//QZSP6
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].P6) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                        Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S6 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].P6) + lliText + strengthText;
                    }
                    if (obsType[7] == 1 || obsType[8] == 1)//QZSL1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].L1P) > 1e-20 || Math.Abs(one.Qzs.QzsObsevN[i].L1) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (Math.Abs(one.Qzs.QzsObsevN[i].P1) > 1e-20)
                                        ? (int)one.Qzs.QzsObsevN[i].LLI1P : (int)one.Qzs.QzsObsevN[i].LLI1);
                            strengthText = String.Format("{0:D}",
                                        ((Math.Abs(one.Qzs.QzsObsevN[i].P1) > 1e-20)
                                        ? Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S1P / 6), 1), 9)
                                        : Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S1 / 6), 1), 9)));
                        }
                        satRecord += String.Format("{0,14:f3}", (Math.Abs(one.Qzs.QzsObsevN[i].P1) > 1e-20)
                                    ? one.Qzs.QzsObsevN[i].L1P : one.Qzs.QzsObsevN[i].L1) + lliText + strengthText;
                    }
                    if (obsType[9] == 1)//QZSL2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].L2) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Qzs.QzsObsevN[i].LLI2);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].L2) + lliText + strengthText;
                    }
                    if (obsType[10] == 1)//QZSL5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].L5) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Qzs.QzsObsevN[i].LLI5);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].L5) + lliText + strengthText;
                    }
                    if (obsType[11] == 1)//QZSL7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[12] == 1)//QZSL8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[13] == 1)//QZSL6
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].L6) > 1e-20)
                        {
                            lliText = String.Format("{0:D}", (int)one.Qzs.QzsObsevN[i].LLI6);
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S6 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].L6) + lliText + strengthText;
                    }
                    if (obsType[14] == 1 || obsType[15] == 1)//QZSS1
                    {
                        satRecord += String.Format("{0,14:f3}  ", (Math.Abs(one.Qzs.QzsObsevN[i].P1) > 1e-20)
                                    ? one.Qzs.QzsObsevN[i].S1P : one.Qzs.QzsObsevN[i].S1);
                    }
                    if (obsType[16] == 1)//QZSS2
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Qzs.QzsObsevN[i].S2);
                    }
                    if (obsType[17] == 1)//QZSS5
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Qzs.QzsObsevN[i].S5);
                    }
                    if (obsType[18] == 1)//QZSS7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[19] == 1)//QZSS8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[20] == 1)//QZSS6
                    {
                        satRecord += String.Format("{0,14:f3}  ", one.Qzs.QzsObsevN[i].S6);
                    }
                    if (obsType[21] == 1 || obsType[22] == 1)//QZSD1
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].D1P) > 1e-20 || Math.Abs(one.Qzs.QzsObsevN[i].D1) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}", (Math.Abs(one.Qzs.QzsObsevN[i].P1) > 1e-20)
                                        ? Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S1P / 6), 1), 9)
                                        : Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S1 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", (Math.Abs(one.Qzs.QzsObsevN[i].P1) > 1e-20)
                                    ? one.Qzs.QzsObsevN[i].D1P : one.Qzs.QzsObsevN[i].D1) + lliText + strengthText;
                    }
                    if (obsType[23] == 1)//QZSD2
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].D2) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S2 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].D2) + lliText + strengthText;
                    }
                    if (obsType[24] == 1)//QZSD5
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].D5) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S5 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].D5) + lliText + strengthText;
                    }
                    if (obsType[25] == 1)//QZSD7
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[26] == 1)//QZSD8
                    {
                        satRecord += String.Format("{0,14:f3}  ", 0);
                    }
                    if (obsType[27] == 1)//QZSD6
                    {
                        string lliText = " ";
                        string strengthText = " ";
                        if (Math.Abs(one.Qzs.QzsObsevN[i].D6) > 1e-20)
                        {
                            strengthText = String.Format("{0:D}",
                                    Math.Min(Math.Max((int)(one.Qzs.QzsObsevN[i].S6 / 6), 1), 9));
                        }
                        satRecord += String.Format("{0,14:f3}", one.Qzs.QzsObsevN[i].D6) + lliText + strengthText;
                    }
                    satRecords.Add(satRecord);
                }
            }



            // 开始增加频率行数
            string strepochrecord = datestr + "  0" + String.Format("{0, 3:d}", count) + satids;
            // Epoch line: 26-character date, epoch flag 0, the satellite count in 3 columns, then
            // 3-character IDs. The first line holds 32 + 36 characters (12 satellites).
            // Continuation lines are 32 blanks plus up to 36 characters.
            if (strepochrecord.Length <= 68)
            {
                fs.WriteLine(strepochrecord);
            }
            else if (strepochrecord.Length <= 104)
            {
                // Example: 20 satellites give 32 + 60 = 92 characters. The first line takes 68;
                // the second takes the remaining 24 characters (8 IDs) after 32 blanks, since
                // Length − 32 − 36 equals Length − 68.
                string sh = strepochrecord.Substring(0, 68);
                string ph = "".PadLeft(32) + strepochrecord.Substring(68, strepochrecord.Length - 32 - 36);
                fs.WriteLine(sh);
                fs.WriteLine(ph);
            }
            else if (strepochrecord.Length <= 140)
            {
                // Between 25 and 36 satellites: one full continuation line of 12 IDs, then the
                // remainder.
                string sh = strepochrecord.Substring(0, 68);
                string ph1 = "".PadLeft(32) + strepochrecord.Substring(68, 36);
                string ph2 = "".PadLeft(32) + strepochrecord.Substring(104, strepochrecord.Length - 32 - 36 - 36);
                fs.WriteLine(sh);
                fs.WriteLine(ph1);
                fs.WriteLine(ph2);
            }
            else if (strepochrecord.Length <= 176)
            {
                string sh = strepochrecord.Substring(0, 68);
                string ph1 = "".PadLeft(32) + strepochrecord.Substring(68, 36);
                string ph2 = "".PadLeft(32) + strepochrecord.Substring(104, 36);
                string ph3 = "".PadLeft(32) + strepochrecord.Substring(140, strepochrecord.Length - 32 - 36 - 36 - 36);
                fs.WriteLine(sh);
                fs.WriteLine(ph1);
                fs.WriteLine(ph2);
                fs.WriteLine(ph3);
            }
            else if (strepochrecord.Length <= 212)
            {
                string sh = strepochrecord.Substring(0, 68);
                string ph1 = "".PadLeft(32) + strepochrecord.Substring(68, 36);
                string ph2 = "".PadLeft(32) + strepochrecord.Substring(104, 36);
                string ph3 = "".PadLeft(32) + strepochrecord.Substring(140, 36);
                string ph4 = "".PadLeft(32) + strepochrecord.Substring(176, strepochrecord.Length - 32 - 36 - 36 - 36 - 36);
                fs.WriteLine(sh);
                fs.WriteLine(ph1);
                fs.WriteLine(ph2);
                fs.WriteLine(ph3);
                fs.WriteLine(ph4);
            }
            else
            {
                // Over 212 characters (more than 60 satellites), the same split is done in a loop,
                // 36 characters per continuation line.
                fs.WriteLine(strepochrecord.Substring(0, 68));
                for (int p = 68; p < strepochrecord.Length; p += 36)
                {
                    fs.WriteLine("".PadLeft(32) + strepochrecord.Substring(p, Math.Min(36, strepochrecord.Length - p)));
                }
            }

            // Records are wrapped at 80 characters, which with 16-character columns gives five
            // observations per line, as RINEX 2 expects.
            string alldatarecord = "";

            int kk = 0;
            int stf = 0;

            for (int n = 0; n < satRecords.Count; n++)
            {
                string ss = satRecords[n];
                // kk is the ceiling of length / 80. Example: 11 columns give 176 characters and kk
                // = 3, so two 80-character lines are written, then Substring(160, 16). An empty
                // record gives kk = 0 and one empty line.
                kk = (ss.Length + 79) / 80;
                for (stf = 0; stf < kk - 1; stf++)
                {
                    alldatarecord = ss.Substring(stf * 80, 80);
                    fs.WriteLine(alldatarecord);
                }
                alldatarecord = ss.Substring(stf * 80, ss.Length - stf * 80);
                fs.WriteLine(alldatarecord);
            }
        }

        public static string GetRinexString(DateTime dt)
        {
            // Two-digit year: 1999 gives 99 and 2024 gives 124, then 24. The reduction assumes a
            // year before 2100.
            int year = dt.Year - 1900;
            if (year >= 100)
            {
                year -= 100;
            }
            // Builds the 26-character epoch date: a leading space, the zero-padded year, then
            // month, day, hour and minute space-padded to 2, and seconds with 7 decimals in 11.
            // Example: 2024-03-07 08:05:30.250 gives " 24  3  7  8  5 30.2500000".
            return String.Format(" {0,-02:00} {1,02:d} {2,2:d} {3,2:d} {4,2:d}{5,11:f7}",
                year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second + dt.Millisecond / 1000.0);
        }

        /// <summary>
        /// 写导航文件头文件
        /// </summary>
        /// <param name="f"></param>
        /// <param name="head"></param>
        /// <param name="header"></param>
        public static void SaveRinexNfileHeader(StreamWriter f, NFileHeader head, RinexHeader header)
        {
            // Writes a GPS navigation header: version line, program line, then ION ALPHA, ION
            // BETA, DELTA-UTC and LEAP SECONDS, each only when its value is nonzero, then END OF
            // HEADER.
            if (f == null)
            {
                return;
            }

            // Fixed version line: the 2.10 version and navigation file type, already spaced to 80
            // columns.
            f.WriteLine("     2.10           NAVIGATION DATA                         RINEX VERSION / TYPE");

            f.Write(header.nameOfPGM.PadRight(20));
            f.Write(header.nameOfAgency.PadRight(20));
            f.Write(DateTime.Now.ToString("dd-MM-yy HH:mm").PadRight(20));
            f.Write("PGM / RUN BY / DATE \r\n");

            // An alpha line is written only when A0 is nonzero, even if A1–A3 are not. Format e4
            // gives a three-digit exponent, e.g. 1.1176e-008 in a 13-wide field. Replacing e-0
            // with D- gives 1.1176D-08 in 12, so 2 + 4 × 12 + 10 = 60 columns.
            if (head.A0 != 0)
            {
                string str = "".PadLeft(2) + head.A0.ToString("e4").PadLeft(13)
                    + head.A1.ToString("e4").PadLeft(13) + head.A2.ToString("e4").PadLeft(13)
                    + head.A3.ToString("e4").PadLeft(13) + " ".PadLeft(10);
                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "ION ALPHA           \r\n");
            }
            // Beta line: same rule and widths, keyed on B0 alone.
            if (head.B0 != 0)
            {
                string str = "".PadLeft(2) + head.B0.ToString("e4").PadLeft(13)
                    + head.B1.ToString("e4").PadLeft(13) + head.B2.ToString("e4").PadLeft(13)
                    + head.B3.ToString("e4").PadLeft(13) + " ".PadLeft(10);

                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "ION BETA            \r\n");
            }

            // Written when any UTC term is nonzero. The e12 values shrink from 20 to 19 after the
            // exponent replacement, so 3 + 19 + 19 + 9 + 9 + 1 = 60 columns. T and W print in
            // their default integer-like string form.
            if (head.UTC_A0 != 0 || head.UTC_A1 != 0 || head.UTC_T != 0 || head.UTC_W != 0)
            {
                string str = "".PadLeft(3) + head.UTC_A0.ToString("e12").PadLeft(20)
                    + head.UTC_A1.ToString("e12").PadLeft(20) + head.UTC_T.ToString().PadLeft(9)
                    + head.UTC_W.ToString().PadLeft(9) + " ".ToString().PadLeft(1);
                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "DELTA-UTC: A0,A1,T,W\r\n");
            }

            // Leap seconds here come from the navigation header, not from the observation header.
            if (head.LeapSeconds != 0)
            {
                f.Write(head.LeapSeconds.ToString().PadLeft(6));
                f.Write("".PadLeft(54));
                f.Write("LEAP SECONDS".PadRight(20));
                f.Write("\r\n");
            }

            f.Write("".PadLeft(60));
            f.Write("END OF HEADER".PadRight(20));
            f.Write("\r\n");
        }

        //输出单个导航文件
        public static void WriteOneNavData(NavData one, StreamWriter fs)
        {
            // Writes one GPS ephemeris as eight lines. The first holds PRN, time of clock and the
            // three clock terms; the remaining seven each hold four orbit values in fixed order.
            // The order must not change, because readers locate each parameter by its position.
            if (fs == null)
            {
                return;
            }

            // The time of clock is converted from the ephemeris's week and lToc into a calendar
            // date for the first line.
            DateTime dt = (new GPStime((int)one.lWeek, one.lToc)).datetime;

            int year = dt.Year - 1900;
            if (year >= 100)
            {
                year -= 100;
            }
            // First-line layout: two-digit PRN, two-digit year, month, day, hour and minute width
            // 2, seconds as 0.0 in 4, giving 22 columns, then three 20-wide e12 fields that become
            // 19 after replacement: 22 + 57 = 79 columns.
            string str = String.Format("{0,-02:d2} {1,-02:00} {2,02:d} {3,2:d} {4,2:d} {5,2:d} {6,4:0.0}{7,20:e12}{8,20:e12}{9,20:e12}",
            one.ulPRN, year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second + dt.Millisecond / 1000.0,
            one.dAf0, one.dAf1, one.dAf2);
            // .NET writes e12 exponents with three digits (e-005). Replacing e-0 or e+0 with D- or
            // D+ leaves the two-digit D exponent RINEX 2 uses, e.g. 1.500000000000e-004 becomes
            // 1.500000000000D-04.
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            // Orbit lines are 3 blanks and four 19-character fields after replacement, 79 columns.
            // Integer values such as iIODE are also written in exponent form.
            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            // The L2 codes, reference week and L2 P flag are written as they are stored, also in
            // exponent form.
            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.iL2
                , one.ulRefWeek, one.iL2p);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth
                , one.dTGD, one.dIODC);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            // The last line holds the transmission time and fit interval, then two fixed zeros.
            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.tom, one.Fit_Interval, 0, 0);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);
        }

        #region 保存RINEX_G文件
        //保存到RINEX G导航电文头
        public static void SaveRinexGfileHeader(StreamWriter fs_glonav, NFileHeader head, RinexHeader header)
        {
            // GLONASS navigation header: version line, program line, an optional leap-seconds
            // line, then END OF HEADER. No ionosphere or UTC terms are written.
            if (fs_glonav == null)
            {
                return;
            }

            // Fixed version line for the GLONASS navigation type, already spaced to 80 columns.
            fs_glonav.WriteLine("     2.10           GLONASS NAV DATA                        RINEX VERSION / TYPE");

            fs_glonav.Write(header.nameOfPGM.PadRight(20));
            fs_glonav.Write(header.nameOfAgency.PadRight(20));
            fs_glonav.Write(DateTime.Now.ToString("dd-MM-yy HH:mm").PadRight(20));
            fs_glonav.Write("PGM / RUN BY / DATE".PadRight(20));
            fs_glonav.Write("\r\n");

            // Unlike the other headers, leap seconds come from the observation header and are
            // written only when positive, as two zero-padded digits after four blanks.
            if (header.leapSeconds > 0)
            {
                fs_glonav.WriteLine("    " + header.leapSeconds.ToString("00")
                    + "                                                      LEAP SECONDS");
            }

            fs_glonav.WriteLine("                                                            END OF HEADER       ");
        }

        //输出单个格洛纳斯星历到RINEX文件
        public static void WriteOneGLONav(GLONav one, StreamWriter fs)
        {
            // Writes one GLONASS ephemeris as four lines: PRN, epoch and three clock or time
            // terms, then three lines each holding a position, velocity and acceleration component
            // and one more value.
            if (fs == null)
            {
                //未建立或未打开
                return;
            }

            // The reference time's calendar date, printed as-is in the first line.
            DateTime dt_glot = one.referenceTime.datetime;

            // First line: PRN right-aligned in 2, then " yy MM dd HH mm " with zero-padded fields
            // (16 characters), and seconds with one decimal in 4, giving 22 columns; each
            // GetEString value adds 19. The other lines start with 3 blanks.
            string str = String.Format("{0,2}", one.prn)
                + dt_glot.ToString(" yy MM dd HH mm ")
                + String.Format("{0,4:f1}", dt_glot.Millisecond / 1000.0 + dt_glot.Second)
                + GetEString(one.TauN)
                + GetEString(one.GammaN)
                + GetEString(one.Tk)
                + "\r\n"
                + "   " + GetEString(one.x) + GetEString(one.u) + GetEString(one.xls) + GetEString(one.status) + "\r\n"
                + "   " + GetEString(one.y) + GetEString(one.v) + GetEString(one.yls) + GetEString(one.channel) + "\r\n"
                + "   " + GetEString(one.z) + GetEString(one.w) + GetEString(one.zls) + GetEString(one.rundays) + "\r\n";

            fs.Write(str);

            return;
        }
        //科学计数法基础函数
        private static string GetEString(double va)
        {
            // Formats a value in 19 characters: a sign character (blank or minus), then the
            // magnitude with 12 decimals and an exponent of at least two digits. Example: −0.5
            // gives -5.000000000000E-01.
            string str;
            // The sign is handled separately so positive and negative values keep the same width;
            // only the magnitude goes through the custom format.
            if (va >= 0)
            {
                str = " " + String.Format("{0:0.000000000000E+00}", va);
            }
            else
            {
                str = "-" + String.Format("{0:0.000000000000E+00}", Math.Abs(va));
            }
            return str;
        }
        #endregion

        #region 保存RINEX_C文件
        //保存C类型导航电文头
        public static void SaveRinexCfileHeader(StreamWriter f, NFileHeader head, RinexHeader header)
        {
            // BeiDou navigation header: the same content and rules as the GPS one, except that the
            // labels are padded to 20 separately instead of being written as fixed strings.
            if (f == null)
            {
                return;
            }

            // Fixed version line naming the BeiDou navigation type.
            f.WriteLine("     2.10           COMPASSNAV DATA                         RINEX VERSION / TYPE");

            f.Write(header.nameOfPGM.PadRight(20));
            f.Write(header.nameOfAgency.PadRight(20));
            f.Write(DateTime.Now.ToString("dd-MM-yy HH:mm").PadRight(20));
            f.Write("PGM / RUN BY / DATE".PadRight(20));
            f.Write("\r\n");

            if (head.A0 != 0)
            {
                string str = "".PadLeft(2) + head.A0.ToString("e4").PadLeft(13)
                    + head.A1.ToString("e4").PadLeft(13) + head.A2.ToString("e4").PadLeft(13)
                    + head.A3.ToString("e4").PadLeft(13) + " ".PadLeft(10);
                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "ION ALPHA".PadRight(20));
                f.Write("\r\n");
            }
            if (head.B0 != 0)
            {
                string str = "".PadLeft(2) + head.B0.ToString("e4").PadLeft(13)
                    + head.B1.ToString("e4").PadLeft(13) + head.B2.ToString("e4").PadLeft(13)
                    + head.B3.ToString("e4").PadLeft(13) + " ".PadLeft(10);

                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "ION BETA".PadRight(20));
                f.Write("\r\n");
            }

            if (head.UTC_A0 != 0 || head.UTC_A1 != 0 || head.UTC_T != 0 || head.UTC_W != 0)
            {
                string str = "".PadLeft(3) + head.UTC_A0.ToString("e12").PadLeft(20)
                    + head.UTC_A1.ToString("e12").PadLeft(20) + head.UTC_T.ToString().PadLeft(9)
                    + head.UTC_W.ToString().PadLeft(9) + " ".ToString().PadLeft(1);
                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "DELTA-UTC: A0,A1,T,W".PadRight(20));
                f.Write("\r\n");
            }

            if (head.LeapSeconds != 0)
            {
                f.Write(head.LeapSeconds.ToString().PadLeft(6));
                f.Write("".PadLeft(54));
                f.Write("LEAP SECONDS".PadRight(20));
                f.Write("\r\n");
            }

            f.Write("".PadLeft(60));
            f.Write("END OF HEADER".PadRight(20));
            f.Write("\r\n");
        }

        //输出单个C类型导航文件
        public static void WriteOneCMPNavData(CMPNav one, StreamWriter fs)
        {
            // Writes one BeiDou ephemeris in the same eight-line layout as WriteOneNavData, with
            // BeiDou-specific values in some slots.
            if (fs == null)
            {
                return;
            }

            DateTime dt = (new GPStime((int)one.lWeek, one.lToc)).datetime;

            int year = dt.Year - 1900;
            if (year >= 100)
            {
                year -= 100;
            }
            string str = String.Format("{0,-02:d2} {1,-02:00} {2,02:d} {3,2:d} {4,2:d} {5,2:d} {6,4:0.0}{7,20:e12}{8,20:e12}{9,20:e12}",
            one.ulPRN, year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second + dt.Millisecond / 1000.0,
            one.dAf0, one.dAf1, one.dAf2);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);
            //北斗周 = GPS周 - 1356
            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.SigType,
                one.ulRefWeek >= 1356 ? one.ulRefWeek - 1356 : one.ulRefWeek, one.deltnDot);
            // The week written above is ulRefWeek minus 1356 when it is at least 1356 (e.g. 2300
            // becomes 944); smaller values pass through unchanged. SigType and deltnDot fill the
            // slots GPS uses for L2 codes and the L2 P flag.
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth
                , one.dTGD, one.dIODC);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            // The last line holds the transmission time, a zero, ISC1 and Adot.
            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.tom, 0, one.ISC1, one.Adot);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);
        }
        #endregion

        #region 保存RINEX_L文件
        /// <summary>
        /// Galileo navigation header: the same content and rules as the GPS one, with labels padded
        /// to 20 separately.
        /// </summary>
        public static void SaveRinexLfileHeader(StreamWriter f, NFileHeader head, RinexHeader header)
        {
            if (f == null)
            {
                return;
            }

            // Fixed version line naming the Galileo navigation type.
            f.WriteLine("     2.10           E: GALILEO NAV DATA                     RINEX VERSION / TYPE");

            f.Write(header.nameOfPGM.PadRight(20));
            f.Write(header.nameOfAgency.PadRight(20));
            f.Write(DateTime.Now.ToString("dd-MM-yy HH:mm").PadRight(20));
            f.Write("PGM / RUN BY / DATE".PadRight(20));
            f.Write("\r\n");

            if (head.A0 != 0)
            {
                string str = "".PadLeft(2) + head.A0.ToString("e4").PadLeft(13)
                    + head.A1.ToString("e4").PadLeft(13) + head.A2.ToString("e4").PadLeft(13)
                    + head.A3.ToString("e4").PadLeft(13) + " ".PadLeft(10);
                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "ION ALPHA".PadRight(20));
                f.Write("\r\n");
            }
            if (head.B0 != 0)
            {
                string str = "".PadLeft(2) + head.B0.ToString("e4").PadLeft(13)
                    + head.B1.ToString("e4").PadLeft(13) + head.B2.ToString("e4").PadLeft(13)
                    + head.B3.ToString("e4").PadLeft(13) + " ".PadLeft(10);

                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "ION BETA".PadRight(20));
                f.Write("\r\n");
            }

            if (head.UTC_A0 != 0 || head.UTC_A1 != 0 || head.UTC_T != 0 || head.UTC_W != 0)
            {
                string str = "".PadLeft(3) + head.UTC_A0.ToString("e12").PadLeft(20)
                    + head.UTC_A1.ToString("e12").PadLeft(20) + head.UTC_T.ToString().PadLeft(9)
                    + head.UTC_W.ToString().PadLeft(9) + " ".ToString().PadLeft(1);
                str = str.Replace("e+0", "D+");
                str = str.Replace("e-0", "D-");
                f.Write(str + "DELTA-UTC: A0,A1,T,W".PadRight(20));
                f.Write("\r\n");
            }

            if (head.LeapSeconds != 0)
            {
                f.Write(head.LeapSeconds.ToString().PadLeft(6));
                f.Write("".PadLeft(54));
                f.Write("LEAP SECONDS".PadRight(20));
                f.Write("\r\n");
            }

            f.Write("".PadLeft(60));
            f.Write("END OF HEADER".PadRight(20));
            f.Write("\r\n");
        }

        //输出单个L类型导航文件
        public static void WriteOneGALNavData(GALNav one, StreamWriter fs)
        {
            // Writes one Galileo ephemeris in the same eight-line layout as WriteOneNavData.
            if (fs == null)
            {
                return;
            }

            DateTime dt = (new GPStime((int)one.lWeek, one.lToc)).datetime;

            int year = dt.Year - 1900;
            if (year >= 100)
            {
                year -= 100;
            }
            string str = String.Format("{0,-02:d2} {1,-02:00} {2,02:d} {3,2:d} {4,2:d} {5,2:d} {6,4:0.0}{7,20:e12}{8,20:e12}{9,20:e12}",
            one.ulPRN, year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second + dt.Millisecond / 1000.0,
            one.dAf0, one.dAf1, one.dAf2);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.iIODE, one.dCrs, one.dDlta_N, one.dM0);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dCuc, one.dE, one.dCus, one.dSqr_A);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.lToe, one.dCic, one.dOmega, one.dCis);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dI, one.dCrc, one.dW, one.dOmegaDot);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            // dataSource and the reference week fill the line's second and third slots; the fourth
            // is a fixed zero.
            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dIdot, one.dataSource
                , one.ulRefWeek, 0);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            // dTGD must hold at least two entries; both delays are written after accuracy and
            // health.
            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.dSatPrec, one.iSatHealth
                , one.dTGD[0], one.dTGD[1]);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);

            // The last line holds only the transmission time, followed by three zero fields.
            str = String.Format("   {0,20:e12}{1,20:e12}{2,20:e12}{3,20:e12}", one.tom, 0, 0, 0);
            str = str.Replace("e+0", "D+");
            str = str.Replace("e-0", "D-");
            fs.WriteLine(str);
        }
        #endregion
    }
}
