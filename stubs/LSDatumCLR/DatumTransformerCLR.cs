// Stand-in for LSDatumCLR (the maker's native least-squares datum library): fits datum
// transformation parameters (Bursa-Wolf with small angles, or about the centroid) and the plane
// and height adjustments of a coordinate system read from a .crd file, by least squares.
using System;
using CRSCLR;
using ubjCLR;

namespace LSDatumCLR
{
    /// <summary>A control point: WGS-84 B, L (radians), H and its known local north x, east y, height h.</summary>
    public class PointStruct_CLR
    {
        public string name;
        public double B;
        public double L;
        public double H;
        public double x;
        public double y;
        public double h;
    }

    public class DatumTransformerCLR
    {
        /// <summary>Coordinate kind: Cartesian X, Y, Z.</summary>
        public const int CoordXYZ = 0;
        /// <summary>Coordinate kind: B, L (radians), H on WGS-84.</summary>
        public const int CoordBLHWgs84 = 1;
        /// <summary>Coordinate kind: B, L (radians), H on the destination ellipsoid of the .crd file.</summary>
        public const int CoordBLHLocal = 5;

        private const double Wgs84A = 6378137.0;
        private const double Wgs84InvF = 298.257223563;

        private CRSRFCLR crs;

        public bool ReadCrdFile(string path)
        {
            var file = new CRDFileCLR();
            if (!file.ReadCrdFile(path))
            {
                return false;
            }
            crs = file.m_crsrfclr;
            return true;
        }

        /// <summary>
        /// Fits the transformation from src to dst points (triples, flattened). calculateType: 1 six
        /// parameters (no scale), 2 and 3 seven parameters, 4 ten parameters (about the source centroid).
        /// residual holds dst minus transformed src, three values a point, in metres.
        /// </summary>
        public bool CalDatumTransformerParams(int srcKind, int dstKind, double[] srcPoints, double[] dstPoints,
            int calculateType, out DatumTransUBJCLR ubj, out double[] residual)
        {
            ubj = null;
            residual = null;
            if (srcPoints == null || dstPoints == null || srcPoints.Length != dstPoints.Length || srcPoints.Length % 3 != 0
                || calculateType < 1 || calculateType > 4)
            {
                return false;
            }
            int n = srcPoints.Length / 3;
            if (n < 3)
            {
                return false;
            }
            var src = new double[n][];
            var dst = new double[n][];
            for (int i = 0; i < n; i++)
            {
                src[i] = ToXyz(srcKind, srcPoints, i);
                dst[i] = ToXyz(dstKind, dstPoints, i);
                if (src[i] == null || dst[i] == null)
                {
                    return false;
                }
            }
            double[] srcCentre = Mean(src);
            double[] dstCentre = Mean(dst);
            bool withScale = calculateType != 1;
            int unknowns = withScale ? 4 : 3;
            var normal = new double[unknowns, unknowns];
            var rhs = new double[unknowns];
            for (int i = 0; i < n; i++)
            {
                double x = src[i][0] - srcCentre[0], y = src[i][1] - srcCentre[1], z = src[i][2] - srcCentre[2];
                double[] d = { dst[i][0] - dstCentre[0] - x, dst[i][1] - dstCentre[1] - y, dst[i][2] - dstCentre[2] - z };
                // rows for (rx, ry, rz, m)
                double[][] rows =
                {
                    new[] { 0, z, -y, x },
                    new[] { -z, 0, x, y },
                    new[] { y, -x, 0, z }
                };
                for (int r = 0; r < 3; r++)
                {
                    for (int j = 0; j < unknowns; j++)
                    {
                        rhs[j] += rows[r][j] * d[r];
                        for (int k = 0; k < unknowns; k++)
                        {
                            normal[j, k] += rows[r][j] * rows[r][k];
                        }
                    }
                }
            }
            double[] solution = Solve(normal, rhs);
            if (solution == null)
            {
                return false;
            }
            var result = new DatumTransUBJCLR { dx_rx = solution[0], dy_ry = solution[1], dz_rz = solution[2], dRatio = withScale ? solution[3] : 0 };
            double[] centre = calculateType == 4 ? srcCentre : new double[3];
            result.cx = centre[0];
            result.cy = centre[1];
            result.cz = centre[2];
            double[] shifted = Shift(result, srcCentre, false);
            result.dx_x = dstCentre[0] - shifted[0];
            result.dy_y = dstCentre[1] - shifted[1];
            result.dz_z = dstCentre[2] - shifted[2];
            residual = new double[3 * n];
            for (int i = 0; i < n; i++)
            {
                double[] t = Shift(result, src[i], true);
                for (int k = 0; k < 3; k++)
                {
                    residual[3 * i + k] = dst[i][k] - t[k];
                }
            }
            ubj = result;
            return true;
        }

