/*
 * Converts GNSS quality-check data between the application's own types and the IxbeVex wrapper
 * types, using static methods that write into a ref target and keep no state of their own.
 * Settings are converted in both directions, while ephemerides and observations are only converted
 * into wrapper types. Results are only converted back out, through QCResultFromCLR, which calls
 * QCSateFromCLR for each satellite and QCSNRFromCLR at the end. QCResultFromCLR needs
 * qcresult.svData already filled and indexed by user PRN, because it keeps the SNR lists of the
 * entries it replaces. The ephemeris converters create temporary gtime_t_clr objects and dispose
 * of them once their values are copied.
 */
using System;

namespace BriveLio
{
    public class CLRConvert
    {
        /// <summary>
        /// QC设置参数转换（从C++到CLR）
        /// </summary>
        /// <param name="qcset">输入</param>
        /// <param name="qcsetclr">输出</param>
        public static void QCSetParam2CLR(ref QcSettingParm qcset, ref IxbeVex.QCSettingParamCLR qcsetclr)
        {
            // The mask is reset before OR-ing, so bits already set on the target do not survive.
            // usedSys index 0 is GPS, 1 is GLONASS and 2 is CMP, and only the exact value 1
            // enables a system. For example, usedSys {1,0,1} gives SYS_GPS | SYS_CMP. No other
            // system bit is ever set here.
            qcsetclr.satSys = 0;
            if (qcset.usedSys[0] == 1)
                qcsetclr.satSys |= (int)IxbeVex.Satsys.SYS_GPS;
            if (qcset.usedSys[1] == 1)
                qcsetclr.satSys |= (int)IxbeVex.Satsys.SYS_GLO;
            if (qcset.usedSys[2] == 1)
                qcsetclr.satSys |= (int)IxbeVex.Satsys.SYS_CMP;
            // The ephemeris type is always broadcast, whatever qcset holds, and QCSetParamFromCLR
            // does not read it back.
            qcsetclr.ephType = (int)IxbeVex.Eph.EPH_BROAD;
            qcsetclr.nFreq = qcset.freNum;
            qcsetclr.slipThreshold = qcset.slipThreshold;
            qcsetclr.elevMask = qcset.degElevationMask;
            qcsetclr.maxMp1Rms = qcset.maxMp1Rms;
            qcsetclr.maxMp2Rms = qcset.maxMp2Rms;
            qcsetclr.maxMp5Rms = qcset.maxMp5Rms;
            qcsetclr.dataUseThreshold = qcset.dataComThreshold;
            qcsetclr.interval = qcset.dataInterval;

            // snr mask
            qcsetclr.snrGPSL1Min = qcset.snrGPSL1Min;
            qcsetclr.snrGPSL2Min = qcset.snrGPSL2Min;
            qcsetclr.snrGPSL5Min = qcset.snrGPSL5Min;
            qcsetclr.snrGLOL1Min = qcset.snrGLOL1Min;
            qcsetclr.snrGLOL2Min = qcset.snrGLOL2Min;
            qcsetclr.snrGLOL3Min = qcset.snrGLOL3Min;
            qcsetclr.snrBDSL1Min = qcset.snrBDSL1Min;
            qcsetclr.snrBDSL2Min = qcset.snrBDSL2Min;
            qcsetclr.snrBDSL3Min = qcset.snrBDSL3Min;
            qcsetclr.numSatGPSSNR1 = qcset.numSatGPSSNR1;
            qcsetclr.numSatGPSSNR2 = qcset.numSatGPSSNR2;
            qcsetclr.numSatGPSSNR5 = qcset.numSatGPSSNR5;
            qcsetclr.numSatGLOSNR1 = qcset.numSatGLOSNR1;
            qcsetclr.numSatGLOSNR2 = qcset.numSatGLOSNR2;
            qcsetclr.numSatGLOSNR3 = qcset.numSatGLOSNR3;
            qcsetclr.numSatBDSSNR1 = qcset.numSatBDSSNR1;
            qcsetclr.numSatBDSSNR2 = qcset.numSatBDSSNR2;
            qcsetclr.numSatBDSSNR3 = qcset.numSatBDSSNR3;

            qcsetclr.disableSats = qcset.disableSats;
            qcsetclr.gpsL1 = qcset.gpsL1;
            qcsetclr.gpsL2 = qcset.gpsL2;
            qcsetclr.gpsL5 = qcset.gpsL5;
            qcsetclr.gloG1 = qcset.gloG1;
            qcsetclr.gloG2 = qcset.gloG2;
            qcsetclr.gloG3 = qcset.gloG3;
            qcsetclr.bdsB1 = qcset.bdsB1;
            qcsetclr.bdsB2 = qcset.bdsB2;
            qcsetclr.bdsB3 = qcset.bdsB3;
        }

