/*
 * Serializable choices for RINEX output: a sample value, whether to split and at what interval
 * (3600 by default), the version (3.02 by default), and on/off switches per system, band and
 * observation type, all on.
 */
using System;

namespace BriveLio
{
    [Serializable]
    public class RinexOption
    {
        public double sample;
        public bool toSplit;
        public RINEXVersion rnxver = RINEXVersion.VER_3_02;
        public double splitInterval = 3600.0;

        public bool sysGPS = true;
        public bool sysGLO = true;
        public bool sysBDS = true;
        public bool sysGAL = true;

        public bool freq_L1 = true;
        public bool freq_L2 = true;
        public bool freq_L5 = true;

        public bool obs_C = true;
        public bool obs_L = true;
        public bool obs_D = true;
        public bool obs_S = true;
    }
}
