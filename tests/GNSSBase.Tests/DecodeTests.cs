/*
 * Builds raw receiver byte streams in memory and checks what the decoders recover from them: RTCM
 * 3 frames from BitWriter and Rtcm3Frames.Frame, binary messages with a fixed header and a CRC32
 * trailer, and CMR packets with a byte-sum checksum. Most tests go through the Decode helper. It
 * configures an AllBinDataDecode, feeds it the stream in 7-byte slices and, after each slice,
 * drains whichever output list has its finished flag set. Other tests call ParseByteArray once, or
 * a static converter directly. Every test that builds its own AllBinDataDecode sets Codetype
 * before InitiliazeDecoder. The collection attribute makes xUnit run these tests one at a time
 * with the other classes that name the same collection.
 */
using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;
using GNSSBase.Decode;
using Xunit;

namespace GNSSBase.Tests
{
    /// <summary>
    /// Raw-file decoding through AllBinDataDecode, as BriveLio's ObsfileInfo.ReadBinFile drives it.
    /// The RTCM3 frames are built here from the public message layout.
    /// </summary>
    [Collection("GNSSBase static state")]
    public class DecodeTests
    {
        /// <summary>
        /// Distance light travels in one millisecond (299792458 m/s ÷ 1000). Msg1004 uses it as the
        /// whole-millisecond ambiguity unit.
        /// </summary>
        private const double LightMs = 299792.458;

        /// <summary>
        /// Coordinates go into 38-bit fields counted in 0.1 mm. For example, -2267749.1234 m
        /// becomes -22677491234. This is why the station asserts accept an error of 1e-4 m.
        /// </summary>
        private static byte[] Msg1005(int station, double x, double y, double z)
        {
            return Rtcm3Frames.Frame(new BitWriter()
                .Put(1005, 12).Put(station, 12).Put(0, 6).Put(1, 1).Put(0, 1).Put(0, 1).Put(0, 1)
                .Put((long)Math.Round(x / 0.0001), 38).Put(0, 1).Put(0, 1)
                .Put((long)Math.Round(y / 0.0001), 38).Put(0, 2)
                .Put((long)Math.Round(z / 0.0001), 38).ToBytes());
        }

        /// <summary>1004 with one epoch: each satellite gets L1 C/A range p1 and L2 range p1 + dp2.</summary>
        private static byte[] Msg1004(int station, long towMs, int[] prns, double[] p1, double dp2)
        {
            // Header fields in order: message number, station ID, TOW in milliseconds (30 bits),
            // one flag, the satellite count (5 bits), one flag and a 3-bit field. The count is
            // taken from prns.Length, so prns and p1 must have the same length.
            BitWriter w = new BitWriter()
                .Put(1004, 12).Put(station, 12).Put(towMs, 30).Put(0, 1).Put(prns.Length, 5).Put(0, 1).Put(0, 3);
            for (int i = 0; i < prns.Length; i++)
            {
                // Splits p1 into whole light-milliseconds and a remainder. For p1 = 21234567.12:
                // 21234567.12 / 299792.458 ≈ 70.83, so amb = 70.
                long amb = (long)Math.Floor(p1[i] / LightMs);
                // Continuing the example: 21234567.12 − 70 × 299792.458 = 249095.06 m, which is
                // 12454753 counts of 0.02 m and fits in the 24-bit range field.
                long range = (long)Math.Round((p1[i] - amb * LightMs) / 0.02);
                // The L1 range and the 8-bit ambiguity are followed by the L2 block. That block
                // stores only dp2 as a 14-bit difference in 0.02 m units: dp2 = 3.2 gives 160
                // counts. This is why the test expects P2 = C1 + 3.2. Both phase fields are zero,
                // and the lock indicators are set to 127.
                w.Put(prns[i], 6).Put(0, 1).Put(range, 24).Put(0, 20).Put(127, 7).Put(amb, 8).Put(180, 8)
                 .Put(0, 2).Put((long)Math.Round(dp2 / 0.02), 14).Put(0, 20).Put(127, 7).Put(160, 8);
            }
            return Rtcm3Frames.Frame(w.ToBytes());
        }

