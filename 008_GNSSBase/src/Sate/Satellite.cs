/*
 * Holds process-wide broadcast ephemerides in a main list and a QZS list, and computes satellite
 * clock offsets and Earth-fixed positions from them. The Putin methods add or replace records,
 * while DeleteInvalidEphdata and ClearEphData prune them. The Get methods pick one record for a
 * PRN near the requested epoch, evaluate its clock polynomial and, for positions, solve the
 * Keplerian orbit with harmonic corrections. Every access to the lists and to satDic happens under
 * one lock, which is released before the orbit arithmetic on the chosen record. Records must be
 * stored before any lookup can succeed.
 */
using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;
using GNSSBase.Position;

namespace GNSSBase.Sate
{
    public class Satellite
    {
        /// <summary>
        /// 偏近点角转换次数
        /// </summary>
        private const int ITR_MAX = 20;
        /// <summary>
        /// Lock shared by every member that reads or changes the two lists or satDic.
        /// </summary>
        private static object sategpsroot = new Object();
        /// <summary>
        /// Main ephemeris list in insertion order; it can hold several records for the same PRN.
        /// </summary>
        private static List<NavData> broadcastEphemeris = new List<NavData>();
        private static List<NavData> QZSEphemeris = new List<NavData>();
        /// <summary>
        /// Used only by PutinBroadcastEphemeris_clk: maps a PRN to the UTC time at which an
        /// unmatched record for it was first refused.
        /// </summary>
        private static Dictionary<UInt64, DateTime> satDic = new Dictionary<UInt64, DateTime>();
        /// <summary>
        /// 星历时间容限(秒)
        /// </summary>
        private static double navTorrence = 10800;

        /// <summary>
        /// Constructing any instance replaces both static lists with empty ones, so stored records
        /// are dropped for every caller. satDic is kept.
        /// </summary>
        public Satellite() 
        {
            lock (sategpsroot)
            {
                broadcastEphemeris = new List<NavData>();
                QZSEphemeris = new List<NavData>();
            }
        }

       
        /// <summary>
        /// 放入广播星历
        /// </summary>
        public static void PutinBroadcastEphemeris(NavData bd)
        {
            lock (sategpsroot)
            {
                bool valid = false;

                // A record with the same reference time, PRN, af0 and af1 replaces the stored one.
                // Any difference in these appends a new record, so two records with equal times
                // but different clock terms can coexist.
                for (int i = 0; i < broadcastEphemeris.Count; i++)
                {
                    if (broadcastEphemeris[i].referenceTime.Equals(bd.referenceTime) && broadcastEphemeris[i].ulPRN==bd.ulPRN&&broadcastEphemeris[i].dAf0==bd.dAf0&&broadcastEphemeris[i].dAf1==bd.dAf1)
                    {
                        broadcastEphemeris[i] = bd;
                        valid = true;
                        break;
                    }
                }
                if (!valid)
                {
                    broadcastEphemeris.Add(bd);
                }
            }
        }
        /// <summary>
        /// Same replace-or-append rule as PutinBroadcastEphemeris, applied to the QZS list.
        /// </summary>
        public static void PutinQzsEphemeris(NavData bd)
        {
            lock (sategpsroot)
            {
                bool valid = false;

                for (int i = 0; i < QZSEphemeris.Count; i++)
                {
                    if (QZSEphemeris[i].referenceTime.Equals(bd.referenceTime) && QZSEphemeris[i].ulPRN == bd.ulPRN && QZSEphemeris[i].dAf0 == bd.dAf0 && QZSEphemeris[i].dAf1 == bd.dAf1)
                    {
                        QZSEphemeris[i] = bd;
                        valid = true;
                        break;
                    }
                }
                if (!valid)
                {
                    QZSEphemeris.Add(bd);
                }
            }
        }

