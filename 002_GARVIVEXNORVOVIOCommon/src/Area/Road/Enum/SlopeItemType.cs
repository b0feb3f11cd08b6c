/*
 * Subgrade component kind: SIT_SURFACE is 0 and SIT_PLATFORM is 1, each labelled through Display.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Enum
{
    /// <summary>
    /// 路基组件类型
    /// </summary>
    public enum SlopeItemType
    {
        [Display(Name = "Surface")]
        SIT_SURFACE,    //坡面
        [Display(Name = "Platform")]
        SIT_PLATFORM    //平台
    }
}