        /// <summary>
        /// Fits the plane adjustment (option 2: four parameters) and the height adjustment (option 4:
        /// inclined plane; a constant shift with fewer than three points) between the points projected
        /// with the .crd system and their known local coordinates. Option 0 skips a fit.
        /// Returns 0 both succeeded, -1 both failed, 1 only the plane fit succeeded, 2 only the height fit.
        /// Residuals: two values (north, east) a plane point, one a height point.
        /// </summary>
        public int CalPlaneVerticalAdjParams(PointStruct_CLR[] horPoints, PointStruct_CLR[] verPoints, int horOption,
            out HoriAdjUBJCLR horParams, out double[] horResidual, int verOption, out VertlAdjUBJCLR verParams, out double[] verResidual)
        {
            horParams = null;
            horResidual = null;
            verParams = null;
            verResidual = null;
            bool horOk = horOption == 0 || (horOption == 2 && FitPlane(horPoints, out horParams, out horResidual));
            bool verOk = verOption == 0 || (verOption == 4 && FitHeight(verPoints, out verParams, out verResidual));
            if (horOk && verOk)
            {
                return 0;
            }
            if (horOk)
            {
                return 1;
            }
            return verOk ? 2 : -1;
        }

        private bool FitPlane(PointStruct_CLR[] points, out HoriAdjUBJCLR result, out double[] residual)
        {
            result = null;
            residual = null;
            if (points == null || points.Length < 2 || crs == null)
            {
                return false;
            }
            int n = points.Length;
            var grid = new double[n][];
            for (int i = 0; i < n; i++)
            {
                grid[i] = Project(points[i]);
                if (grid[i] == null)
                {
                    return false;
                }
            }
            double x0 = 0, y0 = 0, lx = 0, ly = 0;
            for (int i = 0; i < n; i++)
            {
                x0 += grid[i][0] / n;
                y0 += grid[i][1] / n;
                lx += points[i].x / n;
                ly += points[i].y / n;
            }
            double sab = 0, sbb = 0, sba = 0;
            for (int i = 0; i < n; i++)
            {
                double u = grid[i][0] - x0, v = grid[i][1] - y0;
                double du = points[i].x - lx, dv = points[i].y - ly;
                sab += u * du + v * dv;
                sba += u * dv - v * du;
                sbb += u * u + v * v;
            }
            if (sbb <= 0)
            {
                return false;
            }
            double a = sab / sbb, b = sba / sbb;
            result = new HoriAdjUBJCLR
            {
                x0 = x0,
                y0 = y0,
                dx_x = lx - x0,
                dy_y = ly - y0,
                dr = Math.Atan2(b, a),
                dRatio = Math.Sqrt(a * a + b * b) - 1
            };
            residual = new double[2 * n];
            for (int i = 0; i < n; i++)
            {
                double u = grid[i][0] - x0, v = grid[i][1] - y0;
                residual[2 * i] = points[i].x - (lx + a * u - b * v);
                residual[2 * i + 1] = points[i].y - (ly + b * u + a * v);
            }
            return true;
        }

