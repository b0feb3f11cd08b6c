/*
 * Holds one set of quality-check settings for satellite observation data, which a property grid
 * edits through the public properties. Each numeric setter checks its range and silently keeps the
 * old value when the new one is out of range, so the defaults in the field initializers stay until
 * a valid value arrives. The DisabledSats setter sends its input through FilterDisabledSats, which
 * normalizes the text in place before it is stored. DataUsage keeps the ratio as a fraction, and
 * DataUsageStr shows and accepts the same value as a percentage string.
 */
using System;

namespace BriveLio
{
    /// <summary>
    /// Serialization keeps the instance fields, including the private backing fields declared at
    /// the end of the class; the const labels and keys belong to the type, so they are not stored.
    /// </summary>
    [Serializable]
    public class QualityCheckSettingProperty : GlobalizedObject
    {
        /// <summary>
        /// 规范卫星字符串：统一分号并转为大写
        /// </summary>
        public bool FilterDisabledSats(ref string satstr)
        {
            //都转换为英文分号“;”
            string fixstr = satstr.Replace("；", ";");

            //大小写问题
            fixstr = fixstr.ToUpper();

            // The normalized text is written back through the ref parameter, so the caller's own
            // variable holds the result. For example, "g01；r05" with a full-width semicolon
            // becomes "G01;R05". ToUpper follows the current culture, and a null input throws at
            // the Replace call before this point.
            satstr = fixstr;

            // Every path through this method returns true once the text has been normalized.
            return true;
        }

        #region 基本分类
        //卫星系统
        private bool sysGPS = true;
        private bool sysGLO = true;
        private bool sysBDS = true;
        /// <summary>
        /// Display labels for the three satellite-system switches, kept beside the boolean fields
        /// they describe.
        /// </summary>
        private const string displaySysGPS = "GPS";
        private const string displaySysGLO = "GLONASS";
        private const string displaySysBDS = "BDS";

        //质量判别参数
        private const string displayNFreq = "频率数";
        /// <summary>
        /// Display labels for the checking parameters, with units in brackets (degrees, metres,
        /// seconds).
        /// </summary>
        private const string displaySlipThreshold = "周跳比";
        private const string displayElevMask = "截止高度角[°]";
        private const string displayMaxMp1Rms = "Mp1限差[m]";
        private const string displayMaxMp2Rms = "Mp2限差[m]";
        private const string displayMaxMp5Rms = "Mp5限差[m]";
        private const string displayDataUsage = "数据利用率";
        private const string displayInterval = "采样间隔[s]";

        //属性分类
        private const string attrSatSystem = "SatelliteSystem";
        /// <summary>
        /// Category keys passed to GlobalizedCategory, which groups the properties in the grid.
        /// Properties with the same key appear together.
        /// </summary>
        private const string attrParameter = "CheckingParameters";
        private const string attrThreshold = "CheckingThreshold";
        private const string attrSNRMinSat = "NumSNRSat";
        private const string attrFrequency = "FreqCombine";

        /// <summary>
        /// The system switches have plain setters with no checks, unlike the numeric settings
        /// below.
        /// </summary>
        [GlobalizedCategory(attrSatSystem)]
        public bool SysGPS
        {
            get { return sysGPS; }
            set { sysGPS = value; }
        }

        [GlobalizedCategory(attrSatSystem)]
        public bool SysGLO
        {
            get { return sysGLO; }
            set { sysGLO = value; }
        }

        [GlobalizedCategory(attrSatSystem)]
        public bool SysBDS
        {
            get { return sysBDS; }
            set { sysBDS = value; }
        }

        /// <summary>
        /// Accepts 0 through 90 inclusive. Setting 95 throws nothing and leaves the previous value
        /// (10 by default), so a grid edit that is out of range simply reverts.
        /// </summary>
        [GlobalizedCategory(attrParameter)]
        public double ElevMask
        {
            get { return elevMask; }
            set
            {
                if (value >= 0.0 && value <= 90.0)
                {
                    elevMask = value;
                }
            }
        }

        /// <summary>
        /// The upper bound 60*60*24 is 86400 seconds. Zero and negative values fail the strict
        /// lower test, so the interval stays positive.
        /// </summary>
        [GlobalizedCategory(attrParameter)]
        public double Interval
        {
            get { return interval; }
            set
            {
                if (value > 0.0 && value <= 60 * 60 * 24)
                {
                    interval = value;
                }
            }
        }

