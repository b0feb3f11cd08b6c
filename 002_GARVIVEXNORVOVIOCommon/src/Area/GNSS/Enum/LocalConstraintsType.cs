/*
 * Enum of local constraint kinds. LocalNE is fixed at 0 and the rest count up in declaration
 * order, so LocalNone is 8, and reordering members renumbers every later one.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    public enum LocalConstraintsType
    {
        LocalNE = 0,   // LocalConstraintsType.LocalNE
        LocalNEh,      // LocalConstraintsType.LocalNEh
        Localh,        // LocalConstraintsType.Localh
        LocalBLH,      // LocalConstraintsType.LocalBLH
        LocalBL,       // LocalConstraintsType.LocalBL
        LocalNEH,      // LocalConstraintsType.LocalNEH
        LocalNZoneE,   // LocalConstraintsType.LocalNZoneE
        LocalNZoneEh,  // LocalConstraintsType.LocalNZoneEh
        LocalNone,     // LocalConstraintsType.LocalNone
    }
}