        /// <summary>
        /// QC设置参数转换（从CLR到C++）
        /// </summary>
        /// <param name="qcsetclr">输入</param>
        /// <param name="qcset">输出</param>
        public static void QCSetParamFromCLR(IxbeVex.QCSettingParamCLR qcsetclr, ref QcSettingParm qcset)
        {
            // Any set bit maps back to 1 and a clear bit maps to 0. The values are written into
            // the existing usedSys array, so it must already have at least three elements.
            qcset.usedSys[0] = ((qcsetclr.satSys & (int)IxbeVex.Satsys.SYS_GPS) > 0 ? 1 : 0);
            qcset.usedSys[1] = ((qcsetclr.satSys & (int)IxbeVex.Satsys.SYS_GLO) > 0 ? 1 : 0);

            qcset.usedSys[2] = ((qcsetclr.satSys & (int)IxbeVex.Satsys.SYS_CMP) > 0 ? 1 : 0);

            qcset.freNum = qcsetclr.nFreq;
            qcset.slipThreshold = qcsetclr.slipThreshold;
            qcset.degElevationMask = qcsetclr.elevMask;
            qcset.maxMp1Rms = qcsetclr.maxMp1Rms;
            qcset.maxMp2Rms = qcsetclr.maxMp2Rms;
            qcset.maxMp5Rms = qcsetclr.maxMp5Rms;
            qcset.dataComThreshold = qcsetclr.dataUseThreshold;
            // The interval is narrowed to float on the way back, so a value that float cannot hold
            // exactly comes back rounded.
            qcset.dataInterval = (float)qcsetclr.interval;

            // snr mask
            qcset.snrGPSL1Min = qcsetclr.snrGPSL1Min;
            qcset.snrGPSL2Min = qcsetclr.snrGPSL2Min;
            qcset.snrGPSL5Min = qcsetclr.snrGPSL5Min;
            qcset.snrGLOL1Min = qcsetclr.snrGLOL1Min;
            qcset.snrGLOL2Min = qcsetclr.snrGLOL2Min;
            qcset.snrGLOL3Min = qcsetclr.snrGLOL3Min;
            qcset.snrBDSL1Min = qcsetclr.snrBDSL1Min;
            qcset.snrBDSL2Min = qcsetclr.snrBDSL2Min;
            qcset.snrBDSL3Min = qcsetclr.snrBDSL3Min;
            qcset.numSatGPSSNR1 = qcsetclr.numSatGPSSNR1;
            qcset.numSatGPSSNR2 = qcsetclr.numSatGPSSNR2;
            qcset.numSatGPSSNR5 = qcsetclr.numSatGPSSNR5;
            qcset.numSatGLOSNR1 = qcsetclr.numSatGLOSNR1;
            qcset.numSatGLOSNR2 = qcsetclr.numSatGLOSNR2;
            qcset.numSatGLOSNR3 = qcsetclr.numSatGLOSNR3;
            qcset.numSatBDSSNR1 = qcsetclr.numSatBDSSNR1;
            qcset.numSatBDSSNR2 = qcsetclr.numSatBDSSNR2;
            qcset.numSatBDSSNR3 = qcsetclr.numSatBDSSNR3;

            qcset.disableSats = qcsetclr.disableSats;
            qcset.gpsL1 = qcsetclr.gpsL1;
            qcset.gpsL2 = qcsetclr.gpsL2;
            qcset.gpsL5 = qcsetclr.gpsL5;
            qcset.gloG1 = qcsetclr.gloG1;
            qcset.gloG2 = qcsetclr.gloG2;
            qcset.gloG3 = qcsetclr.gloG3;
            qcset.bdsB1 = qcsetclr.bdsB1;
            qcset.bdsB2 = qcsetclr.bdsB2;
            qcset.bdsB3 = qcsetclr.bdsB3;
        }

