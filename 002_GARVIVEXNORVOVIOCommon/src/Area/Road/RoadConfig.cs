/*
 * Declares an empty public class with no members yet.
 */
using static System.AppBase;
using GARVIVEX.Common;


namespace GARVIVEX.NORVOVIO.Common.Area.Road
{
    public class RoadConfig
    {
      
    }
}
