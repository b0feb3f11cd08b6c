/*
 * Holds a process-wide list of Galileo broadcast ephemeris records and computes satellite
 * positions and clock offsets from them, with its own lock and list. Every static method locks
 * before reading or changing the list. PutinBroadcastEphemeris adds or replaces records and
 * DeleteInvalidEphdata prunes them. GetPositionBRDCEx and GetClockBRDC each choose one record per
 * PRN by reference-time distance to the epoch, then evaluate the clock polynomial and, for
 * positions, the Kepler orbit. The epoch is used without a time-system shift, and every PRN is
 * propagated the same way.
 */
using System;
using System.Collections.Generic;

using GNSSBase.BaseCls;

namespace GNSSBase.Sate
{
    public class GalSatellite
    {
        /// <summary>
        /// Lock object guarding this class's broadcastEphemeris list.
        /// </summary>
        private static Object sategpsroot = new Object();
        const int ITR_MAX = 20;
        const double EarthRotateRate = 7.2921151467e-5;

        private static List<BaseCls.GALNav> broadcastEphemeris = new List<GALNav>(); //广播星历存放数组
        /// <summary>
        /// Selection window of 10800 s (3 hours) for both position and clock lookups.
        /// </summary>
        private static double navTorrence = 3 * 60 * 60;

        public GalSatellite()
        {
            // Constructing an instance discards the shared list for all callers by replacing it
            // with a new empty one.
            broadcastEphemeris = new List<GALNav>();
            broadcastEphemeris = new List<GALNav>();
        }

        #region 存取与计算方法
        /// <summary>
        /// 将广播星历导入运算内存
        /// normal点内导入
        /// </summary>
        /// <param name="bd">广播星历结构体</param>
        public static void PutinBroadcastEphemeris(GALNav bd)
        {
            lock (sategpsroot)
            {
                //找到重复点，并且用下一个电文信息替代
                bool isNew = false;
                // Matches on reference time and PRN only. A match is replaced in place and isNew
                // becomes true; otherwise the record is appended.
                for (int iSV = 0; iSV < broadcastEphemeris.Count; iSV++)
                {
                    if (broadcastEphemeris[iSV].referenceTime.Equals(bd.referenceTime)
                        && broadcastEphemeris[iSV].ulPRN == bd.ulPRN)
                    {
                        broadcastEphemeris[iSV] = bd;
                        isNew = true;
                        break;
                    }
                }
                if (isNew == false)
                {
                    broadcastEphemeris.Add(bd);
                }
            }
        }
        /// <summary>
        /// 删除无效星历数据
        /// </summary>
        public static void DeleteInvalidEphdata(int mode)
        {
            lock (sategpsroot)
            {
                // 只保存4小时的广播星历
                if (mode == 0)
                {
                    // Mode 0 compares against the current UTC wall clock and removes records more
                    // than 14400 s old, walking backwards so indices stay valid.
                    GPStime ttm = new GPStime(DateTime.UtcNow);

                    for (int isv = broadcastEphemeris.Count - 1; isv >= 0; isv--)
                    {
                        if (ttm - broadcastEphemeris[isv].referenceTime > 14400.0)
                        {
                            broadcastEphemeris.RemoveAt(isv);
                        }
                    }
                }
                else
                {
                    // Other modes cap the size: above 750 records, the first 250 appended are
                    // removed.
                    if (broadcastEphemeris.Count > 750)
                    {
                        broadcastEphemeris.RemoveRange(0, 250);
                    }
                }
            }
        }