        /// <summary>
        /// The three Mp limits share one rule: 0 through 1000 inclusive, with anything else
        /// ignored.
        /// </summary>
        [GlobalizedCategory(attrThreshold)]
        public double MaxMp1Rms
        {
            get { return maxMp1Rms; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    maxMp1Rms = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MaxMp2Rms
        {
            get { return maxMp2Rms; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    maxMp2Rms = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MaxMp5Rms
        {
            get { return maxMp5Rms; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    maxMp5Rms = value;
                }
            }
        }

        /// <summary>
        /// All nine SNR thresholds, three bands for each of GPS, GLONASS and BDS, use the same 0 to
        /// 1000 inclusive window and keep their old value on rejection.
        /// </summary>
        [GlobalizedCategory(attrThreshold)]
        public double MinGPSL1SNR
        {
            get { return minGPSL1SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minGPSL1SNR = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MinGPSL2SNR
        {
            get { return minGPSL2SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minGPSL2SNR = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MinGPSL5SNR
        {
            get { return minGPSL5SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minGPSL5SNR = value;
                }
            }
        }


        [GlobalizedCategory(attrThreshold)]
        public double MinGLOL1SNR
        {
            get { return minGLOL1SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minGLOL1SNR = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MinGLOL2SNR
        {
            get { return minGLOL2SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minGLOL2SNR = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MinGLOL3SNR
        {
            get { return minGLOL3SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minGLOL3SNR = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MinBDSL1SNR
        {
            get { return minBDSL1SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minBDSL1SNR = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MinBDSL2SNR
        {
            get { return minBDSL2SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minBDSL2SNR = value;
                }
            }
        }

        [GlobalizedCategory(attrThreshold)]
        public double MinBDSL3SNR
        {
            get { return minBDSL3SNR; }
            set
            {
                if (value >= 0.0 && value <= 1000.0)
                {
                    minBDSL3SNR = value;
                }
            }
        }

        /// <summary>
        /// Shows dataUsage as a percentage, so the default 0.95 displays as 95. On input the text
        /// is parsed with double.Parse under the current culture and divided by 100: "80" stores
        /// 0.8, while "150" is ignored. Text that isn't a number throws a FormatException from the
        /// parser rather than being ignored like other out-of-range values.
        /// </summary>
        [GlobalizedCategory(attrThreshold)]
        public string DataUsageStr
        {
            get
            {
                return string.Format("{0}", dataUsage * 100);
            }
            set
            {
                double val = double.Parse(value);
                if (val >= 0.0 && val <= 100.0)
                {
                    dataUsage = val/100.0;
                }
            }
        }

        /// <summary>
        /// Hidden from the grid, so users edit the percentage through DataUsageStr, while code
        /// reads and writes the fraction here directly. This setter has no range check.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public double DataUsage
        {
            get { return dataUsage; }
            set { dataUsage = value; }
        }

        /// <summary>
        /// Accepts 0 through 9999998, since the upper test is strict. Negative values leave the
        /// previous threshold (400 by default).
        /// </summary>
        [GlobalizedCategory(attrThreshold)]
        public int SlipThreshold
        {
            get { return slipThreshold; }
            set
            {
                if (value >= 0 && value < 9999999)
                {
                    slipThreshold = value;
                }
            }
        }

        /// <summary>
        /// The GPS minimum satellite counts accept 1 through 32, because the test is value &gt; 0 and
        /// value &lt; 33. Zero is rejected, so at least one satellite is always required.
        /// </summary>
        [GlobalizedCategory(attrSNRMinSat)]
        public int MinGPSL1SNRSat
        {
            get { return minGPSL1SNRSat; }
            set
            {
                if (value > 0 && value < 33)
                {
                    minGPSL1SNRSat = value;
                }
            }
        }

        [GlobalizedCategory(attrSNRMinSat)]
        public int MinGPSL2SNRSat
        {
            get { return minGPSL2SNRSat; }
            set
            {
                if (value > 0 && value < 33)
                {
                    minGPSL2SNRSat = value;
                }
            }
        }

        [GlobalizedCategory(attrSNRMinSat)]
        public int MinGPSL5SNRSat
        {
            get { return minGPSL5SNRSat; }
            set
            {
                if (value > 0 && value < 33)
                {
                    minGPSL5SNRSat = value;
                }
            }
        }

        /// <summary>
        /// The GLONASS minimum counts accept 1 through 24.
        /// </summary>
        [GlobalizedCategory(attrSNRMinSat)]
        public int MinGLOL1SNRSat
        {
            get { return minGLOL1SNRSat; }
            set
            {
                if (value > 0 && value < 25)
                {
                    minGLOL1SNRSat = value;
                }
            }
        }

        [GlobalizedCategory(attrSNRMinSat)]
        public int MinGLOL2SNRSat
        {
            get { return minGLOL2SNRSat; }
            set
            {
                if (value > 0 && value < 25)
                {
                    minGLOL2SNRSat = value;
                }
            }
        }

        [GlobalizedCategory(attrSNRMinSat)]
        public int MinGLOL3SNRSat
        {
            get { return minGLOL3SNRSat; }
            set
            {
                if (value > 0 && value < 25)
                {
                    minGLOL3SNRSat = value;
                }
            }
        }

        /// <summary>
        /// The BDS minimum counts accept 1 through 35.
        /// </summary>
        [GlobalizedCategory(attrSNRMinSat)]
        public int MinBDSL1SNRSat
        {
            get { return minBDSL1SNRSat; }
            set
            {
                if (value > 0 && value < 36)
                {
                    minBDSL1SNRSat = value;
                }
            }
        }

        [GlobalizedCategory(attrSNRMinSat)]
        public int MinBDSL2SNRSat
        {
            get { return minBDSL2SNRSat; }
            set
            {
                if (value > 0 && value < 36)
                {
                    minBDSL2SNRSat = value;
                }
            }
        }

        [GlobalizedCategory(attrSNRMinSat)]
        public int MinBDSL3SNRSat
        {
            get { return minBDSL3SNRSat; }
            set
            {
                if (value > 0 && value < 36)
                {
                    minBDSL3SNRSat = value;
                }
            }
        }

        /// <summary>
        /// The value is stored only after FilterDisabledSats has normalized it, so reading this
        /// property returns upper-case text with ASCII semicolons rather than the raw input.
        /// </summary>
        [GlobalizedCategory(attrSatSystem)]
        public string DisabledSats
        {
            set
            {
                string fixstr = value;
                if (!FilterDisabledSats(ref fixstr))
                {
                    System.Windows.Forms.MessageBox.Show(BriveLio.Properties.Resources.strDisabledSatStrInvalid);
                }
                else
                {
                    disabledSats = fixstr;
                }
            }
            get
            {
                return disabledSats;
            }
        }
        #endregion

        //判别参数
        private int slipThreshold = 400;
        /// <summary>
        /// These initializers set the defaults. Each one lies inside the range its property setter
        /// enforces.
        /// </summary>
        private double elevMask = 10;
        private double maxMp1Rms = 0.5;
        private double maxMp2Rms = 0.65;
        private double maxMp5Rms = 0.5;
        private double dataUsage = 0.95;
        private double interval = 1;

        //信噪比
        private double minGPSL1SNR = 48;
        /// <summary>
        /// The defaults follow the same pattern for each system: 48 for band 1, 36 for band 2, and
        /// 45 for the third band.
        /// </summary>
        private double minGPSL2SNR = 36;
        private double minGPSL5SNR = 45;
        private double minGLOL1SNR = 48;
        private double minGLOL2SNR = 36;
        private double minGLOL3SNR = 45;
        private double minBDSL1SNR = 48;
        private double minBDSL2SNR = 36;
        private double minBDSL3SNR = 45;

        //最少卫星数
        private int minGPSL1SNRSat = 2;
        /// <summary>
        /// Every minimum-count default is 2, which falls inside all three ranges (1–32, 1–24,
        /// 1–35).
        /// </summary>
        private int minGPSL2SNRSat = 2;
        private int minGPSL5SNRSat = 2;
        private int minGLOL1SNRSat = 2;
        private int minGLOL2SNRSat = 2;
        private int minGLOL3SNRSat = 2;
        private int minBDSL1SNRSat = 2;
        private int minBDSL2SNRSat = 2;
        private int minBDSL3SNRSat = 2;

        /// <summary>
        /// 不作统计的卫星，卫星代号以分号“;”分割
        /// </summary>
        private string disabledSats = "";
    }
}
