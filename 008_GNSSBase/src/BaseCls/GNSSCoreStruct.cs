/*
 * Declares receiver and data-format codes, plus two serializable header structs with identical
 * fields: coefficients A0–B3, UTC parameters and a leap-second count. The structs only hold
 * values, and System supplies the Serializable attribute.
 */
using System;

namespace GNSSBase.BaseCls
{
    public enum ReceiverCodeType
    {
        TRIMBLE,
        NOVATEL,
        RTCM3,
        UNICORE,
        TOPCON,
        VELBEVAN,
        HUACECOM,
        HEMISPHERE,
        COMNAV,
        HUACEBU,
        ASHTECH,
        RTCM2,
        HUACEHRC,
        QX,
        ASHTECHMB2,
        SEPTENTRIO,
        UNICORE4B0,
        UBLOX,
        JAVAD,
        CMR,
        HAIGE,
        /// <summary>
        /// RINEX is pinned to 30, so the values 21 to 29 are unassigned. HAIGE is 20, and the
        /// members after RINEX continue from 31.
        /// </summary>
        RINEX = 30,
        GNSSLOGGER,
        VELBEVAN_HRC,
        VELBEVAN_NV08C,
        NV08,
        GARVIVEX_N72,
        GARVIVEX_I80,
        GARVIVEX_I70,
        GARVIVEX_X90,
        GARVIVEX_X91,
        GARVIVEX_X900,
        GARVIVEX_X91PLUS,
    }

    [Serializable]
    public struct CFileHeader
    {
        public double A0;
        public double A1;
        public double A2;
        public double A3;
        public double B0;
        public double B1;
        public double B2;
        public double B3;
        public double UTC_A0;
        public double UTC_A1;
        public ulong UTC_T;
        public int UTC_W;
        public double LeapSeconds;
    }

    /// <summary>
    /// NFileHeader has the same layout as CFileHeader but is a separate type, so converting between
    /// them means copying each field.
    /// </summary>
    [Serializable]
    public struct NFileHeader
    {
        public double A0;
        public double A1;
        public double A2;
        public double A3;
        public double B0;
        public double B1;
        public double B2;
        public double B3;
        public double UTC_A0;
        public double UTC_A1;
        public ulong UTC_T;
        public int UTC_W;
        public double LeapSeconds;
    }


}