        /// <summary>1012 with one epoch: each slot gets L1 C/A range p1 on channel 0.</summary>
        private static byte[] Msg1012(int station, long epochMs, int[] slots, double[] p1)
        {
            // Twice LightMs, i.e. the distance light travels in 2 ms. Msg1012 splits ranges into
            // multiples of this value with a 7-bit multiple.
            const double LightMs2 = 599584.916;
            BitWriter w = new BitWriter()
                .Put(1012, 12).Put(station, 12).Put(epochMs, 27).Put(0, 1).Put(slots.Length, 5).Put(0, 1).Put(0, 3);
            for (int i = 0; i < slots.Length; i++)
            {
                // For p1 = 21000000.25: 21000000.25 / 599584.916 ≈ 35.02, so amb = 35. The
                // remainder of 14528.19 m is stored in 0.02 m counts.
                long amb = (long)Math.Floor(p1[i] / LightMs2);
                long range = (long)Math.Round((p1[i] - amb * LightMs2) / 0.02);
                // Each satellite gets a 6-bit slot, a 5-bit field fixed at 7 and a 25-bit range.
                // The L2 part is left at zero apart from the lock and CNR fields.
                w.Put(slots[i], 6).Put(0, 1).Put(7, 5).Put(range, 25).Put(0, 20).Put(127, 7).Put(amb, 7).Put(180, 8)
                 .Put(0, 2).Put(0, 14).Put(0, 20).Put(127, 7).Put(160, 8);
            }
            return Rtcm3Frames.Frame(w.ToBytes());
        }

        /// <summary>
        /// Converts radians to semicircles scaled by 2^scale. For example, Semi(0.5, 31) =
        /// round(0.5 / π × 2147483648) = 341782638.
        /// </summary>
        private static long Semi(double rad, int scale)
        {
            return (long)Math.Round(rad / Math.PI * Math.Pow(2, scale));
        }

        private static byte[] Msg1019(int prn, int week, int iode, double toe, double af0, double sqrtA, double e,
            double m0, double i0, double omega0)
        {
            // The week is sent modulo 1024, and toe goes in as toe/16 in two places (201600 s
            // gives 12600 both times). This is why the test expects lToe and lToc to be equal.
            // sqrtA uses 2^-19 units (about 1.9e-6), which sets the 2e-6 tolerance on dSqr_A. af0
            // uses 2^-31 units, finer than its 1e-9 tolerance.
            return Rtcm3Frames.Frame(new BitWriter()
                .Put(1019, 12).Put(prn, 6).Put(week % 1024, 10).Put(0, 4).Put(1, 2).Put(0, 14).Put(iode, 8)
                .Put((long)(toe / 16), 16).Put(0, 8).Put(0, 16).Put((long)Math.Round(af0 * Math.Pow(2, 31)), 22)
                .Put(iode, 10).Put(0, 16).Put(0, 16).Put(Semi(m0, 31), 32).Put(0, 16)
                .Put((long)Math.Round(e * Math.Pow(2, 33)), 32).Put(0, 16)
                .Put((long)Math.Round(sqrtA * Math.Pow(2, 19)), 32).Put((long)(toe / 16), 16).Put(0, 16)
                .Put(Semi(omega0, 31), 32).Put(0, 16).Put(Semi(i0, 31), 32).Put(0, 16).Put(0, 32).Put(0, 24)
                .Put(0, 8).Put(0, 6).Put(0, 1).Put(0, 1).ToBytes());
        }

        private static byte[] Join(params byte[][] parts)
        {
            // Concatenates the parts in argument order. Frames come out in exactly the order they
            // are listed.
            List<byte> all = new List<byte>();
            foreach (byte[] p in parts) all.AddRange(p);
            return all.ToArray();
        }