        //仅用于流动站电文更新
        public static void PutinBroadcastEphemeris_clk(NavData bd)
        {
            lock (sategpsroot)
            {
                bool valid = false;

                // Matches on reference time and PRN only, so an incoming copy replaces the stored
                // one whatever its clock terms.
                for (int i = 0; i < broadcastEphemeris.Count; i++)
                {
                    if (broadcastEphemeris[i].referenceTime.Equals(bd.referenceTime) && broadcastEphemeris[i].ulPRN == bd.ulPRN)
                    {
                        broadcastEphemeris[i] = bd;
                        valid = true;
                        break;
                    }
                }
                // An unmatched record is accepted only after a wait of more than 60 s per PRN. The
                // first one is refused and its time recorded; later ones are refused until the
                // wait is over, then one is added and the entry cleared. For example: refused at
                // t0, refused again at t0+30 s, added at t0+61 s. The recorded time is not
                // refreshed while waiting.
                if (!valid)
                {
                    if (satDic.ContainsKey(bd.ulPRN))
                    {
                        if (satDic[bd.ulPRN].AddSeconds(60) < DateTime.UtcNow)
                        {
                            broadcastEphemeris.Add(bd);
                            satDic.Remove(bd.ulPRN);
                        }
                    }
                    else
                    {
                        satDic.Add(bd.ulPRN, DateTime.UtcNow);
                    }
                }
            }
        }
        /// <summary>
        /// 删除无效星历
        /// </summary>
        public static void DeleteInvalidEphdata(int mode)
        {
            lock (sategpsroot)
            {
                // Mode 0 removes main-list records whose reference time is more than 14400 s (4 h)
                // before the current UTC clock. Scanning from the end keeps RemoveAt from skipping
                // elements. The QZS list is never touched here.
                if (mode == 0)
                {
                    GPStime gt = new GPStime(DateTime.UtcNow);
                    for (int i = broadcastEphemeris.Count - 1; i >= 0; i--)
                    {
                        if ((gt - broadcastEphemeris[i].referenceTime) > 14400)
                        {
                            broadcastEphemeris.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    // Other modes drop the 250 earliest-inserted records once the list holds more
                    // than 750.
                    if (broadcastEphemeris.Count>750)
                    {
                        broadcastEphemeris.RemoveRange(0,250);
                    }
                }
            }
        }

        /// <summary>
        /// Same as GetPositionBRDCEx, with the clock drift output discarded.
        /// </summary>
        public static bool GetPositionBRDC(int runmode, GPStime epochTime, int prn, out SpatialPosition SatePos, out double SateClk, out int iode, out double tgd)
        {
            double satClkVel=0;
            return GetPositionBRDCEx(runmode,epochTime, prn, out SatePos, out SateClk, out iode, out tgd,out satClkVel);
        }

        /// <summary>
        /// Same as GetPositionBRDCExqzs, with the clock drift output discarded.
        /// </summary>
        public static bool GetPositionBRDCqzs(int runmode, GPStime epochTime, int prn, out SpatialPosition SatePos, out double SateClk, out int iode, out double tgd)
        {
            double satClkVel = 0;
            return GetPositionBRDCExqzs(runmode, epochTime, prn, out SatePos, out SateClk, out iode, out tgd, out satClkVel);
        }

        /// <summary>
        /// runmode 0对于观测时刻的数据,1最佳时刻的数据
        /// </summary>
        public static bool GetPositionBRDCEx(int runmode, GPStime epochTime, int prn, out SpatialPosition SatePos, out double SateClk, out int iode, out double tgd,out double satClkVel)
        {
            // Outputs are zeroed first so callers see defaults on failure. The exception is iode,
            // which keeps the chosen record's value when the health or distance checks reject it.
            SatePos = new SpatialPosition();
            SateClk = 0;
            iode = 0;
            tgd = 0;
            satClkVel = 0;
            int i;
            double tsv, n0, n, ek1, ek, v, pv, uk, rk, ik, vk, xp, yp, omegak, x, y, z;
            // Holds |reference time − epoch| of the chosen record. In runmode 1 it drives the
            // choice; in both modes it is checked against navTorrence afterwards.
            double torrence = Double.MaxValue;
            bool valid = false;
            NavData eph = null;
            double ECCENTRIC_ANOMALY_ACCURACY = 1e-13;  //偏近点角转换偏差值  // 近点角精度
            lock (sategpsroot)
            {
                for (i = 0; i < broadcastEphemeris.Count; i++)
                {
                    if ((long)broadcastEphemeris[i].ulPRN == prn)
                    {
                        GPStime navTime = broadcastEphemeris[i].referenceTime.Clone();
                        double diff = navTime - epochTime;
                        // Runmode 0 accepts every record of the PRN within navTorrence (10800 s)
                        // and keeps the last one in list order, which is not necessarily the
                        // nearest. Any other runmode keeps the nearest record.
                        if (runmode == 0)
                        {
                            if (Math.Abs(diff) < navTorrence)
                            {
                                torrence = Math.Abs(diff);
                                valid = true;
                                eph = broadcastEphemeris[i];
                            }
                        }
                        else
                        {
                            if (Math.Abs(diff) < torrence)
                            {
                                torrence = Math.Abs(diff);
                                valid = true;
                                eph = broadcastEphemeris[i];
                            }
                        }
                        // Ends holding the chosen record's IODE, or 0 if no record was chosen.
                        iode = eph != null ? eph.iIODE : 0;
                    }
                }
            }
            // Fails when no record was picked, when the nearest one in runmode 1 is 10800 s or
            // more away, or when its health flag is nonzero. eph is dereferenced only after valid
            // is true, which implies it was set.
            if ((!valid) || torrence > navTorrence||eph.iSatHealth!=0)
            {
                return false;
            }
            // Clock time since lToc, folded into ±302400 s so a week rollover does not give a huge
            // offset. For example, epoch second 1000 with lToc 604000 gives −603000, corrected to
            // 1800.
            tsv = (epochTime.Second - eph.lToc);
            if (tsv > 604800 / 2.0)   //302400
            {
                tsv -= 604800.0;
            }
            else if (tsv < -604800 / 2.0)
            {
                tsv += 604800.0;
            }
            // Second-order clock polynomial in tsv. The drift output is the linear term af1 alone,
            // and the group delay is passed through unchanged.
            SateClk = eph.dAf0 + eph.dAf1 * tsv + eph.dAf2 * tsv * tsv;
            satClkVel = eph.dAf1;
            tgd = eph.dTGD;
            // Orbit time is measured from the record's reference time rather than from lToc, and
            // is folded the same way.
            tsv = epochTime.Second - eph.referenceTime.Second;
            if (tsv > 604800 / 2.0)   //302400
            {
                tsv -= 604800.0;
            }
            else if (tsv < -604800 / 2.0)
            {
                tsv += 604800.0;
            }
            // The code treats dSqr_A as the square root of the semi-major axis: cubed here, it
            // gives A^1.5, so sqrt(GM)/A^1.5 is the mean motion, corrected by dDlta_N. The
            // variable n then holds the mean anomaly at the epoch.
            n0 = Math.Sqrt(Constant.GM) / Math.Pow(eph.dSqr_A, 3) + eph.dDlta_N;
            n = eph.dM0 + n0 * tsv;
            ek = n;
            i = 0;
            ek1 = 0.0;
            // Fixed-point iteration of Kepler's equation E = M + e·sin E, starting from E = M,
            // until successive values differ by at most 1e-13 or ITR_MAX (20) steps are taken.
            // Reaching the step limit counts as non-convergence and returns false.
            while (Math.Abs(ek - ek1) > ECCENTRIC_ANOMALY_ACCURACY && i < ITR_MAX)
            {
                ek1 = ek;
                ek = n + eph.dE * Math.Sin(ek1);
                i++;
            }
            if (i >= ITR_MAX)
            {
                return false;
            }
            // True anomaly from the eccentric anomaly via atan2, which keeps the correct quadrant.
            // Adding dW gives the uncorrected argument of latitude.
            double denominator = 1 - eph.dE * Math.Cos(ek);
            double sinV = Math.Sqrt(1 - Math.Pow(eph.dE, 2)) * Math.Sin(ek) / denominator;
            double cosV = (Math.Cos(ek) - eph.dE) / denominator;
            v = Math.Atan2(sinV, cosV) + eph.dW;
            pv = v;
            // Second-harmonic corrections to argument of latitude, radius and inclination, all
            // evaluated at twice the uncorrected argument of latitude.
            uk = eph.dCuc * Math.Cos(2 * pv) + eph.dCus * Math.Sin(2 * pv);
            rk = eph.dCrc * Math.Cos(2 * pv) + eph.dCrs * Math.Sin(2 * pv);
            ik = eph.dCic * Math.Cos(2 * pv) + eph.dCis * Math.Sin(2 * pv);
            vk = pv + uk;
            // Radius is A (dSqr_A squared) times (1 − e·cos E), plus the correction rk.
            // Inclination adds its correction and the rate dIdot over tsv.
            double radius = Math.Pow(eph.dSqr_A, 2) * (1 - eph.dE * Math.Cos(ek)) + rk;
            double inclination = eph.dI + ik + eph.dIdot * tsv;
            xp = radius * Math.Cos(vk);
            yp = radius * Math.Sin(vk);
            // Longitude of the node in the Earth-fixed frame: the node's drift over tsv, minus
            // Earth rotation over tsv and over lToe.
            omegak = eph.dOmega + (eph.dOmegaDot - Constant.we) * tsv - Constant.we * eph.lToe;
            // Rotates the in-plane position through inclination and node longitude into
            // Earth-fixed x, y, z, in the length unit of GM and dSqr_A.
            x = xp * Math.Cos(omegak) - yp * Math.Cos(inclination) * Math.Sin(omegak);
            y = xp * Math.Sin(omegak) + yp * Math.Cos(inclination) * Math.Cos(omegak);
            z = yp * Math.Sin(inclination);
            SatePos.x = x;
            SatePos.y = y;
            SatePos.z = z;
            // Accepts the result only when its distance from the origin lies strictly between
            // 1.5e7 and 4e7. Otherwise false is returned with SatePos still filled in.
            double norm = Math.Sqrt(SatePos.x * SatePos.x + SatePos.y * SatePos.y + SatePos.z * SatePos.z);
            if (norm > 15000000 && norm < 40000000)    
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same selection and orbit computation as GetPositionBRDCEx, but over the QZS list and
        /// without the final distance check, so any converged result returns true.
        /// </summary>
        public static bool GetPositionBRDCExqzs(int runmode, GPStime epochTime, int prn, out SpatialPosition SatePos, out double SateClk, out int iode, out double tgd, out double satClkVel)
        {
            SatePos = new SpatialPosition();
            SateClk = 0;
            iode = 0;
            tgd = 0;
            satClkVel = 0;
            int i;
            double tsv, n0, n, ek1, ek, v, pv, uk, rk, ik, vk, xp, yp, omegak, x, y, z;
            double torrence = Double.MaxValue;
            bool valid = false;
            NavData eph = null;
            double ECCENTRIC_ANOMALY_ACCURACY = 1e-13;  //偏近点角转换偏差值  // 近点角精度
            lock (sategpsroot)
            {
                for (i = 0; i < QZSEphemeris.Count; i++)
                {
                    if ((long)QZSEphemeris[i].ulPRN == prn)
                    {
                        GPStime navTime = QZSEphemeris[i].referenceTime.Clone();
                        double diff = navTime - epochTime;
                        if (runmode == 0)
                        {
                            if (Math.Abs(diff) < navTorrence)
                            {
                                torrence = Math.Abs(diff);
                                valid = true;
                                eph = QZSEphemeris[i];
                            }
                        }
                        else
                        {
                            if (Math.Abs(diff) < torrence)
                            {
                                torrence = Math.Abs(diff);
                                valid = true;
                                eph = QZSEphemeris[i];
                            }
                        }
                        iode = eph != null ? eph.iIODE : 0;
                    }
                }
            }
            if ((!valid) || torrence > navTorrence || eph.iSatHealth != 0)
            {
                return false;
            }
            tsv = (epochTime.Second - eph.lToc);
            if (tsv > 604800 / 2.0)   //302400
            {
                tsv -= 604800.0;
            }
            else if (tsv < -604800 / 2.0)
            {
                tsv += 604800.0;
            }
            SateClk = eph.dAf0 + eph.dAf1 * tsv + eph.dAf2 * tsv * tsv;
            satClkVel = eph.dAf1;
            tgd = eph.dTGD;
            tsv = epochTime.Second - eph.referenceTime.Second;
            if (tsv > 604800 / 2.0)   //302400
            {
                tsv -= 604800.0;
            }
            else if (tsv < -604800 / 2.0)
            {
                tsv += 604800.0;
            }
            n0 = Math.Sqrt(Constant.GM) / Math.Pow(eph.dSqr_A, 3) + eph.dDlta_N;
            n = eph.dM0 + n0 * tsv;
            ek = n;
            i = 0;
            ek1 = 0.0;
            while (Math.Abs(ek - ek1) > ECCENTRIC_ANOMALY_ACCURACY && i < ITR_MAX)
            {
                ek1 = ek;
                ek = n + eph.dE * Math.Sin(ek1);
                i++;
            }
            if (i >= ITR_MAX)
            {
                return false;
            }
            double denominator = 1 - eph.dE * Math.Cos(ek);
            double sinV = Math.Sqrt(1 - Math.Pow(eph.dE, 2)) * Math.Sin(ek) / denominator;
            double cosV = (Math.Cos(ek) - eph.dE) / denominator;
            v = Math.Atan2(sinV, cosV) + eph.dW;
            pv = v;
            uk = eph.dCuc * Math.Cos(2 * pv) + eph.dCus * Math.Sin(2 * pv);
            rk = eph.dCrc * Math.Cos(2 * pv) + eph.dCrs * Math.Sin(2 * pv);
            ik = eph.dCic * Math.Cos(2 * pv) + eph.dCis * Math.Sin(2 * pv);
            vk = pv + uk;
            double radius = Math.Pow(eph.dSqr_A, 2) * (1 - eph.dE * Math.Cos(ek)) + rk;
            double inclination = eph.dI + ik + eph.dIdot * tsv;
            xp = radius * Math.Cos(vk);
            yp = radius * Math.Sin(vk);
            omegak = eph.dOmega + (eph.dOmegaDot - Constant.we) * tsv - Constant.we * eph.lToe;
            x = xp * Math.Cos(omegak) - yp * Math.Cos(inclination) * Math.Sin(omegak);
            y = xp * Math.Sin(omegak) + yp * Math.Cos(inclination) * Math.Cos(omegak);
            z = yp * Math.Sin(inclination);
            SatePos.x = x;
            SatePos.y = y;
            SatePos.z = z;
            return true;
        }

        /// <summary>
        /// Clock-only counterpart of GetPositionBRDCEx on the main list: same record selection,
        /// health check and week-folded clock polynomial, without drift, TGD or IODE outputs.
        /// </summary>
        public static bool GetClockBRDC(int runmode, GPStime epochTime, int prn, out double SateClk)
        {
            SateClk = 0;
            int i;
            double tsv;
            double torrence = Double.MaxValue;
            bool valid = false;
            NavData eph = null;
            lock (sategpsroot)
            {
                for (i = 0; i < broadcastEphemeris.Count; i++)
                {
                    if ((long)broadcastEphemeris[i].ulPRN == prn)
                    {
                        GPStime navTime = broadcastEphemeris[i].referenceTime.Clone();
                        // The difference is taken in the opposite order here, which has no effect
                        // because only its absolute value is used.
                        double diff = epochTime - navTime;
                        if (runmode == 0)
                        {
                            if (Math.Abs(diff) < navTorrence)
                            {
                                torrence = Math.Abs(diff);
                                valid = true;
                                eph = broadcastEphemeris[i];
                            }
                        }
                        else
                        {
                            if (Math.Abs(diff) < torrence)
                            {
                                torrence = Math.Abs(diff);
                                valid = true;
                                eph = broadcastEphemeris[i];
                            }
                        }
                    }
                }
            }
            if ((!valid) || torrence > navTorrence||eph.iSatHealth!=0)
            {
                return false;
            }
            tsv = (epochTime.Second - eph.lToc);
            if (tsv > 604800 / 2.0)   //302400
            {
                tsv -= 604800.0;
            }
            else if (tsv < -604800 / 2.0)
            {
                tsv += 604800.0;
            }
            SateClk = eph.dAf0 + eph.dAf1 * tsv + eph.dAf2 * tsv * tsv;
            return true;
        }

        /// <summary>
        /// 提取qzs卫星钟
        /// </summary>
        public static bool GetQzsSatClock(int runmode, GPStime epochTime, int prn, out double SateClk)
        {
            // Same as GetClockBRDC, but over the QZS list.
            SateClk = 0;
            int i;
            double tsv;
            double torrence = Double.MaxValue;
            bool valid = false;
            NavData eph = null;
            lock (sategpsroot)
            {
                for (i = 0; i < QZSEphemeris.Count; i++)
                {
                    if ((long)QZSEphemeris[i].ulPRN == prn)
                    {
                        GPStime navTime = QZSEphemeris[i].referenceTime.Clone();
                        double diff = epochTime - navTime;
                        if (runmode == 0)
                        {
                            if (Math.Abs(diff) < navTorrence)
                            {
                                torrence = Math.Abs(diff);
                                valid = true;
                                eph = QZSEphemeris[i];
                            }
                        }
                        else
                        {
                            if (Math.Abs(diff) < torrence)
                            {
                                torrence = Math.Abs(diff);
                                valid = true;
                                eph = QZSEphemeris[i];
                            }
                        }
                    }
                }
            }
            if ((!valid) || torrence > navTorrence || eph.iSatHealth != 0)
            {
                return false;
            }
            tsv = (epochTime.Second - eph.lToc);
            if (tsv > 604800 / 2.0)   //302400
            {
                tsv -= 604800.0;
            }
            else if (tsv < -604800 / 2.0)
            {
                tsv += 604800.0;
            }
            SateClk = eph.dAf0 + eph.dAf1 * tsv + eph.dAf2 * tsv * tsv;
            return true;
        }

        /// <summary>
        /// Builds a label-to-status map over the main list: system 0 gives 'G' and system 5 gives
        /// 'J', followed by the two-digit PRN. Later records in list order overwrite earlier ones
        /// with the same label, so the last-inserted record of each PRN wins.
        /// </summary>
        public static Dictionary<string, SateEphStatus> GetSateEphStatus()
        {
            Dictionary<string, SateEphStatus> re = new Dictionary<string, SateEphStatus>();
            lock (sategpsroot)
            {
                for (int i = 0; i < broadcastEphemeris.Count; i++)
                {
                    SateEphStatus ss = new SateEphStatus();
                    int type = Constant.GetSatSys((int)broadcastEphemeris[i].ulPRN);
                    if (type == 0)
                    {
                        ss.prn = "G" + broadcastEphemeris[i].ulPRN.ToString("00");
                    }
                    else if (type == 5)
                    {
                        ss.prn = "J" + broadcastEphemeris[i].ulPRN.ToString("00");
                    }
                    ss.status = broadcastEphemeris[i].iSatHealth;
                    ss.time = broadcastEphemeris[i].referenceTime.Clone();
                    if (re.ContainsKey(ss.prn))
                    {
                        re[ss.prn] = ss;
                    }
                    else
                    {
                        re.Add(ss.prn, ss);
                    }
                }
            }
            return re;
        }

        /// <summary>
        /// Returns a new list holding the same NavData references, taken under the lock. The caller
        /// can iterate it without the lock, but changes to the records themselves are shared with
        /// the store.
        /// </summary>
        public static List<NavData> GetEphData()
        {
            List<NavData> re = null;
            lock (sategpsroot)
            {
                re = new List<NavData>(broadcastEphemeris);
            }
            return re;
        }
        /// <summary>
        /// QZS counterpart of GetEphData.
        /// </summary>
        public static List<NavData> GetqzsEphData()
        {
            List<NavData> re = null;
            lock (sategpsroot)
            {
                re = new List<NavData>(QZSEphemeris);
            }
            return re;
        }

        /// <summary>
        /// 清除调整的星历,0gps,1qzs
        /// </summary>
        public static void ClearEphData(int type = 0)
        {
            // Type 0 empties the main list and type 1 the QZS list; any other value does nothing.
            // satDic is left as it is.
            lock (sategpsroot)
            {
                if (type == 0)
                {
                    broadcastEphemeris.Clear();
                }
                else if (type == 1)
                {
                    QZSEphemeris.Clear();
                }
            }
        }
    }
}
