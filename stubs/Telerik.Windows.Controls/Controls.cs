// Stand-in for Telerik UI for WPF (RadPropertyGrid, RadColorPicker, InputMode, ParentOfType): plain
// WPF controls holding the values 002 reads and sets.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadPropertyGrid : ContentControl
    {
        public object Item
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    public class RadColorPicker : Control
    {
        public Color SelectedColor { get; set; }
    }

    public enum InputMode
    {
        DatePicker,
        TimePicker,
        DateTimePicker
    }

    public static class ParentOfTypeExtensions
    {
        /// <summary>The nearest visual ancestor of the given type, or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = element == null ? null : VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewCell : ContentControl
    {
        public bool IsInEditMode { get; set; }

        public object Value
        {
            get { return Content; }
            set { Content = value; }
        }
    }
}