        /// <summary>Feeds the stream in small pieces so that frames are split across calls.</summary>
        private static AllBinDataDecode Decode(ReceiverCodeType type, int antId, byte[] stream,
            List<EpochObserv> epochs, List<NavData> navs, List<double[]> stations)
        {
            // Runs before every decoder that Decode creates, so each test starts the RTCM 3
            // decoder in the same way.
            CRTCM3Decode.Initialize();
            AllBinDataDecode decoder = new AllBinDataDecode();
            decoder.Codetype = type;
            decoder.SetAntID(antId);
            decoder.InitiliazeDecoder();
            // A 7-byte step splits every frame across several ParseByteArray calls. The last call
            // is shorter: a 60-byte stream gets eight 7-byte calls and one 4-byte call.
            for (int start = 0; start < stream.Length; start += 7)
            {
                decoder.ParseByteArray(stream, start, Math.Min(7, stream.Length - start));
                // The output lists are read as soon as a flag is raised. Results are therefore
                // collected between slices and not only at the end.
                if (decoder._bIs_1004Finished) epochs.AddRange(decoder.GetGNSSEpochdatas());
                if (decoder._bIs_GPSNavFinished) navs.AddRange(decoder.GetGPSNdatas());
                if (decoder._bIs_1005Finished) stations.AddRange(decoder.GetStationPosList());
            }
            // Takes any epochs the decoder still holds once all input has been fed in.
            epochs.AddRange(decoder.GetRemainGNSSEpochdatas());
            return decoder;
        }

        [Fact]
        public void Rtcm3StreamGivesStationPseudorangesAndEphemeris()
        {
            // The three leading bytes are noise in front of the first frame. One of them equals
            // the RTCM 3 frame start byte, so the decoder has to resynchronise before the 1005
            // frame.
            byte[] stream = Join(new byte[] { 0x00, 0xD3, 0x55 },
                Msg1005(7, -2267749.1234, 5009154.5678, 3221290.4321),
                Msg1019(7, 2400, 45, 201600, 1.2345e-5, 5153.7, 0.0123, 0.5, 0.96, -2.0),
                Msg1004(7, 200000000, new[] { 5, 12 }, new[] { 21234567.12, 23456789.5 }, 3.2));
            var epochs = new List<EpochObserv>();
            var navs = new List<NavData>();
            var stations = new List<double[]>();

            Decode(ReceiverCodeType.RTCM3, -1, stream, epochs, navs, stations);

            Assert.Single(stations);
            Assert.Equal(-2267749.1234, stations[0][0], 1e-4);
            Assert.Equal(5009154.5678, stations[0][1], 1e-4);
            Assert.Equal(3221290.4321, stations[0][2], 1e-4);

            Assert.Single(epochs);
            // The 30-bit TOW of 200000000 ms is read back as 200000 s.
            Assert.Equal(200000.0, epochs[0].EpochTime.Second, 1e-6);
            GpsObsev[] obs = epochs[0].Gps.GpsObsevN;
            Assert.Equal(2, obs.Length);
            Assert.Equal(5, obs[0].Prn);
            // The tolerance of 0.011 m covers rounding to the 0.02 m resolution of the range
            // fields.
            Assert.Equal(21234567.12, obs[0].C1, 0.011);
            Assert.Equal(21234567.12 + 3.2, obs[0].P2, 0.011);
            Assert.Equal(12, obs[1].Prn);
            Assert.Equal(23456789.5, obs[1].C1, 0.011);

            Assert.Single(navs);
            NavData nav = navs[0];
            Assert.Equal(7UL, nav.ulPRN);
            Assert.Equal(2400, nav.lWeek);
            Assert.Equal(45, nav.iIODE);
            Assert.Equal(201600.0, nav.lToe);
            Assert.Equal(201600.0, nav.lToc);
            Assert.Equal(1.2345e-5, nav.dAf0, 1e-9);
            Assert.Equal(5153.7, nav.dSqr_A, 2e-6);
            Assert.Equal(0.0123, nav.dE, 1e-9);
            Assert.Equal(0.5, nav.dM0, 1e-8);
            Assert.Equal(0.96, nav.dI, 1e-8);
            Assert.Equal(-2.0, nav.dOmega, 1e-8);
        }

        /// <summary>A legacy GLONASS message whose first ID is an SBAS one (28 or more) still gives the next satellite its range.</summary>
        [Fact]
        public void Rtcm3GlonassSatelliteAfterAnSbasIdKeepsItsRange()
        {
            // Slot 30 comes first and slot 5 second. The check is on the second satellite's range.
            byte[] stream = Msg1012(7, 3600000, new[] { 30, 5 }, new[] { 20000000.5, 21000000.25 });
            var epochs = new List<EpochObserv>();

            Decode(ReceiverCodeType.RTCM3, -1, stream, epochs, new List<NavData>(), new List<double[]>());

            GlonassObsev glo = Assert.Single(Assert.Single(epochs).Glo.GlonassObsevN);
            Assert.Equal(5, glo.Prn);
            Assert.Equal(21000000.25, glo.C1, 0.011);
        }

