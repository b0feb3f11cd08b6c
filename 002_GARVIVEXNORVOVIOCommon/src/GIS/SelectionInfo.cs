/*
 * Pairs a GIS selection with a dataset property dictionary, both fixed at construction; Dataset
 * and Layer are read from the selection on each access.
 */
using Garvivex.Gis;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class SelectionInfo
    {
        public DatasetVector Dataset
        {
            get
            {
                return Selection.Dataset;
            }
        }

        public Layer Layer
        {
            get
            {
                return Selection.Layer;
            }
        }

        public Garvivex.Gis.Selection Selection { get; private set; }

        /// <summary>
        /// Supplied by the caller; nothing here checks that it belongs to the selection's dataset.
        /// </summary>
        public DatasetPropertyDictionary Dictionary { get; private set; }

        public SelectionInfo(Garvivex.Gis.Selection sel, DatasetPropertyDictionary pd)
        {
            Selection = sel;
            Dictionary = pd;
        }
    }
}
