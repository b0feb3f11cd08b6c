// Stand-in for SharpMap's Map (SharpMap is not served): the layers, the view (center and zoom) and their drawing.
using System;
using System.Drawing;
using NetTopologySuite.Geometries;
using SharpMap.Layers;

namespace SharpMap
{
    /// <summary>
    /// The map: layers drawn in order (first at the bottom), seen around <see cref="Center"/>
    /// with <see cref="Zoom"/> world units across the image width.
    /// </summary>
    public class Map
    {
        public Map()
        {
            this.Layers = new LayerCollection();
            this.Center = new Coordinate(0, 0);
            this.Zoom = 1;
        }

        public LayerCollection Layers { get; }

        public Size Size { get; set; }

        public Coordinate Center { get; set; }

        /// <summary>World units across the image width.</summary>
        public double Zoom { get; set; }

        public double PixelWidth => this.Size.Width > 0 ? this.Zoom / this.Size.Width : this.Zoom;

        public double MapHeight => this.PixelWidth * this.Size.Height;

        /// <summary>The union of the layers' extents, or null when no layer has any.</summary>
        public Envelope GetExtents()
        {
            Envelope extents = null;
            foreach (Layer layer in this.Layers)
            {
                Envelope envelope = layer.Envelope;
                if (envelope == null || envelope.IsNull)
                {
                    continue;
                }
                if (extents == null)
                {
                    extents = new Envelope(envelope);
                }
                else
                {
                    extents.ExpandToInclude(envelope);
                }
            }
            return extents;
        }

        /// <summary>Centers the view on all layers and zooms so that they fit the image.</summary>
        public void ZoomToExtents()
        {
            Envelope extents = this.GetExtents();
            if (extents == null)
            {
                return;
            }
            this.Center = extents.Centre;
            double zoom = extents.Width;
            if (this.Size.Width > 0 && this.Size.Height > 0)
            {
                zoom = Math.Max(zoom, extents.Height * this.Size.Width / this.Size.Height);
            }
            this.Zoom = zoom > 0 ? zoom : 1;
        }

        public PointF WorldToImage(Coordinate p)
        {
            double left = this.Center.X - this.Zoom / 2;
            double top = this.Center.Y + this.MapHeight / 2;
            return new PointF((float)((p.X - left) / this.PixelWidth), (float)((top - p.Y) / this.PixelWidth));
        }

        public Coordinate ImageToWorld(PointF p)
        {
            double left = this.Center.X - this.Zoom / 2;
            double top = this.Center.Y + this.MapHeight / 2;
            return new Coordinate(left + p.X * this.PixelWidth, top - p.Y * this.PixelWidth);
        }

        /// <summary>Draws all layers, first to last.</summary>
        public void RenderMap(Graphics g)
        {
            foreach (Layer layer in this.Layers)
            {
                layer.Render(g, this);
            }
        }
    }
}
