/*
 * Holds the state of an RTCM 3 decoder: GLONASS carrier constants, power-of-two resolution
 * factors, two receive buffers, and lists that collect observations, ephemerides, corrections and
 * station descriptors; some of these members are static and so shared by every instance.
 */
namespace GNSSBase.Decode
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using GNSSBase.BaseCls;

    public partial class CRTCM3Decode
    {
        /// <summary>
        /// Base and step are in hertz; a channel number k gives base + k × step, so k = 1 on L1 is
        /// 1602.5625 MHz.
        /// </summary>
        public static double GLO_FREQU_L1_BASE = (1602000 * 1000.0);
        public static double GLO_FREQU_L1_STEP = (0.5625 * 1000000.0);
        public static double GLO_FREQU_L2_BASE = (1246000 * 1000.0);
        public static double GLO_FREQU_L2_STEP = (0.4375 * 1000000.0);
        /// <summary>
        /// Multiplying a raw integer field by one of these factors gives its value in physical
        /// units, e.g. a raw 1024 × 2^-4 gives 64; each low factor is coarser than its high
        /// counterpart.
        /// </summary>
        public static double LoefHignPrePhase = Math.Pow(2.0, -31.0);
        public static double LoefHignPrePs = Math.Pow(2.0, -29.0);
        public static double LoefHignPreSNR = Math.Pow(2.0, -4.0);
        public static double LoefLowPrePhase = Math.Pow(2.0, -29.0);
        public static double LoefLowPrePs = Math.Pow(2.0, -24.0);
        public static double LoefLowPreSNR = 1.0;
        public GPStime CurrTime = new GPStime();
        /// <summary>
        /// Each buffer has a fixed capacity of 5000 bytes.
        /// </summary>
        private byte[] _data = new byte[0x1388];
        private byte[] _data_ssr = new byte[0x1388];
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        private List<NavData> GPSNavs = new List<NavData>();
        private List<GLONav> GLONavs = new List<GLONav>();
        private List<CMPNav> CMPNavs = new List<CMPNav>();
        private List<GALNav> GALNavs = new List<GALNav>();
        private List<NavData> QZSNavs = new List<NavData>();
        private List<double[]> PosXYZList = new List<double[]>();
        private List<EpochSSR_T> SSREpoch_List = new List<EpochSSR_T>();
        private EpochObserv gnssobserv = new EpochObserv();
        private List<GPStime> exEventTimeTag = new List<GPStime>();
        private List<RTCMGloCodePhaseBias> GloCPBiasList = new List<RTCMGloCodePhaseBias>();
        private List<RTCMAntennaDescriptor> AntennaDescriptorList = new List<RTCMAntennaDescriptor>();
        private List<RTCMAntennaDescriptor> AntennaDescriptor1007List = new List<RTCMAntennaDescriptor>();
        private List<RTCMReceiverDescriptor> ReciverDescriptorList = new List<RTCMReceiverDescriptor>();
        private List<RTCMSystemParam> RTCMSystemParamList = new List<RTCMSystemParam>();
        private List<RTCM4063info> rtcm4063info = new List<RTCM4063info>();
        private EpochObserv GnssEpoch = new EpochObserv();
        private EpochSSR_T SSR_Epoch = new EpochSSR_T();
        /// <summary>
        /// These three are static, so every decoder instance in the process shares them and sees
        /// the others' updates; dow starts at -1.
        /// </summary>
        private static int dow = -1;
        public static int GPSWeek = 0;
        private static Dictionary<int, int> Channeldic = new Dictionary<int, int>();
    }
}
