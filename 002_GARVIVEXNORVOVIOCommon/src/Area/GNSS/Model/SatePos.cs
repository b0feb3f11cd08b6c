using GNSSBase.BaseCls;
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public class SatePos
    {
        /// <summary>
        /// 卫星编号
        /// </summary>
        public string satename
        {
            set;
            get;
        }
        /// <summary>
        /// 卫星系统
        /// </summary>
        public string satesystem
        {
            set;
            get;
        }
        /// <summary>
        /// GPS时间
        /// </summary>
        public List<GPStime> gpsTime { get; set; }
        /// <summary>
        /// 方位角
        /// </summary>
        public List<double> azimuth { get; set; }
        /// <summary>
        /// 卫星高度角
        /// </summary>
        public List<double> elevation
        {
            set;
            get;
        }
        /// <summary>
        /// L1 CNR
        /// </summary>
        public List<double> S1
        {
            set;
            get;
        }
        /// <summary>
        /// L2 CNR
        /// </summary>
        public List<double> S2
        {
            set;
            get;
        }
        /// <summary>
        /// L5 CNR
        /// </summary>
        public List<double> S3
        {
            set;
            get;
        }
    }
}
