/*
 * Shared constants and static helpers for multi-system GNSS work: signal frequencies and
 * wavelengths, earth and time constants, satellite numbering conversions, GLONASS-named channel
 * frequencies and time-of-day, azimuth, residual weighting, and probability distributions with
 * their inverses. Two satellite numbering schemes exist side by side. Sat2No, GetSatSys, GetSatPrn
 * and GetSatPrn_I share a one-based scheme ordered by system number 0..5, with gaps between
 * blocks. Prn2SatIdx builds a dense zero-based index in a different system order, so numbers from
 * one scheme must not be passed to the other. re_chi2 and re_t start from re_norm and refine by
 * Newton steps on chi2 and t, which return a CDF and report a density for the step. Static fields
 * initialize in textual order, so the GLONASS tables rely on the base and step fields declared
 * above them.
 */
namespace GNSSBase.BaseCls
{
    using System;

    public class Constant
    {
        public const double C = 299792458.0;
        public const double NZ = 1E-20;
        public const double D2R = 0.017453292519943295;
        public const double R2D = 57.295779513082323;
        /// <summary>
        /// Count of the system numbers 0..5 below. These numbers are the sys arguments of
        /// Prn2SatIdx and Sat2No and the results of GetSatSys.
        /// </summary>
        public const int SysNum = 6;
        public const int gpssysm = 0;
        public const int glosysm = 1;
        public const int bdssysm = 2;
        public const int galsysm = 3;
        public const int sbssysm = 4;
        public const int qzssysm = 5;
        /// <summary>
        /// Block sizes of the one-based scheme used by Sat2No, GetSatSys, GetSatPrn and
        /// GetSatPrn_I. Each is one more than the largest PRN its block holds, and the six add up
        /// to GNSSTotalNumber (33+28+64+37+40+11 = 213).
        /// </summary>
        public const int satelliteTotalNumber = 0x21;
        public const int GlosatelliteTotalNumber = 0x1c;
        public const int CMPsatelliteTotalNumber = 0x40;
        public const int GalileosatelliteTotalNumber = 0x25;
        public const int sbasTotalNumber = 40;
        public const int qzssTotalNumber = 11;
        public const int GNSSTotalNumber = 0xd5;
        /// <summary>
        /// Largest PRN per system in the zero-based index of Prn2SatIdx. Their sum
        /// 32+27+63+36+10+39 = 207 is NSATGNSS, so valid indices run 0..206.
        /// </summary>
        public const int NSATGPS = 0x20;
        public const int NSATGLO = 0x1b;
        public const int NSATCMP = 0x3f;
        public const int NSATGAL = 0x24;
        public const int NSATQZS = 10;
        public const int NSATSBS = 0x27;
        public const int NSATGNSS = 0xcf;
        public const double F1 = 1575420000.0;
        public const double F2 = 1227600000.0;
        public const double F5 = 1176450000.0;
        public const double F7 = 1207140000.0;
        public const double F6 = 1278750000.0;
        public const double F8 = 1191795000.0;
        /// <summary>
        /// Each Bn equals C / Fn, e.g. B1 = 299792458 / 1575420000 ≈ 0.19029. These are literals,
        /// not expressions, so a changed frequency needs its B changed by hand.
        /// </summary>
        public const double B1 = 0.1902936727983649;
        public const double B2 = 0.2442102134245683;
        public const double B5 = 0.254828048790854;
        public const double B7 = 0.2483493695843067;
        public const double B6 = 0.2344418048875855;
        public const double B8 = 0.251547000952345;
        public const double F1_CMP = 1561098000.0;
        public const double F2_CMP = 1207140000.0;
        public const double F5_CMP = 1268520000.0;
        /// <summary>
        /// Same rule as above: B*_CMP = C / F*_CMP, e.g. B5_CMP = C / 1268520000 ≈ 0.23633.
        /// </summary>
        public const double B1_CMP = 0.19203948631027648;
        public const double B2_CMP = 0.2483493695843067;
        public const double B5_CMP = 0.2363324646044209;
        /// <summary>
        /// The _BD3 frequencies and wavelengths repeat F1, F5, F8, F7 and their B values exactly.
        /// </summary>
        public const double F1_BD3 = 1575420000.0;
        public const double F5_BD3 = 1176450000.0;
        public const double F8_BD3 = 1191795000.0;
        public const double F7_BD3 = 1207140000.0;
        public const double B1_BD3 = 0.1902936727983649;
        public const double B5_BD3 = 0.254828048790854;
        public const double B8_BD3 = 0.251547000952345;
        public const double B7_BD3 = 0.2483493695843067;
        /// <summary>
        /// Equals C / (F5_CMP − F2_CMP) = C / 61380000 ≈ 4.884.
        /// </summary>
        public const double Bw32_CMP = 4.884204268491366;
        public const double machineDelay = 0.0;
        /// <summary>
        /// Hex counts: 604800, 86400 and 3600 seconds, 1440 minutes, 24 hours.
        /// </summary>
        public const int secondsNumberOfAWeek = 0x93a80;
        public const int secondsNumberOfADay = 0x15180;
        public const int secondsNumberOfAHour = 0xe10;
        public const int minutesNumberOfADay = 0x5a0;
        public const int hoursNumberOfADay = 0x18;
        public const double GM = 398600500000000.0;
        public const double we = 7.2921151467E-05;
        public const double C2 = -0.00048416685;
        public const double f = 0.0033528106647474805;
        /// <summary>
        /// ee = f·(2 − f), using f from the line above.
        /// </summary>
        public const double ee = 0.0066943799901413165;
        public const double A = 6378137.0;
        public const double FR = -4.442807633E-10;
        /// <summary>
        /// GLO_Ae is 6378.136 where A is 6378137.0, and GLO_GM is 10^9 times smaller than GM. These
        /// GLO_ values therefore use a length unit 1000 times larger, and must be converted before
        /// being mixed with GM or A.
        /// </summary>
        public const double GLO_GM = 398600.44;
        public const double GLO_Ae = 6378.136;
        public const double GLO_We = 7.292115E-05;
        public const double GLO_C2 = -0.00108263;
        public const double CMP_GM = 398600441800000.0;
        public const double CMP_we = 7.292115E-05;
        public const int NFREQ_ALL = 7;
        public const int NFREQ_GAL = 6;
        /// <summary>
        /// DEG2RAD and RAD2DEG duplicate D2R and R2D. SEC2RAD = DEG2RAD / 3600, and RAD2SEC is its
        /// inverse.
        /// </summary>
        public const double DEG2RAD = 0.017453292519943295;
        public const double SEC2RAD = 4.8481368110953599E-06;
        public const double RAD2DEG = 57.295779513082323;
        public const double RAD2SEC = 206264.80624709637;
        public const double PI = Math.PI;
        public const double CLIGTH_VACUUM_MS = 299792.458;   /* 光速 m/ms */
        /// <summary>
        /// Aliases of B1 and B2, so they always follow those literals.
        /// </summary>
        public const double GPS_WaveLength_L1 = B1;
        public const double GPS_WaveLength_L2 = B2;
        /// <summary>
        /// 系统序号, 与 gpssysm..qzssysm 相同
        /// </summary>
        public enum ESatType { EST_GPS = 0, EST_GLO, EST_BDS, EST_GAL, EST_SBS, EST_QZS }
        /// <summary>
        /// Static but not readonly. Changing a base or step at run time changes what GetGloL1Fre,
        /// GetGloL2Fre and the GetGloL*B* methods return. It does not change GLO_FREQU_FDMA or
        /// GLO_LAMBDA_FDMA, which are computed once during type initialization.
        /// </summary>
        public static double GLO_FREQU_L1_BASE = 1602000000.0;
        public static double GLO_FREQU_L2_BASE = 1246000000.0;
        public static double GLO_FREQU_L3_BASE = 1202025000.0;
        public static double GLO_FREQU_L1_STEP = 562500.0;
        public static double GLO_FREQU_L2_STEP = 437500.0;
        public static double GLO_FREQU_L3_STEP = 423000.0;
        /// <summary>
        /// Two rows (0 from the L1 base and step, 1 from L2) of 24 columns. Column j holds base +
        /// k·step, with k running 1, −4, 5, 6, 1, −4, 5, 6, −2, −7, 0, −1, −2, −7, 0, −1, 4, −3, 3,
        /// 2, 4, −3, 3, 2 in both rows. Example: row 0, column 1 = 1602000000 − 4·562500 =
        /// 1599750000 Hz. It must stay below the base and step fields, since static initializers
        /// run in textual order.
        /// </summary>
        public static double[,] GLO_FREQU_FDMA = new double[,] { { GLO_FREQU_L1_BASE + GLO_FREQU_L1_STEP, GLO_FREQU_L1_BASE - (4.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (5.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (6.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + GLO_FREQU_L1_STEP, GLO_FREQU_L1_BASE - (4.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (5.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (6.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE - (2.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE - (7.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE, GLO_FREQU_L1_BASE - GLO_FREQU_L1_STEP, GLO_FREQU_L1_BASE - (2.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE - (7.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE, GLO_FREQU_L1_BASE - GLO_FREQU_L1_STEP, GLO_FREQU_L1_BASE + (4.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE - (3.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (3.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (2.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (4.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE - (3.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (3.0 * GLO_FREQU_L1_STEP), GLO_FREQU_L1_BASE + (2.0 * GLO_FREQU_L1_STEP) }, { GLO_FREQU_L2_BASE + GLO_FREQU_L2_STEP, GLO_FREQU_L2_BASE - (4.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (5.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (6.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + GLO_FREQU_L2_STEP, GLO_FREQU_L2_BASE - (4.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (5.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (6.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE - (2.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE - (7.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE, GLO_FREQU_L2_BASE - GLO_FREQU_L2_STEP, GLO_FREQU_L2_BASE - (2.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE - (7.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE, GLO_FREQU_L2_BASE - GLO_FREQU_L2_STEP, GLO_FREQU_L2_BASE + (4.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE - (3.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (3.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (2.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (4.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE - (3.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (3.0 * GLO_FREQU_L2_STEP), GLO_FREQU_L2_BASE + (2.0 * GLO_FREQU_L2_STEP) } };
        /// <summary>
        /// Element-wise C / GLO_FREQU_FDMA with the same [row, column] layout. It is declared after
        /// that table so the table's values exist when this initializer runs.
        /// </summary>
        public static double[,] GLO_LAMBDA_FDMA = new double[,] { { C / GLO_FREQU_FDMA[0, 0], C / GLO_FREQU_FDMA[0, 1], C / GLO_FREQU_FDMA[0, 2], C / GLO_FREQU_FDMA[0, 3], C / GLO_FREQU_FDMA[0, 4], C / GLO_FREQU_FDMA[0, 5], C / GLO_FREQU_FDMA[0, 6], C / GLO_FREQU_FDMA[0, 7], C / GLO_FREQU_FDMA[0, 8], C / GLO_FREQU_FDMA[0, 9], C / GLO_FREQU_FDMA[0, 10], C / GLO_FREQU_FDMA[0, 11], C / GLO_FREQU_FDMA[0, 12], C / GLO_FREQU_FDMA[0, 13], C / GLO_FREQU_FDMA[0, 14], C / GLO_FREQU_FDMA[0, 15], C / GLO_FREQU_FDMA[0, 0x10], C / GLO_FREQU_FDMA[0, 0x11], C / GLO_FREQU_FDMA[0, 0x12], C / GLO_FREQU_FDMA[0, 0x13], C / GLO_FREQU_FDMA[0, 20], C / GLO_FREQU_FDMA[0, 0x15], C / GLO_FREQU_FDMA[0, 0x16], C / GLO_FREQU_FDMA[0, 0x17] }, { C / GLO_FREQU_FDMA[1, 0], C / GLO_FREQU_FDMA[1, 1], C / GLO_FREQU_FDMA[1, 2], C / GLO_FREQU_FDMA[1, 3], C / GLO_FREQU_FDMA[1, 4], C / GLO_FREQU_FDMA[1, 5], C / GLO_FREQU_FDMA[1, 6], C / GLO_FREQU_FDMA[1, 7], C / GLO_FREQU_FDMA[1, 8], C / GLO_FREQU_FDMA[1, 9], C / GLO_FREQU_FDMA[1, 10], C / GLO_FREQU_FDMA[1, 11], C / GLO_FREQU_FDMA[1, 12], C / GLO_FREQU_FDMA[1, 13], C / GLO_FREQU_FDMA[1, 14], C / GLO_FREQU_FDMA[1, 15], C / GLO_FREQU_FDMA[1, 0x10], C / GLO_FREQU_FDMA[1, 0x11], C / GLO_FREQU_FDMA[1, 0x12], C / GLO_FREQU_FDMA[1, 0x13], C / GLO_FREQU_FDMA[1, 20], C / GLO_FREQU_FDMA[1, 0x15], C / GLO_FREQU_FDMA[1, 0x16], C / GLO_FREQU_FDMA[1, 0x17] } };
        public static string GARVIVEX_PHASE_CENTER = "VELBEVAN ANT PHASECENTER";
        public static string GARVIVEX_ANTENNA_REFERENCE = "VELBEVAN ANT REFERENCEPOINT";
        public static string GNSS_PHASE_CENTER = "GNSS ANT PHASECENTER";
        public static string GNSS_ANTENNA_REFERENCE = "GNSS ANT REFERENCEPOINT";
        public static readonly double SEC_DAY = 86400.0;
        public static readonly double SEC_HOUR = 3600.0;
        public static readonly double SEC_MINUTE = 60.0;
        public static readonly double SEC_NANOSEC = 1E-09;
        /// <summary>
        /// Read by uravalue for sva 0..14.
        /// </summary>
        public static double[] ura_eph = new double[] { 
            2.4, 3.4, 4.85, 6.85, 9.65, 13.65, 24.0, 48.0, 96.0, 192.0, 384.0, 768.0, 1536.0, 3072.0, 6144.0, 0.0
         };
        public static float[] F = new float[] { 
            8.9f, 8.59f, 8.31f, 8.05f, 7.81f, 7.59f, 7.38f, 7.18f, 7f, 6.83f, 6.67f, 6.52f, 6.37f, 6.24f, 6.11f, 5.99f, 
            5.87f, 5.76f, 5.66f, 5.56f, 5.47f, 5.38f, 5.29f, 5.21f, 5.13f, 5.05f, 4.98f, 4.91f, 4.85f, 4.78f, 4.72f, 4.66f, 
            4.6f, 4.55f, 4.49f, 4.44f, 4.39f, 4.34f, 4.3f, 4.25f, 4.21f, 4.17f, 4.12f, 4.08f, 4.05f, 4.01f, 3.97f, 3.94f, 
            3.9f, 3.87f, 3.84f, 3.8f, 3.77f, 3.74f, 3.71f, 3.69f, 3.66f, 3.63f, 3.6f, 3.58f, 3.55f, 3.53f, 3.5f, 3.48f, 
            3.46f, 3.43f, 3.41f, 3.39f, 3.37f, 3.35f, 3.33f, 3.31f, 3.29f, 3.27f, 3.25f, 3.23f, 3.22f, 3.2f, 3.18f, 3.16f, 
            3.15f, 3.13f, 3.12f, 3.1f, 3.09f, 3.07f, 3.06f, 3.04f, 3.03f, 3.01f, 3f, 2.99f, 2.97f, 2.96f, 2.95f, 2.93f, 
            2.92f, 2.91f, 2.9f, 2.88f, 2.87f, 2.86f, 2.85f, 2.84f, 2.83f, 2.82f, 2.81f, 2.8f, 2.78f, 2.77f, 2.76f, 2.75f, 
            2.74f, 2.74f, 2.73f, 2.72f, 2.71f, 2.7f, 2.69f, 2.68f, 2.67f, 2.66f, 2.65f, 2.65f, 2.64f, 2.63f, 2.62f, 2.61f, 
            2.6f, 2.6f, 2.59f, 2.58f, 2.57f, 2.57f, 2.56f, 2.55f, 2.54f, 2.54f, 2.53f, 2.52f, 2.52f, 2.51f, 2.5f, 2.5f, 
            2.49f, 2.48f, 2.48f, 2.47f, 2.46f, 2.46f, 2.45f, 2.45f, 2.44f, 2.43f, 2.43f, 2.42f, 2.42f, 2.41f, 2.41f, 2.4f, 
            2.39f, 2.39f, 2.38f, 2.38f, 2.37f, 2.37f, 2.36f, 2.36f, 2.35f, 2.35f, 2.34f, 2.34f, 2.33f, 2.33f, 2.32f, 2.32f, 
            2.31f, 2.31f, 2.3f, 2.3f, 2.29f, 2.29f, 2.29f, 2.28f, 2.28f, 2.27f, 2.27f, 2.26f, 2.26f, 2.26f, 2.25f, 2.25f, 
            2.24f, 2.24f, 2.24f, 2.23f, 2.23f, 2.22f, 2.22f, 2.22f, 2.21f, 2.21f, 2.2f, 2.2f, 2.2f, 2.19f, 2.19f, 2.19f, 
            2.18f, 2.18f, 2.18f, 2.17f, 2.17f, 2.17f, 2.16f, 2.16f, 2.15f, 2.15f, 2.15f, 2.15f, 2.14f, 2.14f, 2.14f, 2.13f, 
            2.13f, 2.13f, 2.12f, 2.12f, 2.12f, 2.11f, 2.11f, 2.11f, 2.1f, 2.1f, 2.1f, 2.1f, 2.09f, 2.09f, 2.09f, 2.08f, 
            2.08f, 2.08f, 2.08f, 2.07f, 2.07f, 2.07f, 2.06f, 2.06f, 2.06f, 2.06f, 2.05f, 2.05f, 2.05f, 2.05f, 2.04f, 2.04f, 
            2.04f, 2.04f, 2.03f, 2.03f, 2.03f, 2.03f, 2.02f, 2.02f, 2.02f, 2.02f, 2.01f, 2.01f, 2.01f, 2.01f, 2f, 2f, 
            2f, 2f, 2f, 1.99f, 1.99f, 1.99f, 1.99f, 1.98f, 1.98f, 1.98f, 1.98f, 1.98f, 1.97f, 1.97f, 1.97f, 1.97f, 1.97f, 
            1.96f, 1.96f, 1.96f, 1.96f, 1.96f, 1.95f, 1.95f, 1.95f, 1.95f, 1.95f, 1.94f, 1.94f, 1.94f, 1.94f, 1.94f, 1.93f, 
            1.93f, 1.93f, 1.93f, 1.93f, 1.92f, 1.92f, 1.92f, 1.92f, 1.92f, 1.92f, 1.91f, 1.91f, 1.91f, 1.91f, 1.91f, 1.9f, 
            1.9f, 1.9f, 1.9f, 1.9f, 1.9f, 1.89f, 1.89f, 1.89f, 1.89f, 1.89f, 1.89f, 1.88f, 1.88f, 1.88f, 1.88f, 1.88f, 
            1.88f, 1.87f, 1.87f, 1.87f, 1.87f, 1.87f, 1.87f, 1.87f, 1.86f, 1.86f, 1.86f, 1.86f, 1.86f, 1.86f, 1.85f, 1.85f, 
            1.85f, 1.85f, 1.85f, 1.85f, 1.85f, 1.84f, 1.84f, 1.84f, 1.84f, 1.84f, 1.84f, 1.84f, 1.83f, 1.83f, 1.83f, 1.83f, 
            1.83f, 1.83f, 1.83f, 1.82f, 1.82f, 1.82f, 1.82f, 1.82f, 1.82f, 1.82f, 1.82f, 1.81f, 1.81f, 1.81f, 1.81f, 1.81f, 
            1.81f, 1.81f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.79f, 1.79f, 1.79f, 1.79f, 1.79f, 1.79f, 
            1.79f, 1.79f, 1.79f, 1.78f, 1.78f, 1.78f, 1.78f, 1.78f, 1.78f, 1.78f, 1.78f, 1.77f, 1.77f, 1.77f, 1.77f, 1.77f, 
            1.77f, 1.77f, 1.77f, 1.77f, 1.76f, 1.76f, 1.76f, 1.76f, 1.76f, 1.76f, 1.76f, 1.76f, 1.76f, 1.75f, 1.75f, 1.75f, 
            1.75f, 1.75f, 1.75f, 1.75f, 1.75f, 1.75f, 1.75f, 1.74f, 1.74f, 1.74f, 1.74f, 1.74f, 1.74f, 1.74f, 1.74f, 1.74f, 
            1.74f, 1.73f, 1.73f, 1.73f, 1.73f, 1.73f, 1.73f, 1.73f, 1.73f, 1.73f, 1.73f, 1.72f, 1.72f, 1.72f, 1.72f, 1.72f, 
            1.72f, 1.72f, 1.72f, 1.72f, 1.72f, 1.72f, 1.71f, 1.71f, 1.71f, 1.71f, 1.71f, 1.71f, 1.71f, 1.71f, 1.71f, 1.71f, 
            1.71f, 1.7f, 1.7f, 1.7f, 1.7f, 1.7f, 1.7f, 1.7f, 1.7f, 1.7f, 1.7f, 1.7f, 1.7f, 1.69f, 1.69f, 1.69f, 
            1.69f, 1.69f, 1.69f, 1.69f, 1.69f, 1.69f, 1.69f, 1.69f, 1.69f, 1.68f, 1.68f, 1.68f, 1.68f, 1.68f, 1.68f, 1.68f, 
            1.68f, 1.68f, 1.68f, 1.68f, 1.68f, 1.67f, 1.67f, 1.67f, 1.67f, 1.67f, 1.67f, 1.67f, 1.67f, 1.67f, 1.67f, 1.67f, 
            1.67f, 1.67f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 1.66f, 
            1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.65f, 1.64f, 1.64f, 
            1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.64f, 1.63f, 1.63f, 1.63f, 
            1.63f, 1.63f, 1.63f, 1.63f, 1.63f, 1.63f, 1.63f, 1.63f, 1.63f, 1.63f, 1.63f, 1.63f, 1.62f, 1.62f, 1.62f, 1.62f, 
            1.62f, 1.62f, 1.62f, 1.62f, 1.62f, 1.62f, 1.62f, 1.62f, 1.62f, 1.62f, 1.62f, 1.62f, 1.61f, 1.61f, 1.61f, 1.61f, 
            1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.61f, 1.6f, 1.6f, 1.6f, 
            1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.59f, 
            1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 1.59f, 
            1.59f, 1.59f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 
            1.58f, 1.58f, 1.58f, 1.58f, 1.58f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 
            1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.57f, 1.56f
         };

        /// <summary>
        /// Maps a system number and a one-based PRN to a zero-based dense index. Blocks are laid
        /// out as sys 0, 1, 4, 3, 2, 5, not by system number, and the offsets are NSATGPS, NSATGLO,
        /// NSATSBS, NSATGAL and NSATCMP summed as literals. Example: sys 3, prn 5 → 5+32+27+39−1 =
        /// 102. An unknown sys gives −1. prn is not range-checked, so callers keep it within 1..max
        /// for its system.
        /// </summary>
        public static int Prn2SatIdx(int sys, int prn)
        {
            switch (sys)
            {
                case 0:
                    return (prn - 1);

                case 1:
                    return ((prn + 0x20) - 1);

                case 4:
                    return (((prn + 0x20) + 0x1b) - 1);

                case 3:
                    return ((((prn + 0x20) + 0x1b) + 0x27) - 1);

                case 2:
                    return (((((prn + 0x20) + 0x1b) + 0x27) + 0x24) - 1);

                case 5:
                    return (((((prn + 0x20) + 0x1b) + 0x27) + 0x24) + 0x3f) - 1;
            }
            return -1;
        }

        /// <summary>
        /// Returns the system whose open interval holds Prn, matching Sat2No's layout: below 33 →
        /// 0, 34..60 → 1, 62..124 → 2, 126..161 → 3, 163..201 → 4, 203..212 → 5. The boundary
        /// numbers 33, 61, 125, 162 and 202, and anything from 213 up, give −1. Zero or negative
        /// input counts as system 0.
        /// </summary>
        public static int GetSatSys(int Prn)
        {
            if (Prn < 0x21)
            {
                return 0;
            }
            if ((Prn > 0x21) && (Prn < 0x3d))
            {
                return 1;
            }
            if ((Prn > 0x3d) && (Prn < 0x7d))
            {
                return 2;
            }
            if ((Prn > 0x7d) && (Prn < 0xa2))
            {
                return 3;
            }
            if ((Prn > 0xa2) && (Prn < 0xca))
            {
                return 4;
            }
            if ((Prn > 0xca) && (Prn < 0xd5))
            {
                return 5;
            }
            return -1;
        }

        /// <summary>
        /// Recovers the PRN from a Sat2No number by subtracting the block start 33, 61, 125, 162 or
        /// 202, e.g. 130 → 130 − 33 − 28 − 64 = 5. A value on a boundary or outside every block
        /// comes back unchanged.
        /// </summary>
        public static int GetSatPrn_I(int sat)
        {
            if (sat < 0x21)
            {
                return sat;
            }
            if ((sat > 0x21) && (sat < 0x3d))
            {
                return (sat - 0x21);
            }
            if ((sat > 0x3d) && (sat < 0x7d))
            {
                return ((sat - 0x21) - 0x1c);
            }
            if ((sat > 0x7d) && (sat < 0xa2))
            {
                return (((sat - 0x21) - 0x1c) - 0x40);
            }
            if ((sat > 0xa2) && (sat < 0xca))
            {
                return ((((sat - 0x21) - 0x1c) - 0x40) - 0x25);
            }
            if ((sat > 0xca) && (sat < 0xd5))
            {
                return (((((sat - 0x21) - 0x1c) - 0x40) - 0x25) - 40);
            }
            return sat;
        }

        /// <summary>
        /// Builds a label from a system letter and a two-digit PRN, using the same intervals as
        /// GetSatSys, e.g. 130 → "E05" and 40 → "R07". Anything outside the intervals gets "U" plus
        /// the raw number.
        /// </summary>
        public static string GetSatPrn(int Prn)
        {
            if (Prn < 0x21)
            {
                return ("G" + Prn.ToString("00"));
            }
            if ((Prn > 0x21) && (Prn < 0x3d))
            {
                return ("R" + (Prn - 0x21).ToString("00"));
            }
            if ((Prn > 0x3d) && (Prn < 0x7d))
            {
                return ("C" + (((Prn - 0x21) - 0x1c)).ToString("00"));
            }
            if ((Prn > 0x7d) && (Prn < 0xa2))
            {
                return ("E" + ((((Prn - 0x21) - 0x1c) - 0x40)).ToString("00"));
            }
            if ((Prn > 0xa2) && (Prn < 0xca))
            {
                return ("S" + (((((Prn - 0x21) - 0x1c) - 0x40) - 0x25)).ToString("00"));
            }
            if ((Prn > 0xca) && (Prn < 0xd5))
            {
                return ("J" + ((((((Prn - 0x21) - 0x1c) - 0x40) - 0x25) - 40)).ToString("00"));
            }
            return ("U" + Prn.ToString("00"));
        }

        /// <summary>
        /// Forward mapping for the one-based scheme: adds block start 0, 33, 61, 125, 162 or 202 to
        /// prn. The GetSatSys round-trip check turns any result on a boundary or in another block
        /// into 0, e.g. sys 1, prn 28 → 61 → −1 → 0. An unknown sys leaves sat at 0, and since
        /// GetSatSys(0) is 0, that also returns 0.
        /// </summary>
        public static int Sat2No(int sys, int prn)
        {
            int sat = 0;
            switch (sys)
            {
                case 0:
                    sat = prn;
                    break;

                case 1:
                    sat = prn + 0x21;
                    break;

                case 2:
                    sat = (prn + 0x21) + 0x1c;
                    break;

                case 3:
                    sat = ((prn + 0x21) + 0x1c) + 0x40;
                    break;

                case 4:
                    sat = (((prn + 0x21) + 0x1c) + 0x40) + 0x25;
                    break;

                case 5:
                    sat = ((((prn + 0x21) + 0x1c) + 0x40) + 0x25) + 40;
                    break;
            }
            if (GetSatSys(sat) != sys)
            {
                sat = 0;
            }
            return sat;
        }

        /// <summary>
        /// Channel frequency base + chel·step, e.g. chel −7 → 1602000000 − 3937500 = 1598062500 Hz.
        /// chel is not range-checked.
        /// </summary>
        public static double GetGloL1Fre(int chel)
        {
            return (GLO_FREQU_L1_BASE + (chel * GLO_FREQU_L1_STEP));
        }

        public static double GetGloL2Fre(int chel)
        {
            return (GLO_FREQU_L2_BASE + (chel * GLO_FREQU_L2_STEP));
        }

        /// <summary>
        /// Wavelength C over the same frequency formula, e.g. chel −7 → about 0.18760.
        /// </summary>
        public static double GetGloL1B1(int chel)
        {
            return (C / (GLO_FREQU_L1_BASE + (chel * GLO_FREQU_L1_STEP)));
        }

        public static double GetGloL2B2(int chel)
        {
            return (C / (GLO_FREQU_L2_BASE + (chel * GLO_FREQU_L2_STEP)));
        }

        /// <summary>
        /// L3 uses its own base (1202025000) and step (423000).
        /// </summary>
        public static double GetGloL3B3(int chel)
        {
            return (C / (GLO_FREQU_L3_BASE + (chel * GLO_FREQU_L3_STEP)));
        }

        /// <summary>
        /// Shifts the time by (10800 − UTCleap) seconds (0x2a30 = 10800, 0x989680 = 10^7 ticks per
        /// second), then keeps only the seconds of day. Example: UTCleap 18 and 21:00:30 plus
        /// 2:59:42 gives 00:00:12 the next day, so the result is 12.0, with the date dropped.
        /// </summary>
        public static double GetTKFromGT(GPStime gt, int UTCleap)
        {
            return DateTimeToGloSecond(gt.datetime.Add(new TimeSpan((-UTCleap + 0x2a30) * 0x989680L)));
        }

        /// <summary>
        /// 108000000000 ticks is 10800 s: the same three-hour shift as above, without the
        /// leap-second term.
        /// </summary>
        public static double GetTKFromUTC(GPStime utcTime)
        {
            return DateTimeToGloSecond(utcTime.datetime + new TimeSpan(108000000000L));
        }

        /// <summary>
        /// Seconds since midnight at millisecond resolution. The date and any sub-millisecond ticks
        /// are discarded.
        /// </summary>
        public static double DateTimeToGloSecond(DateTime t)
        {
            return (((t.Hour * 0xe10) + (t.Minute * 60)) + t.Second) + (t.Millisecond / 1000.0);
        }

        /// <summary>
        /// Difference between the shifted seconds of day of gpstime and tk. If tk comes from just
        /// before midnight and the shifted clock has wrapped past it, the raw difference is near
        /// −86400, so one day is added: e.g. 5 − 86395 = −86390 → 10. Only this negative wrap is
        /// corrected, and the cast truncates toward zero.
        /// </summary>
        public static int GetUTCSecond(GPStime gpstime, double tk)
        {
            double seconds = DateTimeToGloSecond(gpstime.datetime + new TimeSpan(108000000000L)) - tk;
            if (seconds < -43200.0)
            {
                seconds += 86400.0;
            }
            return (int)seconds;
        }

        /// <summary>
        /// Angle in radians from the n axis toward the e axis, within [0, 2π). When both are
        /// nonzero, atan(e/n) lies in (−π/2, π/2), so π is added for n &lt; 0 and 2π for n &gt; 0
        /// with e &lt; 0. Examples: n=1, e=−1 → −π/4 + 2π = 7π/4; n=−1, e=−1 → π/4 + π = 5π/4. The
        /// later checks cover the axes, and the zero vector gives 0.
        /// </summary>
        public static double GetAziRad(double n, double e)
        {
            double azimuth = 0.0;
            if ((n != 0.0) && (e != 0.0))
            {
                azimuth = Math.Atan(e / n);
                if (n < 0.0)
                {
                    azimuth += Math.PI;
                }
                if ((n > 0.0) && (e < 0.0))
                {
                    azimuth += 2 * Math.PI;
                }
            }
            if ((n == 0.0) && (e > 0.0))
            {
                azimuth = Math.PI / 2;
            }
            if ((n == 0.0) && (e < 0.0))
            {
                azimuth = 3 * Math.PI / 2;
            }
            if ((n > 0.0) && (e == 0.0))
            {
                azimuth = 0.0;
            }
            if ((n < 0.0) && (e == 0.0))
            {
                azimuth = Math.PI;
            }
            if ((n == 0.0) && (e == 0.0))
            {
                azimuth = 0.0;
            }
            return azimuth;
        }

        /// <summary>
        /// Weight from a standardized residual: 1 when |VStd| ≤ k0 and 0 when |VStd| &gt; k1. In
        /// between it is (k0/|V|)·((k1−|V|)/(k1−k0))², which meets 1 at k0 and 0 at k1. Example:
        /// k0=1.5, k1=3, VStd=2 → 0.75·(1/1.5)² ≈ 0.333. The last return is reached only for NaN,
        /// when every comparison above is false.
        /// </summary>
        public static double CalPxishu_Yang(double VStd, double k0, double k1)
        {
            if (Math.Abs(VStd) <= k0)
            {
                return 1.0;
            }
            if ((Math.Abs(VStd) > k0) && (Math.Abs(VStd) <= k1))
            {
                return (((1.0 * k0) / Math.Abs(VStd)) * Math.Pow(((k1 - Math.Abs(VStd))) / ((k1 - k0)), 2.0));
            }
            if (Math.Abs(VStd) > k1)
            {
                return 0.0;
            }
            return 1.0;
        }

        /// <summary>
        /// Maps an index to ura_eph. sva outside 0..14 gives 32767.0.
        /// </summary>
        public static double uravalue(int sva)
        {
            if ((0 > sva) || (sva >= 15))
            {
                return 32767.0;
            }
            return ura_eph[sva];
        }

        /// <summary>
        /// Chi-square bounds for n degrees of freedom: x975 gets the lower one and x025 the upper.
        /// For n = 1..45 the table holds (lower, upper) pairs, so entries 2n−2 and 2n−1 are read:
        /// n=3 → 0.216 and 9.348. Above 45 it uses 0.5·(∓1.96 + √(2n−1))², so n=50 gives about
        /// 31.92 and 70.92. For n ≤ 0 both stay 0.
        /// </summary>
        public static void ChiSquare(int n, out double x975, out double x025)
        {
            double[] chiSquareTable = new double[]
         { 0.001, 5.024, 0.051, 7.378, 0.216, 9.348, 0.484, 11.143, 0.831, 12.833, 1.237, 14.449, 1.69, 16.013, 2.18, 17.535,
           2.7, 19.023, 3.247, 20.483, 3.816, 21.92, 4.404, 23.337, 5.009, 24.736, 5.629, 26.119, 6.262, 27.488, 6.908, 28.845,
           7.564, 30.191, 8.231, 31.526, 8.907, 32.852, 9.591, 34.17, 10.283, 35.479, 10.982, 36.781, 11.689, 38.076, 12.401, 39.364,
           13.12, 40.646, 13.844, 41.923, 14.573, 43.194, 15.308, 44.461, 16.047, 45.722, 16.791, 46.979, 17.539, 48.232, 18.291, 49.48,
           19.047, 50.725, 19.806, 51.966, 20.569, 53.203, 21.336, 54.437, 22.106, 55.668, 22.878, 56.896, 23.654, 58.12, 24.433, 59.342,
           25.215, 60.561, 25.999, 61.777, 26.785, 62.99, 27.575, 64.201, 28.366, 65.41 };
            x975 = x025 = 0.0;
            if ((n > 0) && (n <= 0x2d))
            {
                x975 = chiSquareTable[(2 * n) - 2];
                x025 = chiSquareTable[(2 * n) - 1];
            }
            else if (n > 0x2d)
            {
                x975 = 0.5 * Math.Pow(-1.96 + Math.Sqrt((2 * n) - 1), 2.0);
                x025 = 0.5 * Math.Pow(1.96 + Math.Sqrt((2 * n) - 1), 2.0);
            }
        }

        /// <summary>
        /// Chi-square CDF P(X ≤ x) for n degrees of freedom, returning the density at x in f. Odd n
        /// starts from 2·norm(√x) − 1 with k = 0.5; even n starts from 1 − e^(−x/2) with k = 1.
        /// Each pass subtracts term/k and scales term by (x/2)/k until k reaches n/2, and term/x is
        /// then the density. Example n=2: no pass runs, so P = 1 − e^(−x/2) and f = e^(−x/2)/2.
        /// </summary>
        public static double chi2(int n, double x, out double f)
        {
            double probability;
            double k;
            double term;
            double halfX = x / 2.0;
            if ((n % 2) != 0)
            {
                term = Math.Sqrt(halfX / Math.PI) * Math.Exp(-halfX);
                probability = (2.0 * norm(Math.Sqrt(x))) - 1.0;
                k = 0.5;
            }
            else
            {
                term = halfX * Math.Exp(-halfX);
                probability = 1.0 - Math.Exp(-halfX);
                k = 1.0;
            }
            // k only counts up by 1 from a start matching n's parity, so n must be positive for k
            // to meet n/2 exactly.
            while (k != (0.5 * n))
            {
                probability -= term / k;
                term = (term * halfX) / k;
                k += 1.0;
            }
            f = term / x;
            return probability;
        }

        /// <summary>
        /// Inverse chi-square CDF: returns x with chi2(n, x) ≈ p, with p capped just below 1. n=1
        /// uses the squared normal quantile of (1−p)/2. n=2 uses −2·ln(1−p), so p=0.95 gives 5.991.
        /// Otherwise it starts from n·(1 − h + u√h)³, with h = 2/(9n) and u the normal quantile of
        /// p, then takes Newton steps using chi2's density.
        /// </summary>
        public static double re_chi2(int n, double p)
        {
            if (p > 0.9999999)
            {
                p = 0.9999999;
            }
            if (n == 1)
            {
                double quantile = re_norm((1.0 - p) / 2.0);
                return (quantile * quantile);
            }
            if (n == 2)
            {
                return (-2.0 * Math.Log(1.0 - p));
            }
            double u = re_norm(p);
            double h = 2.0 / (9.0 * n);
            double x = (1.0 - h) + (u * Math.Sqrt(h));
            x = ((n * x) * x) * x;
            while (true)
            {
                double density;
                double f = chi2(n, x, out density);
                // A density too small to change 1.0 would make the Newton step blow up, so the
                // current x is returned.
                if ((density + 1.0) == 1.0)
                {
                    return x;
                }
                double next = x - ((f - p) / density);
                // Converged once a step moves x by less than 0.001.
                if (Math.Abs(x - next) < 0.001)
                {
                    return next;
                }
                x = next;
            }
        }

        /// <summary>
        /// Standard normal CDF. erf(|u|/√2) is approximated as 1 − (1 + a1·z + … + a6·z⁶)^−16, then
        /// mapped to 0.5 ± 0.5·erf by the sign of u. Beyond ±5 it returns exactly 0 or 1. Example
        /// u=0: poly is 1, erf is 0, result 0.5.
        /// </summary>
        public static double norm(double u)
        {
            if (u < -5.0)
            {
                return 0.0;
            }
            if (u > 5.0)
            {
                return 1.0;
            }
            double z = Math.Abs(u) / Math.Sqrt(2.0);
            double poly = 1.0 + (z * (0.0705230784 + (z * (0.0422820123 + (z * (0.0092705272 + (z * (0.0001520143 + (z * (0.0002765672 + (z * 4.30638E-05)))))))))));
            double erf = 1.0 - Math.Pow(poly, -16.0);
            if (u < 0.0)
            {
                return (0.5 - (0.5 * erf));
            }
            return (0.5 + (0.5 * erf));
        }

        /// <summary>
        /// Inverse of norm: returns u with norm(u) ≈ p. p below 0.5 recurses on 1−p and negates the
        /// result, and p outside [3E-07, 0.9999997] is clamped to ±5, matching norm's range.
        /// Otherwise it returns √(y·P(y)) with y = −ln(4p(1−p)). Example p=0.975: y ≈ 2.328, P ≈
        /// 1.650, result ≈ 1.96.
        /// </summary>
        public static double re_norm(double p)
        {
            if (p == 0.5)
            {
                return 0.0;
            }
            if (p > 0.9999997)
            {
                return 5.0;
            }
            if (p < 3E-07)
            {
                return -5.0;
            }
            if (p < 0.5)
            {
                return -re_norm(1.0 - p);
            }
            double y = -Math.Log(4.0 * p * (1.0 - p));
            y *= 1.570796288 + (y * (0.03706987906 + (y * (-0.0008364353589 + (y * (-0.0002250947176 + (y * (6.841218299E-06 + (y * (5.824238515E-06 + (y * (-1.04527497E-06 + (y * (8.360937017E-08 + (y * (-3.231081277E-09 + (y * (3.657763036E-11 + (y * 6.936233982E-13)))))))))))))))))));
            return Math.Sqrt(y);
        }

        /// <summary>
        /// Incomplete-beta-type sum for integer n1, n2 and x in [0, 1], built by recurrence. The
        /// parity of n1 and n2 picks closed-form starts for result and the running term Ux at i, j
        /// ∈ {1, 2}. Then j climbs by 2 to n2, adding 2·Ux/j, and i climbs by 2 to n1, subtracting
        /// 2·Ux/i, updating Ux each step. Both must be positive for the loops to stop. Example:
        /// n1=n2=1, x=0.5 → 0.5, with Ux = 1/(2π).
        /// </summary>
        public static double B(int n1, int n2, double x, ref double Ux)
        {
            int i = 0;
            int j = 0;
            double result = 0.0;
            if (((n1 % 2) != 0) && ((n2 % 2) != 0))
            {
                Ux = Math.Sqrt(x * (1.0 - x)) / Math.PI;
                result = 1.0 - ((2.0 * Math.Atan(Math.Sqrt((1.0 - x) / x))) / Math.PI);
                j = 1;
                i = 1;
            }
            if (((n1 % 2) != 0) && ((n2 % 2) == 0))
            {
                Ux = (Math.Sqrt(x) * (1.0 - x)) / 2.0;
                result = Math.Sqrt(x);
                i = 1;
                j = 2;
            }
            if (((n1 % 2) == 0) && ((n2 % 2) != 0))
            {
                Ux = (x * Math.Sqrt(1.0 - x)) / 2.0;
                result = 1.0 - Math.Sqrt(1.0 - x);
                i = 2;
                j = 1;
            }
            if (((n1 % 2) == 0) && ((n2 % 2) == 0))
            {
                Ux = x * (1.0 - x);
                result = x;
                i = 2;
                j = 2;
            }
            while (j != n2)
            {
                result += (2.0 * Ux) / j;
                Ux = ((Ux * (1.0 + (((double)i) / ((double)(j + 0L))))) * (1.0 - x));
                j += 2;
            }
            while (i != n1)
            {
                result -= (2.0 * Ux) / i;
                Ux = ((Ux * (1.0 + (((double)j) / (0 + ((double)i))))) * x);
                i += 2;
            }
            return result;
        }

        /// <summary>
        /// Student t CDF for nn degrees of freedom. With x = t²/(nn + t²), 0.5·B(1, nn, x) is half
        /// the probability of |T| ≤ |t|, added to or taken from 0.5 by the sign of t. f becomes
        /// Ux/|t|. Example nn=1, t=1: p = 0.75 and f = 1/(2π). When t+1 equals 1 it returns 0.5 and
        /// leaves f as passed in. Inside the body, t means the parameter, not the method.
        /// </summary>
        public static double t(int nn, double t, ref double f)
        {
            if ((t + 1.0) == 1.0)
            {
                return 0.5;
            }
            double x = (t * t) / (nn + (t * t));
            double p = 0.5 * B(1, nn, x, ref f);
            p = (t < 0.0) ? (0.5 - p) : (0.5 + p);
            f /= Math.Abs(t);
            return p;
        }

        /// <summary>
        /// Inverse t CDF, using symmetry for p &lt; 0.5. n=1 uses tan(π(p−0.5)). n=2 uses
        /// √(2y/(1−y)) with y = (2p−1)², so p=0.975 gives y=0.9025 and about 4.303. Larger n starts
        /// at re_norm(p)·√(n/(n−2)), then takes Newton steps with the density t reports until a
        /// step is under 0.001.
        /// </summary>
        public static double re_t(int n, double p)
        {
            double x;
            if (p < 0.5)
            {
                return -re_t(n, 1.0 - p);
            }
            if (n == 1)
            {
                x = Math.Tan(Math.PI * (p - 0.5));
            }
            else if (n == 2)
            {
                double y = (2.0 * p) - 1.0;
                y *= y;
                x = Math.Sqrt((2.0 * y) / (1.0 - y));
            }
            else
            {
                x = re_norm(p) * Math.Sqrt(((double)n) / ((double)(n - 2L)));
                while (true)
                {
                    double density = 0.0;
                    double step = (t(n, x, ref density) - p) / density;
                    x -= step;
                    if (Math.Abs(step) < 0.001)
                    {
                        break;
                    }
                }
            }
            return x;
        }
    }
}
