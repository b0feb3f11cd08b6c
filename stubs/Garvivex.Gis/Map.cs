// Stand-in for Garvivex.Gis (the maker's GIS engine and WPF map control): the map view model keeps
// its layers, tracking items and selection; nothing is drawn. Styles are plain values.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Garvivex.Gis
{
    public enum TextAlign { topLeft, topCenter, topRight, centerLeft, center, centerRight, bottomLeft, bottomCenter, bottomRight, baselineLeft, baselineCenter, baselineRight }

    public struct Style
    {
        public Color LineColor;
        public double LineWidth;
        public Color FillForeColor;
        public Color FillBackColor;
        public double MarkerSize;
    }

    public struct TextStyle
    {
        public TextAlign Align;
        public double Height;
        public double Width;
        public bool IsBold;
        public bool IsItalic;
        public bool IsUnderline;
        public bool IsStrikeOut;
        public bool IsHalo;
    }

    public class ThemeLabel
    {
        public string Caption { get; set; }
        public string Expression { get; set; }
        public TextStyle LabelStyle { get; set; }
    }

    public class Layer
    {
        public Dataset Dataset { get; internal set; }
        public Style Style { get; set; }
        public ThemeLabel ThemeLabel { get; internal set; }
    }

    public class Selection
    {
        public DatasetVector Dataset { get; internal set; }
        public Layer Layer { get; internal set; }
    }

    public class TrackingLayer
    {
        private readonly List<KeyValuePair<string, Geometry>> items = new List<KeyValuePair<string, Geometry>>();

        public int ItemCount => items.Count;

        public void Add(Geometry geometry, string tag)
        {
            items.Add(new KeyValuePair<string, Geometry>(tag, geometry));
        }

        public void Remove(string tag)
        {
            items.RemoveAll(i => i.Key == tag);
        }
    }

    public class GeometryEditEventArgs : EventArgs
    {
        public GeometryEditEventArgs(int id, Layer layer)
        {
            ID = id;
            Layer = layer;
        }

        public int ID { get; private set; }
        public Layer Layer { get; private set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IEnumerable<Selection> selections)
        {
            Selections = selections;
        }

        public IEnumerable<Selection> Selections { get; private set; }
    }

    public class UserActionChangedEventArgs : EventArgs
    {
        public MapViewModel.MapUserAction UserAction { get; internal set; }
    }

    public class VertexEditModeChangedEventArgs : EventArgs
    {
        public bool IsEditing { get; internal set; }
    }

    public class MapViewModel
    {
        private static readonly MapViewModel instance = new MapViewModel();
        private readonly List<Layer> layers = new List<Layer>();
        private Workspace workspace;
        private MapUserAction userAction;

        public enum MapUserAction { Pan, Select }

        public static MapViewModel Instance => instance;

#pragma warning disable CS0067 // raised by the user's edits in the map control, which this stand-in does not draw
        public event EventHandler<GeometryEditEventArgs> AfterGeometryAdded;
        public event EventHandler<GeometryEditEventArgs> AfterGeometryDeleted;
        public event EventHandler<GeometryEditEventArgs> AfterGeometryModified;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<UserActionChangedEventArgs> UserActionChanged;
        public event EventHandler<VertexEditModeChangedEventArgs> VertexEditModeChanged;
#pragma warning restore CS0067

        public string MapName { get; private set; }

        public PrjCoordSys PrjCoordSys { get; set; } = new PrjCoordSys();

        public TrackingLayer TrackingLayer { get; } = new TrackingLayer();

        public int LayerCount => layers.Count;

        public MapUserAction UserAction
        {
            get { return userAction; }
            set
            {
                if (userAction != value)
                {
                    userAction = value;
                    UserActionChanged?.Invoke(this, new UserActionChangedEventArgs { UserAction = value });
                }
            }
        }

        public void AttachWorkspace(Workspace ws)
        {
            workspace = ws;
        }

        public bool Open(string name)
        {
            if (workspace == null || !Enumerable.Range(0, workspace.MapCount).Any(i => workspace.GetMapNameAt(i) == name))
            {
                return false;
            }
            MapName = name;
            return true;
        }

        public void Close()
        {
            layers.Clear();
            MapName = null;
        }

        public bool Save()
        {
            return MapName != null && SaveAs(MapName);
        }

        public bool SaveAs(string name)
        {
            if (workspace == null || string.IsNullOrEmpty(name))
            {
                return false;
            }
            workspace.AddMap(name);
            MapName = name;
            return workspace.Save();
        }

        public void Refresh(bool full = false)
        {
        }

        public void ViewEntire()
        {
        }

        /// <summary>Adds the dataset as the top layer (index 0).</summary>
        public Layer AddLayer(Dataset dataset)
        {
            var layer = new Layer { Dataset = dataset };
            layers.Insert(0, layer);
            return layer;
        }

        public Layer AddThemeLayer(Dataset dataset, ThemeLabel theme)
        {
            var layer = new Layer { Dataset = dataset, ThemeLabel = theme };
            layers.Insert(0, layer);
            return layer;
        }

        public Layer GetLayerAt(int index)
        {
            return index >= 0 && index < layers.Count ? layers[index] : null;
        }
    }
}