        #region 广播星历数据计算方法（调用方法）
        /// <summary>
        /// 计算卫星广播星历(位置、钟差)
        /// </summary>
        /// <param name="epochTime">历元时刻</param>
        /// <param name="prn">卫星号</param>
        /// <param name="SatePos">卫星位置</param>
        /// <param name="SateClk">卫星钟差</param>
        /// <returns>计算是否成功</returns>
        public static bool GetPositionBRDC(int runmode, GPStime epochTime, Int32 prn, out Position.SpatialPosition SatePos, out double SateClk, out Int32 iode, out double tgd)
        {
            double satClkveloity = 0.0;
            // Discards the clock-rate output of GetPositionBRDCEx.
            return GetPositionBRDCEx(runmode, epochTime, prn, out SatePos, out SateClk, out iode, out tgd, out satClkveloity);
        }
        public static bool GetPositionBRDCEx(int runmode, GPStime epochTime, Int32 prn, out Position.SpatialPosition SatePos, out double SateClk, out Int32 iode, out double tgd, out double satClkVel)
        {
            #region 定义部分
            SatePos = new Position.SpatialPosition();
            SateClk = 0.0;
            iode = 0;
            tgd = 0.0;
            satClkVel = 0.0;
            //迭代参考标志
            Int32 itr, iSV;
            double n0, n, M = 0.0, F;
            double deltatime = Double.MaxValue;
            bool isGetNavData = false;
            GALNav tempnav = null;
            #endregion

            #region 查找合适的电文
            // 查找合适的电文
            lock (sategpsroot)
            {
                // 查找一颗卫星
                for (iSV = 0; iSV < broadcastEphemeris.Count; iSV++)
                {
                    // epochTime is compared with no 14 s shift; the sign of dt does not matter,
                    // since only its magnitude is used.
                    if ((long)broadcastEphemeris[iSV].ulPRN == prn)
                    {
                        GPStime referenceTime = broadcastEphemeris[iSV].referenceTime.Clone();
                        double dt = referenceTime - epochTime;
                        // Mode 0 keeps the last in-window record in list order; other modes keep
                        // the nearest one.
                        if (runmode == 0)
                        {
                            if (Math.Abs(dt) < navTorrence)
                            {
                                deltatime = Math.Abs(dt);
                                isGetNavData = true;
                                tempnav = broadcastEphemeris[iSV];
                            }
                        }
                        else
                        {
                            if (Math.Abs(dt) < deltatime)
                            {
                                deltatime = Math.Abs(dt);
                                isGetNavData = true;
                                tempnav = broadcastEphemeris[iSV];
                            }
                        }
                        // Runs for each record of this PRN, so after the loop iode is the IODE of
                        // the final pick, or 0 if there is none.
                        if (tempnav != null) iode = tempnav.iIODE;
                    }
                }
            }
            // 检测电文是否与观测时间差的过大
            if (!isGetNavData || deltatime > navTorrence || tempnav.iSatHealth != 0)
            {
                return false;
            }
            #endregion

            #region 计算注入时刻卫星钟差
            // 计算当前时间与星历注入时间的差
            F = epochTime.Second - tempnav.lToc;  //和工具书中的公式不同之处，是为了判断方便
            // 计算相对GPS周内时间(以后计算中有需判断当前时间与内存中缓存电文时间相对时间)
            if (F > 302400)
            {
                F -= 604800;  //##减去一周的秒数
            }
            else if (F < -302400)
            {
                // Keeps the clock offset within half a week, e.g. an epoch second of 600 against
                // lToc 603600 gives -603000, which becomes 1800 after adding a week.
                F += 604800;  //##加去一周的秒数
            }
            //计算星历龄期
            //##// IODE=AGECOR
            SateClk = tempnav.dAf0 + tempnav.dAf1 * F + tempnav.dAf2 * F * F;
            // The clock-rate output is dAf1 alone.
            satClkVel = tempnav.dAf1;
            // The group delay comes from the first dTGD element only.
            tgd = tempnav.dTGD[0];
            #endregion

            #region 计算卫星当前时刻的位置
            // 计算历元当前时间与星历参考时间的差
            F = epochTime.Second - tempnav.referenceTime.Second;  //和工具书中的公式不同之处，是为了判断方便
            // 计算相对GPS周内时间(以后计算中有需判断当前时间与内存中缓存电文时间相对时间)
            if (F > 302400)
            {
                F -= 604800;  //##减去一周的秒数
            }
            else if (F < -302400)
            {
                F += 604800;  //##加去一周的秒数
            }
            double Test = tempnav.dSatPrec;
            // 计算卫星平角速度
            n0 = Math.Sqrt(3.986005e14) / Math.Pow(tempnav.dSqr_A, 3);  //是否应用指定的椭球参数(其中3986005e+8为地球引力常数)
            // No mean-motion rate term is applied here.
            n = n0 + tempnav.dDlta_N;  // 动态改正数

            //计算平近点角
            M = tempnav.dM0 + n * F;   //##与书上不一致

            double Ek = M;
            double Gk = 0.0;
            // Fixed-point solution of E = M + e sin E from E = M, ending at a change under 1e-13
            // rad or after ITR_MAX passes; hitting the cap makes the method return false.
            for (itr = 0; itr < ITR_MAX && Math.Abs(Ek - Gk) > 1e-13; itr++)
            {
                Gk = Ek;
                Ek = M + tempnav.dE * Math.Sin(Gk);
            }
            if (itr >= ITR_MAX)
            {
                return false;
            }

            // 计算真近点角
            double sin_Vk = Math.Sqrt(1.0 - tempnav.dE * tempnav.dE) * Math.Sin(Ek) / (1 - tempnav.dE * Math.Cos(Ek));
            double cos_Vk = (Math.Cos(Ek) - tempnav.dE) / (1 - tempnav.dE * Math.Cos(Ek));
            // Atan2 keeps the true anomaly's quadrant; Omaga_k then holds the argument of latitude
            // until it is reused for the node longitude.
            double vk = Math.Atan2(sin_Vk, cos_Vk);
            double Omaga_k = vk + tempnav.dW;
            // 计算摄动改正项
            double delta_uk = tempnav.dCuc * Math.Cos(2 * Omaga_k) + tempnav.dCus * Math.Sin(2 * Omaga_k);
            double delta_rk = tempnav.dCrc * Math.Cos(2 * Omaga_k) + tempnav.dCrs * Math.Sin(2 * Omaga_k);
            double delta_ik = tempnav.dCic * Math.Cos(2 * Omaga_k) + tempnav.dCis * Math.Sin(2 * Omaga_k);
            // Second-harmonic corrections adjust the argument of latitude, the radius and the
            // inclination; the radius uses A = dSqr_A^2 with no rate term.
            double Uk = Omaga_k + delta_uk;
            double rk = Math.Pow(tempnav.dSqr_A, 2) * (1 - tempnav.dE * Math.Cos(Ek)) + delta_rk;
            double ik = tempnav.dI + delta_ik + tempnav.dIdot * F;
            double xk_dash = rk * Math.Cos(Uk);
            double yk_dash = rk * Math.Sin(Uk);
            // The node longitude is corrected for Earth rotation over F and since week start via
            // lToe, which puts the final coordinates in the Earth-fixed frame.
            Omaga_k = tempnav.dOmega + (tempnav.dOmegaDot - EarthRotateRate) * F - EarthRotateRate * tempnav.lToe;
            SatePos.x = xk_dash * Math.Cos(Omaga_k) - yk_dash * Math.Cos(ik) * Math.Sin(Omaga_k);
            SatePos.y = xk_dash * Math.Sin(Omaga_k) + yk_dash * Math.Cos(ik) * Math.Cos(Omaga_k);
            SatePos.z = yk_dash * Math.Sin(ik);
            double R = Math.Sqrt(SatePos.x * SatePos.x + SatePos.y * SatePos.y + SatePos.z * SatePos.z);
            // A result whose geocentric radius falls outside 15,000 km to 40,000 km is rejected,
            // so an implausible ephemeris fails instead of returning a position.
            if (R > 15000000 && R < 40000000)
                return true;
            else
                return false;
            #endregion
        }
        /// <summary>
        /// 计算Galileo卫星钟差
        /// </summary>
        /// <param name="runmode">运行模式(0:实时; 1:后处理)</param>
        /// <param name="epochTime">当前时间</param>
        /// <param name="prn">卫星号</param>
        /// <param name="SateClk">输出卫星钟差值</param>
        /// <returns>算法执行成功与否</returns>
        public static bool GetClockBRDC(int runmode, GPStime epochTime, Int32 prn, out double SateClk)
        {
            #region 定义部分
            // Chooses a record the same way as GetPositionBRDCEx and evaluates only the clock
            // polynomial at the wrapped time since lToc.
            SateClk = 0.0;
            Int32 iSV = 0;
            double t;
            double mintime = Double.MaxValue;
            bool isGetNavData = false;
            GALNav tempnav = null;
            #endregion

            #region 查找合适的电文
            // 查找合适的电文
            lock (sategpsroot)
            {
                for (iSV = 0; iSV < broadcastEphemeris.Count; iSV++)
                {
                    if ((long)broadcastEphemeris[iSV].ulPRN == prn)
                    {
                        GPStime referenceTime = broadcastEphemeris[iSV].referenceTime.Clone();
                        double dt = epochTime - referenceTime;
                        if (runmode == 0)
                        {
                            if (Math.Abs(dt) < navTorrence)
                            {
                                mintime = Math.Abs(dt);
                                isGetNavData = true;
                                tempnav = broadcastEphemeris[iSV];
                            }
                        }
                        else
                        {
                            if (Math.Abs(dt) < mintime)
                            {
                                mintime = Math.Abs(dt);
                                isGetNavData = true;
                                tempnav = broadcastEphemeris[iSV];
                            }
                        }
                    }
                }
            }
            // 检测电文是否与观测时间差的过大
            if (!isGetNavData || mintime > navTorrence || tempnav.iSatHealth != 0)
            {
                return false;
            }
            #endregion

            #region 计算卫星钟差
            // 计算当前时间与星历注入时间的差
            t = epochTime.Second - tempnav.lToc;  //和工具书中的公式不同之处，是为了判断方便
            // 计算相对GPS周内时间(以后计算中有需判断当前时间与内存中缓存电文时间相对时间)
            if (t > 302400)
            {
                t -= 604800;  //##减去一周的秒数
            }
            else if (t < -302400)
            {
                t += 604800;  //##加去一周的秒数
            }

            //计算星历龄期
            SateClk = tempnav.dAf0 + tempnav.dAf1 * t + tempnav.dAf2 * t * t;
            return true;
            #endregion
        }
        /// <summary>
        /// 获取卫星广播星历健康状态
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, SateEphStatus> GetSateEphStatus()
        {
            // Keys are "E" plus the two-digit PRN, e.g. PRN 3 gives E03; the last stored record
            // per PRN wins.
            Dictionary<string, SateEphStatus> ses = new Dictionary<string, SateEphStatus>();
            lock (sategpsroot)
            {
                for (int i = 0; i < broadcastEphemeris.Count; i++)
                {
                    SateEphStatus sestatus = new SateEphStatus();
                    sestatus.prn = "E" + broadcastEphemeris[i].ulPRN.ToString("00");
                    sestatus.status = broadcastEphemeris[i].iSatHealth;
                    sestatus.time = broadcastEphemeris[i].referenceTime.Clone();
                    if (ses.ContainsKey(sestatus.prn))
                    {
                        ses[sestatus.prn] = sestatus;
                    }
                    else
                    {
                        ses.Add(sestatus.prn, sestatus);
                    }
                }
            }
            return ses;
        }
        /// <summary>
        /// 获取Eph数据
        /// </summary>
        /// <returns></returns>
        public static List<GALNav> GetEphData()
        {
            List<GALNav> dataList = null;
            lock (sategpsroot)
            {
                // A new list over the same record objects, so later changes to the store do not
                // alter which records the returned list holds.
                dataList = new List<GALNav>(broadcastEphemeris);
            }
            return dataList;
        }
        /// <summary>
        /// 清空Eph数据
        /// </summary>
        /// <returns></returns>
        public static void ClearEphData()
        {
            lock (sategpsroot)
            {
                // Removes all Galileo records for every caller.
                broadcastEphemeris.Clear();
            }
        }
        #endregion
        #endregion
    }
}
