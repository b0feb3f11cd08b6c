using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Enum
{
    public enum RTKPtSource
    {
        /// <summary>
        /// 手动输入UI="手动输入"
        /// </summary>
        [Display(Name = "Input")]
        PS_INPUT ,

        /// <summary>
        /// 导入UI="导入"
        /// </summary>
        [Display(Name = "Import")]
        PS_IMPORT,

        /// <summary>
        /// 测量UI="测量"
        /// </summary>
        [Display(Name = "Survey")]
        PS_SURVEY,

        /// <summary>
        /// 计算UI="计算"
        /// </summary>
        [Display(Name = "Calculate")]
        PS_CALC,

        /// <summary>
        /// 地图选择UI="地图选择"
        /// </summary>
        [Display(Name = "Map Selection")]
        PS_MAP_SELECTION
    }
}
