using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GNSSBase.BaseCls;
using RinexProcess;
using Xunit;

namespace RinexProcess.Tests
{
    public class Rinex3DecoderMendTests : IDisposable
    {
        private readonly string outDir = Path.Combine(Path.GetTempPath(), "rinexprocess-r3mend-" + Guid.NewGuid().ToString("N"));

        public Rinex3DecoderMendTests()
        {
            Directory.CreateDirectory(outDir);
        }

        public void Dispose()
        {
            Directory.Delete(outDir, true);
        }

        private static string H(string content, string label)
        {
            return content.PadRight(60) + label.PadRight(20);
        }

        private static string Obs(string sat, params double[] values)
        {
            return sat + string.Concat(values.Select(v => v.ToString("F3", CultureInfo.InvariantCulture).PadLeft(14) + "  "));
        }

        private static string Epoch(int sec, int flag, int count)
        {
            return string.Format("> 2024 01 01 00 {0,2:00} {1,2:00}.0000000  {2}{3,3}", sec / 60, sec % 60, flag, count);
        }

        private string Write(string name, IEnumerable<string> lines)
        {
            string path = Path.Combine(outDir, name);
            File.WriteAllText(path, string.Join("\n", lines) + "\n");
            return path;
        }

        private static List<string> ObsHeader(string version, params string[] extra)
        {
            List<string> lines = new List<string>
            {
                H("     " + version + "           OBSERVATION DATA    M (MIXED)", "RINEX VERSION / TYPE"),
                H("handmade            tester              20240101 000000 UTC", "PGM / RUN BY / DATE"),
                H("SITE0", "MARKER NAME"),
                H(" -2148744.3969  4426641.2099  4044655.8588", "APPROX POSITION XYZ"),
                H("        1.5000        0.0000        0.0000", "ANTENNA: DELTA H/E/N"),
            };
            lines.AddRange(extra);
            lines.Add(H("    30.000", "INTERVAL"));
            lines.Add(H("  2024     1     1     0     0    0.0000000     GPS", "TIME OF FIRST OBS"));
            lines.Add(H("", "END OF HEADER"));
            return lines;
        }

