 namespace GNSSBase.Decode
{
    using GNSSBase.BaseCls;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// 差分数据解析共用函数类
    /// </summary>
    public class CommonDecoding
    {
        public static double P2_5 = 0.03125;
        public static double P2_6 = 0.015625;
        public static double P2_11 = 0.00048828125;
        public static double P2_19 = 1.9073486328125E-06;
        public static double P2_20 = 9.5367431640625E-07;
        public static double P2_24 = 5.9604644775390625E-08;
        public static double P2_27 = 7.4505805969238281E-09;
        public static double P2_29 = 1.8626451492309570E-09;
        public static double P2_30 = 9.3132257461547851E-10;
        public static double P2_31 = 4.6566128730773926E-10;
        public static double P2_33 = 1.1641532182693481E-10;
        public static double P2_39 = 1.818989403545856e-12;
        public static double P2_40 = 9.094947017729280e-13;
        public static double P2_43 = 1.136868377216160e-13;
        public static double P2_50 = 8.88178419700125e-16;
        public static double P2_55 = 2.775557561562891e-17;
        public static double P2_66 = 1.355252715606881e-20;

        // Unit(s):Sec
        public static double[,] LeapSecondsDefault = new double[,]
        {
            {2017, 01, 01, 00, 00, 00, -18}, // Since 30-Dec-2016 the accumulated GPS -UTC time is 18 sec
            {2015, 07, 01, 00, 00, 00, -17}, // Since 30-Jun-2015 the accumulated GPS -UTC time is 17 sec
            {2012, 07, 01, 00, 00, 00, -16}, // Since 30-Jun-2012 the accumulated GPS -UTC time is 16 sec
            {2009, 01, 01, 00, 00, 00, -15}, // Since 31-Dec-2008 the accumulated GPS -UTC time is 15 sec
            {2006, 01, 01, 00, 00, 00, -14}, // Since 31-Dec-2005 the accumulated GPS -UTC time is 14 sec
            {1999, 01, 01, 00, 00, 00, -13}, // Since 01-JAN-1999 the accumulated GPS -UTC time is 13 sec
            {1997, 07, 01, 00, 00, 00, -12}, // Since 30-JUN-1997 the accumulated GPS -UTC time is 12 sec
            {1996, 01, 01, 00, 00, 00, -11}, // Since 31-DEC-1995 the accumulated GPS -UTC time is 11 sec
            {1994, 07, 01, 00, 00, 00, -10}, // Since 30-JUN-1994 the accumulated GPS -UTC time is 10 sec
            {1993, 07, 01, 00, 00, 00, -9},  // Since 30-JUN-1993 the accumulated GPS -UTC time is  9 sec
            {1992, 07, 01, 00, 00, 00, -8},  // Since 30-JUN-1992 the accumulated GPS -UTC time is  8 sec
            {1991, 01, 01, 00, 00, 00, -7},  // Since 31-DEC-1990 the accumulated GPS -UTC time is  7 sec
            {1990, 01, 01, 00, 00, 00, -6},  // Since 31-DEC-1989 the accumulated GPS -UTC time is  6 sec
            {1988, 01, 01, 00, 00, 00, -5},  // Since 01-JAN-1988 the accumulated GPS -UTC time is  5 sec
            {1985, 07, 01, 00, 00, 00, -4},  // Since 01-JUL-1985 the accumulated GPS -UTC time is  4 sec
            {1983, 07, 01, 00, 00, 00, -3},  // Since 01-JUL-1983 the accumulated GPS -UTC time is  3 sec
            {1982, 07, 01, 00, 00, 00, -2},  // Since 01-JUL-1982 the accumulated GPS -UTC time is  2 sec
            {1981, 07, 01, 00, 00, 00, -1}   // Since 30-JUN-1981 the accumulated GPS -UTC time is  1 sec
        };

        /// <summary>
        /// 设置闰秒表
        /// </summary>
        public static double[,] LeapSeconds = LeapSecondsDefault;

