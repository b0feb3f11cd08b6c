using System;
using System.Collections.Generic;
using BriveLio;
using System.Xml.Serialization;

namespace BriveLio
{
    /// <summary>
    /// Per-satellite results: multipath means and RMS, epoch counts and SNR series per band.
    /// </summary>
    [Serializable]
    public class SvData
    {
        /// <summary>
        /// -1 means no satellite has been assigned yet.
        /// </summary>
        public short prn = -1;
        public double meanMp1 = 0.0;
        public double meanMp2 = 0.0;
        public double meanMp5 = 0.0;
        /// <summary>
        /// Number of samples behind the multipath means.
        /// </summary>
        public long mpStaticNum = 0;
        public float mp1Rms = 0.0f;
        public float mp2Rms = 0.0f;
        public float mp5Rms = 0.0f;

        public int numOfPossEM = 0;             // non zero doppler
        public int numOfCompleteEM = 0;         // 3 observations
        public int numOfDeletedEM = 0;          // user delete observations
        public int greaterEMNum = 0;            // 大于provider内推的EM数（数据量质量的体现）
        public int numOfSlipsAboveEM = 0;       // 推算的
        public int numOfSlipBelowEM = 0;        // 推算的
        
        public int numOfActualL1 = 0;           // L1 phase observation number
        public int numOfPossL1 = 0;             // L1 Epoch number

        public int numOfActualL2 = 0;           // L2 phase observation number
        public int numOfPossL2 = 0;             // L2 Epoch number

        public int numOfActualL5 = 0;           // L5 phase observation number
        public int numOfPossL5 = 0;             // L5 Epoch number

        /// <summary>
        /// Each list collects the SNR samples of one band; all start empty.
        /// </summary>
        public List<double> snrL1 = new List<double>();

        public List<double> snrL2 = new List<double>();

        public List<double> snrL5 = new List<double>();

        public List<double> snrL7 = new List<double>();

        public List<double> snrL8 = new List<double>();

        public List<double> snrL6 = new List<double>();
    }
}
