/*
 * Builds a synthetic broadcast-ephemeris constellation and loads it into the static Satellite
 * store. It then forms pseudoranges from a known receiver position, a receiver clock offset and
 * the library's own troposphere and ionosphere models, and checks that SinglePos.GetSinglePos
 * recovers that position. The ephemeris store and the ionosphere parameters are static, so each
 * test clears the ephemerides first, and the collection attribute keeps these tests from running
 * in parallel with others that share that state. Ephemerides must be put in the store before
 * Pseudorange is called, because Pseudorange reads satellite positions back by PRN through
 * GetPositionBRDC.
 */
using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;
using GNSSBase.Position;
using GNSSBase.Sate;
using GNSSBase.TropIon;
using Xunit;

namespace GNSSBase.Tests
{
    /// <summary>
    /// Single-point positioning as BriveLio uses it to correct a wrong header position: the
    /// pseudoranges are computed here from a known receiver position and a GPS-like constellation.
    /// </summary>
    [Collection("GNSSBase static state")]
    public class SinglePosTests
    {
        /// <summary>
        /// Speed of light in m/s: it turns travel time into range and clock offsets in seconds into
        /// metres.
        /// </summary>
        private const double C = 299792458.0;
        /// <summary>
        /// Earth rotation rate in rad/s, used to rotate the satellite into the Earth-fixed frame of
        /// the reception time.
        /// </summary>
        private const double OmegaE = 7.2921151467e-5;

        private static readonly GPStime RxTime = new GPStime(2000, 200000.0);

        /// <summary>
        /// Six planes of four slots give 24 entries with PRNs 1 to 24 (plane 2, slot 3 gives
        /// 2*4+3+1 = 12). Planes are spread in right ascension by pi/3 and slots in mean anomaly by
        /// pi/2, and all entries share one reference time.
        /// </summary>
        private static List<NavData> Constellation()
        {
            var navs = new List<NavData>();
            for (int plane = 0; plane < 6; plane++)
            {
                for (int slot = 0; slot < 4; slot++)
                {
                    int prn = plane * 4 + slot + 1;
                    navs.Add(new NavData
                    {
                        ulPRN = (ulong)prn,
                        referenceTime = new GPStime(2000, 201600.0),
                        lWeek = 2000,
                        ulRefWeek = 2000,
                        lToe = 201600.0,
                        lToc = 201600.0,
                        dSqr_A = 5153.6,
                        dE = 0.005 + 0.001 * slot,
                        dI = 55.0 * Math.PI / 180.0,
                        dOmega = plane * Math.PI / 3.0,
                        dOmegaDot = -8.0e-9,
                        dM0 = slot * Math.PI / 2.0 + plane * 0.3,
                        dW = 0.4 * plane,
                        dAf0 = 1.0e-5 * (prn % 5 - 2),
                        dAf1 = 1.0e-12,
                        dTGD = -4.0e-9,
                        iIODE = prn,
                    });
                }
            }
            return navs;
        }

        /// <summary>Pseudorange of one satellite, or 0 when it is below 15 degrees.</summary>
        private static double Pseudorange(NavData nav, SpatialPosition rx, double rxClk)
        {
            // First guess of the signal travel time in seconds; each pass of the loop replaces it
            // with rho / C.
            double tau = 0.075;
            SpatialPosition sat = null;
            double satClk = 0, rho = 0;
            // Fixed-point iteration: the satellite position at transmit time depends on the travel
            // time, which in turn depends on the range. The satellite position, clock and range
            // left by the tenth pass are used below.
            for (int i = 0; i < 10; i++)
            {
                int iode;
                double tgd;
                // Position and clock are taken at transmit time RxTime - tau for this PRN, from
                // the ephemerides the test loaded.
                Satellite.GetPositionBRDC(0, RxTime - tau, (int)nav.ulPRN, out SpatialPosition p, out satClk, out iode, out tgd);
                // During the travel time the Earth turns by OmegaE * tau. The satellite position
                // is rotated about the z axis by that angle so that it lies in the Earth-fixed
                // frame of the reception time.
                double a = OmegaE * tau;
                sat = new SpatialPosition(Math.Cos(a) * p.x + Math.Sin(a) * p.y, -Math.Sin(a) * p.x + Math.Cos(a) * p.y, p.z);
                rho = SpatialPosition.Distance(sat, rx);
                tau = rho / C;
            }
            // Satellite in local north/east/up at the receiver; elevation is the up component over
            // the horizontal distance.
            PlanePosition neu = PositionTransform.Spatial2Zxdp(sat, rx);
            double ele = Math.Atan2(neu.u, Math.Sqrt(neu.n * neu.n + neu.e * neu.e));
            if (ele < 15.0 * Math.PI / 180.0) return 0;
            double azi = Math.Atan2(neu.e, neu.n);
            // Atan2 gives -pi..pi, so negative azimuths are moved into 0..2pi; for example, -pi/2
            // becomes 3pi/2.
            if (azi < 0) azi += 2 * Math.PI;
            double ionMap = 0;
            double trop = TropDelay.GetTropDelay(TropType.Saatamoinen, rx, ele);
            double ion = IonDelay.GetIon(rx, RxTime.Second, ele, azi, ref ionMap);
            // Model: geometric range, plus the receiver clock in metres, minus the satellite clock
            // corrected by the group delay, plus both atmospheric delays. An rxClk of 1.2e-4 s
            // adds about 36 km.
            return rho + C * rxClk - C * (satClk - nav.dTGD) + trop + ion;
        }