        // Both ways the library reads an observation file: in one pass, or header then epoch by epoch.
        private static List<EpochObserv> Read(string path, bool stepwise, out RinexHeader header)
        {
            List<EpochObserv> epochs = new List<EpochObserv>();
            if (!stepwise)
            {
                header = new RinexHeader();
                Assert.True(RinexDecoder.Load_OFile(path, epochs, ref header));
                return epochs;
            }
            RinexDecoder decoder = new RinexDecoder();
            using (StreamReader sr = new StreamReader(path))
            {
                Assert.True(decoder.Load_ObsBaseHeader(sr, out header));
                EpochObserv one;
                while (decoder.Decode_OneEpochObs(sr, out one, ref header))
                {
                    epochs.Add(one);
                }
            }
            return epochs;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PhaseShiftAppliesToTheListedSatellitesOnly(bool stepwise)
        {
            // 12 satellites: ten on the first line, two on a continuation line; G13 is not listed.
            List<string> lines = ObsHeader("3.02",
                H("G    2 C1C L1C", "SYS / # / OBS TYPES"),
                H("G L1C -0.25000  12 G01 G02 G03 G04 G05 G06 G07 G08 G09 G10", "SYS / PHASE SHIFT"),
                H("                   G11 G12", "SYS / PHASE SHIFT"));
            lines.Add(Epoch(0, 0, 3));
            lines.Add(Obs("G01", 21000001.0, 110000001.0));
            lines.Add(Obs("G12", 22000002.0, 120000002.0));
            lines.Add(Obs("G13", 23000003.0, 130000003.0));

            RinexHeader header;
            List<EpochObserv> epochs = Read(Write("shift.24o", lines), stepwise, out header);

            GpsObsev[] gps = epochs.Single().Gps.GpsObsevN;
            Assert.Equal(110000001.25, gps.Single(o => o.Prn == 1).L1, 3);
            Assert.Equal(120000002.25, gps.Single(o => o.Prn == 12).L1, 3);
            Assert.Equal(130000003.0, gps.Single(o => o.Prn == 13).L1, 3);
        }

        [Fact]
        public void QzssPhaseShiftIsSubtracted()
        {
            List<string> lines = ObsHeader("3.02",
                H("J    2 C1C L1C", "SYS / # / OBS TYPES"),
                H("J L1C  0.25000  00", "SYS / PHASE SHIFT"));
            lines.Add(Epoch(0, 0, 1));
            lines.Add(Obs("J02", 37000001.0, 190000001.0));

            RinexHeader header;
            List<EpochObserv> epochs = Read(Write("qzss.24o", lines), false, out header);

            Assert.Equal(190000000.75, epochs.Single().Qzs.QzsObsevN.Single().L1, 3);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SiteOccupationsCountTheirOwnEpochs(bool stepwise)
        {
            // site A for 2 epochs, 3 moving epochs, site B for 2 epochs
            List<string> lines = ObsHeader("3.02", H("G    2 C1C L1C", "SYS / # / OBS TYPES"));
            lines.Add(Epoch(0, 3, 1));
            lines.Add(H("SITEA", "MARKER NAME"));
            int[] flags = { 0, 0, 2, 0, 0, 0, 3, 0, 0 };
            int sec = 0;
            foreach (int flag in flags)
            {
                if (flag == 0)
                {
                    lines.Add(Epoch(sec, 0, 1));
                    lines.Add(Obs("G01", 21000001.0 + sec, 110000001.0 + sec));
                    sec += 30;
                }
                else
                {
                    lines.Add(Epoch(sec, flag, flag == 3 ? 1 : 0));
                    if (flag == 3)
                        lines.Add(H("SITEB", "MARKER NAME"));
                }
            }

            RinexHeader header;
            List<EpochObserv> epochs = Read(Write("sites.24o", lines), stepwise, out header);

            Assert.Equal(7, epochs.Count);
            Assert.Equal(new[] { "SITEA", "SITEB" }, header.listinfo.Select(k => k.markername).ToArray());
            Assert.Equal(new[] { 2, 2 }, header.listinfo.Select(k => k.nEpoch).ToArray());
            Assert.Equal(new DateTime(2024, 1, 1, 0, 0, 30), header.listinfo[0].endtime.datetime);
            Assert.Equal(new DateTime(2024, 1, 1, 0, 3, 0), header.listinfo[1].endtime.datetime);
        }

        [Fact]
        public void Rinex305BeiDouCodesGoToTheB1CFields()
        {
            List<string> lines = ObsHeader("3.05", H("C    4 C2I L2I C1X L1X", "SYS / # / OBS TYPES"));
            lines.Add(Epoch(0, 0, 1));
            lines.Add(Obs("C21", 22000001.0, 115000001.0, 22000003.0, 116000003.0));

            RinexHeader header;
            List<EpochObserv> epochs = Read(Write("bds305.24o", lines), true, out header);

            CmpObsev c21 = epochs.Single().Cmp.CmpObsevN.Single();
            Assert.Equal(22000001.0, c21.C1, 3);
            Assert.Equal(115000001.0, c21.L1, 3);
            Assert.Equal(22000003.0, c21.P1_B1C, 3);
            Assert.Equal(116000003.0, c21.L1_B1C, 3);
        }

        private static string Nav(params double[] values)
        {
            return "    " + string.Concat(values.Select(v => v.ToString("0.000000000000E+00", CultureInfo.InvariantCulture).PadLeft(19)));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BeiDouDeltaAWithAdotBecomesSqrtA(bool bdsOnlyLoader)
        {
            // MEO C11 with the semi-major axis given as its difference to the reference (100 m) and dot{A} = 0.25 m/s
            string path = Write("bds.24c", new[]
            {
                H("     3.04           N: GNSS NAV DATA    C: BDS", "RINEX VERSION / TYPE"),
                H("", "END OF HEADER"),
                "C11 2024 01 01 00 00 00" + Nav(1e-4, 1e-11, 0).Substring(4),
                Nav(1, 10, 1e-9, 1),
                Nav(1e-6, 1e-3, 1e-6, 100),
                Nav(0, 1e-6, 1, 1e-6),
                Nav(0.9, 100, 1, 1e-9),
                Nav(1e-10, 1, 938, 0),
                Nav(2, 0, 1e-9, 1e-9),
                Nav(0, 1, 0, 0.25),
            });

            List<CMPNav> bds = new List<CMPNav>();
            NFileHeader nfh = new NFileHeader();
            if (bdsOnlyLoader)
            {
                Assert.True(Rinex3Decoder.LoadCMPNFile(path, ref bds, ref nfh));
            }
            else
            {
                List<NavData> gps = new List<NavData>();
                List<GLONav> glo = new List<GLONav>();
                List<GALNav> gal = new List<GALNav>();
                List<NavData> qzs = new List<NavData>();
                Assert.True(Rinex3Decoder.LoadNavFile(path, ref gps, ref glo, ref bds, ref gal, ref qzs, ref nfh));
            }

            CMPNav c11 = bds.Single();
            Assert.Equal(Math.Sqrt(27906100 + 100), c11.dSqr_A, 9);
            Assert.Equal(0.25, c11.Adot, 12);
        }
    }
}