        /// <summary>An observation written and read back through its ISerializable members keeps every field.</summary>
        [Fact]
        public void ObservationKeepsEveryFieldThroughSerialization()
        {
            // Uses a mix of field kinds, including a negative channelno and large range values, so
            // a field that was swapped or dropped would show up in the comparison.
            MGNSSObsev obs = new MGNSSObsev { sysFlag = 2, Prn = 11, C1 = 21000000.5, channelno = -3, P2_Add = 22000000.25, S4_Add = 41, L8 = 1.5e8, S1P = 38 };
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            var stream = new System.IO.MemoryStream();
            formatter.Serialize(stream, obs);
            stream.Position = 0;
            // The stream is rewound to the start before Deserialize reads the same bytes back.
            MGNSSObsev back = (MGNSSObsev)formatter.Deserialize(stream);

            // Comparing the fields as one array reports every mismatch in a single assert.
            Assert.Equal(new double[] { 2, 11, 21000000.5, -3, 22000000.25, 41, 1.5e8, 38 },
                new double[] { back.sysFlag, back.Prn, back.C1, back.channelno, back.P2_Add, back.S4_Add, back.L8, back.S1P });
        }

        [Fact]
        public void Rtcm3FrameWithWrongCrcIsDropped()
        {
            byte[] bad = Msg1005(7, -2267749.1234, 5009154.5678, 3221290.4321);
            // Flipping one bit of the final byte corrupts the frame's CRC trailer while leaving
            // the payload untouched.
            bad[bad.Length - 1] ^= 0x01;
            // A valid 1019 follows the bad frame, so the test also checks that decoding resumes
            // after a rejected frame.
            byte[] stream = Join(bad, Msg1019(9, 2400, 3, 201600, 0, 5153.7, 0.01, 0, 0.96, 0));
            var epochs = new List<EpochObserv>();
            var navs = new List<NavData>();
            var stations = new List<double[]>();

            Decode(ReceiverCodeType.RTCM3, -1, stream, epochs, navs, stations);

            // The station list stays empty because the only 1005 was the corrupted one. PRN 9
            // shows that the next frame still decoded.
            Assert.Empty(stations);
            Assert.Single(navs);
            Assert.Equal(9UL, navs[0].ulPRN);
        }

        [Fact]
        public void AtomIonosphereFrameSplitAcrossReadsKeepsItsScales()
        {
            // ATOM 4095, group 5, epoch flag 21: alphas, betas 5..8, UTC A1, A0, tot 144, spare, leap 18.
            byte[] frame = Rtcm3Frames.Frame(new BitWriter()
                .Put(4095, 12).Put(5, 4).Put(0, 3).Put(0, 12).Put(21, 9)
                .Put(1, 8).Put(2, 8).Put(3, 8).Put(4, 8).Put(5, 8).Put(6, 8).Put(7, 8).Put(8, 8)
                .Put(0, 24).Put(0, 32).Put(144, 8).Put(0, 8).Put(18, 8).Put(0, 16).ToBytes());

            // This frame is decoded under the ASHTECHMB2 code type and not as plain RTCM 3.
            // GetIONdatas is read from the decoder that Decode returns.
            NFileHeader[] ions = Decode(ReceiverCodeType.ASHTECHMB2, -1, frame, new List<EpochObserv>(),
                new List<NavData>(), new List<double[]>()).GetIONdatas();

            Assert.Single(ions);
            // The second beta (raw 6) is scaled by 2^14, giving 98304.
            Assert.Equal(6 * Math.Pow(2, 14), ions[0].B1);
            // The raw tot of 144 is scaled by 4096, giving 589824 s.
            Assert.Equal(144UL * 4096, ions[0].UTC_T);
        }

