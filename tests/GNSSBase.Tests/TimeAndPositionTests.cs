/*
 * Checks GPStime conversions between calendar date, week/second and DateTime; the carry across the
 * week boundary in time arithmetic; and GPS/UTC conversion on both sides of a leap second. It also
 * checks conversions between geodetic, Earth-centred Cartesian and local north/east/up
 * coordinates. Expected positions are computed here from the WGS-84 constants and closed-form
 * formulas, not from the library, so an ellipsoid or formula mismatch shows up.
 */
using System;
using GNSSBase.BaseCls;
using GNSSBase.Decode;
using GNSSBase.Position;
using Xunit;

namespace GNSSBase.Tests
{
    /// <summary>
    /// Time conversion (calendar date <-> GPS week/second, GPS <-> UTC with leap seconds)
    /// and coordinate conversion (BLH <-> XYZ <-> local north/east/up).
    /// </summary>
    public class TimeAndPositionTests
    {
        private const double A = 6378137.0;                       // WGS-84 semi-major axis
        private const double Flat = 1 / 298.257223563;            // WGS-84 flattening
        /// <summary>
        /// Degrees to radians: GeoPosition takes latitude and longitude in radians.
        /// </summary>
        private const double Deg = Math.PI / 180;

        [Fact]
        public void CalendarDateGivesGpsWeekAndSecondAndBack()
        {
            // 2024-03-15 is the Friday of GPS week 2305 (which began on Sunday 2024-03-10).
            GPStime t = new GPStime(2024, 3, 15, 12, 30, 45.5);

            Assert.Equal(2305, t.Week);
            // Friday is day 5 of the week, so the second of week is 432000 + 45045.5 = 477045.5.
            Assert.Equal(5 * 86400 + 12 * 3600 + 30 * 60 + 45.5, t.Second, 9);
            Assert.Equal(new DateTime(2024, 3, 15, 12, 30, 45, 500), t.ConvertToDatetime());

            GPStime fromDate = new GPStime(new DateTime(2024, 3, 15, 12, 30, 45, 500));
            Assert.Equal(0, fromDate.CompareTo(t));
        }

        [Fact]
        public void AddingSecondsCarriesAcrossTheWeekBoundary()
        {
            // 604799 is the last whole second of a 604800 s week.
            GPStime endOfWeek = new GPStime(2305, 604799.0);

            // 604799 + 2 = 604801 passes the week length, so the week rises by one and 1 s is left
            // over.
            GPStime next = endOfWeek + 2.0;
            Assert.Equal(2306, next.Week);
            Assert.Equal(1.0, next.Second, 9);

            GPStime back = next - 3.0;
            Assert.Equal(2305, back.Week);
            Assert.Equal(604798.0, back.Second, 9);
            // Subtracting two GPStime values gives signed seconds, even across the week boundary.
            Assert.Equal(-3.0, back - next, 9);
        }

        [Fact]
        public void GpsToUtcUsesTheLeapSecondsInForceAtThatTime()
        {
            // The leap second of 2016-12-31 23:59:60 UTC took GPS-UTC from 17 s to 18 s.
            GPStime gpsAfter = new GPStime(2017, 1, 1, 0, 0, 18);
            // At this point GPS-UTC is 18 s, so 18 s GPS time falls on UTC midnight.
            GPStime utcAfter = CommonDecoding.gpst2utc(gpsAfter);
            Assert.Equal(0, utcAfter.CompareTo(new GPStime(2017, 1, 1, 0, 0, 0)));

            GPStime gpsBefore = new GPStime(2017, 1, 1, 0, 0, 10);
            GPStime utcBefore = CommonDecoding.gpst2utc(gpsBefore);
            // In UTC this instant is still before the leap second, so 17 s applies: 10 - 17 = -7
            // s, seven seconds before midnight.
            Assert.Equal(0, utcBefore.CompareTo(new GPStime(2016, 12, 31, 23, 59, 53)));

            // Both round trips must pick the same offset as the forward conversion on each side of
            // the leap second.
            Assert.Equal(0, CommonDecoding.utc2gpst(utcAfter).CompareTo(gpsAfter));
            Assert.Equal(0, CommonDecoding.utc2gpst(utcBefore).CompareTo(gpsBefore));

            Assert.Equal(18.0, CommonDecoding.getLeapSecond(new GPStime(2020, 6, 1, 0, 0, 0)));
            Assert.Equal(15.0, CommonDecoding.getLeapSecond(new GPStime(2010, 6, 1, 0, 0, 0)));
        }

