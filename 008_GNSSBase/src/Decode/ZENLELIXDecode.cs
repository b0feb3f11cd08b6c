/*
 * Turns a stream of binary receiver frames into GPS, GLONASS and BDS observation epochs, broadcast
 * ephemerides and ionospheric parameters. Bytes enter through ParseByte or ParseByteArray, which
 * append to one shared buffer, trim it once it passes 4800 bytes, and call decode. decode finds
 * the sync bytes, waits for a complete frame and passes it to ParseBody, which checks the byte sum
 * and switches on the message ID. Observation messages of every system merge into one pending
 * epoch keyed by time, which is queued once a later time arrives. Each result list has a flag that
 * its Get method resets while copying out and clearing the list.
 */
using GNSSBase.BaseCls;
using System;
using System.Collections.Generic;
using System.Linq;
using static GNSSBase.BaseCls.Constant;

namespace GNSSBase.Decode
{
    /// <summary>
    /// 司南格式的电文解算
    /// </summary>
    public class ZENLELIXDecode
    {
        #region 常数

        /// <summary>
        /// SNR转CN0的偏移(dB)
        /// </summary>
        public const double SNR2CN0_L1 = 30.0;
        /// <summary>
        /// SNR转CN0的偏移(dB)
        /// </summary>
        public const double SNR2CN0_L2 = 30.0;
        /// <summary>
        /// SNR转CN0的偏移(dB)
        /// </summary>
        public const double SNR2CN0_L5 = 30.0;

        public static double FCONST = -4.442807633E-10; /* relativity correction constant */
        /// <summary>
        /// Each TWOMnn below equals 2 to the power minus nn, built by dividing an earlier field by
        /// a power of two. For example, TWOM11 is 0.03125 / 64 = 2^-11, and TWOM19 is that divided
        /// by 256. Because these are static fields rather than constants, the chain relies on
        /// declaration order: any field used on a right-hand side must be declared above it.
        /// ParseBody multiplies BDS integer fields by these values.
        /// </summary>
        public static double TWOM5 = 0.03125;
        public static double TWOM6 = 0.015625;
        public static double TENM9 = 0.000000001;
        public static double TWOM11 = TWOM5 / 64.0;
        public static double TWOM19 = TWOM11 / 256.0;
        public static double TWOM20 = TWOM19 / 2.0;
        public static double TWOM21 = TWOM20 / 2.0;
        public static double TWOM23 = TWOM21 / 4.0;
        public static double TWOM24 = TWOM23 / 2.0;
        public static double TWOM27 = TWOM24 / 8.0;
        public static double TWOM29 = TWOM23 / 64.0;
        public static double TWOM30 = TWOM29 / 2.0;
        public static double TWOM31 = TWOM30 / 2.0;
        public static double TWOM33 = TWOM31 / 4.0;
        public static double TWOM38 = TWOM33 / 32.0;
        public static double TWOM43 = TWOM38 / 32.0;
        public static double TWOM50 = TWOM43 / 128.0;
        public static double TWOM55 = TWOM50 / 32.0;
        public static double TWOM66 = TWOM55 / 2048.0;
        /// <summary>
        /// 0.25 times 2^-31 makes this 2^-33, the same value as TWOM33.
        /// </summary>
        public static double TWOM3125 = 0.25 * TWOM31;  /* scale factor of GLONASS ephemxyz */

        /// <summary>
        /// Each TWOPnn equals 2 to the power nn by repeated multiplication: 2048, 4096, 16384 and
        /// 65536.
        /// </summary>
        public static double TWOP11 = 2048.0; /* FP Ephemeris multiplier */
        public static double TWOP12 = TWOP11 * 2.0;
        public static double TWOP14 = TWOP12 * 4.0;
        public static double TWOP16 = TWOP14 * 4.0;
        /// <summary>
        /// These hold the same values as TWOP12 and TWOP16, but are written as literals instead of
        /// being derived from TWOP11.
        /// </summary>
        public static double TWOP12_INTEGER = 4096.0;  /* INTEGER Ephemeris multiplier */
        public static double TWOP16_INTEGER = 65536.0;

        /// <summary>
        /// These match the TWOM31 * PI and TWOM43 * PI products that ParseBody writes out inline
        /// for the BDS angle terms.
        /// </summary>
        public static double PITWOM31 = Constant.PI * TWOM31; /* real scale to broadcast eph */
        public static double PITWOM43 = Constant.PI * TWOM43;  /* real scale to broadcast eph */

        public static double RootGM = 19964980.5409400;        /* system sqrt GM factor */
        public static double OMEGA = 7.2921151467E-5;     /* WGS earth's ephemeris rotation rate */


        public static int GPSWeek = 0;

        /// <summary>
        /// 记录最近的GPS卫星周数
        /// </summary>
        private int CurWeek=0;
        #endregion

        /// <summary>
        /// Receive buffer shared by ParseByte, ParseByteArray and decode; bytes 0 to _datalength -
        /// 1 are valid. It is cut to its last 1000 bytes whenever the count passes 4800. decode
        /// also shifts the remainder to the front each time a frame is consumed, so a stored
        /// position is only meaningful between those moves.
        /// </summary>
        private byte[] _data = new byte[6000];
        /// <summary>
        /// 标记OPUS_SingleSate是单星单频还是多星单频或多频
        /// 新的OPUS单星单频是BASE_644，BASE_646，BASE_648（GPS）和BASE_764（GLONASS）
        /// </summary>
        private bool isSingleSateSingleFreq = true;
        /// <summary>
        /// Count of valid bytes at the front of _data. Every append, trim and frame removal updates
        /// it.
        /// </summary>
        private int _datalength = 0;//基准站数据block长

        /// <summary>
        /// 1004观测文件解算完毕
        /// </summary>
        public bool _bIs_1004Finished = false;
        /// <summary>
        /// GPS广播星历解算完毕
        /// </summary>
        public bool _bIs_GPSNavFinished = false;
        /// <summary>
        /// GLONASS广播星历解算完毕
        /// </summary>
        public bool _bIs_GLONavFinished = false;
        /// <summary>
        /// 北斗星历解算
        /// </summary>
        public bool _bIs_BDSNavFinished = false;
        /// <summary>
        /// 基准站位置列表
        /// </summary>
        private List<double[]> PosXYZlist = new List<double[]>();
        /// <summary>
        /// 1005基准站固定坐标解算完毕
        /// </summary>
        public bool _bIs_1005Finished = false;

        /// <summary>
        /// GPS电离层参数TOT解算完毕
        /// </summary>
        public bool _bIs_ION_Finished = false;
        /// <summary>
        /// 基准站ID
        /// </summary>
        public int StationID;

        /// <summary>
        /// Body length of the frame found at index, read by decode from the two bytes after the
        /// message ID. Header, body and four trailing bytes must all be buffered before ParseBody
        /// runs.
        /// </summary>
        private int _MsgLength = 0;

        /// <summary>
        /// Ionospheric and UTC parameter sets from message 94, oldest first. Message 65 copies
        /// LeapSeconds from the first entry, so emptying this list through GetIONdatas also removes
        /// that source until another message 94 arrives.
        /// </summary>
        private List<NFileHeader> IONs = new List<NFileHeader>();//GPS导航电文的头文件
        private List<CFileHeader> CMPIONs = new List<CFileHeader>();//北斗导航电文的头文件

        /// <summary>
        /// Finished epochs waiting for GetGNSSEpochdatas. An epoch lands here only when a message
        /// with a later time replaces epochGNSSObs.
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();//多历元观测值
        /// <summary>
        /// GPS ephemerides from message 95 in arrival order. Every accepted message 95 adds an
        /// entry, including repeats of the same broadcast.
        /// </summary>
        private List<NavData> GPSNavs = new List<NavData>();//保存GPS电文历史
        /// <summary>
        /// GLONASS records from message 65. The list doubles as the history that the repeat and
        /// overlap checks search, so GetGLONdatas emptying it lets an already seen record be
        /// accepted again.
        /// </summary>
        private List<GLONav> GLONavs = new List<GLONav>();//保存GLO电文历史
        /// <summary>
        /// BDS ephemerides from message 35. Like GLONavs, it is both the output queue and the
        /// history that the repeat checks search, and GetCMPNdatas empties it.
        /// </summary>
        private List<CMPNav> CMPNavs = new List<CMPNav>();//保存CMP电文历史

        /// <summary>
        /// 当个历元GNSS观测值
        /// </summary>
        public EpochObserv EpochGNSSObs { get => epochGNSSObs; set => epochGNSSObs = value; }

        /// <summary>
        /// Epoch being assembled from GPS, GLONASS and BDS observation messages that share its
        /// time. It stays here until a message with a later time arrives, so the newest epoch is
        /// returned only by GetRemainGNSSEpochdatas. Message 65 also takes its EpochTime as the
        /// reference time for GLONASS records.
        /// </summary>
        private EpochObserv epochGNSSObs=null;

       
        /// <summary>
        /// BDS satellites collected across the per-frequency messages 36 of one epoch. A satellite
        /// enters on its B1 message, and later bands fill its other fields. The list is emptied
        /// when the last frequency message, by the header's count, is turned into an epoch.
        /// </summary>
        private List< CmpObsev> cmpObsList = new List<CmpObsev>();


        /// <summary>
        /// 获取GPS广播星历头文件
        /// </summary>
        /// <returns></returns>
        public NFileHeader[] GetIONdatas()
        {

            // Snapshot then clear: the array holds everything queued since the last call. The flag
            // drops, so a caller polling _bIs_ION_Finished sees true again only after a new
            // message 94.
            NFileHeader[] IFH = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return IFH;
        }

        /// <summary>
        /// 获取GNSS观测数据，多历元
        /// </summary>
        /// <returns></returns>
        public EpochObserv[] GetGNSSEpochdatas()
        {

            // Returns only completed epochs. The epoch still in epochGNSSObs stays pending because
            // a later message may add another system to it.
            EpochObserv[] result = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return result;
        }

        /// <summary>
        /// 获取剩余的1004数据，把最后一个解算的
        /// </summary>
        /// <returns></returns>
        public EpochObserv[] GetRemainGNSSEpochdatas()
        {
            // Moves the pending epoch into the queue first, so this call returns everything,
            // including the last epoch. Afterwards no epoch is pending, and the next observation
            // message opens a fresh one.
            if (epochGNSSObs!=null)
            {
                GNSSObservs.Add(epochGNSSObs);
            }
            EpochObserv[] result = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            epochGNSSObs = null;
            _bIs_1004Finished = false;
            return result;
        }