        [Fact]
        public void AtomHighResolutionGlonassObservationUsesItsChannel()
        {
            // PRN 1 is channel 1 in the default map. The range is 100 m past a multiple of the
            // 655.36 m ambiguity, as a 20-bit fine range in 0.02/32 m; the phase is 10.5 cycles.
            AshTechOptMessDecoder.Initialize();
            // range = 32021 × 655.36 + 100 = 20985382.56 m. rough = 70 ms × LightMs = 20985472.06
            // m. The two are 89.5 m apart, which is less than half of 655.36 m.
            double range = 32021 * 655.36 + 100.0, rough = 70 * LightMs;
            MB2OneObs sat = new MB2OneObs { Prn = 1, intMillsec = 70 };
            // finePseudoRange 160000 × 0.02/32 m = 100 m. The phase is 10 whole cycles plus
            // 512/1024, i.e. 10.5 cycles.
            sat.Sigals.Add(new MB2ObsSignal { type = 0x02, finePseudoRange = 160000, IntegCycleCarrier = 10, FractionalCycle = 512 });

            object data;
            AshTechOptMessDecoder.ConvertMB2OneObsToEpochData(new GPStime(2300, 0), 0, new List<MB2OneObs> { sat }, 2, 1, out data);
            // The converter returns an object, which is cast to GloOneObserv for a GLONASS
            // satellite.
            GlonassObsev obs = ((GloOneObserv)data).GlonassObsevN[0];

            // GLONASS L1 wavelength for channel 1: 1602 MHz plus one step of 562.5 kHz.
            double lambda = 299792458d / (1602e6 + 562500);
            Assert.Equal(1, obs.channel);
            Assert.Equal(range, obs.C1, 6);
            // The phase is expected to keep its 10.5-cycle fraction and to be shifted by the whole
            // multiple of 4096 cycles that brings it nearest rough / lambda.
            Assert.Equal(10.5 + 4096 * Math.Round((rough / lambda - 10.5) / 4096), obs.L1, 3);
        }

        [Fact]
        public void HrcFileKeepsOnlyTheChosenAntennaStation()
        {
            // Stations 0 and 1 each send a position and one satellite (PRN 3 and PRN 4). With
            // antenna ID 1 only the second of each is expected back.
            byte[] stream = Join(Msg1005(0, 1000.0, 2000.0, 3000.0), Msg1005(1, -1000.0, -2000.0, -3000.0),
                Msg1004(0, 1000, new[] { 3 }, new[] { 22000000.0 }, 1.0),
                Msg1004(1, 1000, new[] { 4 }, new[] { 23000000.0 }, 1.0));
            var epochs = new List<EpochObserv>();
            var navs = new List<NavData>();
            var stations = new List<double[]>();

            Decode(ReceiverCodeType.VELBEVAN_HRC, 1, stream, epochs, navs, stations);

            Assert.Single(stations);
            Assert.Equal(-1000.0, stations[0][0], 1e-4);
            Assert.Single(epochs);
            Assert.Equal(4, epochs[0].Gps.GpsObsevN[0].Prn);
        }

        /// <summary>OEM4-style RAWEPHEM (id 41): three 30-byte subframes of ten 24-bit words without parity.</summary>
        private static byte[] RawEphem(int prn, int week, int towCount, int ura, int health, int iodc, int iode, int toe)
        {
            // Subframe 1 is 240 bits. After the first 24-bit word come a 17-bit TOW count, the
            // 3-bit subframe ID 1, the 10-bit week, the 4-bit URA, the 6-bit health and the top
            // two IODC bits. The IODC low byte and toe/16 come later. With iodc = 0x2C8, the two
            // pieces are 2 and 0xC8.
            byte[] sf1 = new BitWriter().Put(0x8B0000, 24).Put(towCount, 17).Put(0, 2).Put(1, 3).Put(0, 2)
                .Put(week % 1024, 10).Put(1, 2).Put(ura, 4).Put(health, 6).Put(iodc >> 8, 2)
                .Put(0, 72).Put(0, 24).Put(iodc & 0xFF, 8).Put(toe / 16, 16).Put(0, 48).ToBytes();
            // Subframe 2 carries iode in its first 8 bits after the handover word, with the TOW
            // count advanced by one. The test passes iode equal to the IODC low byte.
            byte[] sf2 = new BitWriter().Put(0x8B0000, 24).Put(towCount + 1, 17).Put(0, 2).Put(2, 3).Put(0, 2)
                .Put(iode, 8).Put(0, 16).Put(0, 144).Put(toe / 16, 16).Put(0, 8).ToBytes();
            byte[] sf3 = new BitWriter().Put(0x8B0000, 24).Put(towCount + 2, 17).Put(0, 2).Put(3, 3).Put(0, 2)
                .Put(0, 192).ToBytes();
            // The body is the PRN, the week and the TOW in seconds (towCount × 6) as 4-byte
            // integers, followed by the three 30-byte subframes: 12 + 90 = 102 bytes.
            byte[] body = Join(BitConverter.GetBytes(prn), BitConverter.GetBytes(week), BitConverter.GetBytes(towCount * 6),
                sf1, sf2, sf3);
            // A 28-byte header with message ID 41 at byte 4, the body length at byte 8, the week
            // at byte 14 and milliseconds of week at byte 16. For 66666, that is 399996000 ms,
            // which still fits in an int.
            byte[] head = new byte[28];
            head[0] = 0xAA; head[1] = 0x44; head[2] = 0x12; head[3] = 28; head[4] = 41; head[13] = 180;
            BitConverter.GetBytes((ushort)body.Length).CopyTo(head, 8);
            BitConverter.GetBytes((ushort)week).CopyTo(head, 14);
            BitConverter.GetBytes(towCount * 6000).CopyTo(head, 16);
            byte[] frame = Join(head, body);
            // The CRC32 covers header and body and is appended as four little-endian bytes.
            return Join(frame, BitConverter.GetBytes((uint)NovUniDecoder.CalculateBlockCRC32_2(frame, (ulong)frame.Length)));
        }

