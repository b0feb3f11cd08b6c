/*
 * Left or right deflection, labelled through Display. The default value 0 is DT_LEFT.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Enum
{
    public enum DeflectionType
    {
        [Display(Name = "Left")]
        DT_LEFT,
        [Display(Name = "Right")]
        DT_RIGHT
    }
}
