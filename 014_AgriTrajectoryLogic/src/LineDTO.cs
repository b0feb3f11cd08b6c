using System;

namespace AgriTrajectory.Logic
{
    /// <summary>
    /// 终端上传的 AB 线(T_StaticLine type 0)
    /// </summary>
    public class ABLineDTO
    {
        public int? machineid { get; set; }

        public string name { get; set; }

        public string fieldname { get; set; }

        public decimal? workwidth { get; set; }

        /// <summary>
        /// A 点 "POINT(x y)"
        /// </summary>
        public string pointa { get; set; }

        /// <summary>
        /// B 点 "POINT(x y)"
        /// </summary>
        public string pointb { get; set; }

        public DateTime? time { get; set; }
    }

    /// <summary>
    /// 终端上传的圆(T_StaticLine type 1)
    /// </summary>
    public class CircleLineDTO
    {
        public int? machineid { get; set; }

        public string name { get; set; }

        public string fieldname { get; set; }

        public decimal? workwidth { get; set; }

        /// <summary>
        /// 圆心 "POINT(x y)"
        /// </summary>
        public string centerpoint { get; set; }

        public decimal? radius { get; set; }

        public DateTime? time { get; set; }
    }

    /// <summary>
    /// 终端上传的曲线(T_StaticLine type 2)
    /// </summary>
    public class CurveLineDTO
    {
        public int? machineid { get; set; }

        public string name { get; set; }

        public string fieldname { get; set; }

        public decimal? workwidth { get; set; }

        /// <summary>
        /// 曲线各点 "MULTIPOINT(x y,x y,...)", 第一点为起点
        /// </summary>
        public string curveinfo { get; set; }

        public DateTime? time { get; set; }
    }
}
