// Stand-in for SharpMap's VectorLayer (SharpMap is not served): draws its data source's points and lines.
using System.Drawing;
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using SharpMap.Data.Providers;

namespace SharpMap.Layers
{
    public class VectorLayer : Layer
    {
        public VectorLayer(string layerName) : base(layerName)
        {
        }

        public IProvider DataSource { get; set; }

        public Color LineColor { get; set; } = Color.Black;

        public Color PointColor { get; set; } = Color.Red;

        public float PointSize { get; set; } = 6;

        public override Envelope Envelope => this.DataSource?.GetExtents();

        public override void Render(Graphics g, Map map)
        {
            if (this.DataSource == null)
            {
                return;
            }
            using (var pen = new Pen(this.LineColor, 1))
            using (var brush = new SolidBrush(this.PointColor))
            {
                foreach (IGeometry geometry in this.DataSource.Geometries)
                {
                    NetTopologySuite.Geometries.Coordinate[] coordinates = geometry.Coordinates;
                    if (coordinates.Length == 0)
                    {
                        continue;
                    }
                    var points = new PointF[coordinates.Length];
                    for (int i = 0; i < coordinates.Length; i++)
                    {
                        points[i] = map.WorldToImage(coordinates[i]);
                    }
                    if (geometry.OgcGeometryType == OgcGeometryType.Point || points.Length == 1)
                    {
                        g.FillEllipse(brush, points[0].X - this.PointSize / 2, points[0].Y - this.PointSize / 2, this.PointSize, this.PointSize);
                    }
                    else
                    {
                        g.DrawLines(pen, points);
                    }
                }
            }
        }
    }
}
