/*
 * Editable control-point row for a station. It holds a name, latitude and longitude kept as text,
 * geodetic height, grid north, east and elevation, and X, Y and Z. Each setter raises a change
 * notification through the inherited OnPropertyChanged. The point's local and WGS-84 constraint
 * choices are stored as display text picked from two lazily built option lists, one per constraint
 * enum. The read-only Constraints property joins the two choices into a single label. Clone gives
 * a shallow copy that can be edited separately, and UpdateStation writes another instance's
 * editable values back into this one.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telerik.Windows.Controls;
using GARVIVEX.Common;
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public class GNSSStation:ViewModelBase
    {
        private string _name;
        /// <summary>
        /// 点名
        /// </summary>
        [Display(Name = "Name", Order = 0)]
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }
        private string _latitude;
        /// <summary>
        /// 纬度
        /// </summary>
        [Display(Name = "Latitude", Order = 1)]
        public string Latitude
        {
            get { return _latitude; }
            set { _latitude = value; OnPropertyChanged("Latitude"); }
        }
        private string _longitude;
        /// <summary>
        /// 经度
        /// </summary>
        [Display(Name = "Longitude", Order = 2)]
        public string Longitude
        {
            get { return _longitude; }
            set { _longitude = value; OnPropertyChanged("Longitude"); }
        }
        private double _geoHeight;
        /// <summary>
        /// 大地高
        /// </summary>
        [Display(Name = "Geodetic Height", Order = 3)]
        public double GeoHeight
        {
            get { return _geoHeight; }
            set { _geoHeight = value; OnPropertyChanged("GeoHeight"); }
        }
        private double _northCoordinate;
        /// <summary>
        /// 北坐标
        /// </summary>
        [Display(Name = "North Coordinate", Order = 4)]
        public double NorthCoordinate
        {
            get { return _northCoordinate; }
            set { _northCoordinate = value; OnPropertyChanged("NorthCoordinate"); }
        }
        private double _eastCoordinate;
        /// <summary>
        /// 东坐标
        /// </summary>
        [Display(Name = "East Coordinate", Order = 5)]
        public double EastCoordinate
        {
            get { return _eastCoordinate; }
            set { _eastCoordinate = value; OnPropertyChanged("EastCoordinate"); }
        }
        private double _elevation;
        /// <summary>
        /// 高程
        /// </summary>
        [Display(Name = "Elevation", Order = 6)]
        public double Elevation
        {
            get { return _elevation; }
            set { _elevation = value; OnPropertyChanged("Elevation"); }
        }
        private double _x;
        /// <summary>
        /// X
        /// </summary>
        [Display(Name = "X", Order = 7)]
        public double X
        {
            get { return _x; }
            set { _x = value; OnPropertyChanged("X"); }
        }
        private double _y;
        /// <summary>
        /// Y
        /// </summary>
        [Display(Name = "Y", Order = 8)]
        public double Y
        {
            get { return _y; }
            set 
            { 
                _y = value;
                OnPropertyChanged("Y");
            }
        }
        private double _z;
        /// <summary>
        /// Z
        /// </summary>
        [Display(Name = "Z", Order = 9)]
        public double Z
        {
            get { return _z; }
            set 
            { 
                _z = value;
                OnPropertyChanged("Z");
            }
        }
        //约束
        public string Constraints {
            get {
                string constraitName = "";
                // The stored choices hold the localized Text, not the enum name, so the lookup
                // matches on Text. Reading this property builds both option lists if they do not
                // exist yet.
                var localItem = LocalConstraintsData.FirstOrDefault(r => r.Text == LoacalConstraints);
                var wgs84Item = Wgs84ConstraintsData.FirstOrDefault(r => r.Text == Wsg84Constraints);
                // No match, because the choice is null or is text not in the list, counts the same
                // as choosing LocalNone and adds nothing.
                if (localItem != null && localItem.Value!=LocalConstraintsType.LocalNone.ToString())
                {
                    // The separator is added right away and trimmed later if no WGS-84 part
                    // follows.
                    constraitName += LoacalConstraints + "/";
                }
                if (wgs84Item != null && wgs84Item.Value != Wgs84ConstraintsType.Wgs84None.ToString())
                {
                    constraitName += Wsg84Constraints;
                }
                // Worked cases: local text A with WGS-84 text B gives A/B; only A gives A/, which
                // is trimmed to A; only B gives B; neither gives the localized LocalNone text.
                if (string.IsNullOrEmpty(constraitName))
                {
                    constraitName = ResourceUtils.GetResourceString(LocalConstraintsType.LocalNone.ToString());
                }
                else
                {
                    // TrimEnd removes every trailing slash, including one that ends the chosen
                    // text itself.
                    constraitName = constraitName.TrimEnd(new char[] { '/' });
                }
                return constraitName;
            }
        }
        private bool _isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
          get{return _isSelected;}
          set{_isSelected=value;OnPropertyChanged("IsSelected");}
        }

        /// <summary>
        /// 本地坐标系,水平和高程约束
        /// </summary>
        public ObservableCollection<BaseInfoModel> LocalConstraintsData
        {
            get
            {
                // The field is assigned before the fill method runs because that method adds
                // through this getter. Filling first would re-enter this branch and recurse
                // without end.
                if (_localConstraintsData == null)
                {
                    _localConstraintsData = new ObservableCollection<BaseInfoModel>();
                    GetLocalConstraintsData();
                }
                return _localConstraintsData;
            }
        }

        /// <summary>
        /// 84坐标系，水平和高程约束
        /// </summary>
        public ObservableCollection<BaseInfoModel> Wgs84ConstraintsData
        {
            get
            {
                if (_wgs84ConstraintsData == null)
                {
                    // Same lazy pattern as LocalConstraintsData, with the field set before filling
                    // to avoid recursion.
                    _wgs84ConstraintsData = new ObservableCollection<BaseInfoModel>();
                    GetWgs84ConstraintsData();
                }
                return _wgs84ConstraintsData;
            }
        }

        private string _loacalConstraints;
        /// <summary>
        /// 当地水平和高程约束
        /// </summary>
        public string LoacalConstraints
        {
            get
            {
                return _loacalConstraints;
            }
            set
            {
                // Also announces Constraints, because that label is derived from both choices and
                // has no setter of its own to notify.
                _loacalConstraints = value;
                OnPropertyChanged("LoacalConstraints");
                OnPropertyChanged("Constraints");
            }
        }
        private string _wsg84Constraints;
        /// <summary>
        /// 84坐标系的水平和高程约束
        /// </summary>
        public string Wsg84Constraints
        {
            get
            {
                return _wsg84Constraints;
            }
            set
            {
                // Like the local choice, this must hold an option's Text for Constraints to
                // recognise it.
                _wsg84Constraints = value;
                OnPropertyChanged("Wsg84Constraints");
                OnPropertyChanged("Constraints");
            }
        }

        private ObservableCollection<BaseInfoModel> _localConstraintsData;
        private ObservableCollection<BaseInfoModel> _wgs84ConstraintsData;
        /// <summary>
        /// 所有约束信息
        /// </summary>
        public void GetLocalConstraintsData()
        {
            // Creates one option per enum name, in declaration order, with Text set to the
            // localized resource string and Value set to the name itself. Constraints compares
            // Value with LocalNone's name. The list is appended to without being cleared, so
            // calling this again after the list exists adds duplicate options.
            var names = System.Enum.GetNames(typeof(LocalConstraintsType));
            foreach (var name in names)
            {
                BaseInfoModel m = new BaseInfoModel()
                {
                    Text = ResourceUtils.GetResourceString(name),
                    Value = name
                };
                LocalConstraintsData.Add(m);
            }
        }

        public void GetWgs84ConstraintsData()
        {
            // Built the same way from Wgs84ConstraintsType; an option whose Value is Wgs84None's
            // name is what Constraints treats as no choice.
            var names = System.Enum.GetNames(typeof(Wgs84ConstraintsType));
            foreach (var name in names)
            {
                BaseInfoModel m = new BaseInfoModel()
                {
                    Text = ResourceUtils.GetResourceString(name),
                    Value = name
                };
                Wgs84ConstraintsData.Add(m);
            }
        }

        /// <summary>
        /// 克隆selectedStation
        /// </summary>
        /// <returns></returns>
        public GNSSStation Clone()
        {
            // MemberwiseClone is shallow: numbers and string references are copied, but both
            // option collections are the same instances as in the original, so a change to one
            // list shows in the other.
            return (GNSSStation)this.MemberwiseClone();
        }

        /// <summary>
        /// 更新克隆站
        /// </summary>
        /// <param name="station"></param>
        public void UpdateStation(GNSSStation station)
        {       
            // Each assignment goes through a setter, so every value raises its own notification.
            // The two constraint assignments also each raise Constraints.
            this.Name = station.Name;
            this.Latitude = station.Latitude;
            this.Longitude = station.Longitude;
            this.GeoHeight = station.GeoHeight;
            this.NorthCoordinate = station.NorthCoordinate;
            this.EastCoordinate = station.EastCoordinate;
            this.Elevation = station.Elevation;
            this.X = station.X;
            this.Y = station.Y;
            this.Z = station.Z;
            // IsSelected and the option lists are not copied, so this instance keeps its own
            // selection state and options.
            this.LoacalConstraints = station.LoacalConstraints;
            this.Wsg84Constraints = station.Wsg84Constraints;
        }

        public GNSSStation() { }

        public GNSSStation(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Leaves both constraint choices null, so Constraints reports the LocalNone text until a
        /// choice is set.
        /// </summary>
        public GNSSStation(string name, string lat, string lon, double geoHeight
            , double northCoord, double eastCoord, double elevation
            , double x, double y, double z)
        {
            this.Name = name;
            this.Latitude = lat;
            this.Longitude = lon;
            this.GeoHeight = geoHeight;
            this.NorthCoordinate = northCoord;
            this.EastCoordinate = eastCoord;
            this.Elevation = elevation;
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
    }
}
