/*
 * Tests CRTCM3Decode on its own, without AllBinDataDecode in front of it. The frames are built
 * with BitWriter, passed through Rtcm3Frames.Frame and parsed either in one call or in 10-byte
 * slices. The MSM4 test checks that values carrying the message's "no value" markers come back as
 * zero while the other fields of that satellite are kept. The ephemeris tests check the resolution
 * of the 10-bit GPS week and the scale of the BeiDou clock drift rate. Each test calls
 * CRTCM3Decode.Initialize before it creates its decoder.
 */
using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;
using GNSSBase.Decode;
using Xunit;

namespace GNSSBase.Tests
{
    /// <summary>
    /// RTCM 3 through CRTCM3Decode: MSM4 observations (message 1074) with the "no value" markers of the
    /// message layout, and the 10-bit GPS week of ephemerides (1019). Frames are built here from the public layout.
    /// </summary>
    [Collection("GNSSBase static state")]
    public class Rtcm3Tests
    {
        private const double LightMs = 299792.458;
        /// <summary>
        /// L1 wavelength of about 0.1903 m. It converts the MSM4 phase range from metres into
        /// cycles.
        /// </summary>
        private const double L1Wavelength = 299792458.0 / 1575.42e6;

        /// <summary>1074 with one signal (1C) per satellite.</summary>
        private static byte[] Msm4(long towMs, int[] prns, int[] intMs, int[] roughMod, int[] finePs, int[] finePhase, int[] cnr)
        {
            // This helper always writes station ID 3, and all header flags and fields after the
            // TOW are zero.
            BitWriter w = new BitWriter()
                .Put(1074, 12).Put(3, 12).Put(towMs, 30).Put(0, 1).Put(0, 3).Put(0, 7).Put(0, 2).Put(0, 2).Put(0, 1).Put(0, 3);
            // The 64-bit satellite mask sets one bit per PRN that appears in prns. Cells are
            // decoded in ascending PRN order, so prns must already be sorted for the asserts to
            // line up.
            for (int p = 1; p <= 64; p++) w.Put(Array.IndexOf(prns, p) >= 0 ? 1 : 0, 1);
            // Only bit 2 of the 32-bit signal mask is set, so each satellite has exactly one cell.
            for (int s = 1; s <= 32; s++) w.Put(s == 2 ? 1 : 0, 1);
            for (int i = 0; i < prns.Length; i++) w.Put(1, 1);                    // cell mask
            // All the per-satellite arrays must have prns.Length entries and follow the same
            // order.
            foreach (int v in intMs) w.Put(v, 8);
            foreach (int v in roughMod) w.Put(v, 10);
            foreach (int v in finePs) w.Put(v, 15);
            foreach (int v in finePhase) w.Put(v, 22);
            for (int i = 0; i < prns.Length; i++) w.Put(9, 4);                    // lock time indicator
            for (int i = 0; i < prns.Length; i++) w.Put(0, 1);                    // half-cycle ambiguity
            foreach (int v in cnr) w.Put(v, 6);
            return Rtcm3Frames.Frame(w.ToBytes());
        }

