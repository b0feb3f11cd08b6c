using System;

namespace AgriProject.Logic
{
    /// <summary>
    /// 待逆地理编码的机器位置
    /// </summary>
    public class GeocodingDTO
    {
        public int machineid { get; set; }

        /// <summary>
        /// WGS84 坐标 "POINT(x y)"
        /// </summary>
        public string w84point { get; set; }

        /// <summary>
        /// 轨迹表中该点的编号
        /// </summary>
        public int pointid { get; set; }

        public string terminalid { get; set; }

        public DateTime time { get; set; }
    }
}
