/*
 * One layer of a GIS map template: the dataset it shows, its display settings and its label theme.
 */
using Garvivex.Gis;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class LayerInfo
    {
        public string Name { get; set; }
        public string DataSourceName { get; set; }
        public string DataSetName { get; set; }
        public DatasetType DatasetType { get; set; }
        public string Description { get; set; }
        public bool IsVisible { get; set; }
        public bool IsEditable { get; set; }
        public bool IsSelectable { get; set; }
        public bool IsSnapable { get; set; }
        public double VisibleScaleMin { get; set; }
        public double VisibleScaleMax { get; set; }
        public ThemeLabel ThemeLabel { get; set; }
    }
}
