/*
 * Presents one rover record as a read-only grid row whose properties all forward to the matching
 * member of RoverStation. Values are read from the record on every access rather than copied at
 * construction. Nothing in this class raises change notifications, so an edit to the wrapped rover
 * shows in a view only when that view reads the row again.
 */
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Enum;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Model;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    /// <summary>
    /// 动态站表格显示节点
    /// </summary>
    public class RTKRoverGridViewNode : RTKPtGridViewNode
    {
        /// <summary>
        /// 动态站数据
        /// </summary>
        public GNSSRover RoverStation { get; set; }

        #region 属性封装
        /// <summary>
        /// 观测点名
        /// </summary>
        public string Name
        {
            // All getters go through RoverStation, so if that public property is set to null, the
            // first read of any column throws NullReferenceException.
            get { return RoverStation.Name; }
        }
        /// <summary>
        /// 编码
        /// </summary>
        public string Code
        {
            get { return RoverStation.Code; }
        }

        /// <summary>
        /// 站性质
        /// </summary>
        public RTKPtRole Role
        {
            get { return RoverStation.Role; }
        }
        /// <summary>
        /// 测站名
        /// </summary>
        public string StationName
        {
            get { return RoverStation.StationName; }
        }
        /// <summary>
        /// 本地坐标系的X坐标
        /// </summary>
        public double LocalX
        {
            // The local coordinates, like the WGS-84 values below, are passed through without
            // conversion; latitude and longitude remain the record's text form.
            get { return RoverStation.LocalX; }
        }
        /// <summary>
        /// 本地坐标系的Y坐标
        /// </summary>
        public double LocalY
        {
            get { return RoverStation.LocalY; }
        }
        /// <summary>
        /// 本地坐标系的H坐标
        /// </summary>
        public double LocalH
        {
            get { return RoverStation.LocalH; }
        }
        /// <summary>
        /// WGS-84坐标系中的纬度
        /// </summary>
        public string WGS84B
        {
            get { return RoverStation.WGS84B; }
        }
        /// <summary>
        /// WGS-84坐标系中的经度
        /// </summary>
        public string WGS84L
        {
            get { return RoverStation.WGS84L; }
        }
        /// <summary>
        /// WGS-84坐标系中的H坐标
        /// </summary>
        public double WGS84H
        {
            get { return RoverStation.WGS84H; }
        }
        /// <summary>
        /// 天线类型
        /// </summary>
        public AnteType AntennaType
        {
            get { return RoverStation.AntennaType; }
        }
        /// <summary>
        /// 天线测量方式
        /// </summary>
        public AnteSurveyMethod MeasureMethod
        {
            // Exposes the rover's AntennaSurveyMethod under the name MeasureMethod, the same
            // naming the base-station row uses.
            get { return RoverStation.AntennaSurveyMethod; }
        }
        /// <summary>
        /// 天线高
        /// </summary>
        public double AntennaHeight
        {
            get { return RoverStation.AntennaHeight; }
        }
        #endregion


        /// <summary>
        /// Stores the given rover by reference after the parameterless base constructor runs; no
        /// copy is made and null is not rejected.
        /// </summary>
        public RTKRoverGridViewNode(GNSSRover rv)
            : base()
        {
            RoverStation = rv;
        }
    }
}
