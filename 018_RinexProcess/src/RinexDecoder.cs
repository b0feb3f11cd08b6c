/*
 * Decodes GNSS text files into GNSSBase types: RSP lists of static occupations (read and written
 * as S/K record pairs), RINEX observation files, and RINEX navigation files for GPS, GLONASS,
 * BeiDou and Galileo. Version 2 data are parsed here at fixed columns. Versions 3 and 4 go to
 * Rinex3Decoder or Rinex4Decoder, and navigation files fall back between readers per system.
 * Observations are read either whole by static loaders, or one epoch per Decode_OneEpochObs call
 * after Load_ObsBaseHeader, using the same StreamReader and the same instance, whose fields keep
 * column positions, epoch counts and event history. Both paths turn event flags into OneKinematic
 * segments in header.listinfo and summarize bands, PRNs and epoch spacing into the header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using GNSSBase.BaseCls;

namespace RinexProcess
{
// 负责RINEX的解码模块

public class RinexDecoder
{
     /// <summary>
     /// Version-3 decoder used only by the instance methods Load_ObsBaseHeader and
     /// Decode_OneEpochObs. It keeps its own CntObs and LastEpochTime, and Decode_OneEpochObs reads
     /// them before and after each call to measure epoch spacing. The static Load_OFile path calls
     /// the static Rinex3Decoder loader instead and never touches this instance.
     /// </summary>
     Rinex3Decoder rinex3Decoder = new Rinex3Decoder();

     /// <summary>
     /// Number of observation epochs decoded so far by Decode_OneEpochObs2X on this instance. It
     /// rises by one per decoded epoch, its first increment fixes FirstEpochTime, and its value
     /// marks segment boundaries through uPrePointsEpoches. Decode_OneEpochObs skips its interval
     /// and band summary while the count is below 2. No method here resets it, so a second file
     /// read with the same instance continues the count.
     /// </summary>
     public int CntObs;
     /// <summary>
     /// Count of observation types from the "# / TYPES OF OBSERV" header, set by
     /// Load_ObsBaseHeader2X. Decode_OneEpochObs2X uses it to know how many values, and therefore
     /// how many data lines at five values each, follow every satellite. It stays 0 until a
     /// version-2 header has been read; with 0, (0 - 1) / 5 + 1 gives one line per satellite and
     /// Math.Min(5, 0) gives no values on it.
     /// </summary>
     int OBSERVN;

    #region O文件读取方法
    /// <summary>
    /// Reads a fixed-width number from str at [start, start + length), turning the Fortran exponent
    /// letter D into E, so "0.1234D-04" parses as 0.1234E-04. With flag true the parse is strict: a
    /// line too short for Substring, or text that is not a number, throws, and the caller decides
    /// what that drops. With flag false both cases yield 0. Load_GALNFile is the only caller shown,
    /// and it uses the lenient form for a single field.
    /// </summary>
    private static double doubleParse(string str, int start, int length, bool flag)
    {
        try
        {
            // Lenient mode checks the length first, so a line ending before the field returns 0
            // instead of reaching Substring. For example, start 60 with length 19 needs at least
            // 79 characters. Strict mode skips this check.
            if (str.Length < start + length && !flag)
            {
                return 0;
            }
            return double.Parse(str.Substring(start, length).Replace("D", "E"));
        }
        catch (Exception ex)
        {
            // In strict mode the exception is passed on, so a bad field inside a record drops that
            // record through the caller's catch, and a bad header field fails the whole file. In
            // lenient mode any other failure, such as a blank or non-numeric field, becomes 0.
            if (flag)
            {
                throw ex;
            }
            return 0;
        }
    }
    /// <summary>
    /// Reads an RSP text file of comma-separated point records into occupation segments. An S
    /// record sets the current marker name, X, Y, Z, antenna height and start time. Each later K
    /// record emits one OneKinematic that copies those values and ends at the K record's time. If
    /// the first line mentions Ver2.0, it is a header and every record carries its own date.
    /// Otherwise it is already a record holding only time of day. Any exception, or an empty file,
    /// returns an empty list.
    /// </summary>
    public static List<OneKinematic> Load_RSPFile(string file, DateTime firstepochtime)
    {
        List<OneKinematic> listinfo = new List<OneKinematic>();
        StreamReader sr = null;
        try
        {
            sr = new StreamReader(file, Encoding.Default);
            string sLine;
            if (!sr.EndOfStream)
            {
                sLine = sr.ReadLine();
            }
            else
            {
                return new List<OneKinematic>();
            }

            // State carried from the latest S record to every following K record. A K record seen
            // before any S record gets an empty name, zero coordinates and height, and a default
            // GPStime start. Several K records after one S record each produce a segment with that
            // same start.
            string[] strlist;
            GPStime starttime = new GPStime();
            // lastepoch holds the time of the most recent record. The legacy layout builds each
            // new time on lastepoch's year, month and day, and these are only ever copied forward,
            // so every record there takes the calendar date of firstepochtime.
            DateTime lastepoch = firstepochtime;
            string markername = "";
            double deltaH = 0;
            double ApX = 0;
            double ApY = 0;
            double ApZ = 0;

            // Ver2.0 layout, as written by OutputRSPFile: field 0 is the record number, 1 the kind
            // S or K, 2 the marker name, 3 the date as yyyyMMdd, 4 the time as HHmmss.ss, 5 to 7
            // X, Y and Z, and 8 the antenna height. Version matching is case-sensitive except for
            // the first letter.
            if (sLine.Contains("Ver2.0") || sLine.Contains("ver2.0"))
            {
                while (true)
                {
                    if (sr.EndOfStream)
                        break;

                    sLine = sr.ReadLine();

                    sLine.Trim();
                    strlist = sLine.Split(',');

                    // Lines that split into fewer than 7 fields, such as a blank line, are
                    // skipped. An S record also reads field 8, so an S line with only 7 or 8
                    // fields throws, and the whole load returns an empty list.
                    if (strlist.Length >= 7)
                    {
                        // The record number is not used afterwards, but it must still parse as an
                        // integer. A non-numeric first field throws and empties the result.
                        int nEpoch = int.Parse(strlist[0]);

                        // The date field must hold at least 8 characters: four for the year, then
                        // two each for the month and the day.
                        int y = int.Parse(strlist[3].Substring(0, 4));
                        int m = int.Parse(strlist[3].Substring(4, 2));
                        int d = int.Parse(strlist[3].Substring(6, 2));

                        // The time field is HHmmss.ss. For "123045.25" this gives h = 12, min = 30
                        // and sec = 45.25, taken from the five characters after the minutes, so
                        // the field needs at least 9 characters.
                        int h = int.Parse(strlist[4].Substring(0, 2));
                        int min = int.Parse(strlist[4].Substring(2, 2));
                        double sec = double.Parse(strlist[4].Substring(4, 5));

                        // Fractional seconds become milliseconds by truncation: 45.25 gives 45 s
                        // and 250 ms. Out-of-range parts, such as hour 24 or month 13, make
                        // DateTime throw and empty the result.
                        lastepoch = new DateTime(y, m, d, h, min, (int)sec, (int)((sec - (int)sec) * 1000));

                        // A K record closes the occupation opened by the last S record. starttime
                        // is cloned so that each emitted segment owns its own GPStime, while the
                        // end time is built fresh from this record's time.
                        if (strlist[1] == "K")
                        {
                            OneKinematic one = new OneKinematic();
                            one.markername = markername;
                            one.deltaH = deltaH;
                            one.starttime = starttime.Clone();
                            one.endtime = new GPStime(lastepoch); ;
                            one.X = ApX;
                            one.Y = ApY;
                            one.Z = ApZ;
                            listinfo.Add(one);
                        }
                        else if (strlist[1] == "S")
                        {
                            // An S record replaces all of the carried state. The name is trimmed,
                            // so the padding that OutputRSPFile adds is removed on reading.
                            markername = strlist[2].Trim();
                            deltaH = double.Parse(strlist[8]);
                            starttime = new GPStime(lastepoch);
                            ApX = double.Parse(strlist[5]);
                            ApY = double.Parse(strlist[6]);
                            ApZ = double.Parse(strlist[7]);
                        }
                    }
                }
            }
            else
            {
                // The legacy layout has no header line. The loop handles the line already in sLine
                // and reads the next one only at the bottom, so the first line is treated as a
                // record. Fields are 0 record number, 1 kind, 2 name, 3 time HHmmss.ss, 4 to 6 X,
                // Y, Z and 7 antenna height. There is no field-count check, so any unparsable
                // line, including a trailing blank one, throws and the method returns an empty
                // list.
                while (true)
                {
                    strlist = sLine.Split(',');

                    sLine.Trim();

                    int nEpoch = int.Parse(strlist[0]);

                    int h = int.Parse(strlist[3].Substring(0, 2));
                    int min = int.Parse(strlist[3].Substring(2, 2));
                    double sec = double.Parse(strlist[3].Substring(4, 5));

                    lastepoch = new DateTime(lastepoch.Year, lastepoch.Month, lastepoch.Day, h, min, (int)sec, (int)((sec - (int)sec) * 1000));

                    // K and S records behave as in the Ver2.0 branch; only the field positions
                    // differ, and the date comes from lastepoch.
                    if (strlist[1] == "K")
                    {
                        OneKinematic one = new OneKinematic();
                        one.markername = markername;
                        one.deltaH = deltaH;
                        one.starttime = starttime.Clone();
                        one.endtime = new GPStime(lastepoch); ;
                        one.X = ApX;
                        one.Y = ApY;
                        one.Z = ApZ;
                        listinfo.Add(one);
                    }
                    else if (strlist[1] == "S")
                    {
                        markername = strlist[2].Trim();
                        deltaH = double.Parse(strlist[7]);
                        starttime = new GPStime(lastepoch);
                        ApX = double.Parse(strlist[4]);
                        ApY = double.Parse(strlist[5]);
                        ApZ = double.Parse(strlist[6]);
                    }
                    // End of stream is tested after a record is processed, so the last line is
                    // handled before the loop stops.
                    if (sr.EndOfStream)
                        break;
                    sLine = sr.ReadLine();
                }
            }
            sr.Close();
        }
        catch (Exception ex)
        {
            // On any parse or I/O failure the reader is closed and partial results are dropped, so
            // callers cannot tell a failed read from an empty file.
            if (sr != null)
            {
                sr.Close();
                sr = null;
            }
            return new List<OneKinematic>();
        }
        finally
        {
            if (sr != null) sr.Close();
        }

        return listinfo;
    }
    /// <summary>
    /// Writes segments in the Ver2.0 layout that Load_RSPFile reads back. Segment i becomes an S
    /// line numbered 2i + 1 with its start time and a K line numbered 2i + 2 with its end time,
    /// both carrying the same X, Y, Z and antenna height. For three segments the record numbers run
    /// 1 to 6. Returns false if creating or writing the file throws, and true otherwise. An empty
    /// list yields a file holding only the version line.
    /// </summary>
    public static bool OutputRSPFile(string Path, List<OneKinematic> KinInfos)
    {
        StreamWriter sw = null;
        try
        {
            sw = new StreamWriter(Path);
            sw.WriteLine("Ver2.0");
            // Segments are written in list order, each K line right after its S line. This is the
            // pairing Load_RSPFile needs, because it gives every K record the values of the S
            // record before it.
            for (int i = 0; i < KinInfos.Count; i++)
            {
                DateTime time = KinInfos[i].starttime.datetime;
                // Date and time become two comma-separated fields: yyyyMMdd, then HHmm followed by
                // seconds with two decimals. 7.25 s at 12:30 gives "1230" + "07.25" = "123007.25",
                // which Load_RSPFile reads back with its five-character seconds slice. The format
                // rounds milliseconds to two decimals.
                string sTime = time.Year.ToString() + time.Month.ToString("00") + time.Day.ToString("00") + ","
                    + time.Hour.ToString("00") + time.Minute.ToString("00")
                    + (time.Second + time.Millisecond / 1000.0).ToString("00.00");

                
                // Field order matches what Load_RSPFile expects for S records: number, S, name
                // padded to 6 characters, date, time, X, Y and Z right-aligned to 14 characters
                // with four decimals, antenna height, then a trailing comma. The trailing comma
                // adds an empty tenth field, which keeps the line above the reader's 7-field
                // minimum and makes field 8 available.
                sw.WriteLine((2 * i + 1).ToString() + ",S,"
                    + KinInfos[i].markername.PadRight(6) + ","
                    + sTime + ","
                    + KinInfos[i].X.ToString("0.0000").PadLeft(14) + ","
                    + KinInfos[i].Y.ToString("0.0000").PadLeft(14) + ","
                    + KinInfos[i].Z.ToString("0.0000").PadLeft(14) + ","
                    + KinInfos[i].deltaH.ToString("0.0000") + ",");

                time = KinInfos[i].endtime.datetime;
                sTime = time.Year.ToString() + time.Month.ToString("00") + time.Day.ToString("00") + ",";
                sTime += time.Hour.ToString("00") + time.Minute.ToString("00");
                sTime += (time.Second + time.Millisecond / 1000.0).ToString("00.00");

                // The K line repeats the segment's coordinates and height, with "_K1" appended to
                // the name. Load_RSPFile ignores field 2 of K records, so the suffix does not come
                // back when the file is read.
                sw.WriteLine((2 * i + 2).ToString() + ",K,"
                    + (KinInfos[i].markername + "_K1").PadRight(6) + ","
                    + sTime + ","
                    + KinInfos[i].X.ToString("0.0000").PadLeft(14) + ","
                    + KinInfos[i].Y.ToString("0.0000").PadLeft(14) + ","
                    + KinInfos[i].Z.ToString("0.0000").PadLeft(14) + ","
                    + KinInfos[i].deltaH.ToString("0.0000") + ",");
            }
            sw.Close();
        }
        catch (Exception ex)
        {
            if (sw != null)
            {
                sw.Close();
                sw = null;
            }
            return false;
        }
        finally
        {
            if (sw != null) sw.Close();
        }
        return true;
    }
    /// <summary>
    /// Scans a RINEX observation header for station, program, observer, receiver, antenna,
    /// position, offset, leap-second, interval and antenna-reference labels, stores them in header
    /// and stops at END OF HEADER. Labels are found anywhere on the line with IndexOf and tested in
    /// a fixed order, so the first matching branch wins. Returns false if the file ends before END
    /// OF HEADER. Errors outside the local try blocks reach the caller, and the finally block
    /// closes the file in every case.
    /// </summary>
    public static bool ScanRinexHeader(string filepath, ref RinexHeader header)
    {
        StreamReader sr = new StreamReader(filepath, Encoding.Default);
        int obstype_num = 0;
        string sLine = "";
        bool flag = false;
        try
        {
        while (!flag)
        {
            sLine = sr.ReadLine();
            if (sLine == null)
            {
                sr.Close();
                return false;
            }
            // Observation types are only skipped here, not recorded. The count in columns 0 to 5
            // tells how many continuation lines of nine types follow, and those lines are consumed
            // so they are not tested against the other labels.
            if (sLine.IndexOf("# / TYPES OF OBSERV") != -1)
            {
                obstype_num = int.Parse(sLine.Substring(0, 6));
                // (count - 1) / 9 + 1 is the number of type lines: 9 types take 1 line, 12 take 2,
                // 19 take 3. The first is the line already read, so only later iterations read. If
                // a continuation line lacks the label the loop stops, and that already-read line
                // is not examined by the label chain.
                for (int i = 0; i < (obstype_num - 1) / 9 + 1; i++)
                {
                    if (i != 0)
                    {
                        sLine = sr.ReadLine();
                        if (sLine.IndexOf("# / TYPES OF OBSERV") == -1)
                            break;
                    }
                }
            }
            else if (sLine.IndexOf("PGM / RUN BY / DATE") != -1)
            {
                // Header values sit in 20-column blocks in front of the label. These lines must be
                // at least 40 characters long, and at least 60 for REC # / TYPE / VERS, or
                // Substring throws and the scan fails.
                header.nameOfPGM = sLine.Substring(0, 20).Trim();
                header.nameOfAgency = sLine.Substring(20, 20).Trim();
            }
            else if (sLine.IndexOf("OBSERVER / AGENCY") != -1)
            {
                header.observer = sLine.Substring(0, 20).Trim();
                header.agency = sLine.Substring(20, 20).Trim();
            }
            else if (sLine.IndexOf("MARKER NAME") != -1)
            {
                // The marker name is everything before the label, trimmed, instead of a fixed
                // 60-column slice. This still works when the label starts before column 60.
                int n = sLine.IndexOf("MARKER NAME");
                header.markerName = sLine.Substring(0, n).Trim();
            }
            else if (sLine.IndexOf("MARKER NUMBER") != -1)
            {
                int n = sLine.IndexOf("MARKER NUMBER");
                header.markerNumber = sLine.Substring(0, n).Trim();
            }
            else if (sLine.IndexOf("REC # / TYPE / VERS") != -1)
            {
                header.receiverNumber = sLine.Substring(0, 20).Trim();
                header.receiverType = sLine.Substring(20, 20).Trim();
                header.receiverVersion = sLine.Substring(40, 20).Trim();
            }
            else if (sLine.IndexOf("ANT # / TYPE") != -1)
            {
                header.antennaNumber = sLine.Substring(0, 20).Trim();
                header.antennaType = sLine.Substring(20, 20).Trim();
            }
            else if (sLine.IndexOf("APPROX POSITION XYZ") != -1)
            {
                // Values are the first three space-separated tokens, so the line must begin with
                // the three numbers. If any of them fails to parse, all three are reset to 0,
                // including ones already assigned.
                string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    header.approxPosX = double.Parse(strlist[0]);
                    header.approxPosY = double.Parse(strlist[1]);
                    header.approxPosZ = double.Parse(strlist[2]);
                }
                catch (Exception ex)
                {
                    header.approxPosX = 0;
                    header.approxPosY = 0;
                    header.approxPosZ = 0;
                }
            }
            else if (sLine.IndexOf("ANTENNA: DELTA H/E/N") != -1)
            {
                string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    header.deltaH = double.Parse(strlist[0]);
                    header.deltaE = double.Parse(strlist[1]);
                    header.deltaN = double.Parse(strlist[2]);
                }
                catch (Exception ex)
                {
                    header.deltaH = 0;
                    header.deltaE = 0;
                    header.deltaN = 0;
                }
            }
            else if (sLine.IndexOf("LEAP SECONDS") != -1)
            {
                try
                {
                    // Leap seconds occupy the first six columns. A blank or non-numeric field, or
                    // a line shorter than six characters, stores 0.
                    header.leapSeconds = int.Parse(sLine.Substring(0, 6));
                }
                catch (Exception ex)
                {
                    header.leapSeconds = 0;
                }
            }
            else if (sLine.IndexOf(Constant.GARVIVEX_PHASE_CENTER) != -1 || sLine.IndexOf(Constant.GNSS_PHASE_CENTER) != -1)
            {
                // A phase-center marker sets measuredto to 2 and asks for reduction to the phase
                // center. The antenna-reference marker below sets 1 and clears the request. The
                // marker texts come from Constant, and the one that appears last in the header
                // decides.
                header.measuredto = 2;
                header.reduceToPhase = true;
            }
            else if (sLine.IndexOf(Constant.GARVIVEX_ANTENNA_REFERENCE) != -1 || sLine.IndexOf(Constant.GNSS_ANTENNA_REFERENCE) != -1)
            {
                header.measuredto = 1;
                header.reduceToPhase = false;
            }
            else if (sLine.IndexOf("END OF HEADER") != -1)
            {
                flag = true;
            }
            else if (sLine.IndexOf("INTERVAL") != -1)
            {
                // INTERVAL is tested last, so a line containing that word together with an earlier
                // label goes to the earlier branch. The first ten columns hold the value. An empty
                // field leaves dataInterval unchanged because TryParse is never reached, while
                // non-numeric text makes TryParse store 0 into dataInterval.
                string sLine2 = sLine.Substring(0, 10).Trim();
                if (sLine2.Length > 0 && (double.TryParse(sLine2, out header.dataInterval)))
                {
                    header.dataInterval = double.Parse(sLine2);
                }

            }
        }

        return true;
        }
        finally
        {
            sr.Close();
        }
    }
    /// <summary>
    /// Loads a whole observation file. The first line must carry RINEX VERSION / TYPE from column
    /// 60, and the first character of its version picks the loader: "2" uses Load_OFile2X, "3" and
    /// "4" use the Rinex3Decoder and Rinex4Decoder static loaders, and anything else fails. Each
    /// loader reopens the file by path. Afterwards duplicate satellites are removed, and band
    /// flags, PRN lists, nFreq and dataInterval are recomputed from listObserv. The summary runs
    /// even when the loader returned false.
    /// </summary>
    public static bool Load_OFile(string FILESTRING, List<EpochObserv> listObserv, ref RinexHeader header)
    {
        // The reader is opened outside any try block, so a missing or locked file throws to the
        // caller instead of returning false.
        StreamReader sr = new StreamReader(FILESTRING, Encoding.Default);
        string sLine = sr.ReadLine();
        if (sLine == null)
        {
            sr.Close();
            return false;
        }

        string label = "";
        // A first line of 60 characters or fewer has no label area and is rejected, as is a first
        // line whose label differs.
        if (sLine.Length > 60)
        {
            label = sLine.Substring(60, sLine.Length - 60).Trim();
        }
        if (label != "" && label == "RINEX VERSION / TYPE")
        {
            // Fixed columns of the first header line: version in 0 to 8, file type in 20 to 39,
            // satellite system in 40 to 59. The type and system values keep their padding.
            header.rinexVersion = sLine.Substring(0, 9).Trim();
            header.rinexFileType = sLine.Substring(20, 20);
            header.defaultSatelliteSystem = sLine.Substring(40, 20);
        }
        else
        {
            sr.Close();
            return false;
        }
        sr.Close();


        bool flag = false;
        // Only the first character of the trimmed version matters, so "2.10" and "2.11" both go to
        // the version-2 loader. A version field made only of blanks leaves an empty string, and
        // Substring(0, 1) then throws.
        if (header.rinexVersion.Substring(0, 1) == "2")
        {
            flag = Load_OFile2X(FILESTRING, listObserv, ref header);
        }
        else if (header.rinexVersion.Substring(0, 1) == "3")
        {
            flag = Rinex3Decoder.Load_OFile(FILESTRING, listObserv, ref header);  
        }
        else if (header.rinexVersion.Substring(0, 1) == "4")
        {
            flag = Rinex4Decoder.Load_OFile(FILESTRING, listObserv, ref header);
        }
        else
        {
            flag = false;
        }


        // All existence flags are cleared before the scan, so they describe only the epochs just
        // loaded, even when header was filled by an earlier load. The PRN lists are not cleared;
        // PRNs are only appended when absent.
        header.GPSL1Existed = false;
        header.GPSL2Existed = false;
        header.GPSL5Existed = false;
        header.GLOL1Existed = false;
        header.GLOL2Existed = false;
        header.GLOL3Existed = false;
        header.BDSL1Existed = false;
        header.BDSL2Existed = false;
        header.BDSL3Existed = false;
        header.BDSL1_B1cExisted = false;
        header.BDSL2_B2aExisted = false;
        header.BDSL2_B2bExisted = false;
        header.BDSL2_B2Existed = false;
        header.GALL1Existed = false;
        header.GALL5Existed = false;
        header.GALL7Existed = false;
        header.GALL8Existed = false;
        header.GALL6Existed = false;
        header.QZSSL1Existed = false;
        header.QZSSL2Existed = false;
        header.QZSSL5Existed = false;

        // 去除历元内重复卫星数据
        DelOneEpoch_RepetSat(ref listObserv);

        // 顺便判断数据类型的时间间隔
        if (listObserv.Count >= 2)
        {
            // The summary runs only with at least two epochs. With zero or one, the flags stay
            // false, and nFreq, dataInterval and the PRN lists keep their previous values.
            // timeinterval starts at 600, so 600 is the result when no positive spacing between
            // neighbouring epochs is smaller.
            double timeinterval = 600;
            EpochObserv observ = null;
            int prn = 0;
            int nFreq = 0;
            for (int i = 0; i < listObserv.Count; i++)
            {
                observ = listObserv[i];
                if (i < listObserv.Count - 1)
                {
                    // Spacing is measured only between neighbouring epochs in list order, by
                    // GPStime subtraction, and rounded to two decimals. Zero or negative
                    // differences from repeated or out-of-order epochs are ignored, so epochs at
                    // 0, 1, 1 and 3 give a spacing of 1.
                    double time = (listObserv[i + 1].EpochTime - observ.EpochTime);

                    time = Math.Round(time, 2);

                    if (time < timeinterval && time > 0)
                    {
                        timeinterval = time;
                    }
                }

                // nFreq is a bit mask shared by all systems. 0x01 is any L1 and 0x02 any L2. 0x04
                // covers GPS, GLONASS, BeiDou and QZSS L5 plus Galileo L[1]. 0x08 to 0x40 cover
                // the BeiDou B1C, B2a, B2b and B2 fields, and Galileo L[2], L[3] and L[4] reuse
                // 0x08, 0x10 and 0x20. A band counts as present when one satellite in one epoch
                // has a nonzero phase value.
                for (int j = 0; j < observ.Gps.GpsObsevN.Length; j++)
                {
                    prn = observ.Gps.GpsObsevN[j].Prn;
                    if (observ.Gps.GpsObsevN[j].L1 != 0)
                    {
                        nFreq |= 0x01;
                        header.GPSL1Existed = true;
                    }
                    if (observ.Gps.GpsObsevN[j].L2 != 0)
                    {
                        nFreq |= 0x02;
                        header.GPSL2Existed = true;
                    }
                    if (observ.Gps.GpsObsevN[j].L5 != 0)
                    {
                        nFreq |= 0x04;
                        header.GPSL5Existed = true;
                    }

                    // Each PRN seen in any epoch is added once, in order of first appearance.
                    // Contains searches the list linearly for every satellite.
                    if (!header.prn_gps_list.Contains(prn))
                    {
                        header.prn_gps_list.Add(prn);
                    }
                }
                for (int j = 0; j < observ.Glo.GlonassObsevN.Length; j++)
                {
                    prn = observ.Glo.GlonassObsevN[j].Prn;
                    if (observ.Glo.GlonassObsevN[j].L1 != 0)
                    {
                        nFreq |= 0x01;
                        header.GLOL1Existed = true;
                    }
                    if (observ.Glo.GlonassObsevN[j].L2 != 0)
                    {
                        nFreq |= 0x02;
                        header.GLOL2Existed = true;
                    }
                    if (observ.Glo.GlonassObsevN[j].L5 != 0)
                    {
                        nFreq |= 0x04;
                        header.GLOL3Existed = true;
                    }
                    if (!header.prn_glo_list.Contains(prn))
                    {
                        header.prn_glo_list.Add(prn);
                    }
                }
                for (int j = 0; j < observ.Cmp.CmpObsevN.Length; j++)
                {
                    prn = observ.Cmp.CmpObsevN[j].Prn;
                    if (observ.Cmp.CmpObsevN[j].L1 != 0)
                    {
                        nFreq |= 0x01;
                        header.BDSL1Existed = true;
                    }
                    if (observ.Cmp.CmpObsevN[j].L2 != 0)
                    {
                        nFreq |= 0x02;
                        header.BDSL2Existed = true;
                    }
                    if (observ.Cmp.CmpObsevN[j].L5 != 0)
                    {
                        nFreq |= 0x04;
                        header.BDSL3Existed = true;
                    }
                    if (observ.Cmp.CmpObsevN[j].L1_B1C != 0)
                    {
                        nFreq |= 0x08;
                        header.BDSL1_B1cExisted = true;
                    }
                    if (observ.Cmp.CmpObsevN[j].L2_B2a != 0)
                    {
                        nFreq |= 0x10;
                        header.BDSL2_B2aExisted = true;
                    }
                    if (observ.Cmp.CmpObsevN[j].L2_B2b != 0)
                    {
                        nFreq |= 0x20;
                        header.BDSL2_B2bExisted = true;
                    }
                    if (observ.Cmp.CmpObsevN[j].L2_B2 != 0)
                    {
                        nFreq |= 0x40;
                        header.BDSL2_B2Existed = true;
                    }
                    if (!header.prn_bds_list.Contains(prn))
                    {
                        header.prn_bds_list.Add(prn);
                    }
                }
                // Galileo observations keep their bands in arrays indexed 0 to 4 and use the
                // lower-case prn field, unlike the other systems.
                for (int j = 0; j < observ.Gal.GalileoObsevN.Length; j++)
                {
                    GalileoObsev obs = observ.Gal.GalileoObsevN[j];
                    prn = obs.prn;
                    if (obs.L[0] != 0)
                    {
                        nFreq |= 0x01;
                        header.GALL1Existed = true;
                    }
                    if (obs.L[1] != 0)
                    {
                        nFreq |= 0x04;
                        header.GALL5Existed = true;
                    }
                    if (obs.L[2] != 0)
                    {
                        nFreq |= 0x08;
                        header.GALL7Existed = true;
                    }
                    if (obs.L[3] != 0)
                    {
                        nFreq |= 0x10;
                        header.GALL8Existed = true;
                    }
                    if (obs.L[4] != 0)
                    {
                        nFreq |= 0x20;
                        header.GALL6Existed = true;
                    }
                    if (!header.prn_gal_list.Contains(prn))
                    {
                        header.prn_gal_list.Add(prn);
                    }
                }
                for (int j = 0; j < observ.Qzs.QzsObsevN.Length; j++)
                {
                    prn = observ.Qzs.QzsObsevN[j].Prn;
                    if (observ.Qzs.QzsObsevN[j].L1 != 0)
                    {
                        nFreq |= 0x01;
                        header.QZSSL1Existed = true;
                    }
                    if (observ.Qzs.QzsObsevN[j].L2 != 0)
                    {
                        nFreq |= 0x02;
                        header.QZSSL2Existed = true;
                    }
                    if (observ.Qzs.QzsObsevN[j].L5 != 0)
                    {
                        nFreq |= 0x04;
                        header.QZSSL5Existed = true;
                    }
                    if (!header.prn_qzs_list.Contains(prn))
                    {
                        header.prn_qzs_list.Add(prn);
                    }
                }

            }

            // nFreq is the number of set bits, that is, the number of distinct band slots seen
            // across all systems. GPS L1 and L2 plus Galileo L[0] and L[2] set 0x01, 0x02 and
            // 0x08, which gives 3, not 4.
            header.nFreq = 0;

            if ((nFreq & 0x01) > 0)
            {
                header.nFreq += 1;
            }
            if ((nFreq & 0x02) > 0)
            {
                header.nFreq += 1;
            }
            if ((nFreq & 0x04) > 0)
            {
                header.nFreq += 1;
            }
            if ((nFreq & 0x08) > 0)
            {
                header.nFreq += 1;
            }
            if ((nFreq & 0x10) > 0)
            {
                header.nFreq += 1;
            }
            if ((nFreq & 0x20) > 0)
            {
                header.nFreq += 1;
            }
            if ((nFreq & 0x40) > 0)
            {
                header.nFreq += 1;
            }
            // The measured spacing replaces dataInterval outright, overriding any value the loader
            // stored. Epochs 10 apart give 10.
            header.dataInterval = timeinterval;
        }
        return flag;
    }
    /// <summary>
    /// Removes repeated satellites inside each epoch, system by system. In every array the first
    /// observation of a PRN is kept, later ones with the same PRN are dropped, and the remaining
    /// order is unchanged. The array is then replaced by the filtered copy and the count field
    /// updated, so GPS PRNs 5, 12, 5 become 5, 12 with obsnum 2. Every system array, including QZSS
    /// and SBAS, must be non-null in each epoch.
    /// </summary>
    public static void DelOneEpoch_RepetSat(ref List<EpochObserv> listObserv)
    {
        // Fresh lists are built per epoch, so duplicates are only looked for within one epoch and
        // one system. The same PRN in two epochs, or in two systems, is kept.
        for (int i = 0; i < listObserv.Count; i++)
        {
            bool flag = false;
            List<GpsObsev> listGPS = new List<GpsObsev>();
            List<GlonassObsev> listGlo = new List<GlonassObsev>();
            List<GalileoObsev> listGal = new List<GalileoObsev>();
            List<CmpObsev> listCmp = new List<CmpObsev>();
            List<QzsObsev> listQzs = new List<QzsObsev>();
            List<SbasObsev> listSbas = new List<SbasObsev>();
            for (int j = 0; j < listObserv[i].Gps.GpsObsevN.Length; j++)
            {
                flag = false;
                for (int k = 0; k < listGPS.Count; k++)
                {
                    if (listObserv[i].Gps.GpsObsevN[j].Prn == listGPS[k].Prn)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    listGPS.Add(listObserv[i].Gps.GpsObsevN[j]);
                }
            }
            // The epoch objects are changed in place through listObserv[i], so the caller's list
            // keeps the same EpochObserv instances with shorter arrays.
            listObserv[i].Gps.GpsObsevN = listGPS.ToArray();
            listObserv[i].Gps.obsnum = (int)listObserv[i].Gps.GpsObsevN.Length;
            for (int j = 0; j < listObserv[i].Glo.GlonassObsevN.Length; j++)
            {
                flag = false;
                for (int k = 0; k < listGlo.Count; k++)
                {
                    if (listObserv[i].Glo.GlonassObsevN[j].Prn == listGlo[k].Prn)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    listGlo.Add(listObserv[i].Glo.GlonassObsevN[j]);
                }
            }
            listObserv[i].Glo.GlonassObsevN = listGlo.ToArray();
            listObserv[i].Glo.obsnum = (int)listObserv[i].Glo.GlonassObsevN.Length;
            for (int j = 0; j < listObserv[i].Gal.GalileoObsevN.Length; j++)
            {
                flag = false;
                for (int k = 0; k < listGal.Count; k++)
                {
                    if (listObserv[i].Gal.GalileoObsevN[j].prn == listGal[k].prn)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    listGal.Add(listObserv[i].Gal.GalileoObsevN[j]);
                }
            }
            listObserv[i].Gal.GalileoObsevN = listGal.ToArray();
            listObserv[i].Gal.obsnum = (int)listObserv[i].Gal.GalileoObsevN.Length;
            for (int j = 0; j < listObserv[i].Cmp.CmpObsevN.Length; j++)
            {
                flag = false;
                for (int k = 0; k < listCmp.Count; k++)
                {
                    if (listObserv[i].Cmp.CmpObsevN[j].Prn == listCmp[k].Prn)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    listCmp.Add(listObserv[i].Cmp.CmpObsevN[j]);
                }
            }
            listObserv[i].Cmp.CmpObsevN = listCmp.ToArray();
            listObserv[i].Cmp.obsnum = (int)listObserv[i].Cmp.CmpObsevN.Length;
            for (int j = 0; j < listObserv[i].Qzs.QzsObsevN.Length; j++)
            {
                flag = false;
                for (int k = 0; k < listQzs.Count; k++)
                {
                    if (listObserv[i].Qzs.QzsObsevN[j].Prn == listQzs[k].Prn)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    listQzs.Add(listObserv[i].Qzs.QzsObsevN[j]);
                }
            }
            listObserv[i].Qzs.QzsObsevN = listQzs.ToArray();
            // QZSS and SBAS keep their counts in qzsobsnum and sbasobsnum rather than obsnum.
            listObserv[i].Qzs.qzsobsnum = (int)listObserv[i].Qzs.QzsObsevN.Length;
            for (int j = 0; j < listObserv[i].Sbas.SbasObsevN.Length; j++)
            {
                flag = false;
                for (int k = 0; k < listSbas.Count; k++)
                {
                    if (listObserv[i].Sbas.SbasObsevN[j].Prn == listSbas[k].Prn)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    listSbas.Add(listObserv[i].Sbas.SbasObsevN[j]);
                }
            }
            listObserv[i].Sbas.SbasObsevN = listSbas.ToArray();
            listObserv[i].Sbas.sbasobsnum = (int)listObserv[i].Sbas.SbasObsevN.Length;
        }

    }
    /// <summary>
    /// Static whole-file reader for RINEX version 2 observations. It first scans the header,
    /// recording each known observation code's 1-based position in the type list. Then it reads
    /// epochs to the end of the stream into listObserv, which is cleared first. Event flags in
    /// column 28 steer segment building: 2 marks movement, 3 a new site occupation, 4 header
    /// records, 5 other records, and 0 and 1 normal epochs. Returns false if END OF HEADER is
    /// missing or anything throws; listObserv then keeps the epochs read before the failure.
    /// </summary>
    public static bool Load_OFile2X(string FILESTRING, List<EpochObserv> listObserv, ref RinexHeader header)
    {
        // Segments are gathered in this local list and assigned to header.listinfo only after the
        // whole file has been read, so a failed load leaves header.listinfo as it was.
        List<GNSSBase.BaseCls.OneKinematic> listinfo = new List<GNSSBase.BaseCls.OneKinematic>();

        string sLine = "";
        StreamReader sr = null;
        try
        {
            // nCount is the number of observation types per satellite. Each satellite record holds
            // nCount values of 16 columns each, at most five per line.
            int nCount = 0;// 每个观测值的次数
            int epochSatCount = 0;

            // Each start_ value is the 1-based position of its code in the header type list, or -1
            // when the code is absent. The data loop assigns value j on line i when j == start -
            // 5i - 1. For -1 the right side is negative, so an absent code never matches.
            int start_L1 = -1;
            int start_L2 = -1;
            int start_P1 = -1;
            int start_P2 = -1;
            int start_C1 = -1;
            int start_D1 = -1;
            int start_D2 = -1;
            int start_S1 = -1;
            int start_S2 = -1;
            int start_C2 = -1;

            int start_P5 = -1;
            int start_L5 = -1;
            int start_D5 = -1;
            int start_S5 = -1;

            int start_P7 = -1;
            int start_P8 = -1;
            int start_P6 = -1;
            int start_L7 = -1;
            int start_L8 = -1;
            int start_L6 = -1;
            int start_S7 = -1;
            int start_S8 = -1;
            int start_S6 = -1;
            int start_D7 = -1;
            int start_D8 = -1;
            int start_D6 = -1;
            bool flag = false;//是否扫描标志
            sr = new StreamReader(FILESTRING, Encoding.Default);
            // The header loop reads until END OF HEADER. Reaching the end of the file first
            // returns false before listObserv has been touched.
            while (!flag)
            {
                sLine = sr.ReadLine();
                if (sLine == null)
                {
                    sr.Close();
                    return false;
                }
                if (sLine.IndexOf("# / TYPES OF OBSERV") != -1)
                {
                    int i1 = 0;
                    nCount = int.Parse(sLine.Substring(0, 6));
                    // Types are listed nine per header line, in 6-column fields after the count,
                    // and field j (1-based) occupies columns 6j to 6j + 5. Position j + 9i numbers
                    // types across continuation lines: with 12 types, the first line gives
                    // positions 1 to 9 and the second 10 to 12.
                    for (int i = 0; i < (nCount - 1) / 9 + 1; i++)
                    {
                        if (i != 0)
                        {
                            sLine = sr.ReadLine();
                            if (sLine.IndexOf("# / TYPES OF OBSERV") == -1)
                                break;
                        }
                        int n = 9;
                        if (i == (nCount - 1) / 9)
                        {
                            // Only the last line can hold fewer than nine types. nCount - ((nCount
                            // - 1) / 9) * 9 gives 3 for 12 types and 9 for exactly 9. A header
                            // line shorter than its last field makes Substring throw, and the load
                            // fails.
                            n = nCount - ((nCount - 1) / 9) * 9;
                        }
                        for (int j = 1; j <= n; j++)
                        {
                            // Codes are compared after trimming and upper-casing. Some codes share
                            // one slot: C5 and P5 both set start_P5, and likewise C7/P7, C8/P8 and
                            // C6/P6. When both appear, the one listed later wins. Codes not listed
                            // here take a value column, but their values are stored nowhere.
                            switch (sLine.Substring(i1 + j * 6, 6).Trim().ToUpper())
                            {
                                case "L1":
                                    start_L1 = j + i * 9;
                                    break;
                                case "L2":
                                    start_L2 = j + i * 9;
                                    break;
                                case "P1":
                                    start_P1 = j + i * 9;
                                    break;
                                case "P2":
                                    start_P2 = j + i * 9;
                                    break;
                                case "C1":
                                    start_C1 = j + i * 9;
                                    break;
                                case "D1":
                                    start_D1 = j + i * 9;
                                    break;
                                case "D2":
                                    start_D2 = j + i * 9;
                                    break;
                                case "S1":
                                    start_S1 = j + i * 9;
                                    break;
                                case "S2":
                                    start_S2 = j + i * 9;
                                    break;
                                case "C2":
                                    start_C2 = j + i * 9;
                                    break;
                                case "P5":
                                    start_P5 = j + i * 9;
                                    break;
                                case "C5":
                                    start_P5 = j + i * 9;
                                    break;
                                case "L5":
                                    start_L5 = j + i * 9;
                                    break;
                                case "D5":
                                    start_D5 = j + i * 9;
                                    break;
                                case "S5":
                                    start_S5 = j + i * 9;
                                    break;
                                case "P7":
                                case "C7":
                                    start_P7 = j + i * 9;
                                    break;
                                case "P8":
                                case "C8":
                                    start_P8 = j + i * 9;
                                    break;
                                case "P6":
                                case "C6":
                                    start_P6 = j + i * 9;
                                    break;
                                case "L7":
                                    start_L7 = j + i * 9;
                                    break;
                                case "L8":
                                    start_L8 = j + i * 9;
                                    break;
                                case "L6":
                                    start_L6 = j + i * 9;
                                    break;
                                case "S7":
                                    start_S7 = j + i * 9;
                                    break;
                                case "S8":
                                    start_S8 = j + i * 9;
                                    break;
                                case "S6":
                                    start_S6 = j + i * 9;
                                    break;
                                case "D7":
                                    start_D7 = j + i * 9;
                                    break;
                                case "D8":
                                    start_D8 = j + i * 9;
                                    break;
                                case "D6":
                                    start_D6 = j + i * 9;
                                    break;
                            }
                        }
                    }
                }
                else if (sLine.IndexOf("MARKER NAME") != -1)
                {
                    int n = sLine.IndexOf("MARKER NAME");
                    header.markerName = sLine.Substring(0, n).Trim();
                }
                else if (sLine.IndexOf("MARKER NUMBER") != -1)
                {
                    int n = sLine.IndexOf("MARKER NUMBER");
                    header.markerNumber = sLine.Substring(0, n).Trim();
                }
                else if (sLine.IndexOf("REC # / TYPE / VERS") != -1)
                {
                    header.receiverNumber = sLine.Substring(0, 20).Trim();
                    header.receiverType = sLine.Substring(20, 20).Trim();
                    header.receiverVersion = sLine.Substring(40, 20).Trim();
                }
                else if (sLine.IndexOf("ANT # / TYPE") != -1)
                {
                    header.antennaNumber = sLine.Substring(0, 20).Trim();
                    header.antennaType = sLine.Substring(20, 20).Trim();
                }
                else if (sLine.IndexOf("APPROX POSITION XYZ") != -1)
                {
                    string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        header.approxPosX = double.Parse(strlist[0]);
                        header.approxPosY = double.Parse(strlist[1]);
                        header.approxPosZ = double.Parse(strlist[2]);
                    }
                    catch (Exception ex)
                    {
                        header.approxPosX = 0;
                        header.approxPosY = 0;
                        header.approxPosZ = 0;
                    }
                }
                else if (sLine.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                {
                    string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        header.deltaH = double.Parse(strlist[0]);
                        header.deltaE = double.Parse(strlist[1]);
                        header.deltaN = double.Parse(strlist[2]);
                    }
                    catch (Exception ex)
                    {
                        header.deltaH = 0;
                        header.deltaE = 0;
                        header.deltaN = 0;
                    }
                }
                else if (sLine.IndexOf("LEAP SECONDS") != -1)
                {
                    try
                    {
                        header.leapSeconds = int.Parse(sLine.Substring(0, 6));
                    }
                    catch (Exception ex)
                    {
                        header.leapSeconds = 0;
                    }
                }
                else if (sLine.IndexOf("END OF HEADER") != -1)
                {
                    flag = true;
                }
            }

            // Epoch phase. markername to ApZ hold the site values last read from flag 3 or 4
            // records. onekin is the segment being built. pointnum is the epoch count at which a
            // flag 3 event last closed a segment.
            listObserv.Clear();
            EpochObserv obsver = new EpochObserv();
            OneKinematic onekin = null;
            GPStime onelinestarttime = new GPStime();
            string markername = "";
            string markernumber = "";
            double deltaH = 0;
            double deltaE = 0;
            double deltaN = 0;
            double ApX = 0;
            double ApY = 0;
            double ApZ = 0;

            // movestart is set by a flag 2 event and cleared by flag 3; while it is set, the next
            // epoch marks the file as kinematic in header.observationType. build2 is cleared by
            // flag 2 and set by flag 3, and the segment-closing step of flag 3 runs only while
            // build2 is true.
            bool movestart = false;
            bool build2 = true;

            // condition is the flag of the previously processed line and precondition the flag of
            // the line before that. Both are updated at the bottom of the loop, so inside the loop
            // they describe history, not the current line.
            int precondition = -1;
            int condition = -1;
            int pointnum = 0;
            // Each pass reads one line, treats it as an epoch or event header, and consumes every
            // line that belongs to it. The next pass therefore starts at the next header.
            while (!sr.EndOfStream)
            {
                obsver = new EpochObserv();
                sLine = sr.ReadLine();
                if (sLine == null)
                    continue;
                // Only lines of 32 to 80 characters are treated as headers. A line in that range
                // whose column 28 or columns 29 to 31 are not numeric makes short.Parse throw, and
                // the load ends with false.
                if (sLine.Length < 3)
                    continue;
                if (sLine.Length > 80)
                    continue;
                if (sLine.Length < 32)
                    continue;
                // Column 28 holds the event flag and columns 29 to 31 the count. For flags 0 and 1
                // the count is the number of satellites; for flags 2 to 5 it is the number of
                // records that follow.
                short flagByte = short.Parse(sLine.Substring(28, 1));
                // observnum有值，才继续LoadOneEpoch
                epochSatCount = short.Parse(sLine.Substring(29, 3));
                // A count of 0 skips the line entirely, including the history update at the
                // bottom, so an event with no records leaves no trace in condition or
                // precondition.
                if (epochSatCount == 0)
                {
                    continue;
                }

                //sflag == 4时，读取后面行
                if (flagByte == 4)
                {
                    // Flag 4 carries header records. They update the site values only when the
                    // previous line was a flag 3 event, so a new occupation announced by 3 can
                    // have its name, position and antenna offsets refined by a following 4. Other
                    // record lines are read and dropped, and a token that does not parse leaves 0
                    // through TryParse.
                    for (int i = 0; i < epochSatCount; i++)
                    {
                        sLine = sr.ReadLine();
                        if (condition == 3)
                        {
                            if (sLine.IndexOf("MARKER NAME") != -1)
                            {
                                markername = sLine.Substring(0, 60).Trim();
                            }
                            else if (sLine.IndexOf("MARKER NUMBER") != -1)
                            {
                                markernumber = sLine.Substring(0, 20).Trim();
                            }
                            else if (sLine.IndexOf("APPROX POSITION XYZ") != -1)
                            {
                                string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(strlist[0], out ApX);
                                double.TryParse(strlist[1], out ApY);
                                double.TryParse(strlist[2], out ApZ);
                            }
                            else if (sLine.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                            {
                                string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(strlist[0], out deltaH);
                                double.TryParse(strlist[1], out deltaE);
                                double.TryParse(strlist[2], out deltaN);
                            }
                        }
                    }

                    // A flag 4 directly after a flag 2 closes the open segment if its start is not
                    // the default GPStime. Its epoch count is not set here, and pointnum does not
                    // move.
                    if (condition == 2 && onekin != null && !onekin.starttime.Equals(new GPStime()))
                    {
                        listinfo.Add(onekin);
                        onekin = null;
                    }
                }
                //sflag == 5时，读取后面行，不处理
                if (flagByte == 5)
                {
                    // Flag 5 records are consumed unread, so the next pass starts at a real header
                    // line.
                    for (int i = 0; i < epochSatCount; i++)
                    {
                        sLine = sr.ReadLine();
                    }
                }
                // Flag 3 starts a new site occupation. While the data are still static
                // (observationType 0) and no flag 2 came after the last flag 3, the previous
                // occupation is closed first: an open segment is stored with its epoch count, or,
                // if none is open but epochs exist, one segment spanning all epochs so far is
                // built from the header values. pointnum then becomes the current epoch count.
                if (flagByte == 3)
                {
                    movestart = false;
                    if (header.observationType == 0 && build2)
                    {
                        if (onekin != null && !onekin.starttime.Equals(new GPStime()))
                        {
                            // nEpoch counts the epochs since the last boundary. With pointnum 100
                            // and 160 epochs loaded, the segment gets 60 and pointnum becomes 160.
                            onekin.nEpoch = listObserv.Count - pointnum;
                            listinfo.Add(onekin);
                            pointnum = listObserv.Count;
                            onekin = null;
                        }
                        else if (onekin == null && listObserv.Count > 0)
                        {
                            // This branch covers the site observed before the first flag 3 event,
                            // whose values come from the header rather than from event records.
                            // With 100 epochs before the event, the segment spans the first to the
                            // hundredth epoch and has nEpoch 100.
                            onekin = new OneKinematic();
                            onekin.starttime = listObserv[0].EpochTime;
                            onekin.endtime = listObserv[listObserv.Count - 1].EpochTime;
                            onekin.markername = header.markerName;
                            onekin.markerNumber = header.markerNumber;
                            onekin.nEpoch = listObserv.Count;
                            onekin.deltaH = header.deltaH;
                            onekin.deltaE = header.deltaE;
                            onekin.deltaN = header.deltaN;
                            onekin.X = header.approxPosX;
                            onekin.Y = header.approxPosY;
                            onekin.Z = header.approxPosZ;
                            listinfo.Add(onekin);
                            pointnum = listObserv.Count;
                            onekin = null;
                        }
                    }
                    // build2 is set again so the next flag 3 can close segments; the site values
                    // read below are picked up by the first epoch after this event.
                    build2 = true;
                    // The records give the new site's name (first 60 columns), number (first 20
                    // columns), approximate position and antenna offsets. Values the records do
                    // not supply keep those of the previous site.
                    for (int i = 0; i < epochSatCount; i++)
                    {
                        sLine = sr.ReadLine();
                        if (sLine.IndexOf("MARKER NAME") != -1)
                        {
                            markername = sLine.Substring(0, 60).Trim();
                        }
                        else if (sLine.IndexOf("MARKER NUMBER") != -1)
                        {
                            markernumber = sLine.Substring(0, 20).Trim();
                        }
                        else if (sLine.IndexOf("APPROX POSITION XYZ") != -1)
                        {
                            string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            double.TryParse(strlist[0], out ApX);
                            double.TryParse(strlist[1], out ApY);
                            double.TryParse(strlist[2], out ApZ);
                        }
                        else if (sLine.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                        {
                            string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            double.TryParse(strlist[0], out deltaH);
                            double.TryParse(strlist[1], out deltaE);
                            double.TryParse(strlist[2], out deltaN);
                        }
                    }
                }
                else if (flagByte == 2)//下面是动态关键字
                {
                    // Flag 2 marks movement: its records are skipped, the next flag 3 will not
                    // close segments, and any open segment is stored as it stands, without an
                    // epoch count and without moving pointnum.
                    movestart = true;
                    build2 = false;

                    //　水准线不处理  
                    for (int i = 0; i < epochSatCount; i++)
                    {
                        sr.ReadLine();
                    }

                    if (onekin != null && !onekin.starttime.Equals(new GPStime()))
                    {
                        listinfo.Add(onekin);
                        onekin = null;
                    }
                }
                else if (flagByte == 0 || flagByte == 1)
                {
                    // Flags 0 and 1 are observation epochs. If movement was flagged since the last
                    // flag 3, the file is marked kinematic. From then on observationType stays 1
                    // for the rest of the load, so later flag 3 events no longer close segments.
                    if (movestart)
                    {
                        header.observationType = 1;
                    }
                    // Two-digit years below 80 are taken as 20xx and the rest as 19xx. Month, day,
                    // hour and minute are 3-column fields, and seconds an 11-column field starting
                    // at column 15.
                    int year = int.Parse(sLine.Substring(0, 3));
                    if (year < 80)
                        year += 2000;
                    else
                        year += 1900;

                    int mon = int.Parse(sLine.Substring(3, 3));
                    int day = int.Parse(sLine.Substring(6, 3));
                    int hour = int.Parse(sLine.Substring(9, 3));
                    int min = int.Parse(sLine.Substring(12, 3));
                    double dsec = double.Parse(sLine.Substring(15, 11));
                    obsver.EpochTime = new GPStime(year, mon, day, hour, min, dsec);
                    // 更新历元时间


                    if (onekin != null)
                    {
                        // Every epoch moves the open segment's end forward, so when the segment
                        // closes, its end time is the last epoch seen.
                        onekin.endtime = obsver.EpochTime.Clone();
                    }

                    //更新动态基站名数据
                    if (condition == 2 || (condition == 4 && precondition == 2))
                    {
                        if (onekin != null && !onekin.starttime.Equals(new GPStime()))
                        {
                        }
                    }
                    else if (condition == 3 || (condition == 4 && precondition == 3))
                    {
                        //更新时间
                        onelinestarttime = obsver.EpochTime.Clone();

                        // The first epoch after a flag 3 event, or after a 4 that followed a 3,
                        // opens a segment that starts and ends at this epoch and carries the site
                        // values read from the event records. condition is the previous line's
                        // flag, so later epochs see 0 or 1 there and do not reopen. After a flag
                        // 2, directly or through a 4, no segment is opened.
                        onekin = new OneKinematic();
                        onekin.starttime = onelinestarttime.Clone();
                        onekin.endtime = onelinestarttime.Clone();

                        onekin.markername = markername;
                        onekin.markerNumber = markernumber;
                        onekin.deltaH = deltaH;
                        onekin.deltaE = deltaE;
                        onekin.deltaN = deltaN;
                        onekin.X = ApX;
                        onekin.Y = ApY;
                        onekin.Z = ApZ;
                    }
                    
                    // The satellite arrays are 1-based, with index 0 unused, hence the extra
                    // element. Each header line lists up to 12 satellites from column 32 in
                    // 3-character cells (system letter, then a 2-digit PRN), and further
                    // satellites continue on following lines. With 14 satellites, satLineCount is
                    // (14 - 1) / 12 + 1 = 2, and the second line holds 14 - 12 = 2.
                    short[] satPrn = new short[epochSatCount + 1];

                    int[] satSystem = new int[epochSatCount + 1];
                    int satLineCount = (epochSatCount - 1) / 12 + 1;

                    for (int i = 0; i < satLineCount; i++)
                    {
                        int nSatCount = 12;

                        if (i > 0)
                        {
                            sLine = sr.ReadLine();
                        }

                        if (i == satLineCount - 1)
                        {
                            nSatCount = epochSatCount - (satLineCount - 1) * 12;
                        }

                        // Continuation lines are cut at column 32 the same way, so their cells
                        // must be aligned exactly like those of the first line.
                        string strline = sLine.Substring(32, sLine.Length - 32);

                        for (int j = 1; j <= nSatCount; j++)
                        {
                            // For cell j, the letter sits at offset (j - 1) * 3 of strline and the
                            // PRN at offset (j - 1) * 3 + 1. "G05R12" gives G with 5 for j = 1 and
                            // R with 12 for j = 2. A PRN field that is not numeric throws and
                            // fails the load.
                            satPrn[j + i * 12] = short.Parse(strline.Substring((j - 1) * 3 + 2 - 1, 2));

                            // System codes: blank or G gives 0, R gives 1, C gives 2, E gives 3,
                            // and any other letter gives 4. Code-4 satellites get no array slot;
                            // their data lines are read and discarded further down.
                            if (strline.Substring((j - 1) * 3 + 2 - 2, 1) == "G" || strline.Substring((j - 1) * 3 + 2 - 2, 1) == " ")
                            {
                                satSystem[j + i * 12] = 0;
                            }
                            else if (strline.Substring((j - 1) * 3 + 2 - 2, 1) == "R")
                            {
                                satSystem[j + i * 12] = 1;
                            }
                            else if (strline.Substring((j - 1) * 3 + 2 - 2, 1) == "C")
                            {
                                satSystem[j + i * 12] = 2;
                            }
                            else if (strline.Substring((j - 1) * 3 + 2 - 2, 1) == "E")
                            {
                                satSystem[j + i * 12] = 3;
                            }
                            else
                            {
                                satSystem[j + i * 12] = 4;
                            }
                        }
                    }

                    int nGPSCount = 0;
                    int nGlonassCount = 0;
                    int nCompassCount = 0;
                    int nGalileoCount = 0;

                    for (int i3 = 1; i3 <= epochSatCount; i3++)
                    {
                        if (satSystem[i3] == 0)
                        {
                            nGPSCount += 1;
                        }
                        else if (satSystem[i3] == 1)
                        {
                            nGlonassCount += 1;
                        }
                        else if (satSystem[i3] == 2)
                        {
                            nCompassCount += 1;
                        }
                        else if (satSystem[i3] == 3)
                        {
                            nGalileoCount += 1;
                        }
                    }

                    // Arrays are sized from the counts above and filled with fresh observations,
                    // so every slot exists before values are stored. Codes the file lacks leave
                    // their fields at the defaults.
                    obsver.Gps.GpsObsevN = new GpsObsev[nGPSCount];
                    for (int i = 0; i < obsver.Gps.GpsObsevN.Length; i++)
                    {
                        obsver.Gps.GpsObsevN[i] = new GpsObsev();
                    }
                    obsver.Glo.GlonassObsevN = new GlonassObsev[nGlonassCount];
                    for (int i = 0; i < obsver.Glo.GlonassObsevN.Length; i++)
                    {
                        obsver.Glo.GlonassObsevN[i] = new GlonassObsev();
                    }
                    obsver.Cmp.CmpObsevN = new CmpObsev[nCompassCount];
                    for (int i = 0; i < obsver.Cmp.CmpObsevN.Length; i++)
                    {
                        obsver.Cmp.CmpObsevN[i] = new CmpObsev();
                    }
                    obsver.Gal.GalileoObsevN = new GalileoObsev[nGalileoCount];
                    for (int i = 0; i < obsver.Gal.GalileoObsevN.Length; i++)
                    {
                        obsver.Gal.GalileoObsevN[i] = new GalileoObsev();
                    }
                    obsver.Gps.Gpstime = obsver.EpochTime;
                    obsver.Gps.obsnum = nGPSCount;
                    // GLONASS time tk is derived from the epoch time and header.leapSeconds
                    // through Constant.GetTKFromGT; the other systems store the epoch time
                    // directly.
                    obsver.Glo.tk = Constant.GetTKFromGT(obsver.EpochTime, (int)header.leapSeconds);
                    obsver.Glo.obsnum = nGlonassCount;
                    obsver.Cmp.Gpstime = obsver.EpochTime;
                    obsver.Cmp.obsnum = nCompassCount;
                    obsver.Gal.Gpstime = obsver.EpochTime;
                    obsver.Gal.obsnum = nGalileoCount;

                    // Per-system indices start at -1 and are advanced before use, so the nth
                    // satellite of a system in the list lands in slot n - 1. The counts above
                    // guarantee a slot for each.
                    int gpsindex = -1;
                    int glonassindex = -1;
                    int compassindex = -1;
                    int galileoindex = -1;
                    // Each satellite record spans (nCount - 1) / 5 + 1 lines of up to five values.
                    // With 7 types it takes 2 lines, the second holding 7 - 5 = 2 values.
                    int obsLineCount = (nCount - 1) / 5 + 1;
                    // Data records follow the order of the satellite list, so each satellite's
                    // lines are read in that order. A record with fewer lines than expected shifts
                    // every later read and misaligns the rest of the file.
                    for (int i3 = 0; i3 <= epochSatCount - 1; i3++)
                    {
                        if (satSystem[i3 + 1] == 1)
                        {
                            glonassindex += 1;
                            obsver.Glo.GlonassObsevN[glonassindex].Prn = satPrn[i3 + 1];
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = sr.ReadLine();
                                // For GLONASS, an empty line still counts as one of the
                                // satellite's lines; its values are skipped and stay 0. The other
                                // systems pad an empty line with blanks, which has the same
                                // result.
                                if (sLine == "") { continue; }
                                // Padding to 80 columns lets every 16-column field be sliced even
                                // when trailing blanks were trimmed from the line. Fields past the
                                // original end read as blanks and become 0.
                                while (sLine.Length < 80)
                                {
                                    sLine += " ";
                                }
                                for (int j = 0; j < Math.Min(5, nCount - i * 5); j++)
                                {
                                    double dataValue = 0;
                                    string dataValueT = "0";
                                    if (sLine.Length >= j * 16 + 14) dataValueT = sLine.Substring(j * 16, 14);
                                    // Each field is 16 columns wide, with the value in the first
                                    // 14; the two flag columns after it are ignored. After blanks
                                    // and control characters are removed, an empty field becomes 0
                                    // and unparsable text also becomes 0, so 0 means "not
                                    // observed" in every later check.
                                    dataValueT = dataValueT.Replace(" ", "");
                                    dataValueT = dataValueT.Replace("\r", "");
                                    dataValueT = dataValueT.Replace("\n", "");
                                    dataValueT = dataValueT.Replace("\t", "");

                                    if (dataValueT == "")
                                        dataValueT = "0";

                                    if (!double.TryParse(dataValueT, out dataValue))
                                        dataValue = 0;

                                    // Value j on line i is type number 5i + j + 1, so it belongs
                                    // to code X when start_X - 5i - 1 equals j. With start_L2 = 7,
                                    // L2 is the second value (j = 1) on the second line (i = 1).
                                    if (j == start_L1 - 5 * i - 1)
                                    {
                                        obsver.Glo.GlonassObsevN[glonassindex].L1 = dataValue;
                                    }
                                    else if (j == start_L2 - 5 * i - 1)
                                    {
                                        obsver.Glo.GlonassObsevN[glonassindex].L2 = dataValue;
                                    }
                                    else if (j == start_C1 - 5 * i - 1)
                                    {
                                        obsver.Glo.GlonassObsevN[glonassindex].C1 = dataValue;
                                    }
                                    else if (j == start_P2 - 5 * i - 1 && dataValue != 0)
                                    {
                                        // P2 is taken only when nonzero, and C2 is stored into P2
                                        // only while P2 is still 0. A nonzero P2 therefore wins
                                        // whatever the order of the two codes in the header, and
                                        // C2 fills in when P2 is missing.
                                        obsver.Glo.GlonassObsevN[glonassindex].P2 = dataValue;
                                    }
                                    else if (j == start_D1 - 5 * i - 1)
                                    {
                                        obsver.Glo.GlonassObsevN[glonassindex].D1 = dataValue;
                                    }
                                    else if (j == start_D2 - 5 * i - 1)
                                    {
                                        obsver.Glo.GlonassObsevN[glonassindex].D2 = dataValue;
                                    }
                                    else if (j == start_S1 - 5 * i - 1)
                                    {
                                        obsver.Glo.GlonassObsevN[glonassindex].S1 = dataValue;
                                    }
                                    else if (j == start_S2 - 5 * i - 1)
                                    {
                                        obsver.Glo.GlonassObsevN[glonassindex].S2 = dataValue;
                                    }
                                    else if (j == start_C2 - 5 * i - 1 && obsver.Glo.GlonassObsevN[glonassindex].P2 == 0)
                                    {
                                        obsver.Glo.GlonassObsevN[glonassindex].P2 = dataValue;
                                    }
                                }
                            }
                        }
                        else if (satSystem[i3 + 1] == 0)
                        {
                            gpsindex += 1;
                            obsver.Gps.GpsObsevN[gpsindex].Prn = satPrn[i3 + 1];
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = sr.ReadLine();
                                while (sLine.Length < 80)
                                {
                                    sLine += " ";
                                }
                                for (int j = 0; j < Math.Min(5, nCount - i * 5); j++)
                                {
                                    double dataValue = 0;
                                    string dataValueT = "0";
                                    if (sLine.Length >= j * 16 + 14) dataValueT = sLine.Substring(j * 16, 14);
                                    dataValueT = dataValueT.Replace(" ", "");
                                    dataValueT = dataValueT.Replace("\r", "");
                                    dataValueT = dataValueT.Replace("\n", "");
                                    dataValueT = dataValueT.Replace("\t", "");

                                    if (dataValueT == "")
                                        dataValueT = "0";

                                    if (!double.TryParse(dataValueT, out dataValue))
                                        dataValue = 0;

                                    // GPS adds P1 and the L5-band values P5 (or C5), L5, S5 and D5
                                    // to the GLONASS set, and uses the same P2-over-C2 preference.
                                    if (j == start_L1 - i * 5 - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].L1 = dataValue;
                                    }
                                    else if (j == start_L2 - i * 5 - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].L2 = dataValue;
                                    }
                                    else if (j == start_C1 - i * 5 - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].C1 = dataValue;
                                    }
                                    else if (j == start_P1 - i * 5 - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].P1 = dataValue;
                                    }
                                    else if (j == start_P2 - i * 5 - 1 && dataValue != 0)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].P2 = dataValue;
                                    }
                                    else if (j == start_D1 - i * 5 - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].D1 = dataValue;
                                    }
                                    else if (j == start_D2 - i * 5 - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].D2 = dataValue;
                                    }
                                    else if (j == start_S1 - i * 5 - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].S1 = dataValue;
                                    }
                                    else if (j == start_S2 - i * 5 - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].S2 = dataValue;
                                    }
                                    else if (j == start_C2 - 5 * i - 1)
                                    {
                                        if (obsver.Gps.GpsObsevN[gpsindex].P2 == 0)
                                        {
                                            obsver.Gps.GpsObsevN[gpsindex].P2 = dataValue;
                                        }
                                    }
                                    else if (j == start_P5 - 5 * i - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].P5 = dataValue;
                                    }
                                    else if (j == start_L5 - 5 * i - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].L5 = dataValue;
                                    }
                                    else if (j == start_S5 - 5 * i - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].S5 = dataValue;
                                    }
                                    else if (j == start_D5 - 5 * i - 1)
                                    {
                                        obsver.Gps.GpsObsevN[gpsindex].D5 = dataValue;
                                    }
                                }
                            }

                        }
                        else if (satSystem[i3 + 1] == 2)
                        {
                            compassindex += 1;
                            obsver.Cmp.CmpObsevN[compassindex].Prn = satPrn[i3 + 1];
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = sr.ReadLine();
                                while (sLine.Length < 80)
                                {
                                    sLine += " ";
                                }
                                for (int j = 0; j < Math.Min(5, nCount - i * 5); j++)
                                {
                                    double dataValue = 0;
                                    string dataValueT = "0";
                                    // This branch tests the line length against the whole
                                    // 16-column field. After padding to 80 columns, all five
                                    // fields pass either test.
                                    if (sLine.Length >= (j + 1) * 16) dataValueT = sLine.Substring(j * 16, 14);
                                    dataValueT = dataValueT.Replace(" ", "");
                                    dataValueT = dataValueT.Replace("\r", "");
                                    dataValueT = dataValueT.Replace("\n", "");
                                    dataValueT = dataValueT.Replace("\t", "");

                                    if (dataValueT == "")
                                        dataValueT = "0";

                                    if (!double.TryParse(dataValueT, out dataValue))
                                        dataValue = 0;

                                    // BeiDou uses the same code-to-field mapping as GPS. This
                                    // reader does not fill the B1C, B2a, B2b or B2 fields that
                                    // Load_OFile tests.
                                    if (j == start_L1 - i * 5 - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].L1 = dataValue;
                                    }
                                    else if (j == start_L2 - i * 5 - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].L2 = dataValue;
                                    }
                                    else if (j == start_C1 - i * 5 - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].C1 = dataValue;
                                    }
                                    else if (j == start_P1 - i * 5 - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].P1 = dataValue;
                                    }
                                    else if (j == start_P2 - i * 5 - 1 && dataValue != 0)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].P2 = dataValue;
                                    }
                                    else if (j == start_D1 - i * 5 - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].D1 = dataValue;
                                    }
                                    else if (j == start_D2 - i * 5 - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].D2 = dataValue;
                                    }
                                    else if (j == start_S1 - i * 5 - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].S1 = dataValue;
                                    }
                                    else if (j == start_S2 - i * 5 - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].S2 = dataValue;
                                    }
                                    else if (j == start_C2 - 5 * i - 1)
                                    {
                                        if (obsver.Cmp.CmpObsevN[compassindex].P2 == 0)
                                        {
                                            obsver.Cmp.CmpObsevN[compassindex].P2 = dataValue;
                                        }
                                    }
                                    else if (j == start_P5 - 5 * i - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].P5 = dataValue;
                                    }
                                    else if (j == start_L5 - 5 * i - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].L5 = dataValue;
                                    }
                                    else if (j == start_S5 - 5 * i - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].S5 = dataValue;
                                    }
                                    else if (j == start_D5 - 5 * i - 1)
                                    {
                                        obsver.Cmp.CmpObsevN[compassindex].D5 = dataValue;
                                    }
                                }
                            }
                        }
                        else if (satSystem[i3 + 1] == 3)
                        {
                            galileoindex += 1;
                            obsver.Gal.GalileoObsevN[galileoindex].prn = satPrn[i3 + 1];
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = sr.ReadLine();
                                while (sLine.Length < 80)
                                {
                                    sLine += " ";
                                }
                                for (int j = 0; j < Math.Min(5, nCount - i * 5); j++)
                                {
                                    double dataValue = 0;
                                    string dataValueT = "0";
                                    if (sLine.Length >= j * 16 + 14)
                                        dataValueT = sLine.Substring(j * 16, 14);
                                    dataValueT = dataValueT.Replace(" ", "");
                                    dataValueT = dataValueT.Replace("\r", "");
                                    dataValueT = dataValueT.Replace("\n", "");
                                    dataValueT = dataValueT.Replace("\t", "");

                                    if (dataValueT == "")
                                        dataValueT = "0";

                                    if (!double.TryParse(dataValueT, out dataValue))
                                        dataValue = 0;

                                    // Galileo codes go to band slots 0 to 4, in the order 1, 5, 7,
                                    // 8, 6, for pseudorange P, phase L, Doppler D and strength S.
                                    // C1 and P1 both write P[0], so whichever is later on the line
                                    // wins, while P5 (or C5) is taken only when nonzero. Strength
                                    // values are narrowed to float.
                                    if (j == start_C1 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].P[0] = dataValue;
                                    }
                                    else if (j == start_P1 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].P[0] = dataValue;
                                    }
                                    else if (j == start_P5 - i * 5 - 1 && dataValue != 0)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].P[1] = dataValue;
                                    }
                                    else if (j == start_P7 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].P[2] = dataValue;
                                    }
                                    else if (j == start_P8 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].P[3] = dataValue;
                                    }
                                    else if (j == start_P6 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].P[4] = dataValue;
                                    }
                                    else if (j == start_L1 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].L[0] = dataValue;
                                    }
                                    else if (j == start_L5 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].L[1] = dataValue;
                                    }
                                    else if (j == start_L7 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].L[2] = dataValue;
                                    }
                                    else if (j == start_L8 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].L[3] = dataValue;
                                    }
                                    else if (j == start_L6 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].L[4] = dataValue;
                                    }
                                    else if (j == start_D1 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].D[0] = dataValue;
                                    }
                                    else if (j == start_D5 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].D[1] = dataValue;
                                    }
                                    else if (j == start_D7 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].D[2] = dataValue;
                                    }
                                    else if (j == start_D8 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].D[3] = dataValue;
                                    }
                                    else if (j == start_D6 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].D[4] = dataValue;
                                    }
                                    else if (j == start_S1 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].S[0] = (float)dataValue;
                                    }
                                    else if (j == start_S5 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].S[1] = (float)dataValue;
                                    }
                                    else if (j == start_S7 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].S[2] = (float)dataValue;
                                    }
                                    else if (j == start_S8 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].S[3] = (float)dataValue;
                                    }
                                    else if (j == start_S6 - i * 5 - 1)
                                    {
                                        obsver.Gal.GalileoObsevN[galileoindex].S[4] = (float)dataValue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Satellites of other systems have no slot, but their lines are still
                            // read so the next satellite starts on the right line.
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = sr.ReadLine();

                            }
                        }
                    }

                    // The epoch is stored even when every value is 0.
                    listObserv.Add(obsver);
                }
                // History shifts by one for every line that reaches this point, including epochs,
                // so only the first epoch after an event sees that event in condition.
                precondition = condition;
                condition = flagByte;
            }

            // A segment still open at the end of the file is closed with the epochs since
            // pointnum: with pointnum 160 and 220 epochs, nEpoch is 60.
            if (onekin != null && !onekin.starttime.Equals(new GPStime()))
            {
                onekin.nEpoch = listObserv.Count - pointnum;
                listinfo.Add(onekin);
                onekin = null;
            }
            sr.Close();
            // header.listinfo is replaced by the new list, so segments from an earlier load into
            // the same header are dropped.
            header.listinfo = listinfo;
            return true;
        }
        catch (Exception ex)
        {
            if (sr != null)
            {
                sr.Close();
                sr = null;
            }
            return false;
        }
        finally
        {
            if (sr != null) sr.Close();
        }
    }

    #endregion
    #region N文件读取方法
    /// <summary>
    /// Loads navigation data for up to four systems. The first nonempty path among GPS, GLONASS,
    /// BeiDou and Galileo supplies the version line, whose first digit picks the strategy. Version
    /// 2 reads each system file with the loaders here, falling back to Rinex3Decoder. Versions 3
    /// and 4 give GPSNavFullPath and all five lists to the Rinex3Decoder or Rinex4Decoder mixed
    /// loader, then read separate files only for systems still empty. Returns false at the first
    /// failing load; lists already filled keep their data.
    /// </summary>
    public static bool Load_NAVFile(string GPSNavFullPath, string GLONavFullPath,
        string CMPNavFullPath, string GALNavFullPath, ref List<NavData> navs, ref List<GLONav> glonavs,
        ref List<CMPNav> Cmpnavs, ref List<GALNav> Galnavs, ref List<NavData> Qzsnavs, ref NFileHeader nfileHeader)
    {
        StreamReader sr = null;

        int nExitCode = 0;

        try
        {
            // sLine first holds the chosen path. An empty string counts as "not given", so when
            // all four paths are empty the method returns false before opening anything.
            string sLine = GPSNavFullPath;
            if (sLine == "") sLine = GLONavFullPath;
            if (sLine == "") sLine = CMPNavFullPath;
            if (sLine == "") sLine = GALNavFullPath;
            if (sLine == "") return false;

            sr = new StreamReader(sLine);
            sLine = sr.ReadLine();
            if (sLine == null)
            {
                sr.Close();
                return false;
            }
            string label = "";
            if (sLine.Length > 60)
            {
                label = sLine.Substring(60, sLine.Length - 60).Trim();
            }
            if (label != "" && label == "RINEX VERSION / TYPE")
            {
                string rinexVersion = sLine.Substring(0, 9).Trim();
                // A version starting with anything other than 2, 3 or 4 leaves nExitCode at 0, and
                // the file is handled as version 2.
                if (rinexVersion.StartsWith("2"))
                {
                    nExitCode = 0;
                }
                else if (rinexVersion.StartsWith("3"))
                {
                    nExitCode = 1;
                }
                else if (rinexVersion.StartsWith("4"))
                {
                    nExitCode = 2;
                }
            }
            else
            {
                sr.Close();
                return false;
            }
            sr.Close();
        }
        catch (Exception ex)
        {
            // A missing or unreadable first file, or a first line too short for the version slice,
            // ends here with false.
            return false;
        }
        finally
        {
            if (sr != null)
            {
                sr.Close();
                sr = null;
            }
        }

        if (nExitCode == 0)
        {
            // In version 2 the GPS file's header goes straight into nfileHeader, so its ION ALPHA,
            // ION BETA and LEAP SECONDS values are kept by the merge rules below.
            if (GPSNavFullPath != "" && (!Load_NFile(GPSNavFullPath, ref navs, ref nfileHeader)))
                return false;
            if (GLONavFullPath != "")
            {
                // GLONASS is tried with the version-2 reader first. That reader returns false only
                // after clearing glonavs, so Rinex3Decoder then starts from an empty list with its
                // own header.
                double leapSeconds = 0;
                // 2.0 尝试按 2.0 的方法读
                if (!Load_GFile(GLONavFullPath, ref glonavs, ref leapSeconds))
                {
                    NFileHeader fileHeader = new NFileHeader();
                    // 失败，后尝试 3.0 的方法读
                    if (!Rinex3Decoder.LoadGLONavFile(GLONavFullPath, ref glonavs, ref fileHeader))
                    {
                        return false;
                    }

                    // Leap seconds are taken from a system file only when the file reports more
                    // than 8 and nfileHeader holds less than 8. A value of 17 in the file replaces
                    // 0, but it never replaces an existing 17.
                    if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                    {
                        nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                    }
                }
                else
                {
                    if (leapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                    {
                        nfileHeader.LeapSeconds = leapSeconds;
                    }
                }
            }
            if (CMPNavFullPath != "")
            {
                // BeiDou uses the version-2 reader first and then Rinex3Decoder. Load_CMPNFile
                // clears Cmpnavs when it fails, so the second reader starts empty, and both write
                // the same fileHeader.
                NFileHeader fileHeader = new NFileHeader();
                // 2.0 尝试按 2.0 的方法读
                if (!Load_CMPNFile(CMPNavFullPath, ref Cmpnavs, ref fileHeader))
                {
                    // 失败，后尝试 3.0 的方法读
                    if (!Rinex3Decoder.LoadCMPNFile(CMPNavFullPath, ref Cmpnavs, ref fileHeader))
                    {
                        return false;
                    }
                }
                // Ionospheric coefficients are copied only when nfileHeader has none yet (|A0|
                // below 1E-20) and this file has them. All eight A and B values move together, so
                // the first source with a nonzero A0 supplies the whole set.
                if (Math.Abs(nfileHeader.A0) < 1E-20 && Math.Abs(fileHeader.A0) > 1E-20)
                {
                    nfileHeader.A0 = fileHeader.A0;
                    nfileHeader.A1 = fileHeader.A1;
                    nfileHeader.A2 = fileHeader.A2;
                    nfileHeader.A3 = fileHeader.A3;
                    nfileHeader.B0 = fileHeader.B0;
                    nfileHeader.B1 = fileHeader.B1;
                    nfileHeader.B2 = fileHeader.B2;
                    nfileHeader.B3 = fileHeader.B3;
                }
                if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                {
                    nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                }
            }
            // Galileo follows the same reader order and the same merge rules as BeiDou.
            if (GALNavFullPath != "")
            {
                NFileHeader fileHeader = new NFileHeader();
                // 2.0 尝试按 2.0 的方法读
                if (!Load_GALNFile(GALNavFullPath, ref Galnavs, ref fileHeader))
                {
                    // 失败，后尝试 3.0 的方法读
                    if (!Rinex3Decoder.LoadGALNFile(GALNavFullPath, ref Galnavs, ref fileHeader))
                    {
                        return false;
                    }
                }
                if (Math.Abs(nfileHeader.A0) < 1E-20 && Math.Abs(fileHeader.A0) > 1E-20)
                {
                    nfileHeader.A0 = fileHeader.A0;
                    nfileHeader.A1 = fileHeader.A1;
                    nfileHeader.A2 = fileHeader.A2;
                    nfileHeader.A3 = fileHeader.A3;
                    nfileHeader.B0 = fileHeader.B0;
                    nfileHeader.B1 = fileHeader.B1;
                    nfileHeader.B2 = fileHeader.B2;
                    nfileHeader.B3 = fileHeader.B3;
                }
                if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                {
                    nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                }
            }
        }
        else if (nExitCode == 1)
        {
            // In version 3 the mixed loader always receives GPSNavFullPath, even when the version
            // was read from another path. It gets the GPS, GLONASS, BeiDou, Galileo and QZSS lists
            // together with nfileHeader.
            if (!Rinex3Decoder.LoadNavFile(GPSNavFullPath, ref navs, ref glonavs, ref Cmpnavs, ref Galnavs, ref Qzsnavs, ref nfileHeader))
                return false;

            // A separate GLONASS file is read only when glonavs is still empty after the mixed
            // load. Here the newer reader goes first and the version-2 reader is the fallback, the
            // reverse of the version-2 branch.
            if (GLONavFullPath != "" && glonavs.Count <= 0)
            {
                double leapSeconds = 0;
                NFileHeader fileHeader = new NFileHeader();

                // 3.0 尝试按 3.0 的方法读
                if (!Rinex3Decoder.LoadGLONavFile(GLONavFullPath, ref glonavs, ref fileHeader))
                {
                    // 失败后尝试 2.0 的方法读
                    if (!Load_GFile(GLONavFullPath, ref glonavs, ref leapSeconds))
                    {
                        return false;
                    }
                    if (leapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                    {
                        nfileHeader.LeapSeconds = leapSeconds;
                    }
                    
                }
                else // 成功
                {
                    if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                    {
                        nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                    }
                }
                
            }
            // The BeiDou and Galileo files below follow the same pattern: read only for an empty
            // list, Rinex3Decoder first, then the version-2 reader, then the same coefficient and
            // leap-second merge.
            if (CMPNavFullPath != "" && Cmpnavs.Count <= 0)
            {
                NFileHeader fileHeader = new NFileHeader();
                // 3.0 尝试按 3.0 的方法读
                if (!Rinex3Decoder.LoadCMPNFile(CMPNavFullPath, ref Cmpnavs, ref fileHeader))
                {
                    // 失败后尝试 2.0 的方法读
                    if (!Load_CMPNFile(CMPNavFullPath, ref Cmpnavs, ref fileHeader) )
                    {
                        return false;
                    }
                }
                if (Math.Abs(nfileHeader.A0) < 1E-20 && Math.Abs(fileHeader.A0) > 1E-20)
                {
                    nfileHeader.A0 = fileHeader.A0;
                    nfileHeader.A1 = fileHeader.A1;
                    nfileHeader.A2 = fileHeader.A2;
                    nfileHeader.A3 = fileHeader.A3;
                    nfileHeader.B0 = fileHeader.B0;
                    nfileHeader.B1 = fileHeader.B1;
                    nfileHeader.B2 = fileHeader.B2;
                    nfileHeader.B3 = fileHeader.B3;
                }

                if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                {
                    nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                }
            }
            if (GALNavFullPath != "" && Galnavs.Count <= 0)
            {
                NFileHeader fileHeader = new NFileHeader();

                // 3.0 尝试按 3.0 的方法读
                if (!Rinex3Decoder.LoadGALNFile(GALNavFullPath, ref Galnavs, ref fileHeader))
                {
                    
                    // 失败后尝试 2.0 的方法读
                    if (!Load_GALNFile(GALNavFullPath, ref Galnavs, ref fileHeader))
                    {
                        return false;
                    }
                }
                
                if (Math.Abs(nfileHeader.A0) < 1E-20 && Math.Abs(fileHeader.A0) > 1E-20)
                {
                    nfileHeader.A0 = fileHeader.A0;
                    nfileHeader.A1 = fileHeader.A1;
                    nfileHeader.A2 = fileHeader.A2;
                    nfileHeader.A3 = fileHeader.A3;
                    nfileHeader.B0 = fileHeader.B0;
                    nfileHeader.B1 = fileHeader.B1;
                    nfileHeader.B2 = fileHeader.B2;
                    nfileHeader.B3 = fileHeader.B3;
                }
                if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                {
                    nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                }
            }
        }
        else if (nExitCode == 2)
        {
            // Version 4 mirrors the version-3 branch, with Rinex4Decoder as the first reader and
            // the version-2 loaders as the fallback.
            if (!Rinex4Decoder.LoadNavFile(GPSNavFullPath, ref navs, ref glonavs, ref Cmpnavs, ref Galnavs, ref Qzsnavs, ref nfileHeader))
                return false;

            if (GLONavFullPath != "" && glonavs.Count <= 0)
            {
                double leapSeconds = 0;
                NFileHeader fileHeader = new NFileHeader();

                if (!Rinex4Decoder.LoadGLONavFile(GLONavFullPath, ref glonavs, ref fileHeader))
                {
                    // 失败后尝试 2.0 的方法读
                    if (!Load_GFile(GLONavFullPath, ref glonavs, ref leapSeconds))
                    {
                        return false;
                    }
                    if (leapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                    {
                        nfileHeader.LeapSeconds = leapSeconds;
                    }

                }
                else 
                {
                    if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                    {
                        nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                    }
                }
            }
            if (CMPNavFullPath != "" && Cmpnavs.Count <= 0)
            {
                NFileHeader fileHeader = new NFileHeader();

                if (!Rinex4Decoder.LoadCMPNFile(CMPNavFullPath, ref Cmpnavs, ref fileHeader))
                {
                    // 失败后尝试 2.0 的方法读
                    if (!Load_CMPNFile(CMPNavFullPath, ref Cmpnavs, ref fileHeader))
                    {
                        return false;
                    }
                }
                if (Math.Abs(nfileHeader.A0) < 1E-20 && Math.Abs(fileHeader.A0) > 1E-20)
                {
                    nfileHeader.A0 = fileHeader.A0;
                    nfileHeader.A1 = fileHeader.A1;
                    nfileHeader.A2 = fileHeader.A2;
                    nfileHeader.A3 = fileHeader.A3;
                    nfileHeader.B0 = fileHeader.B0;
                    nfileHeader.B1 = fileHeader.B1;
                    nfileHeader.B2 = fileHeader.B2;
                    nfileHeader.B3 = fileHeader.B3;
                }
                if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                {
                    nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                }
            }
            if (GALNavFullPath != "" && Galnavs.Count <= 0)
            {
                NFileHeader fileHeader = new NFileHeader();

                if (!Rinex4Decoder.LoadGALNFile(GALNavFullPath, ref Galnavs, ref fileHeader))
                {
                    // 失败后尝试 2.0 的方法读
                    if (!Load_GALNFile(GALNavFullPath, ref Galnavs, ref fileHeader))
                    {
                        return false;
                    }
                }
                if (Math.Abs(nfileHeader.A0) < 1E-20 && Math.Abs(fileHeader.A0) > 1E-20)
                {
                    nfileHeader.A0 = fileHeader.A0;
                    nfileHeader.A1 = fileHeader.A1;
                    nfileHeader.A2 = fileHeader.A2;
                    nfileHeader.A3 = fileHeader.A3;
                    nfileHeader.B0 = fileHeader.B0;
                    nfileHeader.B1 = fileHeader.B1;
                    nfileHeader.B2 = fileHeader.B2;
                    nfileHeader.B3 = fileHeader.B3;
                }
                if (fileHeader.LeapSeconds > 8 && nfileHeader.LeapSeconds < 8)
                {
                    nfileHeader.LeapSeconds = fileHeader.LeapSeconds;
                }
            }
        }



        // Reaching this point means every requested load succeeded. Systems with an empty path, or
        // already filled by the mixed file, were skipped.
        return true;

    }
    /// <summary>
    /// Reads a version-2 GPS navigation file and appends its ephemerides to list. Header lines
    /// supply ION ALPHA and ION BETA (four 12-column numbers from column 2) and LEAP SECONDS. Each
    /// record has eight lines with 19-column fields, starting at column 22 on the first line and
    /// column 3 on the others. Records become NavData unless one with the same PRN, week and
    /// reference second already exists. Any exception outside the per-record catch clears the whole
    /// list, including earlier entries, and returns false.
    /// </summary>
    public static bool Load_NFile(string FILESTRING, ref List<NavData> list, ref NFileHeader ion)
    {
        StreamReader sr = null;

        try
        {
            string sLine = "";

            bool flag = false;

            sr = new StreamReader(FILESTRING);
            // A file without END OF HEADER is consumed here to its end. The record loop then finds
            // the stream exhausted, and the method returns true with nothing added.
            while (!flag)
            {
                sLine = sr.ReadLine();
                if (sLine == null)
                    break;
                if (sLine.IndexOf("END OF HEADER") != -1)
                {
                    flag = true;
                }
                else if (sLine.IndexOf("ION ALPHA") != -1)
                {
                    // D exponents are turned into E before parsing. A malformed coefficient throws
                    // outside the record try block and fails the whole file.
                    ion.A0 = double.Parse(sLine.Substring(2, 12).Replace("D", "E"));
                    ion.A1 = double.Parse(sLine.Substring(14, 12).Replace("D", "E"));
                    ion.A2 = double.Parse(sLine.Substring(26, 12).Replace("D", "E"));
                    ion.A3 = double.Parse(sLine.Substring(38, 12).Replace("D", "E"));
                }
                else if (sLine.IndexOf("ION BETA") != -1)
                {
                    ion.B0 = double.Parse(sLine.Substring(2, 12).Replace("D", "E"));
                    ion.B1 = double.Parse(sLine.Substring(14, 12).Replace("D", "E"));
                    ion.B2 = double.Parse(sLine.Substring(26, 12).Replace("D", "E"));
                    ion.B3 = double.Parse(sLine.Substring(38, 12).Replace("D", "E"));
                }
                else if (sLine.IndexOf("LEAP SECONDS") != -1)
                {
                    int leaps = 0;
                    // TryParse leaves LeapSeconds unchanged when the first six columns do not hold
                    // an integer.
                    if (int.TryParse(sLine.Substring(0, 6), out leaps))
                    {
                        ion.LeapSeconds = leaps;
                    }
                }
            }

            List<GpsSat> templist = new List<GpsSat>();
            GpsSat sat = new GpsSat();

            while (!sr.EndOfStream)
            {
                sat = new GpsSat();

                sLine = sr.ReadLine();
                // Empty lines are skipped. The first two columns must hold the PRN, so lines that
                // do not start with a number are skipped too, including the indented continuation
                // lines of a record that failed to parse; this brings the reader back to the next
                // record.
                if (sLine.Length == 0)
                    continue;
                if (!short.TryParse(sLine.Substring(0, 2), out sat.Prn))
                    continue;

                // Epoch fields: a two-digit year in columns 2 to 4, then month, day, hour and
                // minute in 3-column fields, and seconds in columns 17 to 21. Years below 80
                // become 20xx and the rest 19xx. These parses lie outside the record try block, so
                // a malformed epoch fails the whole file.
                int year = int.Parse(sLine.Substring(2, 3));//卫通定义星历时间是截止到校对时间的前一时元
                if (year < 80)
                    year += 2000;
                else
                    year += 1900;
                int month = int.Parse(sLine.Substring(5, 3));
                int day = int.Parse(sLine.Substring(8, 3));
                int hour = int.Parse(sLine.Substring(11, 3));
                int min = int.Parse(sLine.Substring(14, 3));
                double second = double.Parse(sLine.Substring(17, 5));


                // A seconds value of exactly 60 carries into the minute, hour and day: 23:59:60
                // becomes 00:00:00 of the next day. A day pushed past the end of the month is not
                // carried further, and DateTime then throws and fails the file. The int cast below
                // drops fractional seconds, so 59.5 becomes 59.
                if (second == 60)
                {
                    second = 0;
                    min++;
                }
                if (min == 60)
                {
                    min = 0;
                    hour++;
                }
                if (hour == 24)
                {
                    hour = 0;
                    day++;
                }

                sat.TOC = new DateTime(year, month, day, hour, min, (int)second);
                // The rest of the record is parsed inside its own try. A bad field or a short line
                // drops only this record, and its unread lines are later skipped by the PRN check.
                try
                {
                    sat.Clockd = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.Clockv = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.Clocka = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.IODE = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.Crs = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.deltan = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.M0 = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.Cuc = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.E = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.Cus = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.sA = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.TOE = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.Cic = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.Omega = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.Cis = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.I0 = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.Crc = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.W = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.Omegadot = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.Idot = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.L2 = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.GpsWeek = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.L2P = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.SateN = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.SateHealth = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.TGD = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.IODC = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    // Only the first field of the eighth line is read.
                    sat.Tom = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                }
                catch (Exception ex)
                {
                    continue;
                }
                templist.Add(sat);
            }
            sr.Close();

            // Conversion to NavData: the clock epoch TOC is turned into a GPStime week and second,
            // and the ephemeris reference time is built from the record's week number and TOE.
            int matchIndex = 0;
            // 把templist星历转换为标准RINEX格式
            for (int i = 0; i < templist.Count; i++)
            {
                NavData NavDt = new NavData();
                NavDt.ulPRN = (ulong)templist[i].Prn;

                // Milliseconds are 0 here because TOC was built from whole seconds.
                GPStime t = new GPStime(templist[i].TOC.Year, templist[i].TOC.Month, templist[i].TOC.Day,
                 templist[i].TOC.Hour, templist[i].TOC.Minute, templist[i].TOC.Second + templist[i].TOC.Millisecond / 1000.0);

                NavDt.lToc = t.Second;
                NavDt.lWeek = t.Week;
                NavDt.dAf2 = templist[i].Clocka;
                NavDt.dAf1 = templist[i].Clockv;
                NavDt.dAf0 = templist[i].Clockd;
                NavDt.iIODE = (int)templist[i].IODE;
                NavDt.dCrs = templist[i].Crs;
                NavDt.dDlta_N = templist[i].deltan;
                NavDt.dM0 = templist[i].M0;
                NavDt.dCuc = templist[i].Cuc;
                NavDt.dE = templist[i].E;
                NavDt.dCus = templist[i].Cus;
                NavDt.dSqr_A = templist[i].sA;
                NavDt.lToe = templist[i].TOE;
                NavDt.dCic = templist[i].Cic;
                NavDt.dOmega = templist[i].Omega;
                NavDt.dCis = templist[i].Cis;
                NavDt.dI = templist[i].I0;
                NavDt.dCrc = templist[i].Crc;
                NavDt.dW = templist[i].W;
                NavDt.dOmegaDot = templist[i].Omegadot;
                NavDt.dIdot = templist[i].Idot;
                NavDt.iL2 = (int)templist[i].L2;
                NavDt.ulRefWeek = (ulong)templist[i].GpsWeek;
                NavDt.iL2p = (int)templist[i].L2P;
                NavDt.dSatPrec = templist[i].SateN;
                NavDt.iSatHealth = (int)templist[i].SateHealth;
                NavDt.dTGD = templist[i].TGD;
                NavDt.dIODC = (int)templist[i].IODC;
                // referenceTime drives duplicate detection. A record counts as a duplicate when
                // its PRN and week match an entry and the seconds differ by less than 0.5, so
                // reference seconds 0.3 apart count as one. The first copy is kept, including one
                // that was already in the list before the call.
                NavDt.referenceTime = new GPStime((int)NavDt.ulRefWeek, NavDt.lToe);

                for (matchIndex = 0; matchIndex < list.Count; matchIndex++)
                {
                    if (NavDt.ulPRN == list[matchIndex].ulPRN && NavDt.referenceTime.Week == list[matchIndex].referenceTime.Week
                     && Math.Abs(NavDt.referenceTime.Second - list[matchIndex].referenceTime.Second) < 0.5)
                        break;
                }

                if (matchIndex == list.Count)
                {
                    list.Add(NavDt);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            list.Clear();
            return false;
        }
        finally
        {
            if (sr != null)
                sr.Close();
        }
    }
    /// <summary>
    /// Reads a version-2 GLONASS navigation file into listSat. The header supplies only LEAP
    /// SECONDS, which is stored into LeapSeconds and into every record. Each record has four lines.
    /// The first holds the PRN, an epoch taken as UTC, TauN, GammaN and Tk. The next three hold x,
    /// u, xls, status; y, v, yls, channel; and z, w, zls, rundays, in 19-column fields from column
    /// 3. Returns false after clearing listSat if anything outside the per-record catch throws.
    /// </summary>
    public static bool Load_GFile(string FILESTRING, ref List<GLONav> listSat, ref double LeapSeconds)
    {
        StreamReader sr = null;

        try
        {
            string sLine = "";

            bool flag = false;

            sr = new StreamReader(FILESTRING);
            while (!flag)
            {
                sLine = sr.ReadLine();
                if (sLine == null)
                    break;
                if (sLine.IndexOf("END OF HEADER") != -1)
                {
                    flag = true;
                }
                else if (sLine.IndexOf("LEAP SECONDS") != -1)
                {
                    int leaps = 0;
                    if (int.TryParse(sLine.Substring(0, 6), out leaps))
                    {
                        LeapSeconds = leaps;
                    }
                }
            }

            GLONav Temstr = new GLONav();
            int matchIndex = 0;

            while (!sr.EndOfStream)
            {
                Temstr = new GLONav();
                // When the header has no LEAP SECONDS line, LeapSeconds keeps the caller's value,
                // and that is what each record gets.
                Temstr.leapseconds =(int)LeapSeconds;

                sLine = sr.ReadLine();
                if (sLine.Length == 0)
                    continue;
                if (!int.TryParse(sLine.Substring(0, 2), out Temstr.prn))
                    continue;

                int year = int.Parse(sLine.Substring(2, 3));
                if (year < 80)
                    year += 2000;
                else
                    year += 1900;
                int month = int.Parse(sLine.Substring(5, 3));
                int day = int.Parse(sLine.Substring(8, 3));
                int hour = int.Parse(sLine.Substring(11, 3));
                int min = int.Parse(sLine.Substring(14, 3));
                double second = double.Parse(sLine.Substring(17, 5));
                // Unlike the GPS reader, this passes the seconds to GPStime unchanged, without the
                // 60-second carry. The epoch serves both as the duplicate key and, through
                // Constant.GetTKFromUTC, as the source of Tb.
                GPStime UTC = new GPStime(year, month, day, hour, min, second);//根据文件读取utc时间，转换成普通日时间然后再转换成GPS时间

                Temstr.referenceTime = UTC;
                Temstr.Tb = Constant.GetTKFromUTC(UTC);
                // Everything from column 22 of the first line onward is inside the try. A bad
                // value drops the record, and its remaining indented lines are skipped by the PRN
                // check.
                try
                {
                    Temstr.TauN = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    Temstr.GammaN = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    Temstr.Tk = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    Temstr.x = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    Temstr.u = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    Temstr.xls = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    Temstr.status = (int)double.Parse(sLine.Substring(60, 19).Replace("D", "E"));//这个参数为以前的，现在新的不需要了
                    //星期中的日期 天数 测量精度
                    sLine = sr.ReadLine();
                    Temstr.y = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    Temstr.v = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    Temstr.yls = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    Temstr.channel = (int)double.Parse(sLine.Substring(60, 19).Replace("D", "E"));//若卫星xyz速度及xyz加速度为0时 若故障或不健康则此项为健康状态 1代表健康 0代表不健康

                    sLine = sr.ReadLine();
                    Temstr.z = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    Temstr.w = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));//如果为零表示正常不健康 GLONSS
                    Temstr.zls = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    Temstr.rundays = (int)double.Parse(sLine.Substring(60, 19).Replace("D", "E"));
                }
                catch (Exception ex)
                {
                    continue;
                }

                // matchIndex is reset for each record and equals listSat.Count after the scan only
                // when no entry has the same PRN, week and second within 0.5; only then is the
                // record added.
                matchIndex = 0;
                for (; matchIndex < listSat.Count; matchIndex++)
                {
                    if (Temstr.prn == listSat[matchIndex].prn && Temstr.referenceTime.Week == listSat[matchIndex].referenceTime.Week
                     && Math.Abs(Temstr.referenceTime.Second - listSat[matchIndex].referenceTime.Second) < 0.5)
                        break;
                }

                if (matchIndex == listSat.Count)
                {
                    listSat.Add(Temstr);
                }
            }
            sr.Close();
            return true;
        }
        catch (Exception ex)
        {
            listSat.Clear();
            return false;
        }
        finally
        {
            if (sr != null)
                sr.Close();
        }
    }
    /// <summary>
    /// Reads a version-2 BeiDou navigation file into list. Header handling and record layout follow
    /// Load_NFile except for the sixth and eighth lines. The sixth holds Idot, a signal type, the
    /// week and deltnDot; the eighth holds Tom, then Isc in its third field and Adot in its fourth.
    /// Converted entries also carry SigType, Tom and ISC1. Duplicates must match on signal type as
    /// well, so records with equal PRN and reference time but different types are all kept.
    /// </summary>
    public static bool Load_CMPNFile(string FILESTRING, ref List<CMPNav> list, ref NFileHeader ion)
    {
        StreamReader sr = null;

        try
        {
            string sLine = "";

            bool flag = false;

            sr = new StreamReader(FILESTRING);
            while (!flag)
            {
                sLine = sr.ReadLine();
                if (sLine == null)
                    break;
                if (sLine.IndexOf("END OF HEADER") != -1)
                {
                    flag = true;
                }
                else if (sLine.IndexOf("ION ALPHA") != -1)
                {
                    ion.A0 = double.Parse(sLine.Substring(2, 12).Replace("D", "E"));
                    ion.A1 = double.Parse(sLine.Substring(14, 12).Replace("D", "E"));
                    ion.A2 = double.Parse(sLine.Substring(26, 12).Replace("D", "E"));
                    ion.A3 = double.Parse(sLine.Substring(38, 12).Replace("D", "E"));
                }
                else if (sLine.IndexOf("ION BETA") != -1)
                {
                    ion.B0 = double.Parse(sLine.Substring(2, 12).Replace("D", "E"));
                    ion.B1 = double.Parse(sLine.Substring(14, 12).Replace("D", "E"));
                    ion.B2 = double.Parse(sLine.Substring(26, 12).Replace("D", "E"));
                    ion.B3 = double.Parse(sLine.Substring(38, 12).Replace("D", "E"));
                }
                else if (sLine.IndexOf("LEAP SECONDS") != -1)
                {
                    int leaps = 0;
                    if (int.TryParse(sLine.Substring(0, 6), out leaps))
                    {
                        ion.LeapSeconds = leaps;
                    }
                }
            }

            List<GpsSat> templist = new List<GpsSat>();
            GpsSat sat = new GpsSat();

            while (!sr.EndOfStream)
            {
                sat = new GpsSat();

                sLine = sr.ReadLine();
                if (sLine.Length == 0)
                    continue;
                //短整型 2  表示 Identify satellite
                if (!short.TryParse(sLine.Substring(0, 2), out sat.Prn))
                    continue;

                int year = int.Parse(sLine.Substring(2, 3));//卫通定义星历时间是截止到校对时间的前一时元
                if (year < 80)
                    year += 2000;
                else
                    year += 1900;
                int month = int.Parse(sLine.Substring(5, 3));
                int day = int.Parse(sLine.Substring(8, 3));
                int hour = int.Parse(sLine.Substring(11, 3));
                int min = int.Parse(sLine.Substring(14, 3));
                double second = double.Parse(sLine.Substring(17, 5));


                if (second == 60)
                {
                    second = 0;
                    min++;
                }
                if (min == 60)
                {
                    min = 0;
                    hour++;
                }
                if (hour == 24)
                {
                    hour = 0;
                    day++;
                }

                sat.TOC = new DateTime(year, month, day, hour, min, (int)second);
                try
                {
                    sat.Clockd = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.Clockv = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.Clocka = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.IODE = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.Crs = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.deltan = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.M0 = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.Cuc = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.E = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.Cus = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.sA = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.TOE = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.Cic = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.Omega = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.Cis = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.I0 = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.Crc = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.W = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.Omegadot = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.Idot = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    // The signal type is read with TryParse, so an unreadable value gives type 0
                    // instead of dropping the record.
                    double sigType = 0;
                    double.TryParse(sLine.Substring(22, 19).Replace("D", "E"), out sigType);
                    sat.SigType = (int)sigType;
                    sat.GpsWeek = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    // Week numbers below 1356 have 1356 added, so 800 becomes 2156 while 2156
                    // stays as it is. The result feeds ulRefWeek and referenceTime.
                    if (sat.GpsWeek < 1356)
                    {
                        sat.GpsWeek += 1356;
                    }
                    sat.deltnDot = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.SateN = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.SateHealth = double.Parse(sLine.Substring(22, 19).Replace("D", "E"));
                    sat.TGD = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.IODC = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));

                    sLine = sr.ReadLine();
                    sat.Tom = double.Parse(sLine.Substring(3, 19).Replace("D", "E"));
                    sat.Isc = double.Parse(sLine.Substring(41, 19).Replace("D", "E"));
                    sat.Adot = double.Parse(sLine.Substring(60, 19).Replace("D", "E"));
                }
                catch (Exception ex)
                {
                    continue;
                }
                templist.Add(sat);
            }
            sr.Close();

            int matchIndex = 0;

            for (int i = 0; i < templist.Count; i++)
            {
                CMPNav cmpNavDt = new CMPNav();
                cmpNavDt.ulPRN = (ulong)templist[i].Prn;

                GPStime t = new GPStime(templist[i].TOC.Year, templist[i].TOC.Month, templist[i].TOC.Day,
                 templist[i].TOC.Hour, templist[i].TOC.Minute, templist[i].TOC.Second + templist[i].TOC.Millisecond / 1000.0);
                cmpNavDt.lToc = t.Second;
                cmpNavDt.lWeek = t.Week;
                cmpNavDt.dAf2 = templist[i].Clocka;
                cmpNavDt.dAf1 = templist[i].Clockv;
                cmpNavDt.dAf0 = templist[i].Clockd;
                cmpNavDt.iIODE = (int)templist[i].IODE;
                cmpNavDt.dCrs = templist[i].Crs;
                cmpNavDt.dDlta_N = templist[i].deltan;
                cmpNavDt.dM0 = templist[i].M0;
                cmpNavDt.dCuc = templist[i].Cuc;
                cmpNavDt.dE = templist[i].E;
                cmpNavDt.dCus = templist[i].Cus;
                cmpNavDt.dSqr_A = templist[i].sA;
                cmpNavDt.lToe = templist[i].TOE;
                cmpNavDt.dCic = templist[i].Cic;
                cmpNavDt.dOmega = templist[i].Omega;
                cmpNavDt.dCis = templist[i].Cis;
                cmpNavDt.dI = templist[i].I0;
                cmpNavDt.dCrc = templist[i].Crc;
                cmpNavDt.dW = templist[i].W;
                cmpNavDt.dOmegaDot = templist[i].Omegadot;
                cmpNavDt.dIdot = templist[i].Idot;
                cmpNavDt.Adot = templist[i].Adot;
                cmpNavDt.ulRefWeek = (ulong)templist[i].GpsWeek;
                cmpNavDt.deltnDot = templist[i].deltnDot;
                cmpNavDt.dSatPrec = templist[i].SateN;
                cmpNavDt.iSatHealth = (int)templist[i].SateHealth;
                cmpNavDt.dTGD = templist[i].TGD;
                cmpNavDt.dIODC = (int)templist[i].IODC;
                cmpNavDt.tom = templist[i].Tom;
                cmpNavDt.SigType = templist[i].SigType;
                cmpNavDt.ISC1 = templist[i].Isc;
                cmpNavDt.referenceTime = new GPStime((int)cmpNavDt.ulRefWeek, cmpNavDt.lToe);

                for (matchIndex = 0; matchIndex < list.Count; matchIndex++)
                {
                    if (cmpNavDt.ulPRN == list[matchIndex].ulPRN && cmpNavDt.referenceTime.Week == list[matchIndex].referenceTime.Week
                     && Math.Abs(cmpNavDt.referenceTime.Second - list[matchIndex].referenceTime.Second) < 0.5 && cmpNavDt.SigType == list[matchIndex].SigType)
                        break;
                }

                if (matchIndex == list.Count)
                {
                    list.Add(cmpNavDt);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            // As in Load_NFile, a failure outside the record try clears every entry in list,
            // including those present before the call.
            list.Clear();
            return false;
        }
        finally
        {
            if (sr != null)
                sr.Close();
        }
    }
    /// <summary>
    /// Reads a version-2 Galileo navigation file into list. Layout, conversion and duplicate rules
    /// match Load_NFile, but fields go through doubleParse. Every field is strict except the fourth
    /// field of the sixth line, which yields 0 when the line is too short or the value is
    /// unreadable. The group delay goes into the first element of dTGD.
    /// </summary>
    public static bool Load_GALNFile(string FILESTRING, ref List<GALNav> list, ref NFileHeader ion)
    {
        StreamReader sr = null;

        try
        {
            string sLine = "";

            bool flag = false;

            sr = new StreamReader(FILESTRING);
            while (!flag)
            {
                sLine = sr.ReadLine();
                if (sLine == null)
                    break;
                if (sLine.IndexOf("END OF HEADER") != -1)
                {
                    flag = true;
                }
                else if (sLine.IndexOf("ION ALPHA") != -1)
                {
                    // A short or malformed coefficient makes the strict doubleParse throw outside
                    // the record try, which fails the whole file.
                    ion.A0 = doubleParse(sLine, 2, 12, true);
                    ion.A1 = doubleParse(sLine, 14, 12, true);
                    ion.A2 = doubleParse(sLine, 26, 12, true);
                    ion.A3 = doubleParse(sLine, 38, 12, true);
                }
                else if (sLine.IndexOf("ION BETA") != -1)
                {
                    ion.B0 = doubleParse(sLine, 2, 12, true);
                    ion.B1 = doubleParse(sLine, 14, 12, true);
                    ion.B2 = doubleParse(sLine, 26, 12, true);
                    ion.B3 = doubleParse(sLine, 38, 12, true);
                }
                else if (sLine.IndexOf("LEAP SECONDS") != -1)
                {
                    int leaps = 0;
                    if (int.TryParse(sLine.Substring(0, 6), out leaps))
                    {
                        ion.LeapSeconds = leaps;
                    }
                }
            }

            List<GpsSat> templist = new List<GpsSat>();
            GpsSat sat = new GpsSat();

            while (!sr.EndOfStream)
            {
                sat = new GpsSat();

                sLine = sr.ReadLine();
                if (sLine.Length == 0)
                    continue;
                if (!short.TryParse(sLine.Substring(0, 2), out sat.Prn))
                    continue;

                int year = int.Parse(sLine.Substring(2, 3));//卫通定义星历时间是截止到校对时间的前一时元
                if (year < 80)
                    year += 2000;
                else
                    year += 1900;
                int month = int.Parse(sLine.Substring(5, 3));
                int day = int.Parse(sLine.Substring(8, 3));
                int hour = int.Parse(sLine.Substring(11, 3));
                int min = int.Parse(sLine.Substring(14, 3));
                double second = double.Parse(sLine.Substring(17, 5));


                if (second == 60)
                {
                    second = 0;
                    min++;
                }
                if (min == 60)
                {
                    min = 0;
                    hour++;
                }
                if (hour == 24)
                {
                    hour = 0;
                    day++;
                }

                sat.TOC = new DateTime(year, month, day, hour, min, (int)second);
                try
                {
                    sat.Clockd = doubleParse(sLine, 22, 19, true);
                    sat.Clockv = doubleParse(sLine, 41, 19, true);
                    sat.Clocka = doubleParse(sLine, 60, 19, true);

                    sLine = sr.ReadLine();
                    sat.IODE = doubleParse(sLine, 3, 19, true);
                    sat.Crs = doubleParse(sLine, 22, 19, true);
                    sat.deltan = doubleParse(sLine, 41, 19, true);
                    sat.M0 = doubleParse(sLine, 60, 19, true);

                    sLine = sr.ReadLine();
                    sat.Cuc = doubleParse(sLine, 3, 19, true);
                    sat.E = doubleParse(sLine, 22, 19, true);
                    sat.Cus = doubleParse(sLine, 41, 19, true);
                    sat.sA = doubleParse(sLine, 60, 19, true);

                    sLine = sr.ReadLine();
                    sat.TOE = doubleParse(sLine, 3, 19, true);
                    sat.Cic = doubleParse(sLine, 22, 19, true);
                    sat.Omega = doubleParse(sLine, 41, 19, true);
                    sat.Cis = doubleParse(sLine, 60, 19, true);

                    sLine = sr.ReadLine();
                    sat.I0 = doubleParse(sLine, 3, 19, true);
                    sat.Crc = doubleParse(sLine, 22, 19, true);
                    sat.W = doubleParse(sLine, 41, 19, true);
                    sat.Omegadot = doubleParse(sLine, 60, 19, true);

                    sLine = sr.ReadLine();
                    sat.Idot = doubleParse(sLine, 3, 19, true);
                    sat.L2 = doubleParse(sLine, 22, 19, true);
                    sat.GpsWeek = doubleParse(sLine, 41, 19, true);
                    // The only lenient field: a sixth line that ends before column 60, or holds
                    // text there, still gives a usable record with L2P = 0.
                    sat.L2P = doubleParse(sLine, 60, 19, false);

                    sLine = sr.ReadLine();
                    sat.SateN = doubleParse(sLine, 3, 19, true);
                    sat.SateHealth = doubleParse(sLine, 22, 19, true);
                    sat.TGD = doubleParse(sLine, 41, 19, true);
                    sat.IODC = doubleParse(sLine, 60, 19, true);

                    sLine = sr.ReadLine();
                    sat.Tom = doubleParse(sLine, 3, 19, true);
                }
                catch (Exception ex)
                {
                    continue;
                }
                templist.Add(sat);
            }
            sr.Close();

            int matchIndex = 0;
            // 把templist星历转换为标准RINEX格式
            for (int i = 0; i < templist.Count; i++)
            {
                GALNav NavDt = new GALNav();
                NavDt.ulPRN = (ulong)templist[i].Prn;

                GPStime t = new GPStime(templist[i].TOC.Year, templist[i].TOC.Month, templist[i].TOC.Day,
                 templist[i].TOC.Hour, templist[i].TOC.Minute, templist[i].TOC.Second + templist[i].TOC.Millisecond / 1000.0);

                NavDt.lToc = t.Second;
                NavDt.lWeek = t.Week;
                NavDt.dAf2 = templist[i].Clocka;
                NavDt.dAf1 = templist[i].Clockv;
                NavDt.dAf0 = templist[i].Clockd;
                NavDt.iIODE = (int)templist[i].IODE;
                NavDt.dCrs = templist[i].Crs;
                NavDt.dDlta_N = templist[i].deltan;
                NavDt.dM0 = templist[i].M0;
                NavDt.dCuc = templist[i].Cuc;
                NavDt.dE = templist[i].E;
                NavDt.dCus = templist[i].Cus;
                NavDt.dSqr_A = templist[i].sA;
                NavDt.lToe = templist[i].TOE;
                NavDt.dCic = templist[i].Cic;
                NavDt.dOmega = templist[i].Omega;
                NavDt.dCis = templist[i].Cis;
                NavDt.dI = templist[i].I0;
                NavDt.dCrc = templist[i].Crc;
                NavDt.dW = templist[i].W;
                NavDt.dOmegaDot = templist[i].Omegadot;
                NavDt.dIdot = templist[i].Idot;
                NavDt.iL2 = (int)templist[i].L2;
                NavDt.ulRefWeek = (ulong)templist[i].GpsWeek;
                NavDt.iL2p = (int)templist[i].L2P;
                NavDt.dSatPrec = templist[i].SateN;
                NavDt.iSatHealth = (int)templist[i].SateHealth;
                NavDt.dTGD[0] = templist[i].TGD;
                NavDt.dIODC = (int)templist[i].IODC;
                NavDt.referenceTime = new GPStime((int)NavDt.ulRefWeek, NavDt.lToe);

                for (matchIndex = 0; matchIndex < list.Count; matchIndex++)
                {
                    if (NavDt.ulPRN == list[matchIndex].ulPRN && NavDt.referenceTime.Week == list[matchIndex].referenceTime.Week
                     && Math.Abs(NavDt.referenceTime.Second - list[matchIndex].referenceTime.Second) < 0.5)
                        break;
                }

                if (matchIndex == list.Count)
                {
                    list.Add(NavDt);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            list.Clear();
            return false;
        }
        finally
        {
            if (sr != null)
                sr.Close();
        }
    }
    #endregion

    #region O3文件读取方法

    /***** 解析Rinex文件并返回结果     *************/
    public bool Load_ObsBaseHeader(StreamReader sr, out RinexHeader header)
    {
        // Starts streaming decoding. It reads the first line from sr, which must sit at the start
        // of the file, and creates a new header. The line must carry RINEX VERSION / TYPE from
        // column 60. Version 2 continues with Load_ObsBaseHeader2X, which stores observation-type
        // positions in this instance and leaves sr just after END OF HEADER. Version 3 goes to
        // rinex3Decoder. Any other first digit, including 4, returns true with only the version
        // fields set, and Decode_OneEpochObs then returns false for that header.
        string sLine = sr.ReadLine();
        header = new RinexHeader();
        if (sLine == null)
        {
            return false;
        }

        string label = "";
        if (sLine.Length > 60)
        {
            label = sLine.Substring(60, sLine.Length - 60).Trim();
        }
        if (label != "" && label == "RINEX VERSION / TYPE")
        {
            header.rinexVersion = sLine.Substring(0, 9).Trim();
            header.rinexFileType = sLine.Substring(20, 20);
            header.defaultSatelliteSystem = sLine.Substring(40, 20);
        }
        else
        {
            return false;
        }

        // Only the first character of the trimmed version decides, as in Load_OFile. An all-blank
        // version field makes Substring throw.
        if (header.rinexVersion.Substring(0, 1) == "2")
        {
            if (!Load_ObsBaseHeader2X(sr, ref header))
            {
                return false;
            }
        }
        else if (header.rinexVersion.Substring(0, 1) == "3")
        {
            rinex3Decoder.Load_ObsBaseHeader(sr, ref header);
        }

        return true;
    }
    /// <summary>
    /// Decodes the next observation epoch from sr, which Load_ObsBaseHeader must have prepared on
    /// this same instance, and updates header incrementally. The active decoder's last epoch time
    /// is copied before and after the call, so the difference is the spacing between the previous
    /// epoch and this one. From the second decoded epoch on, that spacing can lower dataInterval,
    /// and the epoch's bands and PRNs are added to header. Returns false at end of data, on error,
    /// or for versions other than 2 and 3.
    /// </summary>
    public bool Decode_OneEpochObs(StreamReader sr, out EpochObserv epochObs, ref RinexHeader header)
    {
        bool flag=false;
        int obsCounts = 0;
        GPStime oldEpochTime = new GPStime();
        GPStime newEpochTime = new GPStime();

        if (header.rinexVersion.Substring(0, 1) == "2")
        {
            // For version 2 this instance is the decoder, so its own LastEpochTime and CntObs are
            // used. For version 3 the same values come from rinex3Decoder.
            oldEpochTime = this.LastEpochTime.Clone();

            flag = this.Decode_OneEpochObs2X(sr, out epochObs, ref header);

            obsCounts = this.CntObs;
            newEpochTime = this.LastEpochTime.Clone();
        }
        else if (header.rinexVersion.Substring(0, 1) == "3")
        {
            oldEpochTime = this.rinex3Decoder.LastEpochTime.Clone();

            flag = this.rinex3Decoder.Decode_OneEpochObs(sr, out epochObs,ref header);

            obsCounts = this.rinex3Decoder.CntObs;
            newEpochTime = this.rinex3Decoder.LastEpochTime.Clone();
        }
        else
        {
            epochObs = new EpochObserv();
            return false;
        }
        // The summary needs a successful decode and at least two counted epochs. The first epoch
        // of a file is therefore never scanned for bands or PRNs, and with only one epoch there is
        // no previous time to subtract.
        if (flag && obsCounts >= 2)
        {
            int prn = 0;
            double time = (newEpochTime - oldEpochTime);

            time = Math.Round(time, 2);

            // dataInterval can only decrease here, and zero or negative steps are ignored: from
            // 30, a 1.00 step makes it 1. The starting value is whatever header already holds, so
            // a zero there is never replaced by this test.
            if (time < header.dataInterval && time > 0)
            {
                header.dataInterval = time;
            }

            // Bands accumulate in header.nFreqFlag across calls, using the same bit layout as
            // Load_OFile, and nFreq is recounted from it after each epoch. QZSS satellites are not
            // examined here.
            for (int j = 0; j < epochObs.Gps.GpsObsevN.Length; j++)
            {
                prn = epochObs.Gps.GpsObsevN[j].Prn;
                if (epochObs.Gps.GpsObsevN[j].L1 != 0)
                {
                    header.nFreqFlag |= 0x01;
                    header.GPSL1Existed = true;
                }
                if (epochObs.Gps.GpsObsevN[j].L2 != 0)
                {
                    header.nFreqFlag |= 0x02;
                    header.GPSL2Existed = true;
                }
                if (epochObs.Gps.GpsObsevN[j].L5 != 0)
                {
                    header.nFreqFlag |= 0x04;
                    header.GPSL5Existed = true;
                }

                if (!header.prn_gps_list.Contains(prn))
                {
                    header.prn_gps_list.Add(prn);
                }
            }
            for (int j = 0; j < epochObs.Glo.GlonassObsevN.Length; j++)
            {
                prn = epochObs.Glo.GlonassObsevN[j].Prn;
                if (epochObs.Glo.GlonassObsevN[j].L1 != 0)
                {
                    header.nFreqFlag |= 0x01;
                    header.GLOL1Existed = true;
                }
                if (epochObs.Glo.GlonassObsevN[j].L2 != 0)
                {
                    header.nFreqFlag |= 0x02;
                    header.GLOL2Existed = true;
                }
                if (epochObs.Glo.GlonassObsevN[j].L5 != 0)
                {
                    header.nFreqFlag |= 0x04;
                    header.GLOL3Existed = true;
                }
                if (!header.prn_glo_list.Contains(prn))
                {
                    header.prn_glo_list.Add(prn);
                }
            }
            for (int j = 0; j < epochObs.Cmp.CmpObsevN.Length; j++)
            {
                prn = epochObs.Cmp.CmpObsevN[j].Prn;
                if (epochObs.Cmp.CmpObsevN[j].L1 != 0)
                {
                    header.nFreqFlag |= 0x01;
                    header.BDSL1Existed = true;
                }
                if (epochObs.Cmp.CmpObsevN[j].L2 != 0)
                {
                    header.nFreqFlag |= 0x02;
                    header.BDSL2Existed = true;
                }
                if (epochObs.Cmp.CmpObsevN[j].L5 != 0)
                {
                    header.nFreqFlag |= 0x04;
                    header.BDSL3Existed = true;
                }
                if (epochObs.Cmp.CmpObsevN[j].L1_B1C != 0)
                {
                    header.nFreqFlag |= 0x08;
                    header.BDSL1_B1cExisted = true;
                }
                if (epochObs.Cmp.CmpObsevN[j].L2_B2a != 0)
                {
                    header.nFreqFlag |= 0x10;
                    header.BDSL2_B2aExisted = true;
                }
                if (epochObs.Cmp.CmpObsevN[j].L2_B2b != 0)
                {
                    header.nFreqFlag |= 0x20;
                    header.BDSL2_B2bExisted = true;
                }
                if (epochObs.Cmp.CmpObsevN[j].L2_B2 != 0)
                {
                    header.nFreqFlag |= 0x40;
                    header.BDSL2_B2Existed = true;
                }
                if (!header.prn_bds_list.Contains(prn))
                {
                    header.prn_bds_list.Add(prn);
                }
            }
            for (int j = 0; j < epochObs.Gal.GalileoObsevN.Length; j++)
            {
                GalileoObsev obs = epochObs.Gal.GalileoObsevN[j];
                prn = obs.prn;
                if (obs.L[0] != 0)
                {
                    header.nFreqFlag |= 0x01;
                    header.GALL1Existed = true;
                }
                if (obs.L[1] != 0)
                {
                    header.nFreqFlag |= 0x04;
                    header.GALL5Existed = true;
                }
                if (obs.L[2] != 0)
                {
                    header.nFreqFlag |= 0x08;
                    header.GALL7Existed = true;
                }
                if (obs.L[3] != 0)
                {
                    header.nFreqFlag |= 0x10;
                    header.GALL8Existed = true;
                }
                if (obs.L[4] != 0)
                {
                    header.nFreqFlag |= 0x20;
                    header.GALL6Existed = true;
                }
                if (!header.prn_gal_list.Contains(prn))
                {
                    header.prn_gal_list.Add(prn);
                }
            }
            header.nFreq = 0;

            if ((header.nFreqFlag & 0x01) > 0)
            {
                header.nFreq += 1;
            }
            if ((header.nFreqFlag & 0x02) > 0)
            {
                header.nFreq += 1;
            }
            if ((header.nFreqFlag & 0x04) > 0)
            {
                header.nFreq += 1;
            }
            if ((header.nFreqFlag & 0x08) > 0)
            {
                header.nFreq += 1;
            }
            if ((header.nFreqFlag & 0x10) > 0)
            {
                header.nFreq += 1;
            }
            if ((header.nFreqFlag & 0x20) > 0)
            {
                header.nFreq += 1;
            }
            if ((header.nFreqFlag & 0x40) > 0)
            {
                header.nFreq += 1;
            }
        }


        return flag;
    }
    /// <summary>
    /// Version-2 header scan for streaming. It reads from fs up to END OF HEADER, storing the type
    /// count in OBSERVN, code positions in the start_ fields, and station, receiver, antenna,
    /// position, offset and leap-second values in header. Type parsing works as in Load_OFile2X.
    /// The start_ fields are not reset first, so a code absent from this header keeps a position
    /// from an earlier header read by the same instance. Returns false if the stream ends early or
    /// anything throws.
    /// </summary>
    private bool Load_ObsBaseHeader2X(StreamReader fs,ref RinexHeader header)
    {
        string sLine = "";

        bool flag = false;

        try
        {
            while (!flag)
            {
                sLine = fs.ReadLine();
                if (sLine == null)
                {
                    
                    return false;
                }
                if (sLine.IndexOf("# / TYPES OF OBSERV") != -1)
                {
                    int i1 = 0;
                    OBSERVN = int.Parse(sLine.Substring(0, 6));
                    for (int i = 0; i < (OBSERVN - 1) / 9 + 1; i++)
                    {
                        if (i != 0)
                        {
                            sLine = fs.ReadLine();
                            if (sLine.IndexOf("# / TYPES OF OBSERV") == -1)
                                break;
                        }
                        int n = 9;
                        if (i == (OBSERVN - 1) / 9)
                        {
                            n = OBSERVN - ((OBSERVN - 1) / 9) * 9;
                        }
                        for (int j = 1; j <= n; j++)
                        {
                            switch (sLine.Substring(i1 + j * 6, 6).Trim().ToUpper())
                            {
                                case "L1":
                                    start_L1 = j + i * 9;
                                    break;
                                case "L2":
                                    start_L2 = j + i * 9;
                                    break;
                                case "P1":
                                    start_P1 = j + i * 9;
                                    break;
                                case "P2":
                                    start_P2 = j + i * 9;
                                    break;
                                case "C1":
                                    start_C1 = j + i * 9;
                                    break;
                                case "D1":
                                    start_D1 = j + i * 9;
                                    break;
                                case "D2":
                                    start_D2 = j + i * 9;
                                    break;
                                case "S1":
                                    start_S1 = j + i * 9;
                                    break;
                                case "S2":
                                    start_S2 = j + i * 9;
                                    break;
                                case "C2":
                                    start_C2 = j + i * 9;
                                    break;
                                case "P5":
                                    start_P5 = j + i * 9;
                                    break;
                                case "C5":
                                    start_P5 = j + i * 9;
                                    break;
                                case "L5":
                                    start_L5 = j + i * 9;
                                    break;
                                case "D5":
                                    start_D5 = j + i * 9;
                                    break;
                                case "S5":
                                    start_S5 = j + i * 9;
                                    break;
                                case "P7":
                                case "C7":
                                    start_P7 = j + i * 9;
                                    break;
                                case "P8":
                                case "C8":
                                    start_P8 = j + i * 9;
                                    break;
                                case "P6":
                                case "C6":
                                    start_P6 = j + i * 9;
                                    break;
                                case "L7":
                                    start_L7 = j + i * 9;
                                    break;
                                case "L8":
                                    start_L8 = j + i * 9;
                                    break;
                                case "L6":
                                    start_L6 = j + i * 9;
                                    break;
                                case "S7":
                                    start_S7 = j + i * 9;
                                    break;
                                case "S8":
                                    start_S8 = j + i * 9;
                                    break;
                                case "S6":
                                    start_S6 = j + i * 9;
                                    break;
                                case "D7":
                                    start_D7 = j + i * 9;
                                    break;
                                case "D8":
                                    start_D8 = j + i * 9;
                                    break;
                                case "D6":
                                    start_D6 = j + i * 9;
                                    break;
                            }
                        }
                    }
                }
                else if (sLine.IndexOf("MARKER NAME") != -1)
                {
                    int n = sLine.IndexOf("MARKER NAME");
                    header.markerName = sLine.Substring(0, n).Trim();
                }
                else if (sLine.IndexOf("MARKER NUMBER") != -1)
                {
                    int n = sLine.IndexOf("MARKER NUMBER");
                    header.markerNumber = sLine.Substring(0, n).Trim();
                }
                else if (sLine.IndexOf("REC # / TYPE / VERS") != -1)
                {
                    header.receiverNumber = sLine.Substring(0, 20).Trim();
                    header.receiverType = sLine.Substring(20, 20).Trim();
                    header.receiverVersion = sLine.Substring(40, 20).Trim();
                }
                else if (sLine.IndexOf("ANT # / TYPE") != -1)
                {
                    header.antennaNumber = sLine.Substring(0, 20).Trim();
                    header.antennaType = sLine.Substring(20, 20).Trim();
                }
                else if (sLine.IndexOf("APPROX POSITION XYZ") != -1)
                {
                    string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        header.approxPosX = double.Parse(strlist[0]);
                        header.approxPosY = double.Parse(strlist[1]);
                        header.approxPosZ = double.Parse(strlist[2]);
                    }
                    catch (Exception ex)
                    {
                        header.approxPosX = 0;
                        header.approxPosY = 0;
                        header.approxPosZ = 0;
                    }
                }
                else if (sLine.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                {
                    string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        header.deltaH = double.Parse(strlist[0]);
                        header.deltaE = double.Parse(strlist[1]);
                        header.deltaN = double.Parse(strlist[2]);
                    }
                    catch (Exception ex)
                    {
                        header.deltaH = 0;
                        header.deltaE = 0;
                        header.deltaN = 0;
                    }
                }
                else if (sLine.IndexOf("LEAP SECONDS") != -1)
                {
                    try
                    {
                        header.leapSeconds = int.Parse(sLine.Substring(0, 6));
                    }
                    catch (Exception ex)
                    {
                        header.leapSeconds = 0;
                    }
                }
                else if (sLine.IndexOf("END OF HEADER") != -1)
                {
                    flag = true;
                }
            }

            return true;
        }
        catch (Exception ex)
        {
            return false;
        }
        
    }
    /// <summary>
    /// Reads lines from fs until one observation epoch has been decoded into oneObserv or the
    /// stream ends. Event lines met on the way follow the rules of Load_OFile2X, but the flag
    /// history, site values, open segment and counters live in instance fields, so segment building
    /// continues across calls. Closed segments are appended to header.listinfo. Returns true when
    /// an epoch was decoded; returns false at end of stream without one (oneObserv is then an empty
    /// EpochObserv) and on any exception.
    /// </summary>
    private bool Decode_OneEpochObs2X(StreamReader fs, out EpochObserv oneObserv, ref RinexHeader header)
    {
        string sLine = "";

        bool flag = false;
        oneObserv = new EpochObserv();
        try
        {
            // flag is tested at the top of the next iteration. After an epoch, the history update
            // at the bottom still runs before the loop exits, and the next call resumes at the
            // following line.
            while (!fs.EndOfStream)
            {
                if (flag)
                    break;

                oneObserv = new EpochObserv();

                sLine = fs.ReadLine();
                // 判断
                if (sLine == null)
                    continue;
                if (sLine.Length < 3)
                    continue;
                if (sLine.Length > 80)
                    continue;
                if (sLine.Length < 32)
                    continue;
                // Header columns, the 32-to-80 length filter and the skipping of zero-count lines
                // work as in Load_OFile2X; skipped lines do not touch premode or prepremode.
                short flagByte = short.Parse(sLine.Substring(28, 1));
                // observnum有值，才继续LoadOneEpoch
                int epochSatCount = short.Parse(sLine.Substring(29, 3));
                if (epochSatCount == 0)
                {
                    continue;
                }

                //sflag == 4时，读取后面行
                if (flagByte == 4)
                {
                    for (int i = 0; i < epochSatCount; i++)
                    {
                        sLine = fs.ReadLine();
                        // premode and prepremode play the roles of condition and precondition in
                        // Load_OFile2X. They are kept in fields so that an event and the epoch
                        // after it can fall into different calls.
                        if (premode == 3)
                        {
                            if (sLine.IndexOf("MARKER NAME") != -1)
                            {
                                stopmarkername = sLine.Substring(0, 60).Trim();
                            }
                            else if (sLine.IndexOf("MARKER NUMBER") != -1)
                            {
                                stopmarkernumber = sLine.Substring(0, 20).Trim();
                            }
                            else if (sLine.IndexOf("APPROX POSITION XYZ") != -1)
                            {
                                string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(strlist[0], out this.stopApX);
                                double.TryParse(strlist[1], out this.stopApY);
                                double.TryParse(strlist[2], out this.stopApZ);
                            }
                            else if (sLine.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                            {
                                string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                double.TryParse(strlist[0], out this.stopH);
                                double.TryParse(strlist[1], out this.stopE);
                                double.TryParse(strlist[2], out this.stopN);
                            }
                        }
                    }

                    // Closing after a 2 followed by a 4 stores the segment without setting its
                    // epoch count.
                    if (premode == 2 && one != null && !one.starttime.Equals(new GPStime()))
                    {
                        header.listinfo.Add(one);
                        one = null;
                    }
                }
                //sflag == 5时，读取后面行，不处理
                if (flagByte == 5)
                {
                    for (int i = 0; i < epochSatCount; i++)
                    {
                        sLine = fs.ReadLine();
                    }
                }
                if (flagByte == 3)
                {
                    movestart = false;
                    // build plays the role of build2. An open segment is closed here with a count
                    // based on CntObs, the epochs decoded so far by this instance. The fallback
                    // segment for the site before the first flag 3 spans FirstEpochTime to
                    // LastEpochTime.
                    if (header.observationType == 0 && build == true)
                    {
                        if (one != null && !one.starttime.Equals(new GPStime()))
                        {
                            // nEpoch counts the epochs decoded since the segment opened. The mark
                            // then moves to CntObs, so the next segment counts from here.
                            one.nEpoch = CntObs - uPrePointsEpoches;
                            header.listinfo.Add(one);
                            uPrePointsEpoches = CntObs;
                            one = null;
                        }
                        else if (one == null && CntObs > 0)
                        {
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
                    // Records of a flag 3 event always update the site values here, whatever came
                    // before. A flag 4 directly after adds to them through the premode test above.
                    build = true;
                    for (int i = 0; i < epochSatCount; i++)
                    {
                        sLine = fs.ReadLine();
                        if (sLine.IndexOf("MARKER NAME") != -1)
                        {
                            stopmarkername = sLine.Substring(0, 60).Trim();
                        }
                        else if (sLine.IndexOf("MARKER NUMBER") != -1)
                        {
                            stopmarkernumber = sLine.Substring(0, 20).Trim();
                        }
                        else if (sLine.IndexOf("APPROX POSITION XYZ") != -1)
                        {
                            string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            double.TryParse(strlist[0], out this.stopApX);
                            double.TryParse(strlist[1], out this.stopApY);
                            double.TryParse(strlist[2], out this.stopApZ);
                        }
                        else if (sLine.IndexOf("ANTENNA: DELTA H/E/N") != -1)
                        {
                            string[] strlist = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            double.TryParse(strlist[0], out this.stopH);
                            double.TryParse(strlist[1], out this.stopE);
                            double.TryParse(strlist[2], out this.stopN);
                        }
                    }
                }
                else if (flagByte == 2)//下面是动态关键字
                {
                    // Segments closed by flag 2 go straight into header.listinfo, because this
                    // method has no local list.
                    movestart = true;
                    build = false;

                    //　水准线不处理  
                    for (int i = 0; i < epochSatCount; i++)
                    {
                        fs.ReadLine();
                    }

                    // Unlike Load_OFile2X, a flag 2 event here sets the epoch count of the segment
                    // it closes, as CntObs minus uPrePointsEpoches.
                    if (one != null && !one.starttime.Equals(new GPStime()))
                    {
                        one.nEpoch = CntObs - uPrePointsEpoches;
                        header.listinfo.Add(one);
                        one = null;
                    }
                }
                else if (flagByte == 0 || flagByte == 1)
                {
                    if(movestart)
                    {
                        header.observationType = 1;
                    }
                    int year = int.Parse(sLine.Substring(0, 3));
                    if (year < 80)
                        year += 2000;
                    else
                        year += 1900;

                    int mon = int.Parse(sLine.Substring(3, 3));
                    int day = int.Parse(sLine.Substring(6, 3));
                    int hour = int.Parse(sLine.Substring(9, 3));
                    int min = int.Parse(sLine.Substring(12, 3));
                    double dsec = double.Parse(sLine.Substring(15, 11));
                    oneObserv.EpochTime = new GPStime(year, mon, day, hour, min, dsec);
                    // 更新历元时间


                    if (one != null)
                    {
                       one.endtime  =oneObserv.EpochTime.Clone();
                    }

                    //更新动态基站名数据
                    if (premode == 2 || (premode == 4 && prepremode == 2))
                    {
                        if (one != null && !one.starttime.Equals(new GPStime()))
                        {
                        }
                    }
                    else if (premode == 3 || (premode == 4 && prepremode == 3))
                    {
                        //更新时间
                        stopstarttime = oneObserv.EpochTime.Clone();
                        // The mark is set before CntObs is incremented for this epoch, so the
                        // segment's count includes its first epoch. If it opens at the 11th epoch,
                        // the mark is 10, and after 25 epochs the count is 15.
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

                    short[] satPrn = new short[epochSatCount + 1];//观测卫星个数

                    int[] satSystem = new int[epochSatCount + 1];//卫星系统
                    int satLineCount = (epochSatCount - 1) / 12 + 1;//每行12颗卫星
                    for (int i = 0; i < satLineCount; i++)
                    {
                        int nCount = 12;//本行共包含多少颗卫星
                        if (i > 0)
                        {
                            sLine = fs.ReadLine();
                        }
                        if (i == satLineCount - 1)
                        {
                            nCount = epochSatCount - (satLineCount - 1) * 12;//本行共包含多少颗卫星
                        }
                        string strline = sLine.Substring(32, sLine.Length - 32);

                        for (int j = 1; j <= nCount; j++)
                        {
                            satPrn[j + i * 12] = short.Parse(strline.Substring((j - 1) * 3 + 2 - 1, 2));//得到卫星号
                            if (strline.Substring((j - 1) * 3 + 2 - 2, 1) == "G" || strline.Substring((j - 1) * 3 + 2 - 2, 1) == " ")
                            {
                                satSystem[j + i * 12] = 0;
                            }
                            else if (strline.Substring((j - 1) * 3 + 2 - 2, 1) == "R")
                            {
                                satSystem[j + i * 12] = 1;
                            }
                            else if (strline.Substring((j - 1) * 3 + 2 - 2, 1) == "C")
                            {
                                satSystem[j + i * 12] = 2;
                            }
                            else if (strline.Substring((j - 1) * 3 + 2 - 2, 1) == "E")
                            {
                                satSystem[j + i * 12] = 3;
                            }
                            else
                            {
                                satSystem[j + i * 12] = 4;
                            }
                        }

                    }

                    int nGPSCount = 0;
                    int nGlonassCount = 0;
                    int nCompassCount = 0;
                    int nGalileoCount = 0;

                    for (int i3 = 1; i3 <= epochSatCount; i3++)
                    {
                        if (satSystem[i3] == 0)
                        {
                            nGPSCount += 1;
                        }
                        else if (satSystem[i3] == 1)
                        {
                            nGlonassCount += 1;
                        }
                        else if (satSystem[i3] == 2)
                        {
                            nCompassCount += 1;
                        }
                        else if (satSystem[i3] == 3)
                        {
                            nGalileoCount += 1;
                        }
                    }

                    oneObserv.Gps.GpsObsevN = new GpsObsev[nGPSCount];
                    for (int i = 0; i < oneObserv.Gps.GpsObsevN.Length; i++)
                    {
                        oneObserv.Gps.GpsObsevN[i] = new GpsObsev();
                    }
                    oneObserv.Glo.GlonassObsevN = new GlonassObsev[nGlonassCount];
                    for (int i = 0; i < oneObserv.Glo.GlonassObsevN.Length; i++)
                    {
                        oneObserv.Glo.GlonassObsevN[i] = new GlonassObsev();
                    }
                    oneObserv.Cmp.CmpObsevN = new CmpObsev[nCompassCount];
                    for (int i = 0; i < oneObserv.Cmp.CmpObsevN.Length; i++)
                    {
                        oneObserv.Cmp.CmpObsevN[i] = new CmpObsev();
                    }
                    oneObserv.Gal.GalileoObsevN = new GalileoObsev[nGalileoCount];
                    for (int i = 0; i < oneObserv.Gal.GalileoObsevN.Length; i++)
                    {
                        oneObserv.Gal.GalileoObsevN[i] = new GalileoObsev();
                    }
                    oneObserv.Gps.Gpstime = oneObserv.EpochTime;
                    oneObserv.Gps.obsnum = nGPSCount;
                    oneObserv.Glo.tk = Constant.GetTKFromGT(oneObserv.EpochTime, (int)header.leapSeconds);
                    oneObserv.Glo.obsnum = nGlonassCount;
                    oneObserv.Cmp.Gpstime = oneObserv.EpochTime;
                    oneObserv.Cmp.obsnum = nCompassCount;
                    oneObserv.Gal.Gpstime = oneObserv.EpochTime;
                    oneObserv.Gal.obsnum = nGalileoCount;

                    int gpsindex = -1;
                    int glonassindex = -1;
                    int compassindex = -1;
                    int galileoindex = -1;
                    // Lines per satellite come from OBSERVN, set when the header was read. The
                    // field slicing and code mapping below match Load_OFile2X but use this
                    // instance's start_ positions.
                    int obsLineCount = (OBSERVN - 1) / 5 + 1;
                    for (int i3 = 0; i3 <= epochSatCount - 1; i3++)
                    {
                        if (satSystem[i3 + 1] == 1)
                        {
                            glonassindex += 1;
                            oneObserv.Glo.GlonassObsevN[glonassindex].Prn = satPrn[i3 + 1];
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = fs.ReadLine();
                                if (sLine == "")
                                {
                                    continue;
                                }

                                while (sLine.Length < 80)
                                {
                                    sLine += " ";
                                }
                                for (int j = 0; j < Math.Min(5, OBSERVN - i * 5); j++)
                                {
                                    double dataValue = 0;
                                    string dataValueT = "0";
                                    if (sLine.Length >= j * 16 + 14) dataValueT = sLine.Substring(j * 16, 14);
                                    dataValueT = dataValueT.Replace(" ", "");
                                    dataValueT = dataValueT.Replace("\r", "");
                                    dataValueT = dataValueT.Replace("\n", "");
                                    dataValueT = dataValueT.Replace("\t", "");

                                    if (dataValueT == "")
                                        dataValueT = "0";

                                    if (!double.TryParse(dataValueT, out dataValue))
                                        dataValue = 0;

                                    if (j == this.start_L1 - 5 * i - 1)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].L1 = dataValue;
                                    }
                                    else if (j == this.start_L2 - 5 * i - 1)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].L2 = dataValue;
                                    }
                                    else if (j == this.start_C1 - 5 * i - 1)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].C1 = dataValue;
                                    }
                                    else if (j == this.start_P2 - 5 * i - 1 && dataValue != 0)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].P2 = dataValue;
                                    }
                                    else if (j == this.start_D1 - 5 * i - 1)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].D1 = dataValue;
                                    }
                                    else if (j == this.start_D2 - 5 * i - 1)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].D2 = dataValue;
                                    }
                                    else if (j == this.start_S1 - 5 * i - 1)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].S1 = dataValue;
                                    }
                                    else if (j == this.start_S2 - 5 * i - 1)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].S2 = dataValue;
                                    }
                                    else if (j == this.start_C2 - 5 * i - 1 && oneObserv.Glo.GlonassObsevN[glonassindex].P2 == 0)
                                    {
                                        oneObserv.Glo.GlonassObsevN[glonassindex].P2 = dataValue;
                                    }
                                }
                            }
                        }
                        else if (satSystem[i3 + 1] == 0)
                        {
                            gpsindex += 1;
                            oneObserv.Gps.GpsObsevN[gpsindex].Prn = satPrn[i3 + 1];
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = fs.ReadLine();
                                while (sLine.Length < 80)
                                {
                                    sLine += " ";
                                }
                                for (int j = 0; j < Math.Min(5, OBSERVN - i * 5); j++)
                                {
                                    double dataValue = 0;
                                    string dataValueT = "0";
                                    if (sLine.Length >= j * 16 + 14) dataValueT = sLine.Substring(j * 16, 14);
                                    dataValueT = dataValueT.Replace(" ", "");
                                    dataValueT = dataValueT.Replace("\r", "");
                                    dataValueT = dataValueT.Replace("\n", "");
                                    dataValueT = dataValueT.Replace("\t", "");

                                    if (dataValueT == "")
                                        dataValueT = "0";

                                    if (!double.TryParse(dataValueT, out dataValue))
                                        dataValue = 0;
                                    if (j == this.start_L1 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].L1 = dataValue;
                                    }
                                    else if (j == this.start_L2 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].L2 = dataValue;
                                    }
                                    else if (j == this.start_C1 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].C1 = dataValue;
                                    }
                                    else if (j == this.start_P1 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].P1 = dataValue;
                                    }
                                    else if (j == this.start_P2 - 5 * i - 1 && dataValue != 0)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].P2 = dataValue;
                                    }
                                    else if (j == this.start_D1 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].D1 = dataValue;
                                    }
                                    else if (j == this.start_D2 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].D2 = dataValue;
                                    }
                                    else if (j == this.start_S1 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].S1 = dataValue;
                                    }
                                    else if (j == this.start_S2 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].S2 = dataValue;
                                    }
                                    else if (j == this.start_C2 - 5 * i - 1)
                                    {
                                        if (oneObserv.Gps.GpsObsevN[gpsindex].P2 == 0)
                                        {
                                            oneObserv.Gps.GpsObsevN[gpsindex].P2 = dataValue;
                                        }
                                    }
                                    else if (j == this.start_P5 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].P5 = dataValue;
                                    }
                                    else if (j == this.start_L5 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].L5 = dataValue;
                                    }
                                    else if (j == this.start_S5 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].S5 = dataValue;
                                    }
                                    else if (j == this.start_D5 - 5 * i - 1)
                                    {
                                        oneObserv.Gps.GpsObsevN[gpsindex].D5 = dataValue;
                                    }
                                }
                            }

                        }
                        else if (satSystem[i3 + 1] == 2)
                        {
                            compassindex += 1;
                            oneObserv.Cmp.CmpObsevN[compassindex].Prn = satPrn[i3 + 1];
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = fs.ReadLine();

                                while (sLine.Length < 80)
                                {
                                    sLine += " ";
                                }
                                for (int j = 0; j < Math.Min(5, OBSERVN - i * 5); j++)
                                {
                                    double dataValue = 0;
                                    string dataValueT = "0";
                                    if (sLine.Length >= (j + 1) * 16) dataValueT = sLine.Substring(j * 16, 14);
                                    dataValueT = dataValueT.Replace(" ", "");
                                    dataValueT = dataValueT.Replace("\r", "");
                                    dataValueT = dataValueT.Replace("\n", "");
                                    dataValueT = dataValueT.Replace("\t", "");

                                    if (dataValueT == "")
                                        dataValueT = "0";

                                    if (!double.TryParse(dataValueT, out dataValue))
                                        dataValue = 0;
                                    if (j == this.start_L1 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].L1 = dataValue;
                                    }
                                    else if (j == this.start_L2 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].L2 = dataValue;
                                    }
                                    else if (j == this.start_C1 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].C1 = dataValue;
                                    }
                                    else if (j == this.start_P1 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].P1 = dataValue;
                                    }
                                    else if (j == this.start_P2 - 5 * i - 1 && dataValue != 0)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].P2 = dataValue;
                                    }
                                    else if (j == this.start_D1 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].D1 = dataValue;
                                    }
                                    else if (j == this.start_D2 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].D2 = dataValue;
                                    }
                                    else if (j == this.start_S1 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].S1 = dataValue;
                                    }
                                    else if (j == this.start_S2 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].S2 = dataValue;
                                    }
                                    else if (j == this.start_C2 - 5 * i - 1)
                                    {
                                        if (oneObserv.Cmp.CmpObsevN[compassindex].P2 == 0)
                                        {
                                            oneObserv.Cmp.CmpObsevN[compassindex].P2 = dataValue;
                                        }
                                    }
                                    else if (j == this.start_P5 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].P5 = dataValue;
                                    }
                                    else if (j == this.start_L5 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].L5 = dataValue;
                                    }
                                    else if (j == this.start_S5 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].S5 = dataValue;
                                    }
                                    else if (j == this.start_D5 - 5 * i - 1)
                                    {
                                        oneObserv.Cmp.CmpObsevN[compassindex].D5 = dataValue;
                                    }
                                }
                            }
                        }
                        else if (satSystem[i3 + 1] == 3)
                        {
                            galileoindex += 1;
                            oneObserv.Gal.GalileoObsevN[galileoindex].prn = satPrn[i3 + 1];
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = fs.ReadLine();
                                while (sLine.Length < 80)
                                {
                                    sLine += " ";
                                }
                                for (int j = 0; j < Math.Min(5, OBSERVN - i * 5); j++)
                                {
                                    double dataValue = 0;
                                    string dataValueT = "0";
                                    if (sLine.Length >= j * 16 + 14)
                                        dataValueT = sLine.Substring(j * 16, 14);
                                    dataValueT = dataValueT.Replace(" ", "");
                                    dataValueT = dataValueT.Replace("\r", "");
                                    dataValueT = dataValueT.Replace("\n", "");
                                    dataValueT = dataValueT.Replace("\t", "");

                                    if (dataValueT == "")
                                        dataValueT = "0";

                                    if (!double.TryParse(dataValueT, out dataValue))
                                        dataValue = 0;
                                    if (j == this.start_C1 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].P[0] = dataValue;
                                    }
                                    else if (j == this.start_P1 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].P[0] = dataValue;
                                    }
                                    else if (j == this.start_P5 - 5 * i - 1 && dataValue != 0)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].P[1] = dataValue;
                                    }
                                    else if (j == this.start_P7 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].P[2] = dataValue;
                                    }
                                    else if (j == this.start_P8 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].P[3] = dataValue;
                                    }
                                    else if (j == this.start_P6 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].P[4] = dataValue;
                                    }
                                    else if (j == this.start_L1 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].L[0] = dataValue;
                                    }
                                    else if (j == this.start_L5 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].L[1] = dataValue;
                                    }
                                    else if (j == this.start_L7 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].L[2] = dataValue;
                                    }
                                    else if (j == this.start_L8 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].L[3] = dataValue;
                                    }
                                    else if (j == this.start_L6 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].L[4] = dataValue;
                                    }
                                    else if (j == this.start_D1 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].D[0] = dataValue;
                                    }
                                    else if (j == this.start_D5 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].D[1] = dataValue;
                                    }
                                    else if (j == this.start_D7 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].D[2] = dataValue;
                                    }
                                    else if (j == this.start_D8 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].D[3] = dataValue;
                                    }
                                    else if (j == this.start_D6 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].D[4] = dataValue;
                                    }
                                    else if (j == this.start_S1 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].S[0] = (float)dataValue;
                                    }
                                    else if (j == this.start_S5 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].S[1] = (float)dataValue;
                                    }
                                    else if (j == this.start_S7 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].S[2] = (float)dataValue;
                                    }
                                    else if (j == this.start_S8 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].S[3] = (float)dataValue;
                                    }
                                    else if (j == this.start_S6 - 5 * i - 1)
                                    {
                                        oneObserv.Gal.GalileoObsevN[galileoindex].S[4] = (float)dataValue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < obsLineCount; i++)
                            {
                                sLine = fs.ReadLine();

                            }
                        }
                    }

                    // Marks success for this call; the loop ends at the top of the next iteration.
                    flag = true;

                    // CntObs counts only decoded epochs, not event lines. Its first increment
                    // captures FirstEpochTime, which the flag 3 fallback segment uses as its
                    // start.
                    CntObs += 1;
                    if (CntObs == 1)
                    {
                        FirstEpochTime = oneObserv.EpochTime.Clone();
                    }
                    // LastEpochTime is the value Decode_OneEpochObs compares before and after each
                    // decode.
                    LastEpochTime = oneObserv.EpochTime.Clone();
                }
                prepremode = premode;
                premode = flagByte;
            }
            // When the stream is exhausted, the open segment is closed with the epochs since
            // uPrePointsEpoches. This also happens in the call that decodes the last epoch,
            // because the check comes after the loop however it ended.
            if (fs.EndOfStream && one != null && !one.starttime.Equals(new GPStime()))
            {
                one.nEpoch = CntObs - uPrePointsEpoches;
                header.listinfo.Add(one);
                one = null;
            }
            return flag;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

     /// <summary>
     /// Time of the first epoch decoded by this instance, set when CntObs becomes 1. It is the
     /// start of the segment built for the site observed before the first flag 3 event.
     /// </summary>
     public GPStime FirstEpochTime = new GPStime();
     /// <summary>
     /// Time of the latest decoded epoch.
     /// </summary>
     public GPStime LastEpochTime = new GPStime();
     /// <summary>
     /// Start time of the segment opened by the first epoch after the latest flag 3 event.
     /// </summary>
     GPStime stopstarttime = new GPStime();
     GPStime stopendtime = new GPStime();
     /// <summary>
     /// Marker name and number read from the records of the latest flag 3 event, or of a flag 4
     /// that directly followed one. The first epoch after such an event copies them into the new
     /// segment.
     /// </summary>
     string stopmarkername = "";
     string stopmarkernumber ="";
     /// <summary>
     /// Flags of the line before last and of the last processed line, both -1 before any event or
     /// epoch. They decide whether the next epoch opens a segment and whether a flag 4 closes one.
     /// </summary>
     int prepremode = -1;
     int premode = -1;
     /// <summary>
     /// Cleared by a flag 2 event and set by flag 3. A flag 3 event closes the previous segment
     /// only while this is true.
     /// </summary>
     bool build = true;
     /// <summary>
     /// Set by flag 2 and cleared by flag 3. An epoch decoded while it is set switches
     /// header.observationType to 1.
     /// </summary>
     bool movestart = false;


     /// <summary>
     /// 1-based positions of each observation code in the version-2 type list, or -1 when absent.
     /// Load_ObsBaseHeader2X fills them and Decode_OneEpochObs2X reads them.
     /// </summary>
     int start_L1 = -1;
     int start_L2 = -1;
     int start_P1 = -1;
     int start_P2 = -1;
     int start_C1 = -1;
     int start_D1 = -1;
     int start_D2 = -1;
     int start_S1 = -1;
     int start_S2 = -1;
     int start_C2 = -1;

     int start_P5 = -1;
     int start_L5 = -1;
     int start_D5 = -1;
     int start_S5 = -1;

     int start_P7 = -1;
     int start_P8 = -1;
     int start_P6 = -1;
     int start_L7 = -1;
     int start_L8 = -1;
     int start_L6 = -1;
     int start_S7 = -1;
     int start_S8 = -1;
     int start_S6 = -1;
     int start_D7 = -1;
     int start_D8 = -1;
     int start_D6 = -1;

     /// <summary>
     /// Epoch count at the last segment boundary; a closing segment's nEpoch is CntObs minus this
     /// value.
     /// </summary>
     int uPrePointsEpoches = 0;

     /// <summary>
     /// Segment currently open, or null. It is kept across calls, so one occupation can span many
     /// Decode_OneEpochObs calls.
     /// </summary>
     OneKinematic one = null;

     /// <summary>
     /// Antenna offsets and approximate position from ANTENNA: DELTA H/E/N and APPROX POSITION XYZ
     /// event records. A token that does not parse sets 0 through TryParse, and values no record
     /// supplies carry over to the next site.
     /// </summary>
     double stopH = 0;
     double stopN = 0;
     double stopE = 0;
     double stopApX = 0;
    double stopApY = 0;
    double stopApZ = 0;

    #endregion
}

}
