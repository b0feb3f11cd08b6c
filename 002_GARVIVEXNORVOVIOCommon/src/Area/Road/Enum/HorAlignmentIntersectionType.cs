/*
 * Curve make-up at a horizontal alignment intersection: arc is 0, spiral-spiral 1,
 * spiral-arc-spiral 2 and bare point 3. The Display labels separate the segments with a bar, in
 * order.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Enum
{
    /// <summary>
    /// 水平线形交点类型枚举
    /// </summary>
    public enum HorAlignmentIntersectionType
    {
        [Display(Name = "Arc")]
        HAIT_ARC,               //圆弧
        [Display(Name = "Spiral|Spiral")]
        HAIT_SPIRAL_SPIRAL,     //回旋线|回旋线
        [Display(Name = "Spiral|Arc|Spiral")]
        HAIT_SPIRAL_ARC_SPIRAL, //回旋线|圆弧|回旋线
        [Display(Name = "Point")]
        HAIT_POINT              //点
    }
}
