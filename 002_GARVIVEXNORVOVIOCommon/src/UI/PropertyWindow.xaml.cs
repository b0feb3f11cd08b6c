/*
 * Shows one model object in a Telerik RadPropertyGrid inside a RadWindow. Each SetItemSource
 * overload places its argument in the grid and sets a fixed English title, and the overload, and
 * so the title, is chosen by the argument's compile-time type. Calling another overload on the
 * same window replaces both the shown object and the title.
 */
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Model;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Model;
using GARVIVEX.NORVOVIO.Common.GIS;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Common.UI
{
    /// <summary>
    /// PropertyWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PropertyWindow : RadWindow
    {
        public PropertyWindow()
        {
            // Creates the PropertyGrid element declared in the XAML; every SetItemSource method
            // relies on it existing.
            InitializeComponent();
        }
        /// <summary>
        /// 绑定参考站属性信息
        /// </summary>
        public void SetItemSource(GnssBase bp)
        {
            // Setting Item replaces whatever object the grid showed before, and the grid lists the
            // properties of the object passed in.
            PropertyGrid.Item = bp;
            Header = "Reference Station Property";
        }
        /// <summary>
        /// 绑定流动站属性信息
        /// </summary>
        public void SetItemSource(GNSSRover rv)
        {
            PropertyGrid.Item = rv;
            Header = "Rover Station Property";
        }
        /// <summary>
        /// 绑定基线属性
        /// </summary>
        public void SetItemSource(GNSSBaseline bl)
        {
            PropertyGrid.Item = bl;
            Header = "Baseline Property";
        }
        /// <summary>
        /// 绑定重复基线属性
        /// </summary>
        public void SetItemSource(GNSSRepeateBaseline rbl)
        {
            PropertyGrid.Item = rbl;
            Header = "Repeate Baseline";
        }
        /// <summary>
        /// 绑定数据文件属性
        /// </summary>
        public void SetItemSource(ObservationFile f)
        {
            PropertyGrid.Item = f;
            Header = "Observation File Property";
        }
        /// <summary>
        /// 绑定测站属性
        /// </summary>
        public void SetItemSource(GNSSStation s)
        {
            PropertyGrid.Item = s;
            Header = "Station Property";
        }
        /// <summary>
        /// 绑定闭合环属性
        /// </summary>
        public void SetItemSource(GNSSClosedLoop c)
        {
            PropertyGrid.Item = c;
            Header = "ClosedLoop Property";
        }

        /// <summary>
        /// 绑定数据源属性
        /// </summary>
        public void SetItemSource(GISDataSource src)
        {
            // The GIS types share the same window and grid as the GNSS ones; only the title
            // differs.
            PropertyGrid.Item= src;
            Header = "Data Source Property";
        }

        /// <summary>
        /// 绑定数据集属性
        /// </summary>
        public void SetItemSource(GISDataSetProperty p)
        {
            PropertyGrid.Item = p;
            Header = "Data Set Property";
        }
    }
}