        /// <summary>
        /// Converts a GPS broadcast ephemeris into the wrapper ephemeris. toc is built from
        /// referenceTime. toe is built from ulRefWeek and lToe, then passed to AdjWeekByHandover
        /// with toc, so its week is set against the toc epoch rather than taken only from the
        /// stored week number.
        /// </summary>
        public static void QCEph2CLR(GNSSBase.BaseCls.NavData eph, ref IxbeVex.eph_t_clr ephclr)
        {
            // 卫星号
            ephclr.sat = IxbeVex.satprn_clr.prn2sat((int)IxbeVex.Satsys.SYS_GPS, (int)eph.ulPRN);
            // 星历参考时刻
            IxbeVex.gtime_t_clr time0 = new IxbeVex.gtime_t_clr();
            time0.setgtime(eph.referenceTime.Week, eph.referenceTime.Second);
            ephclr.toc_time = time0.time;
            ephclr.toc_sec = time0.sec;
            ephclr.tocs = eph.lToc;
            ephclr.toes = eph.lToe;
            ephclr.week = (int)eph.ulRefWeek;
            // 星历有效时刻
            IxbeVex.gtime_t_clr time1 = new IxbeVex.gtime_t_clr();
            time1.setgtime(ephclr.week, ephclr.toes);
            time1.AdjWeekByHandover(time0);
            ephclr.toe_time = time1.time;
            ephclr.toe_sec = time1.sec;

            ephclr.f_0 = eph.dAf0;
            ephclr.f_1 = eph.dAf1;
            ephclr.f_2 = eph.dAf2;

            ephclr.iode = eph.iIODE;
            ephclr.crs = eph.dCrs;
            ephclr.deln = eph.dDlta_N;
            ephclr.M0 = eph.dM0;

            ephclr.cuc = eph.dCuc;
            ephclr.e = eph.dE;
            ephclr.cus = eph.dCus;

            ephclr.sqrtA = eph.dSqr_A;
            // The semi-major axis is derived by squaring sqrtA. For example, sqrtA 5153.6 gives A
            // 26559592.96.
            ephclr.A = eph.dSqr_A * eph.dSqr_A;

            ephclr.cic = eph.dCic;
            ephclr.OMG0 = eph.dOmega;
            ephclr.cis = eph.dCis;

            ephclr.i0 = eph.dI;
            ephclr.crc = eph.dCrc;
            ephclr.omg = eph.dW;

            ephclr.OMGd = eph.dOmegaDot;
            ephclr.idot = eph.dIdot;
            ephclr.code = eph.iL2;
            ephclr.flag = eph.iL2p;
            // 卫星精度
            ephclr.sva = (int)eph.dSatPrec;
            // 卫星健康度
            ephclr.svh = eph.iSatHealth;

            // Only the first group-delay slot is filled. Any other slots keep whatever the target
            // already held.
            ephclr.set_tgd(0, eph.dTGD);

            ephclr.iodc = (int)eph.dIODC;
            ephclr.fit = eph.Fit_Interval;

            // The time wrappers are disposed only after their time and sec values have been copied
            // into ephclr.
            time0.Dispose();
            time1.Dispose();
        }

        public static void QCGLOEph2CLR(GNSSBase.BaseCls.GLONav eph, ref IxbeVex.geph_t_clr gephclr)
        {
            // When leapseconds is 5 or less, the method returns before writing anything, so
            // gephclr keeps its previous contents and the caller cannot tell from it that nothing
            // was converted.
            if (eph.leapseconds <= 5)
                return;
            gephclr.sat = IxbeVex.satprn_clr.prn2sat((int)IxbeVex.Satsys.SYS_GLO, eph.prn);
            IxbeVex.gtime_t_clr time0 = new IxbeVex.gtime_t_clr();
            // The shift is applied to the clone rather than to eph.referenceTime. For example,
            // with leapseconds 18, toe is set 18 s after the reference time.
            GNSSBase.BaseCls.GPStime stGPS = eph.referenceTime.Clone();
            stGPS += eph.leapseconds;
            time0.setgtime(stGPS.Week, stGPS.Second);
            gephclr.toe_time = time0.time;
            gephclr.toe_sec = time0.sec;

            gephclr.taun = eph.TauN;
            gephclr.gamn = eph.GammaN;

            // Position, velocity and acceleration components are each scaled by 1000. For example,
            // an x of 12345.678 is stored as 12345678.0.
            gephclr.set_pos(0, eph.x * 1000.0);
            gephclr.set_pos(1, eph.y * 1000.0);
            gephclr.set_pos(2, eph.z * 1000.0);
            gephclr.set_vel(0, eph.u * 1000.0);
            gephclr.set_vel(1, eph.v * 1000.0);
            gephclr.set_vel(2, eph.w * 1000.0);
            gephclr.set_acc(0, eph.xls * 1000.0);
            gephclr.set_acc(1, eph.yls * 1000.0);
            gephclr.set_acc(2, eph.zls * 1000.0);

            gephclr.svh = eph.status;
            gephclr.frq = eph.channel;
            gephclr.age = eph.rundays;

            time0.Dispose();
        }

