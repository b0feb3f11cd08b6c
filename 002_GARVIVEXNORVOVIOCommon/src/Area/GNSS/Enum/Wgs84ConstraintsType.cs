/*
 * WGS84 constraint kinds: Wgs84XYZ is pinned to 0, Wgs84BLH is 1 and Wgs84None is 2.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    public enum Wgs84ConstraintsType
    {
        Wgs84XYZ = 0,   //Wgs84ConstraintsType.Wgs84XYZ
        Wgs84BLH,       //Wgs84ConstraintsType.Wgs84BLH
        Wgs84None,      //Wgs84ConstraintsType.Wgs84None
    }
}
