// Stand-in for SharpMap's GdalRasterLayer (SharpMap and GDAL's C# bindings are not served): reads the image with
// System.Drawing (TIFF through libgdiplus) and places it by its world file (.tfw, .tifw or .wld beside it); without one
// a pixel is one world unit, the lower left corner at (0, 0).
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using NetTopologySuite.Geometries;

namespace SharpMap.Layers
{
    public class GdalRasterLayer : Layer, IDisposable
    {
        private readonly Bitmap image;

        // World file terms: x = A*col + B*row + C, y = D*col + E*row + F (col, row at pixel centers).
        private readonly double a, b, c, d, e, f;

        public GdalRasterLayer(string layerName, string imageFilename) : base(layerName)
        {
            this.Filename = imageFilename;
            using (var stream = new MemoryStream(File.ReadAllBytes(imageFilename)))
            {
                this.image = new Bitmap(stream);
            }
            double[] world = ReadWorldFile(imageFilename);
            if (world != null)
            {
                this.a = world[0];
                this.d = world[1];
                this.b = world[2];
                this.e = world[3];
                this.c = world[4];
                this.f = world[5];
            }
            else
            {
                this.a = 1;
                this.e = -1;
                this.c = 0.5;
                this.f = this.image.Height - 0.5;
            }
        }

        public string Filename { get; }

        public Size Size => this.image.Size;

        public override Envelope Envelope
        {
            get
            {
                var envelope = new Envelope();
                foreach (var corner in this.Corners())
                {
                    envelope.ExpandToInclude(corner);
                }
                return envelope;
            }
        }

        public override void Render(Graphics g, Map map)
        {
            Coordinate[] corners = this.Corners();
            // Upper left, upper right and lower left corners of the image.
            var destination = new[] { map.WorldToImage(corners[0]), map.WorldToImage(corners[1]), map.WorldToImage(corners[3]) };
            System.Drawing.Drawing2D.InterpolationMode interpolation = g.InterpolationMode;
            System.Drawing.Drawing2D.PixelOffsetMode pixelOffset = g.PixelOffsetMode;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            if (this.b == 0 && this.d == 0)
            {
                // Not rotated: drawn as a rectangle (libgdiplus then honours the interpolation mode).
                var rectangle = RectangleF.FromLTRB(
                    Math.Min(destination[0].X, destination[1].X), Math.Min(destination[0].Y, destination[2].Y),
                    Math.Max(destination[0].X, destination[1].X), Math.Max(destination[0].Y, destination[2].Y));
                g.DrawImage(this.image, rectangle);
            }
            else
            {
                g.DrawImage(this.image, destination);
            }
            g.InterpolationMode = interpolation;
            g.PixelOffsetMode = pixelOffset;
        }

        public void Dispose()
        {
            this.image.Dispose();
        }

        /// <summary>The outer corners of the image: upper left, upper right, lower right, lower left.</summary>
        private Coordinate[] Corners()
        {
            double w = this.image.Width, h = this.image.Height;
            return new[] { this.ToWorld(0, 0), this.ToWorld(w, 0), this.ToWorld(w, h), this.ToWorld(0, h) };
        }

        /// <summary>World coordinate of an image position (pixel edges at whole numbers).</summary>
        private Coordinate ToWorld(double col, double row)
        {
            col -= 0.5;
            row -= 0.5;
            return new Coordinate(this.a * col + this.b * row + this.c, this.d * col + this.e * row + this.f);
        }

        private static double[] ReadWorldFile(string imageFilename)
        {
            string extension = Path.GetExtension(imageFilename);
            string[] candidates =
            {
                extension.Length >= 3 ? "." + extension[1] + extension[extension.Length - 1] + "w" : ".w",
                extension + "w",
                ".wld"
            };
            foreach (string candidate in candidates)
            {
                string worldFile = Path.ChangeExtension(imageFilename, candidate);
                if (!File.Exists(worldFile))
                {
                    continue;
                }
                string[] lines = File.ReadAllLines(worldFile);
                var values = new double[6];
                int n = 0;
                foreach (string line in lines)
                {
                    if (n < 6 && line.Trim().Length > 0)
                    {
                        values[n++] = double.Parse(line.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                }
                if (n == 6)
                {
                    return values;
                }
            }
            return null;
        }
    }
}