        /// <summary>
        /// Follows the same steps as QCEph2CLR, except that toe is built with bdst2time from the
        /// ephemeris week and toes instead of setgtime. toc still uses setgtime on referenceTime,
        /// and toe is then adjusted against it.
        /// </summary>
        public static void QCBDSEph2CLR(GNSSBase.BaseCls.CMPNav eph, ref IxbeVex.eph_t_clr ephclr)
        {
            ephclr.sat = IxbeVex.satprn_clr.prn2sat((int)IxbeVex.Satsys.SYS_CMP, (int)eph.ulPRN);

            // 星历参考时刻
            IxbeVex.gtime_t_clr time0 = new IxbeVex.gtime_t_clr();
            time0.setgtime(eph.referenceTime.Week, eph.referenceTime.Second);
            ephclr.toc_time = time0.time;
            ephclr.toc_sec = time0.sec;
            ephclr.tocs = eph.lToc;
            ephclr.toes = eph.lToe;
            ephclr.week = (int)eph.ulRefWeek;
            // 星历有效时刻
            IxbeVex.gtime_t_clr time1 = new IxbeVex.gtime_t_clr();
            time1.bdst2time(ephclr.week, ephclr.toes);
            time1.AdjWeekByHandover(time0);
            ephclr.toe_time = time1.time;
            ephclr.toe_sec = time1.sec;

            ephclr.f_0 = eph.dAf0;
            ephclr.f_1 = eph.dAf1;
            ephclr.f_2 = eph.dAf2;

            ephclr.iode = eph.iIODE;
            ephclr.crs = eph.dCrs;
            ephclr.deln = eph.dDlta_N;
            ephclr.M0 = eph.dM0;

            ephclr.cuc = eph.dCuc;
            ephclr.e = eph.dE;
            ephclr.cus = eph.dCus;

            ephclr.sqrtA = eph.dSqr_A;
            ephclr.A = eph.dSqr_A * eph.dSqr_A;

            ephclr.cic = eph.dCic;
            ephclr.OMG0 = eph.dOmega;
            ephclr.cis = eph.dCis;

            ephclr.i0 = eph.dI;
            ephclr.crc = eph.dCrc;
            ephclr.omg = eph.dW;

            ephclr.OMGd = eph.dOmegaDot;
            ephclr.idot = eph.dIdot;
            ephclr.code = eph.iL2;
            ephclr.flag = eph.iL2p;
            ephclr.sva = (int)eph.dSatPrec;
            ephclr.svh = eph.iSatHealth;

            ephclr.set_tgd(0, eph.dTGD);

            ephclr.iodc = (int)eph.dIODC;
            ephclr.fit = eph.Fit_Interval;

            time0.Dispose();
            time1.Dispose();
        }

        /// <summary>
        /// Fills a single observation record. Slots 0, 1 and 2 take the first, second and third
        /// frequency values: L1/L2/L5, P/C1 then P2/P5, D1/D2/D5 and S1/S2/S5.
        /// </summary>
        public static void QCObsd2CLR(GNSSBase.BaseCls.GpsObsev obsd, ref IxbeVex.obsd_t_clr obsdclr)
        {
            obsdclr.sat = (byte)IxbeVex.satprn_clr.prn2sat((int)IxbeVex.Satsys.SYS_GPS, obsd.Prn);

            obsdclr.set_L(0, obsd.L1);
            obsdclr.set_L(1, obsd.L2);
            obsdclr.set_L(2, obsd.L5);

            // Slot 0 starts with C1 and is overwritten only by a positive P1. For example, with P1
            // = 0 the C1 value stays, and with P1 = 20000000.3 that value replaces it.
            obsdclr.set_P(0, obsd.C1);
            if (obsd.P1 > 0.0)
                obsdclr.set_P(0, obsd.P1);

            obsdclr.set_P(1, obsd.P2);
            obsdclr.set_P(2, obsd.P5);

            // Doppler is narrowed to float and SNR is cast to byte, so any fractional SNR is
            // dropped.
            obsdclr.set_D(0, (float)obsd.D1);
            obsdclr.set_D(1, (float)obsd.D2);
            obsdclr.set_D(2, (float)obsd.D5);

            obsdclr.set_SNR(0, (byte)obsd.S1);
            obsdclr.set_SNR(1, (byte)obsd.S2);
            obsdclr.set_SNR(2, (byte)obsd.S5);
        }

