/*
 * Gathers constants and static helpers for satellite numbering, observation codes and time
 * adjustment, built on GPStime. System constants are single-bit flags, and the per-system PRN
 * ranges fix the layout of one global satellite index that satno builds and satsys takes apart.
 * GetObsCode maps an observation type string to one of the CODE_ numbers. The time helpers resolve
 * an ambiguous broadcast time against a reference GPStime by picking the candidate within half a
 * week or half a day of it. They convert through the mutable static LeapSecond, so changing it
 * affects every later conversion.
 */
using System;



namespace GNSSBase.BaseCls
{
    /// <summary>
    /// 本类仿照RTKLIB C程序中的几个函数，GPS时间增加了小数点，所以比rtklib有所小的变化，但是基本一致
    /// </summary>
    public class RTKLIB_TOOLS
    {
        /* 参照rtkcmn.c 中的void obsindex(obs_t *obs)观测量的分析，
         * 
         * CODE_M_S:调制信号
         * CODE_L_S:导频信号
         * CODE_L_X:调制+导频信号
         */
        #region 系统定义
        //系统标志的查看是通过逐位与进行判断的

        public const int SYS_NONE = 0x00;               //系统未定义
        /// <summary>
        /// Each system owns one bit, so a set of systems is an OR of these values. satno, however,
        /// matches single flags exactly.
        /// </summary>
        public const int SYS_GPS = 0x01;                //GPS系统
        public const int SYS_SBS = 0x02;/* navigation system: SBAS */
        public const int SYS_GLO = 0x04;/* navigation system: GLONASS */
        public const int SYS_GAL = 0x08;/* navigation system: Galileo */
        public const int SYS_QZS = 0x10;/* navigation system: QZSS */
        public const int SYS_CMP = 0x20;/* navigation system: BeiDou */
        public const int SYS_LEO = 0x40;/* navigation system: LEO */
        /// <summary>
        /// Sets all eight low bits, including 0x80, which no system here uses.
        /// </summary>
        public const int SYS_ALL = 0xFF;/* navigation system: all */

        /// <summary>
        /// PRN ranges are inclusive at both ends; satno returns 0 for any PRN outside its system's
        /// range.
        /// </summary>
        public const int MINPRNGPS = 1;                 //系统最小PRN
        public const int MAXPRNGPS = 32;                //系统最大PRN
        /// <summary>
        /// Counts per system are GPS 32, GLONASS 24, Galileo 27, QZSS 7, BeiDou 35, LEO 10 and SBAS
        /// 23; together they set the offsets of the global index.
        /// </summary>
        public const int NSATGPS = (MAXPRNGPS - MINPRNGPS + 1);  //卫星数
        public const int NSYSGPS = 1;

        public const int MINPRNGLO = 1;
        public const int MAXPRNGLO = 24;
        public const int NSATGLO = (MAXPRNGLO - MINPRNGLO + 1);
        public const int NSYSGLO = 1;

        public const int MINPRNGAL = 1;
        public const int MAXPRNGAL = 27;
        public const int NSATGAL = MAXPRNGAL - MINPRNGAL + 1;
        public const int NSYSGAL = 1;

        public const int MINPRNQZS = 1;
        public const int MAXPRNQZS = 7;
        public const int MINPRNQZS_S = 183;
        public const int MAXPRNQZS_S = 189;
        public const int NSATQZS = (MAXPRNQZS - MINPRNQZS + 1);
        public const int NSYSQZS = 1;

        public const int MINPRNCMP = 1;
        public const int MAXPRNCMP = 35;
        public const int NSATCMP = MAXPRNCMP - MINPRNCMP + 1;
        public const int NSYSCMP = 1;

        public const int MINPRNLEO = 1;
        public const int MAXPRNLEO = 10;
        public const int NSATLEO = MAXPRNLEO - MINPRNLEO + 1;
        public const int NSYSLEO = 1;

        /// <summary>
        /// SBAS PRNs do not start at 1, so satno subtracts MINPRNSBS and satsys adds it back.
        /// </summary>
        public const int MINPRNSBS = 120;
        public const int MAXPRNSBS = 142;
        public const int NSATSBS = MAXPRNSBS - MINPRNSBS + 1;     

