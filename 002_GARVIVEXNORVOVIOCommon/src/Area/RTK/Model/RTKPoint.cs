/*
 * Holds the shared point record for RTK work and a pairing used for site calibration. RTKPoint
 * supplies name, code, role, base station name, local X/Y/H and WGS84 B/L/H to GNSSRover and
 * GnssBase; WGS84 B and L are strings, while every height is a double. SiteCalibrationPointPair
 * links one GNSS point to one local point, along with the calibration method and its horizontal
 * and vertical errors. It is filled only through its constructor.
 */
using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Model
{
    /// <summary>
    /// Has no explicit constructor, so it gets the implicit parameterless one, and derived
    /// constructors assign these properties directly. The Display Orders 0 to 9 here are numbered
    /// independently of those in derived classes.
    /// </summary>
    public class RTKPoint
    {
        /// <summary>
        /// 点名
        /// </summary>
        [Display(Name = "Name", GroupName = "Basic Info.", Order = 0)]
        public string Name { get; set; }

        /// <summary>
        /// 编码（点所属的编码属性）
        /// </summary>
        [Display(Name = "Code", GroupName = "Basic Info.", Order = 1)]
        public string Code { get; set; }

        /// <summary>
        /// 点角色, 静态基站/基站/移动站/已知
        /// </summary>
        [Display(Name = "Role", GroupName = "Basic Info.", Order = 2)]
        public RTKPtRole Role { get; set; }

        /// <summary>
        /// base stationName
        /// </summary>
        [Display(Name = "Base Station", GroupName = "Basic Info.", Order = 3)]
        public string StationName { get; set; }

        /// <summary>
        /// set local x
        /// </summary>
        [Display(Name = "Local X", GroupName = "Coordinate Info.", Order = 4)]
        public double LocalX { get; set; }

        /// <summary>
        /// set local y
        /// </summary>
        [Display(Name = "Local Y", GroupName = "Coordinate Info.", Order = 5)]
        public double LocalY { get; set; }

        /// <summary>
        /// set local h
        /// </summary>
        [Display(Name = "Local H", GroupName = "Coordinate Info.", Order = 6)]
        public double LocalH { get; set; }

        /// <summary>
        /// set WGS84 B
        /// </summary>
        [Display(Name = "WGS84 B", GroupName = "Coordinate Info.", Order = 7)]
        public string WGS84B { get; set; }

        /// <summary>
        /// set WGS84 L
        /// </summary>
        [Display(Name = "WGS84 L", GroupName = "Coordinate Info.", Order = 8)]
        public string WGS84L { get; set; }

        /// <summary>
        /// set WGS84 H
        /// </summary>
        [Display(Name = "WGS84 H", GroupName = "Coordinate Info.", Order = 9)]
        public double WGS84H { get; set; }
    }

    /// <summary>
    /// Has only the full constructor, so every instance needs all thirteen values; there is no
    /// parameterless constructor.
    /// </summary>
    public class SiteCalibrationPointPair
    {
        /// <summary>
        /// Stores the arguments as given, with no checks. The GNSS side takes B and L as strings,
        /// like RTKPoint, while the local side takes numeric N, E and H.
        /// </summary>
        public SiteCalibrationPointPair(long gnssID, string gnssName, string gnssB, string gnssL, double gnssH,
                                        long localID, string localName, double localN, double localE, double localH,
                                        SiteCalibrationMethod method, double hError, double vError)
        {
            this.GNSSPtId = gnssID;

            this.GNSSPtName = gnssName;

            this.GNSSPtB = gnssB;

            this.GNSSPtL = gnssL;

            this.GNSSPtH = gnssH;

            this.LocalPtId = localID;

            this.LocalPtName = localName;

            // Local coordinates are passed and stored north before east, so a caller holding (E,
            // N) pairs must swap them.
            this.LocalPtN = localN;

            this.LocalPtE = localE;

            this.LocalPtH = localH;

            this.Method = method;

            // hError fills HError, the horizontal error, and vError fills VError, the vertical
            // error, matching the Display names below.
            this.HError = hError;

            this.VError = vError;
        }

        /// <summary>
        /// Both IDs share the label ID, and both names share the label Name. Only GroupName, GNSS
        /// Point or Local Point, tells them apart in a grouped view.
        /// </summary>
        [Display(Name = "ID", GroupName = "GNSS Point", Order = 0)]
        public long GNSSPtId { get; set; }

        [Display(Name = "Name", GroupName = "GNSS Point", Order = 1)]
        public string GNSSPtName { get; set; }

        [Display(Name = "B(Lat)", GroupName = "GNSS Point", Order = 2)]
        public string GNSSPtB { get; set; }

        [Display(Name = "L(Lon)", GroupName = "GNSS Point", Order = 3)]
        public string GNSSPtL { get; set; }

        [Display(Name = "H", GroupName = "GNSS Point", Order = 4)]
        public double GNSSPtH { get; set; }

        [Display(Name = "ID", GroupName = "Local Point", Order = 5)]
        public long LocalPtId { get; set; }

        [Display(Name = "Name", GroupName = "Local Point", Order = 6)]
        public string LocalPtName { get; set; }

        [Display(Name = "N", GroupName = "Local Point", Order = 7)]
        public double LocalPtN { get; set; }

        [Display(Name = "E", GroupName = "Local Point", Order = 8)]
        public double LocalPtE { get; set; }

        [Display(Name = "H", GroupName = "Local Point", Order = 9)]
        public double LocalPtH { get; set; }

        [Display(Name = "Method", GroupName = "Method", Order = 10)]
        public SiteCalibrationMethod Method { get; set; }

        [Display(Name = "Horizontal Error", GroupName = "Error", Order = 11)]
        public double HError { get; set; }

        [Display(Name = "Vertical Error", GroupName = "Error", Order = 12)]
        public double VError { get; set; }
    }
}
