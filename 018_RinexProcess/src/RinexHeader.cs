/*
 * Holds the header state of a RINEX observation file as public mutable fields: version, marker,
 * receiver, antenna, times, enabled systems, per-system observation types and satellite lists.
 * MarkObsType is the one piece of logic. It resets the type flags and code lists, then scans every
 * epoch of the enabled systems for nonzero values through Found and FoundAt. Mark then keeps only
 * the observables that Allowed lets through under the conversion options. The static code, index
 * and frequency tables are parallel arrays, so position k means the same observable in all three
 * and in the value order passed to Found.
 */
using GNSSBase.BaseCls;
using System;
using System.Collections.Generic;

namespace RinexProcess
{
    /// <summary>
    /// RINEX 观测文件头：读文件时由解码器填写，转换时由各 Builder 写出。
    /// 系统下标：0 GPS, 1 GLO, 2 BDS, 3 GAL, 4 SBAS, 5 QZSS。
    /// </summary>
    [Serializable]
    public class RinexHeader
    {
        #region 版本/类型
        public string rinexVersion = "";
        /// <summary>1 = 2.x, 5 = 3.02, 6 = 3.03, 7 = 3.04, 8 = 3.05 and 4.xx</summary>
        public int rinexVersionNumber;
        /// <summary>
        /// Defaults describe a mixed-system observation file.
        /// </summary>
        public string rinexFileType = "OBSERVATION DATA";
        public string defaultSatelliteSystem = "M (MIXED)";
        #endregion

        #region 程序/观测者
        public string nameOfPGM = "";
        public string nameOfAgency = "";
        public string observer = "";
        public string agency = "";
        #endregion

        #region 测站/接收机/天线
        public string markerName = "";
        public string markerNumber = "";
        public string receiverNumber = "";
        public string receiverType = "";
        public string receiverVersion = "";
        public string receiverManufacturer = "";
        public double oemver;
        public ReceiverCodeType oemtype;
        public string antennaNumber = "";
        public string antennaType = "";
        public string rinexantennaType = "";
        public string antManufacturer = "";

        public double approxPosX;
        public double approxPosY;
        public double approxPosZ;
        public double deltaH;
        public double deltaE;
        public double deltaN;
        /// <summary>归算后的天线高（写入文件）</summary>
        public double deltaH_;
        public double verticalH;
        public double antoffset;
        /// <summary>1 参考点, 2 相位中心, 3 斜高</summary>
        public int measuredto;
        public bool reduceToPhase;
        #endregion

        #region 时间
        public double dataInterval;
        public DateTime timeOfFirstObs;
        public DateTime timeOfLastObs;
        public string timetype = "";
        public double leapSeconds;
        /// <summary>
        /// Kept as text, with defaults of 0 for the receiver clock offset flag and 1 for both
        /// full-cycle flags.
        /// </summary>
        public string rcvClockOffs = "0";
        public string fullCycleFlagL1 = "1";
        public string fullCycleFlagL2 = "1";
        #endregion

        #region 系统/观测类型
        /// <summary>
        /// Always six entries in the system order of the class summary; MarkObsType scans system s
        /// only when entry s is 1.
        /// </summary>
        private int[] usedSys = new int[6];

        /// <summary>各系统是否输出（1 输出），总是 6 个系统；赋较短的数组时其余系统为 0</summary>
        public int[] RUsedSys_Act
        {
            get { return usedSys; }
            set
            {
                // The setter allocates a new array, so a reference read earlier from the getter
                // does not see later sets. A null value leaves all six systems off, and entries
                // beyond six are dropped.
                usedSys = new int[6];
                if (value != null)
                {
                    Array.Copy(value, usedSys, Math.Min(value.Length, usedSys.Length));
                }
            }
        }

        /// <summary>RINEX 2.11 观测类型标志（0/1），下标：0 C1, 1 P1, 2 P2, 3 C5, 4 C7, 5 C8, 6 C6,
        /// 7 L1, 8 L1P, 9 L2, 10 L5, 11 L7, 12 L8, 13 L6, 14 S1, 15 S1P, 16 S2, 17 S5, 18 S7, 19 S8, 20 S6,
        /// 21 D1, 22 D1P, 23 D2, 24 D5, 25 D7, 26 D8, 27 D6</summary>
        public int[] gpsObsType = new int[29];
        /// <summary>
        /// Every system uses the same 29-slot layout as gpsObsType, filled by Mark through that
        /// system's index table.
        /// </summary>
        public int[] gloObsType = new int[29];
        public int[] cmpObsType = new int[29];
        public int[] galObsType = new int[29];
        public int[] sbsObsType = new int[29];
        public int[] qzsObsType = new int[29];

