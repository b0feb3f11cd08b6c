/*
 * Site calibration choice: horizontal is 0, vertical 1 and both 2. The Display attributes give
 * readable labels such as "Hor. And Ver." in place of member names.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Enum
{
    public enum SiteCalibrationMethod
    {
        /// <summary>
        /// 水平
        /// </summary>
        [Display(Name = "Horizontal")]
        SCM_HORIZONTAL,

        /// <summary>
        /// 垂直
        /// </summary>
        [Display(Name = "Vertical")]
        SCM_VERTIVAL,

        /// <summary>
        /// 水平+垂直
        /// </summary>
        [Display(Name = "Hor. And Ver.")]
        SCM_BOTH
    }
}
