/*
 * RTK solve status values 0 to 4, each with a Display label. RT_UNKNOWN comes last, so an unset
 * default value of 0 reads as RT_SINGLE.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Enum
{
    public enum SolveType
    {
        [Display(Name = "Single")]
        RT_SINGLE,

        [Display(Name = "Float")]
        RT_FLOAT,

        [Display(Name = "Fix")]
        RT_FIX,

        [Display(Name = "SBAS")]
        RT_SBAS,

        [Display(Name = "Unknown")]
        RT_UNKNOWN
    }
}
