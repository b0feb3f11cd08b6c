/*
 * Decodes a binary receiver log stream framed by the sync bytes 0xAA 0x44 0x12 into GPS, BeiDou
 * and GLONASS ephemerides, ionosphere/UTC parameters and multi-system observation epochs. Callers
 * push raw bytes through DecodeStream. It appends them to listBuffer, runs Decode over the whole
 * accumulated buffer and drops only the prefix Decode reports as consumed, so a message split
 * across reads is parsed once its tail arrives. Decode checks each message's CRC-32 trailer,
 * parses the body by message id into private lists and raises the matching _bIs_*Finished flag.
 * The Get* methods return a snapshot of one list, empty it and clear its flag, so a caller polls a
 * flag and then drains.
 */
using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;
using GNSSBase.Sate;

namespace GNSSBase.Decode
{
    /// <summary>
    /// One instance keeps its byte buffer, result lists, flags and GLONASS channel table across
    /// calls, so each input stream needs its own decoder. Result lists grow until the matching Get*
    /// method drains them.
    /// </summary>
    public class ComNavDecoder
    {
        /// <summary>
        /// 星历电文
        /// </summary>
        #region 星历电文常量
        //bits to double
        static double FCONST = -4.442807633e-10;
        /// <summary>
        /// Scale factors for raw integer fields. TWOMn is 2 to the power -n and TWOPn is 2 to the
        /// power n, each built from a neighbour. For example, TWOM6 = 0.03125 / 2 = 0.015625 and
        /// TWOM29 = TWOM23 / 64.
        /// </summary>
        static double TWOM5 = 0.03125;
        static double TWOM6 = TWOM5 / 2d;
        static double TWOM11 = TWOM5 / 64d;
        static double TWOM19 = TWOM11 / 256d;
        static double TWOM20 = TWOM19 / 2.0;
        static double TWOM21 = TWOM20 / 2.0;
        static double TWOM23 = TWOM21 / 4;
        static double TWOM24 = TWOM23 / 2;
        static double TWOM27 = TWOM24 / 8;
        static double TWOM29 = TWOM23 / 64.0;
        static double TWOM30 = TWOM29 / 2.0;
        static double TWOM31 = TWOM30 / 2.0;
        static double TWOM33 = TWOM31 / 4.0;
        static double TWOM38 = TWOM33 / 32.0;
        static double TWOM43 = TWOM38 / 32.0;
        static double TWOM50 = TWOM43 / 128.0;
        static double TWOM55 = TWOM50 / 32.0;
        /// <summary>
        /// Equals 2^-33 (0.25 times 2^-31). Message 41 uses it for af0, where the assembled integer
        /// carries two extra zeroed low bits, so the value is four times the field.
        /// </summary>
        static double TWOM3125 = 0.25 * TWOM31;
        static double TWOP11 = 2048.0;
        static double TWOP12 = TWOP11 * 2;
        static double TWOP14 = TWOP12 * 4.0;
        static double TWOP16 = TWOP14 * 4.0;
        static double TWOP12_INTEGER = 4096.0;
        static double TWOP16_INTEGER = 65536.0;
        /// <summary>
        /// Angle scales with π folded in, so a raw integer times PITWOM31 or PITWOM43 is in radians
        /// without a separate multiplication.
        /// </summary>
        static double PITWOM31 = Math.PI * TWOM31;
        static double PITWOM43 = Math.PI * TWOM43;
        static double RootGM = 1.996498054094E7;
        static double OMEGA = 7.2921151467E-5;
        #endregion

        #region  ====保存电文信息====
        /// <summary>
        /// 测站坐标
        /// </summary>
        readonly List<double[]> PosXYZlist = new List<double[]>();
        /// <summary>
        /// 电离层文件头
        /// </summary>
        readonly List<NFileHeader> IONs = new List<NFileHeader>();
        /// <summary>
        /// 卫星观测
        /// </summary>
        readonly List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        /// <summary>
        /// GPS星历
        /// </summary>
        readonly List<NavData> GPSNavs = new List<NavData>();
        /// <summary>
        /// GLONASS星历
        /// </summary>
        readonly List<GLONav> GLONavs = new List<GLONav>();
        /// <summary>
        /// 北斗星历
        /// </summary>
        readonly List<CMPNav> BeidouNavs = new List<CMPNav>();
        /// <summary>
        /// 观测数据字典
        /// </summary>
        EpochObserv GnssEpoch = new EpochObserv();
        /// <summary>
        /// 解码后的数据缓存
        /// </summary>
        public List<byte> listBuffer = new List<byte>(12000);

        // message id -> message length
        readonly Dictionary<int, int> typedic = new Dictionary<int, int>();

        //glonass频率信息
        readonly Dictionary<int, int> GLOChannelDic = new Dictionary<int, int>();
        #endregion

        /// <summary>
        /// 获取电离层文件头参数
        /// </summary>
        /// <returns></returns>
        public NFileHeader[] GetIONdatas()
        {
            // Snapshot then clear. The returned array is separate from the list, and
            // _bIs_ION_Finished turns true again only after a later message 8 passes its CRC.
            NFileHeader[] rs = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return rs;
        }

        /// <summary>
        /// 获取GNSS观测值 (clears the buffer)
        /// </summary>
        /// <returns></returns>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            // Observation epochs come from messages 140 and 43. Draining clears _bIs_1004Finished,
            // which either message sets again when it adds an epoch with at least one satellite.
            EpochObserv[] rs = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return rs;
        }

        /// <summary>
        /// 获取GPS广播星历(clears the buffer) 
        /// </summary>
        /// <returns></returns>
        public NavData[] GetGPSNdatas()
        {
            // Holds GPS records appended by message 71 (PRN 1–32) and message 41. After draining,
            // a record with the same PRN and toe as a drained one is accepted again, because the
            // duplicate check only looks at the current list.
            NavData[] rs = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return rs;
        }

        /// <summary>
        /// 获取CMP广播星历 (clears the buffer)
        /// </summary>
        /// <returns></returns>
        public CMPNav[] GetCMPNdatas()
        {
            // Holds BeiDou records from message 71 (PRN above 140) and message 412. Both share
            // this list and its duplicate check.
            CMPNav[] rs = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            _bIs_BDSNavFinished = false;
            return rs;
        }

        /// <summary>
        /// 获取glonass广播星历(clears the buffer)
        /// </summary>
        /// <returns></returns>
        public GLONav[] GetGLONdatas()
        {
            // Holds GLONASS records from message 723. That message adds to the list with no
            // duplicate check, so repeats of the same satellite all appear here.
            GLONav[] rs = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return rs;
        }

        /// <summary>
        /// 站坐标之前列表（x y z)
        /// </summary>
        /// <returns></returns>
        public List<double[]> GetStationPosList()
        {

            // The copy is made before Clear, so the list handed back keeps its entries after the
            // field is emptied.
            List<double[]> rslist = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return rslist;
        }

        /// <summary>
        /// Appends a slice of the caller's array, then decodes the entire accumulated buffer rather
        /// than only the new bytes. A message whose header arrived in an earlier call is completed
        /// here. Array.Copy throws if start plus length runs past ReadByts.
        /// </summary>
        public void DecodeStream(byte[] ReadByts, int start, int length)
        {
            byte[] Buffer = new byte[length];
            Array.Copy(ReadByts, start, Buffer, 0, length);

            // Decode works on an array snapshot. The count it returns is a prefix length of
            // listBuffer as well, because listBuffer is not modified between the two steps.
            listBuffer.AddRange(Buffer);
            byte[] buffer = listBuffer.ToArray();
            int removeLength = Decode(buffer);
            // Only the consumed prefix goes. Bytes of a message whose body or CRC trailer has not
            // arrived yet stay at the front for the next call.
            listBuffer.RemoveRange(0, removeLength);

            // Caps growth when Decode keeps returning small prefixes, for example with data
            // holding no valid messages. Once more than 11000 bytes remain, the oldest 8000 are
            // dropped. A message cut by this drop cannot be found again, since its sync bytes are
            // gone.
            if (listBuffer.Count > 11000)
            {
                listBuffer.RemoveRange(0, 8000);
            }
        }

        /// <summary>
        /// Each flag is set when Decode appends a new record of its kind and is cleared by the
        /// matching Get* method. A caller can poll these before draining. _bIs_1004Finished tracks
        /// epochs from messages 140 and 43, and _bIs_1005Finished is cleared by GetStationPosList.
        /// </summary>
        public bool _bIs_1004Finished = false;//观测值
        public bool _bIs_GPSNavFinished = false;//GPS星历
        public bool _bIs_GLONavFinished = false;//glonass星历
        public bool _bIs_BDSNavFinished = false;//北斗星历
        public bool _bIs_1005Finished = false;//1005 Base站坐标
        public bool _bIs_ION_Finished = false;//电离层

        ///返回值 解码器状态： 0 无数据状态，1存在数据状态
        public int decodeState = 0;

        /// <summary>
        /// Convenience overload covering the whole array. A null array throws when read.Length is
        /// evaluated.
        /// </summary>
        public void DecodeStream(byte[] read)
        {
            DecodeStream(read, 0, read.Length);
        }

