/*
 * Declares an empty internal class that is visible only within this assembly.
 */
using System.Xml.Serialization;
using CHCPPBase.BaseDef;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS
{
    class GNSSConfig
    {
       
    }
}
