/*
 * Keeps a process-wide list of BeiDou broadcast ephemeris records and turns them into satellite
 * positions and clock offsets. Every static method takes the same lock before touching the list,
 * so loading, pruning and lookups from different threads do not interleave. Records enter through
 * PutinBroadcastEphemeris and are thinned by DeleteInvalidEphdata. GetPositionBRDCEx (orbit,
 * clock, group delay, clock rate) and GetClockBRDC (clock only) each pick one record per PRN by
 * its reference-time distance to the shifted epoch. Snapshots and health summaries are built from
 * the same list.
 */
using System;
using System.Collections.Generic;
using System.Text;

using GNSSBase.BaseCls;

namespace GNSSBase.Sate
{
    public class CmpSatellite
    {
        private bool new_signal;
        /// <summary>
        /// Lock object shared by every method that reads or changes broadcastEphemeris.
        /// </summary>
        private static Object satecmproot = new Object();
        /// <summary>
        /// Upper bound on Kepler-equation iterations; reaching it makes GetPositionBRDCEx fail.
        /// </summary>
        const int ITR_MAX = 20;
        /// <summary>
        /// Earth rotation rate in rad/s, used for the node longitude and for the GEO frame
        /// rotation.
        /// </summary>
        const double EarthRotateRate = 7.2921151467e-5;

        /// <summary>
        /// Insertion order matters here: DeleteInvalidEphdata mode 1 drops from the front, and
        /// GetSateEphStatus keeps the last record per PRN.
        /// </summary>
        private static List<BaseCls.CMPNav> broadcastEphemeris = new List<CMPNav>(); //广播星历存放数组
        /// <summary>
        /// In seconds, about 2.2 hours; GetPositionBRDCEx halves it for PRN 10 and below, while
        /// GetClockBRDC uses it as is.
        /// </summary>
        private static double navTorrence = 7920.000000000001;   //星历的容忍值

