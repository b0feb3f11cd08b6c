/*
 * Turns a raw receiver byte stream into epoch observations and broadcast ephemerides for GPS,
 * GLONASS, Galileo and BeiDou. ParseByteArray appends bytes to listBuffer, and Decode scans for
 * messages that follow a CR or LF and begin with a five-character header of two identifier
 * characters and a three-digit hex body length; each message is checksummed and handed to a
 * decoder chosen by its identifier. RD and ~~ maintain curGpsTime and tod, SI and NN fill the
 * satellite list in obsbuf, and the measurement families write pseudorange, phase, Doppler and SNR
 * into obsbuf slots in that list order until the next ~~ flushes them as one EpochObserv.
 * Ephemeris and UO messages are appended to per-system lists with a flag raised, and callers drain
 * each list with its Get method, which clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GNSSBase.BaseCls;

namespace GNSSBase.Decode
{

    public class JavadDecoder
    {
        #region 字段
        //观测数据头长度
        private const int CREISHEADERLEN = 5;
        //基本消息体长度
        private const int MAXBODYLEN = 4095;

        /// <summary>
        /// 2^-40, the scale applied to each 32-bit phase field in decode_xp.
        /// </summary>
        private const double P2_40 = 9.09494701772928e-13;
        /// <summary>
        /// Equals pi; decode_eph multiplies the angle fields and angle rates by it, so the stored
        /// records hold radians.
        /// </summary>
        private const double SC2RAD = 3.1415926535898;
        /// <summary>
        /// Speed of light in m/s; turns second-valued pseudoranges into metres and, divided by a
        /// wavelength, gives a frequency in Hz.
        /// </summary>
        private const double CLIGHT = 2.99792458e+08;

        //卫星系统编号
        private const int SYS_GPS = 0;
        /// <summary>
        /// System codes passed to Constant.Sat2No and compared with Constant.GetSatSys results;
        /// getobstype switches on the same literal numbering (GPS 0, GLONASS 1, BeiDou 2, Galileo
        /// 3).
        /// </summary>
        private const int SYS_GLO = 1;
        private const int SYS_CMP = 2;
        private const int SYS_GAL = 3;

        //波长 (m)
        private const double LAM_L1 = 0.19029367279836487;
        /// <summary>
        /// Carrier wavelengths in metres returned by getlam; GLONASS wavelengths come from Constant
        /// instead because they depend on the frequency channel.
        /// </summary>
        private const double LAM_L2 = 0.24421021342456825;
        private const double LAM_L5 = 0.25482804879085386;
        private const double LAM_B1 = 0.19203948631027648;
        private const double LAM_B2 = 0.2483493695843067;
        private const double LAM_B3 = 0.2363324646044209;
        private const double LAM_E5 = 0.251547000952345;
        private const double LAM_E6 = 0.23444180488758554;

        /// <summary>
        /// Set to 1 by Decode as soon as any valid header is seen; nothing in this class resets it.
        /// </summary>
        public int decodeState = 0;
       
        /// <summary>
        /// Bytes received but not yet consumed by Decode, including a message still waiting for its
        /// tail; ParseByteArray trims it.
        /// </summary>
        public List<byte> listBuffer = new List<byte>(12000);//解码后后遗留的字节

        /// <summary>
        /// Flushed epochs waiting for GetGNSSEpochdatas; the lists below are likewise filled by the
        /// decoders and emptied by their Get methods.
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();//gps观测量回调解码器
       
        private List<NavData> GPSNavs = new List<NavData>();//gps星历回调解码器
       
        private List<GLONav> GLONavs = new List<GLONav>();//glonass星历回调解码器
      
        private List<CMPNav> BDSNavs = new List<CMPNav>();//bds星历回调解码器
      
        private List<GALNav> GalNavs = new List<GALNav>();//Galileo星历回调解码器
     
        private List<double[]> PosXYZlist = new List<double[]>();
      
        /// <summary>
        /// UTC parameter sets from UO messages, drained by GetIONdatas.
        /// </summary>
        private List<NFileHeader> IONs = new List<NFileHeader>();


        /// <summary>
        /// Replaced by a new object each time flushobuf emits an epoch, so entries already added to
        /// GNSSObservs are not altered afterwards.
        /// </summary>
        private EpochObserv GnssEpoch = new EpochObserv();//单历元gnss对象
        /// <summary>
        /// Epoch time built by RD and rebuilt by ~~; settag compares it with obsbuf.gt, and
        /// decode_RT, decode_NE and flushobuf require its Week to be positive.
        /// </summary>
        private GPStime curGpsTime = new GPStime();  /* current epoch */
        /// <summary>
        /// Stays negative until a ~~ message arrives; every measurement decoder returns early while
        /// it is negative.
        /// </summary>
        private double tod = -1.0;/* sec of day (/s), set by decode_dx */
        /// <summary>
        /// Satellite list of the epoch being assembled (n, mgnssobs, gt) plus per-satellite state
        /// indexed by Prn - 1: the prCA and dpCA reference values and the prev/rollovers phase
        /// tracking used by decode_px.
        /// </summary>
        private ObsBuf obsbuf = new ObsBuf();/* observation data buffer */

        /*glonass dic*/
        private Dictionary<int, int> GLOChannelDic = new Dictionary<int, int>();
      
        /// <summary>
        /// Each flag turns true when a decoder appends to the matching list and false when the
        /// matching Get method drains it, so a caller can poll before draining.
        /// </summary>
        public bool _bIs_GPSNavFinished = false;
      
        public bool _bIs_GLONavFinished = false;
       
        public bool _bIs_BDSNavFinished = false;
        
        public bool _bIs_GALNavFinished = false;
       
        public bool _bIs_ION_Finished = false;
       
        /// <summary>
        /// Raised by flushobuf when an epoch is queued, cleared by GetGNSSEpochdatas.
        /// </summary>
        public bool _bIs_1004Finished = false;
       
        public bool _bIs_1005Finished = false;
        #endregion
        #region 方法

        /// <summary>
        /// 初始化内部缓存变量
        /// </summary>
        public void Initialize()
        {
            // Resets only obsbuf; curGpsTime, tod, leapsec, timeBase and the queued results keep
            // their values.
            obsbuf.Init();
        }

        /// <summary>
        /// 解析字节串
        /// </summary>
        public void ParseByteArray(byte[] ReadByts, int start, int length)
        {
            // Copies just the window [start, start + length) of ReadByts and appends it behind any
            // leftover bytes, so a message split across reads is reassembled; Array.Copy throws if
            // the window runs past the array.
            byte[] bt = new byte[length];
            Array.Copy(ReadByts, start, bt, 0, length);
            listBuffer.AddRange(bt);
            // Decode sees the whole pending buffer and returns how many leading bytes are finished
            // with (decoded, skipped or garbage); only those are removed, so an incomplete message
            // stays at the front for the next call.
            int numOfByteifcompleteToArray = Decode(listBuffer.ToArray());
            listBuffer.RemoveRange(0, numOfByteifcompleteToArray);
            // Caps growth when no complete message can be found: beyond 11000 pending bytes the
            // oldest 8000 are discarded, losing any message that started inside them.
            if (listBuffer.Count > 11000)
            {
                listBuffer.RemoveRange(0, 8000);
            }
        }
        /// <summary>
        /// Time-base byte from the last RD message; 1 or more makes RD and ~~ shift curGpsTime by
        /// leapsec and makes ~~ refuse to run until leapsec is positive.
        /// </summary>
        int timeBase;
        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="Buffer">字节数组</param>
        /// <returns>已解码的字节数</returns>
        public int Decode(byte[] Buffer)
        {
            // Count of leading bytes the caller may discard; it trails the scan position, so
            // everything before the current candidate's delimiter is dropped even when no message
            // is found.
            int numOfByteifcompleteToArray = 0;

            int startindex = 0;
            int index1;
            // A message needs at least one delimiter byte and five header bytes, so anything
            // shorter waits for more data and nothing is consumed.
            if (Buffer.Length < CREISHEADERLEN + 1)
            {
                return 0;
            }

            // index1 is the candidate header start; it begins at 1 because the byte before a
            // header must be CR or LF, and it stops early enough that five header bytes always
            // fit. With a 20-byte buffer index1 runs from 1 to 13.
            for (index1 = 1; index1 < Buffer.Length - CREISHEADERLEN - 1; index1++) 
            {
                
                Boolean bFind = false;
                byte[] bHeader = new byte[CREISHEADERLEN];
                for (int i = 0; i < CREISHEADERLEN; i++)
                {
                    bHeader[i] = Buffer[index1 + i];
                }
                string sHeader = new ASCIIEncoding().GetString(bHeader);

                // A header is accepted only after CR or LF, with two characters in '0'..'~'
                // followed by three uppercase hex digits, for example a newline followed by RD006.
                if (Buffer[index1 - 1] == '\r' || Buffer[index1 - 1] == '\n')
                {
                    if (ISTXT(sHeader[0]) &&
                            ISTXT(sHeader[1]) &&
                            ISHEX(sHeader[2]) &&
                            ISHEX(sHeader[3]) &&
                            ISHEX(sHeader[4]))
                    {
                        bFind = true;
                    }
                }

                // Default for this position: keep from the delimiter before index1 onward, so if
                // the loop ends without another header, every earlier byte is discarded.
                numOfByteifcompleteToArray = index1 - 1;
                if (bFind == true)
                {
                    decodeState = 1;
                    startindex = index1;
                    // Body length from the three hex digits: RD006 gives 6 body bytes (five data
                    // bytes and the checksum), so len becomes 11, the minimum decode_RD accepts.
                    int len1 = Convert.ToInt32(sHeader.Substring(2, 3), 16);
                    // A zero length cannot frame a message; the header is skipped, bytes through
                    // startindex are marked consumed, and the scan continues at the next byte.
                    if (len1 <= 0 || len1 > MAXBODYLEN)
                    {
                        numOfByteifcompleteToArray = startindex;
                        continue;
                    }
                    int len = len1 + CREISHEADERLEN;
                    // Message not fully received: keep from its delimiter (startindex - 1) and
                    // stop scanning; the next call finds the same header again once the rest has
                    // arrived.
                    if (Buffer.Length - startindex < len)
                    {
                        numOfByteifcompleteToArray = startindex - 1;
                        break;
                    }
                    // Two-character identifiers are tested first because several also match the
                    // one-character families below (RD starts with R, NE and GE end in E, EN
                    // starts with E). Return codes are ignored, so a message that fails its
                    // checksum or length check is still consumed, and unmatched identifiers are
                    // consumed without decoding.
                    if ("RD" == sHeader.Substring(0, 2))
                    {
                        decode_RD(Buffer, index1, len);
                    }
                    else if ("~~" == sHeader.Substring(0, 2))
                    {
                        decode_RT(Buffer, index1, len);
                    }
                    else if ("SI" == sHeader.Substring(0, 2))
                    {
                        decode_SI(Buffer, index1, len);
                    }
                    else if ("NN" == sHeader.Substring(0, 2))
                    {
                        decode_NN(Buffer, index1, len);
                    }
                    else if ("GE" == sHeader.Substring(0, 2))
                    {
                        decode_GE(Buffer, index1, len);
                    }
                    else if ("NE" == sHeader.Substring(0, 2))
                    {
                        decode_NE(Buffer, index1, len);
                    }
                    else if ("EN" == sHeader.Substring(0, 2))
                    {
                        decode_EN(Buffer, index1, len);
                    }
                    else if ("CN" == sHeader.Substring(0, 2))
                    {
                        decode_CN(Buffer, index1, len);
                    }
                    else if ("UO" == sHeader.Substring(0, 2))
                    {
                        decode_UO(Buffer, index1, len);
                    }
                    else if ("R" == sHeader.Substring(0, 1))
                    {
                        decode_Rx(Buffer, index1, len);
                    }
                    else if ("r" == sHeader.Substring(0, 1))
                    {
                        decode_rx(Buffer, index1, len);
                    }
                    else if ("r" == sHeader.Substring(1, 1))
                    {
                        decode_xr(Buffer, index1, len);
                    }
                    else if ("p" == sHeader.Substring(0, 1))
                    {
                        decode_px(Buffer, index1, len);
                    }
                    else if ("p" == sHeader.Substring(1, 1))
                    {
                        decode_xp(Buffer, index1, len);
                    }
                    else if ("D" == sHeader.Substring(0, 1))
                    {
                        decode_Dx(Buffer, index1, len);
                    }
                    else if ("d" == sHeader.Substring(1, 1))
                    {
                        decode_xd(Buffer, index1, len);
                    }
                    else if ("E" == sHeader.Substring(0, 1))
                    {
                        decode_Ex(Buffer, index1, len);
                    }
                    else if ("E" == sHeader.Substring(1, 1))
                    {
                        decode_xE(Buffer, index1, len);
                    }
                    // Jump past this message; after the loop increment index1 points at the first
                    // byte after the checksum, and everything up to there counts as consumed.
                    index1 = startindex + len - 1;
                    numOfByteifcompleteToArray = startindex + len;
                }
            }
            return numOfByteifcompleteToArray;
        }
        /// <summary>
        /// 设置跳秒数
        /// </summary>
        public void SetLeapSec(double leapsecond)
        {
            // leapsec is read by RD, ~~ and NE; a later UO message overwrites the value set here.
            leapsec = leapsecond;
        }
        #endregion
        #region static method
        double leapsec = 0.0;
        /// <summary>
        /// Maps a receiver satellite index to a satellite number through Constant.Sat2No: 37 and
        /// below go to GPS with the same number, 38..70 become the placeholder 255 for GLONASS,
        /// 71..119 Galileo (usi - 70), 211..240 BeiDou (usi - 210), and every other range returns
        /// 0. For example usi 215 gives BeiDou 5 and usi 80 gives Galileo 10.
        /// </summary>
        private int getsatbyusi(int usi) /* get satellite number by internal U* index */
        {
            int Prn = 0;

            if (usi <= 37)
            { /* GPS */
                Prn = Constant.Sat2No(SYS_GPS, usi);
            }
            else if (usi <= 70)
            { /* GLONASS, resolved by NN */
                // 255 is a placeholder: decode_SI records a channel number for such slots and
                // decode_NN later replaces the Prn with the real GLONASS satellite.
                Prn = 255;
            }
            else if (usi <= 119)
            { /* Galileo */

                Prn = Constant.Sat2No(SYS_GAL, usi - 70);
            }
            else if (usi <= 142)
            { /* reserved */
                Prn = 0;
            }
            else if (usi <= 192)
            { /* reserved */
                Prn = 0;
            }
            else if (usi <= 197)
            { /* reserved */
                Prn = 0;
            }
            else if (usi <= 210)
            { /* SBAS */
                Prn = 0;
            }
            else if (usi <= 240)
            { /* BeiDou */
                Prn = Constant.Sat2No(SYS_CMP, usi - 210);
            }
            else
            {  /* reserved */
                Prn = 0;
            }
            return Prn;
        }

        /// <summary>
        /// The checksum covers header and body, every byte of the message except the last, and that
        /// last byte must equal GetSum over them.
        /// </summary>
        private bool checkSumValid(byte[] buff, int startindex, int len)
        {
            byte sumRec = GetSum(buff, startindex, len - 1);
            bool re = true;
            if (sumRec != (buff[startindex + len - 1]))
            {
                return re = false;
            }
            return re;
        }

        #region GNSS星历解码与获取
        //UO
        private int decode_UO(Byte[] buff, int startindex, int len)
        {
            // Reads a UTC parameter block after the header: an 8-byte double, a 4-byte float, a
            // 4-byte unsigned time, a 16-bit week and a signed byte, in the machine byte order
            // BitConverter uses.
            int k = startindex;

            // Messages shorter than 29 bytes are rejected before the checksum is computed.
            if (len < 29)
            {
                return -1;
            }
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            k += 5;
            double A0_IONO = BitConverter.ToDouble(buff, k);
            k += 8;

            double A1_IONO = BitConverter.ToSingle(buff, k);
            k += 4;

            UInt32 T_IONO = BitConverter.ToUInt32(buff, k);
            k += 4;
            
            UInt16 uiWeek = BitConverter.ToUInt16(buff, k);
            
            k += 2;

            // The 16-bit week is widened by adjgpsweek to a full week number near the current
            // system week.
            UInt32 gpsWeek = adjgpsweek(uiWeek);
            
            // The signed byte is stored as the leap-second count and also replaces leapsec, so it
            // overrides SetLeapSec for every later time conversion.
            int UTCFlag=(sbyte)buff[k];
            k += 1;

            NFileHeader nfileh = new NFileHeader();//默认值0

            nfileh.UTC_A0 = A0_IONO;
            nfileh.UTC_A1 = A1_IONO;
            nfileh.UTC_T = T_IONO;
            nfileh.UTC_W = (int)gpsWeek;
            nfileh.LeapSeconds = UTCFlag;

            leapsec = UTCFlag;
            _bIs_ION_Finished = true;
            IONs.Add(nfileh);
            return 9;
        }
        /// <summary>
        /// R**
        /// </summary>
        private int decode_Rx(Byte[] buff, int startindex, int len)
        {
            // Decodes full pseudoranges for one signal: the body holds one 8-byte double per
            // satellite in SI order, in seconds, and each is multiplied by CLIGHT to give metres.
            // Nothing is decoded until a ~~ message has set tod and an SI message has filled
            // obsbuf.
            int i = startindex;
            char sig = (char)(buff[i + 1]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;

            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            // Length must match the SI list exactly: header, n doubles and the checksum, so 10
            // satellites need 5 + 80 + 1 = 86 bytes.
            if (len != ((obsbuf.n) * 8 + CREISHEADERLEN + 1))
            {
                return -1;
            }
            else
            {
                i += 5;//only refer body
                double psValue;
                // Slots are read in the order SI listed the satellites, with the same 213 cap used
                // by every loop over obsbuf slots.
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    psValue = BitConverter.ToDouble(buff, i);
                    i += 8;
                    // Zero means no measurement for that satellite; its 8 bytes were already
                    // consumed, so later slots stay aligned.
                    if (psValue == 0)
                    {
                        continue;
                    }

                    // Prn - 1 indexes the per-satellite arrays, so a slot whose Prn has no system
                    // (GetSatSys returns -1) is skipped before any array is touched.
                    int prn = obsbuf.mgnssobs[kk].Prn;
                    int sat_sys = Constant.GetSatSys(prn);
                
                    if (sat_sys == -1)
                        continue; /* error */
                   
                    double Pt = psValue * CLIGHT;

                    // The C/A pseudorange in metres becomes the base that decode_xr and decode_xp
                    // add their compact values to.
                    if (sig == 'C')
                    {
                        obsbuf.prCA[prn - 1] = Pt;
                    }

                    // Measurements are kept only while obsbuf.gt, set by SI, is within 0.5 ms of
                    // curGpsTime; otherwise the value is computed but dropped, while prCA above is
                    // updated either way.
                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);
                    
                        setobsvalue(iobstype, MiscellType.PSEU, Pt, ref obsbuf.mgnssobs[kk]);
                    }
                }
            }
            
            return 0;
        }
        /// <summary>
        /// r**
        /// </summary>
        private int decode_xr(Byte[] buff, int startindex, int len)
        {
            // Decodes a pseudorange for another signal as a 16-bit offset from the C/A value in
            // prCA: metres = (v * 1e-11 + 2e-7) * CLIGHT + prCA. With v = 0 the offset is 2e-7 s,
            // about 59.96 m; v = 1000 adds another 1e-8 s, about 3.0 m.
            int i = startindex;
            char sig = (char)(buff[i + 0]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;
            
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            if (len != ((obsbuf.n) * 2 + CREISHEADERLEN + 1))
            {
                return -1;
            }
           else
            {

                i += 5;//only refer body
                short psValue;
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    psValue = BitConverter.ToInt16(buff, i);
                    i += 2;
                    // 32767 marks a missing value; its two bytes were already consumed.
                    if (psValue == 32767)
                    {
                        continue;
                    }

                    int prn = obsbuf.mgnssobs[kk].Prn;

                    int sat_sys = Constant.GetSatSys(prn);

                    if (sat_sys == -1)
                        continue; /* error */
                    // Without a C/A pseudorange from an earlier R message with signal C or r
                    // message with signal c for this satellite there is no base, so the slot is
                    // skipped.
                    if (System.Math.Abs(obsbuf.prCA[prn - 1]) < 0.000000000001)		// prCA == 0.0
                        continue;

                    double Pt = (psValue * 1e-11 + 2e-7) * CLIGHT;
                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);//OBS Type

                        Pt += obsbuf.prCA[prn - 1];
                        setobsvalue(iobstype, MiscellType.PSEU, Pt, ref obsbuf.mgnssobs[kk]);
                    
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// p***
        /// </summary>
        private int decode_xp(Byte[] buff, int startindex, int len)
        {
            // Decodes carrier phase as a signed 32-bit value relative to the C/A pseudorange:
            // cycles = (v * 2^-40 + prCA / CLIGHT) * f, where f = CLIGHT / wavelength for the
            // signal. With v = 0 and a 20,000,000 m GPS L1 pseudorange this is 20e6 / 0.1903,
            // about 1.051e8 cycles.
            int i = startindex;
            char sig = (char)(buff[i + 0]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;
            
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            if (len != ((obsbuf.n) * 4 + CREISHEADERLEN + 1))
            {
                return -1;
            }
            else
            {
                i += 5;//only refer body
                int psValue;
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    psValue = BitConverter.ToInt32(buff, i);
                    i += 4;
                    // 0x7FFFFFFF marks a missing value.
                    if (psValue == 0X7FFFFFFF)
                    {
                        continue;
                    }

                    int prn = obsbuf.mgnssobs[kk].Prn;
                    int sat_sys = Constant.GetSatSys(prn);

                    if (sat_sys == -1)
                        continue; /* error */
                   
                    if (System.Math.Abs(obsbuf.prCA[prn - 1]) < 0.000000000001)		// prCA == 0.0
                        continue;

                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);//OBS Type

                        double lam;
                        // The wavelength depends on system, observation type and, for GLONASS, the
                        // channel number recorded by decode_SI; a pair getlam has no entry for
                        // returns 0 and the slot is skipped.
                        lam = getlam(sat_sys, iobstype, obsbuf.mgnssobs[kk].channelno);

                        if (lam <= 0.0)
                            continue;

                        double lamCmp;
                        lamCmp = CLIGHT / lam;

                        double Phases = (psValue * P2_40 + obsbuf.prCA[prn - 1] / CLIGHT) * lamCmp;

                        setobsvalue(iobstype, MiscellType.PHASE, Phases, ref obsbuf.mgnssobs[kk]);
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// p**( LR 分开使用的)
        /// </summary>
        private int decode_px(Byte[] buff, int startindex, int len)
        {
            // Decodes carrier phase from an unsigned 32-bit counter per satellite, extended across
            // counter wraps by phase() using the previous counter and a rollover count kept per
            // satellite and signal index; 0xFFFFFFFF marks a missing value.
            int i = startindex;
            char sig = (char)(buff[i + 1]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;
            
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            if (len != ((obsbuf.n) * 4 + CREISHEADERLEN + 1))
            {
                return -1;
            }
            else
            {
                i += 5;//only refer body
                UInt32 psValue;
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    psValue = BitConverter.ToUInt32(buff, i);
                    i += 4;
                    if (psValue == 0XFFFFFFFF)
                    {
                        continue;
                    }


                    int prn = obsbuf.mgnssobs[kk].Prn;
                    int sat_sys = Constant.GetSatSys(prn);

                    if (sat_sys == -1)
                        continue; /* error */

                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);//OBS Type
                        int iobsidx = getobsindex(sig);//OBS Type

                        // Type 0 (for example Galileo with signal 'l') has no target field, and a
                        // negative index has no tracking column, so both are skipped before the
                        // tracking arrays are touched.
                        if ((iobstype == 0) || (iobsidx < 0))
                            continue;

                        double Phase = psValue / 1024.0;

                        // prev and rollovers are indexed by Prn - 1 and getobsindex, so each
                        // satellite and signal keeps its own wrap history; prev is overwritten
                        // right after, so the next epoch compares against this counter.
                        Phase = phase(psValue, obsbuf.prev[prn - 1, iobsidx], ref obsbuf.rollovers[prn - 1, iobsidx]);
                        
                        obsbuf.prev[prn - 1, iobsidx] = psValue;

                        setobsvalue(iobstype, MiscellType.PHASE, Phase, ref obsbuf.mgnssobs[kk]);
                      }
                }
            }
            return 0;
        }
        /// <summary>
        /// parr*** ( LR 放一起的)
        /// </summary>
        private int decode_rx(Byte[] buff, int startindex, int len)
        {
            // Decodes pseudoranges as a signed 32-bit value per satellite with a per-system scale
            // and offset in seconds, then multiplies by CLIGHT. For v = 0 a GPS or GLONASS
            // satellite gives 0.075 s, about 22,484,434 m; BeiDou uses 2e-11 s per unit plus 0.105
            // s and Galileo 1e-11 s plus 0.090 s.
            int i = startindex;
            char sig = (char)(buff[i + 1]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;
            
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            if (len != ((obsbuf.n) * 4 + CREISHEADERLEN + 1))
            {
                return -1;
            }
            else
            {
                i += 5;//only refer body
                Double psValue;
                Int32 myPN;//pseu no
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    myPN = BitConverter.ToInt32(buff, i);
                    i += 4;
                    int prn = obsbuf.mgnssobs[kk].Prn;
                    int sat_sys = Constant.GetSatSys(prn);

                    // 0x7FFFFFFF marks a missing value.
                    if ((myPN == 0X7FFFFFFF) || (sat_sys==-1))
                        continue; /* error */

                    // GPS and GLONASS share the default branch.
                    switch (sat_sys)
                    {
                        case SYS_CMP:
                            psValue = (myPN * 2E-11 + 0.105) * CLIGHT;
                            break;
                        case SYS_GAL:
                            psValue = (myPN * 1E-11 + 0.090) * CLIGHT;
                            break;
                        default:
                            psValue = (myPN * 1E-11 + 0.075) * CLIGHT;
                            break;
                    }
                    // Signal 'c' here, like 'C' in decode_Rx, refreshes the C/A base in prCA.
                    if (sig == 'c')
                    {
                        obsbuf.prCA[prn - 1] = psValue;
                    }
                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);//OBS Type
                        setobsvalue(iobstype, MiscellType.PSEU, psValue, ref obsbuf.mgnssobs[kk]);
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// d**(LR 分开的)
        /// </summary>
        private int decode_xd(Byte[] buff, int startindex, int len)
        {
            // Decodes Doppler for another signal as a 16-bit value relative to the C/A Doppler in
            // dpCA, rescaled by the ratio of the signal frequency to that of observation type 2:
            // value = (dpCA * 10000 - v) * f_sig / f_ref * 1e-4. For GPS signal '2' (L2) the ratio
            // is LAM_L1 / LAM_L2, about 0.7792, so dpCA = -1000 and v = 0 give about -779.2.
            int i = startindex;
            char sig = (char)(buff[i + 0]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;
            
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            // The body offset is applied before the length check; a failed check returns before
            // the offset is used.
            i += 5;//only refer body
            if (len != ((obsbuf.n) * 2 + CREISHEADERLEN + 1))
            {
                return -1;
            }
            else
            {
  
                short psValue;
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    psValue = BitConverter.ToInt16(buff, i);
                    i += 2;
                    // Int16.MaxValue marks a missing value.
                    if (psValue == System.Int16.MaxValue)
                    {
                        continue;
                    }

                    int prn = obsbuf.mgnssobs[kk].Prn;
                    int sat_sys = Constant.GetSatSys(prn);

                    if (sat_sys == -1)
                        continue; /* error */
                    
                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);//OBS Type
                        double lamb1 = getlam(sat_sys, 2, obsbuf.mgnssobs[kk].channelno);
                        double lambii = getlam(sat_sys, iobstype, obsbuf.mgnssobs[kk].channelno);
                        double psd;
                        psd = psValue;
                        double lambli;
                        double lamb2;
                        lambli = CLIGHT / lambii;
                        lamb2 = CLIGHT / lamb1;
                        psd = (-psd + obsbuf.dpCA[prn - 1] * 10000) * lambli / lamb2 * 0.0001;
                        setobsvalue(iobstype, MiscellType.DOPPLER, psd, ref obsbuf.mgnssobs[kk]);
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// D**(LR 放一起的)
        /// </summary>
        private int decode_Dx(Byte[] buff, int startindex, int len)
        {
            // Decodes Doppler as a signed 32-bit value per satellite in units of 1e-4 with the
            // sign inverted: v = 12345 gives -1.2345. int.MaxValue marks a missing value.
            int i = startindex;
            char sig = (char)(buff[i + 1]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;
           
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            i += 5;//only refer body

            if (len != ((obsbuf.n) * 4 + CREISHEADERLEN + 1))
            {
                return -1;
            }
            else
            {

                int psValue;
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    psValue = BitConverter.ToInt32(buff, i);
                    i += 4;
                    if (psValue == int.MaxValue)
                    {
                        continue;
                    }

                    int prn = obsbuf.mgnssobs[kk].Prn;
                    int sat_sys = Constant.GetSatSys(prn);

                    if (sat_sys == -1)
                        continue; /* error */
                   
                    double RXdpvalue = -psValue*0.0001;
                    // The C/A Doppler is kept in dpCA as the base for decode_xd.
                    if (sig == 'C')
                    {
                        obsbuf.dpCA[prn - 1] = RXdpvalue;
                    }

                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);//OBS Type
                        setobsvalue(iobstype, MiscellType.DOPPLER, RXdpvalue, ref obsbuf.mgnssobs[kk]);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// E**
        /// </summary>
        private int decode_Ex(Byte[] buff, int startindex, int len)
        {
            // Decodes one unsigned byte of signal strength per satellite and stores it unscaled;
            // 255 marks a missing value.
            int i = startindex;
            char sig = (char)(buff[i + 1]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;
         
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            if (len != ((obsbuf.n) * 1 + CREISHEADERLEN + 1))
            {
                return -1;
            }
            else
            {
                i += 5;//only refer body
                int snrValue;
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    snrValue = buff[i];
                    i += 1;
                    if (snrValue == 255)
                    {
                        continue;
                    }

                    int prn = obsbuf.mgnssobs[kk].Prn;
                    int sat_sys = Constant.GetSatSys(prn);

                    if (sat_sys == -1)
                        continue; /* error */

                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);//OBS Type
                        double Value= snrValue;
                        
                        setobsvalue(iobstype, MiscellType.SNR, Value, ref obsbuf.mgnssobs[kk]);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// E **
        /// </summary>
        private int decode_xE(Byte[] buff, int startindex, int len)
        {
            // Same layout as decode_Ex, but each byte is in quarter units: 180 becomes 45.0.
            int i = startindex;
            char sig = (char)(buff[i + 0]);
            if (!is_meas(sig) || tod < 0 || obsbuf.n <= 0)
                return 0;
            
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            if (len != ((obsbuf.n) * 1 + CREISHEADERLEN + 1))
            {
                return -1;
            }
            else
            {
                i += 5;//only refer body
                int snrValue;
                for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
                {
                    snrValue = buff[i];
                    i += 1;
                    if (snrValue == 255)
                    {
                        continue;
                    }

                    int prn = obsbuf.mgnssobs[kk].Prn;
                    int sat_sys = Constant.GetSatSys(prn);

                    if (sat_sys == -1)
                        continue; /* error */
                    double snrlvalue = (snrValue * 0.25);
                    if (settag(ref obsbuf.gt, curGpsTime) != 0)
                    {
                        int iobstype = getobstype(sig, sat_sys);//OBS Type

                        setobsvalue(iobstype, MiscellType.SNR, snrlvalue, ref obsbuf.mgnssobs[kk]);
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// RD
        /// </summary>
        private int decode_RD(Byte[] buff, int startindex, int len)
        {
            // Reads the receiver date (a 16-bit field, a month byte, a day byte and the time-base
            // byte) and combines it with the current tod into curGpsTime. The 16-bit field fills
            // the first argument of the same six-value GPStime constructor that decode_RT calls
            // with a calendar year.
            int i = startindex;

            if (len < 11)
            {
                return -1;
            }
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            i += 5;
            int iWeek = BitConverter.ToUInt16(buff, i);
            i += 2;

            int iMonth = buff[i];
            i += 1;

            int iDay = buff[i];
            i += 1;

            timeBase = buff[i];
            i += 1;

            int Hour = 0;
            int Minute = 0;
            double Second = 0.0;

            // Only a tod from an earlier ~~ message fills the clock part; before that, or at tod
            // 0, the time is midnight of the given date.
            if (tod > 0)
            {
                // hour, minute, sec of day
                todtohms(tod, out Hour, out Minute, out Second);
            }
            // With time base 1 or more, curGpsTime changes only once a positive leapsec is known,
            // and leapsec seconds are then added; otherwise the previous curGpsTime is kept.
            if (timeBase >= 1)
            {
                if (leapsec > 0)
                {
                    curGpsTime = new GPStime(iWeek, iMonth, iDay, Hour, Minute, Second);
                    curGpsTime += leapsec;
                }
            }
            else
            { /* gps time */
                curGpsTime = new GPStime(iWeek, iMonth, iDay, Hour, Minute, Second);
            }

            return 0;
        }
        /// <summary>
        /// NN
        /// </summary>
        private int decode_NN(Byte[] buff, int startindex, int len)
        {
            // Resolves GLONASS placeholders left by decode_SI: each body byte is a GLONASS
            // satellite number assigned, in order, to the slots whose Prn is 255. If SI listed
            // slots 0..5 with 255 in slots 2 and 4, a body of 3 and 17 makes slot 2 GLONASS 3 and
            // slot 4 GLONASS 17. It must follow SI for the same epoch; surplus bytes or
            // placeholders stay unmatched.
            int index = startindex;

            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            index += 5;
            // Body bytes excluding the checksum.
            int snLen = len - 5 - 1;
            int kk;
            int numEp270 = 0;
            int[] iNdex270 = new int[213];
            for (kk = 0; kk < obsbuf.n && kk < 213; kk++)
            {
                if (obsbuf.mgnssobs[kk].Prn == 255)
                {
                    iNdex270[numEp270++] = kk;
                }
            }
            for (kk = 0; kk < snLen && kk < numEp270; kk++)
            {
                int xNum = buff[index];
                index += 1;

                int prn = Constant.Sat2No(SYS_GLO, xNum);

                obsbuf.mgnssobs[iNdex270[kk]].Prn = (short)prn;

            }
            return 0;
        }
        /// <summary>
        /// SI
        /// </summary>
        private int decode_SI(Byte[] buff, int startindex, int len)
        {
            // Starts a new satellite list: obsbuf.n becomes the body length without the checksum
            // (SI00B gives 10 satellites), each byte is converted by getsatbyusi into the slot's
            // Prn, and obsbuf.gt takes the current epoch time that settag later matches
            // measurements against.
            int index = startindex;

            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            obsbuf.n = len - 5 - 1;
            index += 5;
            for (int kk = 0; kk < obsbuf.n && kk < 213; kk++)
            {
                int xNum = buff[index];
                index += 1;

                int prn = getsatbyusi(xNum);


                obsbuf.mgnssobs[kk].Prn = (short)prn;
                // With n equal to 0 this never runs and obsbuf.gt keeps the previous epoch time.
                obsbuf.gt = curGpsTime.Clone();

                // GLONASS slots keep a channel number derived from the index as usi - 45 (usi 52
                // gives 7), which getlam uses to choose the GLONASS wavelength.
                if (prn == 255)
                {
                    // channel number
                    obsbuf.mgnssobs[kk].channelno = (short)(xNum - 45);
                }
            }

            return 0;
        }
        /// <summary>
        /// **
        /// </summary>
        private int decode_RT(Byte[] buff, int startindex, int len)
        {
            // Epoch message: reads milliseconds of day into tod, rebuilds curGpsTime from the date
            // it already holds and that time, then flushes the measurements gathered since the
            // previous flush. 45296250 ms becomes tod 45296.25, that is 12:34:56.25.
            int index = startindex;
            if (len < 10)
            {
                return -1;
            }
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            index += 5;
            // tod is stored before the checks below, so measurement decoders start accepting data
            // even when this message cannot rebuild the time.
            tod = BitConverter.ToUInt32(buff, index) * 0.001;
            index += 4;
            // A date from RD is required; with time base 1 or more a positive leapsec is required
            // as well.
            if (curGpsTime.Week <= 0)
            {
                return -1;
            }
            if ((timeBase >= 1) && (leapsec <= 0))
            {
                return -1;
            }

            double Second;

            // leapsec is removed before taking the calendar date and added back after rebuilding,
            // so the date comes from curGpsTime without the shift RD applied and the rebuilt time
            // carries the same shift.
            if (timeBase >= 1)
            {
                curGpsTime -= leapsec;
            }

            // local gps time
            System.DateTime tempDateTime = curGpsTime.ConvertToDatetime();
            int iYear = tempDateTime.Year;
            int iMonth = tempDateTime.Month;
            int iDay = tempDateTime.Day;

            int Hour, Minute;

            todtohms(tod, out Hour, out Minute, out Second);
            // local time
            curGpsTime = new GPStime(iYear, iMonth, iDay, Hour, Minute, Second);

            if (timeBase >= 1)
            {
                curGpsTime += leapsec;
            }

            // Returns 1 if an epoch was queued and 0 otherwise; Decode does not use the value.
            return flushobuf();
        }

        /// <summary>
        /// ET
        /// </summary>
        private int decode_ET(Byte[] buff, int startindex, int len)
        {
            // Closes an epoch: its time of day must match tod to within 1e-12 s, after which tod
            // goes back to -1, so measurement messages are ignored until the next ~~, and the
            // buffer is flushed.
            int index = startindex;
            if (len < 10)
            {
                return -1;
            }
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            index += 5;
            double TODF;
            TODF = BitConverter.ToUInt32(buff, index) * 0.001;
            index += 4;
            if (System.Math.Abs((double)(TODF - tod)) > 1e-12)
            {
                return -1;
            }
            tod = -1;
            return flushobuf();
        }
        /// <summary>
        /// GE
        /// </summary>
        private int decode_GE(Byte[] buff, int startindex, int len)
        {
            // Rejects messages too short for the fixed-offset reads in decode_eph before the
            // checksum is computed; EN and CN below use larger floors for their longer tails.
            if (len < 128)
            {
                return -1;
            }
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            return decode_eph(buff, startindex, SYS_GPS);
        }
        /// <summary>
        /// EN
        /// </summary>
        private int decode_EN(Byte[] buff, int startindex, int len)
        {
            if (len < 150)
            {
                return -1;
            }
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            return decode_eph(buff, startindex, SYS_GAL);
        }
        /// <summary>
        /// CN
        /// </summary>
        private int decode_CN(Byte[] buff, int startindex, int len)
        {
            if (len < 133)
            {
                return -1;
            }
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            return decode_eph(buff, startindex, SYS_CMP);
        }


        /// <summary>
        /// GE/EN/CN 星历
        /// </summary>
        private int decode_eph(Byte[] buff, int startindex, int sys)
        {
            // Reads the common ephemeris block at fixed offsets after the header: satellite
            // number, TOM, an L2 flag byte, IODC, TOC, accuracy (signed byte), health byte, week,
            // TGD, af2/af1/af0, TOE, IODE, sqrt(A), e, M0, omega, i0, Omega0 (doubles), Delta n,
            // Omega dot, IDOT and six harmonic corrections (floats). It then fills the record type
            // for the system, reads any system tail, and appends the record unless an undrained
            // one shares PRN, IODE and TOE.
            int k = startindex + 5;
           
            uint prn = buff[k];
            k += 1;
            // A satellite number that Sat2No rejects (result 0 or less) ends decoding with -1.
            if (Constant.Sat2No(sys, (int)prn) <= 0)
            {
                return -1;
            }

            UInt32 TOM = BitConverter.ToUInt32(buff, k);
            k += 4;

            uint L2 = buff[k];
            k += 1;

            short IODC = BitConverter.ToInt16(buff, k);
            k += 2;

            int TOC = BitConverter.ToInt32(buff, k);
            k += 4;

            
            int SatPrec = (sbyte)buff[k];
            k += 1;

            uint T_Flag;
            T_Flag = buff[k];
            k += 1;

            short Week = BitConverter.ToInt16(buff, k);
            k += 2;

            double[] tgd = new double[2];

            tgd[0] = BitConverter.ToSingle(buff, k);
            k += 4;
            float Af2 = BitConverter.ToSingle(buff, k);
            k += 4;

            float Af1 = BitConverter.ToSingle(buff, k);
            k += 4;

            float Af0 = BitConverter.ToSingle(buff, k);
            k += 4;

            int TOE = BitConverter.ToInt32(buff, k);
            k += 4;

            short IODE_ = BitConverter.ToInt16(buff, k);
            k += 2;

            double sqrA = BitConverter.ToDouble(buff, k);
            k += 8;

            double ECC = BitConverter.ToDouble(buff, k);
            k += 8;

            // Angles and their rates are scaled by SC2RAD here, so every record below stores
            // radians.
            double M0 = BitConverter.ToDouble(buff, k) * SC2RAD;
            k += 8;

            double ω = BitConverter.ToDouble(buff, k) * SC2RAD;
            k += 8;

            double i0 = BitConverter.ToDouble(buff, k) * SC2RAD;
            k += 8;

            double Omega0 = BitConverter.ToDouble(buff, k) * SC2RAD;
            k += 8;

            double dn = (double)BitConverter.ToSingle(buff, k) * SC2RAD;
            k += 4;

            double Omegadot = (double)BitConverter.ToSingle(buff, k) * SC2RAD;
            k += 4;
            
            double IDOT = (double)BitConverter.ToSingle(buff, k) * SC2RAD;
            k += 4;

            float Crc = BitConverter.ToSingle(buff, k);
            k += 4;

            float Crs = BitConverter.ToSingle(buff, k);
            k += 4;

            float Cuc = BitConverter.ToSingle(buff, k);
            k += 4;

            float Cus = BitConverter.ToSingle(buff, k);
            k += 4;

            float Cic = BitConverter.ToSingle(buff, k);
            k += 4;

            float Cis = BitConverter.ToSingle(buff, k);
            k += 4;

            double sqrt_A = sqrA * sqrA;

            if (sys == SYS_GPS)
            {
                NavData gpsnav = new NavData();
                gpsnav.ulPRN = prn;

                gpsnav.lToc = TOC;
                gpsnav.dAf0 = Af0;
                gpsnav.dAf1 = Af1;
                gpsnav.dAf2 = Af2;
                gpsnav.iIODE = IODE_;

                gpsnav.dCrs = Crs;
                gpsnav.dDlta_N = dn;
                gpsnav.dM0 = M0;
                gpsnav.dCuc = Cuc;
                gpsnav.dE = ECC;

                gpsnav.dCus = Cus;
                gpsnav.dSqr_A = Math.Sqrt(sqrt_A);
                gpsnav.lToe = TOE;
                gpsnav.dCic = Cic;

                gpsnav.dOmega = ω;
                gpsnav.dCis = Cis;
                // The L2 byte packs three values: bits 2-3 into iL2, bit 1 into iL2p and bit 0
                // into Fit_Interval; 0x0D gives iL2 3, iL2p 0 and fit flag 1.
                gpsnav.iL2 = (int)((L2 >> 2) & 0x3);
                gpsnav.iL2p = (int)((L2 >> 1) & 0x1);
                gpsnav.dI = i0;
                gpsnav.dCrc = Crc;
                gpsnav.dW = Omega0;

                gpsnav.dOmegaDot = Omegadot;
                gpsnav.dIdot = IDOT;
                gpsnav.iSatHealth = (int)T_Flag;

                gpsnav.dTGD = tgd[0];

                gpsnav.dIODC = IODC;
                gpsnav.dSatPrec = SatPrec;

                gpsnav.tom = TOM;

                uint Fit_Flag;
                Fit_Flag = L2 & 0x1;
                gpsnav.Fit_Interval = Fit_Flag;
                // The message week is resolved to a full week near the current system week; with
                // system week 2300, 100 becomes 2148.
                uint easyUint = adjgpsweek((uint)Week);
                gpsnav.lWeek = easyUint;
                gpsnav.ulRefWeek =easyUint;

                GPStime gpst = new GPStime((int)gpsnav.ulRefWeek, gpsnav.lToe); //Reference time
                gpsnav.referenceTime = gpst;

                // The duplicate check covers only records not yet taken by GetGPSNdatas, since
                // draining empties the list.
                bool bHaveSaved = false;
                for (int i = 0; i < GPSNavs.Count; i++)
                {
                    if (GPSNavs[i].ulPRN == gpsnav.ulPRN && GPSNavs[i].iIODE == gpsnav.iIODE && GPSNavs[i].lToe == gpsnav.lToe)
                    {
                        bHaveSaved = true;
                        break;
                    }
                }
                if (!bHaveSaved)
                {
                    GPSNavs.Add(gpsnav);
                    _bIs_GPSNavFinished = true;
                }
            }
            else if (sys == SYS_GAL)
            {
                GALNav galnav = new GALNav();
                galnav.ulPRN = prn;
                galnav.dataSource = 0;
                galnav.dIdot = IDOT;
                galnav.iIODE = IODE_;
                galnav.lToc = TOC;

                galnav.dAf2 = Af2;
                galnav.dAf1 = Af1;
                galnav.dAf0 = Af0;
                galnav.dCrs = Crs;
                galnav.dDlta_N = dn;
                galnav.dM0 = M0;
                galnav.dCuc = Cuc;
                galnav.dE = ECC;
                galnav.dCus = Cus;
                galnav.dSqr_A = Math.Sqrt(sqrt_A);
                galnav.lToe = TOE;
                galnav.dCic = Cic;
                galnav.dOmega = ω;
                galnav.dCis = Cis;
                galnav.dI = i0;
                galnav.dCrc = Crc;
                galnav.dW = Omega0;
                galnav.dOmegaDot = Omegadot;
                // Galileo records add 1024 to the message week instead of calling adjgpsweek.
                Week += 1024;
                galnav.lWeek = Week;
                galnav.ulRefWeek = (ulong)Week;
                // The Galileo tail holds two more floats after Cis; the first replaces the TGD
                // read in the common block and the second fills dTGD[1].
                tgd[0] = BitConverter.ToSingle(buff, k);
                k += 4;
                tgd[1] = BitConverter.ToSingle(buff, k);
                k += 17;

                galnav.dTGD[0] = tgd[0];
                galnav.dTGD[1] = tgd[1];
                galnav.iSatHealth = (int)T_Flag;
                galnav.referenceTime = new GPStime((int)(galnav.ulRefWeek), galnav.lToe);
                galnav.tom = TOM;

                bool bHaveSaved = false;
                for (int m = 0; m < GalNavs.Count; m++)
                {
                    if (GalNavs[m].ulPRN == galnav.ulPRN && GalNavs[m].iIODE == galnav.iIODE && GalNavs[m].lToe == galnav.lToe)
                    {
                        bHaveSaved = true;
                        break;
                    }
                }

                if (!bHaveSaved)
                {
                    _bIs_GALNavFinished = true;
                    GalNavs.Add(galnav);
                }
            }
            else if (sys == SYS_CMP)
            {
                // The BeiDou tail holds one more float, stored as the second TGD.
                tgd[1] = BitConverter.ToSingle(buff, k);
                k += 4;
                CMPNav cmpNav = new CMPNav();

                cmpNav.lToc = TOC;
                cmpNav.ulPRN = prn;
                cmpNav.dAf0 = Af0;
                cmpNav.dAf1 = Af1;
                cmpNav.dAf2 = Af2;
                cmpNav.iIODE = IODE_;
                cmpNav.dCrs = Crs;
                cmpNav.dDlta_N = dn;
                cmpNav.dM0 = M0;
                cmpNav.dCuc = Cuc;
                cmpNav.dE = ECC;
                cmpNav.dCus = Cus;
                cmpNav.dSqr_A = Math.Sqrt(sqrt_A);
                cmpNav.lToe = TOE;
                cmpNav.dCic = Cic;
                cmpNav.dOmega = ω;
                cmpNav.dCis = Cis;
                cmpNav.dI= i0;
                cmpNav.dCrc = Crc;
                cmpNav.dW =Omega0;
                cmpNav.dOmegaDot = Omegadot;
                cmpNav.dIdot = IDOT;
                cmpNav.iSatHealth = (int)T_Flag;
                cmpNav.dTGD = tgd[0];
                cmpNav.dTGD2 = tgd[1];
                cmpNav.dIODC = IODC;
                cmpNav.iIODE = IODE_;
                // tom is the seconds part of (Week, TOM) less 14 seconds, so TOM 100 gives 86;
                // reference week and TOE use the message week unchanged.
                GPStime gpst_tmp = new GPStime(Week, TOM);
                gpst_tmp -= 14;
                cmpNav.tom = gpst_tmp.Second;
                cmpNav.ulRefWeek = (ulong)(Week);
                cmpNav.lWeek = Week;
                GPStime gpst = new GPStime((int)cmpNav.ulRefWeek, TOE);
                cmpNav.referenceTime = gpst.Clone();
                bool bHaveSaved = false;
                for (int m = 0; m < BDSNavs.Count; m++)
                {
                    if (BDSNavs[m].ulPRN == cmpNav.ulPRN && BDSNavs[m].iIODE == cmpNav.iIODE && BDSNavs[m].lToe == cmpNav.lToe)
                    {
                        bHaveSaved = true;
                        break;
                    }
                }
                if (!bHaveSaved)
                {
                    BDSNavs.Add(cmpNav);
                    _bIs_BDSNavFinished = true;
                }
            }
            else
                return 0;

            // 2 means stored or already present, 0 means a system value this method has no branch
            // for; Decode looks at neither.
            return 2;
        }



         #endregion
        

        #region decode_GLO
        /// <summary>
        /// NE
        /// </summary>
        private int decode_NE(Byte[] buff, int startindex, int len)
        {
            // Decodes a GLONASS ephemeris: satellite number, frequency channel, tk, Tb, status
            // bits, position (doubles), velocity and acceleration (floats), TauN and GammaN. It
            // needs the date from RD, derives the reference time from Tb and curGpsTime, records
            // the channel, and queues the record unless it is far from the current time or already
            // queued.
            int i = startindex;
            if (len < 85)
            {
                return -1;
            }
            if (!checkSumValid(buff, startindex, len))
            {
                return -1;
            }
            if (curGpsTime.Week <= 0)
            {
                return -1;
            }
            i += 5;
            UInt32 prn = buff[i];
            i += 1;
            if (Constant.Sat2No(SYS_GLO, (int)prn) <= 0)
            {
                // An invalid satellite number returns 0 here, not -1.
                return 0;
            }

            // The channel is a signed byte; the += 3 also skips the two bytes after it.
            sbyte FrequencyChannel = (sbyte)buff[i];
            i += 3;

            Int32 tk = BitConverter.ToInt32(buff, i);
            i += 4;

            Int32 Tb = BitConverter.ToInt32(buff, i);
            i += 4;

            UInt32 status;
            // Only the low three bits of the status byte are kept, and the two bytes after it are
            // skipped.
            status = (byte)(buff[i] & 0x07);
            i += 1;

            i += 2;


            // Position, velocity and acceleration are multiplied by 1000 here and divided by 1000
            // when stored, so the record holds the field values as sent.
            double x = BitConverter.ToDouble(buff, i) * 1000;
            i += 8;
            double y = BitConverter.ToDouble(buff, i) * 1000;
            i += 8;
            double z = BitConverter.ToDouble(buff, i) * 1000;
            i += 8;
            double u = (double)BitConverter.ToSingle(buff, i) * 1000;
            i += 4;
            double v = (double)BitConverter.ToSingle(buff, i) * 1000;
            i += 4;
            double w = (double)BitConverter.ToSingle(buff, i) * 1000;
            i += 4;

            double xls = (double)BitConverter.ToSingle(buff, i) * 1000;
            i += 4;
            double yls = (double)BitConverter.ToSingle(buff, i) * 1000;
            i += 4;
            double zls = (double)BitConverter.ToSingle(buff, i) * 1000;
            // Eight bytes between the accelerations and TauN are skipped.
            i += 4 + 8;
            double TauN = (double)BitConverter.ToSingle(buff, i);
            i += 4;

            double GammaN = (double)BitConverter.ToSingle(buff, i);
            i += 4;

            GLONav glonav = new GLONav();

            glonav.prn = (int)prn;

            GPStime tctime = curGpsTime.Clone();

            if (leapsec > 0)
            {
                glonav.leapseconds = (int)leapsec;
            }

            glonav.Tb = Tb;
            // Reference time: shift the current time by 10800 s, take the start of that day within
            // the week and add Tb, shift back, then move by a week if the result is more than half
            // a week from now. With Second 100000 and Tb 900: 110800 lies in day 1, 86400 + 900 -
            // 10800 = 76500, which is 23500 s before now, so no week shift.
            GPStime gpstimel1 = tctime + 10800;
            double tb_1 = (int)(gpstimel1.Second / 86400) * 86400 + Tb;

            GPStime tmp_time = new GPStime(gpstimel1.Week, tb_1) - 10800.0;
            double dtt = tctime - tmp_time;
            if (dtt > 302400.0)
            {
                tmp_time = tmp_time + 604800.0;
            }
            else if (dtt < -302400.0)
            {
                tmp_time = tmp_time - 604800.0;
            }

            glonav.referenceTime = tmp_time.Clone();

            // TauN is stored with its sign inverted.
            glonav.TauN = -TauN;
            glonav.GammaN = GammaN;
            glonav.Tk = tk;
            glonav.x = x / 1000.0;
            glonav.u = u / 1000.0;
            glonav.xls = xls / 1000.0;
            glonav.status = (int)status;
            glonav.y = y / 1000.0;
            glonav.v = v / 1000.0;
            glonav.yls = yls / 1000.0;
            glonav.channel = FrequencyChannel;
            // The channel map keeps the most recent frequency channel for each GLONASS satellite.
            GLOChannelDic[glonav.prn] = glonav.channel;

            glonav.z = z / 1000.0;
            glonav.w = w / 1000.0;
            glonav.zls = zls / 1000.0;

            // A record whose reference time lies more than an hour from curGpsTime minus the leap
            // seconds is dropped with return 0.
            dtt = curGpsTime - glonav.leapseconds - glonav.referenceTime;
            if (Math.Abs(dtt) > 3600)
            {
                return 0;
            }

            // An undrained record for the same satellite with reference time within 1 s and the
            // same status counts as a duplicate and is not added.
            for (int i1 = 0; i1 < GLONavs.Count; i1++)
            {
                bool b = GLONavs[i1].prn == glonav.prn &&
                    (Math.Abs(GLONavs[i1].referenceTime - glonav.referenceTime) < 1.0) &&
                    GLONavs[i1].status == glonav.status;
                if (b)
                {
                    return 2;
                }
            }
            GLONavs.Add(glonav);
            _bIs_GLONavFinished = true;
            return 2;
        }
        #endregion

        #region Tools

        /// <summary>
        /// Routes one value to the MGNSSObsev field chosen by observation type (from getobstype)
        /// and measurement kind; the array element is passed by ref, so the slot in obsbuf.mgnssobs
        /// is written directly. Types 1 and 2 differ only in the pseudorange field (C1 versus P1)
        /// and share L1, D1 and S1; type 0 or any unlisted type changes nothing.
        /// </summary>
        private void setobsvalue(int obstype, MiscellType miscelltype, double value, ref MGNSSObsev mgnssobs)
        {
            /*
            * obsType: 1:C1       2:P1     3: P2      4: P5               5: C1+    6: P2+-  7: P4+-  8: P8         9: P6/P3    0: not define
            *                     L1       L2         L5                       L1+       L2+-     L4+-     L8           L6          
            *                     D1       D2         D5                       D1+       D2+-     D4+-     D8           D6
            *                     S1       S2         S5                       S1+       S2+-     S4+-     S8           S6
            */
            switch (obstype)
            {
                case 1:
                    {
                        if (MiscellType.PSEU == miscelltype)
                        {
                            mgnssobs.C1 = value;
                        }
                        else if (MiscellType.PHASE == miscelltype)
                        {
                            mgnssobs.L1 = value;
                        }
                        else if (MiscellType.DOPPLER == miscelltype)
                        {
                            mgnssobs.D1 = value;
                        }
                        else if (MiscellType.SNR == miscelltype)
                        {
                            mgnssobs.S1 = value;
                        }
                        break;
                    }
                case 2:
                    {
                        if (MiscellType.PSEU == miscelltype)
                        {
                            mgnssobs.P1 = value;
                        }
                        else if (MiscellType.PHASE == miscelltype)
                        {
                            mgnssobs.L1 = value;
                        }
                        else if (MiscellType.DOPPLER == miscelltype)
                        {
                            mgnssobs.D1 = value;
                        }
                        else if (MiscellType.SNR == miscelltype)
                        {
                            mgnssobs.S1 = value;
                        }
                        break;
                    }
                case 3:
                    {
                        if (MiscellType.PSEU == miscelltype)
                        {
                            mgnssobs.P2 = value;
                        }
                        else if (MiscellType.PHASE == miscelltype)
                        {
                            mgnssobs.L2 = value;
                        }
                        else if (MiscellType.DOPPLER == miscelltype)
                        {
                            mgnssobs.D2 = value;
                        }
                        else if (MiscellType.SNR == miscelltype)
                        {
                            mgnssobs.S2 = value;
                        }
                        break;
                    }
                    
                case 4:
                {
                    if (MiscellType.PSEU == miscelltype)
                    {
                        mgnssobs.P5 = value;
                    }
                    else if (MiscellType.PHASE == miscelltype)
                    {
                        mgnssobs.L5 = value;
                    }
                    else if (MiscellType.DOPPLER == miscelltype)
                    {
                        mgnssobs.D5 = value;
                    }
                    else if (MiscellType.SNR == miscelltype)
                    {
                        mgnssobs.S5 = value;
                    }
                    break;
                }
                case 5:
                    {
                        if (MiscellType.PSEU == miscelltype)
                        {
                            mgnssobs.P1_Add = value;
                        }
                        else if (MiscellType.PHASE == miscelltype)
                        {
                            mgnssobs.L1_Add = value;
                        }
                        else if (MiscellType.DOPPLER == miscelltype)
                        {
                            mgnssobs.D1_Add = value;
                        }
                        else if (MiscellType.SNR == miscelltype)
                        {
                            mgnssobs.S1_Add = value;
                        }
                        break;
                    }
                case 6:
                    {
                        if (MiscellType.PSEU == miscelltype)
                        {
                            mgnssobs.P2_Add = value;
                        }
                        else if (MiscellType.PHASE == miscelltype)
                        {
                            mgnssobs.L2_Add = value;
                        }
                        else if (MiscellType.DOPPLER == miscelltype)
                        {
                            mgnssobs.D2_Add = value;
                        }
                        else if (MiscellType.SNR == miscelltype)
                        {
                            mgnssobs.S2_Add = value;
                        }
                        break;
                    }
                case 7:
                    {
                        if (MiscellType.PSEU == miscelltype)
                        {
                            mgnssobs.P4_Add = value;
                        }
                        else if (MiscellType.PHASE == miscelltype)
                        {
                            mgnssobs.L4_Add = value;
                        }
                        else if (MiscellType.DOPPLER == miscelltype)
                        {
                            mgnssobs.D4_Add = value;
                        }
                        else if (MiscellType.SNR == miscelltype)
                        {
                            mgnssobs.S4_Add = value;
                        }
                        break;
                    }
                case 8:
                    {
                        if (MiscellType.PSEU == miscelltype)
                        {
                            mgnssobs.P8 = value;
                        }
                        else if (MiscellType.PHASE == miscelltype)
                        {
                            mgnssobs.L8 = value;
                        }
                        else if (MiscellType.DOPPLER == miscelltype)
                        {
                            mgnssobs.D8 = value;
                        }
                        else if (MiscellType.SNR == miscelltype)
                        {
                            mgnssobs.S8 = value;
                        }
                        break;
                    }
                case 9:
                    {
                        if (MiscellType.PSEU == miscelltype)
                        {
                            mgnssobs.P6 = value;
                        }
                        else if (MiscellType.PHASE == miscelltype)
                        {
                            mgnssobs.L6 = value;
                        }
                        else if (MiscellType.DOPPLER == miscelltype)
                        {
                            mgnssobs.D6 = value;
                        }
                        else if (MiscellType.SNR == miscelltype)
                        {
                            mgnssobs.S6 = value;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Rotates a byte left by two bits: 0xC1 becomes 0x07.
        /// </summary>
        private byte ROT_LEFT(byte val)
        {
            return (byte)((val << 2) | (val >> 6));
        }
        /// <summary>
        /// Running checksum: before each byte the sum is rotated left by two bits and XORed with
        /// the byte, and the result is rotated once more at the end. A single byte 0x01 gives 0x04.
        /// </summary>
        private byte GetSum(byte[] buff, int startindex, int len)
        {
            byte sum = 0;
            int kk;
            for (kk = startindex; kk < startindex + len; kk++)
            {
                sum = (byte)(ROT_LEFT(sum) ^ buff[kk]);
            }
            sum = ROT_LEFT(sum);
            return sum;
        }
        /// <summary>
        /// Splits seconds of day into whole hours, whole minutes and the remaining seconds:
        /// 45296.25 gives 12 h, 34 min, 56.25 s. Values of a day or more give hour 24 or above.
        /// </summary>
        private void todtohms(double tod, out int hour, out int minute, out double sec)
        {
            hour = (int)(tod / 3600.0);
            minute = (int)((tod - hour * 3600.0) / 60.0);
            sec = tod - hour * 3600.0 - minute * 60.0;
            return;
        }
        /// <summary>
        /// Accepts '0' through '~', which covers digits, both letter cases, '~' and several
        /// punctuation marks, but not space.
        /// </summary>
        private bool ISTXT(Char c)
        {
            if ('0' <= c && c <= '~')
                return true;
            return false;
        }
        /// <summary>
        /// Only uppercase hex digits count, so a length written in lowercase makes the header
        /// invalid.
        /// </summary>
        private bool ISHEX(Char c)
        {
            if (('0' <= c && c <= '9') ||
                ('A' <= c && c <= 'F'))
                return true;
            return false;
        }
        /// <summary>
        /// Signal characters that have a column in getobsindex; every measurement decoder ignores
        /// messages for any other signal.
        /// </summary>
        private bool is_meas(char sig)
        {
            return sig == 'c' || sig == 'C' || sig == '1' || sig == '2' || sig == '3' || sig == '5' || sig == 'l';
        }

        /// <summary>
        /// Maps a signal character to a column 0..5 for getobstype's tables and the phase tracking
        /// arrays; 'C' and 'c' share column 0 and any other character gives -1.
        /// </summary>
        private int getobsindex(char code)
        {/*L1CA=0,L2P=1,L2W=2,L2X=3,L5=4,L1C=5 */
            int ix = -1;
            switch (code)
            {
                case 'C':
                case 'c':
                    {
                        ix = 0;
                        break;
                    }
                case '1':
                    {
                        ix = 1;
                        break;
                    }
                case '2':
                    {
                        ix = 2;
                        break;
                    }
                case '3':
                    {
                        ix = 3;
                        break;
                    }
                case '5':
                    {
                        ix = 4;
                        break;
                    }
                case 'l':
                    {
                        ix = 5;
                        break;
                    }
            }
            return ix;
        }
        /// <summary>
        /// Converts a signal character and system to the observation type setobsvalue expects,
        /// through a per-system table indexed by getobsindex. GPS '2' gives index 2 and type 3 (the
        /// L2 fields); BeiDou '5' gives index 4 and type 6 (the P2_Add group that flushobuf exports
        /// as B2a); Galileo 'l' gives 0, so nothing is stored. An unknown character or system
        /// returns 0.
        /// </summary>
        private int getobstype(char code, int sys)
        {
            int type = 0;
            int ix = -1;
            ix = getobsindex(code);
            if (ix == -1)
            {
                return 0;
            }
            /*L1CA=0,L2P=1,L2W=2,L2X=3,L5=4,L1C=5 */
            int[] TYPE_GPS = new int[] { 1, 2, 3, 3, 4, 1 };          

            switch (sys)
            {
                case 0:
                    {
                        type = TYPE_GPS[ix];
                        /* GPS */
                        break;
                    }
                case 2:
                    {
                        /* BeiDou */
                        int[] TYPE_CMP = new int[] { 2, 3, 7, 4, 6, 5 };
                        type = TYPE_CMP[ix];
                        break;
                    }
                case 3:
                    {
                        /* Galileo */
                        int[] TYPE_GAL = new int[] { 2, 8, 4, 9, 3, 0 };
                        type = TYPE_GAL[ix];
                        break;
                    }
                case 1:
                    {
                        /* GLONASS */
                        int[] TYPE_GLO = new int[] { 1, 2, 3, 3, 4, 0 };
                        type = TYPE_GLO[ix];
                        break;
                    }
            }
            return type;
        }//OBS Type

        /// <summary>
        /// Copies every obsbuf slot with a known system into per-system observation arrays,
        /// skipping all slots while curGpsTime has no week. The epoch time is obsbuf.gt from SI,
        /// not the time the ~~ message has just set. An EpochObserv is queued only if at least one
        /// slot was copied, obsbuf is reset in every case, and the result is 1 when an epoch was
        /// queued, else 0.
        /// </summary>
        private int flushobuf()
        {
            List<GpsObsev> gpslist = new List<GpsObsev>();
            List<CmpObsev> cmplist = new List<CmpObsev>();
            List<GalileoObsev> gallist = new List<GalileoObsev>();
            List<GlonassObsev> glolist = new List<GlonassObsev>();

            int kn;
            for (kn = 0; kn < obsbuf.n && kn < 213; kn++)
            {
                int sys = Constant.GetSatSys(obsbuf.mgnssobs[kn].Prn);
                if (sys == -1 || curGpsTime.Week <= 0)
                    continue;

                // Slots carry a global satellite number; the exported records get
                // Constant.GetSatPrn_I of it.
                int prn_idx = Constant.GetSatPrn_I(obsbuf.mgnssobs[kn].Prn);
                if (sys == SYS_GPS) //gps obs
                {
                    GpsObsev obs = new GpsObsev();
                    obs.Prn = (short)prn_idx;
                    obs.C1 = obsbuf.mgnssobs[kn].C1;
                    obs.P1 = obsbuf.mgnssobs[kn].P1;
                    obs.L1 = obsbuf.mgnssobs[kn].L1;
                    obs.S1 = obsbuf.mgnssobs[kn].S1;
                    obs.D1 = obsbuf.mgnssobs[kn].D1;
                    obs.P2 = obsbuf.mgnssobs[kn].P2;
                    obs.L2 = obsbuf.mgnssobs[kn].L2;
                    obs.S2 = obsbuf.mgnssobs[kn].S2;
                    obs.D2 = obsbuf.mgnssobs[kn].D2;
                    obs.P5 = obsbuf.mgnssobs[kn].P5;
                    obs.L5 = obsbuf.mgnssobs[kn].L5;
                    obs.S5 = obsbuf.mgnssobs[kn].S5;
                    obs.D5 = obsbuf.mgnssobs[kn].D5;
                    gpslist.Add(obs);
                }
                else if (sys == SYS_CMP)
                {
                    CmpObsev obs = new CmpObsev();
                    obs.Prn = (short)prn_idx;
                    obs.P1 = obsbuf.mgnssobs[kn].P1;
                    obs.L1 = obsbuf.mgnssobs[kn].L1;
                    obs.S1 = obsbuf.mgnssobs[kn].S1;
                    obs.D1 = obsbuf.mgnssobs[kn].D1;
                    obs.P2 = obsbuf.mgnssobs[kn].P2;
                    obs.L2 = obsbuf.mgnssobs[kn].L2;
                    obs.S2 = obsbuf.mgnssobs[kn].S2;
                    obs.D2 = obsbuf.mgnssobs[kn].D2;
                    obs.P5 = obsbuf.mgnssobs[kn].P5;
                    obs.L5 = obsbuf.mgnssobs[kn].L5;
                    obs.S5 = obsbuf.mgnssobs[kn].S5;
                    obs.D5 = obsbuf.mgnssobs[kn].D5;
                    // BeiDou's extra signal groups map as type 5 fields to B1C, type 6 to B2a and
                    // type 7 to B2b.
                    obs.P1_B1C = obsbuf.mgnssobs[kn].P1_Add;
                    obs.L1_B1C = obsbuf.mgnssobs[kn].L1_Add;
                    obs.S1_B1C = obsbuf.mgnssobs[kn].S1_Add;
                    obs.D1_B1C = obsbuf.mgnssobs[kn].D1_Add;
                    obs.P2_B2a = obsbuf.mgnssobs[kn].P2_Add;
                    obs.L2_B2a = obsbuf.mgnssobs[kn].L2_Add;
                    obs.S2_B2a = obsbuf.mgnssobs[kn].S2_Add;
                    obs.D2_B2a = obsbuf.mgnssobs[kn].D2_Add;
                    obs.P2_B2b = obsbuf.mgnssobs[kn].P4_Add;
                    obs.L2_B2b = obsbuf.mgnssobs[kn].L4_Add;
                    obs.S2_B2b = obsbuf.mgnssobs[kn].S4_Add;
                    obs.D2_B2b = obsbuf.mgnssobs[kn].D4_Add;

                    cmplist.Add(obs);
                }
                else if (sys == SYS_GAL)
                {
                    GalileoObsev obs = new GalileoObsev();
                    obs.prn = (short)prn_idx;
                    // Galileo fields go to array positions 0..4 in the order of groups 1, 2, 5, 8
                    // and 6, with SNR and Doppler narrowed to float.
                    obs.P[0] = obsbuf.mgnssobs[kn].P1;
                    obs.L[0] = obsbuf.mgnssobs[kn].L1;
                    obs.S[0] = (float)obsbuf.mgnssobs[kn].S1;
                    obs.D[0] = (float)obsbuf.mgnssobs[kn].D1;
                    obs.P[1] = obsbuf.mgnssobs[kn].P2;
                    obs.L[1] = obsbuf.mgnssobs[kn].L2;
                    obs.S[1] = (float)obsbuf.mgnssobs[kn].S2;
                    obs.D[1] = (float)obsbuf.mgnssobs[kn].D2;
                    obs.P[2] = obsbuf.mgnssobs[kn].P5;
                    obs.L[2] = obsbuf.mgnssobs[kn].L5;
                    obs.S[2] = (float)obsbuf.mgnssobs[kn].S5;
                    obs.D[2] = (float)obsbuf.mgnssobs[kn].D5;
                    obs.P[3] = obsbuf.mgnssobs[kn].P8;
                    obs.L[3] = obsbuf.mgnssobs[kn].L8;
                    obs.S[3] = (float)obsbuf.mgnssobs[kn].S8;
                    obs.D[3] = (float)obsbuf.mgnssobs[kn].D8;
                    obs.P[4] = obsbuf.mgnssobs[kn].P6;
                    obs.L[4] = obsbuf.mgnssobs[kn].L6;
                    obs.S[4] = (float)obsbuf.mgnssobs[kn].S6;
                    obs.D[4] = (float)obsbuf.mgnssobs[kn].D6;

                    gallist.Add(obs);
                }
               
                if (sys == SYS_GLO)//glo观测
                {
                    GlonassObsev obs = new GlonassObsev();
                    obs.Prn = (short)prn_idx;
                    obs.C1 = obsbuf.mgnssobs[kn].C1;
                    obs.P1 = obsbuf.mgnssobs[kn].P1;
                    obs.L1 = obsbuf.mgnssobs[kn].L1;
                    obs.S1 = obsbuf.mgnssobs[kn].S1;
                    obs.D1 = obsbuf.mgnssobs[kn].D1;
                    obs.P2 = obsbuf.mgnssobs[kn].P2;
                    obs.L2 = obsbuf.mgnssobs[kn].L2;
                    obs.S2 = obsbuf.mgnssobs[kn].S2;
                    obs.D2 = obsbuf.mgnssobs[kn].D2;
                    obs.P5 = obsbuf.mgnssobs[kn].P5;
                    obs.L5 = obsbuf.mgnssobs[kn].L5;
                    obs.S5 = obsbuf.mgnssobs[kn].S5;
                    obs.D5 = obsbuf.mgnssobs[kn].D5;

                    glolist.Add(obs);
                }
            }// for

            Observ rawobs = new Observ();
            GPStime obstime = obsbuf.gt.Clone();
            rawobs.Gpstime = obstime;
            rawobs.GpsObsevN = gpslist.ToArray();
            rawobs.obsnum = gpslist.Count;

            GloOneObserv gloobs = new GloOneObserv();

            gloobs.GlonassObsevN = glolist.ToArray();
            gloobs.obsnum = glolist.Count;

            CmpOneObserv cmpobs = new CmpOneObserv();
            cmpobs.CmpObsevN = cmplist.ToArray();
            cmpobs.obsnum = cmplist.Count;
            cmpobs.Gpstime = obstime.Clone();


            GalileoOneObsev galobs = new GalileoOneObsev();
            galobs.GalileoObsevN = gallist.ToArray();
            galobs.obsnum = gallist.Count;
            galobs.Gpstime = obstime.Clone();


            // An epoch with no usable slot produces no output and leaves _bIs_1004Finished
            // unchanged.
            int obsCount = rawobs.obsnum + gloobs.obsnum + cmpobs.obsnum + galobs.obsnum;
            if (obsCount > 0)
            {
                this.GnssEpoch = new EpochObserv();
                this.GnssEpoch.EpochTime = rawobs.Gpstime.Clone();
                this.GnssEpoch.Gps = rawobs;
                this.GnssEpoch.Glo = gloobs;
                this.GnssEpoch.Cmp = cmpobs;
                this.GnssEpoch.Gal = galobs;

                GNSSObservs.Add(GnssEpoch);                

                _bIs_1004Finished = true;
            }

            obsbuf.ResetObs();
            if (obsCount <= 0)
                return (0);

            return (1);
        }

        /// <summary>
        /// Wavelength in metres for a system and observation type, or 0 when the pair has no entry;
        /// GPS types 1 and 2 both give L1, and GLONASS values are computed by Constant from the
        /// channel number.
        /// </summary>
        double getlam(int sys, int obstype, int channel)
        {
            double lam = 0.0;
            if (sys == SYS_GPS)/* GPS */
            {
                switch (obstype)
                {
                    case 1:
                        lam = LAM_L1;
                        break;  /* L1 */
                    case 2:
                        lam = LAM_L1;
                        break;  /* L1P */
                    case 3:
                        lam = LAM_L2;
                        break;  /* L2 */
                    case 4:
                        lam = LAM_L5;
                        break;  /* L5 */
                }
            }
            else if (sys == SYS_CMP)/* BeiDou */
            {
                switch (obstype)
                {
                    case 2:
                        lam = LAM_B1;
                        break;  /* B1 */
                    case 3:
                        lam = LAM_B2;
                        break;  /* B2 */
                    case 4:
                        lam = LAM_B3;
                        break;  /* B3 */
                    case 5:
                        lam = LAM_L1;
                        break;  /* B1C */
                    case 6:
                        lam = LAM_L5;
                        break;  /* B2a */
                    case 7:
                        lam = LAM_B2;
                        break;  /* B2b */
                }
            }
            else if (sys == SYS_GAL)/* Galileo */
            {
                switch (obstype)
                {
                    case 2:
                        lam = LAM_L1;
                        break;  /* E1 */
                    case 3:
                        lam = LAM_L5;
                        break;  /* E5a */
                    case 4:
                        lam = LAM_B2;
                        break;  /* E5b */
                    case 8:
                        lam = LAM_E5;
                        break;  /* E5 */
                    case 9:
                        lam = LAM_E6;
                        break;  /* E6 */
                }
            }
            else if (sys == SYS_GLO)/* GLONASS */
            {
                switch (obstype)
                {
                    case 1:
                        lam = Constant.GetGloL1B1(channel);
                        break;  /* GLONASS L1 */
                    case 2:
                        lam = Constant.GetGloL1B1(channel);
                        break;  /* GLONASS L1 */
                    case 3:
                        lam = Constant.GetGloL2B2(channel);
                        break;  /* GLONASS L2 */
                    case 4:
                        lam = Constant.GetGloL3B3(channel);
                        break;  /* GLONASS L5 */
                }
            }
            return lam;
        }


        /// <summary>
        /// Accepts a measurement when dataTime is within 0.5 ms of curTime, copying curTime into
        /// dataTime, and returns 0 otherwise. Since curGpsTime changes only in RD and ~~,
        /// measurements arriving between SI and the next time message are accepted.
        /// </summary>
        private int settag(ref GPStime dataTime, GPStime curTime)
        {
            if (Math.Abs(curTime - dataTime) > 0.0005)
            {
                return 0;
            }
            dataTime = curTime.Clone();
            return 1;
        }

        /// <summary>
        /// Extends a week number to the value congruent modulo 1024 that lies within 512 weeks of
        /// the current system week, floored at 1560, for an input at most 512 above that week. With
        /// system week 2300, 100 becomes 2148 and 2300 stays 2300.
        /// </summary>
        private uint adjgpsweek(uint week)
        {
            /* adjust gpsweek by AP time */
            uint w = (uint)(new GPStime(DateTime.UtcNow).Week);
            if (w < 1560)
            {
                w = 1560;
            }
            return week + ((w - week + 512) / 1024) * 1024; 
        }
        /// <summary>
        /// Extends a 32-bit counter across wraps: when the jump from prev exceeds 2^31, a high prev
        /// or low curr counts as a forward wrap (+1) and a high curr or low prev as a backward wrap
        /// (-1), with 2^30 as the low limit. The result is (rollovers * 2^32 + curr) / 1024; prev
        /// 4,290,000,000 and curr 1000 wrap forward and give 4194304.9765625.
        /// </summary>
        double phase(uint curr, uint prev, ref long rollovers)
        {
            ulong wrap_threshold = ((ulong)(1) << 30);
            ulong toRads     = ((ulong)(1) <<16);
            // delta is formed in double, so the difference of the two unsigned values cannot wrap
            // around.
            double delta = prev - (double)curr;
            bool wrap = false;

            if (Math.Abs(delta) > (2.0 * wrap_threshold))
            {
                wrap = true;
            }

            if (wrap)
            { 
                if (prev > (2.0 * wrap_threshold) || (curr < wrap_threshold))
                { 
                    rollovers++; 
                }
               
                if (curr > (2.0 * wrap_threshold) || (prev < wrap_threshold))
                { 
                    rollovers--; 
                }
            }
            // toRads * rollovers * toRads is 2^16 * 2^16 * rollovers, so each rollover adds 2^32
            // counts before the division by 1024.
            return( (((double)toRads) * rollovers * toRads + curr)/1024.0 );

        }

        #endregion
        #region 外部

        /// <summary>
        /// Each Get method hands back a snapshot of its queue, empties the queue and clears the
        /// matching flag, so every record is returned once.
        /// </summary>
        public NFileHeader[] GetIONdatas()
        {
            NFileHeader[] nfileh = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return nfileh;
        }

        public EpochObserv[] GetGNSSEpochdatas()
        {
            // Epochs come out in the order flushobuf queued them.
            EpochObserv[] nfileh = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return nfileh;
        }

        public NavData[] GetGPSNdatas()
        {
            NavData[] nfileh = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return nfileh;
        }

        public GLONav[] GetGLONdatas()
        {
            GLONav[] nfileh = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return nfileh;
        }

        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] nfileh = BDSNavs.ToArray();
            BDSNavs.Clear();
            _bIs_BDSNavFinished = false;
            return nfileh;
        }

        public GALNav[] GetGALNdatas()
        {
            GALNav[] nfileh = GalNavs.ToArray();
            GalNavs.Clear();
            _bIs_GALNavFinished = false;
            return nfileh;
        }

        public List<double[]> GetStationPosList()
        {
            // Returns a new list rather than an array, so the caller keeps its entries after
            // PosXYZlist is cleared.
            List<double[]> nfileh = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return nfileh;
        }
        #endregion
        #endregion

    }
}
