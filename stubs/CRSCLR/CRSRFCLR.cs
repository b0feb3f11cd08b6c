// Stand-in for CRSCLR (the maker's native coordinate-system library): the coordinate-system record
// (definition, projection, destination ellipsoid, datum shift, plane and height adjustment).
// Angles are radians; dOblateness is the inverse flattening; dRatio values are unitless scale differences.
namespace CRSCLR
{
    public class CRSRFCLR
    {
        /// <summary>crstype: projected system.</summary>
        public const int CGCRS_PRJ = 0;
        /// <summary>crstype: geographic system.</summary>
        public const int CGCRS_GEO = 1;

        public CrsDefCLR crsDef = new CrsDefCLR();
        public ProjectParaCLR projectPara = new ProjectParaCLR();
        public EllipseInfCLR dstEllipseInf = new EllipseInfCLR();
        public EllipseConvertInfCLR ellipseConvertInf = new EllipseConvertInfCLR();
        public PlaneConvertInfCLR _2dConvertInf = new PlaneConvertInfCLR();
        public HeightCouvadeInfCLR hCouvadeInf = new HeightCouvadeInfCLR();
    }

    public class CrsDefCLR
    {
        public int crstype;
    }

    public class ProjectParaCLR
    {
        /// <summary>Projection id; 0 is transverse Mercator (Gauss-Krueger), -1 none.</summary>
        public int projectWay;
        public double centralMeridian;
        public double originalLat;
        public double falseEast;
        public double falseNorth;
        public double scale = 1.0;
        public double azimuth;
        public double lam1;
        public double lam2;
        public double stdParallel1;
        public double stdParallel2;
        public double projHeight;
        public double averageLat;
    }

    public class EllipseInfCLR
    {
        public int ellipseIndex;
        public double dSemimajor = 6378137.0;
        public double dOblateness = 298.257223563;
    }

    /// <summary>Seven-parameter shift from WGS-84 to the destination datum (transModel 1 or 2; 0 none).</summary>
    public class EllipseConvertInfCLR
    {
        public int transModel;
        public double dx_x;
        public double dy_y;
        public double dz_z;
        public double dx_rx;
        public double dy_ry;
        public double dz_rz;
        public double dRatio;
    }

    /// <summary>Plane (four-parameter) adjustment about the origin x0, y0.</summary>
    public class PlaneConvertInfCLR
    {
        public double x0;
        public double y0;
        public double dx_x;
        public double dy_y;
        public double dr;
        public double dRatio;
    }

    /// <summary>Height adjustment: deltH + slopeX * (x - orgX) + slopeY * (y - orgY).</summary>
    public class HeightCouvadeInfCLR
    {
        public double orgX;
        public double orgY;
        public double slopeX;
        public double slopeY;
        public double deltH;
    }
}
