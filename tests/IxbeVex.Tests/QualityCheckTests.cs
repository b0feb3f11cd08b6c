/*
 * Feeds synthetic epochs through QualityCheckCLR and asserts on what it reports: epoch and
 * observation counts, data use ratio, slips, multipath RMS, SNR bins and the records of the .mp
 * file. Sv places one satellite on a circular orbit in the equator plane and derives its angle,
 * range and carrier frequencies from the elevation it should have at the first epoch. FillEph and
 * FillGeph turn an Sv into broadcast ephemerides. Check sets the station position, parameters and
 * .mp path, opens the .mp file, loads the navigation data, processes one observation per satellite
 * for each listed epoch, then fetches the result and closes the file. The Run it returns keeps the
 * checker for reading the .mp file back and must be disposed to release both and delete the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxbeVex;
using Xunit;

namespace IxbeVex.Tests
{
    /// <summary>
    /// Runs the quality check the way BriveLio's QualityCheckOnefileCLR does, on epochs built
    /// here: satellites on circular orbits in the equator plane, seen from a station on the
    /// equator at longitude 0, with code and phase made from the computed ranges.
    /// </summary>
    public class QualityCheckTests
    {
        /// <summary>
        /// Speed of light in m/s, used to turn ranges into phase cycles.
        /// </summary>
        const double C = 299792458.0;
        /// <summary>
        /// Equatorial Earth radius in metres; the station sits at (R, 0, 0) unless Check is given
        /// another posX.
        /// </summary>
        const double R = 6378137.0;
        /// <summary>
        /// Earth rotation rate in rad/s, taken off the orbit's mean motion in Theta and added into
        /// M0 in FillEph.
        /// </summary>
        const double OMGE = 7.2921151467E-5;
        /// <summary>
        /// GPS week and second of week of epoch 0; epoch k is Tow0 + k seconds.
        /// </summary>
        const int Week = 2200;
        const double Tow0 = 345600.0;

        class Sv
        {
            public int sys;
            public int prn;
            public double elev;          // elevation (deg) at the first epoch, east of the station
            public bool west;            // west of the station instead
            /// <summary>
            /// Orbit radius in metres; GPS and BDS satellites in these tests keep this default.
            /// </summary>
            public double radius = 26560000.0;
            /// <summary>
            /// L1 SNR; Check writes L2 as this value less 6.
            /// </summary>
            public byte snr = 45;
            /// <summary>
            /// GLONASS frequency channel, used in Freq and copied into the GLONASS ephemeris.
            /// </summary>
            public int glofrq = 1;
            public Func<int, double> p1Extra = k => 0.0;   // metres on P1 at epoch k
            public Func<int, double> l1Extra = k => 0.0;   // cycles on L1 at epoch k

            /// <summary>
            /// Earth-fixed angle of the satellite from the station's meridian at epoch 0. In the
            /// triangle of Earth centre, station and satellite, cos(e + g) = R cos e / radius,
            /// which gives g. For elev 90 that is acos(0) − π/2 = 0, straight overhead; a west
            /// satellite gets the negative angle, so it shows at azimuth 270 instead of 90.
            /// </summary>
            public double Theta0
            {
                get
                {
                    double e = elev * Math.PI / 180.0;
                    double g = Math.Acos(R * Math.Cos(e) / radius) - e;
                    return west ? -g : g;
                }
            }

            /// <summary>
            /// GPS takes 3.9860050E14 and every other system 3.986004418E14; the value sets the
            /// mean motion in Theta.
            /// </summary>
            public double Gm { get { return sys == (int)Satsys.SYS_GPS ? 3.9860050E14 : 3.986004418E14; } }

            /// <summary>
            /// Angle of the satellite from the station's meridian at k seconds after the first
            /// epoch (orbit angle less Earth rotation).
            /// </summary>
            public double Theta(int k)
            {
                // Mean motion sqrt(GM/r³): for GPS at the default radius about 1.4586e-4 rad/s, so
                // the Earth-fixed angle moves about 7.29e-5 rad/s, roughly 0.5° over a 120-epoch
                // run.
                double n = Math.Sqrt(Gm / (radius * radius * radius));
                return Theta0 + (n - OMGE) * k;
            }

            /// <summary>
            /// Distance from the station at (R, 0) to the satellite at (radius·cos θ, radius·sin θ)
            /// in the equator plane; at θ = 0 with the default radius it is 26560000 − 6378137 =
            /// 20181863 m.
            /// </summary>
            public double Range(int k)
            {
                double x = radius * Math.Cos(Theta(k)) - R, y = radius * Math.Sin(Theta(k));
                return Math.Sqrt(x * x + y * y);
            }

            /// <summary>
            /// Carrier frequencies in Hz for the three observation slots. GLONASS depends on
            /// glofrq: with channel 1 the first is 1.602e9 + 0.5625e6 = 1.6025625e9. Systems not
            /// named take the GPS values.
            /// </summary>
            public double[] Freq
            {
                get
                {
                    switch (sys)
                    {
                        case (int)Satsys.SYS_GLO:
                            return new[] { 1.602E9 + 0.5625E6 * glofrq, 1.246E9 + 0.4375E6 * glofrq, 1.202025E9 };
                        case (int)Satsys.SYS_CMP:
                            return new[] { 1.561098E9, 1.20714E9, 1.26852E9 };
                        case (int)Satsys.SYS_GAL:
                            return new[] { 1.57542E9, 1.20714E9, 1.17645E9 };
                        default:
                            return new[] { 1.57542E9, 1.22760E9, 1.17645E9 };
                    }
                }
            }
        }

        /// <summary>
        /// What Check hands back: the result, the checker it used and the .mp path.
        /// </summary>
        class Run : IDisposable
        {
            public QCResultCLR result;
            public QualityCheckCLR checker;
            public string mpPath;

            /// <summary>
            /// Finds a satellite's entry by its prn2sat number with a linear search; returns null
            /// when the checker reported nothing for it, as for a disabled satellite.
            /// </summary>
            public QCSatelliteCLR Sat(int sys, int prn)
            {
                int sat = satprn_clr.prn2sat(sys, prn);
                foreach (QCSatelliteCLR s in result.qcSatsArray)
                {
                    if (s.sat == sat)
                        return s;
                }
                return null;
            }

            /// <summary>
            /// Reads the .mp file back: the records of the first epoch by satellite, and the
            /// count of all records.
            /// </summary>
            public Dictionary<int, double[]> FirstEpochMp(out int count)
            {
                Dictionary<int, double[]> first = new Dictionary<int, double[]>();
                gtime_t_clr t0 = new gtime_t_clr();
                t0.setgtime(Week, Tow0);
                // Opened here with 0 before the read loop, where Check opened it with 1 before
                // processing.
                checker.OpenMpFile(0);
                QCMpCLR mp = new QCMpCLR();
                count = 0;
                while (checker.ReadMpRecord(mp))
                {
                    // Records of epoch 0 are picked by the integer time field alone; a second
                    // record of the same satellite at that time would replace the first.
                    if (mp.ttime == t0.time)
                        first[mp.sat] = new[] { mp.az, mp.el, mp.mp1 };
                    // Every record is counted, whatever its epoch.
                    count++;
                }
                checker.CloseMpFile();
                mp.Dispose();
                t0.Dispose();
                return first;
            }

            public void Dispose()
            {
                result.Dispose();
                checker.Dispose();
                if (File.Exists(mpPath))
                    File.Delete(mpPath);
            }
        }

        /// <summary>
        /// Builds a Keplerian ephemeris for the Sv's circular orbit: after initeph_t, only the
        /// satellite number, time fields, semi-major axis and mean anomaly are set.
        /// </summary>
        static void FillEph(Sv sv, eph_t_clr eph)
        {
            double a = sv.radius;
            eph.sat = satprn_clr.prn2sat(sv.sys, sv.prn);
            gtime_t_clr toc = new gtime_t_clr();
            toc.setgtime(Week, Tow0);
            eph.toc_time = toc.time;
            eph.toc_sec = toc.sec;
            gtime_t_clr toe = new gtime_t_clr();
            double omge = OMGE;
            if (sv.sys == (int)Satsys.SYS_CMP)
            {
                // BDS week and second, as CLRConvert.QCBDSEph2CLR gives them.
                eph.week = Week - 1356;
                // BDS time runs 14 s behind GPS, so 14 s less puts toe at the same instant as the
                // GPS toc; with Week 2200 the BDS week is 844.
                eph.toes = Tow0 - 14.0;
                toe.bdst2time(eph.week, eph.toes);
                // The BDS ephemeris gets its own rotation rate in M0.
                omge = 7.292115E-5;
            }
            else
            {
                eph.week = Week;
                eph.toes = Tow0;
                toe.setgtime(eph.week, eph.toes);
            }
            // Aligns toe with toc across a week boundary; here both fall at Tow0, so no week
            // change is expected.
            toe.AdjWeekByHandover(toc);
            eph.toe_time = toe.time;
            eph.toe_sec = toe.sec;
            eph.sqrtA = Math.Sqrt(a);
            eph.A = a;
            // The broadcast model takes the node's Earth-fixed longitude at toe as its value less
            // the rotation rate times toes; adding omge·toes to M0 cancels that term, so with no
            // node offset the satellite sits at Theta0 at toe.
            eph.M0 = sv.Theta0 + omge * eph.toes;
            toc.Dispose();
            toe.Dispose();
        }

        /// <summary>
        /// GLONASS ephemerides carry an Earth-fixed state vector instead: position at angle Theta0
        /// in the equator plane at toe, and a velocity at right angles to it, toward growing angle.
        /// </summary>
        static void FillGeph(Sv sv, geph_t_clr geph)
        {
            double r = sv.radius, th = sv.Theta0;
            // Circular speed sqrt(GM/r); for the GLONASS radius 25510000 m it is about 3952.9 m/s,
            // and ve below about 3952.9 − 1860.2 = 2092.7 m/s.
            double v = Math.Sqrt(3.9860044E14 / r);
            geph.sat = satprn_clr.prn2sat(sv.sys, sv.prn);
            gtime_t_clr toe = new gtime_t_clr();
            toe.setgtime(Week, Tow0);
            geph.toe_time = toe.time;
            geph.toe_sec = toe.sec;
            geph.frq = sv.glofrq;
            geph.set_pos(0, r * Math.Cos(th));
            geph.set_pos(1, r * Math.Sin(th));
            geph.set_pos(2, 0.0);
            // Earth-fixed velocity of a prograde circular orbit in the equator plane.
            double ve = v - 7.292115E-5 * r;
            geph.set_vel(0, -ve * Math.Sin(th));
            geph.set_vel(1, ve * Math.Cos(th));
            geph.set_vel(2, 0.0);
            toe.Dispose();
        }

        /// <summary>
        /// settings runs after the defaults, so a test can override any of them; posX is the
        /// station's X coordinate, with Y and Z always 0.
        /// </summary>
        static Run Check(IList<Sv> svs, IEnumerable<int> epochs, Action<QCSettingParamCLR> settings = null, double posX = R)
        {
            QCSettingParamCLR qcsetclr = new QCSettingParamCLR();
            // Two frequencies, a 1 s interval matching epochs at Tow0 + k, and a 10° elevation
            // mask.
            qcsetclr.nFreq = 2;
            qcsetclr.interval = 1.0;
            qcsetclr.elevMask = 10.0;
            if (settings != null)
                settings(qcsetclr);

            Run run = new Run();
            run.mpPath = Path.Combine(Path.GetTempPath(), "ixbevex_" + Guid.NewGuid().ToString("N") + ".mp");
            QualityCheckCLR qchecker = new QualityCheckCLR();
            run.checker = qchecker;
            qchecker.SetPos(posX, 0.0, 0.0);
            qchecker.SetQCParam(qcsetclr);
            qchecker.SetMpFullFilePath(run.mpPath);
            // The .mp file is opened before any epoch is processed and closed only after
            // GetQCResult.
            qchecker.OpenMpFile(1);

            nav_t_clr nav = new nav_t_clr();
            eph_t_clr tmpeph = new eph_t_clr();
            geph_t_clr tmpgeph = new geph_t_clr();
            foreach (Sv sv in svs)
            {
                if (sv.sys == (int)Satsys.SYS_GLO)
                {
                    // The reused ephemeris object is reset before each fill so nothing of the
                    // previous satellite remains.
                    tmpgeph.initgeph_t();
                    FillGeph(sv, tmpgeph);
                    nav.addGLOEph(tmpgeph);
                }
                else
                {
                    tmpeph.initeph_t();
                    FillEph(sv, tmpeph);
                    nav.addEph(tmpeph);
                }
            }
            // Navigation data must be in place before the first QCProcessEpoch.
            qchecker.SetNavData(nav);

            obs_t_clr obs = new obs_t_clr();
            obsd_t_clr tmpobsd = new obsd_t_clr();
            gtime_t_clr gt = new gtime_t_clr();
            foreach (int k in epochs)
            {
                // j counts the observation slots filled in this epoch, one per satellite.
                int j = 0;
                obs.initobs();
                gt.setgtime(Week, Tow0 + k);
                foreach (Sv sv in svs)
                {
                    tmpobsd.initobsd();
                    tmpobsd.ttime = gt.time;
                    tmpobsd.tsec = gt.sec;
                    tmpobsd.sat = (byte)satprn_clr.prn2sat(sv.sys, sv.prn);
                    double rho = sv.Range(k);
                    double[] f = sv.Freq;
                    // Phase in cycles is range over wavelength plus a fixed ambiguity per
                    // frequency (1000, 2000, 3000). With no clock or atmosphere terms, any
                    // code-minus-phase combination stays constant along an arc, so an untouched
                    // satellite shows almost zero multipath.
                    tmpobsd.set_L(0, rho * f[0] / C + 1000.0 + sv.l1Extra(k));
                    tmpobsd.set_L(1, rho * f[1] / C + 2000.0);
                    tmpobsd.set_L(2, rho * f[2] / C + 3000.0);
                    tmpobsd.set_P(0, rho + sv.p1Extra(k));
                    tmpobsd.set_P(1, rho);
                    tmpobsd.set_P(2, rho);
                    tmpobsd.set_SNR(0, sv.snr);
                    // L2 SNR is 6 below L1, e.g. 45 gives 39.
                    tmpobsd.set_SNR(1, (byte)(sv.snr - 6));
                    obs.setobsd(j++, tmpobsd);
                }
                qchecker.QCProcessEpoch(obs);
            }

            QCResultCLR qcresult = new QCResultCLR();
            // The result is fetched before CloseMpFile; the checker stays in run for FirstEpochMp.
            qchecker.GetQCResult(ref qcresult);
            run.result = qcresult;
            qchecker.CloseMpFile();

            obs.Dispose();
            tmpobsd.Dispose();
            gt.Dispose();
            tmpeph.Dispose();
            tmpgeph.Dispose();
            nav.Dispose();
            qchecker.FreeQCNavMem();
            qcsetclr.Dispose();
            return run;
        }

        /// <summary>
        /// Epoch offsets 0 to n − 1, each taken as seconds after Tow0.
        /// </summary>
        static IEnumerable<int> Epochs(int n)
        {
            for (int k = 0; k < n; k++)
                yield return k;
        }

        /// <summary>
        /// Three GPS satellites at 80°, 50° west and 40°, all above the 10° mask, so 120 epochs
        /// give 360 observations.
        /// </summary>
        static List<Sv> ThreeGps()
        {
            return new List<Sv>
            {
                new Sv { sys = (int)Satsys.SYS_GPS, prn = 5, elev = 80.0 },
                new Sv { sys = (int)Satsys.SYS_GPS, prn = 12, elev = 50.0, west = true },
                new Sv { sys = (int)Satsys.SYS_GPS, prn = 20, elev = 40.0 },
            };
        }

        [Fact]
        public void CleanFile_FullUseRatioNoSlipsAndNoMultipath()
        {
            using (Run run = Check(ThreeGps(), Epochs(120)))
            {
                QCResultCLR r = run.result;
                Assert.Equal(1, r.errCode);
                // All 120 epochs of the 0–119 s span are both possible and complete.
                Assert.Equal(120, r.numOfPossObsEpoch);
                Assert.Equal(120, r.numOfCmpltObsEpoch);
                Assert.Equal(360, r.numOfPossObsAbvEM);
                Assert.Equal(360, r.numOfCmpltObsAbvEM);
                Assert.Equal(1.0, r.dataUseRatio, 6);
                Assert.True(r.meanRmsMp1 < 0.001, "MP1 RMS " + r.meanRmsMp1);
                Assert.True(r.meanRmsMp2 < 0.001, "MP2 RMS " + r.meanRmsMp2);
                Assert.Equal(0, r.numOfIODOrMpSlipAbvEM + r.numOfIODOrMpSlipBlwEM);
                Assert.True(r.OSR >= 400);

                int week = 0;
                Assert.Equal(Tow0, r.stTime.getgpstime(ref week), 6);
                Assert.Equal(Week, week);
                Assert.Equal(Tow0 + 119, r.edTime.getgpstime(ref week), 6);

                // The .mp file holds one debiased record per satellite and epoch, with the
                // satellite's azimuth and elevation.
                int n;
                Dictionary<int, double[]> first = run.FirstEpochMp(out n);
                // 3 satellites × 120 epochs; east satellites lie at azimuth 90, west ones at 270.
                Assert.Equal(360, n);
                foreach (Sv sv in ThreeGps())
                {
                    double[] azelmp = first[satprn_clr.prn2sat(sv.sys, sv.prn)];
                    Assert.Equal(sv.west ? 270.0 : 90.0, azelmp[0], 1);
                    Assert.Equal(sv.elev, azelmp[1], 1);
                    Assert.True(Math.Abs(azelmp[2]) < 0.001);
                }
            }
        }

        [Fact]
        public void PhaseJump_CountedAsOneSlip()
        {
            List<Sv> svs = ThreeGps();
            // Five cycles added to L1 of PRN 12 from epoch 60 on make one jump, hence exactly one
            // slip, on that satellite only.
            svs[1].l1Extra = k => k >= 60 ? 5.0 : 0.0;
            using (Run run = Check(svs, Epochs(120)))
            {
                QCResultCLR r = run.result;
                Assert.Equal(1, r.numOfIodSlipAbvEM);
                Assert.Equal(1, r.numOfIODOrMpSlipAbvEM);
                Assert.Equal(0, r.numOfIODOrMpSlipBlwEM);
                Assert.Equal(1, run.Sat((int)Satsys.SYS_GPS, 12).numOfSlipAbvEM);
                Assert.Equal(0, run.Sat((int)Satsys.SYS_GPS, 5).numOfSlipAbvEM);
                Assert.Equal(360.0, r.OSR, 6);
                // Each arc is debiased on its own, so the jump leaves no multipath.
                Assert.True(r.meanRmsMp1 < 0.001, "MP1 RMS " + r.meanRmsMp1);
            }
        }

        [Fact]
        public void CodeMultipath_ShowsInMp1Rms()
        {
            List<Sv> svs = ThreeGps();
            // 0.4 m sine over four whole periods: RMS 0.4 / sqrt(2).
            svs[2].p1Extra = k => 0.4 * Math.Sin(2.0 * Math.PI * k / 30.0);
            using (Run run = Check(svs, Epochs(120)))
            {
                QCSatelliteCLR s = run.Sat((int)Satsys.SYS_GPS, 20);
                // About 0.2828 m on PRN 20; with the other two satellites near 0, the mean over
                // three is about 0.0943 m.
                Assert.Equal(0.4 / Math.Sqrt(2.0), s.mp1Rms, 3);
                Assert.True(s.mp2Rms < 0.001);
                // All 120 epochs of the satellite enter its multipath statistics.
                Assert.Equal(120, s.mpStaticNum);
                Assert.True(run.Sat((int)Satsys.SYS_GPS, 5).mp1Rms < 0.001);
                Assert.Equal(0.4 / Math.Sqrt(2.0) / 3.0, run.result.meanRmsMp1, 3);
                Assert.Equal(0, run.result.numOfIODOrMpSlipAbvEM);
            }
        }

        [Fact]
        public void SatellitesOutOfTheCheck_NotCounted()
        {
            List<Sv> svs = ThreeGps();
            // PRN 25 at 5° lies below the 10° mask; PRN 7 is taken out through disableSats.
            svs.Add(new Sv { sys = (int)Satsys.SYS_GPS, prn = 25, elev = 5.0, snr = 30 });
            svs.Add(new Sv { sys = (int)Satsys.SYS_GPS, prn = 7, elev = 60.0, west = true });
            using (Run run = Check(svs, Epochs(120), s => s.disableSats = "g07"))
            {
                QCResultCLR r = run.result;
                Assert.Equal(360, r.numOfPossObsAbvEM);
                Assert.Equal(360, r.numOfCmpltObsAbvEM);
                // Above zero also counts PRN 25: 3 × 120 + 120 = 480. PRN 7 is counted nowhere and
                // has no entry.
                Assert.Equal(480, r.numOfPossObsAbvZero);
                Assert.Equal(1.0, r.dataUseRatio, 6);
                QCSatelliteCLR low = run.Sat((int)Satsys.SYS_GPS, 25);
                Assert.Equal(0, low.numOfPossEM);
                Assert.Equal(0, low.numOfCmpltAbvEM);
                Assert.Equal(0, low.mpStaticNum);
                Assert.Null(run.Sat((int)Satsys.SYS_GPS, 7));
            }
        }

        [Fact]
        public void Snr_SplitAtThresholdElevation()
        {
            // PRNs 3 and 9 (80° and 45°) lie above the 30° threshold, PRN 17 (20°) below it, and
            // PRN 25 (5°) below the mask.
            List<Sv> svs = new List<Sv>
            {
                new Sv { sys = (int)Satsys.SYS_GPS, prn = 3, elev = 80.0, snr = 50 },
                new Sv { sys = (int)Satsys.SYS_GPS, prn = 9, elev = 45.0, west = true, snr = 48 },
                new Sv { sys = (int)Satsys.SYS_GPS, prn = 17, elev = 20.0, snr = 38 },
                new Sv { sys = (int)Satsys.SYS_GPS, prn = 25, elev = 5.0, snr = 30 },
            };
            using (Run run = Check(svs, Epochs(60)))
            {
                QCSnrCLR snr = run.result.qcSnr;
                Assert.Equal(30, snr.degThreshold);
                // Low bin: PRN 17 alone, 60 samples at 38. High bin: 2 × 60 = 120 samples, L1 mean
                // (50 + 48) / 2 = 49 and L2 mean (44 + 42) / 2 = 43.
                Assert.Equal(60, snr.get_snrCount1(0));
                Assert.Equal(38.0, snr.get_snr1(0), 6);
                Assert.Equal(120, snr.get_snrCount1(1));
                Assert.Equal(49.0, snr.get_snr1(1), 6);
                Assert.Equal(43.0, snr.get_snr2(1), 6);
                Assert.Equal(0, snr.get_snrCount5(1));
                snr.Dispose();
            }
        }

        [Fact]
        public void MissingEpochs_StillPossible()
        {
            // Epochs 50 to 59 are left out, so 110 of the 120 epochs are given.
            List<int> epochs = new List<int>();
            foreach (int k in Epochs(120))
            {
                if (k < 50 || k >= 60)
                    epochs.Add(k);
            }
            using (Run run = Check(ThreeGps(), epochs))
            {
                QCResultCLR r = run.result;
                // Possible epochs still cover the whole 0–119 s span at 1 s; 10 missing epochs × 3
                // satellites give 30 missing observations and a ratio of 330 / 360 ≈ 0.9167.
                Assert.Equal(120, r.numOfPossObsEpoch);
                Assert.Equal(110, r.numOfCmpltObsEpoch);
                Assert.Equal(360, r.numOfPossObsAbvEM);
                Assert.Equal(330, r.numOfCmpltObsAbvEM);
                Assert.Equal(30, r.numOfMissedObsAbvEM);
                Assert.Equal(330.0 / 360.0, r.dataUseRatio, 6);
            }
        }

        [Fact]
        public void Satellites_ComeOutAsTheyWentIn()
        {
            List<Sv> svs = new List<Sv>
            {
                new Sv { sys = (int)Satsys.SYS_GPS, prn = 5, elev = 60.0 },
                new Sv { sys = (int)Satsys.SYS_GLO, prn = 3, elev = 90.0, radius = 25510000.0 },
                new Sv { sys = (int)Satsys.SYS_CMP, prn = 1, elev = 90.0 },
                new Sv { sys = (int)Satsys.SYS_GAL, prn = 11, elev = 45.0, west = true, radius = 29600000.0 },
            };
            using (Run run = Check(svs, Epochs(30), s => s.satSys = 1 | 4 | 8 | 32))
            {
                // 4 satellites × 30 epochs.
                Assert.Equal(120, run.result.numOfCmpltObsAbvEM);
                Assert.Equal(0, run.result.numOfSvsWithNoNav);
                QCSatelliteCLR[] sats = run.result.qcSatsArray;
                Assert.Equal(4, sats.Length);
                foreach (Sv sv in svs)
                {
                    QCSatelliteCLR s = run.Sat(sv.sys, sv.prn);
                    Assert.Equal(30, s.numOfCmpltAbvEM);
                    int sys = 0;
                    Assert.Equal(sv.prn, satprn_clr.sat2prn(ref sys, s.sat));
                    Assert.Equal(sv.sys, sys);
                }
                // Each system's orbit puts the satellite where it was placed.
                int n;
                Dictionary<int, double[]> first = run.FirstEpochMp(out n);
                foreach (Sv sv in svs)
                    Assert.Equal(sv.elev, first[satprn_clr.prn2sat(sv.sys, sv.prn)][1], 1);
                // BriveLio's own numbers, as CLRConvert.QCSateFromCLR turns them back:
                // G05 = 5, R03 = 33 + 3, C01 = 58 + 1 (as getSatSNRList numbers them).
                Assert.Equal(5, run.Sat((int)Satsys.SYS_GPS, 5).sat);
                Assert.Equal(36, run.Sat((int)Satsys.SYS_GLO, 3).sat + 1);
                Assert.Equal(59, run.Sat((int)Satsys.SYS_CMP, 1).sat + 2 - 30);
            }
        }

        [Fact]
        public void EphemerisTimes_FollowWeekHandoverAndBdsTime()
        {
            gtime_t_clr toc = new gtime_t_clr();
            toc.setgtime(Week, 604000.0);
            gtime_t_clr toe = new gtime_t_clr();
            // A toe of the next week given with this week's number.
            toe.setgtime(Week, 100.0);
            // toc is 604000 s into the week, so a toe of 100 s in that same week would lie almost
            // a week before it; the handover moves it into the next week.
            toe.AdjWeekByHandover(toc);
            int week = 0;
            Assert.Equal(100.0, toe.getgpstime(ref week), 9);
            Assert.Equal(Week + 1, week);
            // BDS week 0 starts at GPS week 1356, 14 s behind GPS time.
            toe.bdst2time(Week - 1356, 1000.0);
            // BDS week 844, second 1000 is GPS week 2200, second 1014.
            Assert.Equal(1014.0, toe.getgpstime(ref week), 9);
            Assert.Equal(Week, week);
            toc.Dispose();
            toe.Dispose();
        }

        [Fact]
        public void NoStationPosition_ErrorCode()
        {
            // posX 0 gives a station position of (0, 0, 0); the checker then reports −1 where a
            // normal run gives 1.
            using (Run run = Check(ThreeGps(), Epochs(10), null, 0.0))
            {
                Assert.Equal(-1, run.result.errCode);
            }
        }
    }
}