        /// <summary>
        /// Uses the same slot mapping as the GPS version, including L5/P5/D5/S5 in slot 2, with the
        /// satellite number taken from the GLONASS system.
        /// </summary>
        public static void QCGloObsd2CLR(GNSSBase.BaseCls.GlonassObsev obsd, ref IxbeVex.obsd_t_clr obsdclr)
        {
            obsdclr.sat = (byte)IxbeVex.satprn_clr.prn2sat((int)IxbeVex.Satsys.SYS_GLO, obsd.Prn);

            obsdclr.set_L(0, obsd.L1);
            obsdclr.set_L(1, obsd.L2);
            obsdclr.set_L(2, obsd.L5);

            obsdclr.set_P(0, obsd.C1);
            if (obsd.P1 > 0.0)
                obsdclr.set_P(0, obsd.P1);

            obsdclr.set_P(1, obsd.P2);
            obsdclr.set_P(2, obsd.P5);

            obsdclr.set_D(0, (float)obsd.D1);
            obsdclr.set_D(1, (float)obsd.D2);
            obsdclr.set_D(2, (float)obsd.D5);

            obsdclr.set_SNR(0, (byte)obsd.S1);
            obsdclr.set_SNR(1, (byte)obsd.S2);
            obsdclr.set_SNR(2, (byte)obsd.S5);
        }

        /// <summary>
        /// Uses the same slot mapping as the GPS version, with the satellite number taken from the
        /// CMP system.
        /// </summary>
        public static void QCBdsObsd2CLR(GNSSBase.BaseCls.CmpObsev obsd, ref IxbeVex.obsd_t_clr obsdclr)
        {
            obsdclr.sat = (byte)IxbeVex.satprn_clr.prn2sat((int)IxbeVex.Satsys.SYS_CMP, obsd.Prn);

            obsdclr.set_L(0, obsd.L1);
            obsdclr.set_L(1, obsd.L2);
            obsdclr.set_L(2, obsd.L5);

            obsdclr.set_P(0, obsd.C1);
            if (obsd.P1 > 0.0)
                obsdclr.set_P(0, obsd.P1);
            obsdclr.set_P(1, obsd.P2);
            obsdclr.set_P(2, obsd.P5);

            obsdclr.set_D(0, (float)obsd.D1);
            obsdclr.set_D(1, (float)obsd.D2);
            obsdclr.set_D(2, (float)obsd.D5);

            obsdclr.set_SNR(0, (byte)obsd.S1);
            obsdclr.set_SNR(1, (byte)obsd.S2);
            obsdclr.set_SNR(2, (byte)obsd.S5);
        }

