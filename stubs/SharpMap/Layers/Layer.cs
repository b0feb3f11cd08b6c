// Stand-in for SharpMap's layer base and layer collection (SharpMap is not served).
using System.Collections.ObjectModel;
using System.Drawing;
using NetTopologySuite.Geometries;

namespace SharpMap.Layers
{
    public abstract class Layer
    {
        protected Layer(string layerName)
        {
            this.LayerName = layerName;
        }

        public string LayerName { get; set; }

        /// <summary>The layer's extents in world units; null when it has none.</summary>
        public abstract Envelope Envelope { get; }

        public abstract void Render(Graphics g, Map map);
    }

    public class LayerCollection : Collection<Layer>
    {
    }
}
