/*
 * Variation law for a standard section element: linear 0, cubic 1, biquadratic 2. The values are
 * pinned explicitly, so reordering members keeps them.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Enum
{
    /// <summary>
    /// 变化类型
    /// </summary>
    public enum StandardSectionElementVaryType
    {
        [Display(Name = "Linear")]
        SSEVT_LINEAR = 0, //线性
        [Display(Name = "Cubic Parabola Curve")]
        SSEVT_CUBIC = 1,  //三次抛物线
        [Display(Name = "Biquadratic Parabola")]
        SSEVT_BIQUA = 2,  //双纽线
    }
}