        [Fact]
        public void GeodeticToCartesianOnTheAxesOfTheEllipsoid()
        {
            // On the equator the point lies at a + h from the centre; at the pole at b + h, b = a (1 - f).
            SpatialPosition equator = PositionTransform.Geo2Spatial(new GeoPosition(0, 90 * Deg, 100.0));
            // Latitude 0 and longitude 90 degrees put the point on the y axis, at a + h.
            Assert.Equal(0.0, equator.x, 6);
            Assert.Equal(A + 100.0, equator.y, 6);
            Assert.Equal(0.0, equator.z, 6);

            SpatialPosition pole = new GeoPosition(90 * Deg, 0, 50.0).ConvertToSpatialPosition();
            Assert.Equal(0.0, pole.x, 6);
            Assert.Equal(0.0, pole.y, 6);
            // Polar radius b = a(1 - f), plus the height.
            Assert.Equal(A * (1 - Flat) + 50.0, pole.z, 6);
        }

        [Theory]
        [InlineData(39.9042, 116.4074, 52.3)]        // north-east, on the ground
        [InlineData(-33.8688, -70.6693, 4500.0)]     // south-west, on a mountain
        [InlineData(55.0, 10.0, 20200000.0)]         // a satellite-like height
        public void CartesianBackToGeodeticGivesTheSamePoint(double latDeg, double lonDeg, double h)
        {
            // After the round trip, latitude and longitude must agree to 1e-10 rad and height to a
            // millimetre. The cases mix the signs of both angles and include a height far above
            // the surface.
            GeoPosition geo = new GeoPosition(latDeg * Deg, lonDeg * Deg, h);

            SpatialPosition xyz = PositionTransform.Geo2Spatial(geo);
            GeoPosition back = xyz.ConvertToGeoPosition();

            Assert.Equal(geo.b, back.b, 10);
            Assert.Equal(geo.l, back.l, 10);
            Assert.Equal(geo.h, back.h, 3);
        }

        [Fact]
        public void LocalNorthEastUpOfNearbyPoints()
        {
            GeoPosition station = new GeoPosition(39.9042 * Deg, 116.4074 * Deg, 52.3);
            SpatialPosition origin = station.ConvertToSpatialPosition();

            // The point 100 m higher on the same normal must come out as pure up.
            PlanePosition up = PositionTransform.Spatial2Zxdp(
                new GeoPosition(station.b, station.l, station.h + 100.0).ConvertToSpatialPosition(), origin);
            Assert.Equal(0.0, up.n, 6);
            Assert.Equal(0.0, up.e, 6);
            Assert.Equal(100.0, up.u, 6);

            // 0.001 degree further east along the parallel: e = (N + h) cos(B) dL, N the prime vertical radius.
            double e2 = 2 * Flat - Flat * Flat;
            // Prime vertical radius N = a / sqrt(1 - e^2 sin^2 B), with squared eccentricity e^2 =
            // 2f - f^2.
            double n = A / Math.Sqrt(1 - e2 * Math.Sin(station.b) * Math.Sin(station.b));
            PlanePosition east = PositionTransform.Geo2Zxdp(new GeoPosition(station.b, station.l + 0.001 * Deg, station.h), origin);
            // At this latitude 0.001 degree of longitude is about 85 m. The parallel's curvature
            // leaves only a sub-millimetre north component, well under the 1 cm allowed below.
            Assert.Equal((n + station.h) * Math.Cos(station.b) * 0.001 * Deg, east.e, 3);
            Assert.True(Math.Abs(east.n) < 0.01);

            // Converting the local offset back must give the Earth-centred point to within a
            // micrometre.
            SpatialPosition again = PositionTransform.Zxdp2Spatial(east, origin);
            Assert.True(SpatialPosition.Distance(again, new GeoPosition(station.b, station.l + 0.001 * Deg, station.h).ConvertToSpatialPosition()) < 1e-6);
        }
    }
}
