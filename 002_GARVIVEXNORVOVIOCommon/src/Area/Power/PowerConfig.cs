/*
 * Declares an empty internal class with no members yet.
 */
using static System.AppBase;
using GARVIVEX.Common;

namespace GARVIVEX.NORVOVIO.Common.Area.Power
{
    internal class PowerConfig
    {
    }
}
