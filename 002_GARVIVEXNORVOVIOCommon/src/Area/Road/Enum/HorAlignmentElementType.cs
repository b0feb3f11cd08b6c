/*
 * Horizontal alignment element kinds: line is 0, arc 1 and spiral 2. Its label shows that the one
 * spiral member serves both spiral-in and spiral-out.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Enum
{
    /// <summary>
    /// 水平线元类型
    /// </summary>
    public enum HorAlignmentElementType
    {
        [Display(Name = "Line")]
        HAET_LINE,      //直线
        [Display(Name = "Arc")]
        HAET_ARC,       //圆弧
        [Display(Name = "Spiral In/Out")]
        HAET_SPIRAL,       //缓和曲线
    }
}
