/*
 * The satellite system codes are distinct bits, so they can be ORed together, e.g. GPS with BDS
 * gives 33.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum
{
    public class SatCLRConst
    {
        public const int Sys_gps = 1;
        public const int Sys_glo = 4;
        public const int Sys_bds = 32;
        public const int Sys_gal = 8;


    }
}