        /// <summary>
        /// 根据指定文件读取与设置闰秒表
        /// </summary>
        /// <param name="filename">文件名</param>
        public static void ReadBerneseGPSUTCFile(String filename)
        {
            // - UT0 TO GPS    - RE INTEGRATOR BE
            // GPS-UTC %Y %M %D R .0207580E+013 0.14 .69644609E-202 .128E+03  .280E-02 .300E+01
            // GPS-UTC 1997  07 01 A .1861396E+013 0.14 .47279506E-201 .000E+00  .000E+00 .120E+02

            // GPS-UTC
            // year
            // month
            // day
            // A
            // .1861396E+013 - A0
            // 0.14 - A1
            // .47279506E-201 - A2
            // .000E+00  - T
            // .000E+00  - W
            // .120E+02 - delta Tls
            if (filename.Length == 0 ||
                !File.Exists(filename))
            {
                return;
            }

            FileStream instrm = new FileStream(filename, FileMode.Open);
            StreamReader reader = new StreamReader(instrm);

            Int32 deltaTls = 0;
            Char[] delimiterChars = { ' ' };
            List<Double[]> LeapSceondList = new List<Double[]>();

            try
            {
                while (!reader.EndOfStream)
                {
                    String sLine = reader.ReadLine();
                    String[] splitdata = sLine.Trim().Split(delimiterChars);
                    List<String> list = new List<String>();
                    foreach (String s in splitdata)
                    {
                        if (s.Trim().Length == 0)
                        {
                            continue;
                        }

                        list.Add(s);
                    }

                    splitdata = list.ToArray();
                    if (splitdata.Length >= 7)
                    {
                        // delta Tls
                        // GPS-UTC year month day after +- A0 A1 A2 delt_tls
                        splitdata[0] = splitdata[0].Replace('.', ' ');
                        if (Int32.TryParse(splitdata[0], out deltaTls))
                        {
                            Double[] leapinfo = new Double[7];
                            Double.TryParse(splitdata[1], out leapinfo[0]);
                            Double.TryParse(splitdata[2], out leapinfo[1]);
                            Double.TryParse(splitdata[3], out leapinfo[2]);
                            Double.TryParse(splitdata[4], out leapinfo[3]);
                            Double.TryParse(splitdata[5], out leapinfo[4]);
                            Double.TryParse(splitdata[6], out leapinfo[5]);
                            leapinfo[6] = -deltaTls;
                            LeapSceondList.Add(leapinfo);
                        }
                    }
                }

                if (LeapSceondList.Count > 0)
                {
                    // 0, 1,  2,   3,   4,   5,  6
                    //  total GPST to UTC 
                    CommonDecoding.LeapSeconds = new Double[LeapSceondList.Count, 7];
                    for (Int32 i = 0; i < LeapSceondList.Count; i++)
                    {
                        for (Int32 j = 0; j < 7; j++)
                        {
                            CommonDecoding.LeapSeconds[i, j] = LeapSceondList[i][j];
                        }
                    }
                }

                if (CommonDecoding.LeapSeconds.GetLength(0) == 0)
                {
                    CommonDecoding.LeapSeconds = CommonDecoding.LeapSecondsDefault;
                }
            }
            catch (Exception)
            {
                CommonDecoding.LeapSeconds = CommonDecoding.LeapSecondsDefault;
            }
            finally
            {
                instrm.Close();
                reader.Close();
            }
        }

        /// <summary>
        /// 将GPS时间转换为UTC时间
        /// </summary>
        /// <param name="t">GPS时间</param>
        /// <returns>UTC时间</returns>
        public static GPStime gpst2utc(GPStime t)
        {
            if (t == null)
            {
                return null;
            }

            int i = 0;
            GPStime t1 = new GPStime(t);
            GPStime t2 = new GPStime();
            {
                for (i = 0; i < CommonDecoding.LeapSeconds.GetLength(0); i++)
                {
                    t1 = new GPStime(t);
                    t1 += CommonDecoding.LeapSeconds[i, 6];

                    // GPS-UTC time
                    // year
                    // month
                    // day
                    // hour
                    // minute
                    // second
                    // UTCMinusGpsTime

                    //<Start of Validity UT
                    t2.SetEpoch((Int32)CommonDecoding.LeapSeconds[i, 0], (Int32)CommonDecoding.LeapSeconds[i, 1], (Int32)CommonDecoding.LeapSeconds[i, 2],
                                (Int32)CommonDecoding.LeapSeconds[i, 3], (Int32)CommonDecoding.LeapSeconds[i, 4], CommonDecoding.LeapSeconds[i, 5]);
                    if (t1 - t2 >= 0)
                    {
                        return t1;
                    }
                }

                return t1;
            }
        }

        /// <summary>
        /// 将UTC时间转换为GPS时间
        /// </summary>
        /// <param name="t">UTC时间</param>
        /// <returns>GPS时间</returns>
        public static GPStime utc2gpst(GPStime t)
        {
            if (t == null)
            {
                return null;
            }

            int i = 0;
            GPStime t2 = new GPStime();
            for (i = 0; i < CommonDecoding.LeapSeconds.GetLength(0); i++)
            {
                t2.SetEpoch((Int32)(CommonDecoding.LeapSeconds[i, 0]), (Int32)(CommonDecoding.LeapSeconds[i, 1]), (Int32)(CommonDecoding.LeapSeconds[i, 2]),
                                 (Int32)(CommonDecoding.LeapSeconds[i, 3]), (Int32)(CommonDecoding.LeapSeconds[i, 4]), CommonDecoding.LeapSeconds[i, 5]);
                if (t - t2 >= 0)
                {
                    return t - CommonDecoding.LeapSeconds[i, 6];
                }
            }

            return t;
        }