        /// <summary>
        /// 获取电文数据
        /// </summary>
        /// <returns></returns>
        public NavData[] GetGPSNdatas()
        {

            // Same snapshot-and-clear pattern as GetIONdatas; entries returned here are no longer
            // held by the decoder.
            NavData[] NF = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return NF;
        }
        /// <summary>
        /// 获取GLO的数据
        /// </summary>
        /// <returns></returns>
        public GLONav[] GetGLONdatas()
        {

            // Emptying GLONavs also drops the history that message 65 searches for repeats. After
            // this call, a record with the same satellite and time is accepted again.
            GLONav[] NF = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return NF;
        }

        public CMPNav[] GetCMPNdatas()
        {

            // Same clearing pattern. As with GLONASS, the BDS repeat checks in message 35 only see
            // records queued since this method was last called.
            CMPNav[] NF = CMPNavs.ToArray();
            CMPNavs.Clear();
            _bIs_BDSNavFinished = false;
            return NF;
        }

        /// <summary>
        /// 获取基准站固定坐标位置
        /// </summary>
        /// <returns></returns>
        public List<double[]> GetStationPosList()
        {
            // The list is copied before clearing, so later decoding does not change the caller's
            // list. The arrays inside are the same objects.
            List<double[]> result = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return result;
        }


        /// <summary>
        /// 每次收到一个字节就进行解码
        /// </summary>
        /// <param name="ReadByt"></param>
        public void ParseByte(byte ReadByt)
        {
            // Appends one byte and runs a full decode pass. After every call at most 4800 bytes
            // remain, so the next write always fits in the 6000-byte buffer.
            _data[_datalength] = ReadByt;
            _datalength++;
            if (_datalength > 4800)
            {
                // Keeps only the newest 1000 bytes and drops older ones, even if they hold part of
                // a frame. Example: with 4801 bytes, keepStart is 3801, and bytes 3801..4800 move
                // to 0..999. stindex is reset because every stored position has shifted.
                int keepStart = _datalength - 1000;
                for (int i = 0; i < 1000; i++)
                {
                    _data[i] = _data[keepStart + i];
                    _datalength = 1000;
                    stindex = 0;
                }
            }
            // decode rescans from the buffer front, so a frame is parsed as soon as its last
            // trailing byte arrives.
            decode();
        }

        /// <summary>
        /// 每次收到包含参考站的1个数据片内容进行解码，得到GPS对应的电文和观测值
        /// </summary>
        /// <param name="ReadByts"></param>
        public void ParseByteArray(byte[] ReadByts, int start, int length)
        {
            // offset counts the bytes of the input range already copied. The loop repeats until
            // all length bytes from start have been buffered and decoded.
            int offset = 0;
            do
            {
                // Copies no more than the free space in _data. Example: with 4500 bytes held and
                // 1200 arriving, count is min(1200, 1500) = 1200. That leaves 5700 bytes, which
                // the trim below cuts to the last 1000 before decode runs.
                int count = Math.Min(length - offset, _data.Length - _datalength);
                for (int i = 0; i < count; i++)
                {
                    _data[_datalength] = ReadByts[start + offset + i];
                    _datalength++;
                }
                offset += count;
                // Same trim as ParseByte. It runs after copying and before decode, so when a large
                // chunk pushes the count past 4800, only its last 1000 bytes reach decode.
                if (_datalength > 4800)
                {
                    int keepStart = _datalength - 1000;
                    for (int i = 0; i < 1000; i++)
                    {
                        _data[i] = _data[keepStart + i];
                        _datalength = 1000;
                        stindex = 0;
                    }
                }
                // One decode pass per copied chunk. When the input fits in the free space, this is
                // a single pass for the whole range.
                decode();
            } while (offset < length);
        }

        /// <summary>  
        /// 解码  
        /// </summary>  
        public int decodeState = 0;

        /// <summary>
        /// Start of the current scan within _data. It is reset to 0 when data moves; otherwise it
        /// is set one past a rejected position.
        /// </summary>
        private int stindex = 0;
        /// <summary>
        /// Position of the candidate frame header. ParseBody reads the ID, length, body and
        /// checksum relative to it, so it must point at a complete frame when ParseBody runs.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Scans _data for frames. A frame is four sync bytes, a 2-byte message ID, a 2-byte body
        /// length, the body, then four trailing bytes whose first two hold the checksum. When
        /// ParseBody accepts a complete frame, everything up to its end is removed, including bytes
        /// skipped before it, and the scan restarts at 0. A rejected frame stays in place and the
        /// scan moves on one byte.
        /// </summary>
        private void decode()
        {
            // Every pass starts at the buffer front, so bytes skipped on an earlier pass are
            // checked again.
            stindex = 0;
            index = 0;
            index = stindex;
            // Stops eight bytes short of the end so the header's ID and length fields can be read
            // without passing _datalength.
            while (index < _datalength - 8)
            {
                //查找数据头  
                if ((_data[index + 0] == 0x24) && (_data[index + 1] == 0x42) && (_data[index + 2] == 0x49) && (_data[index + 3] == 0x4E))
                {
                    // decodeState only records that a header has been seen; it is set to 1 and
                    // never reset here.
                    decodeState = 1;
                    UInt16 MsgID = (System.BitConverter.ToUInt16(_data, index + 4));
                    // BitConverter follows the host's byte order, so on little-endian hosts the
                    // low byte of each field comes first.
                    _MsgLength = BitConverter.ToUInt16(_data, index + 6);

                    // Header, body and the four trailing bytes must all be buffered; otherwise the
                    // pass ends and the frame is retried after more bytes arrive. Example: a
                    // header at 10 with length 300 needs at least 10 + 8 + 300 + 4 = 322 bytes
                    // held.
                    if (_datalength < index + 8 + _MsgLength + 4)
                        break;

                    // ParseBody returns true whenever the checksum matches. That includes IDs with
                    // no case and bodies of the wrong size for their case, so those frames are
                    // consumed too.
                    if (this.ParseBody())
                    {
                        // Example: a frame at index 3 with a 20-byte body ends at 3 + 8 + 20 + 4 =
                        // 35. Bytes from 35 onward move to 0 and 35 is subtracted from
                        // _datalength, which discards bytes 0..2 along with the frame.
                        int endindex = index + 8 + _MsgLength + 4;
                        for (int i = 0; i < _datalength - endindex; i++)
                            _data[i] = _data[endindex + i];

                        // Zeroes the vacated tail so old frame bytes do not linger past
                        // _datalength.
                        for (int i = (_datalength - endindex); i < _datalength; i++)
                            _data[i] = 0x00;
                        _datalength -= endindex;

                        stindex = 0;
                        // With eight or fewer bytes left no header can be read, so the pass ends.
                        if (_datalength <= 8) break;
                        // Set to -1 so the index++ below restarts the scan at position 0 of the
                        // shifted buffer.
                        index = stindex - 1;
                    }

                    else
                    {
                        // A checksum mismatch or a refused duplicate lands here. The frame stays
                        // in the buffer and the scan resumes at the next byte, so a sync pattern
                        // inside its body can still be picked up.
                        stindex = index + 1;
                    }
                }
                else
                {
                    stindex = index + 1;
                }
                index++;
            }
        }