        /// <summary>
        /// Counts six systems; SBAS has no NSYS constant and is not included.
        /// </summary>
        public const int NSYS = NSYSGPS + NSYSGLO + NSYSGAL + NSYSQZS + NSYSCMP + NSYSLEO;

        /// <summary>
        /// 32+24+27+7+35+23+10 = 158, the highest index satno can return and the upper bound satsys
        /// accepts.
        /// </summary>
        public const int MAXSAT=(NSATGPS + NSATGLO + NSATGAL   + NSATQZS + NSATCMP + NSATSBS + NSATLEO);
        #endregion

        #region 观测数据
        //观测码加载
        //注：这部分需根据广播星历数据文件中对卫星观测量的分类来定义

        public const short CODE_NONE = 0;
        public const short CODE_L1C = 1;                //C/A
        public const short CODE_L1P = 2;
        public const short CODE_L1W = 3;
        public const short CODE_L1Y = 4;
        public const short CODE_L1M = 5;
        public const short CODE_L1N = 6;
        public const short CODE_L1S = 7;
        public const short CODE_L1L = 8;
        public const short CODE_L1E = 9;
        public const short CODE_L1A = 10;
        public const short CODE_L1B = 11;
        public const short CODE_L1X = 12;       //data + pilot
        public const short CODE_L1Z = 13;       //data + pilot
        public const short CODE_L2C = 14;
        public const short CODE_L2D = 15;
        public const short CODE_L2S = 16;       //L2C(L)
        public const short CODE_L2L = 17;       //L2C(M)
        public const short CODE_L2X = 18;       //L2C(M+L)
        public const short CODE_L2P = 19;
        public const short CODE_L2W = 20;
        public const short CODE_L2Y = 21;
        public const short CODE_L2M = 22;
        public const short CODE_L2N = 23;
        public const short CODE_L5I = 24;
        public const short CODE_L5Q = 25;
        public const short CODE_L5X = 26;       //data + pilot
        public const short CODE_L7I = 27;       //L7B
        public const short CODE_L7Q = 28;       //L7Q
        public const short CODE_L7X = 29;       //L7B + L7Q
        public const short CODE_L6A = 30;
        public const short CODE_L6B = 31;
        public const short CODE_L6C = 32;
        public const short CODE_L6X = 33;       //data + pilot
        public const short CODE_L6Z = 34;       //data + pilot
        public const short CODE_L6S = 35;
        public const short CODE_L6L = 36;
        public const short CODE_L8I = 37;       //data + pilot
        public const short CODE_L8Q = 38;       //data + pilot
        public const short CODE_L8X = 39;       //data + pilot
        public const short CODE_L2I = 40;       //B1'
        public const short CODE_L2Q = 41;       //B1'
        public const short CODE_L6I = 42;       //B3'
        public const short CODE_L6Q = 43;       //B3'
        public const short CODE_L3I = 44;       //G3
        public const short CODE_L3Q = 45;       //G3
        public const short CODE_L3X = 46;       //G3 I Data + pilot                          
        public const short CODE_L1I = 47;       //B1'
        public const short CODE_L1Q = 48;       //B1'
        public const short CODE_L5D = 49;       //data,page-off
        public const short CODE_L5P = 50;       //pilot,page-on
        public const short CODE_L5Z = 51;       //data + pilot
        public const short CODE_L6E = 52;       //LEX pilot
        public const short CODE_L7D = 53;      //E5b Data
        public const short CODE_L7P = 54;      //E5b pilot
        public const short CODE_L7Z = 55;      //E5b data + pilot
        public const short CODE_L1D = 56;
        public const short CODE_L8D = 57;
        public const short CODE_L8P = 58;
        /// <summary>
        /// Codes run from 1 to 58 without gaps, so MAXCODE equals the highest code.
        /// </summary>
        public const short MAXCODE = 58;