        /// <summary>RINEX 3 观测码</summary>
        public List<string> gps_obstypelist = new List<string>();
        public List<string> glo_obstypelist = new List<string>();
        public List<string> cmp_obstypelist = new List<string>();
        public List<string> gal_obstypelist = new List<string>();
        public List<string> sbas_obstypelist = new List<string>();
        public List<string> qzss_obstypelist = new List<string>();

        /// <summary>PRN / # OF OBS</summary>
        public List<SatOfObs> ofobs = new List<SatOfObs>();
        /// <summary>按 satno 下标，1 为剔除的卫星</summary>
        public int[] exsats = new int[1200];
        #endregion

        #region 卫星列表
        public List<int> prn_gps_list = new List<int>();
        public List<int> prn_glo_list = new List<int>();
        public List<int> prn_bds_list = new List<int>();
        public List<int> prn_gal_list = new List<int>();
        public List<int> prn_sbas_list = new List<int>();
        public List<int> prn_qzs_list = new List<int>();
        /// <summary>GLONASS 频率号，按轨道位置号下标</summary>
        public int[] prn_glo_freqNumList = new int[64];
        #endregion

        #region 测段/频率
        public List<OneKinematic> listinfo = new List<OneKinematic>();
        /// <summary>0 静态, 1 动态</summary>
        public int observationType;

        public int nFreq;
        public int nFreqFlag;
        public int epochs;

        public bool GPSL1Existed;
        public bool GPSL2Existed;
        public bool GPSL5Existed;
        public bool GLOL1Existed;
        public bool GLOL2Existed;
        public bool GLOL3Existed;
        public bool BDSL1Existed;
        public bool BDSL2Existed;
        public bool BDSL3Existed;
        public bool BDSL1_B1cExisted;
        public bool BDSL2_B2aExisted;
        public bool BDSL2_B2bExisted;
        public bool BDSL2_B2Existed;
        public bool GALL1Existed;
        public bool GALL5Existed;
        public bool GALL6Existed;
        public bool GALL7Existed;
        public bool GALL8Existed;
        public bool QZSSL1Existed;
        public bool QZSSL2Existed;
        public bool QZSSL5Existed;
        #endregion

        #region 转换选项
        /// <summary>
        /// Read by Allowed: the first four gate the observable kinds C, L, S and D, and
        /// IsL1/IsL2/IsL5 gate frequency groups 1, 2 and 3. An observable needs both its kind and
        /// its group enabled.
        /// </summary>
        public bool IsWriteSNR;
        public bool IsWriteDOP;
        public bool IsPseudoRange;
        public bool IsCarrierPhase;
        public bool IsL1;
        public bool IsL2;
        public bool IsL5;
        #endregion

        /// <summary>卫星序号：系统 sys (0..5) 与 PRN 合成 exsats 的下标</summary>
        public static int satno(int prn, int sys)
        {
            // Each system owns a block of 200 numbers, so six systems fill the 1200 entries of
            // exsats; GLONASS (sys 1) PRN 5 gives 205, and a PRN of 200 or more would land in the
            // next system's block.
            return sys * 200 + prn;
        }

        /// <summary>
        /// Empties only the six PRN lists; exsats, prn_glo_freqNumList and ofobs keep their
        /// contents.
        /// </summary>
        public void ClearSatPRNList()
        {
            prn_gps_list.Clear();
            prn_glo_list.Clear();
            prn_bds_list.Clear();
            prn_gal_list.Clear();
            prn_sbas_list.Clear();
            prn_qzs_list.Clear();
        }

        #region 观测类型标记

        // 每个系统的观测量：RINEX 3 观测码、对应的 RINEX 2.11 下标（-1 无）、频点（1 → IsL1, 2 → IsL2, 3 → IsL5）。
        // 观测码为 null 的项只用于 RINEX 2.11。顺序即 SYS / # / OBS TYPES 中的顺序。
        private static readonly string[] GpsCodes = { "C1C", "L1C", "D1C", "S1C", "C1P", "L1P", "D1P", "S1P", "C2W", "L2W", "D2W", "S2W", "C5X", "L5X", "D5X", "S5X" };
        /// <summary>
        /// GpsIdx[k] is the RINEX 2.11 slot for GpsCodes[k], and GpsFreq[k] is its frequency group;
        /// k = 8 (C2W) maps to slot 2 (P2) in group 2.
        /// </summary>
        private static readonly int[] GpsIdx = { 0, 7, 21, 14, 1, 8, 22, 15, 2, 9, 23, 16, 3, 10, 24, 17 };
        private static readonly int[] GpsFreq = { 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3 };

