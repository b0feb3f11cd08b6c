// Stand-in for SharpMap's data providers (SharpMap is not served): a layer's geometries and their extents.
using System.Collections.ObjectModel;
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;

namespace SharpMap.Data.Providers
{
    public interface IProvider
    {
        Collection<IGeometry> Geometries { get; }

        /// <summary>The extents of all geometries; null when there are none.</summary>
        Envelope GetExtents();
    }

    /// <summary>A provider over geometries held in memory.</summary>
    public class GeometryProvider : IProvider
    {
        public GeometryProvider(Collection<IGeometry> geometries)
        {
            this.Geometries = geometries;
        }

        public Collection<IGeometry> Geometries { get; }

        public Envelope GetExtents()
        {
            Envelope extents = null;
            foreach (IGeometry geometry in this.Geometries)
            {
                if (extents == null)
                {
                    extents = new Envelope(geometry.EnvelopeInternal);
                }
                else
                {
                    extents.ExpandToInclude(geometry.EnvelopeInternal);
                }
            }
            return extents;
        }
    }
}
