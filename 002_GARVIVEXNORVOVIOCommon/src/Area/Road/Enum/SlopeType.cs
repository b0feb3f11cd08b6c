/*
 * Design section subgrade kind: fill is 0 and cut is 1, each with a Display label.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Enum
{
    /// <summary>
    /// 设计断面路基类型
    /// </summary>
    public enum SlopeType
    {
        [Display(Name = "Fill")]
        ST_FILL,    //路堤
        [Display(Name = "Cut")]
        ST_CUT      //路堑
    }
}
