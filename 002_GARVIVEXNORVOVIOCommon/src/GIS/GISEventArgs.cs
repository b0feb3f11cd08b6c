/*
 * Arguments of the GIS events published through the event broker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvivex.Gis;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class GISProjectEventArgs : EventArgs
    {
        public GISProjectEventArgs(GISProject project)
        {
            GISProject = project;
        }

        public GISProject GISProject { get; private set; }
    }

    public class MapEventArgs : EventArgs
    {
        public MapEventArgs(MapInfo map)
        {
            Map = map;
        }

        public MapInfo Map { get; private set; }
    }

    public class SelectionInfoEventArgs : EventArgs
    {
        /// <summary>Pairs each selection with its dataset's property dictionary.</summary>
        public SelectionInfoEventArgs(IEnumerable<Selection> selections, PropertyDictionary dictionary)
        {
            Selections = (selections ?? Enumerable.Empty<Selection>())
                .Select(s => new SelectionInfo(s, dictionary == null || s.Dataset == null ? null
                    : dictionary[s.Dataset.DataSource.Alias, s.Dataset.Name]))
                .ToList();
        }

        public IList<SelectionInfo> Selections { get; private set; }
    }

    public class ProjCoordSystemEventArgs : EventArgs
    {
        public PrjCoordSys ProjCoordSystem { get; set; }
    }

    public class MultiMediaSetEventArgs : EventArgs
    {
        public MultiMediaSetEventArgs(IEnumerable<MultiMedia> multiMedias)
        {
            MultiMedias = multiMedias;
        }

        public IEnumerable<MultiMedia> MultiMedias { get; private set; }
    }

    public class MultiMediaEventArgs : EventArgs
    {
        public MultiMediaEventArgs(MultiMedia multiMedia)
        {
            MultiMedia = multiMedia;
        }

        public MultiMedia MultiMedia { get; private set; }
    }

    public class MultiMediaRemovedEventArgs : EventArgs
    {
        public MultiMediaRemovedEventArgs(IEnumerable<MultiMedia> multiMedias)
        {
            MultiMedias = multiMedias;
        }

        public IEnumerable<MultiMedia> MultiMedias { get; private set; }
    }
}
