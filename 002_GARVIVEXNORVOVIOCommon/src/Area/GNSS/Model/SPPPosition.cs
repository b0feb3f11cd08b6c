/*
 * Groups one single-point positioning result: the geodetic and Gauss plane coordinates together
 * with the GPS observation time, as plain properties with no logic.
 */
using GNSSBase.BaseCls;
using GNSSBase.Position;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public class SPPPosition
    {
        /// <summary>
        /// 大地坐标
        /// </summary>
        public GeoPosition GeodeticPosition { get; set; }
        /// <summary>
        /// 高斯平面坐标
        /// </summary>
        public PlanePosition PPosition { get; set; }
        /// <summary>
        /// 观测时间
        /// </summary>
        public GPStime ObservationGpsTime { get; set; }
    }
}
