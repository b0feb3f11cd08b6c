/*
 * Closed-loop kind enum: CLT_SYNC is 0 and CLT_ASYNC is 1.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    public enum ClosedLoopType
    {
        CLT_SYNC,
        CLT_ASYNC,
    }
}
