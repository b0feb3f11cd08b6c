/*
 * Keeps one set of export settings in private fields that start at their defaults. Public
 * properties expose those fields to a property grid, and the GlobalizedCategory keys put each
 * property in the Basic, SatSystem, Frequency or ObsType group. The version is stored as a
 * RINEXVersion enum value and is turned into a localized string whenever it is read or written as
 * text. The list of choices for that text comes from the static RINEXVersionStringConverter.Values
 * list, which the constructor refills. Set copies every setting from another instance.
 */
using System;
using System.Windows.Forms;
using BriveLio.Properties;

namespace BriveLio
{  
    [Serializable]
    public class RINEXOptionProptery : GlobalizedObject
    {
        /// <summary>
        /// These four keys are passed to GlobalizedCategory to group the properties. They are keys,
        /// not the text the user sees.
        /// </summary>
        [NonSerialized]
        private const string keyAttrBasic = "Basic";
        [NonSerialized]
        private const string keyAttrSatSystem = "SatSystem";
        [NonSerialized]
        private const string keyAttrFrequency = "Frequency";
        [NonSerialized]
        private const string keyAttrObsType = "ObsType";

        /// <summary>
        /// This static field is shared by every instance. It reads the resources named
        /// BriveLio.RINEXOptionProptery from the executing assembly.
        /// </summary>
        [NonSerialized]
        public static System.Resources.ResourceManager rm =
                new System.Resources.ResourceManager("BriveLio.RINEXOptionProptery", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// rnxver is the only stored version value. rinexverstr is rebuilt from it by the getters
        /// each time they are called.
        /// </summary>
        private RINEXVersion rnxver = RINEXVersion.VER_3_02;
        private string rinexverstr = "3.02";

        /// <summary>
        /// Sample starts at 0.0, the default double value, which matches the DefaultValue attribute
        /// on Sample.
        /// </summary>
        private double sample;
        private bool toSplit = false;
        /// <summary>
        /// This starts at 3600, which matches DefaultValue(3600.0) on SplitInterval.
        /// </summary>
        private double splitInterval = 3600;

        private bool sysGPS = true;
        private bool sysGLO = true;
        private bool sysBDS = true;
        private bool sysGAL = true;

        private bool freq_L1 = true;
        private bool freq_L2 = true;
        private bool freq_L5 = true;

        private bool obs_C = true;
        private bool obs_L = true;
        private bool obs_D = true;
        private bool obs_S = true;

        /// <summary>
        /// Each new instance clears and refills the static converter list, so that list follows the
        /// current resource strings.
        /// </summary>
        public RINEXOptionProptery() {
            InitializeRINEXVersions();
        }

        /// <summary>
        /// Copies each setting through the source's public properties. rinexverstr is not copied
        /// because the getters rebuild it from rnxver. A null argument throws
        /// NullReferenceException at the first read, and by then no field has changed.
        /// </summary>
        public void Set(RINEXOptionProptery rnxOption)
        {
            this.rnxver = rnxOption.RnxVersion;

            this.sample = rnxOption.Sample;
            this.splitInterval = rnxOption.SplitInterval;
            this.toSplit = rnxOption.ToSplit;

            this.sysGPS = rnxOption.SysGPS;
            this.sysGLO = rnxOption.SysGLO;
            this.sysBDS = rnxOption.SysBDS;
            this.sysGAL = rnxOption.SysGAL;

            this.freq_L1 = rnxOption.Freq_L1_Used;
            this.freq_L2 = rnxOption.Freq_L2_Used;
            this.freq_L5 = rnxOption.Freq_L5_Used;

            this.obs_C = rnxOption.Obs_C;
            this.obs_L = rnxOption.Obs_L;
            this.obs_D = rnxOption.Obs_D;
            this.obs_S = rnxOption.Obs_S;
        }

        /// <summary>
        /// Clearing before adding keeps repeated calls from adding duplicates. The list always ends
        /// up holding the 2.11 string first and the 3.02 string second.
        /// </summary>
        public void InitializeRINEXVersions()
        {
            RINEXVersionStringConverter.Values.Clear();
            RINEXVersionStringConverter.Values.Add(Resources.strRINEX2_11);
            RINEXVersionStringConverter.Values.Add(Resources.strRINEX3_02);
        }

        #region 属性
        /// <summary>
        /// 设置RINEX版本號
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string RINEXVer
        {
            // The 2.11 string is the fallback, so every enum value except VER_3_02 is shown as
            // 2.11. For example, VER_3_02 gives strRINEX3_02 and VER_2_11 gives strRINEX2_11.
            get
            {
                rinexverstr = Resources.strRINEX2_11;
                if (rnxver == global::BriveLio.RINEXVersion.VER_3_02)
                {
                    rinexverstr = Resources.strRINEX3_02;
                    return rinexverstr;
                }
                return rinexverstr;
            }
        }  

        /// <summary>
        /// 设置RINEX版本號
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public RINEXVersion RnxVersion
        {
            get { return rnxver; }
            set { rnxver = value; }
        }

        // The default version is VER_3_02, the value rnxver starts at.
        private bool ShouldSerializeRnxVersionStr()
        {
            return rnxver != global::BriveLio.RINEXVersion.VER_3_02;
        }

        private void ResetRnxVersionStr()
        {
            rnxver = global::BriveLio.RINEXVersion.VER_3_02;
        }

        /// <summary>
        /// 设置RINEX版本號
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(RINEXVersionStringConverter))]
        [GlobalizedCategory(keyAttrBasic)]
        public string RnxVersionStr
        {
            get
            {
                // This uses the same mapping as RINEXVer, so the text the grid shows always
                // matches rnxver.
                rinexverstr = Resources.strRINEX2_11;
                if (rnxver == global::BriveLio.RINEXVersion.VER_3_02)
                {
                    rinexverstr = Resources.strRINEX3_02;
                    return rinexverstr;
                }
                return rinexverstr;
            }
            set
            {
                // The setter resets to VER_2_11 first. Only a value that equals strRINEX3_02
                // exactly selects VER_3_02, so null or any other text becomes VER_2_11.
                rnxver = global::BriveLio.RINEXVersion.VER_2_11;
                if (value == Resources.strRINEX3_02)
                {
                    rnxver = global::BriveLio.RINEXVersion.VER_3_02;
                }
            }
        }   
      
