using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    /// <summary>
    /// Check Status
    /// </summary>
    public enum CheckStatus
    {
        CS_CHECKINGNull,
        /// <summary>
        /// Obtaining....
        /// </summary>
               CS_CHECKING,
        /// <summary>
        /// Conform The Check Rule
        /// </summary>
        CS_CONFORMITY,
        /// <summary>
        /// Non-conform The Check Rule
        /// </summary>
        CS_NONCONFORMITY
    }
}
