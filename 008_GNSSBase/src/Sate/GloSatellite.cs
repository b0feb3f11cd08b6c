/*
 * Keeps one process-wide list of GLONASS broadcast ephemerides and answers position, clock and
 * frequency-channel queries from it. Records enter through AppendEphemeris, which replaces a
 * record with the same satellite number and epoch. AppendEphemeris_clk replaces the same way but
 * also holds back a new record until its satellite has waited over a minute. DeleteInvalidEphdata
 * prunes the list by age or by size. Queries pick, for a satellite number, the status-0 record
 * whose epoch is nearest the requested time. They derive the clock offset linearly and the
 * position by fourth-order Runge-Kutta integration of the f1, f2 and f3 accelerations from that
 * epoch; list access is guarded by the sategloroot object.
 */
using System;
using System.Collections.Generic;

using GNSSBase.BaseCls;
using GNSSBase.Position;

namespace GNSSBase.Sate
{
    public class GloSatellite
    {
        // 徨星(相対論分)
        private static double leapseconds = 0.0;
        // 初期動く
        private static double leapsecondsDefault = 0.0;
        // 最大
        private static double leapsecondsMaximum = 30.0;
        /// <summary>
        /// 徨星
        /// </summary>
        public static double LeapSeconds
        {
            get { return GloSatellite.leapseconds; }
            // Values outside the half-open range from LeapSecondsDefault up to LeapSecondsMaximum
            // are ignored and the old value stays; with the initial bounds 0 and 30, setting 18 is
            // kept while 30 or -1 change nothing. The bounds have their own setters, so changing
            // them first widens or narrows what this setter accepts.
            set
            {
                if ((value >= GloSatellite.leapsecondsDefault) &&
                    (value < GloSatellite.leapsecondsMaximum))
                    GloSatellite.leapseconds = value;
            }
        }
        /// <summary>
        /// 初期動く
        /// </summary>
        public static double LeapSecondsDefault
        {
            get { return GloSatellite.leapsecondsDefault; }
            set { GloSatellite.leapsecondsDefault = value; }
        }
        /// <summary>
        /// 最大
        /// </summary>
        public static double LeapSecondsMaximum
        {
            get { return GloSatellite.leapsecondsMaximum; }
            set { GloSatellite.leapsecondsMaximum = value; }
        }

        //ｴﾌｪﾒﾘｽﾒ-ﾀﾍﾟｰｼﾞ
        private static List<GLONav> EphemerisLists = new List<GLONav>();
        //衛星ｴﾌｪﾒﾘｽｺ -ｳd 
        private static object sategloroot = new object();
        /// <summary>
        /// Maps a satellite number to the UTC moment its first unmatched record reached
        /// AppendEphemeris_clk; the entry lives until a record for that satellite is finally
        /// appended, and is only touched under sategloroot.
        /// </summary>
        private static Dictionary<int, DateTime> satDic = new Dictionary<int, DateTime>();
        //chanel type
        private static int gloChannelType = 0;
        //map
        private static int[] gloFreqChannelMap = new int[]
        {   -7, 1,-4, 5, 6, 1,-4, 5,6,-2,
            -7, 0,-1,-2,-7, 0,-1, 4,-3, 3,
             2, 4,-3, 3,2,-7,-7,-7,-7,-7,
            -7};
		
        /// <summary>
        /// 10進数ﾎﾝﾄﾞｩGLOｴﾌｪﾒﾘｽをｼ
        /// </summary>
        /// <param name="g"></param>
        public static void AppendEphemeris(GLONav g)
        {
            bool bfind = false;
            lock (sategloroot)
            {
                for (int i = 0; i < EphemerisLists.Count; i++)
                {
                    // The key depends on the stored entry, not on g. An entry with a non-zero
                    // referenceTime matches on satellite number plus referenceTime, while one
                    // equal to GPStime(0,0.0) matches on satellite number plus Tb. A match is
                    // replaced in place and keeps its list position.
                    if( !EphemerisLists[i].referenceTime.Equals( new GPStime(0,0.0) ))
                    {
                        if (EphemerisLists[i].prn == g.prn && EphemerisLists[i].referenceTime.Equals(g.referenceTime))
                        {
                            bfind = true;
                            EphemerisLists[i] = g;
                            break;
                        }
                    }
                    else
                    {
                        if( EphemerisLists[i].prn == g.prn && EphemerisLists[i].Tb == g.Tb )
                        {
                            bfind = true;
                            EphemerisLists[i] = g;
                            break;
                        }
                    }
                }

                // Unmatched records go to the end, so list order is arrival order of distinct
                // records, which the size-based pruning in DeleteInvalidEphdata relies on.
                if (!bfind)
                {
                    EphemerisLists.Add(g);
                }
            }
        }

