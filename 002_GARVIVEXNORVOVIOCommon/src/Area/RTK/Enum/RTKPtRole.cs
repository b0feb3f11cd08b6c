using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Enum
{
    public enum RTKPtRole
    {
        /// <summary>
        /// 常规点
        /// </summary>
        [Display(Name = "Normal")]
        PS_NORMAL,

        /// <summary>
        /// 控制点
        /// </summary>
        [Display(Name = "Control")]
        PS_CONTROL,

        /// <summary>
        /// 点放样
        /// </summary>
        [Display(Name = "Point Stake Out")]
        PS_STAKE_OUT_PT,

        /// <summary>
        /// 线放样
        /// </summary>
        [Display(Name = "Line Stake Out")]
        PS_STAKE_OUT_LINE,

        /// <summary>
        /// 多边形放样
        /// </summary>
        [Display(Name = "Polygon Stake Out")]
        PS_STAKE_OUT_POLYGON,

        /// <summary>
        /// 基准站
        /// </summary>
        [Display(Name = "Base")]
        PS_BASE,

        /// <summary>
        /// 选择放样点
        /// </summary>
        [Display(Name = "To Stake Out")]
        PS_TO_STAKE_OUT,

        /// <summary>
        /// 供电要素点
        /// </summary>
        [Display(Name = "Power")]
        PS_POWER,

        /// <summary>
        /// 道路桩
        /// </summary>
        [Display(Name = "Road")]
        PS_ROAD
    }
}
