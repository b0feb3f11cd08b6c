/*
 * xUnit tests that read RINEX observation and navigation files from a data folder beside the test
 * assembly, check the decoded header and per-satellite values, then write them out again through
 * Rinex2Builder or Rinex3Builder and read them back to compare. Each test instance makes its own
 * temporary output folder in the constructor and deletes it in Dispose. Convert follows a fixed
 * order: set the header options, call MarkObsType, restart the kinematic sequence, write the
 * header, then write a kinematic record and an epoch record for each epoch. RawEpochs builds
 * epochs by hand, so the MarkObsType tests depend on the options alone and on no parsed header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GNSSBase.BaseCls;
using RinexProcess;
using Xunit;

namespace RinexProcess.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. The builders are driven through
    /// static members such as RestartKinematic, so tests in this collection do not run against them
    /// at the same time.
    /// </summary>
    [Collection("RINEX readers share static tables")]
    public class RinexFileTests : IDisposable
    {
        /// <summary>
        /// The fixture files must be present in a "data" folder under the test output directory.
        /// </summary>
        private readonly string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each instance gets a distinct
        /// folder name.
        /// </summary>
        private readonly string outDir = Path.Combine(Path.GetTempPath(), "rinexprocess-tests-" + Guid.NewGuid().ToString("N"));

        public RinexFileTests()
        {
            // xUnit creates a new instance for every test, so each test writes into a new, empty
            // folder.
            Directory.CreateDirectory(outDir);
        }

        public void Dispose()
        {
            // The delete is recursive, so every file a test wrote is removed along with the
            // folder.
            Directory.Delete(outDir, true);
        }

        private string Data(string name)
        {
            return Path.Combine(dataDir, name);
        }

        /// <summary>
        /// A failed parse fails the test here instead of returning an empty list. The decoder fills
        /// the header through ref, and it is passed on through out.
        /// </summary>
        private static List<EpochObserv> Load(string path, out RinexHeader header)
        {
            header = new RinexHeader();
            List<EpochObserv> epochs = new List<EpochObserv>();
            Assert.True(RinexDecoder.Load_OFile(path, epochs, ref header));
            return epochs;
        }

        // The convert job of BriveLio: options, MarkObsType, header, then kinematic + epoch records.
        private string Convert(List<EpochObserv> epochs, RinexHeader header, string version, string name)
        {
            // All four entries are set to 1, so this mask switches no system off.
            header.RUsedSys_Act = new int[] { 1, 1, 1, 1 };
            header.rinexVersion = version;
            header.IsPseudoRange = header.IsCarrierPhase = header.IsWriteDOP = header.IsWriteSNR = true;
            header.IsL1 = header.IsL2 = header.IsL5 = true;
            // epochs must hold at least one epoch, or indexing it throws.
            header.timeOfFirstObs = epochs[0].EpochTime.datetime;
            header.timeOfLastObs = epochs[epochs.Count - 1].EpochTime.datetime;
            // This must come after the option flags are set, because the MarkObsType tests show
            // those flags choose the types. It must also come before WriteHead or WriteHeader,
            // which print the types it chose.
            header.MarkObsType(epochs.ToArray());

            string path = Path.Combine(outDir, name);
            using (StreamWriter sw = new StreamWriter(path))
            {
                // A version beginning with "2", such as "2.11", goes to Rinex2Builder. "3.02" and
                // any other value go to Rinex3Builder.
                if (version.StartsWith("2"))
                {
                    // The kinematic sequence is restarted before the header, so each output file
                    // starts it anew.
                    Rinex2Builder.RestartKinematic();
                    Rinex2Builder.WriteHead(header, sw);
                    foreach (EpochObserv e in epochs)
                    {
                        Rinex2Builder.WriteKinematic(sw, header.listinfo, e.EpochTime, header.observationType);
                        Rinex2Builder.WriteOneEpochObserv(e, sw, header);
                    }
                }
                else
                {
                    Rinex3Builder.RestartKinematic();
                    Rinex3Builder.WriteHeader(sw, header);
                    foreach (EpochObserv e in epochs)
                    {
                        Rinex3Builder.WriteKinematic(sw, header.listinfo, e.EpochTime, header.observationType);
                        Rinex3Builder.WriteOneEpochData(e, sw, header);
                    }
                }
            }
            // The path is returned only after the using block has closed the writer, so the file
            // is complete when Load reads it.
            return path;
        }

        private static string[] HeaderLines(string path, string label)
        {
            // RINEX puts header labels from column 61 on, so each line is matched on its text
            // after index 60. Lines of 60 characters or fewer are skipped, and reading stops at
            // END OF HEADER so data records never match.
            return File.ReadAllLines(path).TakeWhile(l => !l.Contains("END OF HEADER"))
                       .Where(l => l.Length > 60 && l.Substring(60).Trim() == label).ToArray();
        }

        [Fact]
        public void Rinex302ObsIsRead()
        {
            RinexHeader header;
            List<EpochObserv> epochs = Load(Data("mixed302.24o"), out header);

            Assert.Equal(2, epochs.Count);
            Assert.Equal("3.02", header.rinexVersion);
            Assert.Equal("SITE1", header.markerName);
            Assert.Equal(-2148744.3969, header.approxPosX, 4);
            Assert.Equal(4044655.8588, header.approxPosZ, 4);
            Assert.Equal(30.0, header.dataInterval, 3);
            // The order must match the GPS observation-type line of the file.
            Assert.Equal(new[] { "C1C", "L1C", "D1C", "S1C", "C2W", "L2W", "D2W", "S2W" }, header.gps_obstypelist);

            EpochObserv second = epochs[1];
            Assert.Equal(new DateTime(2024, 1, 1, 0, 0, 30), second.EpochTime.datetime);
            // Single with a predicate also requires exactly one G05 record in the epoch.
            GpsObsev g05 = second.Gps.GpsObsevN.Single(o => o.Prn == 5);
            Assert.Equal(21000101.123, g05.C1, 3);
            Assert.Equal(110355101.456, g05.L1, 3);
            Assert.Equal(-1134.567, g05.D1, 3);
            Assert.Equal(45.0, g05.S1, 3);
            Assert.Equal(21000105.321, g05.P2, 3);
            Assert.Equal(85990101.789, g05.L2, 3);
            // Single without a predicate requires that the epoch holds exactly one GLONASS
            // satellite.
            GlonassObsev r03 = second.Glo.GlonassObsevN.Single();
            Assert.Equal(3, r03.Prn);
            Assert.Equal(104300103.678, r03.L1, 3);
            GalileoObsev e11 = second.Gal.GalileoObsevN.Single();
            Assert.Equal(11, e11.prn);
            // Galileo values are kept in indexed arrays P and L rather than named fields.
            Assert.Equal(23000104.456, e11.P[0], 3);
            Assert.Equal(90255104.123, e11.L[1], 3);
            // The list is sorted before comparing, so the order the decoder stores it in is not
            // checked.
            Assert.Equal(new List<int> { 5, 12 }, header.prn_gps_list.OrderBy(p => p).ToList());
            Assert.True(header.GALL5Existed);
        }

        [Fact]
        public void Rinex302NavIsReadAndWrittenBack()
        {
            List<NavData> gps = new List<NavData>();
            List<GLONav> glo = new List<GLONav>();
            List<CMPNav> bds = new List<CMPNav>();
            List<GALNav> gal = new List<GALNav>();
            List<NavData> qzs = new List<NavData>();
            NFileHeader nfh = new NFileHeader();
            // The decoder fills each system's list and the navigation header through ref.
            Assert.True(RinexDecoder.Load_NAVFile(Data("mixed302.24p"), "", "", "", ref gps, ref glo, ref bds, ref gal, ref qzs, ref nfh));

            NavData g05 = gps.Single();
            Assert.Equal(5UL, g05.ulPRN);
            Assert.Equal(1.234567890123e-04, g05.dAf0, 15);
            Assert.Equal(5153.65, g05.dSqr_A, 6);
            Assert.Equal(1.1176e-08, nfh.A0, 12);
            GLONav r03 = glo.Single();
            Assert.Equal(3, r03.prn);

            // the app writes the mixed .p file through Rinex3Builder
            string path = Path.Combine(outDir, "out.24p");
            using (StreamWriter sw = new StreamWriter(path))
            {
                // The RinexHeader here carries only the version.
                Rinex3Builder.WriteNfileHead(sw, nfh, new RinexHeader { rinexVersion = "3.02" });
                Rinex3Builder.WriteOneNavData(g05, sw);
                Rinex3Builder.WriteOneGLONav(r03, sw);
            }
            // A GLONASS record must begin with the satellite id and the epoch fields, e.g. "R03
            // 2024 01 01 00 15 00".
            Assert.Contains(File.ReadAllLines(path), l => l.StartsWith("R03 2024 01 01 00 15 00"));

            List<NavData> gps2 = new List<NavData>();
            List<GLONav> glo2 = new List<GLONav>();
            NFileHeader nfh2 = new NFileHeader();
            // The BeiDou, Galileo and QZSS lists from the first load are reused. Only GPS and
            // GLONASS are compared.
            Assert.True(RinexDecoder.Load_NAVFile(path, "", "", "", ref gps2, ref glo2, ref bds, ref gal, ref qzs, ref nfh2));
            Assert.Equal(g05.dSqr_A, gps2.Single().dSqr_A, 6);
            // The precision argument rounds both values to that many decimals. For af0 of
            // 1.234567890123e-04, 15 decimals still keep about 11 significant digits.
            Assert.Equal(g05.dAf0, gps2.Single().dAf0, 15);
            Assert.Equal(3, glo2.Single().prn);
            Assert.Equal(r03.x, glo2.Single().x, 6);
        }

        [Fact]
        public void Rinex211ObsIsRead()
        {
            RinexHeader header;
            List<EpochObserv> epochs = Load(Data("gpsglo211.24o"), out header);

            Assert.Equal(2, epochs.Count);
            Assert.Equal("2.11", header.rinexVersion);
            GpsObsev g09 = epochs[1].Gps.GpsObsevN.Single(o => o.Prn == 9);
            Assert.Equal(20200052.555, g09.C1, 3);
            Assert.Equal(106151052.666, g09.L1, 3);
            Assert.Equal(82714052.777, g09.L2, 3);
            Assert.Equal(20200055.888, g09.P2, 3);
            Assert.Equal(41.0, g09.S1, 3);
            GlonassObsev r04 = epochs[0].Glo.GlonassObsevN.Single();
            Assert.Equal(4, r04.Prn);
            Assert.Equal(81534003.456, r04.L2, 3);
        }

        [Fact]
        public void ScanRinexHeaderGivesWhatTheBuildersWrite()
        {
            RinexHeader header = new RinexHeader();
            // Only the header is read here; no epochs are loaded.
            Assert.True(RinexDecoder.ScanRinexHeader(Data("gpsglo211.24o"), ref header));
            Assert.Equal("OBS2", header.observer);
            Assert.Equal("AGENCY2", header.agency);
            Assert.Equal("handmade", header.nameOfPGM);
            Assert.Equal("tester", header.nameOfAgency);
            Assert.Equal(2, header.measuredto);
            Assert.True(header.reduceToPhase);

            // Only the first two entries are on, so only those systems get observation-type lines.
            header.RUsedSys_Act = new int[] { 1, 1, 0, 0 };
            header.rinexVersion = "3.02";
            string path = Path.Combine(outDir, "scan.24o");
            using (StreamWriter sw = new StreamWriter(path))
            {
                Rinex3Builder.WriteHeader(sw, header);
            }
            // The observer fills the first 20 columns and the agency the next 40, so "OBS2" is
            // padded to 20 characters before "AGENCY2".
            Assert.Equal("OBS2                AGENCY2", HeaderLines(path, "OBSERVER / AGENCY").Single().Substring(0, 60).TrimEnd());
            // Exactly one COMMENT line may start with this constant.
            Assert.Single(HeaderLines(path, "COMMENT"), l => l.StartsWith(Constant.GARVIVEX_PHASE_CENTER));
        }

        public static IEnumerable<object[]> Conversions()
        {
            // Two inputs times two versions gives four cases: 3.02 and 2.11 each converted to both
            // 2.11 and 3.02.
            foreach (string input in new[] { "mixed302.24o", "gpsglo211.24o" })
            {
                foreach (string version in new[] { "2.11", "3.02" })
                {
                    yield return new object[] { input, version };
                }
            }
        }

        [Theory]
        [MemberData(nameof(Conversions))]
        public void ConvertedFileReadsBackTheSameObservations(string input, string version)
        {
            RinexHeader header;
            List<EpochObserv> epochs = Load(Data(input), out header);
            // Every case uses the same file name; this is safe because each instance writes into
            // its own folder.
            string path = Convert(epochs, header, version, "conv.24o");

            RinexHeader header2;
            List<EpochObserv> back = Load(path, out header2);

            Assert.Equal(epochs.Count, back.Count);
            for (int i = 0; i < epochs.Count; i++)
            {
                Assert.Equal(epochs[i].EpochTime.datetime, back[i].EpochTime.datetime);
                // GPS satellites are sorted before comparing. GLONASS and Galileo are compared in
                // list order, so writing and reading again must keep their order.
                Assert.Equal(epochs[i].Gps.GpsObsevN.Select(o => o.Prn).OrderBy(p => p), back[i].Gps.GpsObsevN.Select(o => o.Prn).OrderBy(p => p));
                Assert.Equal(epochs[i].Glo.GlonassObsevN.Select(o => o.Prn), back[i].Glo.GlonassObsevN.Select(o => o.Prn));
                Assert.Equal(epochs[i].Gal.GalileoObsevN.Select(o => o.prn), back[i].Gal.GalileoObsevN.Select(o => o.prn));
                foreach (GpsObsev a in epochs[i].Gps.GpsObsevN)
                {
                    GpsObsev b = back[i].Gps.GpsObsevN.Single(o => o.Prn == a.Prn);
                    // Three decimals is the resolution of RINEX observation fields, so a correct
                    // round trip matches exactly at this precision.
                    Assert.Equal(a.C1, b.C1, 3);
                    Assert.Equal(a.L1, b.L1, 3);
                    Assert.Equal(a.P2, b.P2, 3);
                    Assert.Equal(a.L2, b.L2, 3);
                    Assert.Equal(a.S1, b.S1, 3);
                    Assert.Equal(a.D1, b.D1, 3);
                }
                foreach (GlonassObsev a in epochs[i].Glo.GlonassObsevN)
                {
                    GlonassObsev b = back[i].Glo.GlonassObsevN.Single(o => o.Prn == a.Prn);
                    Assert.Equal(a.C1, b.C1, 3);
                    Assert.Equal(a.L1, b.L1, 3);
                    Assert.Equal(a.L2, b.L2, 3);
                }
                foreach (GalileoObsev a in epochs[i].Gal.GalileoObsevN)
                {
                    GalileoObsev b = back[i].Gal.GalileoObsevN.Single(o => o.prn == a.prn);
                    // Only the first two Galileo frequency slots are compared.
                    for (int f = 0; f < 2; f++)
                    {
                        Assert.Equal(a.P[f], b.P[f], 3);
                        Assert.Equal(a.L[f], b.L[f], 3);
                    }
                }
            }
        }

        // Raw-decoder style epochs (no RINEX header behind them): MarkObsType alone decides the types.
        private static EpochObserv[] RawEpochs()
        {
            EpochObserv e = new EpochObserv();
            e.EpochTime = new GPStime(2024, 1, 1, 0, 0, 0);
            // Each obsnum is set to 1 to match its one-element array.
            e.Gps.GpsObsevN = new[] { new GpsObsev { Prn = 1, C1 = 2.1e7, L1 = 1.1e8, D1 = -100, S1 = 45, P2 = 2.1e7, L2 = 8.6e7, S2 = 40 } };
            e.Gps.obsnum = 1;
            e.Glo.GlonassObsevN = new[] { new GlonassObsev { Prn = 2, C1 = 1.9e7, L1 = 1.0e8, S1 = 44 } };
            e.Glo.obsnum = 1;
            GalileoObsev gal = new GalileoObsev { prn = 3 };
            gal.P[0] = 2.3e7; gal.L[0] = 1.2e8; gal.P[1] = 2.3e7; gal.L[1] = 9.0e7;
            e.Gal.GalileoObsevN = new[] { gal };
            e.Gal.obsnum = 1;
            e.Cmp.CmpObsevN = new[] { new CmpObsev { Prn = 6, C1 = 3.8e7, L1 = 2.0e8 } };
            e.Cmp.obsnum = 1;
            return new[] { e };
        }

        [Fact]
        public void MarkObsTypeGivesTheObservationTypeLines()
        {
            RinexHeader header = new RinexHeader();
            header.RUsedSys_Act = new int[] { 1, 1, 1, 1 };
            header.IsPseudoRange = header.IsCarrierPhase = header.IsWriteSNR = true;
            header.IsL1 = header.IsL2 = header.IsL5 = true;
            header.MarkObsType(RawEpochs());

            string p2 = Path.Combine(outDir, "raw2.24o");
            header.rinexVersion = "2.11";
            using (StreamWriter sw = new StreamWriter(p2))
            {
                Rinex2Builder.WriteHead(header, sw);
            }
            // Version 2 gives one combined list for all systems. C5 and L5 come from the second
            // Galileo slot. D1 is set in the GPS record, yet D1 is missing because IsWriteDOP was
            // left false.
            Assert.Equal(new[] { "     8    C1    P2    C5    L1    L2    L5    S1    S2      # / TYPES OF OBSERV " }, HeaderLines(p2, "# / TYPES OF OBSERV"));

            string p3 = Path.Combine(outDir, "raw3.24o");
            header.rinexVersion = "3.02";
            using (StreamWriter sw = new StreamWriter(p3))
            {
                Rinex3Builder.WriteHeader(sw, header);
            }
            string[] lines = HeaderLines(p3, "SYS / # / OBS TYPES").Select(l => l.Substring(0, 60).TrimEnd()).ToArray();
            // Each system lists only the types whose fields hold values in RawEpochs. The BeiDou
            // record sets only C1 and L1, giving "C1I L1I". GLONASS sets no L2, so it gets three
            // types. Systems appear in the order G, R, C, E.
            Assert.Equal(new[]
            {
                "G    6 C1C L1C S1C C2W L2W S2W",
                "R    3 C1C L1C S1C",
                "C    2 C1I L1I",
                "E    4 C1X L1X C5X L5X",
            }, lines);
        }

        [Fact]
        public void MarkObsTypeLeavesOutWhatTheOptionsExclude()
        {
            RinexHeader header = new RinexHeader();
            // Only the first of six entries is on, and only IsL1 is set among the frequencies.
            header.RUsedSys_Act = new int[] { 1, 0, 0, 0, 0, 0 };
            header.IsPseudoRange = header.IsCarrierPhase = header.IsWriteSNR = header.IsWriteDOP = true;
            header.IsL1 = true;
            header.MarkObsType(RawEpochs());

            // D1C is present because IsWriteDOP is true here. The second-frequency types are
            // dropped because IsL2 is false.
            Assert.Equal(new[] { "C1C", "L1C", "D1C", "S1C" }, header.gps_obstypelist);
            Assert.Empty(header.glo_obstypelist);
            // Exactly four of the first 29 gpsObsType entries equal 1, at positions 0, 7, 14 and
            // 21, one per type listed above.
            Assert.Equal(new[] { 0, 7, 14, 21 }, Enumerable.Range(0, 29).Where(i => header.gpsObsType[i] == 1));
        }

        [Fact]
        public void MalformedApproxPositionIsRefused()
        {
            RinexHeader header = new RinexHeader();
            List<EpochObserv> epochs = new List<EpochObserv>();
            // The decoder is called directly, not through Load, because Load asserts success. A
            // bad position must make it return false.
            Assert.False(RinexDecoder.Load_OFile(Data("badpos302.24o"), epochs, ref header));
        }
    }
}