        /// <summary>
        /// 解算基准站数据
        /// </summary>
        private bool ParseBody()
        {

            // Re-reads the header that decode already checked. The checksum sits straight after
            // the body, in the first two of the four trailing bytes; the other two bytes are not
            // read.
            UInt16 id = System.BitConverter.ToUInt16(_data, index + 4);
            UInt16 length = System.BitConverter.ToUInt16(_data, index + 6);
            UInt16 checksum = System.BitConverter.ToUInt16(_data, index + 8 + length);

            Byte[] m_Bodydata;
            // The body is copied out so every case can address its fields from offset 0.
            m_Bodydata = new byte[length];
            Array.Copy(_data, index + 8, m_Bodydata, 0, length);

            List<GpsObsev> gpsOBVList = null;
            List<GlonassObsev> GlonassOBVList = null;
            GpsObsev gps = null;
            GlonassObsev glo = null;
            Observ gpsobs = null;//基准站
            GloOneObserv glonassobs = null;
            CmpOneObserv cmpobs = null;
            int i = 0;
            // The checksum is the sum of all body bytes, cut to 16 bits. Example: a body of 0xFF
            // and 0x02 sums to 257, which is 0x0101.
            int checksum2 = CSIcheckSum(m_Bodydata) & 0xFFFF;
            #region 变量定义
            UInt16 week = 0;
            double second = 0;
            int k = 0;
            UInt32 h1 = 0, h2 = 0, h3 = 0;
            int v = 0;
            double epochnumber = 0;

            bool flag = false;



            short prn = 0;
            double signalToNoise = 0;
            double[] L1energy = new double[3], PseudoR1 = new double[3], PsuedoPhase1 = new double[3], DoppSignL1 = new double[3];
            int[] lockloss1 = new int[3];

            //
            GPStime glotimer = new GPStime();
            GPStime tor = new GPStime();
            GPStime refer = new GPStime();

           
            #endregion

            #region 解算
            // Only frames whose sum matches are decoded and reported as consumed. A mismatch
            // returns false, so decode keeps scanning past this header.
            if (checksum2 == checksum)
            {
                // Each case checks the body length first. When the body is not the size its
                // offsets assume, the case is left and the method still returns true.
                switch (id)
                {
                    case 94://BASE_ION电离层参数
                        {
                            // Eight ionospheric doubles, two UTC doubles, a 4-byte UTC time and a
                            // 2-byte UTC week fill exactly bytes 0 to 85.
                            if (length < 86) break;
                            double a0 = BitConverter.ToDouble(m_Bodydata, 0);
                            double a1 = BitConverter.ToDouble(m_Bodydata, 8);
                            double a2 = BitConverter.ToDouble(m_Bodydata, 16);
                            double a3 = BitConverter.ToDouble(m_Bodydata, 24);
                            double b0 = BitConverter.ToDouble(m_Bodydata, 32);
                            double b1 = BitConverter.ToDouble(m_Bodydata, 40);
                            double b2 = BitConverter.ToDouble(m_Bodydata, 48);
                            double b3 = BitConverter.ToDouble(m_Bodydata, 56);
                            double utc_a0 = BitConverter.ToDouble(m_Bodydata, 64);
                            double utc_a1 = BitConverter.ToDouble(m_Bodydata, 72);
                            UInt32 utc_tow = BitConverter.ToUInt32(m_Bodydata, 80);
                            UInt16 utc_wk = BitConverter.ToUInt16(m_Bodydata, 84);

                            NFileHeader nf = new NFileHeader();
                            nf.A0 = a0;
                            nf.A1 = a1;
                            nf.A2 = a2;
                            nf.A3 = a3;
                            nf.B0 = b0;
                            nf.B1 = b1;
                            nf.B2 = b2;
                            nf.B3 = b3;
                            nf.UTC_A0 = utc_a0;
                            nf.UTC_A1 = utc_a1;
                            nf.UTC_T = utc_tow;
                            nf.UTC_W = utc_wk;
                            //元数据
                            IONs.Add(nf);//电离层参数
                            // Signals a new entry in IONs; GetIONdatas clears the flag again.
                            _bIs_ION_Finished = true;
                        }
                        break;
                    case 96://BASE_OBS_U2I
                        {
                            // Needs 300 bytes: a 12-byte header and 12 satellite slots of 24 bytes
                            // each.
                            if (length < 12 + 12 * 24) break;
                            // The header holds the week at offset 2 and the second of the week as
                            // a double at offset 4.
                            week = System.BitConverter.ToUInt16(m_Bodydata, 2);//数据头
                            second = System.BitConverter.ToDouble(m_Bodydata, 4);
                            // Rounds the second to milliseconds so epochs from different messages
                            // compare equal. Example: 345600.0004 becomes floor(345600000.4 + 0.5)
                            // / 1000 = 345600.0.
                            second = Math.Floor(second * 1000 + 0.5) / 1000;
                            //记录GPS周数
                            if (week > CurWeek)
                            {
                                // CurWeek keeps the largest week seen in messages 96 and 76.
                                // Message 95 uses it to settle GPS ephemeris weeks that are
                                // ambiguous by multiples of 1024.
                                CurWeek = week;
                            }
                            gpsOBVList = new List<GpsObsev>();
                            gpsOBVList.Clear();
                            for (k = 0; k < 12; ++k)
                            {
                                // Each slot starts with a one-byte PRN. Slots with PRN 0 or above
                                // 32 are skipped, so only filled GPS slots become observations.
                                prn = m_Bodydata[12 + k * 24 + 0];
                                if (prn > 0 && prn <= 32)
                                {
                                    L1energy[0] = m_Bodydata[12 + k * 24 + 1];


                                    // Pseudorange is a double at slot offset 8. Phase is a double
                                    // at offset 16, divided by a fixed factor before being stored
                                    // as L1.
                                    double truePR1 = (System.BitConverter.ToDouble(m_Bodydata, 12 + k * 24 + 8));
                                    double PhaseL1TEMP = (System.BitConverter.ToDouble(m_Bodydata, (12 + k * 24 + 16))) / 0.190293672798365;

                                    // Converts the one-byte signal value to decibels as
                                    // 10·log10(0.8192·raw). Example: raw 100 gives 10·log10(81.92)
                                    // ≈ 19.13; raw 0 gives negative infinity.
                                    L1energy[0] = 10.0 * Math.Log(0.8192 * L1energy[0]) / Math.Log(10);
                                    gps = new GpsObsev();
                                    gps.Prn = prn;
                                    gps.L1 = PhaseL1TEMP;
                                    gps.S1 = L1energy[0];
                                    gps.C1 = truePR1;
                                    gpsOBVList.Add(gps);
                                }
                            }
                            // Builds the GPS part of an epoch from all valid slots. An empty list
                            // adds nothing to the epoch state.
                            gpsobs = new Observ();
                            gpsobs.Gpstime = new GPStime(week, second);
                            gpsobs.GpsObsevN = gpsOBVList.ToArray();
                            gpsobs.obsnum = gpsobs.GpsObsevN.Length;

                            if (gpsobs.GpsObsevN.Length != 0)
                            {
                                if (epochGNSSObs != null)
                                {
                                    // Time difference to the pending epoch, rounded to 0.01 s.
                                    // Zero replaces that epoch's GPS part. A positive value queues
                                    // the pending epoch, raises _bIs_1004Finished and starts a new
                                    // one. A negative value, meaning an older message, is dropped.
                                    // Example: with the pending epoch at 100.00 s, messages at
                                    // 100.004, 101.0 and 99.0 give 0, 1 and -1.
                                    double sec2 = Math.Round(gpsobs.Gpstime - epochGNSSObs.EpochTime, 2);
                                    if (sec2 == 0)
                                    {
                                        epochGNSSObs.Gps = gpsobs;
                                    }
                                    else if (sec2 > 0)
                                    {
                                        GNSSObservs.Add(epochGNSSObs);
                                        _bIs_1004Finished = true;
                                        epochGNSSObs = new EpochObserv();
                                        epochGNSSObs.EpochTime = new GPStime(week, second);
                                        epochGNSSObs.Gps = gpsobs;
                                    }
                                }
                                else
                                {
                                    // First observation since start or since
                                    // GetRemainGNSSEpochdatas: it opens the pending epoch.
                                    epochGNSSObs = new EpochObserv();
                                    epochGNSSObs.EpochTime = new GPStime(week, second);
                                    epochGNSSObs.Gps = gpsobs;
                                }
                            }

                        }
                        break;
                    case 95://BASE_EPH_US2
                        {
                            // Needs 127 bytes, because the last field read, Idot, uses bytes 125
                            // and 126.
                            if (length < 127) break;
                            // With satellite ID 0 nothing is stored, but the frame still counts as
                            // consumed.
                            UInt16 SvID = System.BitConverter.ToUInt16(m_Bodydata, 0);
                            if (SvID != 0)
                            {
                                UInt16 sn = 0;
                                int WN = 0;
                                int rawField = 0, highPart = 0;
                                double SISAI = 0;
                                // Takes bits 13 to 29 of the 32-bit word at offset 15 (mask
                                // 0x3FFFE000) and multiplies by 6. The result serves below as the
                                // reference second for choosing toe's week.
                                SISAI = ((System.BitConverter.ToUInt32(m_Bodydata, 15) & 1073733632) >> 13) * 6.0;
                                sn = System.BitConverter.ToUInt16(m_Bodydata, 18);
                                // Bits 4 to 13 of the word at offset 18 (mask 0x3FF0) give a
                                // 10-bit week. 1024 is added, then adjgpsweek moves it to the
                                // 1024-week cycle nearest the clock's current week.
                                WN = (ushort)(((sn & 16368) >> 4));
                                WN += 1024;
                                WN = adjgpsweek(WN);
                                rawField = Change(m_Bodydata, 36, 4);

                                // Change pulls bit fields out of the packed body; see Change for
                                // the widths. Here case 1 gives a signed 8-bit value, scaled by
                                // 2^-55.
                                rawField = Change(m_Bodydata, 42, 1);
                                double af0 = (rawField) / Math.Pow(2.0, 55);


                                // Case 2 yields a signed 16-bit value, scaled by 2^-43.
                                rawField = Change(m_Bodydata, 40, 2);
                                double af1 = (rawField) / Math.Pow(2.0, 43);

                                // Builds a signed 22-bit value. The low 6 bits of byte 47,
                                // sign-extended through the sbyte cast, form the top part:
                                // shifting by 2 and then multiplying by 16384 places them at bit
                                // 16. The 16-bit word at offset 45 supplies the low part, and the
                                // sum is scaled by 2^-31.
                                sbyte ByteTemp = (sbyte)m_Bodydata[47];
                                sn = (System.BitConverter.ToUInt16(m_Bodydata, 45));
                                double af2 = (sbyte)((ByteTemp & 0x3f) << 2) * 256 * 64 + sn;
                                af2 /= (Math.Pow(2.0, 31));

                                // IODE is the 8-bit field in bits 6 to 13 of the word at offset 58
                                // (mask 0x3FC0).
                                sn = (System.BitConverter.ToUInt16(m_Bodydata, 58));
                                sn = (ushort)((sn & 16320) >> 6);
                                double IODE = sn;

                                // The remaining orbit terms follow one pattern. 16-bit terms come
                                // from Change case 2. 32-bit terms join a signed 8-bit top from
                                // case 1, shifted left 24, with a 24-bit lower part from case 3,
                                // before scaling.
                                rawField = Change(m_Bodydata, 56, 2);
                                double C_rs = rawField / Math.Pow(2.0, 5);

                                rawField = Change(m_Bodydata, 61, 2);
                                double AN = rawField / Math.Pow(2.0, 43) * Math.PI;

                                // Example: a top byte of -1 and a lower part of 0x800000 give
                                // -16777216 + 8388608 = -8388608, which is then multiplied by pi /
                                // 2^31.
                                rawField = Change(m_Bodydata, 60, 1);
                                highPart = rawField << 24;
                                rawField = Change(m_Bodydata, 64, 3);
                                double M0 = (highPart + rawField) / Math.Pow(2.0, 31) * Math.PI;

                                rawField = Change(m_Bodydata, 69, 2);
                                double C_uc = rawField / Math.Pow(2.0, 29);

                                rawField = Change(m_Bodydata, 68, 1);
                                highPart = rawField << 24;
                                rawField = Change(m_Bodydata, 72, 3);
                                double e = (highPart + rawField) / Math.Pow(2.0, 33);

                                rawField = Change(m_Bodydata, 77, 2);
                                double C_us = rawField / Math.Pow(2.0, 29);

                                // The square root of the semi-major axis is unsigned. Its top 8
                                // bits come from bits 6 to 13 of the word at offset 76 without
                                // sign extension, and the uint cast keeps a set top bit positive
                                // before scaling by 2^-19.
                                sn = (System.BitConverter.ToUInt16(m_Bodydata, 76));
                                sn = (ushort)(((sn & 16320) >> 6));
                                highPart = sn << 24;
                                v = Change(m_Bodydata, 80, 3);
                                double sqrA = (((uint)(highPart + v)) / Math.Pow(2.0, 19));


                                // toe is a 16-bit count of 16-second units. Change case 2 yields a
                                // signed value, and the ushort cast makes it 0..65535. Example:
                                // 21600 gives 345600.
                                sn = (ushort)Change(m_Bodydata, 85, 2);
                                double toe = sn * 16;
                                double t_oe = toe;

                                // Moves toe's week when toe lies more than half of 604800 seconds
                                // from the reference second. Example: with reference 600000 and
                                // toe 7200, 7200 < 297600, so WN grows by one and the reference
                                // moves back 604800 into the same week.
                                if (toe < SISAI - 302400.0)
                                {
                                    WN++;
                                    SISAI -= 302400 * 2;
                                }
                                else
                                {
                                    if (toe > SISAI + 302400.0)
                                    {
                                        WN--;
                                        SISAI += 302400 * 2;
                                    }
                                }
                                // If WN trails the largest observed week by an exact positive
                                // multiple of 1024, the observed week is used. Example: CurWeek
                                // 2350 and WN 1326 differ by 1024, so WN becomes 2350.
                                if (((CurWeek - WN) % 1024 == 0) && (CurWeek > WN))
                                {
                                    WN = CurWeek;
                                }

                                rawField = Change(m_Bodydata, 97, 2);
                                double C_ic = rawField / Math.Pow(2.0, 29);

                                rawField = Change(m_Bodydata, 96, 1);
                                highPart = rawField << 24;
                                rawField = Change(m_Bodydata, 100, 3);
                                double OMEGA0 = (highPart + rawField) / Math.Pow(2.0, 31) * Math.PI;

                                rawField = Change(m_Bodydata, 105, 2);
                                double C_is = rawField / Math.Pow(2.0, 29);

                                rawField = Change(m_Bodydata, 104, 1);
                                highPart = rawField << 24;
                                rawField = Change(m_Bodydata, 108, 3);
                                double incl = (highPart + rawField) / Math.Pow(2.0, 31) * Math.PI;

                                rawField = Change(m_Bodydata, 113, 2);
                                double C_rc = rawField / 32.0;

                                rawField = Change(m_Bodydata, 112, 1);
                                highPart = rawField << 24;
                                rawField = Change(m_Bodydata, 116, 3);
                                double omega = (highPart + rawField) / Math.Pow(2.0, 31) * Math.PI;

                                // Omega dot is a signed 24-bit value. Bits 6 to 23 of the 32-bit
                                // word at offset 120 (mask 0xFFFFC0) give the low 18 bits. The low
                                // 6 bits of byte 123, sign-extended, go above them: shifting by 2
                                // and then multiplying by 65536 places them at bit 18.
                                ByteTemp = (sbyte)m_Bodydata[123];
                                rawField = (System.BitConverter.ToInt32(m_Bodydata, 120));
                                rawField = (rawField & 16777152) >> 6;
                                double Omega_Dot = ((sbyte)((ByteTemp & 0x3f) << 2) * 256 * 256 + rawField) / Math.Pow(2.0, 43) * Math.PI;


                                // Idot is a signed 14-bit value. Byte 125 forms the low 8 bits,
                                // and the low 6 bits of byte 126, sign-extended, sit above them at
                                // bit 8.
                                ByteTemp = (sbyte)m_Bodydata[126];
                                rawField = m_Bodydata[125];
                                double Idot = ((sbyte)((ByteTemp & 0x3f) << 2) * 64 + rawField) / Math.Pow(2.0, 43) * Math.PI;
                                // lToc receives toe's value, and both the week fields and
                                // referenceTime use the adjusted WN.
                                NavData gpsnf = new NavData();
                                gpsnf.ulPRN = SvID;
                                gpsnf.dIdot = Idot;
                                gpsnf.iIODE = (int)IODE;
                                gpsnf.lToc = t_oe;
                                gpsnf.lWeek = WN;
                                gpsnf.dAf2 = af0;
                                gpsnf.dAf1 = af1;
                                gpsnf.dAf0 = af2;
                                gpsnf.dCrs = C_rs;
                                gpsnf.dDlta_N = AN;
                                gpsnf.dM0 = M0;
                                gpsnf.dCuc = C_uc;
                                gpsnf.dE = e;
                                gpsnf.dCus = C_us;
                                gpsnf.dSqr_A = sqrA;
                                gpsnf.lToe = toe;
                                gpsnf.dCic = C_ic;
                                gpsnf.dOmega = OMEGA0;
                                gpsnf.dCis = C_is;
                                gpsnf.dI = incl;
                                gpsnf.dCrc = C_rc;
                                gpsnf.dW = omega;
                                gpsnf.dOmegaDot = Omega_Dot;
                                gpsnf.ulRefWeek = (ulong)WN;
                                // referenceTime joins the settled week with toe, in seconds of
                                // that week.
                                gpsnf.referenceTime = new GPStime((int)gpsnf.ulRefWeek, gpsnf.lToe);
                                _bIs_GPSNavFinished = true;
                                GPSNavs.Add(gpsnf);


                            }
                        }
                        break;
                    case 76://司南双频和D2I格式
                        // Message 76 is decoded only at its full 448 bytes. After a 16-byte
                        // header, the body holds 12 second-frequency blocks of 12 bytes at 16, 15
                        // L1 blocks of 12 bytes at 160, and 15 four-byte satellite words at 340.
                        if (length == 448)//司南双频
                        {
                            isSingleSateSingleFreq = false;

                            // Here the second is a double at offset 0 and the week is at offset 8,
                            // the reverse of message 96. The second is again rounded to
                            // milliseconds.
                            second = System.BitConverter.ToDouble(m_Bodydata, 0);
                            second = Math.Floor(second * 1000 + 0.5) / 1000;
                            week = System.BitConverter.ToUInt16(m_Bodydata, 8);
                            //记录GPS周数
                            if (week > CurWeek)
                            {
                                CurWeek = week;
                            }

                            k = 0;
                            v = 16;

                            gpsOBVList = new List<GpsObsev>();
                            gpsOBVList.Clear();
                            for (k = 0; k < 15; ++k)
                            {
                                // Each satellite word keeps the PRN in its low 8 bits and a coarse
                                // range count from bit 13 upward. PRNs 1 to 32 are accepted.
                                h1 = System.BitConverter.ToUInt32(m_Bodydata, v + 324 + 4 * k);
                                prn = (short)(h1 & 0xff);
                                if ((0 < prn && prn < 33))
                                {
                                    // The coarse count is in units of 256, so the 16-bit fine
                                    // field added below, counting 1/256 units, covers one 256
                                    // step. Example: count 78125 gives 20000000, and a fine field
                                    // of 51200 adds 200, for 20000200.
                                    epochnumber = (h1 >> 13) * 256.0;
                                    h1 = System.BitConverter.ToUInt32(m_Bodydata, v + 144 + 12 * k);
                                    h2 = System.BitConverter.ToUInt32(m_Bodydata, v + 4 + 144 + 12 * k);
                                    h3 = System.BitConverter.ToUInt32(m_Bodydata, v + 8 + 144 + 12 * k);
                                    // The low 12 bits of the first word hold the signal count. A
                                    // count of 0 stays 0; any other count becomes
                                    // 10·log10(0.1024·count) + 30. Example: 400 gives
                                    // 10·log10(40.96) + 30 ≈ 46.12.
                                    signalToNoise = (int)(h1 & 0xfff);
                                    if (signalToNoise == 0)
                                        L1energy[0] = 0;
                                    else
                                        L1energy[0] = 10.0 * Math.Log10(0.1024 * signalToNoise) + SNR2CN0_L1;
                                    lockloss1[0] = 0;
                                    lockloss1[0] |= (((int)(h1 >> 12) & 0x7) != 0) ? 2 : 0;
                                    // Bit 0 of the second word must be set for the L1 data to be
                                    // used. Otherwise the satellite is left out entirely,
                                    // including its second frequency.
                                    flag = ((int)(h2 & 0x1) != 0);
                                    if (flag)
                                    {
                                        // The Doppler magnitude is bits 1 to 23 of the second word
                                        // divided by 512, with bit 24 as the sign. Example: a
                                        // magnitude of 1024000 gives 2000.0.
                                        DoppSignL1[0] = ((int)(h2 >> 1) & 0x7fffff) / 512.0;
                                        if (((h2 >> 24) & 0x1) == 1) DoppSignL1[0] = -DoppSignL1[0];

                                        PseudoR1[0] = epochnumber + ((h3 & 0xffff) / 256.0);
                                        // Phase is rebuilt in two parts. The integer multiple of
                                        // 8192 cycles comes from the pseudorange divided by a
                                        // fixed factor. The position inside that block comes from
                                        // 23 bits: bits 25 to 31 of the second word plus bits 16
                                        // to 31 of the third shifted down 7, divided by 2^19. This
                                        // gives 0 to just under 8192 cycles in steps of 1/1024.
                                        PsuedoPhase1[0] = Math.Floor(PseudoR1[0] / 0.19029367279836487 / 8192.0) * 8192.0;
                                        PsuedoPhase1[0] += ((h2 & 0xfe000000) + ((h3 & 0xffff0000) >> 7)) / 524288.0;
                                        // If the rebuilt phase strays more than 4096 cycles from
                                        // the range-derived value, it moves by one 8192 block.
                                        // Example: the range gives 105005000 cycles and the floor
                                        // block is 104996864. A fraction of 100 yields 104996964,
                                        // which is 8036 below, so 8192 is added for 105005156.
                                        if (PsuedoPhase1[0] - PseudoR1[0] / 0.19029367279836487 < -4096.0)
                                            PsuedoPhase1[0] += 8192.0;
                                        else if (PsuedoPhase1[0] - PseudoR1[0] / 0.19029367279836487 > 4096.0)
                                            PsuedoPhase1[0] -= 8192.0;

                                        // Only the first 12 satellite slots have a
                                        // second-frequency block. Slots 12 to 14 report zeros for
                                        // P2, L2, D2 and S2.
                                        if (k < 12)
                                        {
                                            h1 = System.BitConverter.ToUInt32(m_Bodydata, v + 0 + 12 * k);
                                            h2 = System.BitConverter.ToUInt32(m_Bodydata, v + 4 + 12 * k);
                                            h3 = System.BitConverter.ToUInt32(m_Bodydata, v + 8 + 12 * k);
                                            signalToNoise = (h1 & 0xfff);
                                            if (signalToNoise == 0)
                                                L1energy[1] = 0;
                                            else
                                                L1energy[1] = 10.0 * Math.Log10(0.1164 * signalToNoise) + SNR2CN0_L2;

                                            lockloss1[1] = 0;
                                            lockloss1[1] |= (((int)(h1 >> 12) & 0x7) != 0) ? 2 : 0;
                                            flag = ((int)(h2 & 0x1) != 0);
                                            DoppSignL1[1] = ((int)(h2 >> 1) & 0x7fffff) / 512.0;
                                            if (((h2 >> 24) & 0x1) == 1) DoppSignL1[1] = -DoppSignL1[1];
                                            // The second-frequency fine range is read on its own.
                                            // A zero field leaves both P2 and L2 at 0.
                                            PseudoR1[1] = ((int)(h3 & 0xffff)) / 256.0;
                                            if (PseudoR1[1] != 0)
                                            {
                                                PseudoR1[1] += epochnumber;
                                                // The coarse count is shared with L1, so the second
                                                // range is moved by 256 when it sits more than 128
                                                // from the L1 range. Example: L1 at 20000200 and a
                                                // fine value of 10 give 20000010, which is 190
                                                // below, so it becomes 20000266.
                                                if (PseudoR1[1] - PseudoR1[0] < -128.0)
                                                    PseudoR1[1] += 256.0;
                                                else if (PseudoR1[1] - PseudoR1[0] > 128.0)
                                                    PseudoR1[1] -= 256.0;

                                                // Same two-part phase rebuild as L1, with this
                                                // band's own fixed divisor.
                                                PsuedoPhase1[1] = Math.Floor(PseudoR1[1] / 0.24421021342456825 / 8192.0) * 8192.0;
                                                PsuedoPhase1[1] += ((h2 & 0xfe000000) + ((h3 & 0xffff0000) >> 7)) / 524288.0;
                                                if (PsuedoPhase1[1] - PseudoR1[1] / 0.24421021342456825 < -4096.0)
                                                    PsuedoPhase1[1] += 8192.0;
                                                else if (PsuedoPhase1[1] - PseudoR1[1] / 0.24421021342456825 > 4096.0)
                                                    PsuedoPhase1[1] -= 8192.0;
                                            }
                                            else
                                                PsuedoPhase1[1] = 0.0;
                                        }

                                        gps = new GpsObsev();
                                        gps.Prn = prn;
                                        gps.C1 = (PseudoR1[0] == 0.0) ? 0.0 : (PseudoR1[0]);
                                        gps.L1 = (PsuedoPhase1[0] == 0.0) ? 0.0 : (PsuedoPhase1[0]);
                                        // Doppler values are stored with their sign flipped.
                                        gps.D1 = -DoppSignL1[0];
                                        gps.S1 = L1energy[0];
                                        if (k < 12)
                                        {
                                            gps.P2 = (PseudoR1[1] == 0.0) ? 0.0 : (PseudoR1[1]);
                                            gps.L2 = (PsuedoPhase1[1] == 0.0) ? 0.0 : (PsuedoPhase1[1]);
                                            gps.D2 = -DoppSignL1[1];
                                            gps.S2 = L1energy[1];
                                        }
                                        else
                                        {
                                            gps.P2 = 0.0;
                                            gps.L2 = 0.0;
                                            gps.D2 = 0.0;
                                            gps.S2 = 0.0;
                                        }
                                        if (gps != null)
                                            gpsOBVList.Add(gps);
                                    }
                                }

                            }
                            //基准站
                            if ((gpsOBVList != null) && (gpsOBVList.Count != 0))
                            {
                                // Merged into the pending epoch by the same 0.01 s time rule as
                                // message 96.
                                gpsobs = new Observ();
                                gpsobs.Gpstime = new GPStime(week, second);
                                gpsobs.GpsObsevN = gpsOBVList.ToArray();
                                gpsobs.obsnum = gpsobs.GpsObsevN.Length;
                                if(epochGNSSObs!=null)
                                {
                                    double sec2 = Math.Round(gpsobs.Gpstime - epochGNSSObs.EpochTime, 2);
                                    if (sec2 == 0)
                                    {
                                        epochGNSSObs.Gps = gpsobs;
                                    }
                                    else if (sec2>0)
                                    {
                                        GNSSObservs.Add(epochGNSSObs);
                                        _bIs_1004Finished = true;
                                        epochGNSSObs = new EpochObserv();
                                        epochGNSSObs.EpochTime = new GPStime(week, second);
                                        epochGNSSObs.Gps = gpsobs;
                                    }
                                }
                                else
                                {
                                    epochGNSSObs = new EpochObserv();
                                    epochGNSSObs.EpochTime = new GPStime(week, second);
                                    epochGNSSObs.Gps = gpsobs;
                                }
                            }

                        }
                        break;
                    case 65:
                        // Message 65 carries one GLONASS navigation record in 68 bytes: PRN,
                        // frequency byte, two padding bytes, a skipped word, then five strings of
                        // three 4-byte words.
                        if (length == 68)
                        {
                            GLONav G_NF = new GLONav();
                           
                            // Leap seconds come from the first queued message 94 entry. With none
                            // queued, the record keeps its default.
                            if (IONs.Count > 0)
                            {
                                G_NF.leapseconds = (int)IONs[0].LeapSeconds;
                            }

                            int ofreq_index = 0;
                            byte[] nav_string_bytes = new byte[50], nav_string_temp = new byte[12];
                            i = 0; //指针偏移初值 
                            prn = m_Bodydata[i];
                            i++;
                            // The frequency byte is stored offset by 8, so a raw 8 maps to channel
                            // 0 and a raw 1 maps to -7.
                            ofreq_index = m_Bodydata[i] - 8;
                            i++;
                            i += 2;      //填充字节为0
                            i += 4;      //跳过databit structure word[0]

                            // Each string's three words are byte-reversed into a 12-byte scratch
                            // array, and its first 10 bytes are kept. This packs the five strings
                            // into 50 bytes at offsets 0, 10, 20, 30 and 40, and the pointer ends
                            // at 68, the full body.
                            for (int c = 0; c < 5; c++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    for (int shift = 3; shift >= 0; shift--)        //将每四字节的字符串翻转一下，从大端转小端
                                        nav_string_temp[shift + j * 4] = m_Bodydata[i++];
                                }
                             
                                Array.Copy(nav_string_temp, 0, nav_string_bytes, c * 10, 10);     //每组12字节取前10字节
                            }

                            // Without a pending epoch there is no reference time, so GLONASS
                            // records are stored only after some observation message has opened an
                            // epoch. The record takes that epoch's time.
                            if (epochGNSSObs!=null&&epochGNSSObs.EpochTime!=null)
                            {
                                G_NF.referenceTime = epochGNSSObs.EpochTime;
                                // decode_glostr fills G_NF from the packed strings, and a nonzero
                                // result is taken as success. The record is kept only when its
                                // decoded PRN matches the header PRN.
                                if (CommonDecoding.decode_glostr(nav_string_bytes, ref G_NF) != 0)//把嵌在一起的信号解码出来
                                {
                                    if (G_NF.prn == prn)
                                    {
                                        G_NF.channel = ofreq_index;//记录该卫星的频率
                                    
                                        //1.防止重复
                                        for (int idx = 0; idx < GLONavs.Count; idx++)
                                        {
                                            GLONav G_NF2 = GLONavs[idx];

                                            // A stored record with the same PRN, a reference time
                                            // within 0.1 s and the same status counts as a repeat.
                                            // Returning false makes decode treat the frame as not
                                            // consumed.
                                            if (G_NF2 != null && G_NF2.referenceTime != null && G_NF2.prn == prn && Math.Abs(G_NF2.referenceTime - G_NF.referenceTime) < 0.1 && (G_NF2.status == G_NF.status))//结合时间判断

                                            {
                                                return false;
                                            }
                                        }
                                        G_NF.prn = prn;
                                        //2.是否同时含有两个104频率
                                        flag = false;
                                        G_NF.channel = ofreq_index;
                                        glotimer = new GPStime(0, 0);
                                        // glotimer is week 0 second 0, so this requires the new
                                        // time to be positive and looks for any stored record of
                                        // this PRN within 0.05 s. Such an overlap keeps the new
                                        // record out of GLONavs, and unlike the check above it
                                        // ignores status.
                                        for (int idx = 0; idx < GLONavs.Count; idx++)

                                        {
                                            GLONav G_NF2 = GLONavs[idx];
                                            if (G_NF2 != null && G_NF2.referenceTime != null && G_NF2.prn == prn && (G_NF.referenceTime - glotimer > 0) && (Math.Abs(G_NF2.referenceTime - G_NF.referenceTime)) < 0.05)

                                            {
                                                flag = true;break;//时间上有交集，说明同时含有两个104信号
                                            }
                                        }
                                        if (!flag)//如果不同时含有104信号
                                        {
                                           
                                            GLONavs.Add(G_NF);
                                            _bIs_GLONavFinished = true;
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case 66:
                        // Message 66 must be 352 bytes: a 16-byte header, 12 L1 blocks at 16, 12
                        // second-frequency blocks at 160 and 12 satellite words at 304.
                        if (length == 44 * 8)
                        {
                            isSingleSateSingleFreq = false;
                            i = 0;
                            GlonassOBVList = new List<GlonassObsev>();
                            GlonassOBVList.Clear();
                            // Second at 0 and week at 8, as in message 76. glotimer carries this
                            // epoch time into the merge below.
                            second = System.BitConverter.ToDouble(m_Bodydata, i);
                           i += 8;
                            second = Math.Floor(second * 1000 + 0.5) / 1000;
                            week = System.BitConverter.ToUInt16(m_Bodydata, i);
                            i += 2;
                            glotimer.Week = week;
                            glotimer.Second = second;
                            i += 2;
                            i += 4;

                            for (k = 0; k < 12; ++k)
                            {
                                h1 = System.BitConverter.ToUInt32(m_Bodydata, i + 288 + 4 * k);
                                prn = (short)(h1 & 0xff);
                                // Accepts PRNs 1 to 27. prn - 1 indexes GLO_LAMBDA_FDMA, using row
                                // 0 for L1 and row 1 for the second frequency.
                                if ((0 < prn && prn < (24 + 4)))
                                {
                                    epochnumber = (h1 >> 13) * 256.0;
                                    h1 = System.BitConverter.ToUInt32(m_Bodydata, i + 0 + 12 * k);
                                    h2 = System.BitConverter.ToUInt32(m_Bodydata, i + 4 + 12 * k);
                                    h3 = System.BitConverter.ToUInt32(m_Bodydata, i + 8 + 12 * k);
                                    signalToNoise = (int)(h1 & 0xfff);
                                    if (signalToNoise == 0)
                                        L1energy[0] = 0;
                                    else
                                        L1energy[0] = 10.0 * Math.Log10(0.1024 * signalToNoise) + SNR2CN0_L1;
                                    lockloss1[0] = 0;
                                    lockloss1[0] |= (((int)(h1 >> 12) & 0x7) != 0) ? 2 : 0;
                                    flag = ((int)(h2 & 0x1) != 0);
                                    // Bit 0 of the L1 second word gates the whole satellite, as in
                                    // message 76. Unlike there, the second frequency is decoded
                                    // for every slot.
                                    if (flag)
                                    {
                                        DoppSignL1[0] = ((int)(h2 >> 1) & 0x7fffff) / 512.0;
                                        if (((h2 >> 24) & 0x1) != 0) DoppSignL1[0] = -DoppSignL1[0];

                                        PseudoR1[0] = epochnumber + ((h3 & 0xffff) / 256.0);
                                        // Same 8192-block phase rebuild, using the per-satellite
                                        // divisor from GLO_LAMBDA_FDMA.
                                        PsuedoPhase1[0] = Math.Floor(PseudoR1[0] / GLO_LAMBDA_FDMA[0, prn - 1] / 8192.0) * 8192.0;
                                        PsuedoPhase1[0] += ((h2 & 0xfe000000) + ((h3 & 0xffff0000) >> 7)) / 524288.0;
                                        if (PsuedoPhase1[0] - PseudoR1[0] / GLO_LAMBDA_FDMA[0, prn - 1] < -4096.0)
                                            PsuedoPhase1[0] += 8192.0;
                                        else if (PsuedoPhase1[0] - PseudoR1[0] / GLO_LAMBDA_FDMA[0, prn - 1] > 4096.0)
                                            PsuedoPhase1[0] -= 8192.0;

                                        h1 = System.BitConverter.ToUInt32(m_Bodydata, i + 144 + 12 * k);
                                        h2 = System.BitConverter.ToUInt32(m_Bodydata, i + 148 + 12 * k);
                                        h3 = System.BitConverter.ToUInt32(m_Bodydata, i + 152 + 12 * k);
                                        signalToNoise = (int)(h1 & 0xfff);
                                        if (signalToNoise == 0)
                                            L1energy[1] = 0;
                                        else
                                            L1energy[1] = 10.0 * Math.Log10(0.1164 * signalToNoise) + SNR2CN0_L2;

                                        lockloss1[1] = 0;
                                        lockloss1[1] |= (((int)(h1 >> 12) & 0x7) != 0) ? 2 : 0;

                                        DoppSignL1[1] = ((int)(h2 >> 1) & 0x7fffff) / 512.0;
                                        if (((h2 >> 24) & 0x1) != 0) DoppSignL1[1] = -DoppSignL1[1];
                                        // A zero second-frequency fine range leaves P2 and L2 at
                                        // 0. Otherwise the range is aligned to the L1 range within
                                        // ±128, as in message 76.
                                        PseudoR1[1] = ((int)(h3 & 0xffff)) / 256.0;
                                        if (PseudoR1[1] != 0)
                                        {
                                            PseudoR1[1] += epochnumber;
                                            if (PseudoR1[1] - PseudoR1[0] < -128.0)
                                                PseudoR1[1] += 256.0;
                                            else if (PseudoR1[1] - PseudoR1[0] > 128.0)
                                                PseudoR1[1] -= 256.0;

                                            PsuedoPhase1[1] = Math.Floor(PseudoR1[1] / GLO_LAMBDA_FDMA[1, prn - 1] / 8192.0) * 8192.0;
                                            PsuedoPhase1[1] += ((h2 & 0xfe000000) + ((h3 & 0xffff0000) >> 7)) / 524288.0;
                                            if (PsuedoPhase1[1] - PseudoR1[1] / GLO_LAMBDA_FDMA[1, prn - 1] < -4096.0)
                                                PsuedoPhase1[1] += 8192.0;
                                            else if (PsuedoPhase1[1] - PseudoR1[1] / GLO_LAMBDA_FDMA[1, prn - 1] > 4096.0)
                                                PsuedoPhase1[1] -= 8192.0;
                                        }
                                        else
                                            PsuedoPhase1[1] = 0.0;

                                        glo = new GlonassObsev();
                                        glo.Prn = prn;
                                        glo.C1 = (PseudoR1[0] == 0.0) ? 0.0 : (PseudoR1[0]);
                                        glo.L1 = (PsuedoPhase1[0] == 0.0) ? 0.0 : (PsuedoPhase1[0]);
                                        glo.D1 = -DoppSignL1[0];
                                        glo.S1 = L1energy[0];
                                        glo.P2 = (PseudoR1[1] == 0.0) ? 0.0 : (PseudoR1[1]);
                                        glo.L2 = (PsuedoPhase1[1] == 0.0) ? 0.0 : (PsuedoPhase1[1]);
                                        glo.D2 = -DoppSignL1[1];
                                        glo.S2 = L1energy[1];
                                        if (glo != null)
                                            GlonassOBVList.Add(glo);
                                    }

                                    

                                }
                            }
                            if ((GlonassOBVList != null) && (GlonassOBVList.Count != 0))
                            {
                                glonassobs = new GloOneObserv();
                                glonassobs.GlonassObsevN = GlonassOBVList.ToArray();
                                glonassobs.obsnum = glonassobs.GlonassObsevN.Length;
                                // Merged by the same 0.01 s rule, comparing glotimer with the
                                // pending epoch.
                                if (epochGNSSObs !=null)
                                {              
                                    double sec2  = Math.Round(glotimer - epochGNSSObs.EpochTime, 2);
                                    if (sec2 == 0)
                                    {
                                        epochGNSSObs.Glo = glonassobs;
                                    }
                                    else if (sec2>0)
                                    {
                                        GNSSObservs.Add(epochGNSSObs);
                                        _bIs_1004Finished = true;
                                        epochGNSSObs = new EpochObserv();
                                        epochGNSSObs.EpochTime = new GPStime(week, second);
                                        epochGNSSObs.Glo = glonassobs;
                                    }
                                }
                                else
                                {
                                    epochGNSSObs = new EpochObserv();
                                    epochGNSSObs.EpochTime = new GPStime(week, second);
                                    epochGNSSObs.Glo = glonassobs;
                                }
                                
                            }
                        }
                        break;
                    case 35:
                        // Message 35 is one BDS ephemeris in 128 bytes of 32-bit fields read in
                        // order. i advances four bytes per field and ends at 112.
                        if (length == 128)
                        {
                            double xv = 0;
                            CMPNav BD_NF = new CMPNav();
                            CFileHeader BD_HD;
                            BD_HD = new CFileHeader();
                            i = 0;
                            long word1, word2, word3;
                            // The PRN is in the low two bytes of the first word. A PRN of 0, or
                            // one that reads negative after the short cast, stores nothing.
                            short pp = (short)System.BitConverter.ToUInt16(m_Bodydata, i); i += 4;
                            if (pp > 0)
                            {
                                BD_NF.ulPRN = (UInt64)pp;
                                // The second word, a plain second count, serves only as the
                                // reference for the week check below. The third word is skipped.
                                second = System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                i += 4;
                                xv = System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                // toc and toe are stored in 8-second units. Example: 43200 gives
                                // 345600.
                                xv = (xv) * 8;
                                BD_NF.lToc = xv;
                                // The clock terms scale signed words by 2^-33, 2^-50 and 2^-66.
                                BD_NF.dAf0 = TWOM33 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                BD_NF.dAf1 = TWOM50 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                BD_NF.dAf2 = TWOM66 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                xv = 8u * (System.BitConverter.ToUInt32(m_Bodydata, i)); i += 4;
                                BD_NF.lToe = xv;
                                // sqrtA and eccentricity are unsigned. The angle terms are signed
                                // and multiplied by pi. The harmonic terms are signed and scaled
                                // by 2^-31, or by 2^-6 for Crc and Crs.
                                BD_NF.dSqr_A = TWOM19 * System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                BD_NF.dE = TWOM33 * System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                BD_NF.dW = TWOM31 * System.BitConverter.ToInt32(m_Bodydata, i) * Constant.PI; i += 4;
                                BD_NF.dDlta_N = TWOM43 * System.BitConverter.ToInt32(m_Bodydata, i) * Constant.PI; i += 4;
                                BD_NF.dM0 = TWOM31 * System.BitConverter.ToInt32(m_Bodydata, i) * Constant.PI; i += 4;
                                BD_NF.dOmega = TWOM31 * System.BitConverter.ToInt32(m_Bodydata, i) * Constant.PI; i += 4;
                                BD_NF.dOmegaDot = TWOM43 * System.BitConverter.ToInt32(m_Bodydata, i) * Constant.PI; i += 4;
                                BD_NF.dI = TWOM31 * System.BitConverter.ToInt32(m_Bodydata, i) * Constant.PI; i += 4;
                                BD_NF.dIdot = TWOM43 * System.BitConverter.ToInt32(m_Bodydata, i) * Constant.PI; i += 4;
                                BD_NF.dCuc = TWOM31 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                BD_NF.dCus = TWOM31 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                BD_NF.dCrc = TWOM6 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                BD_NF.dCrs = TWOM6 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                BD_NF.dCic = TWOM31 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                BD_NF.dCis = TWOM31 * System.BitConverter.ToInt32(m_Bodydata, i); i += 4;
                                word1 = System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                // The group delay uses the low 10 bits in steps of 1e-10. Example:
                                // 25 gives 2.5e-9.
                                BD_NF.dTGD = (1.0000000000000002E-10) * (word1 & 0x3ff);
                                // The week word is cut to 16 bits, and a fixed 1356 is added
                                // before the half-week check.
                                week = (ushort)System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                BD_NF.lWeek = week + 1356;

                                word2 = System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                BD_HD.A0 = TWOM30 * ((word2 >> 24) & 0xff);
                                BD_HD.A1 = TWOM27 * ((word2 >> 16) & 0xff);
                                BD_HD.A2 = TWOM24 * ((word2 >> 8) & 0xff);
                                BD_HD.A3 = TWOM24 * (word2 & 0xff);

                                word2 = System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                BD_HD.B0 = 2048.0 * ((word2 >> 24) & 0xff);
                                BD_HD.B1 = 16384.0 * ((word2 >> 16) & 0xff);
                                BD_HD.B2 = 65536.0 * ((word2 >> 8) & 0xff);
                                BD_HD.B3 = 65536.0 * (word2 & 0xff);


                                // The last word packs IODE in bits 0 to 4, the accuracy index in
                                // bits 5 to 8, IODC in bits 9 to 13 and the health flag in bit 14.
                                word3 = System.BitConverter.ToUInt32(m_Bodydata, i); i += 4;
                                BD_NF.iIODE = (int)(word3 & 0x1f);
                                BD_NF.dSatPrec = (word3 >> 5) & 0xf;
                                BD_NF.dIODC = (word3 >> 9) & 0x1f;
                                BD_NF.iSatHealth = (int)((word3 >> 14) & 0x1);
                                // Same half-week rule as message 95, using the second from offset
                                // 4 as the reference. Example: second 600000 and toe 3600 put toe
                                // in the next week.
                                if (BD_NF.lToe < second - 302400.0)
                                {
                                    BD_NF.lWeek++;
                                    second -= 604800.0;
                                }
                                else if (BD_NF.lToe > second + 302400.0)
                                {
                                    BD_NF.lWeek--;
                                    second += 604800.0;
                                }
                                BD_NF.referenceTime = new GPStime((int)BD_NF.lWeek, BD_NF.lToe);
                                BD_NF.ulRefWeek = (ulong)BD_NF.lWeek;
                                //比较和新星历是否相同
                                for (int nn = 0; nn < CMPNavs.Count; nn++)
                                {
                                    // For a stored record of the same PRN, the new record is
                                    // refused when its toc differs from its toe or when its toc
                                    // equals the stored toc. Returning false leaves the frame for
                                    // decode to step past.
                                    CMPNav BD_NF2 = CMPNavs[nn];
                                    if (BD_NF2 != null && (long)BD_NF2.ulPRN == pp)

                                    {
                                        if (BD_NF.lToc != BD_NF.lToe || BD_NF.lToc == BD_NF2.lToc)
                                        {
                                            return false;//不存储
                                        }
                                    }
                                }

                                // Second pass: a stored record of this PRN whose toe lies within
                                // 0.05 s of the new toe blocks storing. This applies when either
                                // the new toe time or the new toc time is positive.
                                flag = false;
                                //当相邻星历的时间不同，则再检查是否同时含有两个星历，如检查到当前卫星含有两个104星历,则flag=true
                                for (int nn = 0; nn < CMPNavs.Count; nn++)
                                {
                                    CMPNav BD_NF2 = CMPNavs[nn];
                                    if (BD_NF2 != null && (long)BD_NF2.ulPRN == pp)
                                    {

                                        tor.Week = (int)BD_NF.lWeek;
                                        tor.Second = BD_NF.lToe;

                                        refer.Week = (int)BD_NF2.lWeek;
                                        refer.Second = BD_NF2.lToe;

                                        glotimer.Week = (int)BD_NF.lWeek;
                                        glotimer.Second = BD_NF.lToc;
                                        if ((tor.TotalSecond > 0) && (Math.Abs(tor - refer) < 0.05))
                                        {
                                            flag = true;break;
                                        }
                                        else if ((glotimer.TotalSecond > 0) && (Math.Abs(tor - refer) < 0.05))
                                        {
                                            flag = true;
                                            break;
                                        }
                                    }
                                }

                                // Reached only when neither pass blocked the record; the flag
                                // tells callers to fetch it.
                                if (!flag)
                                {
                                    CMPNavs.Add(BD_NF); _bIs_BDSNavFinished = true;
                                }


                            }
                        }
                        break;
                    case 36:
                        // Message 36 carries one BDS frequency for up to 20 satellites in 336
                        // bytes: a 16-byte header, 20 blocks of 12 bytes at 16, and 20 satellite
                        // words at 256.
                        if (length == 336)
                        {
                            isSingleSateSingleFreq = false;
                            int nn = 0;
                            int nfreq = 0, idx_type = 0, idx = 0;
                            CmpObsev bdsobs = null;
                            i = 0;
                            second = System.BitConverter.ToDouble(m_Bodydata, i);
                            i += 8;
                            second = Math.Floor(second * 1000 + 0.5) / 1000;
                            week = System.BitConverter.ToUInt16(m_Bodydata, i);
                            i += 2;
                            i += 2;
                            tor = new GPStime(week, second);
                            // The header word at offset 12 gives the frequency count in bits 20 to
                            // 23, this message's position among them in bits 24 to 27, and the
                            // band in bits 28 to 31. A band above 2 ends the case.
                            h1 = System.BitConverter.ToUInt32(m_Bodydata, i);
                            i += 4;

                            //nfreq为频点数，idx_type为当前频点序号，idx为频点类型(0:B1,1:B2,2:B3)
                            nfreq = (int)(h1 >> 20) & 0x0f; idx_type = (int)(h1 >> 24) & 0x0f; idx = (int)(h1 >> 28) & 0x0f;
                            if (idx > 2) break;
                            for (nn = 0; nn < 20; ++nn)
                            {
                                h1 = System.BitConverter.ToUInt32(m_Bodydata, i + 240 + nn * 4);
                                prn = (short)(h1 & 0xff);
                                if ((1 <= prn && prn <= 63))
                                {
                                    epochnumber = (h1 >> 13) * 256.0;
                                    // A zero coarse range skips the satellite.
                                    if (epochnumber == 0)
                                        continue;
                                    // For B2 and B3, the B1 range stored earlier for this PRN is
                                    // the alignment reference. FirstOrDefault gives 0 when the PRN
                                    // is not yet in cmpObsList, and such a satellite is skipped
                                    // further down.
                                    if (idx != 0)
                                        PseudoR1[0] = cmpObsList.Where(o => o.Prn == prn).Select(o => o.C1).FirstOrDefault();

                                    if (idx == 0) //B1
                                    {
                                        h1 = System.BitConverter.ToUInt32(m_Bodydata, i + 0 + 12 * nn);
                                        h2 = System.BitConverter.ToUInt32(m_Bodydata, i + 4 + 12 * nn);
                                        h3 = System.BitConverter.ToUInt32(m_Bodydata, i + 8 + 12 * nn);
                                        signalToNoise = (h1 & 0xfff);
                                        if (signalToNoise == 0)
                                            L1energy[0] = 0;
                                        else
                                            L1energy[0] = 10.0 * Math.Log10(0.1024 * signalToNoise) + SNR2CN0_L1;  
                                        lockloss1[0] = 0;
                                        lockloss1[0] |= (((h1 >> 12) & 0x7) != 0) ? 2 : 0;

                                        flag = ((h2 & 0x1) != 0);
                                        // A clear bit 0 in the second word skips the satellite for
                                        // this band.
                                        if (!flag)
                                            continue;
                                        DoppSignL1[0] = (((h2 >> 1) & 0x7fffff)) / 512.0;
                                        if (((h2 >> 24) & 0x1) != 0)
                                            DoppSignL1[0] = -DoppSignL1[0];

                                        PseudoR1[0] = epochnumber + ((h3 & 0xffff) / 256.0);
                                        // Same 8192-block phase rebuild, using the B1 divisor.
                                        PsuedoPhase1[0] = Math.Floor(PseudoR1[0] / 0.19203948631027648 / 8192.0) * 8192.0;
                                        PsuedoPhase1[0] += ((h2 & 0xfe000000) + ((h3 & 0xffff0000) >> 7)) / 524288.0;
                                        if (PsuedoPhase1[0] - PseudoR1[0] / 0.19203948631027648 < -4096.0)
                                            PsuedoPhase1[0] += 8192.0;
                                        else if (PsuedoPhase1[0] - PseudoR1[0] / 0.19203948631027648 > 4096.0)
                                            PsuedoPhase1[0] -= 8192.0;
                                    }
                                    else if (idx == 1) //B2
                                    {
                                        h1 = System.BitConverter.ToUInt32(m_Bodydata, i + 0 + 12 * nn);
                                        h2 = System.BitConverter.ToUInt32(m_Bodydata, i + 4 + 12 * nn);
                                        h3 = System.BitConverter.ToUInt32(m_Bodydata, i + 8 + 12 * nn);
                                        signalToNoise = (h1 & 0xfff);
                                        if (signalToNoise == 0)
                                            L1energy[1] = 0;
                                        else
                                            L1energy[1] = 10.0 * Math.Log10(0.1164 * signalToNoise) + SNR2CN0_L2;

                                        lockloss1[1] = 0;
                                        lockloss1[1] |= (((h1 >> 12) & 0x7) != 0) ? 2 : 0;

                                        flag = ((h2 & 0x1) != 0);
                                        if (!flag)
                                            continue;
                                        DoppSignL1[1] = (((h2 >> 1) & 0x7fffff)) / 512.0;
                                        if (((h2 >> 24) & 0x1) != 0)
                                            DoppSignL1[1] = -DoppSignL1[1];
                                        PseudoR1[1] = ((h3 & 0xffff) / 256.0);
                                        if (PseudoR1[1] != 0)
                                        {
                                            PseudoR1[1] += epochnumber;
                                            // Aligned to the stored B1 range within ±128, as for
                                            // GPS L2.
                                            if (PseudoR1[1] - PseudoR1[0] < -128.0)
                                                PseudoR1[1] += 256.0;
                                            else if (PseudoR1[1] - PseudoR1[0] > 128.0)
                                                PseudoR1[1] -= 256.0;

                                            PsuedoPhase1[1] = Math.Floor(PseudoR1[1] / 0.2483493695843067 / 8192.0) * 8192.0;
                                            PsuedoPhase1[1] += ((h2 & 0xfe000000) + ((h3 & 0xffff0000) >> 7)) / 524288.0;
                                            if (PsuedoPhase1[1] - PseudoR1[1] / 0.2483493695843067 < -4096.0)
                                                PsuedoPhase1[1] += 8192.0;
                                            else if (PsuedoPhase1[1] - PseudoR1[1] / 0.2483493695843067 > 4096.0)
                                                PsuedoPhase1[1] -= 8192.0;
                                        }
                                    }
                                    else if (idx == 2) //B3
                                    {
                                        h1 = System.BitConverter.ToUInt32(m_Bodydata, i + 0 + 12 * nn);
                                        h2 = System.BitConverter.ToUInt32(m_Bodydata, i + 4 + 12 * nn);
                                        h3 = System.BitConverter.ToUInt32(m_Bodydata, i + 8 + 12 * nn);
                                        signalToNoise = (h1 & 0xfff);
                                        if (signalToNoise == 0)
                                            L1energy[2] = 0;
                                        else
                                            L1energy[2] = 10.0 * Math.Log10(0.1164 * signalToNoise) + SNR2CN0_L1;

                                        lockloss1[2] = 0;
                                        lockloss1[2] |= (((h1 >> 12) & 0x7) != 0) ? 2 : 0;

                                        flag = ((h2 & 0x1) != 0);
                                        if (!flag)
                                            continue;
                                        DoppSignL1[2] = (((h2 >> 1) & 0x7fffff)) / 512.0;
                                        if (((h2 >> 24) & 0x1) != 0)
                                            DoppSignL1[2] = -DoppSignL1[2];
                                        PseudoR1[2] = ((h3 & 0xffff) / 256.0);
                                        if (PseudoR1[2] != 0)
                                        {
                                            PseudoR1[2] += epochnumber;
                                            if (PseudoR1[2] - PseudoR1[0] < -128.0)
                                                PseudoR1[2] += 256.0;
                                            else if (PseudoR1[2] - PseudoR1[0] > 128.0)
                                                PseudoR1[2] -= 256.0;

                                            PsuedoPhase1[2] = Math.Floor(PseudoR1[2] / 0.2363324646044209 / 8192.0) * 8192.0;
                                            PsuedoPhase1[2] += ((h2 & 0xfe000000) + ((h3 & 0xffff0000) >> 7)) / 524288.0;
                                            if (PsuedoPhase1[2] - PseudoR1[2] / 0.2363324646044209 < -4096.0)
                                                PsuedoPhase1[2] += 8192.0;
                                            else if (PsuedoPhase1[2] - PseudoR1[2] / 0.2363324646044209 > 4096.0)
                                                PsuedoPhase1[2] -= 8192.0;
                                        }
                                    }
                                    // Finds this PRN's entry in cmpObsList. A missing entry is
                                    // created only from a B1 message, so B2 or B3 data for a
                                    // satellite without B1 in this epoch is dropped.
                                    flag = false;
                                    bdsobs = null;
                                    for (int mm = 0; mm < cmpObsList.Count; ++mm)
                                    {
                                        if ((cmpObsList[mm]).Prn == prn)//已经存在同一颗卫星的观测值了
                                        {
                                            flag = true;
                                            bdsobs = cmpObsList[mm];
                                            break;
                                        }
                                    }
                                    if (!flag)
                                    {
                                        //当前没有对应的BD-2观测值（新的卫星观测值预置）
                                        //只存B1的新的卫星观测值，这里是确保载波，伪距不会错，B2、B3没有新的卫星观测值不会放置复值
                                        if (idx != 0) continue;
                                        bdsobs = new CmpObsev();
                                        bdsobs.Prn = prn;
                                        cmpObsList.Add(bdsobs);
                                    }

                                    // Each band writes only its own fields: B1 the 1 fields, B2
                                    // the 2 fields and B3 the 5 fields.
                                    if (idx == 0)
                                    {
                                        if (bdsobs != null)
                                        {
                                            bdsobs.C1 = (PseudoR1[0] == 0.0) ? 0.0 : (PseudoR1[0]);
                                            bdsobs.L1 = (PsuedoPhase1[0] == 0.0) ? 0.0 : (PsuedoPhase1[0]);
                                            bdsobs.D1 = -DoppSignL1[0];
                                            bdsobs.S1 = L1energy[0];
                                        }
                                    }
                                    else if (idx == 1)
                                    {
                                        if (bdsobs != null)
                                        {
                                            bdsobs.P2 = (PseudoR1[1] == 0.0) ? 0.0 : (PseudoR1[1]);
                                            bdsobs.L2 = (PsuedoPhase1[1] == 0.0) ? 0.0 : (PsuedoPhase1[1]);
                                            bdsobs.D2 = -DoppSignL1[1];
                                            bdsobs.S2 = L1energy[1];
                                        }
                                    }

                                    else if (idx == 2)
                                    {
                                        if (bdsobs != null)
                                        {
                                            bdsobs.P5 = (PseudoR1[2] == 0.0) ? 0.0 : (PseudoR1[2]);
                                            bdsobs.L5 = (PsuedoPhase1[2] == 0.0) ? 0.0 : (PsuedoPhase1[2]);
                                            bdsobs.D5 = -DoppSignL1[2];
                                            bdsobs.S5 = L1energy[2];


                                        }
                                    }
                                }
                            }
                            // The epoch is built only after the last frequency message, when
                            // idx_type equals nfreq - 1. Example: with nfreq 3, messages numbered
                            // 0 and 1 only add to cmpObsList, and message 2 builds the epoch. With
                            // nfreq 0 this never holds, and entries keep accumulating.
                            if ((idx_type == nfreq - 1) && (cmpObsList != null) && (cmpObsList.Count != 0))
                            {
                                cmpobs = new CmpOneObserv();
                                cmpobs.Gpstime = new GPStime(week, second);
                                cmpobs.CmpObsevN = cmpObsList.ToArray();
                                // Cleared right after copying, so the next epoch's B1 message
                                // starts a fresh set.
                                cmpObsList.Clear();
                                cmpobs.obsnum = cmpobs.CmpObsevN.Length;
                                // Merged by the same 0.01 s rule as the other observation
                                // messages.
                                if (epochGNSSObs != null)
                                {
                                    double sec2 = Math.Round(cmpobs.Gpstime - epochGNSSObs.EpochTime, 2);
                                    if (sec2 == 0)
                                    {
                                        epochGNSSObs.Cmp = cmpobs;
                                    }
                                    else if (sec2 > 0)
                                    {
                                        GNSSObservs.Add(epochGNSSObs);
                                        _bIs_1004Finished = true;
                                        epochGNSSObs = new EpochObserv();
                                        epochGNSSObs.EpochTime = new GPStime(week, second);
                                        epochGNSSObs.Cmp = cmpobs;
                                    }
                                }
                                else
                                {
                                    epochGNSSObs = new EpochObserv();
                                    epochGNSSObs.EpochTime = new GPStime(week, second);
                                    epochGNSSObs.Cmp = cmpobs;
                                }

                            }
                        }
                        break;
                    
                    default: break;
                }
                // Any frame with a matching checksum ends here, whether or not its case stored
                // anything.
                return true;
            }
            else
            {
                return false;
            }

            #endregion
        }

        /// <summary> 
        /// 收包余数检验方法 
        /// </summary> 
        /// <param name="buf"></param> 
        /// <returns></returns> 
        public static int CSIcheckSum(byte[] buf)
        {
            // Adds every byte as an unsigned value into an int, and callers compare only the low
            // 16 bits. An empty buffer gives 0.
            int retv = 0;
            for (int i = 0; i < buf.Length; i++)
            {
                retv += buf[i];
            }
            return retv;
        }

        /// <summary>长度转换：
        /// 3BITS->4BIT    1BITS->2BIT 2BITS->3BIT 4BITS->5BIT
        /// </summary>
        /// <param name="dat"></param>
        /// <param name="idx"></param>
        /// <param name="i4Length"></param>
        /// <returns></returns>
        public int Change(byte[] dat, int idx, int i4Length)
        {
            // Extracts a bit field from the packed body, counting from bit 6 of the word at idx as
            // read by BitConverter. Any other length returns 0.
            int s = 0;
            switch (i4Length)//长度转换：进过这个方法之后长度加1
            {
                case 1:
                    // Case 1: bits 6 to 13 of the 16-bit word as a signed 8-bit value. Example:
                    // word 0x3FC0 shifts to 0xFF00, then to 0xFF, which reads as -1.
                    sbyte st1 = (sbyte)((System.BitConverter.ToInt16(dat, idx) << 2) >> 8); s = st1; break;
                case 2:
                    // Case 2: a signed 16-bit value. Its low 10 bits are bits 6 to 15 of the word,
                    // and its top 6 bits are bits 0 to 5 of the byte at idx + 2, sign-extended
                    // through the sbyte cast. Example: word 0x0040 and byte 0x3F give 1 + (-4)·256
                    // = -1023.
                    ushort ut2 = (ushort)((System.BitConverter.ToUInt16(dat, idx) >> 6)); sbyte st3 = (sbyte)((dat[idx + 2]) << 2); s = ut2 + st3 * 256; break;
                case 3:
                    // Case 3: bits 6 to 29 of the 32-bit word (mask 0x3FFFFFC0) as an unsigned
                    // 24-bit value.
                    s = (System.BitConverter.ToInt32(dat, idx) & 1073741760) >> 6; break;
                case 4:
                    // Case 4: bits 6 to 15 of the 16-bit word as an unsigned 10-bit value.
                    s = (ushort)((System.BitConverter.ToUInt16(dat, idx)) >> 6); break;
                default:
                    break;

            }
            return s;
        }

       
        /// <summary>
        /// Sign-extends an 8-bit value held in a 16-bit word: when bit 7 is set, the upper byte is
        /// filled with ones. Example: 0x0080 becomes 0xFF80, while 0x007F stays unchanged.
        /// </summary>
        public static void MACRO_SET_UPPER(ref ushort word_to_set)
        {
            if ((word_to_set & 0x0080) != 0)
                word_to_set = (ushort)(word_to_set | 0xff00);
        }
        /// <summary>
        /// Joins two bytes of a two-dimensional table into one 16-bit word, taking [w1, b1] as the
        /// high byte and [w2, b2] as the low byte.
        /// </summary>
        public static void MACRO_MAKE_EPH_WORD(ref ushort e_wd, int w1, int b1, int w2, int b2, byte[,] hex_ephemeris)
        {
            e_wd = (ushort)((hex_ephemeris[w1, b1] << 8) | (hex_ephemeris[w2, b2]));
        }
        /// <summary>
        /// Moves a week number by whole multiples of 1024 to the value closest to the current week.
        /// Example: input 1324 with current week 2350 gives (2350 - 1324 + 512) / 1024 = 1, so the
        /// result is 2348.
        /// </summary>
        private int adjgpsweek(int week)
        {
            // The reference comes from the system clock, so the result depends on when the program
            // runs.
            int w = (new GPStime(System.DateTime.UtcNow)).Week;

            // The reference week is never below 1560.
            if (w < 1560) w = 1560;

            // Integer division truncates toward zero, so the added multiple of 1024 puts the
            // result within about 512 weeks of the reference.
            return week + (((w - week + 512) / 1024) * 1024);
        }
    }
}