        /// <summary>
        /// 获取GPSUTC闰秒的总值
        /// </summary>
        /// <param name="t"> GPS时间</param>
        /// <returns></returns>
        public static Double getLeapSecond(GPStime t)
        {
            if (t == null)
            {
                return 0;
            }
            GPStime gpsmin = new GPStime();

            for (Int32 i = 0; i < CommonDecoding.LeapSeconds.GetLength(0); i++)
            {
                // GPS-UTC time
                // year
                // month
                // day
                // hour
                // minute
                // second
                // UTCMinusGpsTime
                gpsmin.SetEpoch((Int32)CommonDecoding.LeapSeconds[i, 0], (Int32)CommonDecoding.LeapSeconds[i, 1], (Int32)CommonDecoding.LeapSeconds[i, 2],
                                (Int32)CommonDecoding.LeapSeconds[i, 3], (Int32)CommonDecoding.LeapSeconds[i, 4], CommonDecoding.LeapSeconds[i, 5]);

                // 以GPS时间为基础确定闰秒时间.
                if (t - gpsmin >= 0)
                {
                    return -CommonDecoding.LeapSeconds[i, 6];
                }
            }

            return 0;
        }

        /// <summary>
        /// 根据指定的字节数组,截取其中指定位置,且指定长度字节数的无符号整数
        /// </summary>
        /// <param name="buff">字节数组</param>
        /// <param name="pos">位置</param>
        /// <param name="len">长度</param>
        /// <returns>无符号整数</returns>
        public static UInt32 getbitu(Byte[] buff, Int32 pos, Int32 len)
        {
            UInt32 bits = 0;
            if (buff == null)
            {
                return 0;
            }

            for (Int32 i = pos; i < pos + len; i++)
            {
                bits = (UInt32)((bits << 1) + ((buff[i / 8] >> (7 - i % 8)) & 1u));
            }

            return bits;
        }

        /// <summary>
        /// 根据指定的字节数组,截取其中指定位置,且指定长度字节数的有符号整数
        /// </summary>
        /// <param name="buff">字节数组</param>
        /// <param name="pos">位置</param>
        /// <param name="len">长度</param>
        /// <returns>有符号整数</returns>
        public static Double getbitg(Byte[] buff, Int32 pos, Int32 len)
        {
            if (buff == null)
            {
                return 0;
            }

            Double value = getbitu(buff, pos + 1, len - 1);
            if (getbitu(buff, pos, 1) == 0)
            {
                return value;
            }

            return -value;
        }

