// Stand-in for GeoAPI's GeometryServiceProvider (GeoAPI is not served; NetTopologySuite 2.x no longer uses it).
// It hands the work on to NetTopologySuite 2.x's NtsGeometryServices.
using GeoAPI.Geometries;
using NetTopologySuite;

namespace GeoAPI
{
    /// <summary>
    /// Holds the geometry services in use.
    /// </summary>
    public static class GeometryServiceProvider
    {
        public static GeometryServices Instance { get; set; }
    }

    /// <summary>
    /// The geometry services as GeoAPI callers see them: a NetTopologySuite 2.x <see cref="NtsGeometryServices"/>.
    /// </summary>
    public sealed class GeometryServices
    {
        private readonly NtsGeometryServices services;

        public GeometryServices(NtsGeometryServices services)
        {
            this.services = services;
        }

        public static implicit operator GeometryServices(NtsGeometryServices services)
        {
            return services == null ? null : new GeometryServices(services);
        }

        public IGeometryFactory CreateGeometryFactory()
        {
            return new NtsGeometryFactory(this.services.CreateGeometryFactory());
        }
    }
}
