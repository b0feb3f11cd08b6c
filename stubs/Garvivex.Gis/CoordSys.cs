// Stand-in for Garvivex.Gis (the maker's GIS engine): coordinate-system records. Type ids follow the
// numeric codes 002's CoordianteMap converts to (EPSG-like geographic ids, 43000-range projections).
namespace Garvivex.Gis
{
    public enum PJCoordSysType { PrjCoordSys, GeoCoordSys }

    public enum GeoCoordSysType { UserDefined = -1, WGS1984 = 4326, Beijing1954 = 4214, Xian1980 = 4610, China2000 = 4490 }

    public enum ProjectionType { None = 43000 }

    public class GeoCoordSys
    {
        public GeoCoordSysType TypeID { get; set; } = GeoCoordSysType.WGS1984;

        /// <summary>Semi-major axis in metres.</summary>
        public double Axis { get; set; } = 6378137.0;

        /// <summary>Flattening.</summary>
        public double Flatten { get; set; } = 1 / 298.257223563;
    }

    public class PrjParams
    {
        public double CentralMeridian { get; set; }
        public double CentralParallel { get; set; }
        public double FalseEasting { get; set; }
        public double FalseNorthing { get; set; }
        public double ScaleFactor { get; set; } = 1.0;
        public double StandardParallel1 { get; set; }
        public double StandardParallel2 { get; set; }
        public double Azimuth { get; set; }
        public double FirstPointLongitude { get; set; }
        public double SecondPointLongitude { get; set; }
    }

    public class PrjCoordSys
    {
        public PJCoordSysType TypeID { get; set; }
        public ProjectionType Projection { get; set; } = ProjectionType.None;
        public PrjParams PrjParams { get; set; } = new PrjParams();
        public GeoCoordSys GeoCoordSys { get; set; } = new GeoCoordSys();
    }

    /// <summary>Seven-parameter datum shift, in the units the caller stores.</summary>
    public class TransParams
    {
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
        public double TranslateZ { get; set; }
        public double RotateX { get; set; }
        public double RotateY { get; set; }
        public double RotateZ { get; set; }
        public double ScaleDifference { get; set; }
    }
}