        /// <summary>
        /// 卫星质量评估结果转换（从CLR到C++）
        /// </summary>
        /// <param name="qcsateclr">输入</param>
        /// <param name="qcsate">输出</param>
        public static void QCSateFromCLR(IxbeVex.QCSatelliteCLR qcsateclr, ref SvData qcsate)
        {
            // sat2prn only fills sysIndex here. Its return value is ignored, so the user PRN is
            // computed from the internal satellite number alone.
            int sysIndex = 0; // specify GPS or GLO or CMP
            qcsate.prn = (short)qcsateclr.sat; // prn
            IxbeVex.satprn_clr.sat2prn(ref sysIndex, qcsateclr.sat);

            // transfer from internal PRN to user PRN
            if ((sysIndex & (int)IxbeVex.Satsys.SYS_GLO) > 0)
                qcsate.prn += 1;
            else if ((sysIndex & (int)IxbeVex.Satsys.SYS_CMP) > 0)
                qcsate.prn += 2 - 30;
            else if ((sysIndex & (int)IxbeVex.Satsys.SYS_GAL) > 0)
            {
                // Galileo satellites are marked with prn -1 and their statistics are not copied.
                // The bound check in QCResultFromCLR then drops them.
                qcsate.prn = -1;
                return;
            }

            // The multipath means and RMS values are rounded to two decimal places, and the RMS
            // values are also narrowed to float. The epoch counts for each frequency are cast to
            // byte below.
            qcsate.meanMp1 = Rounding.Round(qcsateclr.meanMp1 , 2);
            qcsate.meanMp2 = Rounding.Round(qcsateclr.meanMp2 , 2);
            qcsate.meanMp5 = Rounding.Round(qcsateclr.meanMp5 , 2);
            qcsate.mpStaticNum = qcsateclr.mpStaticNum;
            qcsate.mp1Rms = (float)Rounding.Round(qcsateclr.mp1Rms, 2);
            qcsate.mp2Rms = (float)Rounding.Round(qcsateclr.mp2Rms, 2);
            qcsate.mp5Rms = (float)Rounding.Round(qcsateclr.mp5Rms, 2);
            qcsate.numOfPossEM = qcsateclr.numOfPossEM;
            qcsate.numOfCompleteEM = qcsateclr.numOfCmpltAbvEM;
            qcsate.numOfDeletedEM = qcsateclr.numOfDelAbvEM;
            qcsate.greaterEMNum = qcsateclr.numOfAbvEM;
            qcsate.numOfSlipBelowEM = qcsateclr.numOfSlipBlwEM;
            qcsate.numOfSlipsAboveEM = qcsateclr.numOfSlipAbvEM;
            qcsate.numOfActualL1 = (byte)qcsateclr.numOfActualL1;
            qcsate.numOfActualL2 = (byte)qcsateclr.numOfActualL2;
            qcsate.numOfActualL5 = (byte)qcsateclr.numOfActualL5;
            qcsate.numOfPossL1 = (byte)qcsateclr.numOfPossL1;
            qcsate.numOfPossL2 = (byte)qcsateclr.numOfPossL2;
            qcsate.numOfPossL5 = (byte)qcsateclr.numOfPossL5;

            // The SNR lists are emptied here. QCResultFromCLR then replaces them with the lists of
            // the entry already stored for that PRN.
            qcsate.snrL1.Clear();
            qcsate.snrL2.Clear();
            qcsate.snrL5.Clear();
        }

        /// <summary>
        /// 信噪比质量评估结果转换（从CLR到C++）
        /// </summary>
        /// <param name="qcsnrclr">输入</param>
        /// <param name="qcsnr">输出</param>
        public static void QCSNRFromCLR(IxbeVex.QCSnrCLR qcsnrclr, ref SnrInfo qcsnr)
        {
            // Each SNR array is read at indices 0 and 1 only, so the target arrays must hold at
            // least two elements. The means are rounded to two decimals and the counts are copied
            // as they are.
            qcsnr.degThreshold = (byte)qcsnrclr.degThreshold;
            qcsnr.snr1[0] = Rounding.Round(qcsnrclr.get_snr1(0), 2);
            qcsnr.snr1[1] = Rounding.Round(qcsnrclr.get_snr1(1), 2);
            qcsnr.snr2[0] = Rounding.Round(qcsnrclr.get_snr2(0), 2);
            qcsnr.snr2[1] = Rounding.Round(qcsnrclr.get_snr2(1), 2);
            qcsnr.snr5[0] = Rounding.Round(qcsnrclr.get_snr5(0), 2);
            qcsnr.snr5[1] = Rounding.Round(qcsnrclr.get_snr5(1), 2);
            qcsnr.snrCount1[0] = qcsnrclr.get_snrCount1(0);
            qcsnr.snrCount1[1] = qcsnrclr.get_snrCount1(1);
            qcsnr.snrCount2[0] = qcsnrclr.get_snrCount2(0);
            qcsnr.snrCount2[1] = qcsnrclr.get_snrCount2(1);
            qcsnr.snrCount5[0] = qcsnrclr.get_snrCount5(0);
            qcsnr.snrCount5[1] = qcsnrclr.get_snrCount5(1);
        }

