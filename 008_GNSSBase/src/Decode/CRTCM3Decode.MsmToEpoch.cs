/*
 * Converts one constellation's decoded MSM satellites into that constellation's epoch observation
 * object, chosen by sys: 0 Observ, 1 GloOneObserv, 2 CmpOneObserv, 3 GalileoOneObsev, 4
 * SbasOneObserv, 5 QzsOneObserv, returned as an untyped out value. Satellites are walked in order,
 * and each signal's type code selects a band slot that receives pseudorange, phase in cycles, SNR,
 * Doppler and a lock flag. Each value joins the satellite's shared rough parts with the signal's
 * fine parts, scaled by factors chosen once from prelever. getobsvalid gates pseudorange and
 * phase, GLONASS wavelengths come from Channeldic or GloSatellite, and every branch except GLONASS
 * writes the shared dow field.
 */
using GNSSBase.BaseCls;
using GNSSBase.Sate;
using System;
using System.Collections.Generic;
using static GNSSBase.BaseCls.Constant;

namespace GNSSBase.Decode
{
    public partial class CRTCM3Decode
    {
        /// <summary>
        /// The runtime type of onesysdata depends on sys, so the caller has to cast it by the same
        /// sys value it passed in. Any sys outside 0 to 5 leaves onesysdata null. gt stamps every
        /// system except GLONASS, which takes tk, in milliseconds, converted to seconds instead.
        /// prelever selects high precision only when it equals 1. msmtype is not used here
        /// directly; it is passed unchanged to getobsvalid for every signal.
        /// </summary>
        public static void ConvertMSMOneObsToEpochData(
            GPStime gt,
            ulong tk, // 毫秒
            List<MSMOneObs> MSMObslist,
            int sys,
            int prelever,
            out object onesysdata,
            int msmtype)
        {
            // Set before any branch so that a sys value outside 0 to 5 still returns through the
            // out parameter, as null; each recognised branch overwrites it only at its very end.
            onesysdata = null;

            //****************最低精度观测值前项***********************

            double preLevePs = LoefLowPrePs;
            // The low-precision factors are the starting point. preLevePs scales every finePs,
            // preLevePhase every finePhase and preLeveSNR every snr below, so the same raw message
            // decodes to different magnitudes depending on which set is active.
            double preLevePhase = LoefLowPrePhase;
            double preLeveSNR = LoefLowPreSNR;

            // These integer tables of signal type codes are never searched; each branch compares
            // the signal type against fixed positions in them, and some systems borrow another
            // system's table. Inserting, removing or reordering an element therefore silently
            // moves signals into different slots. In GPSMsm7obstype, positions 3 to 5 hold 8, 9,
            // 10; 6 to 8 hold 14, 15, 16; 9 to 11 hold 22, 23, 24; 12 holds 25; 13 to 16 hold 30,
            // 31, 32, 7; and 17 holds 19.
            int[] GPSMsm7obstype = { 2, 3, 4, 8, 9, 10, 14, 15, 16, 22, 23, 24, 25, 30, 31, 32, 7, 19 };
            // Only the GPS branch reads GPSMsm5obstype: positions 1, 2, 12, 13 and 14 hold 3, 4,
            // 30, 31 and 32 for the P1 slot, and positions 3 to 8 hold 8, 9, 10, 15, 16 and 17 for
            // the P2 slot.
            int[] GPSMsm5obstype = { 2, 3, 4, 8, 9, 10, 15, 16, 17, 22, 23, 24, 30, 31, 32 };
            // Position 0 holds 2, the code that selects the C1 slot in the GPS, SBAS and QZSS
            // branches.
            int[] GPSObsL1type = { 2, 3, 8, 9 };
            // Positions 1 to 3 hold 22, 23 and 24, which send SBAS signals to its P5 slot.
            int[] GPSObsL2type = { 2, 22, 23, 24 };
            // Only the QZSS branch reads GLUObstype; GLONASS compares literals instead. Positions
            // 1 to 3 (8, 9, 10) lead to P6, 4 to 6 (15, 16, 17) to P2, 7 to 9 (22, 23, 24) to P5
            // and 10 to 12 (30, 31, 32) to P1.
            int[] GLUObstype = { 2, 8, 9, 10, 15, 16, 17, 22, 23, 24, 30, 31, 32 };
            // BDSObsL1type drives the BDS C1 slot through positions 0 to 2 (2, 3, 4) and every
            // Galileo slot: positions 0 to 4 (2 to 6) go to idx0, 5 to 9 (8 to 12) to idx4, 10 to
            // 12 (14, 15, 16) to idx2, 13 to 15 (18, 19, 20) to idx3 and 16 to 18 (22, 23, 24) to
            // idx1.
            int[] BDSObsL1type = { 2, 3, 4, 5, 6, 8, 9, 10, 11, 12, 14, 15, 16, 18, 19, 20, 22, 23, 24 };

            // Only the exact value 1 selects high precision; 0, 2 or any other level keeps the
            // low-precision factors and produces no warning.
            if (prelever == 1)
            {
                // The three factors are replaced as one set, so the pseudorange, phase and SNR of
                // a single call always share one precision level.
                preLevePs = LoefHignPrePs;
                preLevePhase = LoefHignPrePhase;
                preLeveSNR = LoefHignPreSNR;
            }

            // GPST时间
            if (sys == 0)
            {
                // GPS builds a fresh Observ on every call, and its epoch time comes from gt.
                Observ o_gpsobs = new Observ();
                o_gpsobs.Gpstime = gt.Clone();
                // dow is shared state written as a side effect: the whole number of 86400-second
                // days in Gpstime.Second, truncated by the int cast. For Second = 200000 the
                // quotient is about 2.31, so dow becomes 2.
                dow = (int)(o_gpsobs.Gpstime.Second / 86400);
                // 多卫星
                List<GpsObsev> GpsObsevlist = new List<GpsObsev>();
                // One MSMOneObs per satellite. An empty list still yields an Observ, with an empty
                // GpsObsevN array and obsnum 0, not a null result.
                for (int index_sat = 0; index_sat < MSMObslist.Count; index_sat++)
                {
                    // A new GpsObsev per satellite. Any slot that no signal of this satellite
                    // reaches, or whose validity flag is false, keeps the value the GpsObsev
                    // constructor gives it.
                    GpsObsev prn_gpsobs = new GpsObsev();
                    // The PRN is cast to short and the satellite is decoded in full. The
                    // upper-bound check only runs after the signal loop.
                    prn_gpsobs.Prn = (short)MSMObslist[index_sat].Prn;
                    // Logged at INFO for each GPS satellite before its signals are examined,
                    // including satellites that the PRN check rejects later.
                    DecodeLog.writeLine(LOG_LEVEL.INFO, "Prn " + prn_gpsobs.Prn);
                    // 多信号
                    for (int index_sig = 0; index_sig < MSMObslist[index_sat].Sigals.Count; index_sig++)
                    {
                        // 是否有伪距与相位
                        bool Psvalid = false;
                        bool Phasevalid = false;
                        // getobsvalid decides from the satellite's intMillsec, the signal's finePs
                        // and finePhase, and msmtype whether pseudorange and phase carry data;
                        // this method never inspects those raw values itself. The two flags gate
                        // only the pseudorange and phase assignments of whichever branch matches,
                        // never SNR, Doppler or the lock flag. The flags are recomputed for every
                        // signal, so one missing observable does not affect the satellite's other
                        // signals.
                        getobsvalid(MSMObslist[index_sat].intMillsec,
                            MSMObslist[index_sat].Sigals[index_sig].finePs,
                            MSMObslist[index_sat].Sigals[index_sig].finePhase,
                            out Psvalid,
                            out Phasevalid,
                            msmtype);
                        // 信号类型
                        // 同频点有相同的序号
                        if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && MSMObslist[index_sat].Sigals[index_sig].type == GPSObsL1type[0])
                        {
                            // Entered for type code 2 with a non-zero sigmark; a sigmark of 0
                            // fails every branch, whatever the code. Results go to C1, L1, S1, D1
                            // and LLI1. When two signals of one satellite match the same branch,
                            // the later one in Sigals overwrites the earlier. The lock flag is
                            // LOSS_LOCK when Phaselocktime is 0 and LOSS_LOCK_NO otherwise, OR-ed
                            // with HALF_CYCLE when halfcycleflag is 1. It is written even when
                            // neither validity flag is set.
                            if (Psvalid)
                            {
                                // The bracket adds the satellite's intMillsec, its roughRange in
                                // 1/1024 steps and the signal's finePs times the precision factor;
                                // multiplying by CLIGTH_VACUUM_MS then turns the sum into range.
                                // For intMillsec 70, roughRange 512 and a scaled fine part of
                                // 0.0002, the bracket is 70 + 0.5 + 0.0002 = 70.5002. Dividing by
                                // 1024.0 keeps the division in floating point, so a roughRange
                                // below 1024 is not truncated to zero.
                                prn_gpsobs.C1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                // With no valid pseudorange, C1 is left as constructed and a
                                // WARNING is logged. The phase, SNR, Doppler and lock flag of the
                                // same signal are still processed.
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                // Phase reuses intMillsec and roughRange but swaps in finePhase
                                // and its own factor, then divides the range by GPS_WaveLength_L1
                                // to count cycles; a range of 1000 over a wavelength of 0.25 would
                                // give 4000 cycles. Because the rough part is shared, the
                                // pseudorange and phase of one signal differ only in their fine
                                // terms before the division.
                                prn_gpsobs.L1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L1;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            // SNR is stored whenever the branch is entered, regardless of Psvalid
                            // and Phasevalid, as the raw snr times preLeveSNR. A factor of 0.5,
                            // for example, would turn a raw 80 into 40.
                            prn_gpsobs.S1 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;

                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                // Doppler is written only when both rates are above 0.01 in
                                // absolute value and inside the bounds: fine below 16384 and rough
                                // below 8192. Otherwise D1 keeps its constructed value, so a
                                // signal whose fine rate is exactly 0 never gets one. The fine
                                // rate is scaled by 0.0001, added to the rough rate, divided by
                                // the wavelength and negated: rough -500 and fine 2500 give -(-500
                                // + 0.25) = 499.75 before the division.
                                prn_gpsobs.D1 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L1;
                            }
                            // 2017/9/20 添加半周标记
                            prn_gpsobs.LLI1 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);

                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[1] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[2] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[12] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[13] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[14]))
                        {
                            // Codes 3, 4, 30, 31 and 32, taken from GPSMsm5obstype, fill the
                            // second L1 slot set: P1, L1P, S1P, D1P and LLI1P. Code 2 never
                            // reaches here because the C1 branch above claims it first, so the
                            // order of the else-if chain decides which slot a code lands in.
                            if (Psvalid)
                            {
                                // P1 uses exactly the same pseudorange formula as C1; only the
                                // destination field differs, since pseudorange needs no
                                // wavelength.
                                prn_gpsobs.P1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                // L1P divides by GPS_WaveLength_L1 like L1, so both L1 phase slots
                                // are in cycles of the same wavelength.
                                prn_gpsobs.L1P = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L1;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            // S1P is computed from this signal's own snr, so the C1 and P1 slots
                            // of one satellite can report different SNR.
                            prn_gpsobs.S1P = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                // D1P is gated by this signal's own fine rate, so D1 can be set
                                // while D1P keeps its constructed value, or the reverse.
                                prn_gpsobs.D1P = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L1;
                            }
                            // 2017/9/20 添加半周标记
                            prn_gpsobs.LLI1P = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }

                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[3] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[4] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[5] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[6] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[7] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm5obstype[8]))
                        {
                            // Codes 8, 9, 10, 15, 16 and 17 (GPSMsm5obstype positions 3 to 8) fill
                            // the L2 slot set: P2, L2, S2, D2 and LLI2.
                            if (Psvalid)
                            {
                                prn_gpsobs.P2 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                // Phase here divides by GPS_WaveLength_L2. Using the L1 divisor
                                // would change the cycle count by the ratio of the two wavelengths
                                // while P2 stayed the same.
                                prn_gpsobs.L2 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L2;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_gpsobs.S2 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                // The rough rate belongs to the satellite, so D1, D1P, D2 and D5
                                // of one satellite share it and differ only in their fine rates
                                // and wavelength divisors. A signal whose fine rate is 0 leaves
                                // its own D slot unset even when another band of the same
                                // satellite gets one.
                                prn_gpsobs.D2 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L2;
                            }
                            // 2017/9/20 添加半周标记
                            prn_gpsobs.LLI2 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }

                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[9] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[10] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[11]))
                        {
                            // Codes 22, 23 and 24 (GPSMsm7obstype positions 9 to 11) fill P5, L5,
                            // S5, D5 and LLI5. Phase and Doppler here divide by the literal
                            // 0.25482804879085386 instead of a Constant member. The same literal
                            // appears in the BDS B2a, Galileo idx1, SBAS P5 and QZSS P5 slots, so
                            // changing it means changing each copy.
                            if (Psvalid)
                            {
                                prn_gpsobs.P5 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_gpsobs.L5 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / 0.25482804879085386;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            // S5 uses the same preLeveSNR as every other band; the precision level
                            // never varies by band within one call.
                            prn_gpsobs.S5 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_gpsobs.D5 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / 0.25482804879085386;
                            }
                            // 2017/9/20 添加半周标记
                            prn_gpsobs.LLI5 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else
                        {
                            // A signal with sigmark 0, or any code not listed in the chain, ends
                            // up here. It is logged at INFO rather than WARNING and leaves every
                            // slot of the satellite untouched, but the satellite is not dropped
                            // because of it.
                            DecodeLog.writeLine(LOG_LEVEL.INFO, "cant decode GPS prn = " + prn_gpsobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                        }
                    }
                    // PRNs above 32 are rejected only after full decoding and logged as ERROR, so
                    // their decoded values are discarded; PRN 32 itself passes.
                    if (prn_gpsobs.Prn > 32)
                    {
                        DecodeLog.writeLine(LOG_LEVEL.ERROR, "prn GPS overflow " + prn_gpsobs.Prn);
                    }
                    else
                    {
                        GpsObsevlist.Add(prn_gpsobs);
                    }
                }
                // The arrays are built only after every satellite has been processed. obsnum
                // mirrors the array length, so it counts the satellites that passed the PRN check,
                // not the length of MSMObslist.
                o_gpsobs.GpsObsevN = GpsObsevlist.ToArray();
                o_gpsobs.obsnum = o_gpsobs.GpsObsevN.Length;
                // The out value is assigned last, so it is replaced only once the Observ is
                // complete.
                onesysdata = o_gpsobs;
            }
            // GLONASST时间   
            else if (sys == 1)
            {
                // GLONASS takes its time from tk, not gt: tk arrives in milliseconds and is
                // divided by 1000.0, so tk 45296000 becomes 45296.0 seconds. gt is not read in
                // this branch and dow is not written, so dow keeps whatever value an earlier call
                // left.
                GloOneObserv o_cmpobs = new GloOneObserv();
                o_cmpobs.tk = tk / 1000.0;
                // 多卫星
                List<GlonassObsev> CmpObsevlist = new List<GlonassObsev>();


                // L1 and L2 hold the current satellite's wavelengths. They live outside the
                // satellite loop, but both channel paths below assign them before any signal is
                // read, so no satellite is decoded with a previous satellite's wavelengths.
                double L1 = 0, L2 = 0;

                for (int index_sat = 0; index_sat < MSMObslist.Count; index_sat++)
                {
                    GlonassObsev prn_cmpobs = new GlonassObsev();
                    prn_cmpobs.Prn = (short)MSMObslist[index_sat].Prn;
                    // PRNs of 28 or more are rejected before any decoding, unlike GPS, SBAS and
                    // QZSS, which decode first and filter afterwards. A rejected satellite is
                    // logged as ERROR and not added.
                    if (prn_cmpobs.Prn >= 28)
                    {
                        DecodeLog.writeLine(LOG_LEVEL.ERROR, "prn GLO overflow " + prn_cmpobs.Prn);
                    }
                    else
                    {
                        // Channeldic, keyed by PRN, takes priority: its value is stored as the
                        // channel field and turned into wavelengths by GetGloL1Wavelenth and
                        // GetGloL2Wavelenth.
                        if (Channeldic.ContainsKey(prn_cmpobs.Prn))
                        {
                            prn_cmpobs.channel = (short)Channeldic[prn_cmpobs.Prn];
                            L1 = GetGloL1Wavelenth(Channeldic[prn_cmpobs.Prn]);
                            L2 = GetGloL2Wavelenth(Channeldic[prn_cmpobs.Prn]);
                        }
                        else
                        {
                            // Without a Channeldic entry, the channel comes from
                            // GloSatellite.GetChannel and the wavelengths come from a different
                            // pair of helpers, GetGloL1B1 and GetGloL2B2.
                            int GloChan = GloSatellite.GetChannel(prn_cmpobs.Prn);
                            L1 = GetGloL1B1(GloChan);
                            L2 = GetGloL2B2(GloChan);
                            // -99 is the channel value that triggers the missing-channel warning.
                            // The wavelengths just computed are then abandoned and continue skips
                            // the satellite, so it is neither decoded nor added.
                            if (GloChan == -99)
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, "NO glo channel prn = " + prn_cmpobs.Prn);
                                continue;
                            }
                        }

                        // 多信号
                        for (int index_sig = 0; index_sig < MSMObslist[index_sat].Sigals.Count; index_sig++)
                        {
                            // 是否有伪距与相位
                            bool Psvalid = false;
                            bool Phasevalid = false;
                            // Validity uses the same inputs as for every other system; the channel
                            // and wavelengths play no part in it.
                            getobsvalid(MSMObslist[index_sat].intMillsec,
                                MSMObslist[index_sat].Sigals[index_sig].finePs,
                                MSMObslist[index_sat].Sigals[index_sig].finePhase,
                                out Psvalid,
                                out Phasevalid,
                                msmtype);
                            // 信号类型
                            // 同频点有相同的序号
                            if (MSMObslist[index_sat].Sigals[index_sig].type == 2 && MSMObslist[index_sat].Sigals[index_sig].sigmark != 0)
                            {
                                // GLONASS compares literal codes rather than the tables: 2 goes to
                                // C1, 3 to P1, and 8 or 9 to P2. The C1 and P1 branches both write
                                // locktime1, so when a satellite carries codes 2 and 3, the lock
                                // flag of whichever comes later in Sigals survives.
                                if (Psvalid)
                                {
                                    prn_cmpobs.C1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                                }
                                else
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GLO prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                                }
                                if (Phasevalid)
                                {
                                    // Phase divides by the per-satellite L1 from the channel
                                    // lookup instead of a constant, because GLONASS satellites on
                                    // different channels use different wavelengths. The Doppler
                                    // below uses the same divisor.
                                    prn_cmpobs.L1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / L1;
                                }
                                else
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GLO prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                                }
                                // GLONASS SNR and pseudorange ignore the channel; only phase and
                                // Doppler depend on the looked-up wavelengths.
                                prn_cmpobs.S1 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                                // 多普勒
                                if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                    && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                    && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                    && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                    )
                                {
                                    // The gate and scaling match the other systems, but dividing
                                    // by the channel-specific L1 means two satellites with
                                    // identical rates report different Doppler values when their
                                    // channels differ.
                                    prn_cmpobs.D1 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / L1;
                                }
                                // 2017/9/20 添加半周标记
                                prn_cmpobs.locktime1 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                            }
                            else if (MSMObslist[index_sat].Sigals[index_sig].type == 3 && MSMObslist[index_sat].Sigals[index_sig].sigmark != 0)
                            {
                                // Code 3 fills P1, L1P, S1P and D1P, using the same L1 divisor as
                                // the C1 slot. Its lock flag goes into locktime1, which it shares
                                // with C1.
                                if (Psvalid)
                                {
                                    prn_cmpobs.P1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                                }
                                else
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GLO prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                                }
                                if (Phasevalid)
                                {
                                    // L1P shares the divisor L1 with the C1 slot's phase, so both
                                    // slots are in cycles of the same channel wavelength.
                                    prn_cmpobs.L1P = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / L1;
                                }
                                else
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GLO prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                                }
                                prn_cmpobs.S1P = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                                // 多普勒
                                if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                    && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                    && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                    && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                    )
                                {
                                    prn_cmpobs.D1P = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / L1;
                                }
                                // 2017/9/20 添加半周标记
                                prn_cmpobs.locktime1 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                            }

                            else if ((MSMObslist[index_sat].Sigals[index_sig].type == 9 || MSMObslist[index_sat].Sigals[index_sig].type == 8) && (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0))
                            {
                                // Codes 8 and 9 fill the second band, P2, L2, S2 and D2, with
                                // locktime2 as its separate lock flag. Phase and Doppler divide by
                                // the channel-specific L2.
                                if (Psvalid)
                                {
                                    prn_cmpobs.P2 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                                }
                                else
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GLO prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                                }
                                if (Phasevalid)
                                {
                                    prn_cmpobs.L2 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / L2;
                                }
                                else
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GLO prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                                }
                                prn_cmpobs.S2 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                                // 多普勒
                                if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                    && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                    && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                    && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                    )
                                {
                                    prn_cmpobs.D2 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / L2;
                                }
                                // 2017/9/20 添加半周标记
                                prn_cmpobs.locktime2 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                            }
                            else
                            {
                                // Unmatched codes and zero sigmarks are logged at INFO and leave
                                // the satellite's slots unchanged.
                                DecodeLog.writeLine(LOG_LEVEL.INFO, "cant decode GLO prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                        }
                        // Every satellite that passed the PRN and channel checks is added, even if
                        // none of its signals matched a branch.
                        CmpObsevlist.Add(prn_cmpobs);
                    }
                }
                // obsnum equals the number of satellites that survived both filters, which can be
                // smaller than MSMObslist.Count.
                o_cmpobs.GlonassObsevN = CmpObsevlist.ToArray();
                o_cmpobs.obsnum = o_cmpobs.GlonassObsevN.Length;
                onesysdata = o_cmpobs;
            }
            // BDST时间
            else if (sys == 2)
            {
                // BDS builds a new CmpOneObserv for every call.
                CmpOneObserv o_cmpobs = new CmpOneObserv();
                // The epoch is gt plus 14, computed through GPStime's addition operator.
                o_cmpobs.Gpstime = gt + 14;
                // dow is derived from the shifted BDS epoch, not from gt directly, using the same
                // 86400-second day rule as GPS.
                dow = (int)(o_cmpobs.Gpstime.Second / 86400);
                // 多卫星
                List<CmpObsev> CmpObsevlist = new List<CmpObsev>();
                // No PRN upper bound is applied for BDS, so every satellite in the list is added.
                for (int index_sat = 0; index_sat < MSMObslist.Count; index_sat++)
                {
                    CmpObsev prn_cmpobs = new CmpObsev();
                    prn_cmpobs.Prn = (short)MSMObslist[index_sat].Prn;

                    // 多信号
                    for (int index_sig = 0; index_sig < MSMObslist[index_sat].Sigals.Count; index_sig++)
                    {
                        // 是否有伪距与相位
                        bool Psvalid = false;
                        bool Phasevalid = false;
                        getobsvalid(MSMObslist[index_sat].intMillsec,
                            MSMObslist[index_sat].Sigals[index_sig].finePs,
                            MSMObslist[index_sat].Sigals[index_sig].finePhase,
                            out Psvalid,
                            out Phasevalid,
                            msmtype);
                        // 信号类型
                        // 同频点有相同的序号
                        if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[0] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[1] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[2]))
                        {
                            // Codes 2, 3 and 4 (BDSObsL1type positions 0 to 2) fill C1, L1, S1, D1
                            // and LLI1, with phase and Doppler divided by B1_CMP.
                            if (Psvalid)
                            {
                                prn_cmpobs.C1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                // B1_CMP is a fixed Constant divisor, unlike GLONASS, where the
                                // divisor is looked up per satellite.
                                prn_cmpobs.L1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.B1_CMP;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_cmpobs.S1 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_cmpobs.D1 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.B1_CMP;
                            }
                            // 2017/9/20 添加半周标记
                            prn_cmpobs.LLI1 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        // 现代化信号
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[6] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[7] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[8]))
                        {
                            // BDS borrows GPSMsm7obstype here: positions 6 to 8, codes 14, 15 and
                            // 16, fill P2, L2, S2, D2 and LLI2, divided by B2_CMP.
                            if (Psvalid)
                            {
                                prn_cmpobs.P2 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_cmpobs.L2 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.B2_CMP;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_cmpobs.S2 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_cmpobs.D2 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.B2_CMP;
                            }
                            // 2017/9/20 添加半周标记
                            prn_cmpobs.LLI2 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[3] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[4] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[5]))
                        {
                            // Positions 3 to 5 of GPSMsm7obstype, codes 8, 9 and 10, fill P5, L5,
                            // S5, D5 and LLI5, divided by B5_CMP.
                            if (Psvalid)
                            {
                                prn_cmpobs.P5 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_cmpobs.L5 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.B5_CMP;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_cmpobs.S5 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_cmpobs.D5 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.B5_CMP;
                            }
                            // 2017/9/20 添加半周标记
                            prn_cmpobs.LLI5 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[9] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[10] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[11] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[17]))
                        {
                            // Codes 22, 23, 24 and 19 (positions 9 to 11 and 17) fill the P2_B2a
                            // slot set. The divisor is the same literal used by the GPS, Galileo
                            // idx1, SBAS and QZSS P5 slots.
                            if (Psvalid)
                            {
                                prn_cmpobs.P2_B2a = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_cmpobs.L2_B2a = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / 0.25482804879085386;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            // S2_B2a, D2_B2a and LLI2_B2a follow the same rules as the other BDS
                            // slots, written into their own fields.
                            prn_cmpobs.S2_B2a = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_cmpobs.D2_B2a = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / 0.25482804879085386;
                            }
                            // 2017/9/20 添加半周标记
                            prn_cmpobs.LLI2_B2a = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[13] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[14] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[15] || MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[16]))
                        {
                            // Codes 30, 31, 32 and 7 (positions 13 to 16) fill the P1_B1C slot
                            // set. Phase and Doppler divide by GPS_WaveLength_L1, a GPS constant,
                            // rather than B1_CMP.
                            if (Psvalid)
                            {
                                prn_cmpobs.P1_B1C = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_cmpobs.L1_B1C = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L1;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_cmpobs.S1_B1C = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                // D1_B1C also divides by GPS_WaveLength_L1, so the B1C phase and
                                // Doppler use one wavelength, distinct from the B1_CMP used by the
                                // C1 slot.
                                prn_cmpobs.D1_B1C = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L1;
                            }
                            // 2017/9/20 添加半周标记
                            prn_cmpobs.LLI1_B1C = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && MSMObslist[index_sat].Sigals[index_sig].type == GPSMsm7obstype[12])
                        {
                            // Code 25 alone (position 12) fills P2_B2b, L2_B2b, S2_B2b, D2_B2b and
                            // LLI2_B2b.
                            if (Psvalid)
                            {
                                prn_cmpobs.P2_B2b = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                // L2_B2b divides by B2_CMP, the same constant as L2, so both
                                // phases are in cycles of one wavelength while their pseudoranges
                                // stay in separate fields.
                                prn_cmpobs.L2_B2b = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.B2_CMP;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_cmpobs.S2_B2b = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_cmpobs.D2_B2b = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.B2_CMP;
                            }
                            // 2017/9/20 添加半周标记
                            prn_cmpobs.LLI2_B2b = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else
                        {
                            // Any code outside the six sets, or a sigmark of 0, is logged at INFO
                            // and leaves the record unchanged.
                            DecodeLog.writeLine(LOG_LEVEL.INFO, "cant decode BDS prn = " + prn_cmpobs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                        }
                    }
                    // Added unconditionally, so a BDS satellite with no matching signal still
                    // appears in CmpObsevN, with only its Prn set by this method.
                    CmpObsevlist.Add(prn_cmpobs);
                }
                // obsnum here always equals MSMObslist.Count, since BDS drops no satellites.
                o_cmpobs.CmpObsevN = CmpObsevlist.ToArray();
                o_cmpobs.obsnum = o_cmpobs.CmpObsevN.Length;
                onesysdata = o_cmpobs;
            }

            // GST时间
            else if (sys == 3)
            {
                // Galileo is stamped from gt like GPS, with no offset applied, unlike BDS.
                GalileoOneObsev o_galobs = new GalileoOneObsev();
                o_galobs.Gpstime = gt.Clone();
                // dow is overwritten from the Galileo epoch by the same day rule.
                dow = (int)(o_galobs.Gpstime.Second / 86400);
                // 多卫星
                List<GalileoObsev> GalileoObsevlist = new List<GalileoObsev>();
                for (int index_sat = 0; index_sat < MSMObslist.Count; index_sat++)
                {
                    // Galileo records hold per-band arrays P, L, S, D and LLI indexed by
                    // channelindex members. The writes below assume the GalileoObsev constructor
                    // provides arrays long enough for idx0 to idx4.
                    GalileoObsev prn_galobs = new GalileoObsev();
                    // The PRN goes into the lower-case prn member, and no upper bound is checked
                    // for Galileo.
                    prn_galobs.prn = (short)MSMObslist[index_sat].Prn;
                    // 多信号
                    for (int index_sig = 0; index_sig < MSMObslist[index_sat].Sigals.Count; index_sig++)
                    {
                        // 是否有伪距与相位
                        bool Psvalid = false;
                        bool Phasevalid = false;
                        getobsvalid(MSMObslist[index_sat].intMillsec,
                            MSMObslist[index_sat].Sigals[index_sig].finePs,
                            MSMObslist[index_sat].Sigals[index_sig].finePhase,
                            out Psvalid,
                            out Phasevalid,
                            msmtype);
                        // 信号类型
                        // 同频点有相同的序号
                        if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[0] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[1] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[2] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[3] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[4]))
                        {
                            // Codes 2 to 6 (BDSObsL1type positions 0 to 4) go to index idx0, with
                            // phase and Doppler divided by GPS_WaveLength_L1. Branch order and
                            // array index order differ: the chain fills idx0, idx4, idx2, idx3 and
                            // idx1 in that order, and readers of P and L see only the array
                            // position.
                            if (Psvalid)
                            {
                                prn_galobs.P[channelindex.idx0] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_galobs.L[channelindex.idx0] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L1;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            // The SNR product is cast to float before being stored in S.
                            prn_galobs.S[channelindex.idx0] = (float)(MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR);
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_galobs.D[channelindex.idx0] = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L1;
                            }
                            // 2017/9/20 添加半周标记
                            prn_galobs.LLI[channelindex.idx0] = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[5] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[6] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[7] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[8] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[9]))
                        {
                            // Codes 8 to 12 (positions 5 to 9) go to idx4 and divide by the
                            // literal 0.23444180488758554, the same literal as the QZSS P6 slot.
                            if (Psvalid)
                            {
                                prn_galobs.P[channelindex.idx4] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_galobs.L[channelindex.idx4] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / 0.23444180488758554;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_galobs.S[channelindex.idx4] = (float)(MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR);
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_galobs.D[channelindex.idx4] = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / 0.23444180488758554;
                            }
                            // 2017/9/20 添加半周标记
                            prn_galobs.LLI[channelindex.idx4] = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }

                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[10] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[11] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[12]))
                        {
                            // Codes 14, 15 and 16 (positions 10 to 12) go to idx2 and divide by
                            // B2_CMP, the constant the BDS branch uses for its L2 slot.
                            if (Psvalid)
                            {
                                prn_galobs.P[channelindex.idx2] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_galobs.L[channelindex.idx2] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.B2_CMP;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_galobs.S[channelindex.idx2] = (float)(MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR);
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_galobs.D[channelindex.idx2] = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.B2_CMP;
                            }
                            // 2017/9/20 添加半周标记
                            prn_galobs.LLI[channelindex.idx2] = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[13] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[14] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[15]))
                        {
                            // Codes 18, 19 and 20 (positions 13 to 15) go to idx3 and divide by
                            // the literal 0.251547000952345, which appears nowhere else in this
                            // method.
                            if (Psvalid)
                            {
                                prn_galobs.P[channelindex.idx3] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_galobs.L[channelindex.idx3] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / 0.251547000952345;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_galobs.S[channelindex.idx3] = (float)(MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR);
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_galobs.D[channelindex.idx3] = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / 0.251547000952345;
                            }
                            // 2017/9/20 添加半周标记
                            prn_galobs.LLI[channelindex.idx3] = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[16] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[17] || MSMObslist[index_sat].Sigals[index_sig].type == BDSObsL1type[18]))
                        {
                            // Codes 22, 23 and 24 (positions 16 to 18) go to idx1 and divide by
                            // the same literal as the GPS, SBAS and QZSS P5 slots.
                            if (Psvalid)
                            {
                                prn_galobs.P[channelindex.idx1] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_galobs.L[channelindex.idx1] = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / 0.25482804879085386;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_galobs.S[channelindex.idx1] = (float)(MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR);
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_galobs.D[channelindex.idx1] = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / 0.25482804879085386;
                            }
                            // 2017/9/20 添加半周标记
                            prn_galobs.LLI[channelindex.idx1] = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else
                        {
                            // Unmatched codes and zero sigmarks are logged at INFO; the
                            // satellite's arrays keep their constructed contents for that band.
                            DecodeLog.writeLine(LOG_LEVEL.INFO, "cant decode GAL prn = " + prn_galobs.prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                        }
                    }
                    // Added unconditionally, so obsnum below always equals MSMObslist.Count.
                    GalileoObsevlist.Add(prn_galobs);
                }
                o_galobs.GalileoObsevN = GalileoObsevlist.ToArray();
                o_galobs.obsnum = o_galobs.GalileoObsevN.Length;
                onesysdata = o_galobs;
            }

            // SBAS时间
            else if (sys == 4)
            {
                // The SBAS container uses Sbastime and sbasobsnum in place of the Gpstime and
                // obsnum names of the other containers; its time still comes from gt.
                SbasOneObserv o_sbas = new SbasOneObserv();
                o_sbas.Sbastime = gt.Clone();
                // dow is overwritten from the SBAS epoch by the same day rule.
                dow = (int)(o_sbas.Sbastime.Second / 86400);
                // 多卫星
                List<SbasObsev> SbasObsevlist = new List<SbasObsev>();
                for (int index_sat = 0; index_sat < MSMObslist.Count; index_sat++)
                {
                    SbasObsev prn_sbas = new SbasObsev();
                    prn_sbas.Prn = (short)MSMObslist[index_sat].Prn;
                    // 多信号
                    for (int index_sig = 0; index_sig < MSMObslist[index_sat].Sigals.Count; index_sig++)
                    {
                        // 是否有伪距与相位
                        bool Psvalid = false;
                        bool Phasevalid = false;
                        getobsvalid(MSMObslist[index_sat].intMillsec,
                            MSMObslist[index_sat].Sigals[index_sig].finePs,
                            MSMObslist[index_sat].Sigals[index_sig].finePhase,
                            out Psvalid,
                            out Phasevalid,
                            msmtype);
                        // 信号类型
                        // 同频点有相同的序号
                        if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && MSMObslist[index_sat].Sigals[index_sig].type == GPSObsL1type[0])
                        {
                            // SBAS has only two slot sets: code 2 for C1, L1, S1, D1 and LLI1, and
                            // codes 22, 23 and 24 for the P5 set. Every other code is logged as
                            // undecodable.
                            if (Psvalid)
                            {
                                prn_sbas.C1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value SBS prn = " + prn_sbas.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_sbas.L1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L1;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value SBS prn = " + prn_sbas.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_sbas.S1 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_sbas.D1 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L1;
                            }
                            // 2017/9/20 添加半周标记
                            prn_sbas.LLI1 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }

                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GPSObsL2type[1] || MSMObslist[index_sat].Sigals[index_sig].type == GPSObsL2type[2] || MSMObslist[index_sat].Sigals[index_sig].type == GPSObsL2type[3]))
                        {
                            // GPSObsL2type positions 1 to 3 supply 22, 23 and 24, the same codes
                            // GPS routes to P5. Phase and Doppler divide by the shared literal.
                            if (Psvalid)
                            {
                                prn_sbas.P5 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value SBS prn = " + prn_sbas.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_sbas.L5 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / 0.25482804879085386;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value SBS prn = " + prn_sbas.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_sbas.S5 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_sbas.D5 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / 0.25482804879085386;
                            }
                            // 2017/9/20 添加半周标记
                            prn_sbas.LLI5 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else
                        {
                            DecodeLog.writeLine(LOG_LEVEL.INFO, "cant decode SBS prn = " + prn_sbas.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                        }
                    }
                    // SBAS PRNs above 29 are dropped after decoding and logged as ERROR; 29 itself
                    // passes.
                    if (prn_sbas.Prn > 29)
                    {
                        DecodeLog.writeLine(LOG_LEVEL.ERROR, "prn SBS overflow " + prn_sbas.Prn);
                    }
                    else
                    {
                        SbasObsevlist.Add(prn_sbas);
                    }
                }
                // sbasobsnum counts only the satellites that passed the PRN check.
                o_sbas.SbasObsevN = SbasObsevlist.ToArray();
                o_sbas.sbasobsnum = o_sbas.SbasObsevN.Length;
                onesysdata = o_sbas;
            }

            // This is a plain if rather than else if, but sys cannot match 5 and an earlier value
            // at once, so at most one container is built. A sys outside 0 to 5 misses every branch
            // and leaves onesysdata null.
            if (sys == 5)
            {
                // QZSS stamps Qzstime from gt and writes dow by the same rule as GPS.
                QzsOneObserv o_qzs = new QzsOneObserv();
                o_qzs.Qzstime = gt.Clone();
                dow = (int)(o_qzs.Qzstime.Second / 86400);
                // 多卫星
                List<QzsObsev> QzsObsevlist = new List<QzsObsev>();
                for (int index_sat = 0; index_sat < MSMObslist.Count; index_sat++)
                {
                    QzsObsev prn_qzs = new QzsObsev();
                    prn_qzs.Prn = (short)MSMObslist[index_sat].Prn;
                    // 多信号
                    for (int index_sig = 0; index_sig < MSMObslist[index_sat].Sigals.Count; index_sig++)
                    {
                        // 是否有伪距与相位
                        bool Psvalid = false;
                        bool Phasevalid = false;
                        getobsvalid(MSMObslist[index_sat].intMillsec,
                            MSMObslist[index_sat].Sigals[index_sig].finePs,
                            MSMObslist[index_sat].Sigals[index_sig].finePhase,
                            out Psvalid,
                            out Phasevalid,
                            msmtype);
                        // 信号类型
                        // 同频点有相同的序号
                        if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && MSMObslist[index_sat].Sigals[index_sig].type == GPSObsL1type[0])
                        {
                            // Code 2 fills C1, L1, S1, D1 and LLI1 with GPS_WaveLength_L1, as for
                            // GPS.
                            if (Psvalid)
                            {
                                prn_qzs.C1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_qzs.L1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L1;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_qzs.S1 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_qzs.D1 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L1;
                            }
                            // 2017/9/20 添加半周标记
                            prn_qzs.LLI1 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }
                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[10] || MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[11] || MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[12]))
                        {
                            // QZSS reads GLUObstype positions 10 to 12, codes 30, 31 and 32, for
                            // P1, L1P, S1P, D1P and LLI1P, sharing the L1 divisor with C1.
                            if (Psvalid)
                            {
                                prn_qzs.P1 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_qzs.L1P = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L1;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_qzs.S1P = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_qzs.D1P = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L1;
                            }
                            // 2017/9/20 添加半周标记
                            prn_qzs.LLI1P = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }

                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[4] || MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[5] || MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[6]))
                        {
                            // Positions 4 to 6, codes 15, 16 and 17, fill the P2 set with
                            // GPS_WaveLength_L2. This is a smaller code set than GPS uses for its
                            // own P2 slot.
                            if (Psvalid)
                            {
                                prn_qzs.P2 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_qzs.L2 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / Constant.GPS_WaveLength_L2;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_qzs.S2 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_qzs.D2 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / Constant.GPS_WaveLength_L2;
                            }
                            // 2017/9/20 添加半周标记
                            prn_qzs.LLI2 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }

                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[7] || MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[8] || MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[9]))
                        {
                            // Positions 7 to 9, codes 22, 23 and 24, fill the P5 set with the
                            // shared literal divisor, as in GPS and SBAS.
                            if (Psvalid)
                            {
                                prn_qzs.P5 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_qzs.L5 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / 0.25482804879085386;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_qzs.S5 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_qzs.D5 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / 0.25482804879085386;
                            }
                            // 2017/9/20 添加半周标记
                            prn_qzs.LLI5 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }

                        else if (MSMObslist[index_sat].Sigals[index_sig].sigmark != 0 && (MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[1] || MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[2] || MSMObslist[index_sat].Sigals[index_sig].type == GLUObstype[3]))
                        {
                            // Positions 1 to 3, codes 8, 9 and 10, fill P6, L6, S6, D6 and LLI6,
                            // dividing by the same literal as Galileo idx4. The same codes land in
                            // P2 for GPS and in P5 for BDS, so the meaning of a code depends on
                            // sys.
                            if (Psvalid)
                            {
                                prn_qzs.P6 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePs * preLevePs);
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Psd value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            if (Phasevalid)
                            {
                                prn_qzs.L6 = Constant.CLIGTH_VACUUM_MS * (MSMObslist[index_sat].intMillsec + MSMObslist[index_sat].roughRange / 1024.0 + MSMObslist[index_sat].Sigals[index_sig].finePhase * preLevePhase) / 0.23444180488758554;
                            }
                            else
                            {
                                DecodeLog.writeLine(LOG_LEVEL.WARNING, " No Phase value QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                            }
                            prn_qzs.S6 = MSMObslist[index_sat].Sigals[index_sig].snr * preLeveSNR;
                            // 多普勒
                            if ((Math.Abs(MSMObslist[index_sat].roughphaseRangRate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) > 0.01)
                                && (Math.Abs(MSMObslist[index_sat].Sigals[index_sig].finephaserate) < 16384)
                                && (Math.Abs(MSMObslist[index_sat].roughphaseRangRate) < 8192)
                                )
                            {
                                prn_qzs.D6 = -(MSMObslist[index_sat].roughphaseRangRate + MSMObslist[index_sat].Sigals[index_sig].finephaserate * 0.0001) / 0.23444180488758554;
                            }
                            // 2017/9/20 添加半周标记
                            prn_qzs.LLI6 = ((MSMObslist[index_sat].Sigals[index_sig].Phaselocktime == 0) ? (int)LOSS_LOCK.LOSS_LOCK : (int)LOSS_LOCK.LOSS_LOCK_NO) | ((MSMObslist[index_sat].Sigals[index_sig].halfcycleflag == 1) ? (int)LOSS_LOCK.HALF_CYCLE : 0);
                        }

                        else
                        {
                            DecodeLog.writeLine(LOG_LEVEL.INFO, "cant decode QZS prn = " + prn_qzs.Prn + " signal sigmark = " + MSMObslist[index_sat].Sigals[index_sig].sigmark + " Sigals type " + MSMObslist[index_sat].Sigals[index_sig].type);
                        }
                    }
                    // QZSS PRNs above 7 are dropped after decoding and logged as ERROR; PRN 7
                    // itself passes.
                    if (prn_qzs.Prn > 7)
                    {
                        DecodeLog.writeLine(LOG_LEVEL.ERROR, "prn QZS overflow " + prn_qzs.Prn);
                    }
                    else
                    {
                        QzsObsevlist.Add(prn_qzs);
                    }
                }
                // qzsobsnum counts only the satellites that passed the PRN check.
                o_qzs.QzsObsevN = QzsObsevlist.ToArray();
                o_qzs.qzsobsnum = o_qzs.QzsObsevN.Length;
                // The container is published last, as in the other branches, so onesysdata changes
                // only once the QZSS data is complete.
                onesysdata = o_qzs;
            }
        }
    }
}
