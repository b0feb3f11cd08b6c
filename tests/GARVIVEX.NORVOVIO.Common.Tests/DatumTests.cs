using System;
using System.IO;
using GARVIVEX.NORVOVIO.Common.GIS;
using LSDatumCLR;
using Xunit;

namespace GARVIVEX.NORVOVIO.Common.Tests
{
    [Collection("002 host")]
    public class DatumTests
    {
        private const double A = 6378137.0, F = 1 / 298.257223563, E2 = F * (2 - F);

        /// <summary>A project whose GIS part has its folder, as the coordinate calculations need.</summary>
        private static void OpenProjectWithGisFolder()
        {
            string root = TestDirs.NewTemp();
            var project = new NORVOVIOProject("Datum", root);
            var gis = new GISProject(root, "Datum");
            Directory.CreateDirectory(gis.ProjectInfo.WorkspaceRootPath);
            project.GISProject = gis;
            ProjectMangerBase.Instance.CurrentProject = project;
        }

        [Fact]
        public void TransParams_FromPointPairs_RecoverTheShiftBetweenDatums()
        {
            OpenProjectWithGisFolder();
            var manager = PrjCoordinateSystemManager.Instance;
            manager.ReadPrjCoordinateTemplate(ConstantPath.NORVOVIOCoordinateTemplatePath + "Default.xml");

            double[][] wgs = { new[] { 30.0, 114.0, 20.0 }, new[] { 30.1, 114.2, 35.0 }, new[] { 29.9, 114.3, 10.0 }, new[] { 30.05, 113.9, 50.0 } };
            var src = new double[12];
            var dst = new double[12];
            for (int i = 0; i < 4; i++)
            {
                double b = wgs[i][0] * Math.PI / 180, l = wgs[i][1] * Math.PI / 180, h = wgs[i][2];
                src[3 * i] = b; src[3 * i + 1] = l; src[3 * i + 2] = h;
                double[] x = ToXyz(b, l, h);
                // truth: translation (-100, 50, 30) m and scale 4 ppm
                double[] moved = { x[0] * (1 + 4e-6) - 100, x[1] * (1 + 4e-6) + 50, x[2] * (1 + 4e-6) + 30 };
                double[] blh = ToBlh(moved);
                dst[3 * i] = blh[0]; dst[3 * i + 1] = blh[1]; dst[3 * i + 2] = blh[2];
            }

            var ubj = new ubjCLR.DatumTransUBJCLR();
            double[] residual = null;
            Assert.True(manager.CalculateTransParams(src, dst, manager.CurrentCRSRFCLR, 3, ref ubj, ref residual));
            Assert.Equal(-100, ubj.dx_x, 2);
            Assert.Equal(50, ubj.dy_y, 2);
            Assert.Equal(30, ubj.dz_z, 2);
            Assert.Equal(4e-6, ubj.dRatio, 9);
            Assert.All(residual, r => Assert.True(Math.Abs(r) < 1e-3));

            // one control point: the height adjustment is the height difference alone
            var point = new PointStruct_CLR { B = src[0], L = src[1], H = 20.0, x = 0, y = 0, h = 18.5 };
            var hor = new ubjCLR.HoriAdjUBJCLR();
            var ver = new ubjCLR.VertlAdjUBJCLR();
            double[] horResidual = null, verResidual = null;
            Assert.Equal(0, manager.CalculateAdjustPointParams(new PointStruct_CLR[0], new[] { point }, ref hor, ref ver, manager.CurrentCRSRFCLR, ref horResidual, ref verResidual));
            Assert.Equal(-1.5, ver.deltH, 6);

            // without a current project nothing is calculated
            ProjectMangerBase.Instance.CurrentProject = null;
            Assert.False(manager.CalculateTransParams(src, dst, manager.CurrentCRSRFCLR, 3, ref ubj, ref residual));
        }

        private static double[] ToXyz(double b, double l, double h)
        {
            double n = A / Math.Sqrt(1 - E2 * Math.Sin(b) * Math.Sin(b));
            return new[] { (n + h) * Math.Cos(b) * Math.Cos(l), (n + h) * Math.Cos(b) * Math.Sin(l), (n * (1 - E2) + h) * Math.Sin(b) };
        }

        private static double[] ToBlh(double[] x)
        {
            double p = Math.Sqrt(x[0] * x[0] + x[1] * x[1]), b = Math.Atan2(x[2], p * (1 - E2)), h = 0;
            for (int i = 0; i < 10; i++)
            {
                double n = A / Math.Sqrt(1 - E2 * Math.Sin(b) * Math.Sin(b));
                h = p / Math.Cos(b) - n;
                b = Math.Atan2(x[2], p * (1 - E2 * n / (n + h)));
            }
            return new[] { b, Math.Atan2(x[1], x[0]), h };
        }
    }
}