        [Fact]
        public void PositionFromBroadcastEphemeridesIsWithinAMetre()
        {
            SpatialPosition truth = new GeoPosition(30.5 * Math.PI / 180.0, 114.3 * Math.PI / 180.0, 45.0).ConvertToSpatialPosition();
            double rxClk = 1.2e-4;
            // Ephemerides and ionosphere parameters are static and reset so that earlier tests
            // leave nothing behind.
            Satellite.ClearEphData();
            IonDelay.ReSetIonParameter();
            foreach (NavData nav in Constellation()) Satellite.PutinBroadcastEphemeris(nav);

            var obs = new List<GpsObsev>();
            foreach (NavData nav in Constellation())
            {
                double pr = Pseudorange(nav, truth, rxClk);
                // Satellites below the elevation cut come back as 0 and are left out, so obs holds
                // only visible ones.
                if (pr > 0) obs.Add(new GpsObsev { Prn = (short)nav.ulPRN, C1 = pr });
            }
            Assert.True(obs.Count >= 5, "the test constellation must give at least 5 visible satellites");
            EpochObserv epoch = new EpochObserv();
            // The epoch is stamped with the receiver clock reading, which is true time plus the
            // clock offset.
            epoch.EpochTime = RxTime + rxClk;
            epoch.Gps.GpsObsevN = obs.ToArray();
            epoch.Gps.obsnum = obs.Count;

            SinglePosResult result;
            bool ok = SinglePos.GetSinglePos(epoch, new[] { 1, 1, 1, 0 }, 0, out result);

            Assert.True(ok);
            SpatialPosition solved = new GeoPosition(result.b, result.l, result.h).ConvertToSpatialPosition();
            Assert.True(SpatialPosition.Distance(solved, truth) < 1.0,
                "solved position is " + SpatialPosition.Distance(solved, truth) + " m off");
            // usedNum must equal the number of observations given, so every satellite took part in
            // the solution.
            Assert.Equal(obs.Count, result.usedNum);
            // The solved clock is in seconds; 1e-8 s is about 3 m of range.
            Assert.Equal(rxClk, result.clk, 1e-8);
        }

        [Fact]
        public void TooFewSatellitesGiveNoPosition()
        {
            SpatialPosition truth = new GeoPosition(30.5 * Math.PI / 180.0, 114.3 * Math.PI / 180.0, 45.0).ConvertToSpatialPosition();
            Satellite.ClearEphData();
            foreach (NavData nav in Constellation()) Satellite.PutinBroadcastEphemeris(nav);
            var obs = new List<GpsObsev>();
            foreach (NavData nav in Constellation())
            {
                double pr = Pseudorange(nav, truth, 0);
                // Only the first three visible satellites are kept. That is fewer than the four
                // unknowns of position plus clock, so no position can be solved.
                if (pr > 0 && obs.Count < 3) obs.Add(new GpsObsev { Prn = (short)nav.ulPRN, C1 = pr });
            }
            EpochObserv epoch = new EpochObserv();
            epoch.EpochTime = RxTime;
            epoch.Gps.GpsObsevN = obs.ToArray();

            SinglePosResult result;
            Assert.False(SinglePos.GetSinglePos(epoch, new[] { 1, 0, 0, 0 }, 0, out result));
        }
    }
}
