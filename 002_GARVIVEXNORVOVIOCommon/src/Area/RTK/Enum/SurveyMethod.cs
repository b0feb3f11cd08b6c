using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Enum
{
    /// <summary>
    /// 启测方式
    /// </summary>
    public enum SurveyMethod
    {
        /// <summary>
        /// 碎部点测（新思路版需要）
        /// </summary>
        [Display(Name = "TOPO")]
        SM_TOPO,
        
        /// <summary>
        /// 控制点测量
        /// </summary>
        [Display(Name = "Control")]
        SM_CONTROL ,

        /// <summary>
        /// 快速测量（老版需要）
        /// </summary>
        [Display(Name = "Quick")]
        SM_QUICK,

        /// <summary>
        /// 连续测量
        /// </summary>
        [Display(Name = "Continuous")]
        SM_CONTINUOUS,

        /// <summary>
        /// 偏心测量
        /// </summary>
        [Display(Name = "Eccentric")]
        SM_ECCENTRIC,

        /// <summary>
        /// 补偿测量
        /// </summary>
        [Display(Name = "Compensate")]
        SM_COMPENSATE ,

        /// <summary>
        /// 转角测量
        /// </summary>
        [Display(Name = "Corner")]
        SM_CORNER ,

        /// <summary>
        /// 控制测量（海外版需要）
        /// </summary>
        [Display(Name = "Control Survey")]
        SM_CONTROL_OVERSEAS,
    };

}
