/*
 * Checks GNSSSatellite.GetGnssSatePosition against an independent computation. The test loads a
 * broadcast ephemeris into the static Satellite store and asks for the position and clock at a
 * reception epoch. It then repeats the work with its own Kepler orbit, clock polynomial,
 * light-time step and Earth-rotation correction. Other tests cover the cases where no position is
 * returned, and the GLONASS frequency tables in Constant. Satellite.ClearEphData runs before each
 * store is filled, so no ephemeris carries over from an earlier test.
 */
using System;
using GNSSBase.BaseCls;
using GNSSBase.Position;
using GNSSBase.Sate;
using Xunit;

namespace GNSSBase.Tests
{
    /// <summary>
    /// Satellite position and clock from a GPS broadcast ephemeris, as BriveLio asks for them:
    /// Satellite.PutinBroadcastEphemeris, then GNSSSatellite.GetGnssSatePosition. The expected values are
    /// worked out here from the broadcast orbit formulas of the GPS interface specification.
    /// </summary>
    [Collection("GNSSBase static state")]
    public class SatellitePositionTests
    {
        private const double Mu = 3.986005e14;           // GPS value of GM, m^3/s^2
        private const double OmegaE = 7.2921151467e-5;   // GPS value of the Earth rotation rate, rad/s
        /// <summary>
        /// Speed of light in m/s, used for the travel time and for the rotation angle.
        /// </summary>
        private const double C = 299792458.0;

        /// <summary>
        /// Returns a fixed healthy ephemeris with toc equal to toe, IODE 77 and TGD −1.1e-8 s.
        /// sqrtA = 5153.65 gives a semi-major axis of about 2.656e7 m.
        /// </summary>
        private static NavData Ephemeris(int prn, int week, double toe)
        {
            NavData eph = new NavData();
            eph.ulPRN = (ulong)prn;
            eph.lWeek = week;
            eph.ulRefWeek = (ulong)week;
            eph.lToe = toe;
            eph.lToc = toe;
            eph.referenceTime = new GPStime(week, toe);
            eph.iIODE = 77;
            eph.iSatHealth = 0;
            eph.dSqr_A = 5153.65;
            eph.dE = 0.0123;
            eph.dI = 0.9626;
            eph.dOmega = -1.2345;
            eph.dW = 0.6543;
            eph.dM0 = 1.0123;
            eph.dDlta_N = 4.5e-9;
            eph.dOmegaDot = -8.1e-9;
            eph.dIdot = 3.2e-10;
            eph.dCuc = 1.1e-6;
            eph.dCus = 8.2e-6;
            eph.dCrc = 220.5;
            eph.dCrs = 15.3;
            eph.dCic = -5.6e-8;
            eph.dCis = 1.3e-7;
            eph.dAf0 = 1.2e-4;
            eph.dAf1 = -3.4e-12;
            eph.dAf2 = 1.0e-18;
            eph.dTGD = -1.1e-8;
            return eph;
        }

        private static double Clock(NavData eph, double t)
        {
            // No week wrap is handled, so t must lie in the same week as toc.
            double dt = t - eph.lToc;
            return eph.dAf0 + eph.dAf1 * dt + eph.dAf2 * dt * dt;
        }

        /// <summary>Earth-fixed position at GPS second-of-week t (same week as the ephemeris).</summary>
        private static double[] Orbit(NavData eph, double t)
        {
            // tk is measured from toe without any week wrap, so t must lie in toe's week.
            double a = eph.dSqr_A * eph.dSqr_A;
            double tk = t - eph.lToe;
            double n = Math.Sqrt(Mu / (a * a * a)) + eph.dDlta_N;
            double m = eph.dM0 + n * tk;
            double ea = m;
            // Fifty fixed-point steps are far more than e = 0.0123 needs. Each step shrinks the
            // error by a factor of about e.
            for (int k = 0; k < 50; k++) ea = m + eph.dE * Math.Sin(ea);      // Kepler: E = M + e sin E
            double nu = Math.Atan2(Math.Sqrt(1 - eph.dE * eph.dE) * Math.Sin(ea), Math.Cos(ea) - eph.dE);
            double phi = nu + eph.dW;
            double u = phi + eph.dCus * Math.Sin(2 * phi) + eph.dCuc * Math.Cos(2 * phi);
            double r = a * (1 - eph.dE * Math.Cos(ea)) + eph.dCrs * Math.Sin(2 * phi) + eph.dCrc * Math.Cos(2 * phi);
            double inc = eph.dI + eph.dIdot * tk + eph.dCis * Math.Sin(2 * phi) + eph.dCic * Math.Cos(2 * phi);
            double xo = r * Math.Cos(u), yo = r * Math.Sin(u);
            // Subtracting OmegaE × toe turns the node longitude into Earth-fixed axes at time t.
            double node = eph.dOmega + (eph.dOmegaDot - OmegaE) * tk - OmegaE * eph.lToe;
            return new[]
            {
                xo * Math.Cos(node) - yo * Math.Cos(inc) * Math.Sin(node),
                xo * Math.Sin(node) + yo * Math.Cos(inc) * Math.Cos(node),
                yo * Math.Sin(inc)
            };
        }

