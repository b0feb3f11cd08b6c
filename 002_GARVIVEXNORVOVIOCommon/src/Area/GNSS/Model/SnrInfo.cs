/*
 * Stores signal-to-noise values and matching 64-bit counts for the L1, L2 and L5 bands, each as
 * two-slot arrays, plus a mask-angle threshold of 30.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public class SnrInfo
    {
        // 卫星遮蔽角限制
        public Byte degThreshold = 30;
        public double[] snr1 = new double[2];//L1
        public double[] snr2 = new double[2];//L2
        public double[] snr5 = new double[2];//L5
        public Int64[] snrCount1 = new Int64[2];
        public Int64[] snrCount2 = new Int64[2];
        public Int64[] snrCount5 = new Int64[2];
    }
}