        [Theory]
        [InlineData(ReceiverCodeType.NOVATEL)]
        [InlineData(ReceiverCodeType.UNICORE)]
        [InlineData(ReceiverCodeType.QX)]
        [InlineData(ReceiverCodeType.VELBEVAN)]
        public void RawGpsEphemerisGivesIodcAccuracyAndHealth(ReceiverCodeType type)
        {
            var epochs = new List<EpochObserv>();
            var navs = new List<NavData>();
            var stations = new List<double[]>();

            // URA index 9, health 0, IODC 0x2C8 and IODE 0xC8. The TOW count of 66666 gives tom =
            // 399996 s, which is checked only for NOVATEL.
            Decode(type, -1, RawEphem(7, 2300, 66666, 9, 0, 0x2C8, 0xC8, 396000), epochs, navs, stations);

            Assert.Single(navs);
            Assert.Equal(0x2C8, navs[0].dIODC);
            Assert.Equal(Constant.uravalue(9), navs[0].dSatPrec);
            Assert.Equal(0, navs[0].iSatHealth);
            if (type == ReceiverCodeType.NOVATEL) Assert.Equal(66666 * 6.0, navs[0].tom);
        }

        /// <summary>Range message 32141 with one Galileo E1 observation (system 3, signal 1) of E11.</summary>
        [Fact]
        public void VelbevanRangeKeepsGalileoObservations()
        {
            byte[] obs = new byte[24];
            // A packed status word at the start of the 24-byte record carries the system value 3
            // at bit 16 and the signal value 1 at bit 21, as the summary describes.
            BitConverter.GetBytes((3 << 16) | (1 << 21) | (1 << 12) | (1 << 10)).CopyTo(obs, 0);
            BitConverter.GetBytes((ushort)(25 << 4)).CopyTo(obs, 4);
            // The satellite number sits in byte 11 of the record.
            obs[11] = 11;
            // The pseudorange is written in eighths of a metre: 23000000 × 8 = 184000000, which
            // fits in a uint. The test expects 23000000.0 back.
            BitConverter.GetBytes(23000000u * 8).CopyTo(obs, 16);
            byte[] head = new byte[28];
            head[0] = 0xAA; head[1] = 0x44; head[2] = 0x12; head[3] = 28; head[13] = 180;
            BitConverter.GetBytes((ushort)32141).CopyTo(head, 4);
            // The body length of 28 is the 4-byte observation count plus one 24-byte record.
            BitConverter.GetBytes((ushort)28).CopyTo(head, 8);
            BitConverter.GetBytes((ushort)2300).CopyTo(head, 14);
            BitConverter.GetBytes(1000).CopyTo(head, 16);
            // The count of 1 is placed between the header and the record.
            byte[] frame = Join(head, BitConverter.GetBytes(1), obs);
            var epochs = new List<EpochObserv>();

            Decode(ReceiverCodeType.VELBEVAN, -1, Join(frame, BitConverter.GetBytes((uint)NovUniDecoder.CalculateBlockCRC32_2(frame, (ulong)frame.Length))),
                epochs, new List<NavData>(), new List<double[]>());

            GalileoObsev gal = Assert.Single(Assert.Single(epochs).Gal.GalileoObsevN);
            Assert.Equal(11, gal.prn);
            Assert.Equal(23000000.0, gal.P[0], 6);
        }

