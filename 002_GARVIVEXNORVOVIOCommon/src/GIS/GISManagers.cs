/*
 * DataSourceManager and MapManager follow the current GIS project through the event broker: when
 * a GIS project is created or opened they take its workspace's data sources and maps, and drop
 * them when it closes.
 */
using System.Collections.Generic;
using System.Linq;
using bbv.Common.EventBroker;
using Garvivex.Gis;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class MapInfo
    {
        public string Name { get; set; }
    }

    public class DataSourceManager
    {
        public static readonly DataSourceManager Instance = new DataSourceManager();

        private readonly List<DataSource> _dataSources = new List<DataSource>();

        private DataSourceManager()
        {
        }

        /// <summary>The data source with this alias, or null.</summary>
        public DataSource this[string alias]
        {
            get { return _dataSources.FirstOrDefault(ds => ds.Alias == alias); }
        }

        /// <summary>The coordinate system of the project's first data source, or null without one.</summary>
        public PrjCoordSys PrjCoordiante
        {
            get { return _dataSources.Count > 0 ? _dataSources[0].PrjCoordSys : null; }
        }

        [EventSubscription("topic://NORVOVIO/Project/GISProjectCreateEvent", typeof(Handlers.Publisher))]
        [EventSubscription("topic://NORVOVIO/Project/GISProjectOpenEvent", typeof(Handlers.Publisher))]
        public void OnProjectInitialized(object sender, GISProjectEventArgs args)
        {
            _dataSources.Clear();
            if (args.GISProject != null && args.GISProject.WorkSpace != null)
            {
                _dataSources.AddRange(args.GISProject.WorkSpace.DataSources);
            }
        }

        [EventSubscription("topic://NORVOVIO/Project/GISProjectClosedEvent", typeof(Handlers.Publisher))]
        public void OnProjectClosed(object sender, GISProjectEventArgs args)
        {
            _dataSources.Clear();
        }
    }

    public class MapManager
    {
        public static readonly MapManager Instance = new MapManager();

        private Workspace _workspace;

        private MapManager()
        {
        }

        /// <summary>The maps of the current project's workspace.</summary>
        public IEnumerable<MapInfo> MapsInfo
        {
            get
            {
                if (_workspace == null)
                {
                    return Enumerable.Empty<MapInfo>();
                }
                return Enumerable.Range(0, _workspace.MapCount).Select(i => new MapInfo { Name = _workspace.GetMapNameAt(i) }).ToList();
            }
        }

        [EventSubscription("topic://NORVOVIO/Project/GISProjectCreateEvent", typeof(Handlers.Publisher))]
        [EventSubscription("topic://NORVOVIO/Project/GISProjectOpenEvent", typeof(Handlers.Publisher))]
        public void OnProjectInitialized(object sender, GISProjectEventArgs args)
        {
            _workspace = args.GISProject?.WorkSpace;
        }

        [EventSubscription("topic://NORVOVIO/Project/GISProjectClosedEvent", typeof(Handlers.Publisher))]
        public void OnProjectClosed(object sender, GISProjectEventArgs args)
        {
            _workspace = null;
        }
    }
}
