/*
 * Station equation kind: SET_SHORT is 0 and SET_LONG is 1. Display supplies the Short and Long
 * labels.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Enum
{
    /// <summary>
    /// 站号等式类型
    /// </summary>
    public enum StationEquationType
    {
        [Display(Name = "Short")]
        SET_SHORT, //短链
        [Display(Name = "Long")]
        SET_LONG   //长链
    }
}