        /// <summary>
        /// 10進数ﾎﾝﾄﾞｩGLOｴﾌｪﾒﾘｽをｼ
        /// </summary>
        /// <param name="g"></param>
        public static void AppendEphemeris_clk(GLONav g)
        {
            bool bfind = false;
            lock (sategloroot)
            {
                // Matching and in-place replacement work exactly as in AppendEphemeris; only the
                // handling of an unmatched record differs.
                for (int i = 0; i < EphemerisLists.Count; i++)
                {
                    if (!EphemerisLists[i].referenceTime.Equals(new GPStime(0, 0.0)))
                    {
                        if (EphemerisLists[i].prn == g.prn && EphemerisLists[i].referenceTime.Equals(g.referenceTime))
                        {
                            bfind = true;
                            EphemerisLists[i] = g;
                            break;
                        }
                    }
                    else
                    {
                        if (EphemerisLists[i].prn == g.prn && EphemerisLists[i].Tb == g.Tb)
                        {
                            bfind = true;
                            EphemerisLists[i] = g;
                            break;
                        }
                    }
                }

                if (!bfind)
                {
                    // An unmatched record is only appended once 60 s have passed since the first
                    // unmatched record for that satellite: the one at t = 0 s is dropped and its
                    // time stored, one at t = 30 s is dropped, one at t = 61 s is appended and the
                    // entry removed, so the next unmatched record restarts the wait.
                    if (satDic.ContainsKey(g.prn))
                    {
                        if (satDic[g.prn].AddSeconds(60) < DateTime.UtcNow)
                        {
                            EphemerisLists.Add(g);
                            satDic.Remove(g.prn);
                        }
                    }
                    else
                    {
                        satDic.Add(g.prn, DateTime.UtcNow);
                    }
                }
            }
        }
        
