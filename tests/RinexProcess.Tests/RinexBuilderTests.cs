/*
 * Builds GPS, GLONASS, Galileo and BeiDou observations in memory, writes them with the RINEX 2.11,
 * 3.02, 3.03, 3.05 and 4.00 builders, and reads the file back with RinexDecoder.Load_OFile to
 * compare epochs and values. Each test makes epochs with Epoch, a header with Header and, where
 * needed, site occupations with Site. Output goes to a folder created per test instance and
 * deleted in Dispose. The class shares its xUnit collection with RinexDecoderTests, so the two
 * never run in parallel.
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
    [Collection("RINEX readers share static tables")]
    public class RinexBuilderTests : IDisposable
    {
        /// <summary>
        /// xUnit constructs the class for each test, so every test writes into a folder of its own.
        /// </summary>
        private readonly string outDir = Path.Combine(Path.GetTempPath(), "rinexprocess-tests-" + Guid.NewGuid().ToString("N"));

        public RinexBuilderTests()
        {
            Directory.CreateDirectory(outDir);
        }

        public void Dispose()
        {
            // Deletes recursively; the constructor always created the folder.
            Directory.Delete(outDir, true);
        }

        private static List<EpochObserv> Load(string path, out RinexHeader header)
        {
            header = new RinexHeader();
            List<EpochObserv> epochs = new List<EpochObserv>();
            // The decoder fills header through ref; a failed read fails the test here.
            Assert.True(RinexDecoder.Load_OFile(path, epochs, ref header));
            return epochs;
        }

        private static RinexHeader Header(string version, int[] systems, EpochObserv[] epochs)
        {
            RinexHeader header = new RinexHeader();
            // Six flags; in these tests index 0 goes with GPS data, 1 with GLONASS, 2 with BeiDou
            // and 3 with Galileo.
            header.RUsedSys_Act = systems;
            header.rinexVersion = version;
            header.IsPseudoRange = header.IsCarrierPhase = header.IsWriteDOP = header.IsWriteSNR = true;
            header.IsL1 = header.IsL2 = header.IsL5 = true;
            // epochs must be non-empty and in time order, since the first and last elements give
            // the observation span.
            header.timeOfFirstObs = epochs[0].EpochTime.datetime;
            header.timeOfLastObs = epochs[epochs.Length - 1].EpochTime.datetime;
            // Called last, once the version, signal flags and times are set, with the same epochs
            // that will be written.
            header.MarkObsType(epochs);
            return header;
        }

        private static EpochObserv Epoch(int second, GpsObsev[] gps)
        {
            EpochObserv e = new EpochObserv();
            // Every epoch falls on 2024-01-01 00:00 plus the given seconds.
            e.EpochTime = new GPStime(2024, 1, 1, 0, 0, second);
            e.Gps.GpsObsevN = gps;
            // obsnum is kept equal to the array length; the tests set it by hand for the other
            // systems.
            e.Gps.obsnum = gps.Length;
            return e;
        }

        private static OneKinematic Site(string name, int start, int end)
        {
            return new OneKinematic
            {
                markername = name,
                X = -2148744.3969, Y = 4426641.2099, Z = 4044655.8588,
                starttime = new GPStime(2024, 1, 1, 0, 0, start),
                endtime = new GPStime(2024, 1, 1, 0, 0, end),
            };
        }

        // The Save*Ofile jobs of the builders, one per RINEX version.
        public static IEnumerable<object[]> Builders()
        {
            // One theory case per version; Save maps each string to its builder.
            foreach (string version in new[] { "2.11", "3.02", "3.03", "3.05", "4.00" })
            {
                yield return new object[] { version };
            }
        }

        private static void Save(string version, StreamWriter sw, EpochObserv[] data, RinexHeader header, List<OneKinematic> sites)
        {
            switch (version)
            {
                // The 2.11 builder takes the header before the data; the others take the data
                // first.
                case "2.11": Rinex2Builder.SaveRinexOfile(sw, header, data, sites); break;
                case "3.02": Rinex3Builder.SaveRinexOfile3x(sw, data, header, sites); break;
                case "3.03": Rinex303Builder.SaveRinexOfile3x(sw, data, header, sites); break;
                case "3.05": Rinex305Builder.SaveRinexOfile3x(sw, data, header, sites); break;
                // Any other string, here only 4.00, goes to the RINEX 4 builder.
                default: Rinex4Builder.SaveRinexOfile4x(sw, data, header, sites); break;
            }
        }

        [Theory]
        [MemberData(nameof(Builders))]
        public void KinematicEpochsAfterASiteWithoutEpochsAreWritten(string version)
        {
            // epochs every 10 s; site A (12..18 s) has none, the kinematic stretch 18..45 s has three, site B (45..55 s) one
            EpochObserv[] data = Enumerable.Range(0, 7)
                .Select(k => Epoch(k * 10, new[] { new GpsObsev { Prn = 5, C1 = 21000000.125 + k, L1 = 110355101.5, S1 = 45 } }))
                .ToArray();
            RinexHeader header = Header(version, new[] { 1, 0, 0, 0, 0, 0 }, data);
            List<OneKinematic> sites = new List<OneKinematic> { Site("SITEA", 12, 18), Site("SITEB", 45, 55) };

            string path = Path.Combine(outDir, "kin.24o");
            using (StreamWriter sw = new StreamWriter(path))
            {
                Save(version, sw, data, header, sites);
            }

            RinexHeader header2;
            List<EpochObserv> back = Load(path, out header2);
            // Every written epoch must come back in order, including those between and outside the
            // sites.
            Assert.Equal(data.Select(e => e.EpochTime.datetime), back.Select(e => e.EpochTime.datetime));
            // Single() also requires exactly one GPS observation per epoch after reading.
            Assert.Equal(data.Select(e => e.Gps.GpsObsevN[0].C1), back.Select(e => e.Gps.GpsObsevN.Single().C1));
        }

        private static string Write211(EpochObserv[] data, RinexHeader header, string path)
        {
            using (StreamWriter sw = new StreamWriter(path))
            {
                // Writes the header and bare epochs only, with none of the site records that
                // SaveRinexOfile adds.
                Rinex2Builder.WriteHead(header, sw);
                foreach (EpochObserv e in data)
                {
                    Rinex2Builder.WriteOneEpochObserv(e, sw, header);
                }
            }
            return path;
        }

        // GPS gives the header C1, P1, L1 (C/A slot) and S1; a Galileo satellite without E1 phase must still fill all four columns.
        [Fact]
        public void Rinex211GalileoRecordHasEveryHeaderColumn()
        {
            EpochObserv e = Epoch(0, new[] { new GpsObsev { Prn = 1, C1 = 21000001.125, P1 = 21000001.5, L1 = 110355101.25, S1 = 45 } });
            GalileoObsev gal = new GalileoObsev { prn = 11 };
            // Only P[0] and S[0] are set for Galileo; L[0] stays 0.
            gal.P[0] = 23000104.375;
            gal.S[0] = 42;
            e.Gal.GalileoObsevN = new[] { gal };
            e.Gal.obsnum = 1;
            RinexHeader header = Header("2.11", new[] { 1, 0, 0, 1, 0, 0 }, new[] { e });

            RinexHeader header2;
            List<EpochObserv> back = Load(Write211(new[] { e }, header, Path.Combine(outDir, "gal.24o")), out header2);

            GalileoObsev b = back.Single().Gal.GalileoObsevN.Single();
            Assert.Equal(23000104.375, b.P[0], 3);
            // The empty phase column reads back as 0, and P and S must not slide into the wrong
            // columns.
            Assert.Equal(0, b.L[0], 3);
            Assert.Equal(42, b.S[0], 3);
            Assert.Equal(21000001.125, back.Single().Gps.GpsObsevN.Single().C1, 3);
        }

        // GPS gives the header L1, S1 and D1 only through its P-code slots; a BeiDou satellite must still fill those columns.
        [Fact]
        public void Rinex211BeiDouRecordHasEveryHeaderColumn()
        {
            // GPS fills only the P-code slots L1P, D1P and S1P.
            EpochObserv e = Epoch(0, new[] { new GpsObsev { Prn = 1, P1 = 21000001.5, L1P = 110355101.25, D1P = -1134.5, S1P = 45 } });
            e.Cmp.CmpObsevN = new[] { new CmpObsev { Prn = 6, C1 = 38000006.125, L2 = 200000006.5 } };
            e.Cmp.obsnum = 1;
            // A second epoch 30 s later with only P1: reading its value back shows the first
            // epoch's lines left the reader in step.
            EpochObserv e2 = Epoch(30, new[] { new GpsObsev { Prn = 1, P1 = 21000002.5 } });
            RinexHeader header = Header("2.11", new[] { 1, 0, 1, 0, 0, 0 }, new[] { e, e2 });

            RinexHeader header2;
            List<EpochObserv> back = Load(Write211(new[] { e, e2 }, header, Path.Combine(outDir, "bds.24o")), out header2);

            Assert.Equal(2, back.Count);
            CmpObsev c = back[0].Cmp.CmpObsevN.Single();
            Assert.Equal(38000006.125, c.C1, 3);
            // L1 was never set for the BeiDou satellite and comes back as 0; L2 keeps its value.
            Assert.Equal(0, c.L1, 3);
            Assert.Equal(200000006.5, c.L2, 3);
            Assert.Equal(21000002.5, back[1].Gps.GpsObsevN.Single().P1, 3);
        }

        // RINEX 3.01/3.02 name the BDS B1 signal 1I: the 3.03, 3.05 and 4.00 builders, asked for 3.02, write B1 under that code.
        [Theory]
        [InlineData("3.03")]
        [InlineData("3.05")]
        [InlineData("4.00")]
        public void Rinex302BeiDouB1IsWrittenUnderItsOwnCode(string builder)
        {
            EpochObserv e = Epoch(0, new[] { new GpsObsev { Prn = 1, C1 = 21000001.125, L1 = 110355101.25, S1 = 45 } });
            e.Cmp.CmpObsevN = new[] { new CmpObsev { Prn = 6, C1 = 38000006.125, L1 = 197880006.5, S1 = 40 } };
            e.Cmp.obsnum = 1;
            // The header asks for version 3.02 while each builder under test writes a later
            // version.
            RinexHeader header = Header("3.02", new[] { 1, 0, 1, 0, 0, 0 }, new[] { e });

            string path = Path.Combine(outDir, "bds302.24o");
            using (StreamWriter sw = new StreamWriter(path))
            {
                // The site spans seconds 0 to 10 around the only epoch.
                Save(builder, sw, new[] { e }, header, new List<OneKinematic> { Site("SITEA", 0, 10) });
            }

            RinexHeader header2;
            CmpObsev c = Load(path, out header2).Single().Cmp.CmpObsevN.Single();
            Assert.Contains("C1I", header2.cmp_obstypelist);
            Assert.Equal(38000006.125, c.C1, 3);
            Assert.Equal(197880006.5, c.L1, 3);
        }

        // More than 60 satellites: the epoch line and its continuation lines (12 satellites each) must still be written.
        [Fact]
        public void Rinex211EpochWithManySatellitesKeepsItsEpochLines()
        {
            // 32 GPS + 24 GLONASS + 10 Galileo = 66 satellites, which take six lines of satellite
            // IDs at 12 per line (5 × 12 + 6).
            GpsObsev[] gps = Enumerable.Range(1, 32).Select(p => new GpsObsev { Prn = (short)p, C1 = 20000000.125 + p, L1 = 105000000.5 + p }).ToArray();
            EpochObserv e = Epoch(0, gps);
            e.Glo.GlonassObsevN = Enumerable.Range(1, 24).Select(p => new GlonassObsev { Prn = (short)p, C1 = 19000000.125 + p, L1 = 100000000.5 + p }).ToArray();
            e.Glo.obsnum = 24;
            e.Gal.GalileoObsevN = Enumerable.Range(1, 10).Select(p => new GalileoObsev { prn = p }).ToArray();
            // P[0] is filled after creation from each prn; prn 10 gives 23000010.125.
            foreach (GalileoObsev g in e.Gal.GalileoObsevN)
            {
                g.P[0] = 23000000.125 + g.prn;
            }
            e.Gal.obsnum = 10;
            EpochObserv e2 = Epoch(30, new[] { new GpsObsev { Prn = 7, C1 = 20000030.125, L1 = 105000030.5 } });
            RinexHeader header = Header("2.11", new[] { 1, 1, 0, 1, 0, 0 }, new[] { e, e2 });

            string path = Write211(new[] { e, e2 }, header, Path.Combine(outDir, "many.24o"));
            // The epoch line must show the count 66 followed by the first IDs G01G02.
            Assert.Contains(File.ReadAllLines(path), l => l.StartsWith(" 24  1  1  0  0  0.0000000  0 66G01G02"));

            RinexHeader header2;
            List<EpochObserv> back = Load(path, out header2);
            // The epoch after the long one must still be found, which shows every continuation
            // line was consumed.
            Assert.Equal(new[] { new DateTime(2024, 1, 1), new DateTime(2024, 1, 1, 0, 0, 30) }, back.Select(b => b.EpochTime.datetime));
            Assert.Equal(Enumerable.Range(1, 32), back[0].Gps.GpsObsevN.Select(o => (int)o.Prn));
            Assert.Equal(Enumerable.Range(1, 24), back[0].Glo.GlonassObsevN.Select(o => (int)o.Prn));
            // Index 23 is PRN 24: 19000000.125 + 24.
            Assert.Equal(19000024.125, back[0].Glo.GlonassObsevN[23].C1, 3);
            Assert.Equal(Enumerable.Range(1, 10), back[0].Gal.GalileoObsevN.Select(o => o.prn));
            Assert.Equal(23000010.125, back[0].Gal.GalileoObsevN[9].P[0], 3);
            Assert.Equal(20000030.125, back[1].Gps.GpsObsevN.Single().C1, 3);
        }
    }
}