        /// <summary>
        /// GLONASS反算
        /// </summary>
        /// <param name="buff">字节码数组</param>
        /// <param name="glonav">格洛纳斯星历</param>
        /// <returns>1-成功,0-失败</returns>
        public static Int32 decode_glostr(Byte[] buff, ref GLONav glonav)
        {
            if (buff == null)
            {
                return 0;
            }

            if (glonav == null)
            {
                glonav = new GLONav();
            }
            Double tow, tod, tof;
            Int32 hour, minute, second, tb, slot, week;
            Int32 i = 1;
            Int32 C_S2, C_S3, C_S4;
            UInt32 C_S;

            C_S = getbitu(buff, i, 4);
            i += 6;                       /* string number */
            getbitu(buff, i, 2);
            i += 2;                       /* P1 */
            hour = (Int32)getbitu(buff, i, 5);
            i += 5;                       /* tk: hour */
            minute = (Int32)getbitu(buff, i, 6);
            i += 6;                       /* tk: minute */
            second = (Int32)getbitu(buff, i, 1) * 30;
            i += 1;                       /* tk: 30 sec */
            glonav.u = getbitg(buff, i, 24) * P2_20;
            i += 24;                      /* x dot */
            glonav.xls = getbitg(buff, i, 5) * P2_30;
            i += 5;                       /* x dotdot */
            glonav.x = getbitg(buff, i, 27) * P2_11;
            i += 27 + 4;                  /* x */
            C_S2 = (Int32)getbitu(buff, i, 4);
            i += 4;                       /* string number */
            glonav.status = (Int32)getbitu(buff, i, 3);
            i += 3;                       /* Bn */
            getbitu(buff, i, 1);
            i += 1;                       /* P2 */
            tb = (Int32)getbitu(buff, i, 7);
            i += 7 + 5;                   /* tb */
            glonav.v = getbitg(buff, i, 24) * P2_20;
            i += 24;                      /* y dot */
            glonav.yls = getbitg(buff, i, 5) * P2_30;
            i += 5;                       /* y dotdot */
            glonav.y = getbitg(buff, i, 27) * P2_11;
            i += 27 + 4;                  /* y */
            C_S3 = (Int32)getbitu(buff, i, 4);
            i += 4;                       /* string number */
            getbitu(buff, i, 1);
            i += 1;                       /* P3 */
            glonav.GammaN = getbitg(buff, i, 11) * P2_40;
            i += 11 + 1;                  /* gamma_n */
            getbitu(buff, i, 2);
            i += 2;                       /* P */
            getbitu(buff, i, 1);
            i += 1;                       /* ln */
            glonav.w = getbitg(buff, i, 24) * P2_20;
            i += 24;                      /* z dot */
            glonav.zls = getbitg(buff, i, 5) * P2_30;
            i += 5;                       /* z dotdot */
            glonav.z = getbitg(buff, i, 27) * P2_11;
            i += 27 + 4;                  /* z */
            C_S4 = (Int32)getbitu(buff, i, 4);
            i += 4;                       /* string number */
            glonav.TauN = -getbitg(buff, i, 22) * P2_30;
            i += 22;                      /* tau_n */
            getbitg(buff, i, 5);
            i += 5;                       /* delta tau_n */
            glonav.rundays = (Int32)getbitu(buff, i, 5);
            i += 5 + 14;                  /* E_n */
            getbitu(buff, i, 1);
            i += 1;                       /* P4 */
            getbitu(buff, i, 4);
            i += 4 + 3;                   /* F_T */
            getbitu(buff, i, 11);
            i += 11;                      /* N_T */
            slot = (Int32)getbitu(buff, i, 5);
            i += 5;                       /* slot number */
            getbitu(buff, i, 2);          /* M */

            if ((Int32)C_S != 1 || C_S2 != 2 || C_S3 != 3 || C_S4 != 4)
            {
                return 0;
            }

            if (glonav.referenceTime == null)
            {
                return 0;
            }

            GPStime tmptime = new GPStime();
            Double leapsecond = glonav.leapseconds;
            if (leapsecond > 0)
            {
                leapsecond = -leapsecond;
            }

            glonav.prn = slot;

            glonav.channel = 0;
            if (leapsecond != 0.0)
            {
                tmptime = glonav.referenceTime + leapsecond;
            }
            else
            {
                tmptime = gpst2utc(glonav.referenceTime);
            }

            week = tmptime.Week;
            tow = tmptime.Second;
            tod = tow % 86400.0;
            tow -= tod;
            tof = hour * 3600.0 + minute * 60.0 + second - 10800.0;        /* t_k (sec of day,UTC,moscow=UTC+3hr) */
            if (tof < tod - 12 * 3600.0)
            {
                tof += 86400.0;
            }
            else if (tof > tod + 12 * 3600.0)
            {
                tof -= 86400.0;
            }

            glonav.Tk = tof;

            glonav.Tb = tb * 900.0;

            tof = glonav.Tb - 10800.0;
            if (tof < tod - 12 * 3600.0)
            {
                tof += 86400.0;
            }
            else if (tof > tod + 12 * 3600.0)
            {
                tof -= 86400.0;
            }

            glonav.referenceTime = new GPStime(week, tow + tof);

            // 把所有值都赋值给星历
            return 1;
        }

        /// <summary>
        /// Restore GLONASS time
        /// </summary>
        /// <param name="epochobs">Observation epoch</param>
        /// <param name="week">GPS week</param>
        /// <param name="glonav">GLONASS ephemeris</param>
        public static void RestoreGlonassTime(EpochObserv epochobs, Int32 week, ref GLONav glonav)
        {
            if (epochobs == null || glonav == null)
            {
                return;
            }

            Double tow, tod, tof;
            Int32 earlyweek = epochobs.EpochTime.Week;

            if (week > earlyweek)
            {
                earlyweek = week;
            }

            GPStime tempgpstime = new GPStime();
            glonav.referenceTime = epochobs.EpochTime;

            Double leapsecond = glonav.leapseconds;
            if (leapsecond > 0)
            {
                leapsecond = -leapsecond;
            }

            if (leapsecond != 0.0)
            {
                tempgpstime = glonav.referenceTime + leapsecond;
            }
            else
            {
                tempgpstime = gpst2utc(glonav.referenceTime);
            }

            week = tempgpstime.Week;
            tow = tempgpstime.Second;
            tod = tow % 86400.0;
            tow -= tod;

            tof = glonav.Tk - 10800.0;
            if (tof < tod - 12 * 3600.0)
            {
                tof += 86400.0;
            }
            else if (tof > tod + 12 * 3600.0)
            {
                tof -= 86400.0;
            }

            glonav.Tk = tof;

            tof = glonav.Tb - 10800.0;
            if (tof < tod - 12 * 3600.0)
            {
                tof += 86400.0;
            }
            else if (tof > tod + 12 * 3600.0)
            {
                tof -= 86400.0;
            }

            glonav.referenceTime = new GPStime(week, tow + tof);
        }
    }
}
