/*
 * Holds a GNSS receiver's settings for three CORS connections, three radio channels and a switch
 * count, and exposes them for editing through component-model attributes.
 * ReceiverSettingPropertySerializable is a plain bag of public fields whose initial values come
 * from public constants. ReceiverSettingProperty wraps one bag and forwards each property to a
 * field. Each enum field is hidden and shown instead as a localized string: its getter maps the
 * enum to resource text, and its setter maps text back through the lists the constructor loads
 * into shared converter lists. The same constants feed the field initializers and the DefaultValue
 * attributes, so a new bag and a reset property agree.
 */
namespace BriveLio
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using BriveLio.Properties;
    using static BriveLio.ReceiverSettingPropertySerializable;
    /// <summary>
    /// Only instance fields take part in serialization; the const members below are implicitly
    /// static, so a saved bag holds the eighteen CORS fields, three radio fields and the switch
    /// count, not the defaults.
    /// </summary>
    [Serializable]
    public class ReceiverSettingPropertySerializable
    {
        /// <summary>
        /// Field initializers run before this empty body, so every new instance already holds the
        /// constant defaults below.
        /// </summary>
        public ReceiverSettingPropertySerializable()
        {
        }
        //CORS1设置
        public string corsIP1 = corsIP1_;
        public string corsPort1 = corsPort1_;
        public string sourcelist1 = sourcelist1_;
        /// <summary>
        /// The enum fields are public fields, not properties, because the wrapper passes them by
        /// ref to SetDiffFormat, and C# cannot pass a property by ref.
        /// </summary>
        public DiffFormat difformat1 = difformat1_;
        public string usr1 = usr1_;
        public string pwd1 = pwd1_;
        /// <summary>
        /// Attribute arguments must be compile-time constants, so these defaults are const; the
        /// wrapper's DefaultValue and DiffFormatDefaultValue attributes read the same names through
        /// the using static directive, and editing one value changes both the initial value and the
        /// grid default.
        /// </summary>
        public const string corsIP1_ = "203.0.113.12";
        public const string corsPort1_ = "9901";
        public const string sourcelist1_ = "srclist1";
        public const DiffFormat difformat1_ = DiffFormat.RTCM3_2;
        public const string usr1_ = "user1";
        public const string pwd1_ = "1234";

        //CORS2设置
        public string corsIP2 = corsIP2_;
        public string corsPort2 = corsPort2_;
        public string sourcelist2 = sourcelist2_;
        public DiffFormat difformat2 = difformat2_;
        public string usr2 = usr2_;
        public string pwd2 = pwd2_;
        public const string corsIP2_ = "203.0.113.36";
        public const string corsPort2_ = "9907";
        public const string sourcelist2_ = "srclist2";
        public const DiffFormat difformat2_ = DiffFormat.RTCM3_2;
        public const string usr2_ = "user2";
        public const string pwd2_ = "1234";

        //CORS3设置
        public string corsIP3 = corsIP3_;
        public string corsPort3 = corsPort3_;
        public string sourcelist3 = sourcelist3_;
        public DiffFormat difformat3 = difformat3_;
        public string usr3 = usr3_;
        public string pwd3 = pwd3_;
        public const string corsIP3_ = "192.168.199.1";
        public const string corsPort3_ = "9908";
        public const string sourcelist3_ = "srclist3";
        public const DiffFormat difformat3_ = DiffFormat.RTCM3_2;
        public const string usr3_ = "user3";
        public const string pwd3_ = "1234";

        //电台设置
        public RadioFreqChannel radioFreq1 = radioFreq1_;
        public RadioFreqChannel radioFreq2 = radioFreq2_;
        public RadioFreqChannel radioFreq3 = radioFreq3_;

        /// <summary>
        /// The defaults use the first three of the nine channels the wrapper can display, one
        /// distinct channel per frequency slot.
        /// </summary>
        public const RadioFreqChannel radioFreq1_ = RadioFreqChannel.CHANNEL1;
        public const RadioFreqChannel radioFreq2_ = RadioFreqChannel.CHANNEL2;
        public const RadioFreqChannel radioFreq3_ = RadioFreqChannel.CHANNEL3;

        //各种设置
        public int numOfSwitch = numOfSwitch_;

        /// <summary>
        /// Default for the int exposed as NumOfSwitch; nothing in this file limits its range.
        /// </summary>
        public const int numOfSwitch_ = 16;
    }


    /// <summary>
    /// Each public property reads or writes the current rcvproperty bag directly, so edits land in
    /// the bag at once and RcvProperty returns the edited object.
    /// </summary>
    public class ReceiverSettingProperty : GlobalizedObject
    {
        /// <summary>
        /// Loads the shared value lists of both string converters, so the drop-downs offer the
        /// resource texts that the getters and setters below compare against.
        /// </summary>
        public ReceiverSettingProperty()
            : base()
        {
            InitializeDiffFormatList();
            InitializeRadioChannelList();
        }

        /// <summary>
        /// Replacing the bag swaps every wrapped property at once; later reads and writes go to the
        /// new object.
        /// </summary>
        public ReceiverSettingPropertySerializable RcvProperty
        {
            get
            {
                return this.rcvproperty;
            }
            set
            {
                this.rcvproperty = value;
            }
        }

        #region 各界面显示
        //CORS1设置
        private const string displayCORSIP = "IP";
        private const string displayCORSPort = "端口";
        private const string displaysourcelist = "源列表";
        private const string displaydiffformat = "差分格式";
        private const string displayusr = "用户名";
        private const string displaypwd = "密码";
        //电台设置
        private const string displayRadioFreq1 = "第一频率(MHz)";
        private const string displayRadioFreq2 = "第二频率(MHz)";
        private const string displayRadioFreq3 = "第三频率(MHz)";
        //各种设置
        private const string displayNumOfSwitch = "电台/网络切换次数";
        /// <summary>
        /// Category keys handed to GlobalizedCategory, one per group: three CORS groups, radio and
        /// general.
        /// </summary>
        private const string attrCORS1Settings = "CORS1Setting";
        private const string attrCORS2Settings = "CORS2Setting";
        private const string attrCORS3Settings = "CORS3Setting";
        private const string attrRadioSettings = "RadioSetting";
        private const string attrBasicSettings = "GeneralSetting";
        #endregion
        /// <summary>
        /// Starts with a default bag so the properties work before RcvProperty is ever set.
        /// </summary>
        private ReceiverSettingPropertySerializable rcvproperty = new ReceiverSettingPropertySerializable();

        // Default for a format text property, given as the display text of a DiffFormat value.
        private sealed class DiffFormatDefaultValueAttribute : DefaultValueAttribute
        {
            private readonly DiffFormat format;

            /// <summary>
            /// The enum also goes to the base constructor, but the Value override below is what
            /// callers read.
            /// </summary>
            public DiffFormatDefaultValueAttribute(DiffFormat format)
                : base(format)
            {
                this.format = format;
            }

            /// <summary>
            /// The property this decorates is a string, and a default is only equal to the current
            /// value if it is the same text, so the enum is turned into its resource text; the text
            /// is looked up on each read, not stored.
            /// </summary>
            public override object Value
            {
                get { return GetDiffFormatStr(this.format); }
            }
        }

        // Default for a channel text property, given as the display text of a RadioFreqChannel value.
        private sealed class RadioChannelDefaultValueAttribute : DefaultValueAttribute
        {
            private readonly RadioFreqChannel channel;

            public RadioChannelDefaultValueAttribute(RadioFreqChannel channel)
                : base(channel)
            {
                this.channel = channel;
            }

            /// <summary>
            /// Same reason as the format default: returns the channel's resource text so it can
            /// equal the string property's value.
            /// </summary>
            public override object Value
            {
                get { return GetRadioFrequency(this.channel); }
            }
        }

        //初始化列值
        public void InitializeDiffFormatList()
        {
            // Values is reached through the type name, so it is static and shared by every
            // instance; clearing first keeps a second instance from adding the four texts again.
            DiffFormatStringConverter.Values.Clear();
            DiffFormatStringConverter.Values.Add(BriveLio.Properties.Resources.strDiffFormatCMR);
            DiffFormatStringConverter.Values.Add(BriveLio.Properties.Resources.strDiffFormatRTCM2);
            DiffFormatStringConverter.Values.Add(BriveLio.Properties.Resources.strDiffFormatRTCM3);
            DiffFormatStringConverter.Values.Add(BriveLio.Properties.Resources.strDiffFormatRTCM3_2);
        }

        //获取DiffFormat值
        private static string GetDiffFormatStr(DiffFormat difformat)
        {
            // Starts from the CMR text, so CMR and any value not matched below, including an
            // undefined enum number, both show as CMR; e.g. DiffFormat.RTCM3 yields
            // strDiffFormatRTCM3.
            string diffstr = BriveLio.Properties.Resources.strDiffFormatCMR;
            if (difformat == DiffFormat.RTCM2)
            {
                diffstr = BriveLio.Properties.Resources.strDiffFormatRTCM2;
            }
            else if (difformat == DiffFormat.RTCM3)
            {
                diffstr = BriveLio.Properties.Resources.strDiffFormatRTCM3;
            }
            else if (difformat == DiffFormat.RTCM3_2)
            {
                diffstr = BriveLio.Properties.Resources.strDiffFormatRTCM3_2;
            }
            return diffstr;
        }

        //设置DiffFormat值
        private void SetDiffFormat(string value, ref DiffFormat difformat)
        {
            // Inverse of GetDiffFormatStr by exact string comparison against the current resource
            // texts.
            string difformatStr = value;
            // Preset to CMR, so null, empty or unrecognised text stores CMR without throwing; e.g.
            // "RTCM 3" that differs from every resource text by one character becomes CMR.
            difformat = DiffFormat.CMR;
            if (difformatStr == BriveLio.Properties.Resources.strDiffFormatRTCM2)
            {
                difformat = DiffFormat.RTCM2;
            }
            else if (difformatStr == BriveLio.Properties.Resources.strDiffFormatRTCM3)
            {
                difformat = DiffFormat.RTCM3;
            }
            else if (difformatStr == BriveLio.Properties.Resources.strDiffFormatRTCM3_2)
            {
                difformat = DiffFormat.RTCM3_2;
            }
        }

        //初始化列值
        public void InitializeRadioChannelList()
        {
            // Nine entries in channel order; the order here is the order the drop-down shows.
            RadioFreqChannelStringConverter.Values.Clear();
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel1);
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel2);
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel3);
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel4);
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel5);
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel6);
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel7);
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel8);
            RadioFreqChannelStringConverter.Values.Add(BriveLio.Properties.Resources.strRadioChannel9);
        }

        //获取电台设置值
        private static string GetRadioFrequency(RadioFreqChannel radioFreq)
        {
            // Defaults to the channel 1 text, so CHANNEL1 and any unmatched value both display as
            // channel 1.
            string radioFreStr = BriveLio.Properties.Resources.strRadioChannel1;
            if (RadioFreqChannel.CHANNEL2 == radioFreq)
            {
                radioFreStr = BriveLio.Properties.Resources.strRadioChannel2;
            }
            else if (RadioFreqChannel.CHANNEL3 == radioFreq)
            {
                radioFreStr = BriveLio.Properties.Resources.strRadioChannel3;
            }
            else if (RadioFreqChannel.CHANNEL4 == radioFreq)
            {
                radioFreStr = BriveLio.Properties.Resources.strRadioChannel4;
            }
            else if (RadioFreqChannel.CHANNEL5 == radioFreq)
            {
                radioFreStr = BriveLio.Properties.Resources.strRadioChannel5;
            }
            else if (RadioFreqChannel.CHANNEL6 == radioFreq)
            {
                radioFreStr = BriveLio.Properties.Resources.strRadioChannel6;
            }
            else if (RadioFreqChannel.CHANNEL7 == radioFreq)
            {
                radioFreStr = BriveLio.Properties.Resources.strRadioChannel7;
            }
            else if (RadioFreqChannel.CHANNEL8 == radioFreq)
            {
                radioFreStr = BriveLio.Properties.Resources.strRadioChannel8;
            }
            else if (RadioFreqChannel.CHANNEL9 == radioFreq)
            {
                radioFreStr = BriveLio.Properties.Resources.strRadioChannel9;
            }
            return radioFreStr;
        }

        //设置电台设置值
        private void SetRadioFrequency(string value, ref RadioFreqChannel radioFreq)
        {
            // Inverse of GetRadioFrequency by exact text comparison.
            string radioChannelStr = value;
            // Preset to CHANNEL1, so text matching none of the nine resource strings, including
            // null, stores channel 1.
            radioFreq = RadioFreqChannel.CHANNEL1;
            if (radioChannelStr == BriveLio.Properties.Resources.strRadioChannel2)
            {
                radioFreq = RadioFreqChannel.CHANNEL2;
            }
            else if (radioChannelStr == BriveLio.Properties.Resources.strRadioChannel3)
            {
                radioFreq = RadioFreqChannel.CHANNEL3;
            }
            else if (radioChannelStr == BriveLio.Properties.Resources.strRadioChannel4)
            {
                radioFreq = RadioFreqChannel.CHANNEL4;
            }
            else if (radioChannelStr == BriveLio.Properties.Resources.strRadioChannel5)
            {
                radioFreq = RadioFreqChannel.CHANNEL5;
            }
            else if (radioChannelStr == BriveLio.Properties.Resources.strRadioChannel6)
            {
                radioFreq = RadioFreqChannel.CHANNEL6;
            }
            else if (radioChannelStr == BriveLio.Properties.Resources.strRadioChannel7)
            {
                radioFreq = RadioFreqChannel.CHANNEL7;
            }
            else if (radioChannelStr == BriveLio.Properties.Resources.strRadioChannel8)
            {
                radioFreq = RadioFreqChannel.CHANNEL8;
            }
            else if (radioChannelStr == BriveLio.Properties.Resources.strRadioChannel9)
            {
                radioFreq = RadioFreqChannel.CHANNEL9;
            }
        }

        #region CORS1
        /// <summary>
        /// Plain pass-through to the bag; no format check on the address text here, so GetIPBytes
        /// is where a bad address would surface.
        /// </summary>
        [GlobalizedCategory(attrCORS1Settings)]
        [DefaultValue(corsIP1_)]
        public string CORSIP1
        {
            get
            {
                return this.rcvproperty.corsIP1;
            }
            set
            {
                this.rcvproperty.corsIP1 = value;
            }
        }

        /// <summary>
        /// Kept as text in the bag; it is not parsed or range-checked anywhere in this file.
        /// </summary>
        [GlobalizedCategory(attrCORS1Settings)]
        [DefaultValue(corsPort1_)]
        public string CORSPort1
        {
            get
            {
                return this.rcvproperty.corsPort1;
            }
            set
            {
                this.rcvproperty.corsPort1 = value;
            }
        }

        [GlobalizedCategory(attrCORS1Settings)]
        [DefaultValue(sourcelist1_)]
        public string Sourcelist1
        {
            get
            {
                return this.rcvproperty.sourcelist1;
            }
            set
            {
                this.rcvproperty.sourcelist1 = value;
            }
        }

        /// <summary>
        /// Hidden from the grid; code uses this typed value, while users edit the DiffFormat1Str
        /// twin over the same field.
        /// </summary>
        [Browsable(false)]
        public DiffFormat Difformat1
        {
            get
            {
                return this.rcvproperty.difformat1;
            }
            set
            {
                this.rcvproperty.difformat1 = value;
            }
        }

        /// <summary>
        /// The converter supplies the drop-down list loaded by InitializeDiffFormatList; the setter
        /// writes straight into the bag's field through the ref parameter.
        /// </summary>
        [GlobalizedCategory(attrCORS1Settings)]
        [TypeConverter(typeof(DiffFormatStringConverter))]
        [DiffFormatDefaultValue(difformat1_)]
        public string DiffFormat1Str
        {
            get
            {
                return GetDiffFormatStr(this.rcvproperty.difformat1);
            }
            set
            {
                SetDiffFormat(value, ref this.rcvproperty.difformat1);
            }
        }

        [GlobalizedCategory(attrCORS1Settings)]
        [DefaultValue(usr1_)]
        public string Usr1
        {
            get
            {
                return this.rcvproperty.usr1;
            }
            set
            {
                this.rcvproperty.usr1 = value;
            }
        }

        /// <summary>
        /// Stored and returned as given, with no transformation in either direction.
        /// </summary>
        [GlobalizedCategory(attrCORS1Settings)]
        [DefaultValue(pwd1_)]
        public string Pwd1
        {
            get
            {
                return this.rcvproperty.pwd1;
            }
            set
            {
                this.rcvproperty.pwd1 = value;
            }
        }
        #endregion

        #region CORS2
        /// <summary>
        /// CORS2 repeats the CORS1 pattern against the second set of fields and constants.
        /// </summary>
        [GlobalizedCategory(attrCORS2Settings)]
        [DefaultValue(corsIP2_)]
        public string CORSIP2
        {
            get
            {
                return this.rcvproperty.corsIP2;
            }
            set
            {
                this.rcvproperty.corsIP2 = value;
            }
        }

        [GlobalizedCategory(attrCORS2Settings)]
        [DefaultValue(corsPort2_)]
        public string CORSPort2
        {
            get
            {
                return this.rcvproperty.corsPort2;
            }
            set
            {
                this.rcvproperty.corsPort2 = value;
            }
        }

        [GlobalizedCategory(attrCORS2Settings)]
        [DefaultValue(sourcelist2_)]
        public string Sourcelist2
        {
            get
            {
                return this.rcvproperty.sourcelist2;
            }
            set
            {
                this.rcvproperty.sourcelist2 = value;
            }
        }

        [Browsable(false)]
        public DiffFormat Difformat2
        {
            get
            {
                return this.rcvproperty.difformat2;
            }
            set
            {
                this.rcvproperty.difformat2 = value;
            }
        }

        /// <summary>
        /// Same mapping as DiffFormat1Str but bound to difformat2; a typo in the field name here
        /// would silently edit another connection.
        /// </summary>
        [GlobalizedCategory(attrCORS2Settings)]
        [TypeConverter(typeof(DiffFormatStringConverter))]
        [DiffFormatDefaultValue(difformat2_)]
        public string DiffFormat2Str
        {
            get
            {
                return GetDiffFormatStr(this.rcvproperty.difformat2);
            }
            set
            {
                SetDiffFormat(value, ref this.rcvproperty.difformat2);
            }
        }

        [GlobalizedCategory(attrCORS2Settings)]
        [DefaultValue(usr2_)]
        public string Usr2
        {
            get
            {
                return this.rcvproperty.usr2;
            }
            set
            {
                this.rcvproperty.usr2 = value;
            }
        }

        [GlobalizedCategory(attrCORS2Settings)]
        [DefaultValue(pwd2_)]
        public string Pwd2
        {
            get
            {
                return this.rcvproperty.pwd2;
            }
            set
            {
                this.rcvproperty.pwd2 = value;
            }
        }
        #endregion

        #region CORS3
        /// <summary>
        /// CORS3 repeats the same pattern against the third set.
        /// </summary>
        [GlobalizedCategory(attrCORS3Settings)]
        [DefaultValue(corsIP3_)]
        public string CORSIP3
        {
            get
            {
                return this.rcvproperty.corsIP3;
            }
            set
            {
                this.rcvproperty.corsIP3 = value;
            }
        }

        [GlobalizedCategory(attrCORS3Settings)]
        [DefaultValue(corsPort3_)]
        public string CORSPort3
        {
            get
            {
                return this.rcvproperty.corsPort3;
            }
            set
            {
                this.rcvproperty.corsPort3 = value;
            }
        }

        [GlobalizedCategory(attrCORS3Settings)]
        [DefaultValue(sourcelist3_)]
        public string Sourcelist3
        {
            get
            {
                return this.rcvproperty.sourcelist3;
            }
            set
            {
                this.rcvproperty.sourcelist3 = value;
            }
        }

        [Browsable(false)]
        public DiffFormat Difformat3
        {
            get
            {
                return this.rcvproperty.difformat3;
            }
            set
            {
                this.rcvproperty.difformat3 = value;
            }
        }

        /// <summary>
        /// Bound to difformat3 through the same ref mapping.
        /// </summary>
        [GlobalizedCategory(attrCORS3Settings)]
        [TypeConverter(typeof(DiffFormatStringConverter))]
        [DiffFormatDefaultValue(difformat3_)]
        public string DiffFormat3Str
        {
            get
            {
                return GetDiffFormatStr(this.rcvproperty.difformat3);
            }
            set
            {
                SetDiffFormat(value, ref this.rcvproperty.difformat3);
            }
        }

        [GlobalizedCategory(attrCORS3Settings)]
        [DefaultValue(usr3_)]
        public string Usr3
        {
            get
            {
                return this.rcvproperty.usr3;
            }
            set
            {
                this.rcvproperty.usr3 = value;
            }
        }

        [GlobalizedCategory(attrCORS3Settings)]
        [DefaultValue(pwd3_)]
        public string Pwd3
        {
            get
            {
                return this.rcvproperty.pwd3;
            }
            set
            {
                this.rcvproperty.pwd3 = value;
            }
        }
        #endregion

        #region 电台设置
        /// <summary>
        /// Hidden typed view of the first channel; RadioFreq1Str edits the same field as text.
        /// </summary>
        [Browsable(false)]
        public RadioFreqChannel RadioFreq1
        {
            get
            {
                return this.rcvproperty.radioFreq1;
            }
            set
            {
                this.rcvproperty.radioFreq1 = value;
            }
        }

        /// <summary>
        /// Reads and writes radioFreq1 through the channel text mapping; unknown text falls back to
        /// channel 1.
        /// </summary>
        [GlobalizedCategory(attrRadioSettings)]
        [TypeConverter(typeof(RadioFreqChannelStringConverter))]
        [RadioChannelDefaultValue(radioFreq1_)]
        public string RadioFreq1Str
        {
            get
            {
                return GetRadioFrequency(this.rcvproperty.radioFreq1);
            }
            set
            {
                SetRadioFrequency(value, ref this.rcvproperty.radioFreq1);
            }
        }

        [Browsable(false)]
        public RadioFreqChannel RadioFreq2
        {
            get
            {
                return this.rcvproperty.radioFreq2;
            }
            set
            {
                this.rcvproperty.radioFreq2 = value;
            }
        }

        /// <summary>
        /// Second slot, same mapping against radioFreq2 with default CHANNEL2.
        /// </summary>
        [GlobalizedCategory(attrRadioSettings)]
        [TypeConverter(typeof(RadioFreqChannelStringConverter))]
        [RadioChannelDefaultValue(radioFreq2_)]
        public string RadioFreq2Str
        {
            get
            {
                return GetRadioFrequency(this.rcvproperty.radioFreq2);
            }
            set
            {
                SetRadioFrequency(value, ref this.rcvproperty.radioFreq2);
            }
        }

        [Browsable(false)]
        public RadioFreqChannel RadioFreq3
        {
            get
            {
                return this.rcvproperty.radioFreq3;
            }
            set
            {
                this.rcvproperty.radioFreq3 = value;
            }
        }

        /// <summary>
        /// Third slot, same mapping against radioFreq3 with default CHANNEL3.
        /// </summary>
        [GlobalizedCategory(attrRadioSettings)]
        [TypeConverter(typeof(RadioFreqChannelStringConverter))]
        [RadioChannelDefaultValue(radioFreq3_)]
        public string RadioFreq3Str
        {
            get
            {
                return GetRadioFrequency(this.rcvproperty.radioFreq3);
            }
            set
            {
                SetRadioFrequency(value, ref this.rcvproperty.radioFreq3);
            }
        }
        #endregion

        #region 其他设置
        /// <summary>
        /// Any int is accepted and stored as given.
        /// </summary>
        [GlobalizedCategory(attrBasicSettings)]
        [DefaultValue(numOfSwitch_)]
        public int NumOfSwitch
        {
            get
            {
                return this.rcvproperty.numOfSwitch;
            }
            set
            {
                this.rcvproperty.numOfSwitch = value;
            }
        }
        #endregion
        public byte[] GetIPBytes(string strIP)
        {
            char[] chr = ".".ToCharArray();
            string[] octets = strIP.Split(chr);
            // The array length follows the number of parts, not a fixed four, so "10.0.1" gives
            // three bytes.
            byte[] ipBytes = new byte[octets.Length];

            for (int i = 0; i < octets.Length; i++)
            {
                // Convert.ToByte throws FormatException for an empty or non-numeric part, as in ""
                // or "1..2", and OverflowException above 255, so a bad address fails here rather
                // than returning partial bytes.
                ipBytes[i] = Convert.ToByte(octets[i]);
            }

            return ipBytes;
        }
    }
}