        [Fact]
        public void Msm4GivesRangesAndPhasesAndDropsValuesMarkedInvalid()
        {
            // Satellite 12 has "no pseudorange" (-2^14), satellite 20 "no range at all" (255 ms).
            byte[] frame = Msm4(345600000, new[] { 5, 12, 20 }, new[] { 71, 75, 255 }, new[] { 512, 100, 0 },
                new[] { 1000, -16384, 0 }, new[] { 2000, -3000, 0 }, new[] { 45, 38, 30 });
            byte[] stream = new byte[frame.Length + 4];
            // Two noise bytes come before the frame, starting with the frame start byte. The last
            // two bytes of the buffer stay zero.
            stream[0] = 0xD3; stream[1] = 0x13;                                   // noise before the frame
            Array.Copy(frame, 0, stream, 2, frame.Length);

            CRTCM3Decode.Initialize();
            CRTCM3Decode decoder = new CRTCM3Decode();
            var epochs = new List<EpochObserv>();
            // A 10-byte step splits the frame across calls.
            for (int start = 0; start < stream.Length; start += 10)
            {
                decoder.ParseByteArray(stream, start, Math.Min(10, stream.Length - start));
                if (decoder._bIs_1004Finished) epochs.AddRange(decoder.GetGNSSEpochdatas());
            }

            Assert.Single(epochs);
            // A TOW of 345600000 ms is read back as 345600 s.
            Assert.Equal(345600.0, epochs[0].EpochTime.Second, 6);
            GpsObsev[] obs = epochs[0].Gps.GpsObsevN;
            Assert.Equal(3, obs.Length);

            Assert.Equal(5, obs[0].Prn);
            // The range in milliseconds is 71 + 512/1024 + 1000 × 2^-24, then multiplied by
            // LightMs to give metres.
            Assert.Equal(LightMs * (71 + 512 / 1024.0 + 1000 * Math.Pow(2, -24)), obs[0].C1, 4);
            Assert.Equal(LightMs * (71 + 512 / 1024.0 + 2000 * Math.Pow(2, -29)) / L1Wavelength, obs[0].L1, 3);
            Assert.Equal(45.0, obs[0].S1);

            Assert.Equal(12, obs[1].Prn);
            // A fine pseudorange of −16384 (−2^14) marks "no pseudorange", so C1 is zero. The
            // phase of the same satellite is still decoded.
            Assert.Equal(0.0, obs[1].C1);
            Assert.Equal(LightMs * (75 + 100 / 1024.0 - 3000 * Math.Pow(2, -29)) / L1Wavelength, obs[1].L1, 3);

            Assert.Equal(20, obs[2].Prn);
            // An integer-millisecond value of 255 marks "no range at all", so both C1 and L1 are
            // zero. S1 keeps its CNR of 30.
            Assert.Equal(0.0, obs[2].C1);
            Assert.Equal(0.0, obs[2].L1);
            Assert.Equal(30.0, obs[2].S1);
        }

        [Fact]
        public void EphemerisWeekAfterThe2019RolloverIsResolved()
        {
            // Week 2400 (January 2026) is sent as 2400 mod 1024 = 352.
            BitWriter w = new BitWriter().Put(1019, 12).Put(8, 6).Put(2400 % 1024, 10).Put(0, 4).Put(1, 2).Put(0, 14).Put(20, 8)
                .Put(216000 / 16, 16).Put(0, 8).Put(0, 16).Put(0, 22).Put(20, 10).Put(0, 16).Put(0, 16).Put(0, 32).Put(0, 16)
                .Put(0, 32).Put(0, 16).Put((long)Math.Round(5153.7 * Math.Pow(2, 19)), 32).Put(216000 / 16, 16).Put(0, 16)
                .Put(0, 32).Put(0, 16).Put(0, 32).Put(0, 16).Put(0, 32).Put(0, 24).Put(0, 8).Put(0, 6).Put(0, 1).Put(0, 1);
            // toe is written as 216000/16 = 13500 in both toe fields, and the week field holds
            // only 352.
            byte[] frame = Rtcm3Frames.Frame(w.ToBytes());

            CRTCM3Decode.Initialize();
            CRTCM3Decode decoder = new CRTCM3Decode();
            decoder.ParseByteArray(frame, 0, frame.Length);

            NavData[] navs = decoder.GetGPSNdatas();
            Assert.Single(navs);
            Assert.Equal(8UL, navs[0].ulPRN);
            Assert.Equal(2400, navs[0].lWeek);
            // A CompareTo result of 0 means the reference time lands exactly on week 2400, second
            // 216000.
            Assert.Equal(0, navs[0].referenceTime.CompareTo(new GPStime(2400, 216000.0)));
        }

        [Fact]
        public void BeidouEphemerisClockDriftRateIsScaledByTwoToTheMinus66()
        {
            // The 11-bit clock drift rate field holds 100, after a 13-bit week and toc as
            // 216000/8.
            BitWriter w = new BitWriter().Put(1042, 12).Put(11, 6).Put(900, 13).Put(0, 4).Put(0, 14).Put(1, 5)
                .Put(216000 / 8, 17).Put(100, 11).Put(0, 22).Put(0, 24).Put(0, 5).Put(0, 18).Put(0, 360);
            byte[] frame = Rtcm3Frames.Frame(w.ToBytes());

            CRTCM3Decode.Initialize();
            CRTCM3Decode decoder = new CRTCM3Decode();
            decoder.ParseByteArray(frame, 0, frame.Length);

            CMPNav[] navs = decoder.GetCMPNdatas();
            Assert.Single(navs);
            // 100 × 2^-66 ≈ 1.36e-18 s/s².
            Assert.Equal(100 * Math.Pow(2, -66), navs[0].dAf2);
        }
    }
}