        //观测数据类型及载波码序列(观测数据的类型二个字符)
        public static short GetObsCode(string obstype)
        {

            // Stays CODE_NONE when the remaining characters match no case.
            short code = RTKLIB_TOOLS.CODE_NONE;
            // Drops the first character and keeps the rest, so "C1C" and "L1C" both give "1C" and
            // CODE_L1C, and "L5Q" gives CODE_L5Q (25). ToUpper makes the match case-insensitive.
            // An empty string makes Substring throw ArgumentOutOfRangeException, null throws
            // NullReferenceException, and a one-character string becomes empty and returns
            // CODE_NONE.
            string _obsstype = obstype.Substring(1).ToUpper().Trim();
            switch (_obsstype)
            {

                case "1C":
                    code = RTKLIB_TOOLS.CODE_L1C;
                    break;
                case "1P":
                    code = RTKLIB_TOOLS.CODE_L1P;
                    break;
                case "1W":
                    code = RTKLIB_TOOLS.CODE_L1W;
                    break;
                case "1Y":
                    code = RTKLIB_TOOLS.CODE_L1Y;
                    break;
                case "1M":
                    code = RTKLIB_TOOLS.CODE_L1M;
                    break;
                case "1N":
                    code = RTKLIB_TOOLS.CODE_L1N;
                    break;
                case "1S":
                    code = RTKLIB_TOOLS.CODE_L1S;
                    break;
                case "1L":
                    code = RTKLIB_TOOLS.CODE_L1L;
                    break;
                case "1E":
                    code = RTKLIB_TOOLS.CODE_L1E;
                    break;

                case "1A":
                    code = RTKLIB_TOOLS.CODE_L1A;
                    break;
                case "1B":
                    code = RTKLIB_TOOLS.CODE_L1B;
                    break;
                case "1X":
                    code = RTKLIB_TOOLS.CODE_L1X;
                    break;
                case "1Z":
                    code = RTKLIB_TOOLS.CODE_L1Z;
                    break;
                case "2C":
                    code = RTKLIB_TOOLS.CODE_L2C;
                    break;
                case "2D":
                    code = RTKLIB_TOOLS.CODE_L2D;
                    break;
                case "2S":
                    code = RTKLIB_TOOLS.CODE_L2S;
                    break;

                case "2L":
                    code = RTKLIB_TOOLS.CODE_L2L;
                    break;
                case "2X":
                    code = RTKLIB_TOOLS.CODE_L2X;
                    break;
                case "2P":
                    code = RTKLIB_TOOLS.CODE_L2P;
                    break;
                case "2W":
                    code = RTKLIB_TOOLS.CODE_L2W;
                    break;
                case "2Y":
                    code = RTKLIB_TOOLS.CODE_L2Y;
                    break;

                case "2M":
                    code = RTKLIB_TOOLS.CODE_L2M;
                    break;
                case "2N":
                    code = RTKLIB_TOOLS.CODE_L2N;
                    break;
                case "5I":
                    code = RTKLIB_TOOLS.CODE_L5I;
                    break;
                case "5Q":
                    code = RTKLIB_TOOLS.CODE_L5Q;
                    break;
                case "5X":
                    code = RTKLIB_TOOLS.CODE_L5X;
                    break;
                case "7I":
                    code = RTKLIB_TOOLS.CODE_L7I;
                    break;
                case "7Q":
                    code = RTKLIB_TOOLS.CODE_L7Q;
                    break;

                case "7X":
                    code = RTKLIB_TOOLS.CODE_L7X;
                    break;
                case "6A":
                    code = RTKLIB_TOOLS.CODE_L6A;
                    break;
                case "6B":
                    code = RTKLIB_TOOLS.CODE_L6B;
                    break;
                case "6C":
                    code = RTKLIB_TOOLS.CODE_L6C;
                    break;
                case "6X":
                    code = RTKLIB_TOOLS.CODE_L6X;
                    break;
                case "6Z":
                    code = RTKLIB_TOOLS.CODE_L6Z;
                    break;
                case "6S":
                    code = RTKLIB_TOOLS.CODE_L6S;
                    break;

                case "6L":
                    code = RTKLIB_TOOLS.CODE_L6L;
                    break;
                case "8I":
                    code = RTKLIB_TOOLS.CODE_L8I;
                    break;
                case "8Q":
                    code = RTKLIB_TOOLS.CODE_L8Q;
                    break;
                case "8X":
                    code = RTKLIB_TOOLS.CODE_L8X;
                    break;
                case "2I":
                    code = RTKLIB_TOOLS.CODE_L2I;
                    break;
                case "2Q":
                    code = RTKLIB_TOOLS.CODE_L2Q;
                    break;
                case "6I":
                    code = RTKLIB_TOOLS.CODE_L6I;
                    break;

                case "6Q":
                    code = RTKLIB_TOOLS.CODE_L6Q;
                    break;
                case "3I":
                    code = RTKLIB_TOOLS.CODE_L3I;
                    break;
                case "3Q":
                    code = RTKLIB_TOOLS.CODE_L3Q;
                    break;
                case "3X":
                    code = RTKLIB_TOOLS.CODE_L3X;
                    break;
                case "1I":
                    code = RTKLIB_TOOLS.CODE_L1I;
                    break;
                case "1Q":
                    code = RTKLIB_TOOLS.CODE_L1Q;
                    break;
                case "5D":
                    code = RTKLIB_TOOLS.CODE_L5D;
                    break;
                case "5P":
                    code = RTKLIB_TOOLS.CODE_L5P;
                    break;
                case "5Z":
                    code = RTKLIB_TOOLS.CODE_L5Z;
                    break;
                case "6E":
                    code = RTKLIB_TOOLS.CODE_L6E;
                    break;
                case "7D":
                    code = RTKLIB_TOOLS.CODE_L7D;
                    break;
                case "7P":
                    code = RTKLIB_TOOLS.CODE_L7P;
                    break;
                case "7Z":
                    code = RTKLIB_TOOLS.CODE_L7Z;
                    break;
                case "1D":
                    code = RTKLIB_TOOLS.CODE_L1D;
                    break;
                case "8D":
                    code = RTKLIB_TOOLS.CODE_L8D;
                    break;
                case "8P":
                    code = RTKLIB_TOOLS.CODE_L8P;
                    break;
            }


            return code;
        }
        #endregion

