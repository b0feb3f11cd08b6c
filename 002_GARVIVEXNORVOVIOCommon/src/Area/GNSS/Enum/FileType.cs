/*
 * File format enum whose values run from 0 for RINEXFILE to 6 for RTCM3FILE.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    public enum FileType
    {
        RINEXFILE,
        HCNFILE,
        BD9FILE,
        NOVFILE,
        HEMIFILE,
        HRCFILE,
        RTCM3FILE,
    }
}