        /// <summary>
        /// 采样间隔为秒
        /// </summary>
        [System.ComponentModel.DefaultValue(0.0)]
        [GlobalizedCategory(keyAttrBasic)]
        public double Sample
        {
            // The setter stores any double without a range check, including zero and negative
            // values.
            get { return sample; }
            set { sample = value; }
        }

        /// <summary>
        /// 是否强制分割文件
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [GlobalizedCategory(keyAttrBasic)]
        public bool ToSplit
        {
            // The flag and SplitInterval are stored separately. Changing one leaves the other
            // unchanged.
            get { return toSplit; }
            set { toSplit = value; }
        }

        [System.ComponentModel.DefaultValue(3600.0)]
        [GlobalizedCategory(keyAttrBasic)]
        public double SplitInterval
        {
            // The setter stores any value without checking it, including zero or negative.
            get { return splitInterval; }
            set { splitInterval = value; }
        }

        /// <summary>
        /// 是否采用GPS系统
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrSatSystem)]
        public bool SysGPS
        {
            // The four system flags are independent, and nothing here stops all of them from being
            // false at once.
            get { return sysGPS; }
            set { sysGPS = value; }
        }

        /// <summary>
        /// 是否采用Glonass系统
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrSatSystem)]
        public bool SysGLO
        {
            get { return sysGLO; }
            set { sysGLO = value; }
        }

        /// <summary>
        /// 是否采用BeiDou系统
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrSatSystem)]
        public bool SysBDS
        {
            get { return sysBDS; }
            set { sysBDS = value; }
        }

        /// <summary>
        /// 是否采用Galileo系统
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrSatSystem)]
        public bool SysGAL
        {
            get { return sysGAL; }
            set { sysGAL = value; }
        }

        /// <summary>
        /// L1频率
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrFrequency)]
        public bool Freq_L1_Used
        {
            // The frequency flags are also independent. Set copies them from the Freq_*_Used
            // properties of the source.
            get { return freq_L1; }
            set { freq_L1 = value; }
        }

        /// <summary>
        /// L2频率
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrFrequency)]
        public bool Freq_L2_Used
        {
            get { return freq_L2; }
            set { freq_L2 = value; }
        }

        /// <summary>
        /// L5频率
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrFrequency)]
        public bool Freq_L5_Used
        {
            get { return freq_L5; }
            set { freq_L5 = value; }
        }

        /// <summary>
        /// 伪距观测值
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrObsType)]
        public bool Obs_C
        {
            // The observation-type flags default to true, the same as their DefaultValue
            // attributes. Nothing here stops all of them from being false at once.
            get { return obs_C; }
            set { obs_C = value; }
        }

        /// <summary>
        /// 载波观测值
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrObsType)]
        public bool Obs_L
        {
            get { return obs_L; }
            set { obs_L = value; }
        }

        /// <summary>
        /// 多普勒频移
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrObsType)]
        public bool Obs_D
        {
            get { return obs_D; }
            set { obs_D = value; }
        }

        /// <summary>
        /// 信号强度
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [GlobalizedCategory(keyAttrObsType)]
        public bool Obs_S
        {
            // This is the last flag copied by Set, and its default is also true.
            get { return obs_S; }
            set { obs_S = value; }
        }  
	
        #endregion

    }
}
