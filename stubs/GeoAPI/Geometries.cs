// Stand-in for GeoAPI.Geometries (GeoAPI is not served; NetTopologySuite 2.x no longer uses it):
// the interfaces and Coordinate that GeoView calls, over NetTopologySuite 2.x geometries.
using NetTopologySuite.Geometries;

namespace GeoAPI.Geometries
{
    /// <summary>
    /// A coordinate with an optional Z (NaN when not given).
    /// </summary>
    public class Coordinate : CoordinateZ
    {
        public Coordinate(double x, double y) : base(x, y)
        {
        }

        public Coordinate(double x, double y, double z) : base(x, y, z)
        {
        }

        public Coordinate(NetTopologySuite.Geometries.Coordinate c) : base(c.X, c.Y, c.Z)
        {
        }
    }

    /// <summary>
    /// A geometry: its type, its coordinates and its bounding box.
    /// </summary>
    public interface IGeometry
    {
        OgcGeometryType OgcGeometryType { get; }

        NetTopologySuite.Geometries.Coordinate[] Coordinates { get; }

        Envelope EnvelopeInternal { get; }
    }

    public interface IGeometryFactory
    {
        IGeometry CreatePoint(Coordinate coordinate);

        IGeometry CreateLineString(Coordinate[] coordinates);

        IGeometry CreateLinearRing(Coordinate[] coordinates);
    }

    /// <summary>
    /// An <see cref="IGeometry"/> over a NetTopologySuite 2.x geometry.
    /// </summary>
    public sealed class NtsGeometry : IGeometry
    {
        public NtsGeometry(Geometry geometry)
        {
            this.Geometry = geometry;
        }

        public Geometry Geometry { get; }

        public OgcGeometryType OgcGeometryType => this.Geometry.OgcGeometryType;

        public NetTopologySuite.Geometries.Coordinate[] Coordinates => this.Geometry.Coordinates;

        public Envelope EnvelopeInternal => this.Geometry.EnvelopeInternal;
    }

    /// <summary>
    /// An <see cref="IGeometryFactory"/> over a NetTopologySuite 2.x <see cref="GeometryFactory"/>.
    /// </summary>
    public sealed class NtsGeometryFactory : IGeometryFactory
    {
        private readonly GeometryFactory factory;

        public NtsGeometryFactory(GeometryFactory factory)
        {
            this.factory = factory;
        }

        public IGeometry CreatePoint(Coordinate coordinate)
        {
            return new NtsGeometry(this.factory.CreatePoint(coordinate));
        }

        public IGeometry CreateLineString(Coordinate[] coordinates)
        {
            return new NtsGeometry(this.factory.CreateLineString(coordinates));
        }

        public IGeometry CreateLinearRing(Coordinate[] coordinates)
        {
            return new NtsGeometry(this.factory.CreateLinearRing(coordinates));
        }
    }
}
