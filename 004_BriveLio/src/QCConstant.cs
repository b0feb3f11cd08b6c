/*
 * Holds the physical, ellipsoid and signal constants shared by GPS, BeiDou and GLONASS quality
 * checks, plus helpers that work out GLONASS frequencies and wavelengths from a channel number.
 * All fields are static readonly and are set once, in declaration order. Derived values such as
 * wavelengths and combination coefficients must therefore stay below the constants they read, or
 * they would be computed from zero.
 */
using System;

namespace BriveLio
{
    public class QCConstant
    {
        public static readonly double C = 299792458.0;                                  //光速(m/s)
        public static readonly double cf1 = 1.561098e9;                            //北斗一频点1数值
        public static readonly double cf2 = 1.20714e9;                               //北斗一频点2数值
        /// <summary>
        /// Wavelength is C divided by frequency, for example 299792458 / 1.561098e9 ≈ 0.19204 m.
        /// </summary>
        public static readonly double cl1 = C / cf1;                               //电磁波波长一频点1(m)
        public static readonly double cl2 = C / cf2;                               //电磁波波长一频点2(m)
        public static readonly double GG = 1.2833333333333334;                       //GPS时间对恒星时
        public static readonly double gf1 = 1.57542e9;                                  //GPS频率1
        public static readonly double gf2 = 1.2276e9;                                   //GPS频率2
        public static readonly double gl1 = C / gf1;                               //电磁波波长一GPS频率1(m)
        public static readonly double gl2 = C / gf2;                               //电磁波波长一GPS频率2(m)
        public static readonly double we = 7.2921151467E-5;  	                   // 地球自转角速度(rad/sec)
        public static readonly double GM = 3.986004418E+14;                            // 地球引力常数(m*m*m/sec*sec)
        public static readonly double J0_2 = -1.0826257E-3;                            // (J3/J2)
        public static readonly double a = 6378137;                                    //长半轴 (WGS-84)
        public static readonly double GMK = 398600.44;
        public static readonly double aPz90K = 6378.136;
        public static readonly double f = 1 / 298.257223563;		                  //WGS-84地球椭球体扁率
        /// <summary>
        /// The ionosphere-free coefficients are f1²/(f1²−f2²) and f2²/(f1²−f2²), so the first minus
        /// the second is always 1. For GPS this gives about 2.5457 and 1.5457.
        /// </summary>
        public static readonly double gcoef1 = Math.Pow(gf1, 2) / (Math.Pow(gf1, 2) - Math.Pow(gf2, 2));      //定义无电离层组合时L1、L2的系数
        public static readonly double gcoef2 = Math.Pow(gf2, 2) / (Math.Pow(gf1, 2) - Math.Pow(gf2, 2));      //定义无电离层组合时L1、L2的系数
        public static readonly double bcoef1 = Math.Pow(cf1, 2) / (Math.Pow(cf1, 2) - Math.Pow(cf2, 2));      //定义无电离层组合时L1、L2的系数
        public static readonly double bcoef2 = Math.Pow(cf2, 2) / (Math.Pow(cf1, 2) - Math.Pow(cf2, 2));      //定义无电离层组合时L1、L2的系数
        /// <summary>
        /// This is the squared frequency ratio, which equals coef1/coef2. It is about 1.6469 for
        /// GPS and 1.6724 for BeiDou.
        /// </summary>
        public static readonly double galpha = Math.Pow(gf1, 2) / Math.Pow(gf2, 2);
        public static readonly double balpha = Math.Pow(cf1, 2) / Math.Pow(cf2, 2);

        public static readonly double GLO_FREQU_L1_BASE = 1.602E9;       //	Hz	L1 基准载波频率
        public static readonly double GLO_FREQU_L2_BASE = 1.246E9;       //	Hz	L2 基准载波频率
        public static readonly double GLO_FREQU_L1_STEP = 0.5625E6;      //	Hz	L1 频率间隔
        public static readonly double GLO_FREQU_L2_STEP = 0.4375E6;      //	Hz	L2 频率间隔

        /// <summary>
        /// The channel may be negative. For example, channel -7 gives 1.602e9 − 7·0.5625e6 =
        /// 1.5980625e9 Hz, which is about 0.1876 m.
        /// </summary>
        public static double GLO_WAVELENGTH_L1(int channel)
        {
            return (C / (GLO_FREQU_L1_BASE + GLO_FREQU_L1_STEP * channel));
        }
        public static double GLO_WAVELENGTH_L2(int channel)
        {
            return (C / (GLO_FREQU_L2_BASE + GLO_FREQU_L2_STEP * channel));
        }

        ///<summary>
        /// 计算GLO的L1频率
        ///</summary>
        ///<returns></returns>
        public static double GLO_FREQU_L1(int channel)
        {
            return (GLO_FREQU_L1_BASE + GLO_FREQU_L1_STEP * channel);
        }

        ///<summary>
        /// 计算GLO的L2频率
        ///</summary>
        ///<returns></returns>
        public static double GLO_FREQU_L2(int channel)
        {
            return (GLO_FREQU_L2_BASE + GLO_FREQU_L2_STEP * channel);
        }

        ///<summary>
        /// 计算GLO的系数
        ///</summary>
        ///<returns></returns>
        public static double GLO_ALPHA(int channel)
        {
            // Both the base frequencies and the steps are in the ratio 9/7, so this returns (9/7)²
            // = 81/49 ≈ 1.6531 for every channel.
            return Math.Pow(GLO_FREQU_L1(channel), 2) / Math.Pow(GLO_FREQU_L2(channel), 2);
        }
    }

}