        /// <summary>
        /// GloCodes uses the same positions and bands as GpsCodes, which is why MarkObsType passes
        /// GpsIdx and GpsFreq for GLONASS.
        /// </summary>
        private static readonly string[] GloCodes = { "C1C", "L1C", "D1C", "S1C", "C1P", "L1P", "D1P", "S1P", "C2C", "L2C", "D2C", "S2C", "C5I", "L5I", "D5I", "S5I" };

        // BDS: B1 (C1/L1), B2 (P2/L2), B3 (P5/L5), B1C, B2a, B2b, B2；"C2I" 由 Builder 按版本改写。
        private static readonly string[] CmpCodes = { "C2I", "L2I", "D2I", "S2I", null, "C7I", "L7I", "D7I", "S7I", "C6I", "L6I", "D6I", "S6I",
                                                      "C1X", "L1X", "D1X", "S1X", "C5X", "L5X", "D5X", "S5X", "C7X", "L7X", "D7X", "S7X", "C8X", "L8X", "D8X", "S8X" };
        /// <summary>
        /// Entry 4 has a null code and slot 1 (P1), so BDS P1 reaches only RINEX 2.11. The last 16
        /// entries (B1C, B2a, B2b, B2) have -1 and appear only in the RINEX 3 list.
        /// </summary>
        private static readonly int[] CmpIdx = { 0, 7, 21, 14, 1, 2, 9, 23, 16, 3, 10, 24, 17,
                                                 -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        /// <summary>
        /// B2a counts as group 3 (IsL5), B2b as group 2 (IsL2) and B2 as group 3.
        /// </summary>
        private static readonly int[] CmpFreq = { 1, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3,
                                                  1, 1, 1, 1, 3, 3, 3, 3, 2, 2, 2, 2, 3, 3, 3, 3 };

        // GAL: P/L/D/S[0..4] = E1, E5a, E5b, E5(a+b), E6；2.11 中 E1 载波/信噪比/多普勒用 L1P/S1P/D1P 位
        private static readonly string[] GalCodes = { "C1X", "L1X", "D1X", "S1X", "C5X", "L5X", "D5X", "S5X", "C7X", "L7X", "D7X", "S7X",
                                                      "C8X", "L8X", "D8X", "S8X", "C6X", "L6X", "D6X", "S6X" };
        /// <summary>
        /// E1 maps to C1 with the L1P/D1P/S1P slots, E5a to the C5/L5/D5/S5 slots, E5b to C7,
        /// E5(a+b) to C8 and E6 to C6.
        /// </summary>
        private static readonly int[] GalIdx = { 0, 8, 22, 15, 3, 10, 24, 17, 4, 11, 25, 18, 5, 12, 26, 19, 6, 13, 27, 20 };
        /// <summary>
        /// Only E5b is in group 2; every band but E1 otherwise falls in group 3.
        /// </summary>
        private static readonly int[] GalFreq = { 1, 1, 1, 1, 3, 3, 3, 3, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3 };

        private static readonly string[] SbsCodes = { "C1C", "L1C", "D1C", "S1C", "C5X", "L5X", "D5X", "S5X" };
        /// <summary>
        /// SBAS has only L1 and L5 entries, reusing slots 0/7/21/14 and 3/10/24/17.
        /// </summary>
        private static readonly int[] SbsIdx = { 0, 7, 21, 14, 3, 10, 24, 17 };
        private static readonly int[] SbsFreq = { 1, 1, 1, 1, 3, 3, 3, 3 };

        private static readonly string[] QzsCodes = { "C1C", "L1C", "D1C", "S1C", "C1P", "L1P", "D1P", "S1P", "C2X", "L2X", "D2X", "S2X",
                                                      "C5X", "L5X", "D5X", "S5X", "C6X", "L6X", "D6X", "S6X" };
        /// <summary>
        /// QZSS L6 entries map to the C6/L6/D6/S6 slots 6, 13, 27 and 20 and count as frequency
        /// group 3.
        /// </summary>
        private static readonly int[] QzsIdx = { 0, 7, 21, 14, 1, 8, 22, 15, 2, 9, 23, 16, 3, 10, 24, 17, 6, 13, 27, 20 };
        private static readonly int[] QzsFreq = { 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3 };

        /// <summary>
        /// 按历元数据与转换选项标记各系统的观测类型：RINEX 2.11 的 *ObsType 标志与 RINEX 3 的 *_obstypelist。
        /// 只标记输出的系统（RUsedSys_Act）中至少一个历元非零、且选项允许的观测量。
        /// </summary>
        public void MarkObsType(EpochObserv[] data)
        {
            // All flags and lists are rebuilt from scratch, so repeated calls do not accumulate
            // types from earlier data; with null data they stay empty.
            gpsObsType = new int[29];
            gloObsType = new int[29];
            cmpObsType = new int[29];
            galObsType = new int[29];
            sbsObsType = new int[29];
            qzsObsType = new int[29];
            gps_obstypelist.Clear();
            glo_obstypelist.Clear();
            cmp_obstypelist.Clear();
            gal_obstypelist.Clear();
            sbas_obstypelist.Clear();
            qzss_obstypelist.Clear();
            if (data == null)
            {
                return;
            }

            // One flag per table position, set once any epoch has a nonzero value for that
            // observable.
            bool[] gps = new bool[GpsCodes.Length];
            bool[] glo = new bool[GloCodes.Length];
            bool[] cmp = new bool[CmpCodes.Length];
            bool[] gal = new bool[GalCodes.Length];
            bool[] sbs = new bool[SbsCodes.Length];
            bool[] qzs = new bool[QzsCodes.Length];

            foreach (EpochObserv one in data)
            {
                if (one == null)
                {
                    continue;
                }
                // Only systems switched on in RUsedSys_Act are scanned, so a disabled system ends
                // with no observation types even when it has data.
                if (RUsedSys_Act[0] == 1 && one.Gps != null && one.Gps.GpsObsevN != null)
                {
                    foreach (GpsObsev o in one.Gps.GpsObsevN)
                    {
                        // Argument order must match GpsCodes exactly, because Found sets flags by
                        // position: C1 goes to C1C, P2 to C2W and P5 to C5X.
                        if (o != null)
                            Found(gps, o.C1, o.L1, o.D1, o.S1, o.P1, o.L1P, o.D1P, o.S1P, o.P2, o.L2, o.D2, o.S2, o.P5, o.L5, o.D5, o.S5);
                    }
                }
                if (RUsedSys_Act[1] == 1 && one.Glo != null && one.Glo.GlonassObsevN != null)
                {
                    foreach (GlonassObsev o in one.Glo.GlonassObsevN)
                    {
                        if (o != null)
                            Found(glo, o.C1, o.L1, o.D1, o.S1, o.P1, o.L1P, o.D1P, o.S1P, o.P2, o.L2, o.D2, o.S2, o.P5, o.L5, o.D5, o.S5);
                    }
                }
                if (RUsedSys_Act[2] == 1 && one.Cmp != null && one.Cmp.CmpObsevN != null)
                {
                    foreach (CmpObsev o in one.Cmp.CmpObsevN)
                    {
                        // Twenty-nine values in CmpCodes order: P1 lands on the null-code position
                        // 4, and P2 and P5 land on C7I and C6I.
                        if (o != null)
                            Found(cmp, o.C1, o.L1, o.D1, o.S1, o.P1, o.P2, o.L2, o.D2, o.S2, o.P5, o.L5, o.D5, o.S5,
                                o.P1_B1C, o.L1_B1C, o.D1_B1C, o.S1_B1C, o.P2_B2a, o.L2_B2a, o.D2_B2a, o.S2_B2a,
                                o.P2_B2b, o.L2_B2b, o.D2_B2b, o.S2_B2b, o.P2_B2, o.L2_B2, o.D2_B2, o.S2_B2);
                    }
                }
                if (RUsedSys_Act[3] == 1 && one.Gal != null && one.Gal.GalileoObsevN != null)
                {
                    foreach (GalileoObsev o in one.Gal.GalileoObsevN)
                    {
                        if (o == null)
                            continue;
                        // Band f fills positions 4f to 4f+3, so f = 2 (E5b) sets positions 8 to 11
                        // (C7X, L7X, D7X, S7X).
                        for (int f = 0; f < 5; f++)
                        {
                            FoundAt(gal, f * 4, Get(o.P, f), Get(o.L, f), Get(o.D, f), Get(o.S, f));
                        }
                    }
                }
                if (RUsedSys_Act[4] == 1 && one.Sbas != null && one.Sbas.SbasObsevN != null)
                {
                    foreach (SbasObsev o in one.Sbas.SbasObsevN)
                    {
                        // Only the L1 and L5 groups are passed, eight values for the eight
                        // SbsCodes.
                        if (o != null)
                            Found(sbs, o.C1, o.L1, o.D1, o.S1, o.P5, o.L5, o.D5, o.S5);
                    }
                }
                if (RUsedSys_Act[5] == 1 && one.Qzs != null && one.Qzs.QzsObsevN != null)
                {
                    foreach (QzsObsev o in one.Qzs.QzsObsevN)
                    {
                        if (o != null)
                            Found(qzs, o.C1, o.L1, o.D1, o.S1, o.P1, o.L1P, o.D1P, o.S1P, o.P2, o.L2, o.D2, o.S2,
                                o.P5, o.L5, o.D5, o.S5, o.P6, o.L6, o.D6, o.S6);
                    }
                }
            }

            // Mark runs after all epochs are scanned, so the options filter the union of
            // observables seen, and list order follows table order rather than the order in the
            // data.
            Mark(gps, GpsCodes, GpsIdx, GpsFreq, gpsObsType, gps_obstypelist);
            Mark(glo, GloCodes, GpsIdx, GpsFreq, gloObsType, glo_obstypelist);
            Mark(cmp, CmpCodes, CmpIdx, CmpFreq, cmpObsType, cmp_obstypelist);
            Mark(gal, GalCodes, GalIdx, GalFreq, galObsType, gal_obstypelist);
            Mark(sbs, SbsCodes, SbsIdx, SbsFreq, sbsObsType, sbas_obstypelist);
            Mark(qzs, QzsCodes, QzsIdx, QzsFreq, qzsObsType, qzss_obstypelist);
        }

        private static double Get(double[] values, int i)
        {
            // A null or too-short array gives 0, which FoundAt treats as not observed.
            return (values != null && i < values.Length) ? values[i] : 0;
        }

        private static void Found(bool[] found, params double[] values)
        {
            FoundAt(found, 0, values);
        }

        private static void FoundAt(bool[] found, int start, params double[] values)
        {
            for (int k = 0; k < values.Length; k++)
            {
                // Zero is the absence marker, so an observable that is exactly 0 in every epoch is
                // never marked.
                if (values[k] != 0)
                {
                    found[start + k] = true;
                }
            }
        }

        private void Mark(bool[] found, string[] codes, int[] idx, int[] freq, int[] obsType, List<string> obstypelist)
        {
            for (int k = 0; k < found.Length; k++)
            {
                // An entry is marked only when it was seen and both its kind and its frequency
                // group are enabled.
                if (!found[k] || !Allowed(idx[k], codes[k], freq[k]))
                {
                    continue;
                }
                // -1 means no RINEX 2.11 slot and a null code means no RINEX 3 code, so an entry
                // can feed one output or both.
                if (idx[k] >= 0)
                {
                    obsType[idx[k]] = 1;
                }
                if (codes[k] != null)
                {
                    obstypelist.Add(codes[k]);
                }
            }
        }

        private bool Allowed(int idx, string code, int freq)
        {
            // The kind comes from the code's first letter. When the code is null, it comes from
            // the 2.11 slot ranges instead: 0–6 C, 7–13 L, 14–20 S, 21 and up D. BDS P1 (slot 1)
            // therefore counts as C.
            char kind = code != null ? code[0] : (idx <= 6 ? 'C' : idx <= 13 ? 'L' : idx <= 20 ? 'S' : 'D');
            bool typeOk = (kind == 'C' && IsPseudoRange) || (kind == 'L' && IsCarrierPhase)
                       || (kind == 'S' && IsWriteSNR) || (kind == 'D' && IsWriteDOP);
            // Group 1 needs IsL1, group 2 IsL2 and group 3 IsL5; Galileo E5b, for example, needs
            // IsL2.
            bool freqOk = (freq == 1 && IsL1) || (freq == 2 && IsL2) || (freq == 3 && IsL5);
            return typeOk && freqOk;
        }

        #endregion
    }
}
