/*
 * Values follow declaration order: ST_NONE is 0, ST_TRIPLE_DIFF 1, the float kinds 2 to 7, the
 * fixed kinds 8 to 13, and ST_PPK 14.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    public enum SolutionType
    {
        ST_NONE,
        ST_TRIPLE_DIFF,
        ST_L1_FLOAT,
        ST_L2_FLOAT,
        ST_L1L2_FLOAT,
        ST_LC_FLOAT,
        ST_Lw_FLOAT,
        ST_Ln_FLOAT,
        ST_L1_FIX,
        ST_L2_FIX,
        ST_L1L2_FIX,
        ST_LC_FIX,
        ST_Lw_FIX,
        ST_Ln_FIX,
        ST_PPK
    }
}
