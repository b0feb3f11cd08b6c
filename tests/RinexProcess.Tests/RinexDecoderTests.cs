/*
 * Writes small hand-made RINEX observation and navigation files into a per-test temporary folder
 * and checks what the readers make of them. The checks cover BeiDou signal codes mapped to the B1I
 * and B1C fields, phase shifts, a missing time system, site occupations from event records, a
 * header cut short and navigation record fields. Observation files are read either in one pass
 * through RinexDecoder.Load_OFile or header first and then epoch by epoch, and most tests run both
 * ways to show they agree. H, Sat, Epoch and Nav produce fixed-column lines, and the shared
 * Rinex4Head and Rinex4Body arrays feed several tests. The class shares its xUnit collection with
 * RinexBuilderTests, so the two never run in parallel.
 */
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
    [Collection("RINEX readers share static tables")]
    public class RinexDecoderTests : IDisposable
    {
        private readonly string outDir = Path.Combine(Path.GetTempPath(), "rinexdecoder-tests-" + Guid.NewGuid().ToString("N"));

        public RinexDecoderTests()
        {
            Directory.CreateDirectory(outDir);
        }

        public void Dispose()
        {
            Directory.Delete(outDir, true);
        }

        // A header line: content in columns 1-60, label from column 61.
        private static string H(string content, string label)
        {
            // H("SITE1", "MARKER NAME") gives SITE1, then 55 spaces, then the label padded to 20
            // columns: 80 columns in all.
            return content.PadRight(60) + label.PadRight(20);
        }

        // A RINEX 3/4 satellite line: the id, then one F14.3 field plus two flag columns per value.
        private static string Sat(string id, params double[] values)
        {
            // Each value takes 16 columns: 14 for the number with three decimals in invariant
            // culture, right-aligned, then two blank flag columns; 110000005.5 becomes "
            // 110000005.500" plus two spaces.
            return id + string.Concat(values.Select(v => v.ToString("F3", CultureInfo.InvariantCulture).PadLeft(14) + "  "));
        }

        private string Write(string name, params string[] lines)
        {
            string path = Path.Combine(outDir, name);
            // Overwrites any earlier file of that name in the test folder.
            File.WriteAllLines(path, lines);
            return path;
        }

        private static string Epoch(int sec, int flag, int count)
        {
            // sec is split into minutes and seconds: Epoch(150, 3, 1) gives "> 2024 01 01 00 02
            // 30.0000000  3  1". The hour is fixed at 00, so sec stays below 3600.
            return string.Format("> 2024 01 01 00 {0,2:00} {1,2:00}.0000000  {2}{3,3}", sec / 60, sec % 60, flag, count);
        }

        /// <summary>
        /// GPS has one type, L1C; BeiDou has four: C1X, L1X, C2I and L2I. The 0.25-cycle L1C shift
        /// lists 12 satellites, ten on the first line and G12 and G13 on the indented continuation
        /// line; G07 is not among them.
        /// </summary>
        private static readonly string[] Rinex4Head =
        {
            H("     4.00           OBSERVATION DATA    M", "RINEX VERSION / TYPE"),
            H("SITE1", "MARKER NAME"),
            H("G    1 L1C", "SYS / # / OBS TYPES"),
            H("C    4 C1X L1X C2I L2I", "SYS / # / OBS TYPES"),
            H("G L1C  0.25000  12 G01 G02 G03 G04 G05 G06 G08 G09 G10 G11", "SYS / PHASE SHIFT"),
            H("                   G12 G13", "SYS / PHASE SHIFT"),
            H("  2024     1     1     0     0    0.0000000     GPS", "TIME OF FIRST OBS"),
            H("", "END OF HEADER"),
        };

        // Two epochs; between them a flag-3 record starts site SITE2; a flag-2 record and a moving
        // epoch follow it, and another flag-3 record starts SITE3 before the last epoch.
        private static readonly string[] Rinex4Body =
        {
            "> 2024 01 01 00 00  0.0000000  0  4",
            Sat("G05", 110000005.5),
            Sat("G07", 110000007.5),
            Sat("G13", 110000013.5),
            Sat("C19", 24000001.123, 125000001.5, 24000002.456, 126000002.5),
            "> 2024 01 01 00 00 30.0000000  3  1",
            H("SITE2", "MARKER NAME"),
            "> 2024 01 01 00 01  0.0000000  0  1",
            Sat("G05", 110000105.5),
            "> 2024 01 01 00 01 30.0000000  0  1",
            Sat("G05", 110000205.5),
            "> 2024 01 01 00 01 45.0000000  2  0",
            "> 2024 01 01 00 01 50.0000000  0  1",
            Sat("G05", 110000255.5),
            "> 2024 01 01 00 02  0.0000000  3  1",
            H("SITE3", "MARKER NAME"),
            "> 2024 01 01 00 02 30.0000000  0  1",
            Sat("G05", 110000305.5),
        };

        // Reads the file in one pass (the app's RinexDecoder.Load_OFile) or epoch by epoch
        // through a Rinex4Decoder instance.
        private static List<EpochObserv> ReadRinex4(string path, bool stepwise, out RinexHeader header)
        {
            header = new RinexHeader();
            List<EpochObserv> epochs = new List<EpochObserv>();
            if (!stepwise)
            {
                Assert.True(RinexDecoder.Load_OFile(path, epochs, ref header));
                return epochs;
            }
            // This path calls Rinex4Decoder directly instead of Load_OFile and sets the version on
            // the header before the header is read.
            header.rinexVersion = "4.00";
            Rinex4Decoder decoder = new Rinex4Decoder();
            using (StreamReader sr = new StreamReader(path))
            {
                Assert.True(decoder.Load_ObsBaseHeader(sr, ref header));
                EpochObserv e;
                // Each true result yields one observation epoch, and the first false ends the
                // loop; header goes by ref on every call, so the site occupations read so far stay
                // in it.
                while (decoder.Decode_OneEpochObs(sr, out e, ref header))
                {
                    epochs.Add(e);
                }
            }
            return epochs;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Rinex4BeiDouCodesGoToTheB1IAndB1CFields(bool stepwise)
        {
            RinexHeader header;
            List<EpochObserv> epochs = ReadRinex4(Write("bds.24o", Rinex4Head.Concat(Rinex4Body).ToArray()), stepwise, out header);

            // With the header order C1X L1X C2I L2I, the C2I and L2I values (24000002.456,
            // 126000002.5) go to C1 and L1, and the C1X and L1X values go to the B1C fields.
            CmpObsev c19 = epochs[0].Cmp.CmpObsevN.Single();
            Assert.Equal(24000002.456, c19.C1, 3);
            Assert.Equal(126000002.5, c19.L1, 3);
            Assert.Equal(24000001.123, c19.P1_B1C, 3);
            Assert.Equal(125000001.5, c19.L1_B1C, 3);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PhaseShiftIsSubtractedForTheListedSatellitesOnly(bool stepwise)
        {
            RinexHeader header;
            List<EpochObserv> epochs = ReadRinex4(Write("shift.24o", Rinex4Head.Concat(Rinex4Body).ToArray()), stepwise, out header);

            GpsObsev[] gps = epochs[0].Gps.GpsObsevN;
            // G05 is listed, so 110000005.5 − 0.25 = 110000005.25; G07 is not and keeps
            // 110000007.5; G13, listed only on the continuation line, loses 0.25 too.
            Assert.Equal(110000005.25, gps.Single(o => o.Prn == 5).L1, 3);
            Assert.Equal(110000007.5, gps.Single(o => o.Prn == 7).L1, 3);
            Assert.Equal(110000013.25, gps.Single(o => o.Prn == 13).L1, 3);
        }

        [Theory]
        [InlineData("3.02")]
        [InlineData("4.00")]
        public void BlankTimeSystemFallsBackToTheDefaultSystem(string version)
        {
            // A BeiDou-only file whose TIME OF FIRST OBS line has no time system after the
            // seconds.
            string path = Write("bdt.24o",
                H("     " + version + "           OBSERVATION DATA    C", "RINEX VERSION / TYPE"),
                H("C    2 C2I L2I", "SYS / # / OBS TYPES"),
                H("  2024     1     1     0     0    0.0000000", "TIME OF FIRST OBS"),
                H("", "END OF HEADER"),
                "> 2024 01 01 00 00  0.0000000  0  1",
                Sat("C19", 24000002.456, 126000002.5));
            RinexHeader header;
            List<EpochObserv> epochs = ReadRinex4(path, false, out header);

            // Expected at 00:00:14, 14 s later than written, the fixed offset between BDS time and
            // GPS time.
            Assert.Equal(new DateTime(2024, 1, 1, 0, 0, 14), epochs.Single().EpochTime.datetime);
        }

        // Site occupations met while reading epoch by epoch: one per site, none repeated, each
        // with its own epochs.
        private static void AssertOccupations(RinexHeader header)
        {
            // Trace of Rinex4Body: SITE1 holds the 00:00 epoch and SITE2 the 01:00 and 01:30
            // epochs; the flag-2 record at 01:45 ends SITE2, so the 01:50 epoch counts for no
            // site, and SITE3 holds 02:30.
            Assert.Equal(new[] { "SITE1", "SITE2", "SITE3" }, header.listinfo.Select(k => k.markername));
            Assert.Equal(new[] { 1, 2, 1 }, header.listinfo.Select(k => (int)k.nEpoch));
            Assert.Equal(new DateTime(2024, 1, 1, 0, 1, 0), header.listinfo[1].starttime.datetime);
            Assert.Equal(new DateTime(2024, 1, 1, 0, 1, 30), header.listinfo[1].endtime.datetime);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Rinex4ReadKeepsEachOccupationOnce(bool stepwise)
        {
            RinexHeader header;
            List<EpochObserv> epochs = ReadRinex4(Write("occ.24o", Rinex4Head.Concat(Rinex4Body).ToArray()), stepwise, out header);

            // Five flag-0 epochs; the flag-2 and flag-3 event records are not returned as epochs.
            Assert.Equal(5, epochs.Count);
            AssertOccupations(header);
        }

        [Fact]
        public void Rinex2StepwiseReadKeepsTheVersionAndEachOccupationOnce()
        {
            // The RINEX 2 form of Rinex4Body with the same times, flags and sites; its flag-2
            // record carries one COMMENT line, as its count of 1 says.
            string path = Write("occ.24o",
                H("     2.11           OBSERVATION DATA    G (GPS)", "RINEX VERSION / TYPE"),
                H("SITE1", "MARKER NAME"),
                H("     1    L1", "# / TYPES OF OBSERV"),
                H("", "END OF HEADER"),
                " 24  1  1  0  0  0.0000000  0  1G05",
                " 110000005.500",
                " 24  1  1  0  0 30.0000000  3  1",
                H("SITE2", "MARKER NAME"),
                " 24  1  1  0  1  0.0000000  0  1G05",
                " 110000105.500",
                " 24  1  1  0  1 30.0000000  0  1G05",
                " 110000205.500",
                " 24  1  1  0  1 45.0000000  2  1",
                H("MOVING", "COMMENT"),
                " 24  1  1  0  1 50.0000000  0  1G05",
                " 110000255.500",
                " 24  1  1  0  2  0.0000000  3  1",
                H("SITE3", "MARKER NAME"),
                " 24  1  1  0  2 30.0000000  0  1G05",
                " 110000305.500");
            RinexDecoder decoder = new RinexDecoder();
            RinexHeader header;
            List<EpochObserv> epochs = new List<EpochObserv>();
            using (StreamReader sr = new StreamReader(path))
            {
                // This overload hands header out and takes the version from the file, which the
                // next line checks.
                Assert.True(decoder.Load_ObsBaseHeader(sr, out header));
                Assert.Equal("2.11", header.rinexVersion);
                EpochObserv e;
                while (decoder.Decode_OneEpochObs(sr, out e, ref header))
                {
                    epochs.Add(e);
                }
            }

            Assert.Equal(5, epochs.Count);
            // The last epoch comes after the SITE3 record, so the header lines inside event
            // records were skipped rather than read as data.
            Assert.Equal(110000305.5, epochs[4].Gps.GpsObsevN.Single().L1, 3);
            AssertOccupations(header);
        }

        [Fact]
        public void Rinex2HeaderWithoutEndIsRefused()
        {
            // The file ends after MARKER NAME, before END OF HEADER.
            string path = Write("cut.24o",
                H("     2.11           OBSERVATION DATA    G (GPS)", "RINEX VERSION / TYPE"),
                H("SITE1", "MARKER NAME"));
            RinexHeader header;
            using (StreamReader sr = new StreamReader(path))
            {
                Assert.False(new RinexDecoder().Load_ObsBaseHeader(sr, out header));
            }
        }

        [Fact]
        public void Rinex4CnavAndBeiDouCnv1RecordsKeepTheirReferenceTimeAndGroupDelay()
        {
            // Four spaces, then 19-column fields; {0,19} pads an empty string to 19 blanks, so a
            // blank field keeps the later values in their columns.
            string f4 = "    {0,19}{1,19}{2,19}{3,19}";
            // Twelve decimals and a signed two-digit exponent, so 1e-4 becomes 1.000000000000E-04,
            // padded to 19 columns.
            Func<double, string> d = v => v.ToString("0.000000000000E+00", CultureInfo.InvariantCulture).PadLeft(19);
            // The first four continuation lines of the G05 record, every value 1e-9.
            string[] orbit = Enumerable.Range(0, 4).Select(i => string.Format(f4, d(1e-9), d(1e-9), d(1e-9), d(1e-9))).ToArray();
            List<string> lines = new List<string>
            {
                H("     4.00           NAVIGATION DATA     M", "RINEX VERSION / TYPE"),
                H("", "END OF HEADER"),
                "> EPH G05 CNAV",
                "G05 2024 01 01 02 00 00" + d(1e-4) + d(0) + d(0),
            };
            lines.AddRange(orbit);
            lines.Add(string.Format(f4, d(1e-9), d(1e-9), d(0), d(0)));
            lines.Add(string.Format(f4, d(0), d(0), d(-1.1e-8), d(0)));
            lines.Add(string.Format(f4, d(0), d(0), d(0), d(0)));
            // The last line of the G05 record: 3600 and 2295, then two blank fields.
            lines.Add(string.Format(f4, d(3600), d(2295), "", ""));
            // The second record, BeiDou C19 in CNV1 form, whose lines follow.
            lines.Add("> EPH C19 CNV1");
            lines.Add("C19 2024 01 01 02 00 00" + d(1e-4) + d(0) + d(0));
            lines.Add(string.Format(f4, d(0), d(0), d(0), d(0)));
            lines.Add(string.Format(f4, d(0), d(0), d(0), d(5282.6)));
            lines.Add(string.Format(f4, d(93600), d(0), d(0), d(0)));
            lines.Add(string.Format(f4, d(0), d(0), d(0), d(0)));
            lines.Add(string.Format(f4, d(0), d(0), d(3), d(0)));
            lines.Add(string.Format(f4, d(0), d(0), d(0), d(0)));
            lines.Add(string.Format(f4, d(0), "", d(1.2e-8), d(-3.4e-9)));
            lines.Add(string.Format(f4, d(0), d(0), d(0), d(0)));
            lines.Add(string.Format(f4, d(3600), "", "", d(5)));
            string path = Write("eph.24p", lines.ToArray());

            List<NavData> gps = new List<NavData>();
            List<GLONav> glo = new List<GLONav>();
            List<CMPNav> bds = new List<CMPNav>();
            List<GALNav> gal = new List<GALNav>();
            List<NavData> qzs = new List<NavData>();
            NFileHeader nfh = new NFileHeader();
            // The mixed file goes in the first path argument; the other three are empty strings.
            Assert.True(RinexDecoder.Load_NAVFile(path, "", "", "", ref gps, ref glo, ref bds, ref gal, ref qzs, ref nfh));

            // 2024-01-01 is in GPS week 2295; 02:00 on that Monday is second 93600.
            NavData g05 = gps.Single();
            // Monday 02:00 is 1 × 86400 + 2 × 3600 = 93600 s into the week, which starts on
            // Sunday.
            Assert.Equal(2295, g05.referenceTime.Week);
            Assert.Equal(93600, g05.referenceTime.Second, 3);
            CMPNav c19 = bds.Single();
            Assert.Equal(2295, c19.referenceTime.Week);
            Assert.Equal(93600, c19.referenceTime.Second, 3);
            // Checked to 15 decimal places, so a neighbouring value such as −3.4e-9 would fail.
            Assert.Equal(1.2e-8, c19.dTGD, 15);
        }

        [Fact]
        public void Rinex2BeiDouNavKeepsTheRateTerms()
        {
            // The same number layout but with D as the exponent letter, as RINEX 2 navigation
            // files write it.
            Func<double, string> d = v => v.ToString("0.000000000000E+00", CultureInfo.InvariantCulture).Replace('E', 'D').PadLeft(19);
            // Three leading spaces and no padding in the pattern, since each d value is already 19
            // columns wide.
            string f4 = "   {0}{1}{2}{3}";
            string z = d(0);
            string path = Write("bds.24c",
                H("     2.10           COMPASSNAV DATA", "RINEX VERSION / TYPE"),
                H("", "END OF HEADER"),
                "19 24  1  1  2  0  0.0" + d(1e-4) + z + z,
                string.Format(f4, d(1), z, z, z),
                string.Format(f4, z, z, z, d(5282.6)),
                string.Format(f4, d(93600), z, z, z),
                string.Format(f4, z, z, z, z),
                string.Format(f4, z, d(0), d(939), d(-2.5e-13)),
                string.Format(f4, z, z, d(1.2e-8), z),
                string.Format(f4, z, z, z, d(1.5e-3)));

            List<NavData> gps = new List<NavData>();
            List<GLONav> glo = new List<GLONav>();
            List<CMPNav> bds = new List<CMPNav>();
            List<GALNav> gal = new List<GALNav>();
            List<NavData> qzs = new List<NavData>();
            NFileHeader nfh = new NFileHeader();
            // Here the path is the third argument, with the first one empty, and the BeiDou list
            // must receive the record.
            Assert.True(RinexDecoder.Load_NAVFile("", "", path, "", ref gps, ref glo, ref bds, ref gal, ref qzs, ref nfh));

            CMPNav c19 = bds.Single();
            // Adot is the last value of the last line, deltnDot the last value of the sixth line.
            Assert.Equal(1.5e-3, c19.Adot, 12);
            Assert.Equal(-2.5e-13, c19.deltnDot, 15);
        }

        private static List<string> ObsHeader(string version, params string[] extra)
        {
            // A minimal mixed-system header; extra lines go after the antenna delta and before
            // INTERVAL, TIME OF FIRST OBS and END OF HEADER.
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
            // Unlike ReadRinex4, this path uses RinexDecoder, which creates the header itself
            // through out.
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
            lines.Add(Sat("G01", 21000001.0, 110000001.0));
            lines.Add(Sat("G12", 22000002.0, 120000002.0));
            lines.Add(Sat("G13", 23000003.0, 130000003.0));

            RinexHeader header;
            List<EpochObserv> epochs = Read(Write("shift.24o", lines.ToArray()), stepwise, out header);

            GpsObsev[] gps = epochs.Single().Gps.GpsObsevN;
            // The −0.25 shift is subtracted: 110000001.0 − (−0.25) = 110000001.25; G12 comes from
            // the continuation line, and G13 keeps its raw value.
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
            lines.Add(Sat("J02", 37000001.0, 190000001.0));

            RinexHeader header;
            List<EpochObserv> epochs = Read(Write("qzss.24o", lines.ToArray()), false, out header);

            // With no satellites listed, the shift still applies to J02: 190000001.0 − 0.25 =
            // 190000000.75.
            Assert.Equal(190000000.75, epochs.Single().Qzs.QzsObsevN.Single().L1, 3);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SiteOccupationsCountTheirOwnEpochs(bool stepwise)
        {
            // site A for 2 epochs, 3 moving epochs, site B for 2 epochs
            List<string> lines = ObsHeader("3.02", H("G    2 C1C L1C", "SYS / # / OBS TYPES"));
            // The first record, at second 0, is a flag-3 event that starts SITEA before any data.
            lines.Add(Epoch(0, 3, 1));
            lines.Add(H("SITEA", "MARKER NAME"));
            // Trace: data at 0 and 30 s (SITEA), flag 2 at 60 s, data at 60, 90 and 120 (moving),
            // flag 3 at 150 starting SITEB, then data at 150 and 180; events do not advance sec,
            // so each shares its time with the next data epoch.
            int[] flags = { 0, 0, 2, 0, 0, 0, 3, 0, 0 };
            int sec = 0;
            foreach (int flag in flags)
            {
                if (flag == 0)
                {
                    lines.Add(Epoch(sec, 0, 1));
                    lines.Add(Sat("G01", 21000001.0 + sec, 110000001.0 + sec));
                    sec += 30;
                }
                else
                {
                    // A flag-3 record carries one header line, a flag-2 record none.
                    lines.Add(Epoch(sec, flag, flag == 3 ? 1 : 0));
                    if (flag == 3)
                        lines.Add(H("SITEB", "MARKER NAME"));
                }
            }

            RinexHeader header;
            List<EpochObserv> epochs = Read(Write("sites.24o", lines.ToArray()), stepwise, out header);

            // Seven flag-0 epochs; the three moving ones belong to no site.
            Assert.Equal(7, epochs.Count);
            Assert.Equal(new[] { "SITEA", "SITEB" }, header.listinfo.Select(k => k.markername).ToArray());
            Assert.Equal(new[] { 2, 2 }, header.listinfo.Select(k => k.nEpoch).ToArray());
            // SITEA ends at its last epoch, 30 s, not at the flag-2 record at 60 s.
            Assert.Equal(new DateTime(2024, 1, 1, 0, 0, 30), header.listinfo[0].endtime.datetime);
            Assert.Equal(new DateTime(2024, 1, 1, 0, 3, 0), header.listinfo[1].endtime.datetime);
        }

        [Fact]
        public void Rinex305BeiDouCodesGoToTheB1CFields()
        {
            // In this file the 3.05 order puts C2I and L2I first, then C1X and L1X.
            List<string> lines = ObsHeader("3.05", H("C    4 C2I L2I C1X L1X", "SYS / # / OBS TYPES"));
            lines.Add(Epoch(0, 0, 1));
            lines.Add(Sat("C21", 22000001.0, 115000001.0, 22000003.0, 116000003.0));

            RinexHeader header;
            List<EpochObserv> epochs = Read(Write("bds305.24o", lines.ToArray()), true, out header);

            CmpObsev c21 = epochs.Single().Cmp.CmpObsevN.Single();
            Assert.Equal(22000001.0, c21.C1, 3);
            Assert.Equal(115000001.0, c21.L1, 3);
            Assert.Equal(22000003.0, c21.P1_B1C, 3);
            Assert.Equal(116000003.0, c21.L1_B1C, 3);
        }

        private static string Nav(params double[] values)
        {
            // Four leading spaces, then 19-column fields: the layout of a RINEX 3 navigation
            // continuation line.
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
            // Both loaders must give the same result for a BeiDou-only file.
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
            // 27906100 m is the MEO reference axis the assertion uses; adding ΔA = 100 gives
            // 27906200 m, whose root is about 5282.63.
            Assert.Equal(Math.Sqrt(27906100 + 100), c11.dSqr_A, 9);
            // Adot keeps the 0.25 m/s written as the record's last value.
            Assert.Equal(0.25, c11.Adot, 12);
        }
    }
}
