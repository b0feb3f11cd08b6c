/*
 * Reads a comma-separated raw GNSS measurement log and appends one EpochObserv per receive epoch
 * to a list the caller supplies. LoadFile first finds a header line whose first field is "# Raw"
 * to learn the column order. It then parses every "Raw" row, filters it with check_state and a
 * pseudorange range check, and turns the clock columns into a GPS week, time of week and
 * pseudorange. getobsf maps the carrier frequency to a band index and wavelength, used to turn
 * phase and range-rate from meters into cycles and Hz. Rows sharing a timestamp collect per
 * satellite in a working list that cvrt2EpochObserv splits by system whenever the timestamp
 * changes, and once more at end of file.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System.IO;
using GNSSBase.BaseCls;

namespace GNSSBase.Decode
{
    public class GnssloggerDecoder
    {
 
        /// <summary>
        /// Speed of light in m/s, used to turn travel time into meters and to derive wavelength as
        /// c / frequency.
        /// </summary>
        const double CLIGHT = 299792458.0;
        const double GPS_WEEKSECS = (86400 * 7.0);
        const double DAY_SECS = 86400;
        const double NS_TO_S = (1e-9);
        const double NS_TO_M = ((1e-9) * CLIGHT);
        /// <summary>
        /// 100 ms in nanoseconds; Galileo rows with only E1C secondary-code lock have their travel
        /// time folded modulo this value.
        /// </summary>
        const double NumberNanoSeconds100Milli = 100000000.0;

        int[] gloFreqChannelMap =
        {
          -7,  1, -4,  5,  6,  1, -4,  5,  6, -2, -7,  0, -1, -2, -7, // Note - No data for R21 and R23
          0, -1,  4, -3,  3,  2,  4, -3,  3,  2, -7, -7, -7, -7, -7, -7,
        };

        /* constellation types --------------------------------------------------------------------------*/
        const int CONSTELLATION_GPS = 1;
        /// <summary>
        /// SBAS, QZSS and unknown codes get no system index in LoadFile, so their rows are skipped.
        /// </summary>
        const int CONSTELLATION_SBAS = 2;
        const int CONSTELLATION_GLONASS = 3;
        const int CONSTELLATION_QZSS = 4;
        const int CONSTELLATION_BEIDOU = 5;
        const int CONSTELLATION_GALILEO = 6;
        const int CONSTELLATION_UNKNOWN = 9;

        /* signal frequencies in Hz -------------------------------------------------------------------*/
        const double GNSS_GPS_L1_FREQUENCY         = 1.57542e9;
        /// <summary>
        /// getobsf matches a reported carrier within 100 Hz of these values, and the array position
        /// becomes the band index, e.g. L2 is index 1.
        /// </summary>
        const double GNSS_GPS_L2_FREQUENCY         = 1.22760e9;
        const double GNSS_GPS_L5_FREQUENCY         = 1.17645e9;

        const double GNSS_BDS_B1_FREQUENCY         = 1.561098e9;
        const double GNSS_BDS_B2_FREQUENCY         = 1.20714e9;
        const double GNSS_BDS_B3_FREQUENCY         = 1.26852e9;

        /// <summary>
        /// Galileo E1 and E5a share the GPS L1 and L5 frequencies but are looked up in a separate
        /// Galileo array.
        /// </summary>
        const double GNSS_GAL_E1_FREQUENCY         = 1.57542e9;
        const double GNSS_GAL_E5a_FREQUENCY        = 1.17645e9;
        const double GNSS_GAL_E5b_FREQUENCY        = 1.20714e9;
        const double GNSS_GAL_E6_FREQUENCY         = 1.27875e9;

        /// <summary>
        /// Bit masks tested against the State column by check_state.
        /// </summary>
        const ulong STATE_CODE_LOCK = (1UL<<0);
        const ulong STATE_TOW_DECODED = (1UL<<3);
        const ulong STATE_TOW_KNOWN = (1UL<<14);
        const ulong STATE_GAL_E1C_2ND_CODE_LOCK = (1UL<<11);
        const ulong STATE_GLO_TOD_DECODED = (1UL<<7);
        const ulong STATE_GLO_TOD_KNOWN = (1UL<<15);
        /// <summary>
        /// Classifies a row's tracking state: 1 when its time of week (or GLONASS time of day) is
        /// usable, 2 for a Galileo row with only E1C secondary-code lock, and 0 otherwise, which
        /// makes LoadFile drop the row. GPS needs both code lock and decoded TOW, so state 0x9
        /// gives 1 but 0x8 gives 0. BeiDou and Galileo accept either TOW flag, and any other
        /// constellation always gives 0.
        /// </summary>
        private int check_state(int ConstellationType, ulong state)
        {
            if (ConstellationType == CONSTELLATION_GPS)
            {
                if (((state & STATE_CODE_LOCK) > 0) && ((state & STATE_TOW_DECODED) > 0))
                    return 1;
            }
            else if (ConstellationType == CONSTELLATION_BEIDOU)
            {
                if (((state & STATE_TOW_KNOWN) > 0) || ((state & STATE_TOW_DECODED) > 0))
                    return 1;
            }
            else if (ConstellationType == CONSTELLATION_GALILEO)
            {
                if (((state & STATE_TOW_KNOWN) > 0) || ((state & STATE_TOW_DECODED) > 0))
                    return 1;
                if ((state & STATE_GAL_E1C_2ND_CODE_LOCK) > 0)
                    return 2;
            }
            else if (ConstellationType == CONSTELLATION_GLONASS)
            {
                if (((state & STATE_GLO_TOD_DECODED) > 0) || ((state & STATE_GLO_TOD_KNOWN) > 0))
                    return 1;
            }

            return 0;
        }
        /// <summary>
        /// Splits one epoch's merged per-satellite records into GPS, GLONASS, BeiDou and Galileo
        /// lists by the system code Constant.GetSatSys returns (0–3; other codes add nothing). It
        /// stamps the containers with curTime and returns null when all four lists are empty, so
        /// the caller adds nothing.
        /// </summary>
        private EpochObserv cvrt2EpochObserv(GPStime curTime, List<MGNSSObsev> listobs)
        {
            EpochObserv ob = null;
            List<GlonassObsev> listgob = new List<GlonassObsev>();
            List<CmpObsev> listcob = new List<CmpObsev>();
            List<GpsObsev> listgpsob = new List<GpsObsev>();
            List<GalileoObsev> listGalob = new List<GalileoObsev>();
            for (int i = 0; i < listobs.Count; i++)
            {
                int sys = Constant.GetSatSys(listobs[i].Prn);
                // listobs Prn holds the value Constant.Sat2No produced in LoadFile; the system and
                // per-system number come back from these two Constant calls.
                int prn = Constant.GetSatPrn_I(listobs[i].Prn);

              
                if (sys == 0)
                {
                    GpsObsev t = new GpsObsev();
                    t.Prn = (short)prn;
                    t.S1 = listobs[i].S1;
                    t.S2 = listobs[i].S2;
                    t.S5 = listobs[i].S5;
                    t.L1 = listobs[i].L1;
                    t.L2 = listobs[i].L2;
                    t.L5 = listobs[i].L5;
                    t.C1 = listobs[i].C1;
                    t.P2 = listobs[i].P2;
                    t.P5 = listobs[i].P5;
                    t.D1 = listobs[i].D1;
                    t.D2 = listobs[i].D2;
                    t.D5 = listobs[i].D5;
                    t.channelno = listobs[i].channelno;
                    listgpsob.Add(t);
                }
                if (sys == 1)
                {
                    GlonassObsev t = new GlonassObsev();
                    t.Prn = (short)prn;
                    t.S1 = listobs[i].S1;
                    t.S2 = listobs[i].S2;
                    t.S5 = listobs[i].S5;
                    t.L1 = listobs[i].L1;
                    t.L2 = listobs[i].L2;
                    t.L5 = listobs[i].L5;
                    t.C1 = listobs[i].C1;
                    t.P2 = listobs[i].P2;
                    t.P5 = listobs[i].P5;
                    t.D1 = listobs[i].D1;
                    t.D2 = listobs[i].D2;
                    t.D5 = listobs[i].D5;
                    t.channel = listobs[i].channelno;
                    listgob.Add(t);
                }
                else if (sys == 2)
                {
                    CmpObsev t = new CmpObsev();
                    t.Prn = (short)prn;
                    t.S1 = listobs[i].S1;
                    t.S2 = listobs[i].S2;
                    t.S5 = listobs[i].S5;
                    t.L1 = listobs[i].L1;
                    t.L2 = listobs[i].L2;
                    t.L5 = listobs[i].L5;
                    t.C1 = listobs[i].C1;
                    t.P2 = listobs[i].P2;
                    t.P5 = listobs[i].P5;
                    t.D1 = listobs[i].D1;
                    t.D2 = listobs[i].D2;
                    t.D5 = listobs[i].D5;
                    t.P1_B1C = listobs[i].P1_Add;
                    t.P2_B2a = listobs[i].P2_Add;
                    t.L1_B1C = listobs[i].L1_Add;
                    t.L2_B2a = listobs[i].L2_Add;
                    t.D1_B1C = listobs[i].D1_Add;
                    t.D2_B2a = listobs[i].D2_Add;
                    t.S1_B1C = listobs[i].S1_Add;
                    t.S2_B2a = listobs[i].S2_Add;
                    listcob.Add(t);
                }
                else if (sys == 3)
                {
                    // The Galileo arrays are indexed by the band index getobsf returned: 0 E1, 1
                    // E5a, 2 E5b, 3 the 1191.795 MHz signal, 4 E6, matching the 1/2/5/8/6 slots
                    // LoadFile filled.
                    GalileoObsev t = new GalileoObsev();
                    t.prn = (short)prn;
                    t.S[0] = (float)listobs[i].S1;
                    t.S[1] = (float)listobs[i].S2;
                    t.S[2] = (float)listobs[i].S5;
                    t.L[0] = listobs[i].L1;
                    t.L[1] = listobs[i].L2;
                    t.L[2] = listobs[i].L5;
                    t.P[0] = listobs[i].C1;
                    t.P[1] = listobs[i].P2;
                    t.P[2] = listobs[i].P5;
                    t.D[0] = listobs[i].D1;
                    t.D[1] = listobs[i].D2;
                    t.D[2] = listobs[i].D5;
                    t.L[3] = listobs[i].L8;
                    t.P[3] = listobs[i].P8;
                    t.S[3] = (float)listobs[i].S8;
                    t.D[3] = listobs[i].D8;
                    t.L[4] = listobs[i].L6;
                    t.P[4] = listobs[i].P6;
                    t.S[4] = (float)listobs[i].S6;
                    t.D[4] = listobs[i].D6;
                    listGalob.Add(t);
                }
               
            }
            Observ obsev1 = new Observ();
            obsev1.Gpstime = curTime.Clone();
            obsev1.GpsObsevN = listgpsob.ToArray();
            obsev1.obsnum = obsev1.GpsObsevN.Length;
            GloOneObserv oglo = new GloOneObserv();
            oglo.GlonassObsevN = listgob.ToArray();
            oglo.obsnum = listgob.Count;
            CmpOneObserv ocmp = new CmpOneObserv();
            ocmp.CmpObsevN = listcob.ToArray();
            ocmp.obsnum = listcob.Count;
            ocmp.Gpstime = curTime.Clone();
            GalileoOneObsev ogal = new GalileoOneObsev();
            ogal.GalileoObsevN = listGalob.ToArray();
            ogal.obsnum = listGalob.Count;
            ogal.Gpstime = curTime.Clone();
            // An epoch object is built only when at least one system has observations.
            if (obsev1.obsnum + oglo.obsnum + ocmp.obsnum+ogal.obsnum > 0)
            {
                ob = new EpochObserv();
                ob.EpochTime = obsev1.Gpstime.Clone();
                ob.Gps = obsev1;
                ob.Glo = oglo;
                ob.Cmp = ocmp;
                ob.Gal = ogal;
            }


            return ob;
        }
        /// <summary>
        /// Returns the band index of a carrier frequency and sets lam to its wavelength c / f; with
        /// no match within 100 Hz it returns -1 and leaves lam unchanged. For GPS, 1.57542e9 Hz
        /// gives 0 and lam ≈ 0.1903 m. For GLONASS the index is the row of Constant.GLO_FREQU_FDMA
        /// (0 or 1) whose 24 channel frequencies hold a match; an unlisted constellation returns
        /// -1.
        /// </summary>
        int getobsf(int sys, double crrHZ, ref double lam)
        {
            int ret = -1;
            if (sys == CONSTELLATION_GPS)
            {
                double[] gpsfrq = {GNSS_GPS_L1_FREQUENCY , GNSS_GPS_L2_FREQUENCY , GNSS_GPS_L5_FREQUENCY };
                
                
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(gpsfrq[i] - crrHZ) < 100)
                    {
                        ret = i;
                        lam = CLIGHT / gpsfrq[i];
                        break;
                    }
                }
            }
            else if (sys == CONSTELLATION_GLONASS)
            {
                int yes = 0;
                for (int i = 0; i < 2; i++)
                {
                    // yes ends the outer row loop once the inner loop finds a match, so the first
                    // matching row wins.
                    if (yes == 1) break;
                    for (int k = 0; k < 24; k++)
                    {
                        if (Math.Abs(Constant.GLO_FREQU_FDMA[i, k] - crrHZ) < 100)
                        {
                            ret = i;
                            lam = CLIGHT / Constant.GLO_FREQU_FDMA[i, k];
                            yes = 1;
                            break;
                        }
                    }
                }
            }
            else if (sys == CONSTELLATION_BEIDOU)
            {
                double[] gpsfrq = { GNSS_BDS_B1_FREQUENCY , GNSS_BDS_B2_FREQUENCY, GNSS_BDS_B3_FREQUENCY };
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(gpsfrq[i] - crrHZ) < 100)
                    {
                        ret = i;
                        lam = CLIGHT / gpsfrq[i];
                        break;
                    }
                }
            }
            else if (sys == CONSTELLATION_GALILEO)
            {
                // Index 3 is 1191.795 MHz and index 4 is E6; LoadFile stores these two bands only
                // for Galileo.
                double[] gpsfrq = { GNSS_GAL_E1_FREQUENCY , GNSS_GAL_E5a_FREQUENCY, GNSS_GAL_E5b_FREQUENCY,
                1191.795*1e6, GNSS_GAL_E6_FREQUENCY};
                for (int i = 0; i < 5; i++)
                {
                    if (Math.Abs(gpsfrq[i] - crrHZ) < 100)
                    {
                        ret = i;
                        lam = CLIGHT / gpsfrq[i];
                        break;
                    }
                }
            }
            return ret;
        }
        /**  极简读GNSSLogger原始数据**/
        public bool LoadFile(string FileFullPath, List<EpochObserv> listObserv)
        {
         
            // If the file cannot be opened, false is returned and listObserv is left untouched.
            StreamReader sr = null;
            try
            {
                //独占方式打开文件，另一个进程可以读
                sr = new StreamReader(FileFullPath, System.Text.Encoding.Default);
            }
            catch (Exception)
            {
                if (sr != null)
                {
                    sr.Close();
                    sr = null;
                }
                return false;
            }
            // Column names from the header line, in order; titles[i] names field i of a Raw row
            // once its leading "Raw" tag has been removed.
            List<string> titles = new List<string>();//单个文件头
            bool Isfindt = false;
            // NaN until the first accepted row; after that, the first row's full bias is used for
            // every later row in the file.
            double FullBiasNanos = double.NaN;
            // curt is the timestamp of the epoch being collected in listob; iscurt records whether
            // it has been set yet.
            GPStime curt = new GPStime();
            List<MGNSSObsev> listob = new List<MGNSSObsev>();
            bool iscurt = false;
            while (!sr.EndOfStream)
            {
                // Each line is trimmed and split on commas; empty fields stay as empty strings.
                string[] ss = Regex.Split(sr.ReadLine().Trim(), ",");
                for (int i = 0; i < ss.Length; i++)
                {
                    ss[i] = ss[i].Trim();  //去除前后多余控制字符
                }
                // Until the header is found every line is skipped; the header contributes all its
                // fields after "# Raw" as column names.
                if (!Isfindt)  //查找文件头 # Raw
                {
                    if (ss.Length == 0)
                    {
                        continue;
                    }
                    if (ss[0] != "# Raw") continue;
                    for (int j = 1; j < ss.Length; j++)
                    {
                        string ss0 = ss[j];
                        titles.Add(ss0);
                    }
                    Isfindt = true;

                    // A header with no column names stops reading; the method still returns true,
                    // with nothing added.
                    if (titles.Count > 0) continue;//找到文件头
                    else break;
                }

                // A Raw row holds the tag plus one field per title, so a row with titles.Count
                // fields or fewer is treated as incomplete and skipped.
                if (ss.Length <= titles.Count) continue;//不完整的数据

      
                // Only rows tagged Raw are parsed; other record types are ignored.
                if (ss[0] == "Raw")
                {
                    // Shifts the fields left by one to drop the tag, so ss[i] lines up with
                    // titles[i].
                    for (int kk = 0; kk < ss.Length - 1; kk++)
                    {
                        ss[kk] = ss[kk + 1];
                    }
                    ss[ss.Length - 1] = "";
                    GLogBaseData gl = new GLogBaseData();
                    // Columns are matched by name, so their order may vary; unknown columns are
                    // ignored, and a field that fails to parse is set to 0 by TryParse. Decimal
                    // fields use the invariant culture, so '.' is the decimal separator.
                    for (int i = 0; i < titles.Count; i++)
                    {
                        if (titles[i] == "State") ulong.TryParse(ss[i], out gl.State);
                        else if (titles[i] == "FullBiasNanos") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.FullBiasNanos);
                        else if (titles[i] == "TimeNanos") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.TimeNanos);
                        else if (titles[i] == "BiasNanos") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.BiasNanos);
                        else if (titles[i] == "TimeOffsetNanos") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.TimeOffsetNanos);
                        else if (titles[i] == "ReceivedSvTimeNanos") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.ReceivedSvTimeNanos);
                        else if (titles[i] == "PseudorangeRateMetersPerSecond") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.PseudorangeRateMetersPerSecond);
                        else if (titles[i] == "ConstellationType")
                        {
                            int.TryParse(ss[i], out gl.ConstellationType);
                        }
                        else if (titles[i] == "Svid") int.TryParse(ss[i], out gl.Svid);
                        else if (titles[i] == "AccumulatedDeltaRangeMeters") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.AccumulatedDeltaRangeMeters);
                        else if (titles[i] == "CarrierFrequencyHz") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.CarrierFrequencyHz);
                        else if (titles[i] == "Cn0DbHz") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.Cn0DbHz);
                        else if (titles[i] == "LeapSecond") double.TryParse(ss[i], NumberStyles.Float, CultureInfo.InvariantCulture, out gl.LeapSecond);
                    }

                  // Maps the constellation to the system index 0–3 used by Constant.Sat2No and
                  // cvrt2EpochObserv; any other constellation leaves -1 and the row is skipped.
                  int sys = -1;
                    if (gl.ConstellationType == CONSTELLATION_GPS)
                        sys = 0;
                    else if (gl.ConstellationType == CONSTELLATION_GLONASS)
                        sys = 1;
                    else if (gl.ConstellationType == CONSTELLATION_BEIDOU)
                        sys = 2;
                    else if (gl.ConstellationType == CONSTELLATION_GALILEO)
                        sys = 3;

                    if (sys != -1)
                    {
                        int state = check_state(gl.ConstellationType, gl.State);
                        if (state != 0)
                        {
                            if (double.IsNaN(FullBiasNanos))
                            {
                                FullBiasNanos = gl.FullBiasNanos;
                            }
                            // GPS week from the full bias, where -FullBiasNanos is nanoseconds
                            // since the GPS epoch: 1.3e18 ns is 1.3e9 s, and 1.3e9 / 604800 ≈
                            // 2149.5 gives week 2149.
                            double week = Math.Floor(-FullBiasNanos * NS_TO_S / GPS_WEEKSECS);
                            // tref is the receiver time in GPS nanoseconds since the GPS epoch,
                            // corrected by both bias columns.
                            double tref = gl.TimeNanos - (FullBiasNanos + gl.BiasNanos);
                            double week_sec = tref * NS_TO_S - week * GPS_WEEKSECS;
                            // pr_sec is the measurement time of week after TimeOffsetNanos. ep_sec
                            // keeps this GPS value as the epoch timestamp even when pr_sec is
                            // moved below onto another system's time scale.
                            double pr_sec = week_sec - gl.TimeOffsetNanos * NS_TO_S;
                            double ep_sec = pr_sec;
                            if (gl.ConstellationType == CONSTELLATION_BEIDOU)
                            {
                                // BeiDou time runs 14 s behind GPS time, so the receive time is
                                // moved onto the BeiDou scale to match ReceivedSvTimeNanos.
                                pr_sec -= 14;
                            }
                            else if (gl.ConstellationType == CONSTELLATION_GLONASS)
                            {
                                // GLONASS satellite time is a time of day in UTC+3 h, so the
                                // receive time is counted from the start of the GPS day, shifted
                                // by 3 h and reduced by LeapSecond.
                                double day = DAY_SECS * Math.Floor(-FullBiasNanos * NS_TO_S / DAY_SECS);
                                pr_sec = tref * NS_TO_S - day + 3*3600 - gl.LeapSecond;
                            }
                            double tow = gl.ReceivedSvTimeNanos * NS_TO_S;
                            // Signal travel time in seconds: receive time minus satellite transmit
                            // time.
                            double tau = pr_sec - tow;
                            // With only E1C secondary-code lock the transmit time is known only
                            // within 100 ms, so the time difference is taken modulo 100 ms in
                            // nanoseconds. A difference of 1,274,567,890 ns leaves 74,567,890 ns,
                            // about 0.0746 s or 22.35e6 m.
                            if (gl.ConstellationType == CONSTELLATION_GALILEO && state == 2)
                            {
                                tau = (tref -gl.TimeOffsetNanos- gl.ReceivedSvTimeNanos)% NumberNanoSeconds100Milli;
                                tau *= NS_TO_S;
                            }
                            // Handles a week rollover between receive and transmit time: pr_sec
                            // 0.05 s against tow 604799.98 s gives -604799.93, plus 604800 = 0.07
                            // s.
                            if (tau < 0)
                                tau += GPS_WEEKSECS;

                            double PR = tau * CLIGHT / 1.0;
                            // Travel times outside 15,000–55,000 km are rejected before the row
                            // can affect epoch grouping.
                            if (PR < 15E6 || PR > 55E6 ) continue;
                            double L = gl.AccumulatedDeltaRangeMeters ;
                            double D = gl.PseudorangeRateMetersPerSecond ;
                            double snr = gl.Cn0DbHz;
                            double lam = 0;
                            int freindex = getobsf(gl.ConstellationType, gl.CarrierFrequencyHz, ref lam);
                            // lam stays 0 when the carrier matches no known band, and such rows
                            // are skipped.
                            if (lam == 0) continue;
                            // Phase and range-rate go from meters to cycles and Hz: 1000 m at L1,
                            // with lam ≈ 0.1903 m, is about 5255 cycles.
                            L = L / lam;
                            D = D / lam;

                          
                            // GLONASS rows with Svid 93 or higher are skipped.
                            if ( gl.ConstellationType == CONSTELLATION_GLONASS && gl.Svid >= 93)
                                continue;


                            // A negative time of week borrows from the week; week is recomputed
                            // for each row, so this only affects the current row.
                            if (ep_sec < 0)
                            {
                                week--;
                                ep_sec += GPS_WEEKSECS;
                            }

                           
                            GPStime t1 = new GPStime((int)week, ep_sec);

                            // The first accepted row opens the first epoch.
                            if (!iscurt)
                            {
                                curt = t1.Clone();
                                iscurt = true;
                            }
                            // Rows are grouped only while consecutive rows share a timestamp. When
                            // it changes, the collected records are emitted as one epoch for the
                            // old time and a new epoch begins, so the rows of one epoch must be
                            // contiguous in the file.
                            if (Math.Abs(t1 - curt) > 1e-12)
                            {
                                //处理下listob
                                if (listob.Count > 0)
                                {
                                    EpochObserv te = cvrt2EpochObserv(curt, listob);
                                    if (te != null) listObserv.Add(te);
                                    listob.Clear();
                                }
                                curt = t1.Clone();
                            }
                            // Rows whose satellite number Constant.Sat2No returns as 0 or less are
                            // dropped after the epoch check, so they can still close the previous
                            // epoch.
                            int No = Constant.Sat2No(sys, gl.Svid);
                            if (No <= 0) continue;
                            // Looks up this satellite's record in the current epoch so its bands
                            // merge into one record; a later row for the same band overwrites the
                            // earlier values.
                            int findk = -1;
                            for (int k = 0; k < listob.Count; k++)
                            {
                                if (listob[k].Prn == No)
                                {
                                    findk = k;
                                    break;
                                }

                            }
                            if (findk == -1)
                            {
                                MGNSSObsev oo1 = new MGNSSObsev();
                                listob.Add(oo1);
                                findk = listob.Count - 1;
                            }
                            listob[findk].Prn = (short)No;
                            // Band index picks the slot: 0 fills C1/L1/S1/D1, 1 the P2 set and 2
                            // the P5 set; GLONASS can only yield 0 or 1, its frequency-table row.
                            if (freindex == 0)
                            {
                                listob[findk].C1 = PR;
                                listob[findk].L1 = L;
                                listob[findk].S1 = snr;
                                listob[findk].D1 = D;
                            }
                            else if(freindex == 1)
                            {
                                listob[findk].P2 = PR;
                                listob[findk].L2 = L;
                                listob[findk].S2 = snr;
                                listob[findk].D2 = D;
                            }
                            else if(freindex == 2)
                            {
                                listob[findk].P5= PR;
                                listob[findk].L5 = L;
                                listob[findk].S5 = snr;
                                listob[findk].D5 = D;
                            }
                            else if(freindex == 3)
                            {
                                // Bands 3 and 4 exist only in the Galileo table and are stored in
                                // the 8 and 6 slots.
                                if (sys == 3)
                                {
                                    listob[findk].P8 = PR;
                                    listob[findk].L8 = L;
                                    listob[findk].S8 = snr;
                                    listob[findk].D8 = D;
                                }
                            }
                            else if(freindex == 4)
                            {
                                if (sys == 3)
                                {
                                    listob[findk].P6 = PR;
                                    listob[findk].L6 = L;
                                    listob[findk].S6 = snr;
                                    listob[findk].D6 = D;
                                }
                           
                            }
                         

                         

                        }
                    }
                }
            }

            // The last epoch has no later timestamp change, so it is emitted here.
            if (listob.Count > 0)
            {
                EpochObserv te = cvrt2EpochObserv(curt, listob);
                if (te != null)
                    listObserv.Add(te);
                listob.Clear();
            }

            // Closes the reader once the whole file has been read.
            if (sr != null)
            {
                sr.Close();
                sr = null;
            }
            return true;
        }
    }
}