        /// <summary>
        /// 完整质量评估结果转换（从CLR到C++）
        /// </summary>
        /// <param name="qcresultclr">输入</param>
        /// <param name="qcresult">输出</param>
        public static void QCResultFromCLR(IxbeVex.QCResultCLR qcresultclr, ref QCResultData qcresult)
        {
            qcresult.numOfSvsWithNoNav = (short)qcresultclr.numOfSvsWithNoNav;
            qcresult.numOfPossObsEpoch = (int)qcresultclr.numOfPossObsEpoch;
            qcresult.numOfCompleteObsEpoch = (int)qcresultclr.numOfCmpltObsEpoch;
            qcresult.numOfPossObsAboveZero = (int)qcresultclr.numOfPossObsAbvZero;
            qcresult.numOfPossObsAboveEM = (int)qcresultclr.numOfPossObsAbvEM;
            qcresult.numOfCompleteObsAboveEM = (int)qcresultclr.numOfCmpltObsAbvEM;
            qcresult.numOfMissedObsAboveEM = (int)qcresultclr.numOfMissedObsAbvEM;
            qcresult.greaterEMNumT = (int)qcresultclr.greaterEMNumT;
            qcresult.numOfDelObsAboveEM = (int)qcresultclr.numOfDelObsAbvEM;
            qcresult.dataUseRatio = (float)qcresultclr.dataUseRatio;
            qcresult.numOfIodSlipBelowEM = (int)qcresultclr.numOfIodSlipBlwEM;
            qcresult.numOfIodSlipAboveEM = (int)qcresultclr.numOfIodSlipAbvEM;
            qcresult.meanRmsMp1 = (float)Rounding.Round(qcresultclr.meanRmsMp1 , 2);
            qcresult.meanRmsMp2 = (float)Rounding.Round(qcresultclr.meanRmsMp2 , 2);
            qcresult.meanRmsMp5 = (float)Rounding.Round(qcresultclr.meanRmsMp5 , 2);
            qcresult.numOfIODOrMpSlipBelowEM = qcresultclr.numOfIODOrMpSlipBlwEM;
            qcresult.numOfIODOrMpSlipAboveEM = qcresultclr.numOfIODOrMpSlipAbvEM;

            // getgpstime returns the seconds and writes the week through its ref argument, so one
            // call fills both parts of each time.
            qcresult.StartQCEpochTime.Second = qcresultclr.stTime.getgpstime(ref qcresult.StartQCEpochTime.Week);
            qcresult.CurrentQCEpochTime.Second = qcresultclr.edTime.getgpstime(ref qcresult.CurrentQCEpochTime.Week);

            // 注意ApolloWeb与DisPlayManager之间oSlipsRatio的差别
            qcresult.oSlipsRatio = Rounding.Round(qcresultclr.OSR,0);

            // The satellite array is read once into a local, so the conversion loop and the
            // dispose loop below work on the same elements.
            IxbeVex.QCSatelliteCLR[] qcsatearray = qcresultclr.qcSatsArray;
            // 信噪比评估中会用到unOrderQC设置的值，需要应该在卫星质量评估之后
            // 得到每颗卫星的信噪比，这个是本来在DM的HandlReceiveBuffer那边得到的
            for (int i = 0; i < qcsatearray.Length; i++)
            {
                // Each satellite is converted into a fresh SvData. Only PRNs from 0 up to
                // svData.Count - 1 are stored, so Galileo (-1) and out-of-range numbers are
                // discarded.
                SvData qcsate = new SvData(); 
                QCSateFromCLR(qcsatearray[i], ref qcsate);

                if (qcsate.prn >= 0 && qcsate.prn < qcresult.svData.Count)
                {
                    // The new entry replaces the old one completely, but it takes over the old
                    // entry's SNR lists, so the SNR data stored for that satellite is kept.
                    SvData lastsate = qcresult.svData[qcsate.prn];
                    qcsate.snrL1 = lastsate.snrL1;
                    qcsate.snrL2 = lastsate.snrL2;
                    qcsate.snrL5 = lastsate.snrL5;

                    qcresult.svData[qcsate.prn] = qcsate;
                }
            }

            // 释放资源
            for (int i = 0; i < qcsatearray.Length; i++)
            {
                // Every wrapper satellite is disposed after conversion and the array is then
                // cleared to nulls, so its elements must not be used after this method.
                if (qcsatearray[i] != null)
                    qcsatearray[i].Dispose();
            }
            Array.Clear(qcsatearray, 0, qcsatearray.Length);

            qcresult.errCode = (short)qcresultclr.errCode;
            // SNR statistics are converted last, into the snr member of the same result.
            QCSNRFromCLR(qcresultclr.qcSnr, ref qcresult.snr);
        }
    }
}