        #region 辅助函数

        /// <summary>
        /// 获得卫星的全局编号，相当于顺序的年积日,0表示没有
        /// </summary>
        /// <param name="sys">卫星系统定义</param>
        /// <param name="prn">卫星prn</param>
        /// <returns>卫星全局编号，0表示错误返回</returns>
        
        public static int satno(int sys,int prn)
        {
            // Non-positive PRNs are rejected before the system is looked at.
            if (prn <= 0) return 0;
            // Exact match on the flag value, so a combined mask such as SYS_GPS|SYS_GLO reaches
            // default and returns 0.
            switch (sys)
            {

                    //GPS的编号为1--32
                case SYS_GPS:
                    if (prn < MINPRNGPS || MAXPRNGPS < prn)     return 0;
                    else                                        return prn - MINPRNGPS + 1;
                    //Glonass的编号为32+1--32+24
                case SYS_GLO:
                    if (prn < MINPRNGLO || MAXPRNGLO < prn)     return 0;
                    else                                        return NSATGPS + prn - 1 +1;
                    //Galileo的编号为32+24+1--32+24+27
                case SYS_GAL:
                    if (prn < MINPRNGAL || MAXPRNGAL < prn)     return 0;
                    else                                        return NSATGPS + NSATGLO + prn - 1 +1;
                    //QZSS的编号为32+24+27+1--32+24+27+7
                case SYS_QZS:
                    if (prn<MINPRNQZS || MAXPRNQZS < prn)       return 0;
                    else                                        return NSATGPS + NSATGLO + NSATGAL + prn - 1 +1;
                    //CMP的编号为32+24+27+7+1--32+24+27+7+35
                case SYS_CMP:
                    // Example: BeiDou PRN 5 gives 32+24+27+7+5 = 95.
                    if (prn < MINPRNCMP || MAXPRNCMP < prn)     return 0;
                    else                                        return NSATGPS + NSATGLO + NSATGAL  + NSATQZS + prn - 1 +1;
                    //Leo的编号为32+24+27+7+35+1--32+24+27+7+35+10
                case SYS_LEO:
                    if (prn < MINPRNLEO || MAXPRNLEO < prn)     return 0;
                    else                                        return NSATGPS + NSATGLO + NSATGAL + NSATQZS + NSATCMP + prn - 1 +1;
                    //SBAS的编号为32+24+27+7+35+10+1--32+24+27+7+35+10+23
                case SYS_SBS:
                    // PRN 120 maps to 136 and PRN 142 to 158, the last global index.
                    if (prn < MINPRNSBS || MAXPRNSBS < prn)     return 0;
                    else                                        return NSATGPS + NSATGLO + NSATGAL + NSATQZS + NSATCMP+NSATLEO + prn - MINPRNSBS + 1;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 输入卫星序号，获得卫星系统，和在本系统中的序列
        /// </summary>
        /// <param name="sat">卫星全局编号</param>
        /// <param name="prn">返回卫星本系统编号</param>
        /// <returns>卫星系统定义</returns>
        public static int satsys(int sat, ref int prn)
        {
            // Peels off each system's block in index order. The (sat -= ...) inside each condition
            // leaves sat relative to the next block, so the branches must keep this order.
            // Example: 95 becomes 63, 39, 12 and then 5, which lies within 35, giving SYS_CMP and
            // prn 5.
            int sys=SYS_NONE;
            // Out-of-range input leaves sys as SYS_NONE and makes prn 0.
            if (sat <= 0 || MAXSAT < sat)
                sat = 0;
            else if (sat <= NSATGPS)
            {
                sys = SYS_GPS;
                prn = sat;
            }
            else if ((sat -= NSATGPS) <= NSATGLO)
            {
                sys = SYS_GLO;
                prn = sat;
            }
            else if ((sat -= NSATGLO) <= NSATGAL)
            {
                sys = SYS_GAL; prn = sat;
            }
            else if ((sat -= NSATGAL) <= NSATQZS)
            {
                sys = SYS_QZS; prn = sat;
            }
            else if ((sat -= NSATQZS) <= NSATCMP)
            {
                sys = SYS_CMP; prn = sat;
            }
            else if ((sat -= NSATCMP) <= NSATLEO)
            {
                sys = SYS_LEO; prn = sat;
            }
            else if ((sat -= NSATLEO) <= NSATSBS)
            {
                // Turns the block offset back into a real SBAS PRN: offset 1 becomes 120.
                sys = SYS_SBS; sat += MINPRNSBS - 1;
            }
            else sat = 0;
            // prn is set from sat here in every case, so it ends as 0 for invalid input.
            prn = sat;
            return sys;
        }
        /// <summary>
        /// UTC时间转换到GPS
        /// </summary>
        /// <param name="t">UTC时间</param>
        /// <returns>GPS时间</returns>
        public static GPStime utc2gpst(GPStime t)
        {
          // Adds LeapSecond seconds through GPStime's + operator, which normalizes the week:
          // (2000, 604790) plus 18 becomes (2001, 8). A new object is returned and t is not
          // changed.
          return t+LeapSecond ;
        }
        /// <summary>
        /// GPS1980时间开始的周数与周内时间
        /// </summary>
        /// <param name="week">周数</param>
        /// <param name="sec">周内时间</param>
        /// <returns>GPS时间类型</returns>
        public static GPStime gpst2time(int week, double sec)
        {
            // The normalizing constructor moves whole weeks out of an out-of-range sec.
            return new GPStime(week, sec);
        }
        /// <summary>
        /// 时间获得周数与周内时间
        /// </summary>
        /// <param name="t">GPS时间</param>
        /// <param name="week">输出周数</param>
        /// <returns>周内时间</returns>
        public static double time2gpst(GPStime t,ref int week)
        {
            // Returns the stored fields as they are, without normalizing.
            week = t.Week;
            return t.Second;
        }
        /// <summary>
        /// 用星历中的周信息修正观测值中的周信息
        /// 功能：用星历中的周信息修正观测值中的周信息
        /// 输入：_time GPS时间  tow 广播星历周内时间
        /// 输出：GPS时间
        /// 返回：无
        /// 
        /// </summary>
        /// <param name="_time"></param>
        /// <param name="tow"></param>
        public static void adjweek(ref GPStime _time, double tow)
        {
            // Week 0 with a near-zero second counts as unset and is replaced with the current UTC
            // clock through the datetime setter, on the object the caller passed.
            if (_time.Week == 0 && _time.Second < 0.0000001)
            { 
                _time.datetime = DateTime.UtcNow;
            }
            int week=_time.Week;
            double tt = _time.Second;
            // Picks the tow candidate within half a week (302400 s) of the reference second.
            // Example: a reference Second of 10 and tow 604000 give tow -800, the end of the
            // previous week. Week is not changed, so Second can end up negative or at 604800 or
            // more.
            if (tow < tt - 302400.0) tow += 604800.0;
            else if (tow > tt + 302400.0) tow -= 604800.0;
              // Only Second is replaced, in place, so every holder of the same reference sees the
              // change.
              _time.Second = tow;
        }
        /// <summary>
        /// Remainder with the sign of a, computed as b times the fractional part of a/b:
        /// fmod(100000, 86400) is 13600. A negative b returns a unchanged.
        /// </summary>
        private static double fmod(double a, double b)
        {
            if (b < 0) return a;
            return (b * (a / b - (int)(a / b)));
        }
        /// <summary>
        /// 用GLONASS星历中的日内时间修正观测时间的日内秒数
        /// </summary>
        /// <param name="_time">观测值时间，修正后返回</param>
        /// <param name="tod">广播星历中的日内秒数</param>
        public static void adjday_glot(ref GPStime _time, double tod)
        {
            /* if time diff between sat clock and gtime is more than 12 hr,
            correct sat clock */
            GPStime gloTime;
            double tt, diff;
            int week = 0;

            // Same unset rule as adjweek, applied before any shift.
            if (_time.Week == 0 && _time.Second < 0.0000001)
            {
                _time.datetime = DateTime.UtcNow;
            }
            // Shifts by 10800 s (three hours) before working in days; the shift is removed again
            // at the end.
            gloTime=_time+(10800.0);
            // week comes from the shifted time, so a shift across the week end uses the new week.
            tt=time2gpst(gloTime,ref week);
            // diff is the seconds into the current day of the shifted time, and tt becomes the
            // start of that day.
            diff= fmod(tt, 86400.0);
            tt -= diff;
            // tod is moved by a whole day so that it lies within 12 hours of diff.
            if (tod < diff - 43200.0) tod += 86400.0;
            else if (tod > diff + 43200.0) tod -= 86400.0;
           gloTime=gpst2time(week, tt + tod);
            // Example: (2000, 90000) shifts to 100800, giving diff 14400 and day start 86400. tod
            // 80000 exceeds 57600, so it becomes -6400, giving (2000, 80000). Removing the shift
            // gives 69200, and adding 18 leap seconds gives 69218. _time is replaced with a new
            // object.
            _time = utc2gpst(gloTime - (10800.0));
        }
        /// <summary>
        /// Also uses a day of week. With dow up to 7, the week second dow*86400 + tod is placed
        /// within half a week of the reference. A larger dow falls back to the day-only resolution
        /// of adjday_glot. Both paths end with the same shift removal and leap-second addition.
        /// </summary>
        public static void adjday_glot_msm(ref GPStime _time, double tod,ulong dow)
        {
            /* if time diff between sat clock and gtime is more than 12 hr,
            correct sat clock */
            GPStime gloTime;
            double tt1, tt, diff;
            int week=0;

            if (_time.Week == 0 && _time.Second < 0.0000001)
            {
                _time.datetime =DateTime.UtcNow ;
            }
            gloTime=_time+(10800.0);
            if (dow < 0 || 7 < dow)
            {
                tt = time2gpst(gloTime, ref week);
                diff = fmod(tt, 86400.0);
                tt -= diff;
                if (tod < diff - 43200.0) tod += 86400.0;
                else if (tod > diff + 43200.0) tod -= 86400.0;
                gloTime = gpst2time(week, tt + tod);
            }
            else
            {
                (tt1) = time2gpst(gloTime,ref week);
                // Example: reference week second 600000, dow 0 and tod 3600 give 3600. That is
                // more than half a week behind, so it becomes 608400, and gpst2time carries it
                // into the next week as second 3600.
                tt = dow * 86400.0 + tod;
                if (tt < tt1 - 302400.0) tt += 604800.0;
          else if (tt > tt1 + 302400.0) tt -= 604800.0;
                gloTime = gpst2time(week, tt);
            }
            // The subtraction normalizes, so removing three hours from second 3600 borrows back
            // into the previous week before the leap seconds are added.
            _time = utc2gpst((gloTime - (10800.0)));
        }

        #endregion

        #region 常量
        //闰秒参数
        public static int LeapSecond = 18;
        #endregion
    }
}
