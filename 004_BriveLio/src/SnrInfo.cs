/*
 * Serializable SNR summary: an elevation threshold byte defaulting to 30, and for each of six
 * numbered bands a two-slot double array paired with a two-slot count array of the same suffix.
 */
using System;

namespace BriveLio
{
    [Serializable]
    public class SnrInfo
    {
        public byte degThreshold = 30;
        public double[] snr1 = new double[2];
        public double[] snr2 = new double[2];
        public double[] snr5 = new double[2];
        public double[] snr7 = new double[2];
        public double[] snr8 = new double[2];
        public double[] snr6 = new double[2];
        public long[] snrCount1 = new long[2];
        public long[] snrCount2 = new long[2];
        public long[] snrCount5 = new long[2];
        public long[] snrCount7 = new long[2];
        public long[] snrCount8 = new long[2];
        public long[] snrCount6 = new long[2];
    }
}
