/*
 * Builds RTCM 3 streams from messages 1005, 1004 and 1019 and feeds them to AllBinDataDecode seven
 * bytes at a time. After each call it collects epochs, ephemerides and station positions whenever
 * the matching finished flag is set. The expected values are the encoded inputs, within each
 * field's resolution. The tests also check that a frame with a bad CRC is skipped without harming
 * the next one, and that VELBEVAN_HRC mode keeps only the antenna chosen with SetAntID.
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
        /// Metres that light travels in one millisecond. 1004 splits each range into whole
        /// light-milliseconds plus a remainder.
        /// </summary>
        private const double LightMs = 299792.458;

        private static byte[] Msg1005(int station, double x, double y, double z)
        {
            // Coordinates are written in 0.0001 m units as 38-bit two's complement, so
            // -2267749.1234 is written as -22677491234.
            return Rtcm3Frames.Frame(new BitWriter()
                .Put(1005, 12).Put(station, 12).Put(0, 6).Put(1, 1).Put(0, 1).Put(0, 1).Put(0, 1)
                .Put((long)Math.Round(x / 0.0001), 38).Put(0, 1).Put(0, 1)
                .Put((long)Math.Round(y / 0.0001), 38).Put(0, 2)
                .Put((long)Math.Round(z / 0.0001), 38).ToBytes());
        }

        /// <summary>1004 with one epoch: each satellite gets L1 C/A range p1 and L2 range p1 + dp2.</summary>
        private static byte[] Msg1004(int station, long towMs, int[] prns, double[] p1, double dp2)
        {
            BitWriter w = new BitWriter()
                .Put(1004, 12).Put(station, 12).Put(towMs, 30).Put(0, 1).Put(prns.Length, 5).Put(0, 1).Put(0, 3);
            for (int i = 0; i < prns.Length; i++)
            {
                // Example: 21234567.12 / 299792.458 is about 70.83, so amb = 70. The remainder
                // 21234567.12 - 20985472.06 = 249095.06 m is sent in 0.02 m steps as 12454753.
                long amb = (long)Math.Floor(p1[i] / LightMs);
                long range = (long)Math.Round((p1[i] - amb * LightMs) / 0.02);
                // L2 is sent as its difference dp2 from L1 in 0.02 m steps, so 3.2 m is written as
                // 160.
                w.Put(prns[i], 6).Put(0, 1).Put(range, 24).Put(0, 20).Put(127, 7).Put(amb, 8).Put(180, 8)
                 .Put(0, 2).Put((long)Math.Round(dp2 / 0.02), 14).Put(0, 20).Put(127, 7).Put(160, 8);
            }
            return Rtcm3Frames.Frame(w.ToBytes());
        }

        private static long Semi(double rad, int scale)
        {
            // Angles are written in semicircles scaled by 2^scale. For example, 0.5 rad with scale
            // 31 gives round(0.5 / π · 2^31) = 341782638.
            return (long)Math.Round(rad / Math.PI * Math.Pow(2, scale));
        }

        private static byte[] Msg1019(int prn, int week, int iode, double toe, double af0, double sqrtA, double e,
            double m0, double i0, double omega0)
        {
            // The week is written mod 1024, so 2400 becomes 352. toe/16 fills both the toc and the
            // toe fields, and iode fills both issue fields.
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
            List<byte> all = new List<byte>();
            foreach (byte[] p in parts) all.AddRange(p);
            return all.ToArray();
        }

        /// <summary>Feeds the stream in small pieces so that frames are split across calls.</summary>
        private static AllBinDataDecode Decode(ReceiverCodeType type, int antId, byte[] stream,
            List<EpochObserv> epochs, List<NavData> navs, List<double[]> stations)
        {
            // Called before every decode. These tests share a collection named for GNSSBase static
            // state, so xUnit runs them one after another rather than in parallel.
            CRTCM3Decode.Initialize();
            AllBinDataDecode decoder = new AllBinDataDecode();
            decoder.Codetype = type;
            decoder.SetAntID(antId);
            decoder.InitiliazeDecoder();
            // Seven-byte steps split every frame across calls, so the decoder has to carry partial
            // frames from one call to the next. The flags are checked after each call.
            for (int start = 0; start < stream.Length; start += 7)
            {
                decoder.ParseByteArray(stream, start, Math.Min(7, stream.Length - start));
                if (decoder._bIs_1004Finished) epochs.AddRange(decoder.GetGNSSEpochdatas());
                if (decoder._bIs_GPSNavFinished) navs.AddRange(decoder.GetGPSNdatas());
                if (decoder._bIs_1005Finished) stations.AddRange(decoder.GetStationPosList());
            }
            // Epochs the decoder still holds when the stream ends are fetched separately.
            epochs.AddRange(decoder.GetRemainGNSSEpochdatas());
            return decoder;
        }

        [Fact]
        public void Rtcm3StreamGivesStationPseudorangesAndEphemeris()
        {
            // Three stray bytes, the middle one equal to the D3 preamble, come first and must not
            // hide the real frame that follows.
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
            // The 200000000 ms time of week comes back as 200000 s.
            Assert.Equal(200000.0, epochs[0].EpochTime.Second, 1e-6);
            GpsObsev[] obs = epochs[0].Gps.GpsObsevN;
            Assert.Equal(2, obs.Length);
            Assert.Equal(5, obs[0].Prn);
            // The 0.011 m tolerance covers half of the 0.02 m range step.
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
            // The sqrtA resolution is 2^-19, about 1.9e-6, hence the 2e-6 tolerance.
            Assert.Equal(5153.7, nav.dSqr_A, 2e-6);
            Assert.Equal(0.0123, nav.dE, 1e-9);
            Assert.Equal(0.5, nav.dM0, 1e-8);
            Assert.Equal(0.96, nav.dI, 1e-8);
            Assert.Equal(-2.0, nav.dOmega, 1e-8);
        }

        [Fact]
        public void Rtcm3FrameWithWrongCrcIsDropped()
        {
            byte[] bad = Msg1005(7, -2267749.1234, 5009154.5678, 3221290.4321);
            // Flipping one CRC bit must drop only this frame; the 1019 after it still decodes.
            bad[bad.Length - 1] ^= 0x01;
            byte[] stream = Join(bad, Msg1019(9, 2400, 3, 201600, 0, 5153.7, 0.01, 0, 0.96, 0));
            var epochs = new List<EpochObserv>();
            var navs = new List<NavData>();
            var stations = new List<double[]>();

            Decode(ReceiverCodeType.RTCM3, -1, stream, epochs, navs, stations);

            Assert.Empty(stations);
            Assert.Single(navs);
            Assert.Equal(9UL, navs[0].ulPRN);
        }

        [Fact]
        public void HrcFileKeepsOnlyTheChosenAntennaStation()
        {
            byte[] stream = Join(Msg1005(0, 1000.0, 2000.0, 3000.0), Msg1005(1, -1000.0, -2000.0, -3000.0),
                Msg1004(0, 1000, new[] { 3 }, new[] { 22000000.0 }, 1.0),
                Msg1004(1, 1000, new[] { 4 }, new[] { 23000000.0 }, 1.0));
            var epochs = new List<EpochObserv>();
            var navs = new List<NavData>();
            var stations = new List<double[]>();

            // Stations 0 and 1 are the two antennas. With antenna 1 chosen, only station 1's
            // position and the epoch holding satellite 4 remain.
            Decode(ReceiverCodeType.VELBEVAN_HRC, 1, stream, epochs, navs, stations);

            Assert.Single(stations);
            Assert.Equal(-1000.0, stations[0][0], 1e-4);
            Assert.Single(epochs);
            Assert.Equal(4, epochs[0].Gps.GpsObsevN[0].Prn);
        }

        [Fact]
        public void HrcPrereadOfTwoStationsSelectsTheCombinedDecoder()
        {
            byte[] stream = Join(Msg1005(0, 1000.0, 2000.0, 3000.0), Msg1005(1, -1000.0, -2000.0, -3000.0));
            AllBinDataDecode decoder = new AllBinDataDecode();
            decoder.Codetype = ReceiverCodeType.VELBEVAN_HRC;
            decoder.InitiliazeDecoder();
            // Seeing both station ids during the preread gives type 1. After reinitializing, the
            // first half of the stream holds only the first 1005 frame, and the type stays 0.
            decoder.velbevanHRCPreread(stream, 0, stream.Length);
            Assert.Equal(1, decoder.velbevanHRCType);

            decoder.InitiliazeDecoder();
            decoder.velbevanHRCPreread(stream, 0, stream.Length / 2);
            Assert.Equal(0, decoder.velbevanHRCType);
        }
    }
}