        private bool FitHeight(PointStruct_CLR[] points, out VertlAdjUBJCLR result, out double[] residual)
        {
            result = null;
            residual = null;
            if (points == null || points.Length < 1 || crs == null)
            {
                return false;
            }
            int n = points.Length;
            var grid = new double[n][];
            double ox = 0, oy = 0, mean = 0;
            for (int i = 0; i < n; i++)
            {
                grid[i] = Project(points[i]);
                if (grid[i] == null)
                {
                    return false;
                }
                ox += grid[i][0] / n;
                oy += grid[i][1] / n;
                mean += (points[i].h - grid[i][2]) / n;
            }
            double sx = 0, sy = 0;
            if (n >= 3)
            {
                var normal = new double[2, 2];
                var rhs = new double[2];
                for (int i = 0; i < n; i++)
                {
                    double u = grid[i][0] - ox, v = grid[i][1] - oy, d = points[i].h - grid[i][2] - mean;
                    normal[0, 0] += u * u;
                    normal[0, 1] += u * v;
                    normal[1, 1] += v * v;
                    rhs[0] += u * d;
                    rhs[1] += v * d;
                }
                normal[1, 0] = normal[0, 1];
                double[] s = Solve(normal, rhs);
                if (s == null)
                {
                    return false;
                }
                sx = s[0];
                sy = s[1];
            }
            result = new VertlAdjUBJCLR { orgX = ox, orgY = oy, slopeX = sx, slopeY = sy, deltH = mean };
            residual = new double[n];
            for (int i = 0; i < n; i++)
            {
                residual[i] = points[i].h - grid[i][2] - (mean + sx * (grid[i][0] - ox) + sy * (grid[i][1] - oy));
            }
            return true;
        }

        /// <summary>North, east and height of a WGS-84 point in the .crd system, or null when its projection is not supported.</summary>
        private double[] Project(PointStruct_CLR point)
        {
            double a = crs.dstEllipseInf.dSemimajor, invF = crs.dstEllipseInf.dOblateness;
            double[] xyz = BlhToXyz(point.B, point.L, point.H, Wgs84A, Wgs84InvF);
            EllipseConvertInfCLR shift = crs.ellipseConvertInf;
            if (shift.transModel != 0)
            {
                var p = new DatumTransUBJCLR
                {
                    dx_x = shift.dx_x, dy_y = shift.dy_y, dz_z = shift.dz_z,
                    dx_rx = shift.dx_rx, dy_ry = shift.dy_ry, dz_rz = shift.dz_rz, dRatio = shift.dRatio
                };
                xyz = Shift(p, xyz, true);
            }
            double[] blh = XyzToBlh(xyz, a, invF);
            if (crs.crsDef.crstype == CRSRFCLR.CGCRS_GEO || crs.projectPara.projectWay != 0)
            {
                return null;
            }
            ProjectParaCLR pp = crs.projectPara;
            double[] ne = TransverseMercator(blh[0], blh[1], a + pp.projHeight, invF, pp.centralMeridian, pp.originalLat, pp.scale);
            return new[] { ne[0] + pp.falseNorth, ne[1] + pp.falseEast, blh[2] };
        }

        private double[] ToXyz(int kind, double[] values, int i)
        {
            double u = values[3 * i], v = values[3 * i + 1], w = values[3 * i + 2];
            switch (kind)
            {
                case CoordXYZ:
                    return new[] { u, v, w };
                case CoordBLHWgs84:
                    return BlhToXyz(u, v, w, Wgs84A, Wgs84InvF);
                case CoordBLHLocal:
                    return crs == null ? null : BlhToXyz(u, v, w, crs.dstEllipseInf.dSemimajor, crs.dstEllipseInf.dOblateness);
                default:
                    return null;
            }
        }

        private static double[] Shift(DatumTransUBJCLR p, double[] x, bool withTranslation)
        {
            double dx = x[0] - p.cx, dy = x[1] - p.cy, dz = x[2] - p.cz;
            double[] r =
            {
                x[0] + p.dRatio * dx - p.dz_rz * dy + p.dy_ry * dz,
                x[1] + p.dz_rz * dx + p.dRatio * dy - p.dx_rx * dz,
                x[2] - p.dy_ry * dx + p.dx_rx * dy + p.dRatio * dz
            };
            if (withTranslation)
            {
                r[0] += p.dx_x;
                r[1] += p.dy_y;
                r[2] += p.dz_z;
            }
            return r;
        }

        private static double[] Mean(double[][] points)
        {
            var m = new double[3];
            foreach (double[] p in points)
            {
                for (int k = 0; k < 3; k++)
                {
                    m[k] += p[k] / points.Length;
                }
            }
            return m;
        }

