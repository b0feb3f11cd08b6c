/*
 * Opens GeoView's main form through Program.CreateForm with a background file and a foreground
 * file, as the command line gives them, and inspects the SharpMap layers of its single MapBox.
 * Show is called before any check, because the files are loaded when the form is shown. The
 * helpers take the foreground as the last layer; a background that loads is layer 0. The tests
 * cover raster and vector backgrounds, DXF and CDT foregrounds, and files that are missing, of the
 * wrong kind or unreadable, which add no layer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using GeoAPI.Geometries;
using GeoView;
using OgcGeometryType = NetTopologySuite.Geometries.OgcGeometryType;
using SharpMap.Data.Providers;
using SharpMap.Forms;
using SharpMap.Layers;
using Xunit;

namespace GeoView.Tests
{
    /// <summary>
    /// GeoView as Program opens it: Form1 with the background and foreground files of the command line.
    /// </summary>
    public class Form1Tests
    {
        private static string Data(string name)
        {
            // Test files come from a data folder next to the test assembly, resolved from the
            // domain's base directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>Opens GeoView as Program does and shows it (which loads the files).</summary>
        private static Form1 Open(params string[] args)
        {
            Form1 form = Program.CreateForm(args);
            form.Show();
            return form;
        }

        private static MapBox MapBoxOf(Form1 form)
        {
            // Single throws unless exactly one MapBox is among the form's direct controls.
            return form.Controls.OfType<MapBox>().Single();
        }

        private static IGeometry[] ForegroundGeometries(Form1 form)
        {
            // The foreground is taken as the last layer: a VectorLayer backed by a
            // GeometryProvider. The casts throw if it is anything else.
            var layer = (VectorLayer)MapBoxOf(form).Map.Layers.Last();
            return ((GeometryProvider)layer.DataSource).Geometries.ToArray();
        }

        private static double[][] XY(IGeometry geometry)
        {
            // Z is dropped so that coordinates compare as x,y pairs only.
            return geometry.Coordinates.Select(c => new[] { c.X, c.Y }).ToArray();
        }

        [Fact]
        public void ShowsForegroundDxfOverBackgroundTif()
        {
            using (Form1 form = Open(Data("back.tif"), Data("fore.dxf")))
            {
                MapBox mapBox = MapBoxOf(form);
                Assert.IsType<GdalRasterLayer>(mapBox.Map.Layers[0]);
                Assert.IsType<VectorLayer>(mapBox.Map.Layers[1]);
                // Zoomed to the extents of both: the image covers x 1000..1400, y 2000..2300 (world file).
                Assert.Equal(1200, mapBox.Map.Center.X, 6);
                Assert.Equal(2150, mapBox.Map.Center.Y, 6);

                using (var bitmap = new Bitmap(mapBox.Width, mapBox.Height))
                {
                    // The control is rendered into a bitmap so that single pixels can be read.
                    mapBox.DrawToBitmap(bitmap, new Rectangle(0, 0, mapBox.Width, mapBox.Height));
                    // The DXF line from (1050, 2050) to (1350, 2250) is drawn over the image: its midpoint is black.
                    Point onLine = Point.Round(mapBox.Map.WorldToImage(new NetTopologySuite.Geometries.Coordinate(1200, 2150)));
                    // The pixel one row above and one below are also tried, because rounding the
                    // world-to-image point can miss a one-pixel-wide line by a row.
                    Assert.True(IsDark(bitmap.GetPixel(onLine.X, onLine.Y)) || IsDark(bitmap.GetPixel(onLine.X, onLine.Y + 1))
                        || IsDark(bitmap.GetPixel(onLine.X, onLine.Y - 1)));
                    // Away from the drawing, the image's upper left quadrant shows its colour (#c0e8ff).
                    Point inImage = Point.Round(mapBox.Map.WorldToImage(new NetTopologySuite.Geometries.Coordinate(1020, 2280)));
                    Color pixel = bitmap.GetPixel(inImage.X, inImage.Y);
                    // A tolerance of 16 per channel allows small colour shifts where the image is
                    // drawn.
                    Assert.True(Math.Abs(pixel.R - 0xc0) < 16 && Math.Abs(pixel.G - 0xe8) < 16 && pixel.B > 0xf0, pixel.ToString());
                }
            }
        }

        private static bool IsDark(Color c)
        {
            // A pixel counts as dark only when all three channels are below 100.
            return c.R < 100 && c.G < 100 && c.B < 100;
        }

        [Fact]
        public void DxfEntitiesBecomeForegroundGeometriesWithFileCoordinates()
        {
            // The background file does not exist, so only the foreground layer is present.
            using (Form1 form = Open("missing.tif", Data("fore.dxf")))
            {
                Assert.Single(MapBoxOf(form).Map.Layers);
                IGeometry[] geometries = ForegroundGeometries(form);
                Assert.Equal(4, geometries.Length);

                IGeometry line = geometries[0];
                Assert.Equal(OgcGeometryType.LineString, line.OgcGeometryType);
                Assert.Equal(new[] { new[] { 1050.0, 2050.0 }, new[] { 1350.0, 2250.0 } }, XY(line));
                // The line keeps the Z values 5 and 7.5 from the file, even though XY ignores
                // them.
                Assert.Equal(new[] { 5.0, 7.5 }, line.Coordinates.Select(c => c.Z));

                // The second entity becomes a three-vertex line.
                Assert.Equal(new[] { new[] { 1100.0, 2100.0 }, new[] { 1300.0, 2100.0 }, new[] { 1300.0, 2200.0 } }, XY(geometries[1]));

                IGeometry circle = geometries[2];
                Assert.Equal(OgcGeometryType.LineString, circle.OgcGeometryType);
                // The circle becomes a closed LineString of 121 coordinates, that is, 120 segments
                // with the last point equal to the first. Every vertex lies 50 from the centre
                // (1200, 2150).
                Assert.Equal(121, circle.Coordinates.Length);
                Assert.True(circle.Coordinates[0].Equals2D(circle.Coordinates[120]));
                Assert.All(circle.Coordinates, c => Assert.Equal(50, Math.Sqrt((c.X - 1200) * (c.X - 1200) + (c.Y - 2150) * (c.Y - 2150)), 6));

                Assert.Equal(OgcGeometryType.Point, geometries[3].OgcGeometryType);
                Assert.Equal(new[] { new[] { 1150.0, 2250.0 } }, XY(geometries[3]));
            }
        }

        [Fact]
        public void CdtPointsAndLinesAreReadAsTheCodeReadsThem()
        {
            using (Form1 form = Open("missing.tif", Data("fore.cdt")))
            {
                // "name,x,y" is a point, "name,x1,y1,x2,y2" a line; other lines and unreadable numbers are skipped.
                IGeometry[] geometries = ForegroundGeometries(form);
                Assert.Equal(3, geometries.Length);
                // Fractional coordinates such as 1100.5 and 2100.25 are kept exactly.
                Assert.Equal(new[] { new[] { 1100.5, 2100.25 } }, XY(geometries[0]));
                Assert.Equal(new[] { new[] { 1300.0, 2200.0 } }, XY(geometries[1]));
                // A record with two coordinate pairs becomes a two-point LineString.
                Assert.Equal(OgcGeometryType.LineString, geometries[2].OgcGeometryType);
                Assert.Equal(new[] { new[] { 1050.0, 2050.0 }, new[] { 1350.0, 2250.0 } }, XY(geometries[2]));
            }
        }

        [Fact]
        public void MissingOrWronglyNamedFilesAreSkipped()
        {
            // A unique temporary name keeps runs apart; finally deletes the copy even when an
            // assertion fails.
            string notDxf = Path.Combine(Path.GetTempPath(), "geoview-test-" + Guid.NewGuid().ToString("N") + ".dxf");
            // The TIFF copied under a .dxf name gives a file whose extension says DXF but whose
            // content does not.
            File.Copy(Data("back.tif"), notDxf);
            try
            {
                // Missing files, a foreground of another kind, a background .cdt: nothing is loaded.
                using (Form1 form = Open("missing.tif", "missing.dxf"))
                {
                    Assert.Empty(MapBoxOf(form).Map.Layers);
                }
                // With the roles swapped, a .cdt background and a .tif foreground are both
                // refused.
                using (Form1 form = Open(Data("fore.cdt"), Data("back.tif")))
                {
                    Assert.Empty(MapBoxOf(form).Map.Layers);
                }
                // A file named .dxf that is no DXF: no layer.
                using (Form1 form = Open("missing.tif", notDxf))
                {
                    Assert.Empty(MapBoxOf(form).Map.Layers);
                }
                // A .dxf background is drawn as a vector layer under the foreground.
                using (Form1 form = Open(Data("fore.dxf"), Data("fore.cdt")))
                {
                    // The DXF background becomes layer 0 with its four geometries, and the CDT
                    // foreground is the last layer with three.
                    Assert.Equal(2, MapBoxOf(form).Map.Layers.Count);
                    Assert.Equal(4, ((GeometryProvider)((VectorLayer)MapBoxOf(form).Map.Layers[0]).DataSource).Geometries.Count);
                    Assert.Equal(3, ForegroundGeometries(form).Length);
                }
            }
            finally
            {
                File.Delete(notDxf);
            }
        }
    }
}
