/*
 * Declares an empty public class; unlike the other project classes, it does not derive from
 * ProjectBase.
 */
using static System.AppBase;
using GARVIVEX.Common;


namespace GARVIVEX.NORVOVIO.Common.Project
{
    public class RTKProject
    {
    }
}