        internal static double[] BlhToXyz(double b, double l, double h, double a, double invF)
        {
            double f = 1 / invF, e2 = f * (2 - f);
            double n = a / Math.Sqrt(1 - e2 * Math.Sin(b) * Math.Sin(b));
            return new[]
            {
                (n + h) * Math.Cos(b) * Math.Cos(l),
                (n + h) * Math.Cos(b) * Math.Sin(l),
                (n * (1 - e2) + h) * Math.Sin(b)
            };
        }

        internal static double[] XyzToBlh(double[] xyz, double a, double invF)
        {
            double f = 1 / invF, e2 = f * (2 - f);
            double p = Math.Sqrt(xyz[0] * xyz[0] + xyz[1] * xyz[1]);
            double l = Math.Atan2(xyz[1], xyz[0]);
            double b = Math.Atan2(xyz[2], p * (1 - e2));
            double h = 0;
            for (int i = 0; i < 10; i++)
            {
                double n = a / Math.Sqrt(1 - e2 * Math.Sin(b) * Math.Sin(b));
                h = p / Math.Cos(b) - n;
                b = Math.Atan2(xyz[2], p * (1 - e2 * n / (n + h)));
            }
            return new[] { b, l, h };
        }

        /// <summary>Transverse Mercator: northing and easting (without false origin) from B, L.</summary>
        internal static double[] TransverseMercator(double b, double l, double a, double invF, double l0, double b0, double k0)
        {
            double f = 1 / invF, e2 = f * (2 - f), ep2 = e2 / (1 - e2);
            double n = a / Math.Sqrt(1 - e2 * Math.Sin(b) * Math.Sin(b));
            double t = Math.Tan(b) * Math.Tan(b);
            double c = ep2 * Math.Cos(b) * Math.Cos(b);
            double dl = Math.IEEERemainder(l - l0, 2 * Math.PI);
            double A = dl * Math.Cos(b);
            double east = k0 * n * (A + (1 - t + c) * Math.Pow(A, 3) / 6
                + (5 - 18 * t + t * t + 72 * c - 58 * ep2) * Math.Pow(A, 5) / 120);
            double north = k0 * (Meridian(b, a, e2) - Meridian(b0, a, e2) + n * Math.Tan(b) * (A * A / 2
                + (5 - t + 9 * c + 4 * c * c) * Math.Pow(A, 4) / 24
                + (61 - 58 * t + t * t + 600 * c - 330 * ep2) * Math.Pow(A, 6) / 720));
            return new[] { north, east };
        }

        private static double Meridian(double b, double a, double e2)
        {
            double e4 = e2 * e2, e6 = e4 * e2;
            return a * ((1 - e2 / 4 - 3 * e4 / 64 - 5 * e6 / 256) * b
                - (3 * e2 / 8 + 3 * e4 / 32 + 45 * e6 / 1024) * Math.Sin(2 * b)
                + (15 * e4 / 256 + 45 * e6 / 1024) * Math.Sin(4 * b)
                - 35 * e6 / 3072 * Math.Sin(6 * b));
        }

        /// <summary>Solves a small linear system by Gaussian elimination; null when singular.</summary>
        private static double[] Solve(double[,] m, double[] rhs)
        {
            int n = rhs.Length;
            var a = (double[,])m.Clone();
            var x = (double[])rhs.Clone();
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < n; r++)
                {
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                    {
                        pivot = r;
                    }
                }
                if (Math.Abs(a[pivot, col]) < 1e-12)
                {
                    return null;
                }
                for (int k = 0; k < n; k++)
                {
                    double tmp = a[col, k]; a[col, k] = a[pivot, k]; a[pivot, k] = tmp;
                }
                double t2 = x[col]; x[col] = x[pivot]; x[pivot] = t2;
                for (int r = 0; r < n; r++)
                {
                    if (r == col)
                    {
                        continue;
                    }
                    double factor = a[r, col] / a[col, col];
                    for (int k = col; k < n; k++)
                    {
                        a[r, k] -= factor * a[col, k];
                    }
                    x[r] -= factor * x[col];
                }
            }
            for (int i = 0; i < n; i++)
            {
                x[i] /= a[i, i];
            }
            return x;
        }
    }
}