        [Fact]
        public void PositionAndClockFromTheBroadcastEphemeris()
        {
            // The static store is emptied first, so only the PRN 5 ephemeris loaded here can be
            // used.
            Satellite.ClearEphData();
            NavData eph = Ephemeris(5, 2300, 302400.0);
            Satellite.PutinBroadcastEphemeris(eph);

            // This epoch is 1800 s after toe.
            GPStime epoch = new GPStime(2300, 304200.0);               // 30 minutes after toe
            SpatialPosition station = new SpatialPosition(-2148744.0, 4426641.0, 4044655.0);
            double ps = 21500000.0;

            SpatialPosition sat;
            double sateClk, rovClk, tgd;
            short channel;
            int iode;
            bool ok = GNSSSatellite.GetGnssSatePosition(5, epoch, station, ps, out sat, out sateClk, out rovClk,
                out channel, out iode, out tgd);

            // Transmission time: reception time less the travel time ps/c and the satellite clock offset.
            double t1 = epoch.Second - ps / C;
            // The clock offset is evaluated once at t1 and then subtracted, a single correction
            // step.
            double t2 = t1 - Clock(eph, t1);
            double[] p = Orbit(eph, t2);
            double clk = Clock(eph, t2);
            double dx = p[0] - station.x, dy = p[1] - station.y, dz = p[2] - station.z;
            double range = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            // The Earth turns by omegaE * range / c while the signal travels.
            double th = OmegaE * range / C;

            Assert.True(ok);
            Assert.Equal(Math.Cos(th) * p[0] + Math.Sin(th) * p[1], sat.x, 3);
            Assert.Equal(-Math.Sin(th) * p[0] + Math.Cos(th) * p[1], sat.y, 3);
            Assert.Equal(p[2], sat.z, 3);
            Assert.Equal(clk, sateClk, 15);
            // The receiver clock is checked as whatever range error remains, in seconds, plus the
            // satellite clock.
            Assert.Equal((ps - range) / C + clk, rovClk, 12);
            Assert.Equal(77, iode);
            Assert.Equal(-1.1e-8, tgd, 15);
        }

        [Fact]
        public void NoPositionFromAnUnhealthyOrTooOldEphemeris()
        {
            SpatialPosition station = new SpatialPosition(-2148744.0, 4426641.0, 4044655.0);
            SpatialPosition sat;
            double sateClk, rovClk, tgd;
            short channel;
            int iode;

            Satellite.ClearEphData();
            NavData sick = Ephemeris(6, 2300, 302400.0);
            // Any non-zero health value is enough to make the query fail.
            sick.iSatHealth = 1;
            Satellite.PutinBroadcastEphemeris(sick);
            Assert.False(GNSSSatellite.GetGnssSatePosition(6, new GPStime(2300, 302400.0), station, 21500000.0,
                out sat, out sateClk, out rovClk, out channel, out iode, out tgd));

            // More than three hours away from toe the ephemeris is no longer used.
            Satellite.ClearEphData();
            Satellite.PutinBroadcastEphemeris(Ephemeris(6, 2300, 302400.0));
            // Two hours from toe is still accepted, while four hours is rejected.
            Assert.True(GNSSSatellite.GetGnssSatePosition(6, new GPStime(2300, 302400.0 + 2 * 3600), station, 21500000.0,
                out sat, out sateClk, out rovClk, out channel, out iode, out tgd));
            Assert.False(GNSSSatellite.GetGnssSatePosition(6, new GPStime(2300, 302400.0 + 4 * 3600), station, 21500000.0,
                out sat, out sateClk, out rovClk, out channel, out iode, out tgd));

            // No ephemeris for the satellite at all.
            Assert.False(GNSSSatellite.GetGnssSatePosition(9, new GPStime(2300, 302400.0), station, 21500000.0,
                out sat, out sateClk, out rovClk, out channel, out iode, out tgd));
            // Cleared again so later tests start without this ephemeris.
            Satellite.ClearEphData();
        }

        /// <summary>The GLONASS slots k and k + 4 of each plane share one frequency channel: slot 8 is channel +6, as slot 4.</summary>
        [Fact]
        public void GlonassSlotsOfOnePairShareTheirFrequency()
        {
            foreach (int slot in new[] { 1, 2, 3, 4, 9, 10, 11, 12, 17, 18, 19, 20 })
            {
                // Indexes slot − 1 and slot + 3 are the zero-based positions of slot k and slot k
                // + 4, checked for both rows of the table.
                Assert.Equal(Constant.GLO_FREQU_FDMA[0, slot - 1], Constant.GLO_FREQU_FDMA[0, slot + 3]);
                Assert.Equal(Constant.GLO_FREQU_FDMA[1, slot - 1], Constant.GLO_FREQU_FDMA[1, slot + 3]);
            }
            // Index 7 is slot 8 on channel +6: 1602 MHz + 6 × 562.5 kHz = 1605.375 MHz.
            Assert.Equal(1605375000.0, Constant.GLO_FREQU_FDMA[0, 7]);
            // Second row, channel +6: 1246 MHz + 6 × 437.5 kHz = 1248.625 MHz. The expected
            // wavelength is c divided by that frequency.
            Assert.Equal(Constant.C / 1248625000.0, Constant.GLO_LAMBDA_FDMA[1, 7]);
        }
    }
}
