/*
 * Presents one base-station record as a read-only grid row. Each property forwards to the matching
 * member of BaseStation, so a read always returns the record's current value. No getter caches or
 * converts anything, and nothing in this class raises change notifications. An edit made to the
 * wrapped record therefore shows in a view only when that view reads the row again.
 */
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Enum;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Model;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    /// <summary>
    /// 单基站解算界面表格节点
    /// </summary>
    public class RTKBaseGridViewNode :RTKPtGridViewNode
    {
        /// <summary>
        /// 基准站数据
        /// </summary>
        public GnssBase BaseStation { get; set; }

        #region 属性封装
        /// <summary>
        /// 观测点名
        /// </summary>
        public string Name
        {
            // Every getter dereferences BaseStation, so if BaseStation is set to null through its
            // public setter, the first property read throws NullReferenceException.
            get { return BaseStation.Name; }
        }
        /// <summary>
        /// 编码
        /// </summary>
        public string Code
        {
            get { return BaseStation.Code; }
        }

        /// <summary>
        /// 站性质
        /// </summary>
        public RTKPtRole Role
        {
            get { return BaseStation.Role; }
        }
        /// <summary>
        /// 测站名
        /// </summary>
        public string StationName
        {
            get { return BaseStation.StationName; }
        }
        /// <summary>
        /// 本地坐标系的X坐标
        /// </summary>
        public double LocalX
        {
            // Local X, Y and H, like the WGS-84 values below, pass through unchanged; latitude and
            // longitude remain the record's text form.
            get { return BaseStation.LocalX; }
        }
        /// <summary>
        /// 本地坐标系的Y坐标
        /// </summary>
        public double LocalY
        {
            get { return BaseStation.LocalY; }
        }
        /// <summary>
        /// 本地坐标系的H坐标
        /// </summary>
        public double LocalH
        {
            get { return BaseStation.LocalH; }
        }
        /// <summary>
        /// WGS-84坐标系中的纬度
        /// </summary>
        public string WGS84B
        {
            get { return BaseStation.WGS84B; }
        }
        /// <summary>
        /// WGS-84坐标系中的经度
        /// </summary>
        public string WGS84L
        {
            get { return BaseStation.WGS84L; }
        }
        /// <summary>
        /// WGS-84坐标系中的H坐标
        /// </summary>
        public double WGS84H
        {
            get { return BaseStation.WGS84H; }
        }
        /// <summary>
        /// 天线类型
        /// </summary>
        public AnteType AntennaType
        {
            get { return BaseStation.AntennaType; }
        }
        /// <summary>
        /// 天线测量方式
        /// </summary>
        public AnteSurveyMethod MeasureMethod
        {
            // The row exposes the record's AntennaSurveyMethod under the name MeasureMethod, so
            // code bound to this row must use MeasureMethod.
            get { return BaseStation.AntennaSurveyMethod; }
        }
        /// <summary>
        /// 天线高
        /// </summary>
        public double AntennaHeight
        {
            get { return BaseStation.AntennaHeight; }
        }
        #endregion


        /// <summary>
        /// Calls the parameterless base constructor, then keeps the record by reference without
        /// copying it or checking it for null.
        /// </summary>
        public RTKBaseGridViewNode(GnssBase bp)
            : base()
        {
            BaseStation = bp;
        }
    }
}