        public CmpSatellite()
        {
            // Constructing an instance replaces the shared static list with an empty one, so every
            // ephemeris loaded before is dropped for all callers.
            broadcastEphemeris = new List<CMPNav>();
        }
        #region 存取与计算方法
        /// <summary>
        /// 将广播星历导入运算内存
        /// normal点内导入
        /// </summary>
        /// <param name="bd">广播星历结构体</param>
        public static void PutinBroadcastEphemeris(CMPNav bd)
        {
            lock (satecmproot)
            {
                //找到重复点，并且用下一个电文信息替代
                bool isNew = false;
                // A record with the same reference time, PRN and iL2 is overwritten in place and
                // keeps its list position; isNew ends true only in that case, otherwise the record
                // is appended at the end.
                for (int iSV = 0; iSV < broadcastEphemeris.Count; iSV++)
                {
                    if (broadcastEphemeris[iSV].referenceTime.Equals(bd.referenceTime)
                        && broadcastEphemeris[iSV].ulPRN == bd.ulPRN
                        && broadcastEphemeris[iSV].iL2 == bd.iL2)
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
            lock (satecmproot)
            {
                // 只保存4小时的广播星历
                if (mode == 0)
                {
                    // Ages are measured against the current UTC clock as a GPStime, so in mode 0
                    // stored data is judged by wall time, not by any processing epoch.
                    GPStime ttm = new GPStime(DateTime.UtcNow);

                    // Walking backwards keeps the indices of unvisited items valid after RemoveAt.
                    // Only records more than 14400 s older than now are removed; a reference time
                    // in the future gives a negative age and stays.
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
                    // Any mode other than 0 caps the size instead: above 750 records the first 250
                    // in list order, the earliest appended, are removed, e.g. 751 records leave
                    // 501.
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
        /// <param name="runmode">运行模式(0:实时; 1:后处理)</param>
        /// <param name="gt">历元时刻</param>
        /// <param name="prn">卫星号</param>
        /// <param name="flag">0: B1 Ephemeris; 1: B2 Ephemeris</param>
        /// <param name="SatePos">卫星位置</param>
        /// <param name="SateClk">卫星钟差</param>
        /// <param name="idoe">星历数据龄期</param>
        /// <param name="tgd">群延迟</param>
        /// <returns>计算是否成功</returns>
        public static bool GetPositionBRDC(int runmode, GPStime gt, Int32 prn, Int32 flag, out Position.SpatialPosition SatePos, out double SateClk, out Int32 idoe, out double tgd)
        {
            // The clock-rate output is discarded; this overload serves callers that do not need
            // it.
            double satClkveloity = 0.0;
            return GetPositionBRDCEx(runmode, gt, prn, flag, out SatePos, out SateClk, out idoe, out tgd, out satClkveloity);
        }
        public static bool GetPositionBRDCEx(int runmode, GPStime gt, Int32 prn, Int32 flag, out Position.SpatialPosition SatePos, out double SateClk, out Int32 idoe, out double tgd, out double satClkVel)
        {
            // Moves the epoch 14 s earlier, the fixed offset between GPS time and BeiDou time, so
            // it matches BDT-based reference and clock times; all later time differences use
            // epochTime.
            GPStime epochTime = gt - 14;
            #region 定义部分
            SatePos = new Position.SpatialPosition();
            SateClk = 0.0;
            idoe = 0;
            tgd = 0.0;
            satClkVel = 0.0;
            //迭代参考标志
            Int32 referI = 0;
            //卫星索引
            Int32 iSV;
            Int32 itr;
            double n0, n, M, E, Ex, sin_E, cos_E, F, OceO;
            // Smallest reference-time gap seen so far; staying at MaxValue means no usable record
            // was found.
            double deltatime = Double.MaxValue;
            bool isGetNavData = false;
            CMPNav tempnav = null;
            #endregion

            // 查找合适G1电文
            lock (satecmproot)
            {
                // Scans every stored record for this PRN. In mode 0 each record within tolerance
                // replaces the previous pick, so the last qualifying one in list order wins and
                // iL2 is not checked. In other modes the record closest in time whose iL2 matches
                // flag (0 for B1, nonzero for B2) wins.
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
                                referI = iSV;
                                deltatime = Math.Abs(dt);
                                isGetNavData = true;
                                tempnav = broadcastEphemeris[iSV];
                                idoe = broadcastEphemeris[iSV].iIODE;
                                // In mode 0 idoe ends as the CRC8 value that GetHeimisphereIODE
                                // builds from toe and IODE; in other modes it stays 0.
                                idoe = GetHeimisphereIODE(broadcastEphemeris[iSV].lToe, broadcastEphemeris[iSV].iIODE);
                            }
                        }
                        else
                        {
                            if (Math.Abs(dt) < deltatime)
                            {
                                if ((flag > 0 && broadcastEphemeris[iSV].iL2 > 0) || (flag == 0 && broadcastEphemeris[iSV].iL2 == 0))
                                {
                                    referI = iSV;
                                    deltatime = Math.Abs(dt);
                                    isGetNavData = true;
                                    tempnav = broadcastEphemeris[iSV];
                                    tempnav.dTGD = broadcastEphemeris[iSV].dTGD;
                                    tempnav.dTGD2 = broadcastEphemeris[iSV].dTGD2;
                                }
                            }
                        }
                    }
                }
            }
            // 检测电文是否与观测时间差的过大
            double limitT = navTorrence;
            // PRNs 1 to 10 get half the window, 3960 s instead of 7920 s.
            if (prn <= 10)
            {
                limitT *= 0.5;
            }
            // Fails when nothing was picked, when the gap exceeds the limit, or when the picked
            // record reports a nonzero health value. tempnav is set whenever isGetNavData is true,
            // so the health read only happens with a record.
            if (!isGetNavData || deltatime > limitT || tempnav.iSatHealth != 0)
            {
                return false;
            }
            #region 计算注入时刻卫星钟差
            // 计算当前时间与星历注入时间的差
            F = epochTime.Second - tempnav.lToc;  //和工具书中的公式不同之处，是为了判断方便
            // 计算相对BDT周内时间(以后计算中有需判断当前时间与内存中缓存电文时间相对时间)
            if (F > 302400)
            {
                // The half-week wrap keeps the offset within ±302400 s, e.g. an epoch second of
                // 1000 against lToc 604000 gives -603000, which becomes 1800 after adding a week.
                F -= 604800;  //##减去一周的秒数
            }
            else if (F < -302400)
            {
                F += 604800;  //##加去一周的秒数
            }
            //计算星历龄期
            //##// IODE=AGECOR
            SateClk = tempnav.dAf0 + tempnav.dAf1 * F + tempnav.dAf2 * F * F;
            // The clock-rate output is the first-order coefficient dAf1.
            satClkVel = tempnav.dAf1;
            tgd = tempnav.dTGD;
            // A flag of 1 (B2) returns the second group delay; any other flag value returns dTGD.
            if (flag == 1) tgd = tempnav.dTGD2;
            #endregion

            #region 计算卫星当前时刻的位置
            // 计算历元当前时间与星历参考时间的差
            F = epochTime.Second - tempnav.referenceTime.Second;  //和工具书中的公式不同之处，是为了判断方便
            // 计算相对BDT周内时间(以后计算中有需判断当前时间与内存中缓存电文时间相对时间)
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
            // The mean-motion rate deltnDot adds 0.5*rate*F on top of the broadcast correction
            // dDlta_N.
            n = n0 + tempnav.dDlta_N + 0.5 * tempnav.deltnDot * F;  // 动态改正数

            //计算平近点角
            M = tempnav.dM0 + n * F;
            // 计算偏近点角
            Ex = M;
            E = 0;
            // Fixed-point iteration of Kepler's equation E = M + e sin E, starting from E = M; it
            // stops once successive values differ by under 1e-13 rad or after ITR_MAX passes.
            for (itr = 0; Math.Abs(Ex - E) > 1e-13 && itr < ITR_MAX; itr++)
            {
                E = Ex;
                Ex = M + tempnav.dE * Math.Sin(E);
            }
            // Non-convergence within ITR_MAX passes fails the whole computation.
            if (itr >= ITR_MAX)
            {
                return false;
            }
            cos_E = Math.Cos(Ex);//卫星轨道半径Ek
            sin_E = Math.Sin(Ex);

            // 计算真近点角
            double t_temp = 1 - tempnav.dE * Math.Cos(Ex);
            // The true anomaly is built from its sine and cosine forms and combined by Atan2,
            // which keeps its quadrant; cos_E is reused to hold its cosine.
            double t = Math.Sqrt(1 - Math.Pow(tempnav.dE, 2)) * Math.Sin(Ex) / t_temp;
            cos_E = (Math.Cos(Ex) - tempnav.dE) / t_temp;
            double sin_Ek = t;
            // Adding the argument of perigee dW gives the argument of latitude before the harmonic
            // corrections.
            OceO = Math.Atan2(sin_Ek, cos_E) + tempnav.dW; ;
            // 计算摄动改正项
            double delta_uk = tempnav.dCuc * Math.Cos(2 * OceO) + tempnav.dCus * Math.Sin(2 * OceO);
            double delta_rk = tempnav.dCrc * Math.Cos(2 * OceO) + tempnav.dCrs * Math.Sin(2 * OceO);
            double delta_ik = tempnav.dCic * Math.Cos(2 * OceO) + tempnav.dCis * Math.Sin(2 * OceO);

            // Corrected argument of latitude, radius and inclination; the radius uses A = dSqr_A^2
            // plus its rate Adot times F.
            double Uk = OceO + delta_uk;
            double rk = (Math.Pow(tempnav.dSqr_A, 2) + tempnav.Adot * F) * (1 - tempnav.dE * Math.Cos(Ex)) + delta_rk;
            double ik = tempnav.dI + delta_ik + tempnav.dIdot * F;
            double xk_dash = rk * Math.Cos(Uk);
            double yk_dash = rk * Math.Sin(Uk);
            // 计算在卫星轨道平面直角坐标系中的坐标，并判断是GEO(需要改正)还是MEO
            double Omaga_k;

            // PRNs 6 to 58 take the MEO/IGSO path; PRN 5 and below and 59 and above take the GEO
            // path.
            if (prn > 5 && prn < 59)
            {
                // MEO and IGSO satellites
                Omaga_k = tempnav.dOmega + (tempnav.dOmegaDot - EarthRotateRate) * F - EarthRotateRate * tempnav.lToe;
                SatePos.x = xk_dash * Math.Cos(Omaga_k) - yk_dash * Math.Cos(ik) * Math.Sin(Omaga_k);
                SatePos.y = xk_dash * Math.Sin(Omaga_k) + yk_dash * Math.Cos(ik) * Math.Cos(Omaga_k);
                SatePos.z = yk_dash * Math.Sin(ik);
            }
            else
            {
                // GEO satellites
                Omaga_k = tempnav.dOmega + tempnav.dOmegaDot * F - EarthRotateRate * tempnav.lToe;
                // The GEO node longitude leaves Earth rotation over F out, so xg, yg, zg are not
                // yet Earth-fixed; the rotation below supplies it.
                double xg = xk_dash * Math.Cos(Omaga_k) - yk_dash * Math.Cos(ik) * Math.Sin(Omaga_k);
                double yg = xk_dash * Math.Sin(Omaga_k) + yk_dash * Math.Cos(ik) * Math.Cos(Omaga_k);
                double zg = yk_dash * Math.Sin(ik);
                // 转换到WGS84坐标系下
                double RotR = -5.0 * Math.PI / 180.0;
                double sinR = Math.Sin(RotR), cosR = Math.Cos(RotR), r1;
                r1 = EarthRotateRate * F;
                double sinr = Math.Sin(r1), cosr = Math.Cos(r1);
                double xx = xg * cosr + yg * cosR * sinr + zg * sinr * sinR;
                double yy = -xg * sinr + yg * cosR * cosr + zg * cosr * sinR;
                double zz = -yg * sinR + zg * cosR;
                SatePos.x = xx;
                SatePos.y = yy;
                SatePos.z = zz;
            }
            double R = Math.Sqrt(SatePos.x * SatePos.x + SatePos.y * SatePos.y + SatePos.z * SatePos.z);
            return true;
            #endregion
        }
		
        /// <summary>
        /// 计算北半球的IODE
        /// </summary>
        /// <param name="toe"></param>
        /// <param name="iode"></param>
        /// <returns></returns>
        public static Int32 GetHeimisphereIODE(double toe, Int32 iode)
        {
            // Packs (toe/8 >> 7) masked to 14 bits above the low 5 bits of iode, truncates the
            // result to a 16-bit short, and runs CRC8 over its two bytes in BitConverter order.
            // Example: toe 3600 gives 450, shifted to 3; with iode 5 the short is 3<<5 | 5 = 101.
            return CRC8(BitConverter.GetBytes((short)((((((Int32)(toe / 8.0)) >> 7) & 0x3FFF) << 5) | (iode & 0x001F))), 2);
        }
        /// <summary>
        /// CRC8
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte CRC8(byte[] data, Int32 len)
        {
            // Bitwise, least-significant-bit-first CRC-8 with the reflected polynomial 0x8C, start
            // value 0 and no final XOR. len must not exceed data.Length, and len 0 returns 0.
            byte crc = 0;
            Int32 pos = 0;
            while (len > 0)
            {
                len--;
                byte c = data[pos++];
                for (byte i = 8; i > 0; i--)
                {
                    Int32 temp = (crc ^ c) & 0x01;
                    crc >>= 1;
                    if (temp != 0) crc ^= 0x8C;
                    c >>= 1;
                }
            }
            return crc;
        }
        /// <summary>
        /// 计算北斗卫星钟差
        /// </summary>
        /// <param name="runmode">运行模式(0:实时; 1:后处理)</param>
        /// <param name="gt">当前时间</param>
        /// <param name="prn">卫星号</param>
        /// <param name="SateClk">输出卫星钟差值</param>
        /// <returns>算法执行成功与否</returns>
        public static bool GetClockBRDC(int runmode, GPStime gt, Int32 prn, out double SateClk)
        {
            #region 定义部分
            // Uses the same 14 s shift and record search as GetPositionBRDCEx, but with no B1/B2
            // filter and no shorter window for low PRNs.
            GPStime epochTime = gt - 14;
            SateClk = 0.0;
            Int32 iSV = 0;
            double t;
            double mintime = Double.MaxValue;
            bool isGetNavData = false;
            CMPNav tempnav = null;
            #endregion

            #region 查找合适的电文
            // 查找合适的电文
            lock (satecmproot)
            {
                // In mode 0 the last in-tolerance record in list order wins; in other modes the
                // one closest in time wins.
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
            // 计算相对BDT周内时间(以后计算中有需判断当前时间与内存中缓存电文时间相对时间)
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
            // Keys are "C" plus the two-digit PRN, e.g. PRN 7 becomes C07. Later records in list
            // order overwrite earlier ones, so each key reports the last stored record's health
            // and a clone of its reference time.
            Dictionary<string, SateEphStatus> ses = new Dictionary<string, SateEphStatus>();
            lock (satecmproot)
            {
                for (int i = 0; i < broadcastEphemeris.Count; i++)
                {
                    SateEphStatus sestatus = new SateEphStatus();
                    sestatus.prn = "C" + broadcastEphemeris[i].ulPRN.ToString("00");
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
        public static List<CMPNav> GetEphData()
        {
            List<CMPNav> dataList = null;
            lock (satecmproot)
            {
                // The copy is a new list over the same record objects, taken under the lock, so
                // callers can iterate it while the store changes.
                dataList = new List<CMPNav>(broadcastEphemeris);
            }
            return dataList;
        }
        /// <summary>
        /// 清空Eph数据
        /// </summary>
        /// <returns></returns>
        public static void ClearEphData()
        {
            lock (satecmproot)
            {
                // Empties the list for all users of the class.
                broadcastEphemeris.Clear();
            }
        }
        #endregion
        #endregion
    }
}