        /// <summary>
        /// 使用ﾐ蛯ﾈｴﾌｪﾒﾘｽをｸから摺
        /// </summary>
        public static void DeleteInvalidEphdata(int mode )
        {
            lock (sategloroot)
            {
                // Mode 0 prunes by age; every other mode value prunes by list size.
                if (mode == 0)
                {
                    // now is the current UTC clock as a GPStime with no leap-second adjustment,
                    // whereas the queries subtract each record's leapseconds from their time.
                    GPStime now = new GPStime(DateTime.UtcNow);
                    // Walking backwards keeps RemoveAt from shifting entries not yet visited.
                    for (int i = EphemerisLists.Count - 1; i >= 0; i--)
                    {
                        double detla = 0;
                        if (!EphemerisLists[i].referenceTime.Equals(new GPStime(0, 0)))
                        {
                            detla = now - EphemerisLists[i].referenceTime;
                        }
                        else
                        {
                            // Tb-only records are compared on the GetTKFromUTC scale and the gap
                            // is folded into -43200..43200 s so a day rollover reads as a short
                            // gap: Tb 86000 against 200 gives -85800, folded to +600.
                            detla = Constant.GetTKFromUTC(now) - EphemerisLists[i].Tb;

                            if (detla < -43200)
                                detla += 86400;
                            if (detla > 43200)
                                detla -= 86400;
                        }

                        // Only records more than 3600 s in the past go; records ahead of now, with
                        // a negative gap, always stay.
                        if (detla > 3600)//1小时
                        {
                            EphemerisLists.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    // Above 750 records the first 250 in list order are removed, e.g. 800 become
                    // 550; a record refreshed in place keeps its early slot and may be removed
                    // despite being recent.
                    if (EphemerisLists.Count > 750)
                    {
                        EphemerisLists.RemoveRange(0, 250);
                    }
                }
            }
        }

        /// <summary>
        /// PZ90座標系ﾅ衛星の位置をﾀめる,perform the integration from the ephemeris reference epoch(TB) to the
        /// current time using the mathematical expression of simplified satellite gedesic
        /// ﾍnto account Earth's gravity(J2) and influence of Sun's and Moon's gravitational field.
        /// ﾈ天体また天体系Pをｹﾛ衛星の位置
        /// 
        /// </summary>
        /// <param name="prn"></param>
        /// <param name="gt"></param>
        /// <param name="satePos"></param>
        /// <param name="Clk"></param>
        /// <param name="channel"></param>
        /// <param name="iode"></param>
        /// <returns></returns>
        public static bool GetGloSatPosInPZ90(int prn, GPStime gt, out SpatialPosition satePos, out double Clk, out short channel, out int iode)
        {
            // Discards only the clock-rate output of GetGloSatPosInPZ90Ex; the other outputs and
            // the return value pass through unchanged.
            double satClkVel = 0;
            return GetGloSatPosInPZ90Ex(prn, gt, out satePos, out Clk, out channel, out iode, out satClkVel);
        }

        /// <summary>
        /// PZ90座標系ﾅ衛星の位置をﾀめる,perform the integration from the ephemeris reference epoch(TB) to the
        /// current time using the mathematical expression of simplified satellite gedesic
        /// ﾍnto account Earth's gravity(J2) and influence of Sun's and Moon's gravitational field.
        /// ﾈ天体また天体系Pをｹﾛ衛星の位置
        /// 
        /// </summary>
        /// <param name="prn"></param>
        /// <param name="gt"></param>
        /// <param name="satePos"></param>
        /// <param name="Clk"></param>
        /// <param name="channel"></param>
        /// <param name="iode"></param>
        /// <param name="satClkVel"></param>
        /// <returns></returns>
        public static bool GetGloSatPosInPZ90Ex(int prn, GPStime gt, out SpatialPosition satePos, out double Clk, out short channel, out int iode, out double satClkVel)
        {
            // Outputs are preset so every early return leaves defined values: channel -99, all
            // others zero.
            satePos = new SpatialPosition();
            Clk = 0.0;
            channel = -99;
            iode = 0;
            satClkVel = 0;
            int i = 0, j = 0;
            GLONav eph = null;
            double minDt = double.MaxValue;
            double tdt;
            bool bfind = false;

            if (EphemerisLists.Count < 1)
                return false;

            GPStime gt_new;

            //i:à磽jt/h（C  )
            int i_k = 0;
            //各tXﾇiｸtｲ - 2
            double dx, dy, dz;
            //dtv:タｭ
            double dtv = 30;

            #region 睢

            // Among records with this satellite number and status 0, keeps the one with the
            // smallest absolute gap to gt, after each record's own leapseconds is taken off gt;
            // the strict comparison keeps the earliest-listed record on ties.
            lock (sategloroot)
            {
                for (i = 0; i < EphemerisLists.Count; i++)
                {
                    if (EphemerisLists[i].prn == prn)
                    {
                        if (!EphemerisLists[i].referenceTime.Equals(new GPStime(0, 0.0)))
                        {
                            if (EphemerisLists[i].status != 0)
                                continue;
                            tdt = gt - EphemerisLists[i].leapseconds - EphemerisLists[i].referenceTime;
                        }
                        else
                        {
                            if (EphemerisLists[i].status != 0)
                                continue;
                            // Tb-only records use the same day folding as DeleteInvalidEphdata, so
                            // the gap never exceeds 43200 s in size.
                            tdt = Constant.GetTKFromUTC(gt - EphemerisLists[i].leapseconds) - EphemerisLists[i].Tb;
                            if (tdt < -43200)
                                tdt += 86400;
                            if (tdt > 43200)
                                tdt -= 86400;
                        }
                        if (Math.Abs(tdt) < minDt)
                        {
                            j = i;
                            minDt = Math.Abs(tdt);
                            bfind = true;
                            eph = EphemerisLists[j];
                            // iode is set during the search, so it holds the chosen record's Tk
                            // even when the method later returns false.
                            iode = (int)EphemerisLists[i].Tk;
                        }
                    }
                }
            }

            if (!bfind)
                return false;
            // 1時間以上は無効
            if (minDt > 3600)
                return false;
            #endregion

            #region prn情g整理

            // Recomputes the gap for the chosen record alone; it equals the search value with its
            // sign kept, positive when gt lies after the record's epoch.
            gt_new = gt - eph.leapseconds;

            //星g与えられたT（GPST -3）からedph中計Xguにﾈる,/GPST-GLONASST = UTC + 3
            if (!eph.referenceTime.Equals(new GPStime(0, 0.0)))
            {
                tdt = gt_new - eph.referenceTime;
            }
            else
            {
                tdt = Constant.GetTKFromUTC(gt_new) - eph.Tb;
                if (tdt < -43200)
                    tdt += 86400;
                if (tdt > 43200)
                    tdt -= 86400;
            }

            //gKlnﾊ信Mnɷ
            Clk = eph.TauN + eph.GammaN * tdt;

            // The clock model above is linear in tdt, so its rate is the constant GammaN.
            satClkVel = eph.GammaN; //ﾗl8.12

            channel = (short)eph.channel;
            #endregion

            #region RK算 躇u

            // Fixed 30 s integration step.
            double h = dtv;
            double hh = h;

            // The step takes the sign of tdt so integration runs backwards when gt precedes the
            // epoch.
            if (tdt < 0)
                hh = -h;

            // Counts whole steps: tdt 95 gives i_k 3, the loop then takes steps of 30, 30, 30 and
            // a final 5; tdt 90 ends with a zero-length step; tdt -95 mirrors 95 with -30 and -5.
            i_k = (int)(tdt / hh);

            double[] dX, dY, dZ, dXv, dYv, dZv;

            // Room for the starting state plus one state per loop pass, i_k + 1 passes in all.
            dX = new double[i_k + 2];
            dY = new double[i_k + 2];
            dZ = new double[i_k + 2];
            dXv = new double[i_k + 2];
            dYv = new double[i_k + 2];
            dZv = new double[i_k + 2];

            // Starting state is the record's position x, y, z and velocity u, v, w at its epoch.
            dX[0] = eph.x;
            dY[0] = eph.y;
            dZ[0] = eph.z;
            dXv[0] = eph.u;
            dYv[0] = eph.v;
            dZv[0] = eph.w;

            double dxL, dyL, dzL;

            // These three terms stay constant over the whole integration and are added unchanged
            // to each acceleration.
            dxL = eph.xls;
            dyL = eph.yls;
            dzL = eph.zls;

            // Rows 0-2 hold velocity increments from f1-f3, rows 3-5 position increments from
            // velocity; columns are the four Runge-Kutta stages.
            double[,] K = new double[6, 4];
            // Each pass computes the time still left, dt; only on the last pass is it shorter than
            // the step, and hh is then cut to dt so the run ends exactly at tdt.
            for (i = 0; i < i_k + 1; i++)
            {
                //C@ﾅ t - iｸt  tX - dtx( t -  i delta t)
                double dt = tdt - i * hh;
                //murk2ｱ
                if (Math.Abs(dt) < Math.Abs(hh)) hh = dt;
                //4ﾅ計X
                K[0, 0] = hh * f1(dX[i], dY[i], dZ[i], dXv[i], dYv[i], dZv[i], dxL);
                K[1, 0] = hh * f2(dX[i], dY[i], dZ[i], dXv[i], dYv[i], dZv[i], dyL);
                K[2, 0] = hh * f3(dX[i], dY[i], dZ[i], dXv[i], dYv[i], dZv[i], dzL);
                K[3, 0] = hh * dXv[i];
                K[4, 0] = hh * dYv[i];
                K[5, 0] = hh * dZv[i];

                // Second stage: accelerations and velocities at the midpoint reached with half the
                // first-stage increments.
                K[0, 1] = hh * f1(dX[i] + K[3, 0] / 2, dY[i] + K[4, 0] / 2, dZ[i] + K[5, 0] / 2,
                        dXv[i] + K[0, 0] / 2, dYv[i] + K[1, 0] / 2, dZv[i] + K[2, 0] / 2, dxL);
                K[1, 1] = hh * f2(dX[i] + K[3, 0] / 2, dY[i] + K[4, 0] / 2, dZ[i] + K[5, 0] / 2,
                        dXv[i] + K[0, 0] / 2, dYv[i] + K[1, 0] / 2, dZv[i] + K[2, 0] / 2, dyL);
                K[2, 1] = hh * f3(dX[i] + K[3, 0] / 2, dY[i] + K[4, 0] / 2, dZ[i] + K[5, 0] / 2,
                        dXv[i] + K[0, 0] / 2, dYv[i] + K[1, 0] / 2, dZv[i] + K[2, 0] / 2, dzL);
                K[3, 1] = hh * (dXv[i] + K[0, 0] / 2);
                K[4, 1] = hh * (dYv[i] + K[1, 0] / 2);
                K[5, 1] = hh * (dZv[i] + K[2, 0] / 2);

                // Third stage repeats the midpoint using half the second-stage increments.
                K[0, 2] = hh * f1(dX[i] + K[3, 1] / 2, dY[i] + K[4, 1] / 2, dZ[i] + K[5, 1] / 2,
                        dXv[i] + K[0, 1] / 2, dYv[i] + K[1, 1] / 2, dZv[i] + K[2, 1] / 2, dxL);
                K[1, 2] = hh * f2(dX[i] + K[3, 1] / 2, dY[i] + K[4, 1] / 2, dZ[i] + K[5, 1] / 2,
                        dXv[i] + K[0, 1] / 2, dYv[i] + K[1, 1] / 2, dZv[i] + K[2, 1] / 2, dyL);
                K[2, 2] = hh * f3(dX[i] + K[3, 1] / 2, dY[i] + K[4, 1] / 2, dZ[i] + K[5, 1] / 2,
                        dXv[i] + K[0, 1] / 2, dYv[i] + K[1, 1] / 2, dZv[i] + K[2, 1] / 2, dzL);
                K[3, 2] = hh * (dXv[i] + K[0, 1] / 2);
                K[4, 2] = hh * (dYv[i] + K[1, 1] / 2);
                K[5, 2] = hh * (dZv[i] + K[2, 1] / 2);

                // Fourth stage uses the full third-stage increments, i.e. the end of the step.
                K[0, 3] = hh * f1(dX[i] + K[3, 2], dY[i] + K[4, 2], dZ[i] + K[5, 2],
                        dXv[i] + K[0, 2], dYv[i] + K[1, 2], dZv[i] + K[2, 2], dxL);
                K[1, 3] = hh * f2(dX[i] + K[3, 2], dY[i] + K[4, 2], dZ[i] + K[5, 2],
                        dXv[i] + K[0, 2], dYv[i] + K[1, 2], dZv[i] + K[2, 2], dyL);
                K[2, 3] = hh * f3(dX[i] + K[3, 2], dY[i] + K[4, 2], dZ[i] + K[5, 2],
                        dXv[i] + K[0, 2], dYv[i] + K[1, 2], dZv[i] + K[2, 2], dzL);
                K[3, 3] = hh * (dXv[i] + K[0, 2]);
                K[4, 3] = hh * (dYv[i] + K[1, 2]);
                K[5, 3] = hh * (dZv[i] + K[2, 2]);
                //ｶSﾄﾓtｲﾚ计X
                dXv[i + 1] = dXv[i] + (K[0, 0] + 2 * K[0, 1] + 2 * K[0, 2] + K[0, 3]) / 6;
                dYv[i + 1] = dYv[i] + (K[1, 0] + 2 * K[1, 1] + 2 * K[1, 2] + K[1, 3]) / 6;
                dZv[i + 1] = dZv[i] + (K[2, 0] + 2 * K[2, 1] + 2 * K[2, 2] + K[2, 3]) / 6;
                dX[i + 1] = dX[i] + (K[3, 0] + 2 * K[3, 1] + 2 * K[3, 2] + K[3, 3]) / 6;
                dY[i + 1] = dY[i] + (K[4, 0] + 2 * K[4, 1] + 2 * K[4, 2] + K[4, 3]) / 6;
                dZ[i + 1] = dZ[i] + (K[5, 0] + 2 * K[5, 1] + 2 * K[5, 2] + K[5, 3]) / 6;
            }
            #endregion

            #region  衛星邯

            //ﾅ衛星
            dx = dX[i_k + 1] * 1000;
            dy = dY[i_k + 1] * 1000;
            dz = dZ[i_k + 1] * 1000;

            // The final state is scaled by 1000 before it becomes the returned position.
            satePos = new SpatialPosition( dx,dy,dz );

            double r;

            r = Math.Sqrt((satePos.x * satePos.x) + (satePos.y * satePos.y) + (satePos.z * satePos.z));

            // Only a radius strictly between 1.5e7 and 4.0e7 counts as success; outside it
            // satePos, Clk and channel still hold the computed values but false is returned.
            if (r > 1.5e7 && r < 4.0e7)
                return true;

            #endregion

            return false;
        }


        /// <summary>
        /// PZ90座標系ﾅ衛星の位置をﾀめる,ﾈga
        /// </summary>
        /// <param name="prn"></param>
        /// <param name="gt"></param>
        /// <param name="Clk"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public static bool GetGloSatClock(int prn, GPStime gt, out double Clk, out short channel)
        {
            // Same preset defaults as the position query.
            Clk = 0.0;
            channel = -99;
            int i = 0, j = 0;
            GLONav eph = null;
            double minDt = double.MaxValue;
            double tdt;
            bool bfind = false;

            if (EphemerisLists.Count < 1)
                return false;

            GPStime gt_new;

            #region 睢

            // Same nearest-record search as GetGloSatPosInPZ90Ex, without recording iode.
            lock (sategloroot)
            {
                for (i = 0; i < EphemerisLists.Count; i++)
                {
                    if (EphemerisLists[i].prn == prn)
                    {
                        if (!EphemerisLists[i].referenceTime.Equals(new GPStime(0, 0.0)))
                        {
                            if (EphemerisLists[i].status != 0)
                                continue;
                            tdt = gt - EphemerisLists[i].leapseconds - EphemerisLists[i].referenceTime;
                        }
                        else
                        {
                            if (EphemerisLists[i].status != 0)
                                continue;
                            tdt = Constant.GetTKFromUTC(gt - EphemerisLists[i].leapseconds) - EphemerisLists[i].Tb;
                            if (tdt < -43200)
                                tdt += 86400;
                            if (tdt > 43200)
                                tdt -= 86400;
                        }
                        if (Math.Abs(tdt) < minDt)
                        {
                            j = i;
                            minDt = Math.Abs(tdt);
                            bfind = true;
                            eph = EphemerisLists[j];
                        }
                    }
                }
            }

            if (!bfind)
                return false;
            // 4時間以上は方
            if (minDt > 14400)
                return false;
            #endregion

            #region prn情g整理

            // Same recomputation and day folding as in the position query.
            gt_new = gt - eph.leapseconds;

            //星g与えられたT（GPST -3）からedph中計Xguにﾈる,/GPST-GLONASST = UTC + 3
            if (!eph.referenceTime.Equals(new GPStime(0, 0.0)))
            {
                tdt = gt_new - eph.referenceTime;
            }
            else
            {
                tdt = Constant.GetTKFromUTC(gt_new) - eph.Tb;
                if (tdt < -43200)
                    tdt += 86400;
                if (tdt > 43200)
                    tdt -= 86400;
            }
            //gKlnﾊ信Mnɷ
            Clk = eph.TauN + eph.GammaN * tdt;

            channel = (short)eph.channel;
            #endregion


            // Succeeds whenever a close enough record exists; the clock value itself is not
            // checked.
            return true;
        }

        /// <summary>
        /// GLONASSの衛星ｴﾌｪﾒﾘｽ状を取するper衛星の最ｲｹごろ/ｳ的地／ﾊ工中
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, SateEphStatus> GetSateEphStatus()
        {
            // Keys are "R" plus a two-digit satellite number, e.g. 5 gives "R05".
            Dictionary<string, SateEphStatus> dicEphSta = new Dictionary<string, SateEphStatus>();
            lock (sategloroot)
            {
                for (int i = 0; i < EphemerisLists.Count; i++)
                {
                    SateEphStatus sta = new SateEphStatus();
                    sta.prn = "R" + EphemerisLists[i].prn.ToString("00");
                    sta.status = EphemerisLists[i].status;
                    // Tb-only records report a time equal to GPStime(0,0.0) here, as their
                    // referenceTime is not set.
                    sta.time = EphemerisLists[i].referenceTime.Clone();
                    // Later list entries overwrite earlier ones, so each satellite reports the
                    // last record in list order, which is not always the newest epoch.
                    if (dicEphSta.ContainsKey(sta.prn))
                        dicEphSta[sta.prn] = sta;
                    else
                        dicEphSta.Add(sta.prn, sta);
                }
            }
            return dicEphSta;
        }

        public static List<GLONav> GetEphData()
        {
            List<GLONav> res = null;
            lock (sategloroot)
            {
                // Copies the list under the lock, so later appends or pruning don't change the
                // result; the GLONav objects are shared with the stored list.
                res = new List<GLONav>(EphemerisLists);
            }
            return res;
        }
        public static void ClearEphData()
        {
            lock (sategloroot)
            {
                EphemerisLists.Clear();
            }
        }

        public static void SetChannelType(int channelType)
        {
            // 0 makes GetChannel use the fixed table; any other value makes it read the channel
            // from stored records.
            gloChannelType = channelType;
        }
        /// <summary>
        /// ch
        /// </summary>
        /// <param name="prn"></param>
        /// <returns></returns>
        public static int GetChannel(int prn)
        {
            int i = 0, j = -1;

            // The table has 31 entries indexed directly by satellite number, so only 0 through 30
            // are valid; negative numbers give -99.
            if (gloChannelType == 0)
            {
                if (prn < 0)
                    return -99;
                return gloFreqChannelMap[prn];
            }

            bool bfind = false;

            // Otherwise the first listed record with this satellite number supplies the channel,
            // and -99 means no record matched.
            if (EphemerisLists.Count < 1)
                return -99;

            lock (sategloroot)
            {
                for (i = 0; i < EphemerisLists.Count; i++)
                {
                    if (EphemerisLists[i].prn == prn)
                    {
                        j = EphemerisLists[i].channel;
                        bfind = true;
                        break;
                    }
                }
            }
            if (!bfind)
                return -99;

            return j;
        }

        /// <summary>
        /// x acceleration: the central term -GLO_GM/R^3·x, an R^-5 term with factor (1 - 5z²/R²), a
        /// term proportional to x, a term proportional to vi, and the constant xl.
        /// </summary>
        public static double f1(double xi, double yi, double zi, double ui, double vi, double wi, double xl)
        {
            double R = Math.Sqrt(xi * xi + yi * yi + zi * zi);
            return -Constant.GLO_GM / Math.Pow(R, 3) * xi
                + -2.633277576645831e+10 / Math.Pow(R, 5) * xi * (1.0 - 5.0 * zi * zi / R / R)
                + 5.3174941173225e-09 * xi + 0.0001458423 * vi + xl;
        }
        /// <summary>
        /// Mirrors f1 for y, with the velocity term taken from ui and opposite in sign to f1's vi
        /// term.
        /// </summary>
        public static double f2(double xi, double yi, double zi, double ui, double vi, double wi, double yl)
        {
            double R = Math.Sqrt(xi * xi + yi * yi + zi * zi);
            return -Constant.GLO_GM / Math.Pow(R, 3) * yi
                + -2.633277576645831e+10 / Math.Pow(R, 5) * yi * (1.0 - 5.0 * zi * zi / R / R)
                + 5.3174941173225e-09 * yi - 0.0001458423 * ui + yl;
        }
        /// <summary>
        /// z acceleration has no velocity term and no term proportional to z alone, and its R^-5
        /// factor is (3 - 5z²/R²).
        /// </summary>
        public static double f3(double xi, double yi, double zi, double ui, double vi, double wi, double zl)
        {
            double R = Math.Sqrt(xi * xi + yi * yi + zi * zi);
            return -Constant.GLO_GM / Math.Pow(R, 3) * zi
                + -2.633277576645831e+10 / Math.Pow(R, 5) * zi * (3.0 - 5.0 * zi * zi / R / R) + zl;
        }

        /// <summary>
        /// Value type of seven doubles; as a struct, every assignment copies all seven fields.
        /// </summary>
        public struct Para7
        {
            public double dX;
            public double dY;
            public double dZ;
            public double fX;
            public double fY;
            public double fZ;
            public double m;
        }
    }
}
