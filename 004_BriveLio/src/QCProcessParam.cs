using System.Collections;

namespace BriveLio
{
    /// <summary>
    /// Static processing constants shared by the whole process; a change made here affects every
    /// run that follows.
    /// </summary>
    public class QCProcessParam
    {
        #region  REMOVE

        public static double minSNR = 0.0;                                 // the minSnr value
        public static int dataGap = 242;                                 // the data gap value
        /// <summary>
        /// 10 * 0.001 gives 0.01.
        /// </summary>
        public static double msecTolerance = 10 * 0.001;
        
        public static int moveAvePnts = 50;                               // the move average point value
        public static double expectedMp1Rms = 0.5;                            // the expected all mp1Rms
        public static double expectedMp2Rms = 0.65;

        public static double slipSigma = 4.00;                            // the slips minisigma
        public static double mp1SlipThreshold = 2.0;                           // the mp1 slip threshold
        public static double mp2SlipThreshold = 2.6;                           // the mp2 slip threshold
        public static int minEpoch = 2;                               // the min epoch
        public static double iodThreshold = 400.0;                             // the IOD threshold
        public static int interpolationDt = 300;                              // Epoch Interpolation interval
        public static bool autoSaveHtmlReport = false;                          // whether need to auto save HtmlReport
        public static bool autoSaveSReport = false;                          // whether need to auto save data analysis report

        public static bool showExtendInfo = true;
        public static long saveIonMpvauleMaxNum = 2;
        /// <summary>
        /// 900 seconds is 15 minutes.
        /// </summary>
        public static double intervalSNR = 900; // 15 minutes
        public static int maxSNRNum = 15; // 15 minutes

        public static Hashtable GloChannelLookUp = null;

        /// <summary>
        /// One flag per system, three slots here against four in QcSettingParm.usedSys.
        /// </summary>
        public int[] satSystems = new int[] { 1, 1, 1 };
        #endregion
    }

}