        /// <summary>
        /// 同时解码多条电文  NOVATEL/TrimbleSPAN格式
        /// </summary>
        /// <param name="Buffer"></param>
        public int Decode(byte[] Buffer)
        {
            // This is the number of leading bytes the caller may discard. It starts at 0 and is
            // overwritten after every message whose full body and CRC trailer are present, so it
            // ends up tied to the last such message in the scan, whether or not its CRC matched.
            int decodelength = 0;//解码数据量

            //检查有效标识
            for (int i = 0; i < Buffer.Length - 28; i++)
            {
                //检查新电文头 
                if (Buffer[i] == 0xaa && Buffer[i + 1] == 0x44 && Buffer[i + 2] == 0x12)
                {
                    // A sync sequence was found. The scan stops 28 bytes before the end so the
                    // fixed header fields read below, up to offset 19, stay inside the array. A
                    // sync among the last 28 bytes waits for the next call. decodeState is set to
                    // 1 on every sync match.
                    decodeState = 1;
                    uint headerlength = 0;
                    ushort msgid = 0;
                    ushort msglength = 0;
                    uint week = 0;
                    uint week_seconds = 0;
                    // Header layout: byte 3 is the header length, bytes 4–5 the message id, bytes
                    // 8–9 the body length, bytes 14–15 the week and bytes 16–19 the time of week.
                    // The epoch code later divides the time of week by 1000. BitConverter reads
                    // these in the machine byte order.
                    headerlength = Buffer[i + 3];
                    msgid = BitConverter.ToUInt16(Buffer, i + 4);
                    msglength = BitConverter.ToUInt16(Buffer, i + 8);

                    // A claimed body longer than 10000 bytes is treated as a false sync. continue
                    // resumes the scan at the next byte, not past the claimed message.
                    if (msglength > 10000) continue;

                    week = BitConverter.ToUInt16(Buffer, i + 14);
                    // Weeks from 501 to 1023 are raised by 1024, so 800 becomes 1824. Values of
                    // 1024 and up, or 1 to 500, pass unchanged. Week 0 makes the header be skipped
                    // like a false sync.
                    if (week < 1024 && week > 500)
                    {
                        week = week + 1024;
                    }
                    else if (week == 0)
                    {
                        continue;
                    }
                    week_seconds = BitConverter.ToUInt32(Buffer, i + 16);

                    // Keeps the body length seen the first time each id appears. Later messages
                    // with a different length for the same id do not overwrite it.
                    if(!typedic.ContainsKey(msgid))
                    {
                        typedic.Add(msgid, msglength);
                    }

                    //定位 body 
                    i = i + (int)headerlength;

                    #region GPS星历 (message 71)
                    // From here i points at the body start, which is the sync position plus the
                    // header length. Message 71 carries an already scaled ephemeris as doubles.
                    // PRN 1–32 is stored as GPS, PRN above 140 as BeiDou, and any other PRN passes
                    // the CRC check without being stored.
                    if (msgid == 71)
                    {
                        // The body plus the 4-byte CRC must be fully buffered. Otherwise nothing
                        // is parsed and decodelength is left alone, so the message stays in the
                        // buffer for the next call while the scan carries on from inside it.
                        if (Buffer.Length - i >= msglength + 4)
                        {
                            // The CRC trailer sits right after the body, and the CRC is computed
                            // over header plus body starting at the header's first byte (i -
                            // headerlength). The extra 200-byte check matches the fields read
                            // below, which total exactly 200 bytes: 24 bytes of integers and 22
                            // doubles.
                            UInt64 crc32 = BitConverter.ToUInt32(Buffer, i + msglength);
                            UInt64 dwValue = CalculateBlockCRC32_2((uint)(i - headerlength), headerlength + msglength, Buffer);

                            if (dwValue == crc32 && Buffer.Length - i >= 200)
                            {
                                // From this point i is also the read cursor: every read is
                                // followed by advancing i by that field's size, so the order of
                                // these lines is the body layout.
                                UInt16 sat_id = BitConverter.ToUInt16(Buffer, i); i = i + 2;
                                byte ref_id = Buffer[i]; i = i + 1;
                                UInt32 health = Buffer[i]; i = i + 1;
                                UInt32 prn = Buffer[i]; i = i + 1;

                                // Five reserved bytes sit between the PRN and the 2-byte IODC and
                                // are skipped.
                                i = i + 5; //reserve

                                double iodc = BitConverter.ToUInt16(Buffer, i); i = i + 2;

                                UInt16 l2c = BitConverter.ToUInt16(Buffer, i); i = i + 2;
                                UInt32 eph_week = BitConverter.ToUInt16(Buffer, i); i = i + 2;
                                // The 4-byte value read here is what goes into iIODE below, while
                                // the earlier 2-byte value goes into dIODC.
                                int iodc2 = BitConverter.ToInt32(Buffer, i); i = i + 4;
                                Int32 l2_p_flag = BitConverter.ToInt32(Buffer, i); i = i + 4;

                                double toe = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double toc = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double af2 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double af1 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double af0 = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double m0 = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double delta_n = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double e = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double sqrt_a = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double omega0 = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double i0 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double omega_w = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double omega_dot = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double idot = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double cuc = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double cus = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double crc = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double crs = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double cic = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double cis = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                double tgd = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double reserved = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                // Only PRN 1–32 becomes a GPS record. PRN 33–140 matches neither
                                // branch and is dropped.
                                if (prn <= 32)
                                {
                                    NavData eph = new NavData();
                                    eph.ulPRN = prn;
                                    eph.lToc = toc;
                                    // First undoes a 10-bit week wrap by adding 1024 to small
                                    // values.
                                    if (eph_week < 1024)
                                        eph_week = eph_week + 1024;

                                    // Whole 1024-week cycles are then added while the header week
                                    // stays ahead. For example, header week 2200 and message week
                                    // 152 give 1176, the gap of 1024 is one cycle, and the result
                                    // is 2200. A gap of three or more cycles leaves the week as it
                                    // is.
                                    if (week > eph_week)
                                    {
                                        uint uWeekDiff = (week - eph_week) / 1024;
                                        if (uWeekDiff < 3)
                                        {
                                            eph_week = eph_week + uWeekDiff * 1024;
                                        }
                                    }
                                    eph.lWeek = eph_week;
                                    eph.dAf0 = af0;
                                    eph.dAf1 = af1;
                                    eph.dAf2 = af2;
                                    eph.iIODE = iodc2;
                                    eph.dCrs = crs;
                                    eph.dDlta_N = delta_n;
                                    eph.dM0 = m0;
                                    eph.dCuc = cuc;
                                    eph.dE = e;
                                    eph.dCus = cus;
                                    eph.dSqr_A = sqrt_a;
                                    eph.lToe = toe;
                                    eph.dCic = cic;
                                    eph.dOmega = omega0;
                                    eph.dCis = cis;
                                    eph.dI = i0;
                                    eph.dCrc = crc;
                                    eph.dW = omega_w;
                                    eph.dOmegaDot = omega_dot;
                                    eph.ulRefWeek = eph_week;
                                    eph.dIdot = idot;
                                    eph.iSatHealth = (int)health;
                                    eph.dTGD = tgd;
                                    eph.dIODC = iodc;
                                    // The reference time pairs the corrected week with toe, not
                                    // toc.
                                    GPStime gtime = new GPStime((int)eph.ulRefWeek, toe);
                                    eph.referenceTime = gtime;

                                    //check exits
                                    bool bfind = false;
                                    // A record with the same PRN and toe as one already held
                                    // counts as present. The first copy is kept and the flag is
                                    // not raised for the repeat. The scan is linear over the list
                                    // until it is drained.
                                    for (int j = 0; j < GPSNavs.Count; j++)
                                    {
                                        if (GPSNavs[j].ulPRN == eph.ulPRN && GPSNavs[j].lToe == eph.lToe) { bfind = true; break; }
                                    }
                                    if (!bfind)
                                    {
                                        GPSNavs.Add(eph);
                                        _bIs_GPSNavFinished = true;
                                    }
                                }
                                else if (prn > 140)//CMP星历
                                {
                                    // BeiDou path: the PRN is shifted down by 140, so 145 becomes
                                    // 5, and the week is raised by 1356 with none of the rollover
                                    // handling used for GPS.
                                    CMPNav eph = new CMPNav();
                                    eph.lToc = toc;
                                    eph_week = eph_week + 1356;
                                    eph.lWeek = eph_week;
                                    eph.ulPRN = prn - 140;
                                    eph.dAf0 = af0;
                                    eph.dAf1 = af1;
                                    eph.dAf2 = af2;
                                    eph.iIODE = iodc2;
                                    eph.dCrs = crs;
                                    eph.dDlta_N = delta_n;
                                    eph.dM0 = m0;
                                    eph.dCuc = cuc;
                                    eph.dE = e;
                                    eph.dCus = cus;
                                    eph.dSqr_A = sqrt_a;
                                    eph.lToe = toe;
                                    eph.dCic = cic;
                                    eph.dOmega = omega0;
                                    eph.dCis = cis;
                                    eph.dI = i0;
                                    eph.dCrc = crc;
                                    eph.dW = omega_w;
                                    eph.dOmegaDot = omega_dot;
                                    eph.dIdot = idot;
                                    eph.ulRefWeek = eph_week;
                                    eph.iSatHealth = (int)health;
                                    eph.dTGD = tgd;
                                    eph.dIODC = iodc;
                                    GPStime gtime = new GPStime((int)eph.ulRefWeek, toe);
                                    eph.referenceTime = gtime;

                                    //check exits
                                    bool bfind = false;
                                    for (int j = 0; j < BeidouNavs.Count; j++)
                                    {
                                        if (BeidouNavs[j].ulPRN == eph.ulPRN && BeidouNavs[j].lToe == eph.lToe) { bfind = true; break; }
                                    }
                                    if (!bfind)
                                    {
                                        BeidouNavs.Add(eph);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }

                            }
                            // Subtracting one cancels the for loop's i++, so scanning resumes
                            // exactly at the cursor. After a match that is just past the last
                            // field read; after a CRC failure it is the body start.
                            i = i - 1;

                            // Example: sync at 100, header length 28, body at 128. On CRC failure
                            // i is 127, so decodelength is 121 and DecodeStream removes bytes
                            // 0–120, including the failed sync. After a match the cut also falls
                            // six bytes before the cursor, so the message's trailing bytes are
                            // rescanned but its sync bytes are gone.
                            decodelength = Math.Max(0, i - 6);
                        }

                    }
                    #endregion

                    #region CMPII星历 (message 412)
                    else if (msgid == 412)
                    {
                        //CMP星历
                        if (Buffer.Length - i >= msglength + 4)
                        {
                            // Same completeness and CRC scheme as message 71.
                            UInt64 crc32 = BitConverter.ToUInt32(Buffer, i + msglength);
                            UInt64 dwValue = CalculateBlockCRC32_2((uint)(i - headerlength), headerlength + msglength, Buffer);

                            // 412 bytes are the 12 bytes of PRN, week and seconds plus ten 40-byte
                            // subframe buffers read below.
                            if (dwValue == crc32 && Buffer.Length - i >= 412)
                            {
                                UInt32 uiPrn = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                // The week gets the same fixed 1356 offset as BeiDou records from
                                // message 71, so both paths produce comparable weeks.
                                UInt32 uiWeek = BitConverter.ToUInt32(Buffer, i) + 1356; i = i + 4;
                                UInt32 uiSoW = BitConverter.ToUInt32(Buffer, i); i = i + 4;

                                List<byte[]> NavMsgs = new List<byte[]>();
                                // Copies ten consecutive 40-byte blocks. Their fields are
                                // bit-addressed later through GetSplitValue, whose positions count
                                // only the 30 data bits of each word.
                                for (int j = 0; j < 10; j++)
                                {
                                    byte[] fsfbuf = new byte[40];
                                    Array.Copy(Buffer, i, fsfbuf, 0, 40);
                                    NavMsgs.Add(fsfbuf);
                                    i = i + 40;
                                }

                                #region GPSFrame1
                                // One CMPNav is filled from different bit layouts depending on
                                // uiPrn. Above 5, every field comes from buffers 0–2. At 5 and
                                // below, fields are spread over buffers 0–9 and often join a
                                // signed high part from one buffer with an unsigned low part from
                                // the next.
                                CMPNav gpsephem = new CMPNav();

                                if (uiPrn > 5)//MEO/IGSO satellite
                                {
                                    //0
                                    double SOW = GetSplitValue(NavMsgs[0], false, 61, 13, -1, -1);
                                    // Positions are 1-based bit numbers within the 30-bit words,
                                    // and GetBDICDIndx maps them to buffer offsets. When a second
                                    // position and length are given, those bits are appended as
                                    // the low part.
                                    double ulPRN = GetSplitValue(NavMsgs[0], false, 49, 4, -1, -1);
                                    UInt32 SatH1 = (UInt32)GetSplitValue(NavMsgs[0], false, 43, 1, -1, -1);
                                    double TGD = GetSplitValue(NavMsgs[0], true, 99, 10, -1, -1) * 1E-10;
                                    double IODC = GetSplitValue(NavMsgs[0], false, 44, 5, -1, -1);

                                    //toc
                                    double lToc = GetSplitValue(NavMsgs[0], false, 74, 9, 91, 8) * 8;
                                    // A signed 7-bit high part and a 17-bit low part give a 24-bit
                                    // signed integer, scaled by 2^-33.
                                    double AF0 = GetSplitValue(NavMsgs[0], true, 226, 7, 241, 17) * Math.Pow(2, -33);
                                    double AF2 = GetSplitValue(NavMsgs[0], true, 215, 11, -1, -1) * Math.Pow(2, -66);
                                    double AF1 = GetSplitValue(NavMsgs[0], true, 258, 5, 271, 17) * Math.Pow(2, -50);
                                    UInt32 IODE = (UInt32)GetSplitValue(NavMsgs[0], false, 288, 5, -1, -1);

                                    //1
                                    long tp1 = GetSplitValue(NavMsgs[1], false, 291, 2, -1, -1);
                                    // Toe straddles two buffers: 2 bits from buffer 1 are shifted
                                    // up by 15 and joined with 15 bits (10 + 5) from buffer 2,
                                    // then multiplied by 8. For example, tp1 = 1 and tp2 = 0 give
                                    // 32768 × 8 = 262144.
                                    long tp2 = GetSplitValue(NavMsgs[2], false, 43, 10, 61, 5);
                                    double Toe = (tp1 << 15 | tp2) * 8;
                                    // 12 + 20 bits form an unsigned 32-bit value, so sqrt_A is
                                    // never negative; it is scaled by 2^-19. The eccentricity
                                    // below is built the same way with 10 + 22 bits.
                                    double sqrt_A = GetSplitValue(NavMsgs[1], false, 251, 12, 271, 20) * TWOM19;
                                    double e = GetSplitValue(NavMsgs[1], false, 133, 10, 151, 22) * TWOM33;

                                    //2
                                    double I0 = GetSplitValue(NavMsgs[2], true, 252, 11, 271, 21) * Math.PI * TWOM31;
                                    // Angle terms multiply the signed integer by π times 2^-31 or
                                    // 2^-43, the same scaling PITWOM31 and PITWOM43 hold.
                                    double deltaN = GetSplitValue(NavMsgs[1], true, 43, 10, 61, 6) * Math.PI * TWOM43;
                                    double M0 = GetSplitValue(NavMsgs[1], true, 93, 20, 121, 12) * Math.PI * TWOM31;
                                    double OMEGA = GetSplitValue(NavMsgs[2], true, 212, 21, 241, 11) * Math.PI * TWOM31;
                                    double OMEGA_DOT = GetSplitValue(NavMsgs[2], true, 132, 11, 151, 13) * Math.PI * TWOM43;
                                    double omega = GetSplitValue(NavMsgs[2], true, 66, 17, 91, 15) * Math.PI * TWOM31;
                                    double IDOT = GetSplitValue(NavMsgs[2], true, 190, 13, 211, 1) * Math.PI * TWOM43;
                                    double cuc = GetSplitValue(NavMsgs[1], true, 67, 16, 91, 2) * TWOM31;
                                    double cus = GetSplitValue(NavMsgs[1], true, 181, 18, -1, -1) * TWOM31;
                                    double crc = GetSplitValue(NavMsgs[1], true, 199, 4, 211, 14) * TWOM6;
                                    double crs = GetSplitValue(NavMsgs[1], true, 225, 8, 241, 10) * TWOM6;
                                    double cic = GetSplitValue(NavMsgs[2], true, 106, 7, 121, 11) * TWOM31;
                                    double cis = GetSplitValue(NavMsgs[2], true, 164, 9, 181, 9) * TWOM31;

                                    // The header week goes into both lWeek and ulRefWeek, and the
                                    // PRN comes from the body header rather than from the subframe
                                    // bits.
                                    gpsephem.lToc = lToc;
                                    gpsephem.lWeek = uiWeek;
                                    gpsephem.ulPRN = uiPrn;
                                    gpsephem.dAf0 = AF0;
                                    gpsephem.dAf1 = AF1;
                                    gpsephem.dAf2 = AF2;
                                    gpsephem.iIODE = (int)IODE;
                                    gpsephem.dCrs = crs;
                                    gpsephem.dDlta_N = deltaN;
                                    gpsephem.dM0 = M0;
                                    gpsephem.dCuc = cuc;
                                    gpsephem.dE = e;
                                    gpsephem.dCus = cus;
                                    gpsephem.dSqr_A = sqrt_A;
                                    gpsephem.lToe = Toe;
                                    gpsephem.dCic = cic;
                                    gpsephem.dOmega = OMEGA;
                                    gpsephem.dCis = cis;
                                    gpsephem.dI = omega;
                                    gpsephem.dCrc = crc;
                                    gpsephem.dW = I0;
                                    gpsephem.dOmegaDot = OMEGA_DOT;
                                    gpsephem.dIdot = IDOT;
                                    gpsephem.ulRefWeek = uiWeek;
                                    gpsephem.iSatHealth = (int)SatH1;
                                    gpsephem.dTGD = TGD;
                                    gpsephem.dIODC = IODC;
                                }
                                else
                                {
                                    //0
                                    double SOW = GetSplitValue(NavMsgs[0], false, 65, 13, -1, -1);
                                    // The second layout starts four bits later in buffer 0, so the
                                    // same fields use shifted positions.
                                    double ulPRN = GetSplitValue(NavMsgs[0], false, 61, 4, -1, -1);
                                    UInt32 SatH1 = (UInt32)GetSplitValue(NavMsgs[0], false, 47, 1, -1, -1);
                                    double TGD = GetSplitValue(NavMsgs[0], true, 103, 10, -1, -1) * 1E-10;
                                    double IODC = GetSplitValue(NavMsgs[0], false, 48, 5, -1, -1);

                                    //toc
                                    double lToc = GetSplitValue(NavMsgs[0], false, 78, 5, 91, 12) * 8;
                                    // AF0 and AF2 come from buffers 2 and 3 instead of buffer 0.
                                    // For example, AF0 joins 12 signed bits with 12 more, giving a
                                    // 24-bit signed value.
                                    double AF0 = GetSplitValue(NavMsgs[2], true, 101, 12, 121, 12) * Math.Pow(2, -33);
                                    double AF2 = GetSplitValue(NavMsgs[3], true, 73, 10, 91, 1) * Math.Pow(2, -66);
                                    // AF1 joins a signed 4-bit high part from buffer 2 with an
                                    // unsigned 18-bit part (6 + 12) from buffer 3. A negative high
                                    // part keeps the whole value negative: tp1 = -1 and tp2 = 0
                                    // give -262144 before scaling by 2^-50.
                                    long tp1 = GetSplitValue(NavMsgs[2], true, 133, 4, -1, -1);
                                    long tp2 = GetSplitValue(NavMsgs[3], false, 47, 6, 61, 12);
                                    double AF1 = (tp1 << 18 | tp2) * Math.Pow(2, -50);
                                    UInt32 IODE = (UInt32)GetSplitValue(NavMsgs[3], false, 92, 5, -1, -1);

                                    //3
                                    double lToe = GetSplitValue(NavMsgs[6], false, 81, 2, 91, 15) * 8;
                                    // sqrt_A uses an unsigned 6-bit high part and 26 low bits (22
                                    // + 4), so the result is a non-negative 32-bit integer.
                                    tp1 = GetSplitValue(NavMsgs[5], false, 77, 6, -1, -1);
                                    tp2 = GetSplitValue(NavMsgs[5], false, 91, 22, 121, 4);
                                    double sqrt_A = (tp1 << 26 | tp2) * TWOM19;

                                    // Eccentricity joins 10 unsigned bits from buffer 4 with 22
                                    // bits (6 + 16) from buffer 5.
                                    tp1 = GetSplitValue(NavMsgs[4], false, 125, 10, -1, -1);
                                    tp2 = GetSplitValue(NavMsgs[5], false, 47, 6, 61, 16);
                                    double e = (tp1 << 22 | tp2) * TWOM33;
                                    // omega joins a signed 27-bit part (13 + 14) from buffer 8
                                    // with 5 bits from buffer 9, giving 32 bits.
                                    tp1 = GetSplitValue(NavMsgs[8], true, 100, 13, 121, 14);
                                    tp2 = GetSplitValue(NavMsgs[9], false, 47, 5, -1, -1);
                                    double omega = (tp1 << 5 | tp2) * Math.PI * TWOM31;
                                    double deltaN = GetSplitValue(NavMsgs[3], true, 97, 16, -1, -1) * Math.PI * TWOM43;
                                    // M0 takes 2 signed bits from buffer 4 and 30 bits (22 + 8),
                                    // so the sign comes from the 2-bit part.
                                    tp1 = GetSplitValue(NavMsgs[4], true, 51, 2, -1, -1);
                                    tp2 = GetSplitValue(NavMsgs[4], false, 61, 22, 91, 8);
                                    double M0 = (tp1 << 30 | tp2) * Math.PI * TWOM31;
                                    // OMEGA uses a single signed bit above 31 unsigned bits. tp1
                                    // is 0 or -1, so the result is the 31-bit value or that value
                                    // minus 2^31.
                                    tp1 = GetSplitValue(NavMsgs[8], true, 52, 1, -1, -1);
                                    tp2 = GetSplitValue(NavMsgs[8], false, 61, 22, 91, 9);
                                    double OMEGA = (tp1 << 31 | tp2) * Math.PI * TWOM31;

                                    // OMEGA_DOT joins a signed 19-bit part (3 + 16) with 5 bits
                                    // from the next buffer, giving a 24-bit signed value.
                                    tp1 = GetSplitValue(NavMsgs[7], true, 110, 3, 121, 16);
                                    tp2 = GetSplitValue(NavMsgs[8], false, 47, 5, -1, -1);
                                    double OMEGA_DOT = (tp1 << 5 | tp2) * Math.PI * TWOM43;
                                    // I0 joins a signed 21-bit part (7 + 14) with 11 bits (6 + 5)
                                    // from buffer 7.
                                    tp1 = GetSplitValue(NavMsgs[6], true, 106, 7, 121, 14);
                                    tp2 = GetSplitValue(NavMsgs[7], false, 47, 6, 61, 5);
                                    double I0 = (tp1 << 11 | tp2) * Math.PI * TWOM31;
                                    double IDOT = GetSplitValue(NavMsgs[9], true, 52, 1, 61, 13) * Math.PI * TWOM43;

                                    // cuc joins a signed 14-bit part with 4 bits from buffer 4,
                                    // giving 18 bits. cic below does the same with 10 + 8 bits.
                                    tp1 = GetSplitValue(NavMsgs[3], true, 121, 14, -1, -1);
                                    tp2 = GetSplitValue(NavMsgs[4], false, 47, 4, -1, -1);
                                    double cuc = (tp1 << 4 | tp2) * TWOM31;
                                    double cus = GetSplitValue(NavMsgs[4], true, 99, 14, 121, 4) * TWOM31;
                                    double crc = GetSplitValue(NavMsgs[7], true, 66, 17, 91, 1) * TWOM6;
                                    double crs = GetSplitValue(NavMsgs[7], true, 92, 18, -1, -1) * TWOM6;
                                    tp1 = GetSplitValue(NavMsgs[5], true, 125, 10, -1, -1);
                                    tp2 = GetSplitValue(NavMsgs[6], false, 47, 6, 61, 2);
                                    double cic = (tp1 << 8 | tp2) * TWOM31;

                                    // cis is read whole as one signed 18-bit field and needs no
                                    // joining.
                                    double cis = GetSplitValue(NavMsgs[6], true, 63, 18, -1, -1) * TWOM31;

                                    gpsephem.lToc = lToc;
                                    gpsephem.lWeek = uiWeek;
                                    gpsephem.ulPRN = uiPrn;
                                    gpsephem.dAf0 = AF0;
                                    gpsephem.dAf1 = AF1;
                                    gpsephem.dAf2 = AF2;
                                    gpsephem.iIODE = (int)IODE;
                                    gpsephem.dCrs = crs;
                                    gpsephem.dDlta_N = deltaN;
                                    gpsephem.dM0 = M0;
                                    gpsephem.dCuc = cuc;
                                    gpsephem.dE = e;
                                    gpsephem.dCus = cus;
                                    gpsephem.dSqr_A = sqrt_A;
                                    gpsephem.lToe = lToe;
                                    gpsephem.dCic = cic;
                                    gpsephem.dOmega = OMEGA;
                                    gpsephem.dCis = cis;
                                    gpsephem.dI = I0;
                                    gpsephem.dCrc = crc;
                                    gpsephem.dW = omega;
                                    gpsephem.dOmegaDot = OMEGA_DOT;
                                    gpsephem.dIdot = IDOT;
                                    gpsephem.ulRefWeek = uiWeek;
                                    gpsephem.iSatHealth = (int)SatH1;
                                    gpsephem.dTGD = TGD;
                                    gpsephem.dIODC = IODC;
                                }

                                // Set after either layout so both share the same reference-time
                                // rule: header week plus toe.
                                GPStime gtime = new GPStime((int)gpsephem.ulRefWeek, gpsephem.lToe);
                                gpsephem.referenceTime = gtime;

                                //check exits
                                bool bfind = false;
                                // Shares BeidouNavs and its PRN/toe check with message 71, so a
                                // record from either message blocks a later one with equal PRN and
                                // toe.
                                for (int j = 0; j < BeidouNavs.Count; j++)
                                {
                                    if (BeidouNavs[j].ulPRN == gpsephem.ulPRN && BeidouNavs[j].lToe == gpsephem.lToe) { bfind = true; break; }
                                }
                                if (!bfind)
                                {
                                    BeidouNavs.Add(gpsephem);
                                    _bIs_BDSNavFinished = true;
                                }

                                #endregion

                            }
                            // Same cursor and consumption rule as message 71.
                            i = i - 1;

                            decodelength = Math.Max(0, i - 6);
                        }

                    }
                    #endregion

                    #region GPS原始星历 (message 41)
                    else if (msgid == 41)
                    {
                        // Message 41 carries three raw 30-byte subframes after a 12-byte PRN, week
                        // and seconds prefix, 102 bytes in all.
                        if (Buffer.Length - i >= msglength + 4)
                        {
                            UInt64 crc32 = BitConverter.ToUInt32(Buffer, i + msglength);
                            UInt64 dwValue = CalculateBlockCRC32_2((uint)(i - headerlength), headerlength + msglength, Buffer);

                            if (dwValue == crc32 && Buffer.Length - i >= 102)
                            {
                                // These three reads do not move i; the jump of 12 below skips them
                                // together.
                                UInt32 uiPrn = BitConverter.ToUInt32(Buffer, i);
                                UInt32 uiWeek = BitConverter.ToUInt32(Buffer, i + 4);
                                UInt32 uiSoW = BitConverter.ToUInt32(Buffer, i + 8);
                                // Receives 24 three-byte words, the subframe words other than the
                                // first two of each subframe.
                                byte[,] hex_ephemeris = new byte[24, 3];
                                i = i + 12;

                                //三个子帧
                                List<byte[]> subframes = new List<byte[]>();
                                // Copies of the same 90 bytes that the word loop reads later; i is
                                // not advanced here. These copies serve only the bit reads of
                                // subframe id, IODE, IODC, TGD and URA.
                                for (int j = 0; j < 3; j++)
                                {
                                    byte[] sfbuf = new byte[30];
                                    Array.Copy(Buffer, i + j * 30, sfbuf, 0, 30);
                                    subframes.Add(sfbuf);
                                }

                                int iode = 0;
                                int iodc = 0;
                                uint uraIndex = 0;
                                double tgd = 0;
                                for (int j = 0; j < subframes.Count; j++)
                                {
                                    // The subframe id sits in bits 43–45, with bit 0 being the top
                                    // bit of the first byte (see GetBitUInt64). It picks which
                                    // copy supplies which field, so subframes may arrive in any
                                    // order.
                                    int subframeId = (int)GetBitUInt64(subframes[j], 43, 3);
                                    if (subframeId == 2)
                                    {
                                        // IODE is taken from the 8 bits starting at bit 48 of the
                                        // subframe with id 2.
                                        iode = (int)GetBitUInt64(subframes[j], 48, 8);
                                    }
                                    if (subframeId == 1)
                                    {
                                        // TGD is a signed 8-bit field scaled by 2^-31. IODC joins
                                        // 2 high bits with 8 low bits: high 1 and low 5 give 261.
                                        tgd = GetBitInt64(subframes[j], 160, 8) * TWOM31;
                                        uint iodcHigh = (uint)GetBitUInt64(subframes[j], 70, 2);
                                        uint iodcLow = (uint)GetBitUInt64(subframes[j], 168, 8);
                                        iodc = ((int)iodcHigh << 8) + (int)iodcLow;
                                        // The 4-bit URA index is later turned into a value by
                                        // Constant.uravalue.
                                        uraIndex = (uint)GetBitUInt64(subframes[j], 60, 4);
                                    }
                                }

                                //跳过TLM/HOW字
                                int row = 0;
                                // Walks 30 three-byte words, skipping words 0 and 1 of each group
                                // of ten. Rows 0–7 come from the first subframe, 8–15 from the
                                // second and 16–23 from the third. i advances 90 bytes in total.
                                for (int word = 0; word < 30; word++)
                                {
                                    if (word % 10 < 2)
                                    {
                                        i = i + 3;
                                    }
                                    else
                                    {
                                        for (int k = 0; k < 3; k++)
                                        {
                                            hex_ephemeris[row, k] = Buffer[i];
                                            i = i + 1;
                                        }
                                        row++;
                                    }
                                }

                                ushort word1 = 0;
                                ushort word2 = 0;

                                // Each MACRO_MAKE_EPH_WORD call builds a 16-bit value from two
                                // (row, byte) cells. Here toe is row 15 bytes 0–1 times 16, so
                                // 7200 becomes 115200.
                                MACRO_MAKE_EPH_WORD(ref word1, 15, 0, 15, 1, hex_ephemeris);
                                double toe = (uint)(word1 * 16);

                                MACRO_MAKE_EPH_WORD(ref word1, 9, 2, 10, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref word2, 10, 1, 10, 2, hex_ephemeris);
                                // word1 << 16 promotes the ushort to int, so bit 15 of word1
                                // becomes the sign bit. m0 is therefore a signed 32-bit value
                                // times π·2^-31.
                                double m0 = (word1 << 16 | word2) * PITWOM31;

                                MACRO_MAKE_EPH_WORD(ref word1, 9, 0, 9, 1, hex_ephemeris);
                                // The short cast reads the 16 bits as signed, so 0xFFFF gives -1.
                                double deltaN = (short)word1 * PITWOM43;

                                MACRO_MAKE_EPH_WORD(ref word1, 11, 2, 12, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref word2, 12, 1, 12, 2, hex_ephemeris);
                                // The ulong cast keeps all 32 bits unsigned, so the value cannot
                                // turn negative.
                                double ecc = ((ulong)word1 << 16 | word2) * TWOM33;

                                MACRO_MAKE_EPH_WORD(ref word1, 13, 2, 14, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref word2, 14, 1, 14, 2, hex_ephemeris);
                                double sqrtA = ((ulong)word1 << 16 | word2) * TWOM19;

                                MACRO_MAKE_EPH_WORD(ref word1, 0, 1, 0, 2, hex_ephemeris);
                                // Health is bits 2–7 of the assembled word, a 6-bit value. The
                                // value 32 is stored as -1.
                                int health = word1 >> 2 & 63;
                                if (health == 32)
                                {
                                    health = -1;
                                }

                                MACRO_MAKE_EPH_WORD(ref word1, 16, 2, 17, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref word2, 17, 1, 17, 2, hex_ephemeris);
                                double omega0 = (word1 << 16 | word2) * PITWOM31;

                                MACRO_MAKE_EPH_WORD(ref word1, 18, 2, 19, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref word2, 19, 1, 19, 2, hex_ephemeris);
                                double i0 = ((ulong)word1 << 16 | word2) * PITWOM31;

                                MACRO_MAKE_EPH_WORD(ref word1, 20, 2, 21, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref word2, 21, 1, 21, 2, hex_ephemeris);
                                double omegaW = (word1 << 16 | word2) * PITWOM31;

                                word1 = hex_ephemeris[22, 0];
                                // Sign-extends the lone byte so the 24-bit value (word1 << 16 |
                                // word2) keeps its sign. For example, 0x80 becomes 0xFF80.
                                MACRO_SET_UPPER(ref word1);
                                MACRO_MAKE_EPH_WORD(ref word2, 22, 1, 22, 2, hex_ephemeris);
                                double omegaDot = (word1 << 16 | word2) * PITWOM43;

                                MACRO_MAKE_EPH_WORD(ref word1, 23, 1, 23, 2, hex_ephemeris);
                                // The field fills the top 14 of 16 bits. After the shift, bit 13
                                // is its sign and bits 14–15 are filled, so 0x3FFF becomes 0xFFFF,
                                // which is -1.
                                word1 >>= 2;
                                if ((word1 & 0x2000) != 0)
                                {
                                    word1 |= 0xC000;
                                }
                                double idot = (short)word1 * PITWOM43;

                                MACRO_MAKE_EPH_WORD(ref word1, 11, 0, 11, 1, hex_ephemeris);
                                double cuc = (short)word1 * TWOM29;
                                MACRO_MAKE_EPH_WORD(ref word1, 13, 0, 13, 1, hex_ephemeris);
                                double cus = (short)word1 * TWOM29;
                                MACRO_MAKE_EPH_WORD(ref word1, 20, 0, 20, 1, hex_ephemeris);
                                double crc = (short)word1 * TWOM5;
                                MACRO_MAKE_EPH_WORD(ref word1, 8, 1, 8, 2, hex_ephemeris);
                                double crs = (short)word1 * TWOM5;
                                MACRO_MAKE_EPH_WORD(ref word1, 16, 0, 16, 1, hex_ephemeris);
                                double cic = (short)word1 * TWOM29;
                                MACRO_MAKE_EPH_WORD(ref word1, 18, 0, 18, 1, hex_ephemeris);
                                double cis = (short)word1 * TWOM29;

                                MACRO_MAKE_EPH_WORD(ref word1, 5, 1, 5, 2, hex_ephemeris);
                                // toc is row 5 bytes 1–2 times 16, the same scale as toe.
                                double toc = word1 * 16.0;

                                word1 = hex_ephemeris[6, 0];
                                MACRO_SET_UPPER(ref word1);
                                // af2 is a single signed byte scaled by 2^-55.
                                double af2 = (short)word1 * TWOM55;

                                MACRO_MAKE_EPH_WORD(ref word1, 6, 1, 6, 2, hex_ephemeris);
                                double af1 = (short)word1 * TWOM43;

                                // af0 uses the sign-extended row 7 byte 0 as its top byte and
                                // clears the two lowest bits of the rest. The integer is then four
                                // times the field, which the extra 0.25 in TWOM3125 cancels.
                                word1 = hex_ephemeris[7, 0];
                                MACRO_SET_UPPER(ref word1);
                                MACRO_MAKE_EPH_WORD(ref word2, 7, 1, 7, 2, hex_ephemeris);
                                word2 &= 0xFFFC;
                                double af0 = (word1 << 16 | word2) * TWOM3125;

                                // Values pass through a GpsSat and are converted by GetNavData
                                // before storing, unlike message 71, which fills NavData directly.
                                GpsSat sat = new GpsSat();
                                sat.Prn = (short)uiPrn;
                                sat.Clockd = af0;
                                sat.Clockv = af1;
                                sat.Clocka = af2;
                                sat.IODE = iode;
                                sat.Crs = crs;
                                sat.deltan = deltaN;
                                sat.M0 = m0;
                                sat.Cuc = cuc;
                                sat.E = ecc;
                                sat.Cus = cus;
                                sat.sA = sqrtA;
                                sat.TOE = toe;
                                sat.Cic = cic;
                                sat.Omega = omega0;
                                sat.Cis = cis;
                                sat.I0 = i0;
                                sat.Crc = crc;
                                sat.W = omegaW;
                                sat.Omegadot = omegaDot;
                                sat.Idot = idot;
                                sat.GpsWeek = uiWeek;
                                sat.SateHealth = health;
                                // The URA index becomes the value stored in SateN through
                                // Constant.uravalue.
                                sat.SateN = Constant.uravalue((int)uraIndex);
                                sat.TGD = tgd;
                                sat.IODC = iodc;

                                // TOC is stored as a date built from the message week and toc
                                // seconds.
                                GPStime toctime = new GPStime();
                                toctime.Week = (int)uiWeek;
                                toctime.Second = toc;
                                sat.TOC = toctime.datetime;

                                //check exits
                                bool bfind = false;
                                // The duplicate test compares PRN and toe as in message 71. PRNs
                                // above 32 are not stored.
                                for (int j = 0; j < GPSNavs.Count; j++)
                                {
                                    if ((long)GPSNavs[j].ulPRN == sat.Prn && GPSNavs[j].lToe == sat.TOE) { bfind = true; break; }
                                }
                                if (!bfind && Math.Abs(sat.Prn) <= 32)
                                {
                                    GPSNavs.Add(sat.GetNavData());
                                    _bIs_GPSNavFinished = true;
                                }
                            }
                            i = i - 1;

                            decodelength = Math.Max(0, i - 6);
                        }

                    }
                    #endregion

                    #region GLUNASS星历 (message 723)
                    else if (msgid == 723)
                    {
                        // Message 723 is a GLONASS ephemeris with a fixed 144-byte body layout.
                        if (Buffer.Length - i >= msglength + 4)
                        {
                            UInt64 crc32 = BitConverter.ToUInt32(Buffer, i + msglength);
                            UInt64 dwValue = CalculateBlockCRC32_2((uint)(i - headerlength), headerlength + msglength, Buffer);

                            // 144 bytes cover everything read below, from slot through n.
                            if (dwValue == crc32 && Buffer.Length - i >= 144)
                            {
                                // The slot is turned into a PRN by subtracting 37, and the
                                // frequency field into a channel by subtracting 7.
                                int slot = BitConverter.ToInt16(Buffer, i); i = i + 2;
                                int frequency = BitConverter.ToInt16(Buffer, i); i = i + 2;
                                byte almanac_health = Buffer[i]; i = i + 1;
                                byte almanac_health_accep = Buffer[i]; i = i + 1;
                                int any = BitConverter.ToInt16(Buffer, i); i = i + 2;
                                // The reference time is read as an integer and divided by 1000.
                                double d_reference_time = BitConverter.ToUInt32(Buffer, i) / 1000.0; i = i + 4;
                                UInt64 leap = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                // The stored value is 10800 minus the raw field; a raw 10782 gives
                                // 18. It is subtracted from the reference time and stored as
                                // leapseconds.
                                leap = 10800 - leap;
                                // Skips 4 bytes (2 + 1 + 1) that are not used.
                                i = i + 2; i = i + 1; i = i + 1;
                                Int32 initool = BitConverter.ToInt32(Buffer, i); i = i + 4;
                                uint health = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                double x = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double y = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double z = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double u = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double v = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double w = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double xls = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double yls = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double zls = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double tau = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double delta_tau = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double gamma = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double t_offset = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                // Shifts by 10800 and wraps negatives by adding 86400, so 3600
                                // becomes -7200 and then 79200.
                                t_offset = t_offset - 10800;
                                if (t_offset < 0) t_offset = t_offset + 86400;
                                Int32 N4 = BitConverter.ToInt32(Buffer, i); i = i + 4;
                                Int32 NT = BitConverter.ToInt32(Buffer, i); i = i + 4;
                                UInt64 DayNo = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                Int32 n = BitConverter.ToInt32(Buffer, i);

                                GLONav eph = new GLONav();
                                // The reference time uses the header week, not a week from the
                                // body, minus the leap value. Tb is derived from it by
                                // Constant.GetTKFromUTC.
                                eph.referenceTime = new GPStime((int)week, d_reference_time) - leap;//GPS roughly
                                eph.Tb = Constant.GetTKFromUTC(eph.referenceTime);
                                // Slots 37 and below give a PRN of 0 or less and are dropped.
                                eph.prn = slot - 37;

                                if (eph.prn > 0)
                                {
                                    eph.leapseconds = (int)leap;
                                    // TauN is stored with its sign flipped. The positions,
                                    // velocities and accelerations below are all divided by 1000.
                                    eph.TauN = -tau;
                                    eph.GammaN = gamma;
                                    eph.Tk = t_offset;
                                    eph.x = x / 1000.0;
                                    eph.u = u / 1000.0;
                                    eph.xls = xls / 1000.0;

                                    eph.status = (int)health;
                                    eph.y = y / 1000.0;
                                    eph.v = v / 1000.0;
                                    eph.yls = yls / 1000.0;
                                    // The channel is remembered per PRN in GLOChannelDic,
                                    // overwriting any earlier value. RANGE decoding (message 140)
                                    // reads it to pick GLONASS wavelengths.
                                    eph.channel = frequency - 7;
                                    this.GLOChannelDic[eph.prn] = eph.channel;
                                    eph.z = z / 1000.0;
                                    eph.w = w / 1000.0;
                                    eph.zls = zls / 1000.0;
                                    eph.rundays = (int)DayNo;

                                    // Appended without the PRN/time lookup used for GPS and
                                    // BeiDou.
                                    this.GLONavs.Add(eph);
                                    _bIs_GLONavFinished = true;
                                }
                            }
                            i = i - 1;
                            decodelength = Math.Max(0, i - 6);
                        }

                    }

                    #endregion

                    #region message 792
                    else if (msgid == 792)
                    {
                        // Message 792 goes through the same completeness check, CRC check and
                        // cursor rule, so the buffer advances past it like the others.
                        if (Buffer.Length - i >= msglength + 4)
                        {
                            UInt64 crc32 = BitConverter.ToUInt32(Buffer, i + msglength);
                            UInt64 dwValue = CalculateBlockCRC32_2((uint)(i - headerlength), headerlength + msglength, Buffer);

                            if (dwValue == crc32)
                            {
                                Int16 time = BitConverter.ToInt16(Buffer, i); i = i + 2;
                            }
                            i = i - 1;
                           decodelength = Math.Max(0, i - 6);
                        }
                    
                    }
                    #endregion

                    #region INONOSPHERIC (message 8)
                    else if (msgid == 8)
                    {
                        // Message 8 is an ionosphere/UTC parameter set with a fixed 112-byte
                        // layout.
                        if (Buffer.Length - i >= msglength + 4)
                        {
                            UInt64 crc32 = BitConverter.ToUInt32(Buffer, i + msglength);
                            UInt64 dwValue = CalculateBlockCRC32_2((uint)(i - headerlength), headerlength + msglength, Buffer);

                            // 112 bytes cover the 11 doubles and 6 four-byte integers read below.
                            if (dwValue == crc32 && Buffer.Length - i >= 112)
                            {
                                double a0 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double a1 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double a2 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double a3 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double b0 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double b1 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double b2 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double b3 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                UInt32 utc_wn = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                UInt32 tot = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                double A0 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                double A1 = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                UInt32 wn_lsf = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                UInt32 dn = BitConverter.ToUInt32(Buffer, i); i = i + 4;
                                Int32 dtls = BitConverter.ToInt32(Buffer, i); i = i + 4;
                                Int32 dtlsf = BitConverter.ToInt32(Buffer, i); i = i + 4;
                                double interval = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                // Only the eight a/b coefficients, the UTC A0/A1 terms and dtls
                                // are copied into the NFileHeader.
                                NFileHeader ionpa = new NFileHeader();
                                ionpa.A0 = a0;
                                ionpa.A1 = a1;
                                ionpa.A2 = a2;
                                ionpa.A3 = a3;
                                ionpa.B0 = b0;
                                ionpa.B1 = b1;
                                ionpa.B2 = b2;
                                ionpa.B3 = b3;
                                ionpa.UTC_A0 = A0;
                                ionpa.UTC_A1 = A1;
                                ionpa.LeapSeconds = dtls;

                                // Every message 8 that passes its CRC is appended; there is no
                                // duplicate check.
                                _bIs_ION_Finished = true;
                                IONs.Add(ionpa);
                            }

                            i = i - 1;
                            decodelength = Math.Max(0, i - 6);
                        }


                    }
                    #endregion

                    #region RANGE (message 140) 
                    else if (msgid == 140)
                    {
                        // Message 140 carries compressed observations: a 4-byte count, then
                        // 24-byte records.
                        if (Buffer.Length - i >= msglength + 4)
                        {
                            UInt64 u_checksum = BitConverter.ToUInt32(Buffer, i + msglength);
                            UInt64 u_calc_crc = CalculateBlockCRC32_2((uint)(i - headerlength), headerlength + msglength, Buffer);
                            // This path decides with CalculateBlockCRC32, which reads Buffer in
                            // place. It computes the same CRC as CalculateBlockCRC32_2 without
                            // copying the range first.
                            UInt64 uiTemp = CalculateBlockCRC32(Buffer, (int)(i - headerlength), (int)headerlength + msglength);

                            if (uiTemp == u_checksum)
                            {
                                // 198 slots indexed by PRN minus 1. Accepted PRNs reach at most
                                // 177, so every accepted record has a slot, and records for the
                                // same PRN on different frequencies merge into one slot.
                                List<GpsObsev> temobs = new List<GpsObsev>();
                                temobs.Clear();
                                for (int n = 0; n < 198; n++)
                                {
                                    GpsObsev gpsob = new GpsObsev();
                                    temobs.Add(gpsob);
                                }
                                // The count is read as 16 bits from the first 4 bytes, and records
                                // start right after them. A count above 852 drops the whole
                                // message.
                                int num_obs = BitConverter.ToInt16(Buffer, i); //num_obs
                                if (num_obs <= 852)
                                {
                                    i = i + 4;

                                    int nn = 0;
                                    // Stops when fewer than 24 bytes remain or the count is
                                    // reached. A body shorter than count × 24 therefore yields
                                    // fewer records without error.
                                    while (Buffer.Length - i >= 24 && nn < num_obs)  //24
                                    {
                                        int trackingstatus, prn;
                                        trackingstatus = BitConverter.ToInt32(Buffer, i);
                                        prn = Buffer[i + 17];

                                        double D = 0.0f;
                                        // Doppler is the low 28 bits, sign-extended when bit 27 is
                                        // set, then divided by 256. For example, 0x0FFFFF00
                                        // becomes 0xFFFFFF00, which is -256, giving -1.0.
                                        UInt32 dopplerunit = BitConverter.ToUInt32(Buffer, i + 4);
                                        dopplerunit = dopplerunit & 0x0fffffff;
                                        if ((dopplerunit >> (31 - 4)) == 0x01)
                                            dopplerunit = dopplerunit | 0xf0000000;
                                        D = ((Int32)dopplerunit) / 256.0;

                                        // The high nibble of byte i+7 forms the low 4 bits of the
                                        // pseudorange. The 32-bit value at i+8 times 16 plus the
                                        // nibble, over 128, gives for example (1000 × 16 + 8) /
                                        // 128 = 125.0625.
                                        UInt32 uitemp = BitConverter.ToUInt32(Buffer, i + 7);
                                        uitemp = (uitemp >> 4) & 0x0f;
                                        double P = BitConverter.ToUInt32(Buffer, i + 8) * 16.0 + uitemp;
                                        P /= 128.0;
                                        // Carrier phase is a signed 32-bit value over 256.
                                        double L = BitConverter.ToInt32(Buffer, i + 12) / 256.0;

                                        // Bits 5–9 of the 16-bit value at i+20 plus 20, so C/N0
                                        // ranges from 20 to 51.
                                        double CN0 = ((BitConverter.ToUInt16(Buffer, i + 20) & 0x3FF) >> 5) + 20;

                                        // In C# the shift binds tighter than &, so the masks are
                                        // 0x70000 for the system (bits 16–18) and 0x3E00000 for
                                        // the signal type (bits 21–25).
                                        int sys = (byte)((trackingstatus & 0x0007 << 16) >> 16);
                                        int freq = (byte)((trackingstatus & 0x1F << 21) >> 21);

                                        double wavelength = 0.0;
                                        int freqindex = -1;
                                        // Maps system and signal type to slot 1, 2 or 5 and to a
                                        // wavelength. Any pair not listed leaves freqindex at -1,
                                        // and the record is skipped below.
                                        if (sys == 0)//GPS
                                        {
                                            if (freq == 0)
                                            {
                                                freqindex = 1;
                                                wavelength = 0.19029367279836487; // L1

                                            }
                                            else if (freq == 5 || freq == 9 || freq == 17)
                                            {
                                                freqindex = 2;
                                                wavelength = 0.24421021342456825; // L2
                                            }
                                            else if (freq == 14 || freq == 2)
                                            {
                                                freqindex = 5;
                                                wavelength = 0.25482804879085386; // L5
                                            }
                                        }
                                        else if (sys == 1)//GLONASS
                                        {
                                            int iSatChan = -99;

                                            // The GLONASS channel comes from the table learned
                                            // from message 723, falling back to
                                            // GloSatellite.GetChannel. If the channel is -99, no
                                            // wavelength is set and the record is skipped.
                                            if (this.GLOChannelDic.ContainsKey(prn - 37))
                                            {
                                                iSatChan = this.GLOChannelDic[prn - 37];
                                            }
                                            else
                                            {
                                                iSatChan = GloSatellite.GetChannel(prn - 37);
                                            }
                                            if (iSatChan != -99)
                                            {
                                                if (freq == 0)
                                                {
                                                    freqindex = 1;
                                                    wavelength = Constant.GetGloL1B1(iSatChan);
                                                }
                                                else if (freq == 1 || freq == 5)
                                                {
                                                    freqindex = 2;
                                                    wavelength = Constant.GetGloL2B2(iSatChan);
                                                }
                                            }
                                        }
                                        else if (sys == 4)//BD2
                                        {
                                            if (freq == 0)
                                            {
                                                freqindex = 1;
                                                wavelength = 0.19203948631027648;// B1
                                            }
                                            else if (freq == 17)
                                            {
                                                freqindex = 2;
                                                wavelength = 0.2483493695843067; // B2
                                            }
                                            else if (freq == 2)
                                            {
                                                freqindex = 5;
                                                wavelength = 0.2363324646044209; // B3
                                            }
                                        }


                                        //check if data is tracked
                                        bool btracked = true;
                                        // Accepted PRN ranges are 1–32 for GPS, 38–61 for GLONASS
                                        // and 141–177 for BeiDou. Any other system is rejected.
                                        if (prn <= 0)
                                            btracked = false;
                                        else if (sys == 0) { if (prn > 32) btracked = false; }
                                        else if (sys == 1) { if (prn <= 37 || prn >= 62) btracked = false; }
                                        else if (sys == 4) { if (prn <= 140 || prn >= 178) btracked = false; }
                                        else btracked = false;

                                        if (!btracked || freqindex == -1)
                                        {
                                            i = i + 24;//24
                                            nn++;
                                            continue;
                                        }

                                        // correct Carrier by Range
                                        double Carrier = P / wavelength + L;
                                        // Carrier is P/λ plus L in cycles. Its ratio to 8388608
                                        // (2^23) is rounded, and that many 2^23 blocks are taken
                                        // off L. For example, 2.3 becomes floor(2.8) = 2. At or
                                        // below zero, 0.5 is subtracted before flooring, so -1.2
                                        // gives -2.
                                        double NWLAMBDA = 8388608.0;
                                        double I = Carrier / NWLAMBDA;
                                        if (I <= 0) I = I - 0.5; else I = I + 0.5;
                                        I = Math.Floor(I);
                                        L -= NWLAMBDA * I;

                                        // Bits 10 and 12 of the tracking status gate the values:
                                        // when clear, L or P is zeroed but the record is still
                                        // stored.
                                        if ((((byte)((trackingstatus & 0x0400) >> 10)) == 0))//PRN is invalid
                                            L = 0.0;
                                        if ((((byte)((trackingstatus & 0x1000) >> 12)) == 0))//PSRValidMask is invalid	
                                            P = 0.0;

                                        // The slot is read, filled for one frequency and written
                                        // back, so other frequencies already merged into it are
                                        // kept. Phase is stored negated.
                                        GpsObsev gps = temobs[prn - 1];
                                        gps.Prn = (short)prn;
                                        if (freqindex == 1)
                                        {
                                            gps.L1 = -L;
                                            gps.C1 = P;
                                            gps.S1 = CN0;
                                            gps.D1 = D;
                                        }
                                        else if (freqindex == 2)
                                        {
                                            gps.L2 = -L;
                                            gps.P2 = P;
                                            gps.S2 = CN0;
                                            gps.D2 = D;
                                        }
                                        else if (freqindex == 5)
                                        {
                                            gps.L5 = -L;
                                            gps.P5 = P;
                                            gps.S5 = CN0;
                                            gps.D5 = D;
                                        }
                                        // Writing the slot back keeps the update even if GpsObsev
                                        // is a value type.
                                        temobs[prn - 1] = gps;

                                        i = i + 24;//24
                                        nn++;
                                    }
                                    List<GlonassObsev> glosatlist = new List<GlonassObsev>();
                                    List<CmpObsev> cmpsatlist = new List<CmpObsev>();
                                    List<GpsObsev> gpssatlist = new List<GpsObsev>();

                                    // Splits slots by PRN range, removing 37 from GLONASS and 140
                                    // from BeiDou numbers. Untouched slots keep PRN 0 and fall
                                    // out.
                                    for (int j = 0; j < temobs.Count; j++)
                                    {
                                        if (temobs[j].Prn >= 38 && temobs[j].Prn <= 61)
                                        {
                                            GlonassObsev gso = new GlonassObsev();
                                            gso.Prn = (short)(temobs[j].Prn - 37);
                                            gso.S1 = temobs[j].S1;
                                            gso.S2 = temobs[j].S2;
                                            gso.S5 = temobs[j].S5;
                                            gso.D1 = temobs[j].D1;
                                            gso.D2 = temobs[j].D2;
                                            gso.D5 = temobs[j].D5;
                                            gso.L1 = temobs[j].L1;
                                            gso.L2 = temobs[j].L2;
                                            gso.L5 = temobs[j].L5;
                                            gso.C1 = temobs[j].C1;
                                            gso.P1 = temobs[j].P1;
                                            gso.P2 = temobs[j].P2;
                                            gso.P5 = temobs[j].P5;

                                            // Message 140 leaves the GLONASS channel unknown
                                            // (-99); message 43 fills it from the record.
                                            gso.channel = -99;
                                            glosatlist.Add(gso);
                                        }
                                        else if (temobs[j].Prn >= 141 && temobs[j].Prn <= 177)
                                        {
                                            CmpObsev cso = new CmpObsev();
                                            cso.Prn = (short)(temobs[j].Prn - 140);
                                            cso.S1 = temobs[j].S1;
                                            cso.S2 = temobs[j].S2;
                                            cso.S5 = temobs[j].S5;
                                            cso.D1 = temobs[j].D1;
                                            cso.D2 = temobs[j].D2;
                                            cso.D5 = temobs[j].D5;
                                            cso.L1 = temobs[j].L1;
                                            cso.L2 = temobs[j].L2;
                                            cso.L5 = temobs[j].L5;
                                            cso.C1 = temobs[j].C1;
                                            cso.P1 = temobs[j].P1;
                                            cso.P2 = temobs[j].P2;
                                            cso.P5 = temobs[j].P5;
                                            cmpsatlist.Add(cso);
                                        }
                                        else if (temobs[j].Prn > 0 && temobs[j].Prn <= 32)
                                        {
                                            gpssatlist.Add(temobs[j]);
                                        }
                                    }
                                    //记录数据后 ，将卫星数据初始化
                                    Observ gt = new Observ();
                                    // The epoch time is the header week plus time of week divided
                                    // by 1000.
                                    GPStime gtime = new GPStime();
                                    gtime.Week = (int)week;
                                    gtime.Second = week_seconds / 1000.0;
                                    gt.Gpstime = gtime;

                                    gt.GpsObsevN = gpssatlist.ToArray();
                                    gt.obsnum = gt.GpsObsevN.Length;

                                    GloOneObserv glo = new GloOneObserv();
                                    glo.GlonassObsevN = glosatlist.ToArray();
                                    glo.obsnum = glosatlist.Count;

                                    CmpOneObserv cmp = new CmpOneObserv();
                                    cmp.CmpObsevN = cmpsatlist.ToArray();
                                    cmp.obsnum = cmpsatlist.Count;
                                    cmp.Gpstime = gtime.Clone();

                                    //数据对象压入缓冲区
                                    if (glo.obsnum + gt.obsnum + cmp.obsnum > 0)
                                    {
                                        // A fresh EpochObserv is created for each epoch, so
                                        // entries already in GNSSObservs are not changed.
                                        // GnssEpoch only points at the most recent one.
                                        GnssEpoch = new EpochObserv();
                                        GnssEpoch.EpochTime = gt.Gpstime.Clone();
                                        GnssEpoch.Gps = gt;
                                        GnssEpoch.Glo = glo;
                                        GnssEpoch.Cmp = cmp;
                                        GNSSObservs.Add(GnssEpoch);

                                        _bIs_1004Finished = true;
                                    }
                                }


                            }
                            i = i - 1;
                            decodelength = Math.Max(0, i - 6);
                        }
                    }
                    #endregion

                    #region MEASUREMENT (43 )
                    else if (msgid == 43)
                    {
                        // Message 43 has uncompressed 44-byte records with the same count prefix
                        // and tracking-status bits as message 140.
                        if (Buffer.Length - i >= msglength + 4)
                        {
                            UInt64 u_checksum = BitConverter.ToUInt32(Buffer, i + msglength);
                            UInt64 u_calc_crc = CalculateBlockCRC32_2((uint)(i - headerlength), headerlength + msglength, Buffer);
                            // As in message 140, CalculateBlockCRC32 decides acceptance.
                            UInt64 uiTemp = CalculateBlockCRC32(Buffer, (int)(i - headerlength), (int)headerlength + msglength);

                            if (uiTemp == u_checksum)
                            {
                                List<GpsObsev> temobs = new List<GpsObsev>();
                                temobs.Clear();
                                for (int n = 0; n < 198; n++)
                                {
                                    GpsObsev gpsob = new GpsObsev();
                                    temobs.Add(gpsob);
                                }
                                int num_obs = BitConverter.ToInt16(Buffer, i);
                                // The cursor moves past the count before the limit test, which is
                                // harmless because a rejected message leaves the loop anyway.
                                i = i + 4;//num_obs
                                if (num_obs <= 852)
                                {
                                    int nn = 0;
                                    // Every field of a 44-byte record (2+2+8+4+8+4+4+4+4+4) is
                                    // read before any test, so the skip paths below only bump nn
                                    // without moving i.
                                    while (Buffer.Length - i >= 44 && nn < num_obs)  // fixed is 44
                                    {
                                        int id1 = BitConverter.ToUInt16(Buffer, i); i = i + 2;
                                        int id2 = BitConverter.ToUInt16(Buffer, i); i = i + 2;
                                        double bf = BitConverter.ToDouble(Buffer, i); i = i + 8;

                                        i = i + 4;

                                        double BP = BitConverter.ToDouble(Buffer, i); i = i + 8;
                                        // Carrier values beyond ±999999999 are pulled back by that
                                        // amount, so 1000000005.0 becomes 6.0.
                                        if (BP > 999999999.0) { BP = BP - 999999999.0; }
                                        else if (BP < -999999999.0) { BP = BP + 999999999.0; }
                                        i = i + 4;

                                        float ADR_SD = BitConverter.ToSingle(Buffer, i); i = i + 4;
                                        float PSR_SD = BitConverter.ToSingle(Buffer, i); i = i + 4;
                                        float dopplerSD = BitConverter.ToSingle(Buffer, i); i = i + 4;

                                        int ui32_bitsres = BitConverter.ToInt32(Buffer, i); i = i + 4;

                                        // The same system and signal bit fields as message 140,
                                        // with the same operator binding.
                                        int sys = (byte)((ui32_bitsres & 0x0007 << 16) >> 16);
                                        int freq = (byte)((ui32_bitsres & 0x1F << 21) >> 21);

                                        int freqindex = -1;
                                        if (sys == 0)//GPS
                                        {
                                            if (freq == 0)
                                            {
                                                freqindex = 1;
                                            }
                                            else if (freq == 5 || freq == 9 || freq == 17)
                                            {
                                                freqindex = 2;
                                            }
                                            else if (freq == 14 || freq == 2)
                                            {
                                                freqindex = 5;
                                            }
                                        }
                                        else if (sys == 1)//GLONASS
                                        {
                                            if (freq == 0)
                                            {
                                                freqindex = 1;
                                            }
                                            else if (freq == 1 || freq == 5)
                                            {
                                                freqindex = 2;
                                            }
                                        }
                                        else if (sys == 4)//BD2
                                        {
                                            if (freq == 0)
                                            {
                                                freqindex = 1;
                                            }
                                            else if (freq == 17)
                                            {
                                                freqindex = 2;
                                            }
                                            else if (freq == 2)
                                            {
                                                freqindex = 5;
                                            }
                                        }


                                        //check if data is tracked
                                        bool btracked = true;
                                        // Uses the same PRN ranges as message 140, applied to id1.
                                        if (id1 <= 0)
                                            btracked = false;
                                        else if (sys == 0) { if (id1 > 32) btracked = false; }
                                        else if (sys == 1) { if (id1 <= 37 || id1 >= 62) btracked = false; }
                                        else if (sys == 4) { if (id1 <= 140 || id1 >= 178) btracked = false; }
                                        else btracked = false;

                                        if (!btracked || freqindex == -1)
                                        {
                                            nn++;
                                            continue;
                                        }

                                        // Bit 10 zeroes the carrier (BP) and bit 12 zeroes the
                                        // pseudorange (bf).
                                        if ((((byte)((ui32_bitsres & 0x0400) >> 10)) == 0))//PRN is invalid
                                        {
                                            BP = 0.0;
                                        }
                                        if ((((byte)((ui32_bitsres & 0x1000) >> 12)) == 0))//PSRValidMask is invalid
                                        {
                                            bf = 0.0;
                                        }

                                        GpsObsev gps = temobs[id1 - 1];
                                        gps.Prn = (short)id1;
                                        // The second id minus 7 becomes the channel, which later
                                        // reaches GlonassObsev.channel.
                                        gps.channelno = (short)(id2 - 7);
                                        if (freqindex == 1)
                                        {
                                            gps.L1 = -BP;
                                            gps.C1 = bf;
                                            // For this message the S fields receive PSR_SD and the
                                            // D fields receive ADR_SD.
                                            gps.S1 = PSR_SD;
                                            gps.D1 = ADR_SD;
                                        }
                                        else if (freqindex == 2)
                                        {
                                            gps.L2 = -BP;
                                            gps.P2 = bf;
                                            gps.S2 = PSR_SD;
                                            gps.D2 = ADR_SD;
                                        }
                                        else if (freqindex == 5)
                                        {
                                            gps.L5 = -BP;
                                            gps.P5 = bf;
                                            gps.S5 = PSR_SD;
                                            gps.D5 = ADR_SD;
                                        }
                                        else
                                        {
                                            nn++;
                                            continue;
                                        }

                                        // Stores the merged slot back, as in message 140.
                                        temobs[id1 - 1] = gps;

                                        nn++;
                                    }
                                    List<GlonassObsev> glosatlist = new List<GlonassObsev>();
                                    List<CmpObsev> cmpsatlist = new List<CmpObsev>();
                                    List<GpsObsev> gpssatlist = new List<GpsObsev>();

                                    for (int j = 0; j < temobs.Count; j++)
                                    {
                                        if (temobs[j].Prn >= 38 && temobs[j].Prn <= 61)
                                        {
                                            GlonassObsev gso = new GlonassObsev();
                                            gso.Prn = (short)(temobs[j].Prn - 37);
                                            gso.S1 = temobs[j].S1;
                                            gso.S2 = temobs[j].S2;
                                            gso.S5 = temobs[j].S5;
                                            gso.D1 = temobs[j].D1;
                                            gso.D2 = temobs[j].D2;
                                            gso.D5 = temobs[j].D5;
                                            gso.L1 = temobs[j].L1;
                                            gso.L2 = temobs[j].L2;
                                            gso.L5 = temobs[j].L5;
                                            gso.C1 = temobs[j].C1;
                                            gso.P1 = temobs[j].P1;
                                            gso.P2 = temobs[j].P2;
                                            gso.P5 = temobs[j].P5;
                                            // Carries the channel taken from the record, so
                                            // GLONASS observations from message 43 need no table
                                            // lookup.
                                            gso.channel = temobs[j].channelno;
                                            glosatlist.Add(gso);
                                        }
                                        else if (temobs[j].Prn >= 141 && temobs[j].Prn <= 177)
                                        {
                                            CmpObsev cso = new CmpObsev();
                                            cso.Prn = (short)(temobs[j].Prn - 140);
                                            cso.S1 = temobs[j].S1;
                                            cso.S2 = temobs[j].S2;
                                            cso.S5 = temobs[j].S5;
                                            cso.D1 = temobs[j].D1;
                                            cso.D2 = temobs[j].D2;
                                            cso.D5 = temobs[j].D5;
                                            cso.L1 = temobs[j].L1;
                                            cso.L2 = temobs[j].L2;
                                            cso.L5 = temobs[j].L5;
                                            cso.C1 = temobs[j].C1;
                                            cso.P1 = temobs[j].P1;
                                            cso.P2 = temobs[j].P2;
                                            cso.P5 = temobs[j].P5;
                                            cmpsatlist.Add(cso);
                                        }
                                        else if (temobs[j].Prn > 0 && temobs[j].Prn <= 32)
                                        {
                                            gpssatlist.Add(temobs[j]);
                                        }
                                    }
                                    //记录数据后 ，将卫星数据初始化
                                    Observ gt = new Observ();
                                    GPStime gtime = new GPStime();
                                    gtime.Week = (int)week;
                                    gtime.Second = week_seconds / 1000.0;
                                    gt.Gpstime = gtime;

                                    gt.GpsObsevN = gpssatlist.ToArray();
                                    gt.obsnum = gt.GpsObsevN.Length;

                                    GloOneObserv glo = new GloOneObserv();
                                    glo.GlonassObsevN = glosatlist.ToArray();
                                    glo.obsnum = glosatlist.Count;

                                    CmpOneObserv cmp = new CmpOneObserv();
                                    cmp.CmpObsevN = cmpsatlist.ToArray();
                                    cmp.obsnum = cmpsatlist.Count;
                                    cmp.Gpstime = gtime.Clone();

                                    //数据对象压入缓冲区
                                    if (glo.obsnum + gt.obsnum + cmp.obsnum > 0)
                                    {
                                        GnssEpoch = new EpochObserv();
                                        GnssEpoch.EpochTime = gt.Gpstime.Clone();
                                        GnssEpoch.Gps = gt;
                                        GnssEpoch.Glo = glo;
                                        GnssEpoch.Cmp = cmp;
                                        GNSSObservs.Add(GnssEpoch);

                                        _bIs_1004Finished = true;
                                    }

                                }


                            }
                            i = i - 1;
                            decodelength = Math.Max(0, i - 6);
                        }
                    }

                    #endregion

                }
            }
            // Messages skipped because their bodies are still incomplete do not move this value.
            // They remain in the buffer for the next call.
            return decodelength;

        }

        /// <summary>
        /// Reads one or two bit fields from a 30-bit-word frame and joins them. The first part is
        /// signed when isSign is true, and the second part is always unsigned and becomes the low
        /// bits. Positions are 1-based data-bit numbers.
        /// </summary>
        public long GetSplitValue(byte[] framedata, bool isSign, int firstpos, int firstlen, int secondpos, int secondlen)
        {
            int truebitidx = 0;
            // Converts the 1-based data-bit position to a 0-based buffer bit offset.
            GetBDICDIndx(firstpos - 1, out truebitidx);
            long lvalue = 0;
            if (isSign)
            {
                lvalue = GetBitInt64(framedata, truebitidx, firstlen);
            }
            else
            {
                lvalue = (long)GetBitUInt64(framedata, truebitidx, firstlen);
            }

            // Callers pass -1 for a single-part field, so any position of 0 or below skips the
            // second part.
            if (secondpos > 0)
            {
                GetBDICDIndx(secondpos - 1, out truebitidx);
                UInt64 ultemp = GetBitUInt64(framedata, truebitidx, secondlen);

                // Shifting the signed first part keeps its sign. For example, first part -1 (1
                // bit) and a 31-bit second part of 0 give -2147483648.
                lvalue = (lvalue << secondlen) | (long)ultemp;
            }
            return lvalue;
        }

        /// <summary>
        /// Each 30-bit word sits in 32 bit positions with two leading bits skipped. For example,
        /// bit 0 maps to 2, bit 29 to 31 and bit 30 to 34.
        /// </summary>
        public void GetBDICDIndx(int bitidx, out int truebitidx)
        {
            int sourcebitidx = bitidx;
            int truebitidx00 = bitidx;
            // nm is the word index; the skipped bits from that word and all earlier ones are
            // added.
            int nm = sourcebitidx / 30;
            truebitidx00 = sourcebitidx + (nm + 1) * 2;
            truebitidx = truebitidx00;

        }

        /// <summary>
        /// Sign-extends a byte held in the low half of a ushort. If bit 7 is set, the upper byte
        /// becomes 0xFF, so 0x0080 becomes 0xFF80.
        /// </summary>
        public static void MACRO_SET_UPPER(ref UInt16 word_to_set)
        {
            if (((word_to_set) & 0x0080) != 0)
            {
                word_to_set = (ushort)(word_to_set | 0xFF00);
            }
        }


        /// <summary>
        /// Builds a 16-bit value from two cells of the word table: the high byte from [w1,b1] and
        /// the low byte from [w2,b2]. The two cells may lie in different rows.
        /// </summary>
        public static void MACRO_MAKE_EPH_WORD(ref ushort e_wd, int w1, int b1, int w2, int b2, byte[,] hex_ephemeris)
        {
            e_wd = (ushort)((hex_ephemeris[(w1), (b1)] << 8) | hex_ephemeris[(w2), (b2)]);
        }

        /// <summary>
        /// Computes one CRC-32 table entry on the fly: eight shift steps with the reflected
        /// polynomial 0xEDB88320 applied when the low bit is 1.
        /// </summary>
        public static UInt64 CRC32Value_2(int i)
        {
            ulong ulPolynomial = 0xEDB88320;
            ulong j;
            ulong ulCRC;
            ulCRC = (ulong)i;
            for (j = 8; j > 0; j--)
            {
                if ((ulCRC & 1) == 1)
                {
                    ulCRC = (ulCRC >> 1) ^ ulPolynomial;
                }
                else
                {
                    ulCRC >>= 1;
                }
            }
            return ulCRC;
        }

        /// <summary>
        /// A byte-wise reflected CRC-32 starting from 0 with no final inversion. The result is
        /// compared against the 4-byte trailer read after each body.
        /// </summary>
        public static UInt64 CalculateBlockCRC32_2(byte[] uBuffer, UInt64 ulCount)
        {
            UInt64 temp1;
            UInt64 temp2;
            UInt64 crc = 0;
            int i = 0;
            // Post-decrement ends the loop after exactly ulCount bytes, and a count of 0 returns
            // 0.
            while (ulCount-- != 0)
            {
                temp1 = (crc >> 8) & 0x00FFFFFF;
                temp2 = CRC32Value_2(((int)crc ^ uBuffer[i++]) & 0xff);
                crc = temp1 ^ temp2;
            }
            return crc;
        }

        /// <summary>
        /// Copies the range out first, so Array.Copy throws if start plus length runs past buf.
        /// </summary>
        public static UInt64 CalculateBlockCRC32_2(UInt32 start, UInt32 len, byte[] buf)
        {
            byte[] temp = new byte[len];
            Array.Copy(buf, start, temp, 0, len);
            return CalculateBlockCRC32_2(temp, len);
        }


        /// <summary>
        /// Same per-byte step as CRC32Value_2, taking a ulong argument.
        /// </summary>
        private ulong CRC32Value(ulong i)
        {
            ulong ulPolynomial = 0xEDB88320;
            ulong j;
            ulong ulCRC;
            ulCRC = i;
            for (j = 8; j > 0; j--)
            {
                if ((ulCRC & 1) != 0)
                    ulCRC = (ulCRC >> 1) ^ ulPolynomial;
                else
                    ulCRC >>= 1;
            }
            return ulCRC;
        }

        /// <summary>
        /// Same CRC as CalculateBlockCRC32_2, read in place from stindex, so no copy is made.
        /// </summary>
        public UInt64 CalculateBlockCRC32(byte[] bts, int stindex, int length)
        {
            UInt64 temp1;
            UInt64 temp2;
            UInt64 crc = 0;
            int count = length;
            int i = 0;
            while (count-- != 0)
            {
                temp1 = (crc >> 8) & 0x00FFFFFF;
                // Masking to 0xff makes only the low byte of the running CRC combine with the
                // input byte.
                temp2 = CRC32Value(((crc ^ bts[stindex + i])) & 0xff);
                i++;
                crc = temp1 ^ temp2;
            }
            return crc;
        }

        /// <summary>
        /// Bit 0 is the most significant bit of data[bitStart/8]. For example, {0xAB, 0xCD} with
        /// bitStart 4 and length 8 gives 0xBC.
        /// </summary>
        public UInt64 GetBitUInt64(byte[] data, int bitStart, int bitsLength)//bit位是从右往左读的 0 1 2 3 4 5 6 7
        {
            int bytesStart = bitStart / 8;
            int bitStart1 = bitStart % 8;
            int bytesLength = (bitStart1 + bitsLength + 7) / 8;
            // A field reaching past the array returns 0 instead of throwing, so a short buffer
            // reads as zeros.
            if (bytesStart + bytesLength > data.Length) return 0;
            UInt64 nbit = 0;

            for (int i = 0; i < bytesLength; i++)
            {
                nbit <<= 8;
                nbit |= data[bytesStart + i];
            }
            // The left shift drops the bits before bitStart and the right shift keeps bitsLength
            // bits. This holds while bitStart % 8 plus bitsLength is at most 64.
            nbit <<= 64 - bytesLength * 8 + bitStart1;//移除bitStart之前的bit并保留指定长度
            nbit >>= 64 - bitsLength;
            return nbit;
        }
        /// <summary>
        /// Same extraction as GetBitUInt64, then the top bit of the field is used as its sign.
        /// </summary>
        public Int64 GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            int bytesStart = bitStart / 8;
            int bitStart1 = bitStart % 8;
            int bytesLength = (bitStart1 + bitsLength + 7) / 8;
            if (bytesStart + bytesLength > data.Length) return 0;
            UInt64 nbit = 0;

            for (int i = 0; i < bytesLength; i++)
            {
                nbit <<= 8;
                nbit |= data[bytesStart + i];

            }
            nbit <<= 64 - bytesLength * 8 + bitStart1;//移除bitStart之前的bit并保留指定长度
            nbit >>= 64 - bitsLength;//恢复原来 到 读取的bit数据布局
            UInt64 n2 = 1;
            // Tests the field's highest bit. For example, the 3-bit field 0b111 read from 0xE0 has
            // it set.
            n2 <<= bitsLength - 1;//负号检查
            n2 = nbit & n2;
            if (n2 >= 1)
            {
                // Fills every bit above the field with ones, so 0b111 becomes all ones, which is
                // -1 as Int64.
                n2 = ulong.MaxValue << bitsLength;//補負號
                nbit = n2 | nbit;
            }
            return (Int64)nbit;
        }

    }
}