        /// <summary>
        /// Short-header GLONASS ephemeris (id 107) of slot 3: reference time 00:15 of the week's first day,
        /// frame time 02:50 Moscow time, 18 leap seconds; the frame time becomes -600 s of the UTC week.
        /// </summary>
        [Fact]
        public void GarvivexGlonassEphemerisAtTheWeekStartKeepsItsFrameTime()
        {
            byte[] body = new byte[144];
            BitConverter.GetBytes((short)40).CopyTo(body, 0);
            // The week at byte 6, the reference time at byte 8 (900000 ms = 00:15) and the leap
            // seconds at byte 12.
            BitConverter.GetBytes((short)2300).CopyTo(body, 6);
            BitConverter.GetBytes(900000).CopyTo(body, 8);
            BitConverter.GetBytes(18).CopyTo(body, 12);
            // The frame time is 10200 s (02:50). Less the three hours by which Moscow time leads
            // UTC, this gives 10200 − 10800 = −600 s, the value asserted for Tk.
            BitConverter.GetBytes(10200).CopyTo(body, 124);
            // This header is 24 bytes with message ID 107 at byte 4 and the body length at byte 6,
            // a different layout from the 28-byte headers above.
            byte[] head = new byte[24];
            head[0] = 0xAA; head[1] = 0x44; head[2] = 0xB5;
            BitConverter.GetBytes((ushort)107).CopyTo(head, 4);
            BitConverter.GetBytes((ushort)body.Length).CopyTo(head, 6);
            BitConverter.GetBytes((ushort)2300).CopyTo(head, 10);
            byte[] frame = Join(head, body);
            AllBinDataDecode decoder = new AllBinDataDecode();
            decoder.Codetype = ReceiverCodeType.GARVIVEX_X90;
            decoder.InitiliazeDecoder();
            // The CRC from BeidouDecoder is appended, and the whole frame is parsed in one call of
            // frame.Length + 4 bytes rather than in slices.
            decoder.ParseByteArray(Join(frame, BitConverter.GetBytes(BeidouDecoder.CalculateBlockCRC32_2(frame, (ulong)frame.Length))), 0, frame.Length + 4);

            GLONav nav = Assert.Single(decoder.GetGLONdatas());
            Assert.Equal(3, nav.prn);
            Assert.Equal(-600.0, nav.Tk);
        }

        [Fact]
        public void HrcPrereadOfTwoStationsSelectsTheCombinedDecoder()
        {
            byte[] stream = Join(Msg1005(0, 1000.0, 2000.0, 3000.0), Msg1005(1, -1000.0, -2000.0, -3000.0));
            AllBinDataDecode decoder = new AllBinDataDecode();
            decoder.Codetype = ReceiverCodeType.VELBEVAN_HRC;
            decoder.InitiliazeDecoder();
            // Both 1005 frames are visible in the preread, so velbevanHRCType becomes 1.
            decoder.velbevanHRCPreread(stream, 0, stream.Length);
            Assert.Equal(1, decoder.velbevanHRCType);

            // InitiliazeDecoder is called again so the second preread starts from a fresh type.
            decoder.InitiliazeDecoder();
            // Both frames come from Msg1005 with the same field widths and have equal length. Half
            // of the stream therefore holds only the first frame, and the type stays 0.
            decoder.velbevanHRCPreread(stream, 0, stream.Length / 2);
            Assert.Equal(0, decoder.velbevanHRCType);
        }

