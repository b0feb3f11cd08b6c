/*
 * Checks the GIS angle types, the coordinate id tables, the ellipsoid and projection catalogues,
 * and the projection template reader. The class joins the "002 host" collection, so xUnit runs it
 * serially with the other classes in that collection. This matters because the template test
 * writes into the shared PrjCoordinateSystemManager singleton.
 */
using System;
using System.IO;
using System.Linq;
using GARVIVEX.NORVOVIO.Common.GIS;
using Xunit;

namespace GARVIVEX.NORVOVIO.Common.Tests
{
    [Collection("002 host")]
    public class CoordinateTests
    {
        private const double Deg = Math.PI / 180.0;

        [Fact]
        public void AngleConversions_DmsAndLatitudeLongitudeStrings()
        {
            var dms = new DMS();
            // 30°15'30" is 30.2583… degrees. Its DMS string pads degrees to three digits and
            // seconds to eight decimals, and SecString is the total in seconds: 30×3600 + 15×60 +
            // 30 = 108930.
            dms.DString = 30 + 15 / 60.0 + 30 / 3600.0;
            Assert.Equal("030°15'30.00000000\"", dms.DMSString);
            Assert.Equal(108930.0, dms.SecString, 4);

            var negative = new DMS();
            negative.DMSString = "-030°15'30.00000000\"";
            // A leading minus in the DMS string carries into both the signed degrees and the
            // radians.
            Assert.Equal(-30.2583333333, negative.DStringWithSignal, 8);
            Assert.Equal(-30.2583333333 * Deg, negative.Rad, 10);

            var lat = new Latitude();
            lat.DMSStringWithDirection = "031°15'30.00000000\"S";
            // The S suffix makes the latitude negative in radians, and the string round-trips with
            // the same suffix.
            Assert.Equal(-(31 + 15 / 60.0 + 30 / 3600.0) * Deg, lat.Rad, 10);
            Assert.Equal("031°15'30.00000000\"S", lat.DMSStringWithDirection);

            var lon = new Longitude();
            lon.DStringWithSignal = -116.5;
            // Signed degrees of -116.5 give W, with the 0.5 degree written as 30 minutes.
            Assert.Equal("116°30'00.00000000\"W", lon.DMSStringWithDirection);
            lon.Rad = 116.5 * Deg;
            Assert.EndsWith("E", lon.DMSStringWithDirection);

            var pair = new AdjustPointPair();
            pair.DB84String = "031°15'30.00000000\"N";
            Assert.Equal((31 + 15 / 60.0 + 30 / 3600.0) * Deg, pair.DB84, 10);
            pair.DB84String = "31°15'30\"N"; // other length: ignored
            Assert.Equal("031°15'30.00000000\"N", pair.DB84String);
        }

        [Fact]
        public void AnglesNearZero_KeepTheirSign()
        {
            var lon = new Longitude();
            // 0.00005 degrees is 0.18 seconds, under one second, yet the value and its E direction
            // must both survive.
            lon.DStringWithSignal = 0.00005;
            Assert.Equal(0.00005, lon.DStringWithSignal, 10);
            Assert.EndsWith("E", lon.DMSStringWithDirection);

            var lat = new Latitude();
            lat.Rad = 0.000001;
            Assert.Equal(0.000001, lat.Rad, 12);
            Assert.EndsWith("N", lat.DMSStringWithDirection);
        }

        [Fact]
        public void CoordinateIdTables_MapBothWaysAndUnknownIsMinusOne()
        {
            var map = new CoordianteMap();
            // Each lookup is checked in both directions with the same pair of ids, and ids absent
            // from a table return -1.
            Assert.Equal(43007, map.GetProjectionTypeFromGARVIVEX(0));
            Assert.Equal(0, map.GetProjectionTypeFromEGIS(43007));
            Assert.Equal(-1, map.GetProjectionTypeFromGARVIVEX(999));
            Assert.Equal(-1, map.GetProjectionTypeFromEGIS(1));
            Assert.Equal(4214, map.GetEllipsoidTypeFromGARVIVEX(1));
            Assert.Equal(1, map.GetEllipsoidTypeFromEGIS(4214));
            Assert.Equal(-1, map.GetEllipsoidTypeFromEGIS(9999));
        }

        [Fact]
        public void Catalogues_EllipsoidsFromCsvAndProjectionsFromXml()
        {
            var ellipsoids = GARVIVEXEllipsoidParamsOperation.ReadEllipsoidListFile();
            Assert.Equal("WGS84", ellipsoids[0].Name);
            // The first CSV row is checked against WGS84's semi-major axis and inverse flattening,
            // and the list ends with a UserDefined entry indexed -1.
            Assert.Equal(6378137.0, ellipsoids[0].SemiMajor);
            Assert.Equal(298.257223563, ellipsoids[0].Doblateness);
            Assert.Equal("UserDefined", ellipsoids.Last().Name);
            Assert.Equal(-1, ellipsoids.Last().Index);

            var projections = new GARVIVEXProjectionParamsOperation();
            Assert.True(projections.ReadXml(ConstantPath.ProjInfoPath));
            ProjectionParam tm = projections.GetProjectionParam(0);
            Assert.Equal("Transverse Mercator", tm.Name);
            Assert.Contains(GARVIVEXProjectionParamsOperation.TagCentralMerdian, tm.ParamsList);
            // An unknown projection id gives null, and a missing XML file makes ReadXml return
            // false instead of throwing.
            Assert.Null(projections.GetProjectionParam(12345));
            Assert.False(projections.ReadXml(TestDirs.Data("missing.xml")));
        }

        [Fact]
        public void CoordinateTemplate_AnglesInDegreesBecomeRadians()
        {
            string file = Path.Combine(TestDirs.NewTemp(), "Oblique.xml");
            // The template stores CentralMeridian and Azimuth in degrees; after reading, the
            // singleton's current projection parameters hold them in radians.
            File.WriteAllText(file, "<?xml version=\"1.0\"?><CoordinateSystemTemplate><PrjCoordSys><Parameters>"
                + "<CentralMeridian>120</CentralMeridian><Azimuth>30.5</Azimuth></Parameters></PrjCoordSys></CoordinateSystemTemplate>");
            PrjCoordinateSystemManager.Instance.ReadPrjCoordinateTemplate(file);
            var para = PrjCoordinateSystemManager.Instance.CurrentCRSRFCLR.projectPara;
            Assert.Equal(120 * Deg, para.centralMeridian, 10);
            Assert.Equal(30.5 * Deg, para.azimuth, 10);
        }
    }
}