        [Fact]
        public void CmrReadOfMoreThan2000BytesKeepsEveryFrame()
        {
            // 70 station-position frames (type 0x93, subtype 1) of 31 bytes arrive in one read.
            List<byte> stream = new List<byte>();
            for (int i = 0; i < 70; i++)
            {
                // The X coordinate is written in millimetres as 1000000 + 1000 × i, so frame i
                // should decode to 1000 + i metres. The payload comes to 196 bits.
                byte[] p = new BitWriter().Put(0, 8).Put(1, 3).Put(0, 37).Put(1000000 + 1000L * i, 34).Put(0, 14)
                    .Put(2000000, 34).Put(0, 14).Put(3000000, 34).Put(0, 18).ToBytes();
                // The three header bytes are a zero status byte, the type 0x93 and the payload
                // length.
                List<byte> f = new List<byte> { 0x00, 0x93, (byte)p.Length };
                f.AddRange(p);
                // The checksum is the byte sum over the header and payload, truncated to one byte
                // when it is added.
                int sum = 0;
                foreach (byte b in f) sum += b;
                // Each packet is wrapped as 0x02, header, payload, checksum, 0x03. Seventy such
                // packets come to more than 2000 bytes in one call.
                stream.Add(0x02); stream.AddRange(f); stream.Add((byte)sum); stream.Add(0x03);
            }
            AllBinDataDecode decoder = new AllBinDataDecode();
            decoder.Codetype = ReceiverCodeType.CMR;
            decoder.InitiliazeDecoder();
            decoder.ParseByteArray(stream.ToArray(), 0, stream.Count);

            List<double[]> stations = decoder.GetStationPosList();
            Assert.Equal(70, stations.Count);
            Assert.Equal(1000.0, stations[0][0], 1e-6);
            // The last frame, i = 69, holds 1069000 mm.
            Assert.Equal(1069.0, stations[69][0], 1e-6);
        }

        /// <summary>
        /// GPS raw ephemeris (message 41): word 3 of subframe 1 holds week, L2 codes, URA index 9,
        /// health 5 and the IODC high bits 2; word 8 starts with the IODC low byte 0xB4.
        /// </summary>
        [Fact]
        public void ComNavRawGpsEphemerisGivesHealthUraAndIodc()
        {
            // Subframe 1 is 240 bits, with the 3-bit subframe ID after 43 zero bits. It carries
            // the 10-bit week, URA 9, health 5 and IODC high bits 2, then 0xB4 after 96 zero bits.
            // The IODC is (2 << 8) | 0xB4 = 0x2B4.
            byte[] sf1 = new BitWriter().Put(0, 43).Put(1, 3).Put(0, 2).Put(2300 % 1024, 10).Put(0, 2)
                .Put(9, 4).Put(5, 6).Put(2, 2).Put(0, 96).Put(0xB4, 8).Put(0, 64).ToBytes();
            byte[] sf2 = new BitWriter().Put(0, 43).Put(2, 3).Put(0, 194).ToBytes();
            byte[] sf3 = new BitWriter().Put(0, 43).Put(3, 3).Put(0, 194).ToBytes();
            // The frame is 134 bytes in total: a 28-byte header, a 102-byte body and a 4-byte CRC.
            byte[] frame = new byte[28 + 102 + 4];
            frame[0] = 0xAA; frame[1] = 0x44; frame[2] = 0x12; frame[3] = 28;
            BitConverter.GetBytes((ushort)41).CopyTo(frame, 4);
            BitConverter.GetBytes((ushort)102).CopyTo(frame, 8);
            BitConverter.GetBytes((ushort)2300).CopyTo(frame, 14);
            // The PRN goes at byte 28 and the week at byte 32. Bytes 36 to 39 stay zero, and the
            // subframes start at byte 40.
            BitConverter.GetBytes(7).CopyTo(frame, 28);
            BitConverter.GetBytes(2300).CopyTo(frame, 32);
            Join(sf1, sf2, sf3).CopyTo(frame, 40);
            // The CRC covers the first 130 bytes and is written into the last four.
            BitConverter.GetBytes((uint)ComNavDecoder.CalculateBlockCRC32_2(frame, 130)).CopyTo(frame, 130);
            AllBinDataDecode decoder = new AllBinDataDecode();
            decoder.Codetype = ReceiverCodeType.COMNAV;
            decoder.InitiliazeDecoder();
            decoder.ParseByteArray(frame, 0, frame.Length);

            NavData nav = Assert.Single(decoder.GetGPSNdatas());
            Assert.Equal(5, nav.iSatHealth);
            Assert.Equal(0x2B4, nav.dIODC);
            Assert.Equal(Constant.uravalue(9), nav.dSatPrec);
        }
    }
}
