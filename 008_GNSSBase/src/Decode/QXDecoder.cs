/*
 * Decodes a binary receiver stream of framed messages into GPS, GLONASS and BeiDou observation
 * epochs, broadcast ephemerides and ionosphere/UTC parameter sets. DecodeStream appends incoming
 * bytes to listBuffer, runs Decode over the whole buffer and removes the prefix Decode reports as
 * consumed, so a frame split across reads is finished on a later call. Decode looks for a
 * three-byte sync pattern, checks each frame's CRC-32 and dispatches on the message ID to a branch
 * that parses the body, appends to a private list and raises the matching public _bIs_ flag.
 * Callers poll those flags and drain results through the Get methods, which return a snapshot,
 * empty the list and clear the flag. The static leapsecond links branches: message 8 and message
 * 723 frames write it, and message 792 frames read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GNSSBase.Decode
{
    using GNSSBase.BaseCls;
    using GNSSBase.Sate;

    /// <summary>
    /// 多系统GNSS接收机二进制数据流解码
    /// </summary>
    public class QXDecoder
    {
        #region 字段---
        /// <summary>
        /// 站坐标列表
        /// </summary>
        private List<double[]> PosXYZlist = new List<double[]>();

        #region 私有---
        /// <summary>
        /// 电离层参数
        /// </summary>
        private List<NFileHeader> IONs = new List<NFileHeader>();

        /// <summary>
        /// 解码之后的 多系统观测值 列表 一个周期的存在一个列表里面
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        /// <summary>
        /// 解码之后的 gps星历 列表
        /// </summary>
        private List<NavData> GPSNavs = new List<NavData>();

        /// <summary>
        /// 解码之后的 glo星历
        /// </summary>
        private List<GLONav> GLONavs = new List<GLONav>();

        /// <summary>
        /// 解码之后的 北斗 星历
        /// </summary>
        private List<CMPNav> BeidouNavs = new List<CMPNav>();

        /// <summary>
        /// Last epoch assembled by an observation branch; a new object is created before each add,
        /// so epochs already queued in GNSSObservs are not altered by later frames.
        /// </summary>
        private EpochObserv GnssEpoch = new EpochObserv();
        #endregion

        /// <summary>
        /// 数据缓冲区
        /// </summary>
        public List<byte> listBuffer = new List<byte>(12000);

        /// <summary> 单位信息字典
        /// 表示某msg id的数据大小
        /// </summary>
        private Dictionary<int, int> typedic = new Dictionary<int, int>();

        /// <summary>
        /// Maps GLONASS slot number (receiver ID minus 37) to frequency channel (channel field
        /// minus 7); ephemeris frames 723 and 792 fill it and the message 140 branch reads it to
        /// pick wavelengths. A later frame for the same slot overwrites the entry.
        /// </summary>
        private Dictionary<int, int> GLOChannelDic = new Dictionary<int, int>();
        #endregion

        #region 公共标志位---

        /// <summary>
        /// 是否解码了 新 1004
        /// </summary>
        public bool _bIs_1004Finished = false;

        /// <summary>
        /// 是否解码了 gps电文
        /// </summary>
        public bool _bIs_GPSNavFinished = false;
        /// <summary>
        /// 是否解码了 glonass电文
        /// </summary>
        public bool _bIs_GLONavFinished = false;
        /// <summary>
        /// 是否解码了 bds电文
        /// </summary>
        public bool _bIs_BDSNavFinished = false;
        /// <summary>
        /// 是否解码了基站坐标
        /// </summary>
        public bool _bIs_1005Finished = false;

        /// <summary>
        /// 是否完成了 解码 电离层模型参数
        /// </summary>
        public bool _bIs_ION_Finished = false;

        #endregion

        /// <summary>
        /// Set to 1 in Decode as soon as a sync pattern is seen; the code here assigns no other
        /// value after construction.
        /// </summary>
        public int decodeState = 0;

        #region 获取 解码信息的属性----
        /// <summary>
        /// Drains the ionosphere/UTC sets decoded from message 8 frames: the array is taken before
        /// the list is emptied and the flag cleared, so each set is handed out once and an empty
        /// array comes back when nothing new arrived.
        /// </summary>
        public NFileHeader[] GetIONdatas()
        {
            var datas = IONs.ToArray();
            IONs.Clear();
            this._bIs_ION_Finished = false;
            return datas;
        }

        /// <summary>
        /// 获得 当前 解码完成的新1004列表
        /// </summary>
        /// <returns>新1004列表</returns>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            // ToArray takes the snapshot before Clear, so the returned array keeps its epochs; the
            // flag stays false until the next observation frame adds one.
            var datas = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            //更新状态位
            this._bIs_1004Finished = false;
            return datas;
        }

        /// <summary>
        /// 获得 当前 解码完成的GPS电文
        /// </summary>
        /// <returns>NavData类型 电文列表</returns>
        public NavData[] GetGPSNdatas()
        {
            // Entries handed out here are no longer seen by the PRN/Toe duplicate test in Decode,
            // so a repeat broadcast of the same set can be queued and returned again later.
            var datas = GPSNavs.ToArray();
            GPSNavs.Clear();
            //更新状态位
            this._bIs_GPSNavFinished = false;
            return datas;
        }

        /// <summary>
        /// 获得 当前 解码完成的 北斗电文
        /// </summary>
        /// <returns></returns>
        public CMPNav[] GetCMPNdatas()
        {
            // Same drain step for BeiDou records from messages 0x47, 412 and 1696; after the list
            // is emptied the duplicate test in Decode starts over.
            var datas = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            //更新状态位
            this._bIs_BDSNavFinished = false;
            return datas;
        }

        /// <summary>
        /// 获得 当前 解码完成的 Glo电文
        /// </summary>
        /// <returns></returns>
        public GLONav[] GetGLONdatas()
        {
            // GLONASS records from messages 723 and 792 are appended without a duplicate test, so
            // one drain can hold several records for the same slot.
            var datas = GLONavs.ToArray();
            GLONavs.Clear();
            //更新状态位
            this._bIs_GLONavFinished = false;
            return datas;
        }

        /// <summary>
        /// 获得当前解码完成的基站坐标
        /// </summary>
        /// <returns></returns>
        public List<double[]> GetStationPosList()
        {
            // A new list is built from the stored one before Clear runs, so the caller's list is
            // not emptied along with the field.
            var datas = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            //更新状态位
            this._bIs_1005Finished = false;
            return datas;
        }

        #endregion

        #region 功能函数---

        /// <summary>
        /// TWOMn holds 2^-n and TWOPn holds 2^n, each derived from a neighbour by exact
        /// power-of-two division or multiplication, e.g. TWOM6 = 0.03125 / 2 = 2^-6 and TWOM11 =
        /// 2^-5 / 64. TWOM3125 equals 0.25 × 2^-31 = 2^-33. PITWOM31 and PITWOM43 fold in π,
        /// turning a semicircle count straight into radians.
        /// </summary>
        private static double TWOM5 = 0.03125;
        private static double TWOM6 = TWOM5 / 2d;
        private static double TWOM11 = TWOM5 / 64d;
        private static double TWOM19 = TWOM11 / 256d;
        private static double TWOM20 = TWOM19 / 2d;
        private static double TWOM21 = TWOM20 / 2d;
        private static double TWOM23 = TWOM21 / 4d;
        private static double TWOM24 = TWOM23 / 2d;
        private static double TWOM27 = TWOM24 / 8d;
        private static double TWOM29 = TWOM23 / 64d;
        private static double TWOM30 = TWOM29 / 2d;
        private static double TWOM31 = TWOM30 / 2d;
        private static double TWOM33 = TWOM31 / 4d;
        private static double TWOM38 = TWOM33 / 32d;
        private static double TWOM40 = TWOM38 / 4d;
        private static double TWOM43 = TWOM38 / 32d;
        private static double TWOM50 = TWOM43 / 128d;
        private static double TWOM55 = TWOM50 / 32d;
        private static double TWOM3125 = 0.25 * TWOM31;
        private static double TWOP11 = 2048d;
        private static double TWOP12 = TWOP11 * 2d;
        private static double TWOP14 = TWOP12 * 4d;
        private static double TWOP16 = TWOP14 * 4d;
        private static double PITWOM31 = Math.PI * TWOM31;
        private static double PITWOM43 = Math.PI * TWOM43;

        /// <summary>
        /// Static, so one value is shared by every QXDecoder instance; message 8 writes the decoded
        /// leap-second count, message 723 writes its derived offset, and message 792 copies a
        /// positive value into each GLONASS record before decode_glostr converts times.
        /// </summary>
        private static int leapsecond = 0;

        /// <summary>
        /// Replaces the shared static value for all instances; the next message 8 or 723 frame
        /// overwrites it again.
        /// </summary>
        public void SetLeapSecond(int leapSecond)
        {
            leapsecond = leapSecond;
        }

        public int GetLeapSecond()
        {
            return leapsecond;
        }

        /// <summary>
        ///  解码 流式接口
        /// </summary>
        /// <param name="ReadByts">读入数据缓冲区</param>
        /// <param name="start">开始索引位置</param>
        /// <param name="length">数据长度</param>
        public void DecodeStream(byte[] ReadByts, int start, int length)
        {
            //把新数据复制到数据缓冲区
            byte[] temp = new byte[length];
            // Copies only the requested slice so a caller can pass a larger read buffer with an
            // offset; Array.Copy throws if start + length runs past ReadByts.
            Array.Copy(ReadByts, start, temp, 0, length);
            //将新数据添加到数据缓冲区
            listBuffer.AddRange(temp);
            //解码数据缓冲区
            int temp_Reaponse = Decode(listBuffer.ToArray());
            // Decode returns how many leading bytes are done with; removing exactly that many
            // keeps any partial frame at the front so the next call can complete it. Decode
            // rescans the whole buffer on every call, so the bytes kept here are scanned again.
            listBuffer.RemoveRange(0, temp_Reaponse);
            //缓冲区数据帧太多，则清除部分
            if (listBuffer.Count > 11000)
            {
                // Caps memory when frames stop completing: once the buffer passes 11000 bytes the
                // oldest 8000 go, even if they hold the start of a frame, e.g. 11500 bytes shrink
                // to 3500.
                listBuffer.RemoveRange(0, 8000);
            }
        }

        /// <summary> 解码 流式接口
        /// 上述函数的重载
        /// </summary>
        /// <param name="read">接受到的数据缓冲区</param>
        public void DecodeStream(byte[] read)
        {
            // Whole-array form of the call above; read must not be null.
            DecodeStream(read, 0, read.Length);
        }

        /// <summary>
        /// Scans Buffer for frames and returns how many leading bytes may be discarded. For each
        /// sync match it reads the header, moves i past it and, when the body plus its 4-byte CRC
        /// is present and the CRC matches, parses the body, leaving i just after the parsed data.
        /// The return value is set only by the recognised-ID branches, so trailing bytes of an
        /// incomplete frame, and of unrecognised IDs after the last handled frame, stay for the
        /// next call.
        /// </summary>
        public int Decode(byte[] Buffer)
        {
            int start = 0;
            // Stops 28 bytes before the end so the header reads up to offset i + 19 stay inside
            // the array; a sync pattern in that tail is picked up on a later call once more data
            // has arrived.
            for (int i = 0; i < Buffer.Length - 28; i++)
            {
                // Three-byte sync pattern; a chance match inside a body goes through the same
                // length, week and CRC checks as a real header.
                if ((Buffer[i] == 0xAA) && (Buffer[i + 1] == 0x44) && (Buffer[i + 2] == 0x12))
                {
                    decodeState = 1; // 找到帧头

                    uint CHECKSUM;
                    ulong check;
                    uint wk;
                    uint ms;
                    ushort MessageType;
                    uint MessageID;
                    // CHECKSUM takes the byte at offset 3 and serves as the header length: i jumps
                    // forward by it to the first body byte, and every CRC below covers CHECKSUM +
                    // MessageType bytes starting at the sync byte.
                    CHECKSUM = Buffer[i + 3];
                    // Header fields are read by BitConverter in host byte order: message ID at
                    // offset 4, body length at 8, week at 14 and milliseconds of week at 16.
                    MessageID = System.BitConverter.ToUInt16(Buffer, i + 4);
                    MessageType = System.BitConverter.ToUInt16(Buffer, i + 8);
                    // Body lengths above 10000 are treated as a false sync match and the scan
                    // moves on by one byte.
                    if (MessageType > 10000) continue;

                    wk = System.BitConverter.ToUInt16(Buffer, i + 14); // 周数
                    // Weeks from 501 to 1023 are lifted by 1024, e.g. 900 becomes 1924; a week of
                    // 0 skips the frame, and weeks 1–500 or 1024 and above are kept as read.
                    if (wk < 1024 && wk > 500)
                        wk += 1024;
                    else if (wk == 0)
                        continue;
                    ms = System.BitConverter.ToUInt32(Buffer, i + 16); // 周内毫秒

                    if (!typedic.ContainsKey((int)MessageID))
                    {
                        // Records the body length from the first frame of each message ID; later
                        // frames with the same ID leave the entry as it is.
                        typedic.Add((int)MessageID, MessageType);
                    }
                    // i now points at the first body byte; every branch below reads relative to
                    // it. The branches are separate ifs but test different IDs, so at most one
                    // runs per frame.
                    i += (int)CHECKSUM;
                    #region 星历消息帧
                    //星历消息帧
                    if (MessageID == 0x47 && Buffer.Length - i >= MessageType + 4)
                    {
                        // Message 0x47 is a decoded GPS or BeiDou ephemeris; the CRC sits right
                        // after the body, and the branch also needs 200 bytes from the body start,
                        // exactly what the reads below consume.
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        if (CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer) == check && Buffer.Length - i >= 200)
                        {
                            #region 接收星历数据

                            ushort IODC;
                            uint SatID, WN;
                            uint SatType, HealthBits, IODE;
                            double Toc, Af0, Af1, Af2, TGD;
                            double Toe, DeltaN, M0, Cuc, e, Cus, RootA, Omega, I0, W, OmegaDot, Cic, Cis, Crc, Crs, Idot;
                            //2_Bytes Preamble
                            ushort Preamble = System.BitConverter.ToUInt16(Buffer, i);
                            // Body layout: 2-byte preamble, type, health and ID bytes, 5 reserved
                            // bytes, IODC, 2 reserved bytes, week, 4-byte IODE, 4-byte HOW, then
                            // 22 doubles from Toe through TGD and a reserved slot, 200 bytes in
                            // all.
                            i += 2;
                            //1_Bytes :SatType
                            SatType = Buffer[i];
                            i++;
                            //1_Bytes : HealthBits
                            HealthBits = Buffer[i];
                            i++;
                            //1_Bytes :  SatID
                            SatID = Buffer[i];
                            i++;
                            //5_bytes :Reserved
                            i += 5;

                            //2 Bytes :IODC
                            IODC = System.BitConverter.ToUInt16(Buffer, i);
                            i += 2;

                            //2Bytes :Reserved
                            ushort reserved_02 = System.BitConverter.ToUInt16(Buffer, i);
                            i += 2;

                            //2Bytes :WN（Week Number）;	
                            WN = System.BitConverter.ToUInt16(Buffer, i);
                            i += 2;

                            // 4 Bytes :IODE
                            IODE = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;

                            // 4 Bytes : HOW Word 
                            ulong HOW = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;

                            //8 Bytes :Toe  GPS Seconds of Week
                            Toe = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes :Toc
                            Toc = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes :Af2  s/s2
                            Af2 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes :Af1  s/s
                            Af1 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes :Af0  s		
                            Af0 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes : M0	semi-circles	
                            M0 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes : DeltaN							
                            DeltaN = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes : e					
                            e = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes : √A		
                            RootA = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // OmegaA0
                            Omega = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes : i0
                            I0 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // W
                            W = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes : OmegaDot							
                            OmegaDot = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes : Idot							
                            Idot = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes : Cuc
                            Cuc = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes : Cus 
                            Cus = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes : Crc
                            Crc = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            //8 Bytes : Crs 		
                            Crs = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes : Cic
                            Cic = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes : Cis
                            Cis = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes : TGD Group delay
                            TGD = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // 8 Bytes : Reserved
                            System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            // IDs 1–32 are stored as GPS and IDs above 140 as BeiDou with PRN = ID
                            // − 140 (e.g. 145 becomes 5); IDs 33–140 are parsed and then dropped.
                            if (SatID <= 32)
                            {
                                NavData nav = new NavData();//创建存储一颗卫星一个历元的对象

                                //对NavigationData[SatId]类型对象进行赋值
                                nav.ulPRN = SatID;
                                nav.lToc = Toc;
                                nav.lWeek = WN;
                                nav.dAf0 = Af0;
                                nav.dAf1 = Af1;
                                nav.dAf2 = Af2;
                                nav.iIODE = (int)IODE;
                                nav.dCrs = Crs;
                                nav.dDlta_N = DeltaN;
                                nav.dM0 = M0;
                                nav.dCuc = Cuc;
                                nav.dE = e;
                                nav.dCus = Cus;
                                nav.dSqr_A = RootA;
                                nav.lToe = Toe;
                                nav.dCic = Cic;
                                nav.dOmega = Omega;
                                nav.dCis = Cis;
                                nav.dI = I0;
                                nav.dCrc = Crc;
                                nav.dW = W;
                                nav.dOmegaDot = OmegaDot;
                                nav.ulRefWeek = WN;
                                nav.dIdot = Idot;
                                nav.iSatHealth = (int)HealthBits;
                                nav.dTGD = TGD;
                                nav.dIODC = IODC;

                                // The reference time pairs the frame's own week WN with Toe as
                                // seconds of week.
                                GPStime g = new GNSSBase.BaseCls.GPStime((int)nav.ulRefWeek, Toe);
                                nav.referenceTime = g;

                                // Duplicate test: a record with the same PRN and Toe still waiting
                                // in GPSNavs suppresses the new one, so repeated broadcasts of one
                                // set are queued once; the flag is raised only when something was
                                // actually added.
                                bool have = false;
                                for (int g_i = 0; g_i < GPSNavs.Count; g_i++)
                                {
                                    if (GPSNavs[g_i].ulPRN == nav.ulPRN && GPSNavs[g_i].lToe == nav.lToe)
                                    {
                                        have = true;
                                        break;
                                    }
                                }
                                if (!have)
                                {
                                    GPSNavs.Add(nav);
                                    //更新状态位
                                    this._bIs_GPSNavFinished = true;
                                }


                            }
                            else if (SatID > 140)
                            {


                                // The week is shifted by 1356, the count of weeks between the GPS
                                // and BeiDou week origins, so WN 800 becomes 2156; the reference
                                // time below uses the shifted week.
                                CMPNav bd = new CMPNav()//创建存储一颗卫星一个历元的对象
                                {
                                    //对NavigationData[SatId]类型对象进行赋值
                                    lToc = Toc,
                                    lWeek = WN + 1356,
                                    ulPRN = SatID - 140,
                                    dAf0 = Af0,
                                    dAf1 = Af1,
                                    dAf2 = Af2,
                                    iIODE = (int)IODE,
                                    dCrs = Crs,
                                    dDlta_N = DeltaN,
                                    dM0 = M0,
                                    dCuc = Cuc,
                                    dE = e,
                                    dCus = Cus,
                                    dSqr_A = RootA,
                                    lToe = Toe,
                                    dCic = Cic,
                                    dOmega = Omega,
                                    dCis = Cis,
                                    dI = I0,
                                    dCrc = Crc,
                                    dW = W,
                                    dOmegaDot = OmegaDot,
                                    dIdot = Idot,
                                    ulRefWeek = WN + 1356,
                                    iSatHealth = (int)HealthBits,
                                    dTGD = TGD,
                                    dIODC = IODC,
                                };
                                GPStime g = new GNSSBase.BaseCls.GPStime((int)bd.ulRefWeek, Toe);
                                bd.referenceTime = g;

                                // Same PRN/Toe duplicate test as for GPS, applied to the BeiDou
                                // list with the already shifted PRN.
                                bool have = false;
                                for (int g_i = 0; g_i < BeidouNavs.Count; g_i++)
                                {
                                    if (BeidouNavs[g_i].ulPRN == bd.ulPRN && BeidouNavs[g_i].lToe == bd.lToe)
                                    {
                                        have = true;
                                        break;
                                    }
                                }
                                if (!have)
                                {
                                    BeidouNavs.Add(bd);
                                    //更新状态位
                                    this._bIs_BDSNavFinished = true;
                                }
                            }

                            #endregion

                        }

                        // Steps back one so the loop's i++ lands on the byte after the parsed
                        // data, then marks everything up to six bytes before that as consumed.
                        // This also runs when the CRC fails, so a failing frame is consumed up to
                        // its header and the scan resumes right after it.
                        i--;
                        start = Math.Max(0, i - 6);
                    }
                    #endregion

                    #region 北斗电文消息帧---原始帧

                    //北斗电文消息帧
                    if (MessageID == 412 && Buffer.Length - i >= MessageType + 4)
                    {
                        // Message 412 carries a raw BeiDou navigation frame: a 12-byte prefix of
                        // ID, week and info word, then ten 40-byte blocks, which is where the
                        // 412-byte minimum comes from.
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        if (CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer) == check && Buffer.Length - i >= 412)
                        {
                            #region 接收北斗电文数据

                            uint SatID = System.BitConverter.ToUInt32(Buffer, i);

                            // This field is used as a BeiDou week below, where 1356 is added to
                            // it.
                            uint BDGPSTOW = System.BitConverter.ToUInt32(Buffer, i + 4);
                            uint MessageInfo = System.BitConverter.ToUInt32(Buffer, i + 8);
                            i = i + 12;
                            List<byte[]> ReadBlock = new List<byte[]>();
                            byte[] ReadData;
                            //读取原始电文帧
                            for (int j = 0; j < 10; j++)
                            {
                                ReadData = new byte[40];
                                // Each block is copied into its own array so GetSplitValue can
                                // address bits from the block start.
                                Array.Copy(Buffer, i, ReadData, 0, 40);
                                ReadBlock.Add(ReadData);
                                i += 40;
                            }
                            //卫星i的星历通过信息填补
                            CMPNav nav = new CMPNav();

                            // IDs above 5 use the MEO/IGSO layout, where blocks 0–2 hold the clock
                            // and orbit fields; IDs 1–5 use the GEO layout, where the fields are
                            // spread over blocks 0–9 and many are joined from two pieces.
                            if (SatID > 5)//MEO -- IGSO
                            {

                                // Positions are 1-based bit numbers in a layout of 30-bit words;
                                // GetSplitValue maps them into each block, where every 30-bit word
                                // is preceded by two filler bits. A second position/length pair,
                                // when not -1, supplies low-order bits appended under the first
                                // piece.
                                uint SatType = (uint)GetSplitValue(ReadBlock[0], false, 61, 13, -1, -1);
                                uint HealthBits = (uint)GetSplitValue(ReadBlock[0], false, 49, 4, -1, -1);
                                uint AODC = (uint)GetSplitValue(ReadBlock[0], false, 43, 1, -1, -1);
                                double TGD = GetSplitValue(ReadBlock[0], true, 99, 10, -1, -1) * 1e-10;
                                double IODC = GetSplitValue(ReadBlock[0], false, 44, 5, -1, -1);

                                // toc is 17 bits (9 + 8) counted in 8-second units, e.g. a raw
                                // value of 1000 gives 8000 s.
                                double toc = (double)GetSplitValue(ReadBlock[0], false, 74, 9, 91, 8) * 8;
                                double Af0 = GetSplitValue(ReadBlock[0], true, 226, 7, 241, 17) * Math.Pow(2, -33);
                                double Af2 = GetSplitValue(ReadBlock[0], true, 215, 11, -1, -1) * Math.Pow(2, -66);
                                double Af1 = GetSplitValue(ReadBlock[0], true, 258, 5, 271, 17) * Math.Pow(2, -50);

                                uint AODE = (uint)GetSplitValue(ReadBlock[0], false, 288, 5, -1, -1);

                                // Toe is split across blocks: the top 2 bits from block 1 are
                                // shifted up 15 and joined with 15 bits (10 + 5) from block 2,
                                // then << 3 multiplies by 8; e.g. top bits 1 and low bits 0 give
                                // 32768 << 3 = 262144 s.
                                long lToe = (GetSplitValue(ReadBlock[1], false, 291, 2, -1, -1) << 15 | GetSplitValue(ReadBlock[2], false, 43, 10, 61, 5)) << 3;

                                // √A is a 32-bit unsigned value (12 + 20 bits) scaled by 2^-19; e
                                // below is likewise 32 unsigned bits (10 + 22) scaled by 2^-33.
                                double sA = GetSplitValue(ReadBlock[1], false, 251, 12, 271, 20) * TWOM19;

                                double e = GetSplitValue(ReadBlock[1], false, 133, 10, 151, 22) * TWOM33;
                                // Angles arrive as signed semicircle counts and become radians by
                                // multiplying by π; the sign comes from the first piece only,
                                // since GetSplitValue sign-extends just that part.
                                double W = GetSplitValue(ReadBlock[2], true, 252, 11, 271, 21) * Math.PI * TWOM31;

                                double deltan = GetSplitValue(ReadBlock[1], true, 43, 10, 61, 6) * Math.PI * TWOM43;
                                double M0 = GetSplitValue(ReadBlock[1], true, 93, 20, 121, 12) * Math.PI * TWOM31;
                                double Omega = GetSplitValue(ReadBlock[2], true, 212, 21, 241, 11) * Math.PI * TWOM31;

                                double OmegaDot = GetSplitValue(ReadBlock[2], true, 132, 11, 151, 13) * Math.PI * TWOM43;
                                double I0 = GetSplitValue(ReadBlock[2], true, 66, 17, 91, 15) * Math.PI * TWOM31;
                                double Idot = GetSplitValue(ReadBlock[2], true, 190, 13, 211, 1) * Math.PI * TWOM43;

                                double Cuc = GetSplitValue(ReadBlock[1], true, 67, 16, 91, 2) * TWOM31;
                                double Cus = GetSplitValue(ReadBlock[1], true, 181, 18, -1, -1) * TWOM31;
                                double Crc = GetSplitValue(ReadBlock[1], true, 199, 4, 211, 14) * TWOM6;
                                double Crs = GetSplitValue(ReadBlock[1], true, 225, 8, 241, 10) * TWOM6;

                                double Cic = GetSplitValue(ReadBlock[2], true, 106, 7, 121, 11) * TWOM31;
                                double Cis = GetSplitValue(ReadBlock[2], true, 164, 9, 181, 9) * TWOM31;

                                nav.lToc = toc;
                                nav.lWeek = BDGPSTOW + 1356;
                                nav.ulPRN = SatID;
                                nav.dAf0 = Af0;
                                nav.dAf1 = Af1;
                                nav.dAf2 = Af2;
                                nav.iIODE = (int)AODE;
                                nav.dCrs = Crs;
                                nav.dDlta_N = deltan;
                                nav.dM0 = M0;
                                nav.dCuc = Cuc;
                                nav.dE = e;
                                nav.dCus = Cus;
                                nav.dSqr_A = sA;
                                nav.lToe = lToe;
                                nav.dCic = Cic;
                                nav.dOmega = Omega;
                                nav.dCis = Cis;
                                nav.dI = I0;
                                nav.dCrc = Crc;
                                nav.dW = W;
                                nav.dOmegaDot = OmegaDot;
                                nav.dIdot = Idot;
                                nav.ulRefWeek = BDGPSTOW + 1356;
                                nav.iSatHealth = (int)AODC;
                                nav.dTGD = TGD;
                                nav.dIODC = IODC;

                            }
                            else//GEO
                            {

                                // The GEO positions in block 0 sit a few bits later than the
                                // MEO/IGSO ones, and most orbit and clock fields move to blocks
                                // 2–9.
                                uint SatType = (uint)GetSplitValue(ReadBlock[0], false, 65, 13, -1, -1);
                                uint HealthBits = (uint)GetSplitValue(ReadBlock[0], false, 61, 4, -1, -1);
                                uint AODC = (uint)GetSplitValue(ReadBlock[0], false, 47, 1, -1, -1);
                                double TGD = GetSplitValue(ReadBlock[0], true, 103, 10, -1, -1) * 1e-10;
                                double IODC = GetSplitValue(ReadBlock[0], false, 48, 5, -1, -1);

                                double toc = (double)GetSplitValue(ReadBlock[0], false, 78, 5, 91, 12) * 8;
                                double Af0 = GetSplitValue(ReadBlock[2], true, 101, 12, 121, 12) * Math.Pow(2, -33);
                                double Af2 = GetSplitValue(ReadBlock[3], true, 73, 10, 91, 1) * Math.Pow(2, -66);
                                // Af1 joins a signed 4-bit high part shifted up 18 with an
                                // unsigned 18-bit low part (6 + 12) from block 3, giving a 22-bit
                                // signed value; the other shifted joins below follow the same
                                // pattern.
                                double Af1 = (GetSplitValue(ReadBlock[2], true, 133, 4, -1, -1) << 18 | GetSplitValue(ReadBlock[3], false, 47, 6, 61, 12)) * Math.Pow(2, -50);

                                uint AODE = (uint)GetSplitValue(ReadBlock[3], false, 92, 5, -1, -1);

                                // GEO Toe is 17 bits (2 + 15) in 8-second units, e.g. a raw 4500
                                // gives 36000 s.
                                double lToe = (double)GetSplitValue(ReadBlock[6], false, 81, 2, 91, 15) * 8;

                                // √A joins 6 bits shifted up 26 with 26 bits (22 + 4), a 32-bit
                                // unsigned value scaled by 2^-19.
                                double sA = (GetSplitValue(ReadBlock[5], false, 77, 6, -1, -1) << 26 | GetSplitValue(ReadBlock[5], false, 91, 22, 121, 4)) * TWOM19;

                                double e = (GetSplitValue(ReadBlock[4], false, 125, 10, -1, -1) << 22 | GetSplitValue(ReadBlock[5], false, 47, 6, 61, 16)) * TWOM33;

                                // W joins a signed 27-bit piece (13 + 14) shifted up 5 with 5 bits
                                // from block 9, a 32-bit signed count; M0 (2 << 30 with 22 + 8),
                                // Omega (1 << 31 with 22 + 9) and I0 (7 + 14 << 11 with 6 + 5) are
                                // built the same way.
                                double W = (GetSplitValue(ReadBlock[8], true, 100, 13, 121, 14) << 5 | GetSplitValue(ReadBlock[9], false, 47, 5, -1, -1)) * Math.PI * TWOM31;

                                double deltan = GetSplitValue(ReadBlock[3], true, 97, 16, -1, -1) * Math.PI * TWOM43;
                                double M0 = (GetSplitValue(ReadBlock[4], true, 51, 2, -1, -1) << 30 | GetSplitValue(ReadBlock[4], false, 61, 22, 91, 8)) * Math.PI * TWOM31;

                                double Omega = (GetSplitValue(ReadBlock[8], true, 52, 1, -1, -1) << 31 | GetSplitValue(ReadBlock[8], false, 61, 22, 91, 9)) * Math.PI * TWOM31;
                                // OmegaDot joins a signed 19-bit piece (3 + 16) shifted up 5 with
                                // 5 bits from block 8, a 24-bit signed count scaled by π × 2^-43.
                                double OmegaDot = (GetSplitValue(ReadBlock[7], true, 110, 3, 121, 16) << 5 | GetSplitValue(ReadBlock[8], false, 47, 5, -1, -1)) * Math.PI * TWOM43;

                                double I0 = (GetSplitValue(ReadBlock[6], true, 106, 7, 121, 14) << 11 | GetSplitValue(ReadBlock[7], false, 47, 6, 61, 5)) * Math.PI * TWOM31;
                                double Idot = GetSplitValue(ReadBlock[9], true, 52, 1, 61, 13) * Math.PI * TWOM43;

                                // Cuc (14 << 4 with 4 bits) and Cic (10 << 8 with 6 + 2 bits) are
                                // 18-bit signed counts scaled by 2^-31; Cus and Cis are read
                                // whole.
                                double Cuc = (GetSplitValue(ReadBlock[3], true, 121, 14, -1, -1) << 4 | GetSplitValue(ReadBlock[4], false, 47, 4, -1, -1)) * TWOM31;
                                double Cus = GetSplitValue(ReadBlock[4], true, 99, 14, 121, 4) * TWOM31;

                                double Crc = GetSplitValue(ReadBlock[7], true, 66, 17, 91, 1) * TWOM6;
                                double Crs = GetSplitValue(ReadBlock[7], true, 92, 18, -1, -1) * TWOM6;

                                double Cic = (GetSplitValue(ReadBlock[5], true, 125, 10, -1, -1) << 8 | GetSplitValue(ReadBlock[6], false, 47, 6, 61, 2)) * TWOM31;
                                double Cis = GetSplitValue(ReadBlock[6], true, 63, 18, -1, -1) * TWOM31;

                        
                                nav.lToc = toc;
                                nav.lWeek = BDGPSTOW + 1356;
                                nav.ulPRN = SatID;
                                nav.dAf0 = Af0;
                                nav.dAf1 = Af1;
                                nav.dAf2 = Af2;
                                nav.iIODE = (int)AODE;
                                nav.dCrs = Crs;
                                nav.dDlta_N = deltan;
                                nav.dM0 = M0;
                                nav.dCuc = Cuc;
                                nav.dE = e;
                                nav.dCus = Cus;
                                nav.dSqr_A = sA;
                                nav.lToe = lToe;
                                nav.dCic = Cic;
                                nav.dOmega = Omega;
                                nav.dCis = Cis;
                                nav.dI = I0;
                                nav.dCrc = Crc;
                                nav.dW = W;
                                nav.dOmegaDot = OmegaDot;
                                nav.dIdot = Idot;
                                nav.ulRefWeek = BDGPSTOW + 1356;
                                nav.iSatHealth = (int)AODC;
                                nav.dTGD = TGD;
                                nav.dIODC = IODC;


                            }

                            // Both layouts share the reference time, duplicate test and flag
                            // steps; lToe is already in seconds of week here.
                            GPStime g = new GNSSBase.BaseCls.GPStime((int)nav.ulRefWeek, nav.lToe);
                            nav.referenceTime = g;
                            bool have = false;
                            for (int g_i = 0; g_i < BeidouNavs.Count; g_i++)
                            {
                                if (BeidouNavs[g_i].ulPRN == nav.ulPRN && BeidouNavs[g_i].lToe == nav.lToe)
                                {
                                    have = true;
                                    break;
                                }
                            }
                            if (!have)
                            {
                                BeidouNavs.Add(nav);
                                //更新状态位
                                this._bIs_BDSNavFinished = true;
                            }
                            #endregion
                        }
                        // Same consumption step as the other branches, also taken when the CRC
                        // fails.
                        i--;
                        start = Math.Max(0, i - 6);
                    }
                    #endregion

                    #region GPS原始星历帧
                    // Message 41 carries raw GPS subframes 1–3 after a 12-byte prefix whose first
                    // two 4-byte fields are PRN and reference week; 12 + 90 gives the 102-byte
                    // minimum.
                    if (MessageID == 41 && Buffer.Length - i >= MessageType + 4)
                    {
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        if (CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer) == check && Buffer.Length - i >= 102)
                        {
                            #region 接收星历数据
                            uint PRN = System.BitConverter.ToUInt32(Buffer, i);
                            uint refWeek = System.BitConverter.ToUInt32(Buffer, i + 4);
                            i += 12;

                            //三个子帧，每个30字节
                            List<byte[]> subframes = new List<byte[]>();
                            // The three 30-byte subframes are copied without moving i, so the word
                            // loop further down walks the same 90 bytes a second time.
                            for (int sf = 0; sf < 3; sf++)
                            {
                                byte[] subframe = new byte[30];
                                Array.Copy(Buffer, i + sf * 30, subframe, 0, 30);
                                subframes.Add(subframe);
                            }

                            int iode = 0;
                            int iodc = 0;
                            uint ura = 0;
                            double tgd = 0;
                            for (int sf = 0; sf < subframes.Count; sf++)
                            {
                                // Each 30-byte subframe holds ten 24-bit words; bits 43–45, inside
                                // the second word, carry the subframe number, so these reads find
                                // subframes 1 and 2 in any order. IODE stays 0 and TGD stays 0
                                // when the matching subframe is absent.
                                int subframeId = (int)GetBitUInt64(subframes[sf], 43, 3);
                                if (subframeId == 2)
                                {
                                    iode = (int)GetBitUInt64(subframes[sf], 48, 8);
                                }
                                if (subframeId == 1)
                                {
                                    // TGD is an 8-bit signed field scaled by 2^-31; IODC joins a
                                    // 2-bit high part with an 8-bit low part, e.g. high 1 and low
                                    // 5 give 256 + 5 = 261.
                                    tgd = GetBitInt64(subframes[sf], 160, 8) * TWOM31;
                                    uint iodcHigh = (uint)GetBitUInt64(subframes[sf], 70, 2);
                                    uint iodcLow = (uint)GetBitUInt64(subframes[sf], 168, 8);
                                    iodc = ((int)iodcHigh << 8) + (int)iodcLow;
                                    ura = (uint)GetBitUInt64(subframes[sf], 60, 4);
                                }
                            }

                            //去掉每个子帧的TLM字和HOW字
                            byte[,] hexEphemeris = new byte[24, 3];
                            // Copies words 3–10 of each subframe into a 24×3 table, skipping the
                            // first two words of each (w % 10 < 2); subframe 1 lands in rows 0–7,
                            // subframe 2 in rows 8–15 and subframe 3 in rows 16–23. The fixed row
                            // numbers below match the right words only when the subframes arrive
                            // in the order 1, 2, 3.
                            int word = 0;
                            for (int w = 0; w < 30; w++)
                            {
                                if (w % 10 < 2)
                                {
                                    i += 3;
                                }
                                else
                                {
                                    for (int bt = 0; bt < 3; bt++)
                                    {
                                        hexEphemeris[word, bt] = Buffer[i];
                                        i++;
                                    }
                                    word++;
                                }
                            }

                            ushort hi = 0;
                            ushort lo = 0;
                            // MACRO_MAKE_EPH_WORD joins two table bytes into 16 bits; toe is row
                            // 15 bytes 0–1 in 16-second units, e.g. 0x1C20 (7200) gives 115200 s.
                            MACRO_MAKE_EPH_WORD(ref hi, 15, 0, 15, 1, hexEphemeris);
                            double toe = (uint)(hi * 16);

                            MACRO_MAKE_EPH_WORD(ref hi, 9, 2, 10, 0, hexEphemeris);
                            MACRO_MAKE_EPH_WORD(ref lo, 10, 1, 10, 2, hexEphemeris);
                            // Row 9 byte 2 and row 10 byte 0 form the high half, row 10 bytes 1–2
                            // the low half; hi << 16 promotes the ushort to int, so a value with
                            // its top bit set comes out negative, which gives M0, Omega and W
                            // their sign.
                            double M0 = (hi << 16 | lo) * PITWOM31;

                            MACRO_MAKE_EPH_WORD(ref hi, 9, 0, 9, 1, hexEphemeris);
                            double deltaN = (short)hi * PITWOM43;

                            MACRO_MAKE_EPH_WORD(ref hi, 11, 2, 12, 0, hexEphemeris);
                            MACRO_MAKE_EPH_WORD(ref lo, 12, 1, 12, 2, hexEphemeris);
                            // The ulong cast keeps the 32-bit result unsigned, so e and √A below
                            // never come out negative.
                            double e = ((ulong)hi << 16 | lo) * TWOM33;

                            MACRO_MAKE_EPH_WORD(ref hi, 13, 2, 14, 0, hexEphemeris);
                            MACRO_MAKE_EPH_WORD(ref lo, 14, 1, 14, 2, hexEphemeris);
                            double sqrtA = ((ulong)hi << 16 | lo) * TWOM19;

                            MACRO_MAKE_EPH_WORD(ref hi, 0, 1, 0, 2, hexEphemeris);
                            // Health is the six bits above the two lowest bits of row 0 bytes 1–2;
                            // a value of 32 is replaced by −1.
                            int health = hi >> 2 & 63;
                            if (health == 32)
                            {
                                health = -1;
                            }

                            MACRO_MAKE_EPH_WORD(ref hi, 16, 2, 17, 0, hexEphemeris);
                            MACRO_MAKE_EPH_WORD(ref lo, 17, 1, 17, 2, hexEphemeris);
                            double Omega = (hi << 16 | lo) * PITWOM31;

                            MACRO_MAKE_EPH_WORD(ref hi, 18, 2, 19, 0, hexEphemeris);
                            MACRO_MAKE_EPH_WORD(ref lo, 19, 1, 19, 2, hexEphemeris);
                            double I0 = ((ulong)hi << 16 | lo) * PITWOM31;

                            MACRO_MAKE_EPH_WORD(ref hi, 20, 2, 21, 0, hexEphemeris);
                            MACRO_MAKE_EPH_WORD(ref lo, 21, 1, 21, 2, hexEphemeris);
                            double W = (hi << 16 | lo) * PITWOM31;

                            // OmegaDot is 24 bits: row 22 byte 0 is sign-extended to 16 bits by
                            // MACRO_SET_UPPER, so hi << 16 | lo yields the signed count, e.g. byte
                            // 0x80 with lo 0 gives 0xFF80 << 16 = −8388608.
                            hi = hexEphemeris[22, 0];
                            MACRO_SET_UPPER(ref hi);
                            MACRO_MAKE_EPH_WORD(ref lo, 22, 1, 22, 2, hexEphemeris);
                            double OmegaDot = (hi << 16 | lo) * PITWOM43;

                            // Row 23 bytes 1–2 hold a 14-bit field above two spare bits; >> 2
                            // aligns it and bit 13 is copied into bits 14–15, e.g. 0x8000 → 0x2000
                            // → 0xE000, which is −8192 as short.
                            MACRO_MAKE_EPH_WORD(ref hi, 23, 1, 23, 2, hexEphemeris);
                            hi >>= 2;
                            if ((hi & 0x2000) != 0)
                            {
                                hi |= 0xC000;
                            }
                            double Idot = (short)hi * PITWOM43;

                            // The harmonic terms are 16-bit words read as short: Cuc, Cus, Cic and
                            // Cis scaled by 2^-29, Crc and Crs by 2^-5.
                            MACRO_MAKE_EPH_WORD(ref hi, 11, 0, 11, 1, hexEphemeris);
                            double Cuc = (short)hi * TWOM29;
                            MACRO_MAKE_EPH_WORD(ref hi, 13, 0, 13, 1, hexEphemeris);
                            double Cus = (short)hi * TWOM29;
                            MACRO_MAKE_EPH_WORD(ref hi, 20, 0, 20, 1, hexEphemeris);
                            double Crc = (short)hi * TWOM5;
                            MACRO_MAKE_EPH_WORD(ref hi, 8, 1, 8, 2, hexEphemeris);
                            double Crs = (short)hi * TWOM5;
                            MACRO_MAKE_EPH_WORD(ref hi, 16, 0, 16, 1, hexEphemeris);
                            double Cic = (short)hi * TWOM29;
                            MACRO_MAKE_EPH_WORD(ref hi, 18, 0, 18, 1, hexEphemeris);
                            double Cis = (short)hi * TWOM29;

                            MACRO_MAKE_EPH_WORD(ref hi, 5, 1, 5, 2, hexEphemeris);
                            // toc is row 5 bytes 1–2 in 16-second units, the same scaling as toe.
                            double toc = hi * 16.0;

                            // Af2 is the sign-extended 8-bit row 6 byte 0 scaled by 2^-55; Af1
                            // below is row 6 bytes 1–2 as short, scaled by 2^-43.
                            hi = hexEphemeris[6, 0];
                            MACRO_SET_UPPER(ref hi);
                            double Af2 = (short)hi * TWOM55;

                            MACRO_MAKE_EPH_WORD(ref hi, 6, 1, 6, 2, hexEphemeris);
                            double Af1 = (short)hi * TWOM43;

                            hi = hexEphemeris[7, 0];
                            MACRO_SET_UPPER(ref hi);
                            MACRO_MAKE_EPH_WORD(ref lo, 7, 1, 7, 2, hexEphemeris);
                            lo &= 0xFFFC;
                            // Clearing the two low bits of lo leaves a 22-bit field shifted left
                            // by two inside the 24 bits, so scaling by 2^-33 equals field × 2^-31;
                            // e.g. a field of 1 gives 4 × 2^-33 = 2^-31.
                            double Af0 = (hi << 16 | lo) * TWOM3125;

                            // Values are collected in a GpsSat and turned into a NavData by
                            // GetNavData; the URA index goes through Constant.uravalue, and toc
                            // becomes a date-time through GPStime with the frame's reference week.
                            GpsSat sat = new GpsSat();
                            sat.Prn = (short)PRN;
                            sat.Clockd = Af0;
                            sat.Clockv = Af1;
                            sat.Clocka = Af2;
                            sat.IODE = iode;
                            sat.Crs = Crs;
                            sat.deltan = deltaN;
                            sat.M0 = M0;
                            sat.Cuc = Cuc;
                            sat.E = e;
                            sat.Cus = Cus;
                            sat.sA = sqrtA;
                            sat.TOE = toe;
                            sat.Cic = Cic;
                            sat.Omega = Omega;
                            sat.Cis = Cis;
                            sat.I0 = I0;
                            sat.Crc = Crc;
                            sat.W = W;
                            sat.Omegadot = OmegaDot;
                            sat.Idot = Idot;
                            sat.GpsWeek = refWeek;
                            sat.SateHealth = health;
                            sat.SateN = Constant.uravalue((int)ura);
                            sat.TGD = tgd;
                            sat.IODC = iodc;

                            GPStime tocTime = new GPStime();
                            tocTime.Week = (int)refWeek;
                            tocTime.Second = toc;
                            sat.TOC = tocTime.datetime;

                            // Duplicate test compares stored lToe with the new TOE for the same
                            // PRN; the record is also dropped when |PRN| exceeds 32.
                            bool have = false;
                            for (int g_i = 0; g_i < GPSNavs.Count; g_i++)
                            {
                                if ((int)GPSNavs[g_i].ulPRN == sat.Prn && GPSNavs[g_i].lToe == sat.TOE)
                                {
                                    have = true;
                                    break;
                                }
                            }
                            if (!have && Math.Abs(sat.Prn) <= 32)
                            {
                                GPSNavs.Add(sat.GetNavData());
                                //更新状态位
                                this._bIs_GPSNavFinished = true;
                            }
                            #endregion
                        }
                        i--;
                        start = Math.Max(0, i - 6);
                    }
                    #endregion

                    #region GLO星历消息帧
                    // Message 723 is a decoded GLONASS ephemeris with position, velocity and
                    // acceleration as doubles; the 140-byte minimum is exactly the span read
                    // below.
                    if (MessageID == 723 && Buffer.Length - i >= MessageType + 4)
                    {
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        if (CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer) == check && Buffer.Length - i >= 140)
                        {
                            #region 接收GLO星历数据
                            int PRN = System.BitConverter.ToInt16(Buffer, i); i += 2;
                            int Channel = System.BitConverter.ToInt16(Buffer, i); i += 2;
                            //卫星类型、保留
                            i += 2;
                            //星历参考周
                            i += 2;
                            // Milliseconds become seconds.
                            double refSecond = System.BitConverter.ToUInt32(Buffer, i) / 1000.0; i += 4;
                            ulong timeOffset = System.BitConverter.ToUInt32(Buffer, i); i += 4;
                            // The stored offset is 10800 minus the field, e.g. a field of 10782
                            // gives 18; it is subtracted from the header-week time below and
                            // becomes the shared leapsecond.
                            timeOffset = 10800 - timeOffset;
                            //日期号、保留、发布号
                            i += 8;
                            uint Health = System.BitConverter.ToUInt32(Buffer, i); i += 4;
                            double posX = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double posY = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double posZ = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double velX = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double velY = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double velZ = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double accX = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double accY = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double accZ = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double tauN = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            //delta tauN
                            i += 8;
                            double gamma = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            double tk = System.BitConverter.ToUInt32(Buffer, i); i += 4;
                            // tk is moved back by 10800 s and wrapped into one day, e.g. 3600
                            // becomes −7200 and then 79200.
                            tk -= 10800;
                            if (tk < 0)
                            {
                                tk += 86400;
                            }
                            //P、Ft
                            i += 8;
                            ulong age = System.BitConverter.ToUInt32(Buffer, i); i += 4;

                            GLONav GLOglob = new GLONav();
                            // The reference time uses the header week wk, not the skipped
                            // reference-week field, with the body seconds minus timeOffset; Tb is
                            // derived from it by Constant.GetTKFromUTC.
                            GLOglob.referenceTime = new GPStime((int)wk, refSecond) - timeOffset;
                            GLOglob.Tb = Constant.GetTKFromUTC(GLOglob.referenceTime);
                            // Receiver IDs from 38 map to slots from 1; lower IDs are discarded,
                            // and every record that passes is appended with no duplicate test.
                            GLOglob.prn = PRN - 37;
                            if (GLOglob.prn > 0)
                            {
                                // Only frames that pass the slot test update the shared leapsecond
                                // read by later message 792 frames.
                                leapsecond = (int)timeOffset;
                                GLOglob.leapseconds = (int)timeOffset;
                                // TauN is stored with its sign flipped; positions, velocities and
                                // accelerations are divided by 1000 and the channel field is
                                // lowered by 7, which also refreshes GLOChannelDic.
                                GLOglob.TauN = -tauN;
                                GLOglob.GammaN = gamma;
                                GLOglob.Tk = tk;
                                GLOglob.x = posX / 1000.0;
                                GLOglob.u = velX / 1000.0;
                                GLOglob.xls = accX / 1000.0;
                                GLOglob.status = (int)Health;
                                GLOglob.y = posY / 1000.0;
                                GLOglob.v = velY / 1000.0;
                                GLOglob.yls = accY / 1000.0;
                                GLOglob.channel = Channel - 7;
                                GLOChannelDic[GLOglob.prn] = GLOglob.channel;
                                GLOglob.z = posZ / 1000.0;
                                GLOglob.w = velZ / 1000.0;
                                GLOglob.zls = accZ / 1000.0;
                                GLOglob.rundays = (int)age;
                                this.GLONavs.Add(GLOglob);
                                //更新状态位
                                this._bIs_GLONavFinished = true;
                            }
                            #endregion
                        }
                        i--;
                        start = Math.Max(0, i - 6);
                    }
                    #endregion

                    #region GLO电文消息帧---原始帧

                    //GLO电文消息帧
                    if (MessageID == 792 && Buffer.Length - i >= MessageType + 4)
                    {
                        // Message 792 carries raw GLONASS strings: a 20-byte prefix (ID, channel,
                        // a skipped word, week, milliseconds, string count) and then the strings
                        // in 12-byte records, three full ones plus 10 bytes of the last, which
                        // gives the 66-byte minimum.
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        if (CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer) == check && Buffer.Length - i >= 66)
                        {
                            #region 接收GLO电文数据

                            GLONav GLOglob = new GLONav();

                            ushort PRN;
                            PRN = System.BitConverter.ToUInt16(Buffer, i); i += 2;
                            int prn = PRN - 37;

                            int Channel = System.BitConverter.ToUInt16(Buffer, i); i += 2;
                            int slot = Channel - 7;
                            System.BitConverter.ToUInt32(Buffer, i); i += 4;
                            int referencenum = (int)System.BitConverter.ToUInt32(Buffer, i); i += 4;
                            double gloTime = (double)System.BitConverter.ToUInt32(Buffer, i) / 1000; i += 4;
                            GLOglob.referenceTime = new GPStime(referencenum, gloTime);
                            // A positive shared leapsecond is copied in before decoding; if the
                            // record's value is 0 at that point, decode_glostr converts with
                            // CommonDecoding.gpst2utc.
                            if (leapsecond > 0)
                            {
                                GLOglob.leapseconds = leapsecond;
                            }

                            uint MessageSize = System.BitConverter.ToUInt32(Buffer, i); i += 4;

                            // Only frames reporting four strings are decoded; the first 10 bytes
                            // of each 12-byte record are packed back to back, one 80-bit string
                            // per 10 bytes.
                            if (MessageSize == 0x04)
                            {
                                byte[] RawFrameData = new byte[40];

                                Array.Copy(Buffer, i, RawFrameData, 0, 10); i += 12;
                                Array.Copy(Buffer, i, RawFrameData, 10, 10); i += 12;
                                Array.Copy(Buffer, i, RawFrameData, 20, 10); i += 12;
                                Array.Copy(Buffer, i, RawFrameData, 30, 10); i += 4;

                                // decode_glostr returns 0 unless the string numbers are 1–4 in
                                // order; the record is kept only when the slot it decoded from
                                // string 4 equals the slot from the frame's ID.
                                int ret = decode_glostr(RawFrameData, ref GLOglob);
                                if (ret != 0)
                                {
                                    if (GLOglob.prn == prn)
                                    {
                                        GLOglob.prn = prn;
                                        // The channel comes from the frame, replacing the 0
                                        // written by decode_glostr, and refreshes GLOChannelDic
                                        // for the observation branches.
                                        GLOglob.channel = slot;
                                        GLOChannelDic[GLOglob.prn] = GLOglob.channel;
                                        //更新状态位
                                        this.GLONavs.Add(GLOglob);
                                        this._bIs_GLONavFinished = true;

                                    }
                                }

                            }

                            #endregion

                        }

                        i--;
                        start = Math.Max(0, i - 6);
                    }

                    #endregion

                    #region 电离层参数帧
                    //核心电离层参数帧
                    if (MessageID == 8 && Buffer.Length - i >= MessageType + 4)
                    {
                        // Message 8 holds ionosphere and UTC parameters: eight doubles A0–A3 and
                        // B0–B3, then 8 skipped bytes of UTC reference week/time, UTC A0 and A1, 8
                        // skipped bytes of leap-second week/day, and the leap-second count.
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        if (CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer) == check && Buffer.Length - i >= 100)
                        {
                            #region 接收电离层

                            double A0;
                            double A1;
                            double A2;
                            double A3;
                            double B0;
                            double B1;
                            double B2;
                            double B3;
                            double PUTCA0;
                            double PUTCA1;
                            int LeapSeconds;

                            A0 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            A1 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            A2 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            A3 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            B0 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            B1 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            B2 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            B3 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            //UTC参考周、参考时间
                            i += 8;
                            PUTCA0 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            PUTCA1 = System.BitConverter.ToDouble(Buffer, i); i += 8;
                            //闰秒生效周、日
                            i += 8;
                            LeapSeconds = System.BitConverter.ToInt32(Buffer, i); i += 4;
                            i += 4;
                            i += 8;

                            #region 电离层gps
                            NFileHeader gps_ionp = new NFileHeader();

                            gps_ionp.A0 = A0;
                            gps_ionp.A1 = A1;
                            gps_ionp.A2 = A2;
                            gps_ionp.A3 = A3;
                            gps_ionp.B0 = B0;
                            gps_ionp.B1 = B1;
                            gps_ionp.B2 = B2;
                            gps_ionp.B3 = B3;
                            gps_ionp.UTC_A0 = PUTCA0;
                            gps_ionp.UTC_A1 = PUTCA1;
                            gps_ionp.LeapSeconds = LeapSeconds;

                            // Each valid frame appends a new set, and its leap-second count
                            // replaces the shared leapsecond that later message 792 frames use.
                            this._bIs_ION_Finished = true;

                            IONs.Add(gps_ionp);

                            leapsecond = LeapSeconds;


                            #endregion
                            #endregion
                        }
                        i--;
                        start = Math.Max(0, i - 6);
                    }


                    #endregion

                    #region 原始观测数据  OEM7  ReceiverStatus(03次高位)

                    // Message 140 is a compressed observation list: a count at the body start and
                    // 24-byte records from 4 bytes later. There is no extra minimum length here;
                    // each record checks its own 24 bytes.
                    if (MessageID == 140 && Buffer.Length - i >= MessageType + 4)///原始观测数据
                    {
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer);
                        // CalculateBlockCRC32 reads header and body in place and gives the same
                        // value as CalculateBlockCRC32_2 without a copy.
                        if (CalculateBlockCRC32(Buffer, (int)(i - CHECKSUM), (int)CHECKSUM + MessageType) == check)
                        {
                            List<GpsObsev> GnssObsev = new List<GpsObsev>();
                            GpsObsev NoCalculateObsev = new GpsObsev();
                            GnssObsev.Clear();
                            // 198 slots indexed by PRN − 1 cover IDs 1–198; records for a PRN
                            // already seen merge into the same slot, so the frequency 1, 2 and 5
                            // values of one satellite end up in one object.
                            for (int f = 0; f < 198; f++)
                            {
                                GpsObsev GnssObsev1 = new GpsObsev();
                                GnssObsev.Add(GnssObsev1);
                            }

                            int PageMessageNum;
                            PageMessageNum = System.BitConverter.ToInt16(Buffer, i);
                            // A count is read from 16 bits; counts above 852 skip the whole frame.
                            if (PageMessageNum <= 852)
                            {
                                i += 4;
                                for (int k = 0; k < PageMessageNum; k++)
                                {
                                    // Stops the record loop when fewer than 24 bytes remain,
                                    // keeping what has been gathered so far.
                                    if (Buffer.Length - i < 24)
                                    {
                                        break;
                                    }
                                    double SNRLevel = 0;
                                    double Cp;
                                    double Pr;
                                    int trackingStatus;
                                    ushort lockTime;
                                    // Record layout: status word at 0, 28-bit Doppler at 4,
                                    // pseudorange spread over offsets 7–11, phase at 12, PRN byte
                                    // at 17 and signal-level bits at 20.
                                    trackingStatus = System.BitConverter.ToInt32(Buffer, i); //跟踪状态
                                    int PRN = Buffer[i + 17];

                                    uint dopplerRaw = System.BitConverter.ToUInt32(Buffer, i + 4);//多普勒频率
                                    // The low 28 bits are a signed Doppler: when bit 27 is set the
                                    // top four bits are filled in, then dividing by 256 scales it,
                                    // e.g. 0x0FFFFF00 becomes 0xFFFFFF00 = −256, giving −1.
                                    dopplerRaw = (dopplerRaw & 0x0FFFFFFF);
                                    if ((dopplerRaw) >> 27 == 0x01)
                                    {
                                        dopplerRaw = (dopplerRaw) | 0xF0000000;
                                    }
                                    double GPresult = (double)((int)dopplerRaw) / 256;

                                    // The pseudorange is 36 bits: the high nibble of byte 7
                                    // supplies the low four bits and the 32 bits at offset 8 the
                                    // rest, scaled by 1/128, e.g. 0x100 at offset 8 with nibble 0
                                    // gives 4096 / 128 = 32.
                                    uint GPresult1 = System.BitConverter.ToUInt32(Buffer, i + 7);
                                    GPresult1 = GPresult1 >> 4;
                                    GPresult1 = GPresult1 & 0x0000000f;
                                    Pr = (double)(System.BitConverter.ToUInt32(Buffer, i + 8) * (double)16 + GPresult1);//伪距
                                    Pr = Pr / 128;

                                    // Carrier phase is a signed 32-bit count scaled by 1/256 of a
                                    // cycle.
                                    Cp = (double)(System.BitConverter.ToInt32(Buffer, i + 12)) / 256;

                                    lockTime = System.BitConverter.ToUInt16(Buffer, i + 20);//信噪比
                                    // Signal level is bits 5–9 of this field plus 20, e.g. a field
                                    // of 0x0140 gives 10 + 20 = 30.
                                    SNRLevel = ((lockTime & 0x03ff) >> 5) + 20;


                                    // Bits 16–18 of the status word pick the system (0, 1 and 4
                                    // handled below) and bits 21–25 the signal type, which selects
                                    // output slot 1, 2 or 5 and its wavelength in metres; any
                                    // other combination leaves freq_num at −1 and the record is
                                    // skipped.
                                    int csstype = (byte)((trackingStatus & 0x0070000) >> 16);
                                    int freqtype = (byte)((trackingStatus & 0x03E00000) >> 21);
                                    //载波波长
                                    double lambda = 0;
                                    int freq_num = -1;

                                    if (csstype == 0)//GPS
                                    {
                                        if (freqtype == 0)
                                        {
                                            freq_num = 1;
                                            lambda = 0.19029367279836487;
                                        }
                                        else if (freqtype == 5 || freqtype == 9)
                                        {
                                            freq_num = 2;
                                            lambda = 0.24421021342456825;
                                        }
                                        else if (freqtype == 17)
                                        {
                                            // For signal types 17 and 2 a quarter cycle is added
                                            // to the phase before the rollover step below.
                                            Cp = Cp + 0.25;
                                            freq_num = 2;
                                            lambda = 0.24421021342456825;
                                        }

                                        else if (freqtype == 2)
                                        {
                                            Cp = Cp + 0.25;
                                            freq_num = 5;
                                            lambda = 0.25482804879085386;
                                        }
                                    }
                                    else if (csstype == 1)//GLONASS
                                    {
                                        // GLONASS wavelengths depend on the frequency channel: a
                                        // channel learned from an ephemeris frame is used first,
                                        // otherwise GloSatellite.GetChannel is asked; −99 leaves
                                        // freq_num at −1 and the record is skipped.
                                        int channel = -99;
                                        if (GLOChannelDic.ContainsKey(PRN - 37))
                                        {
                                            channel = GLOChannelDic[PRN - 37];
                                        }
                                        else
                                        {
                                            channel = GloSatellite.GetChannel(PRN - 37);
                                        }

                                        if (channel != -99)
                                        {
                                            if (freqtype == 0)
                                            {
                                                freq_num = 1;
                                                lambda = Constant.GetGloL1B1(channel);
                                            }
                                            else if (freqtype == 1 || freqtype == 5)
                                            {
                                                freq_num = 2;
                                                lambda = Constant.GetGloL2B2(channel);
                                            }
                                        }
                                    }


                                    else if (csstype == 4)//Beidou
                                    {
                                        if (freqtype == 0)
                                        {
                                            freq_num = 1;
                                            lambda = 0.19203948631027648;
                                        }
                                        else if (freqtype == 17)
                                        {
                                            freq_num = 2;
                                            lambda = 0.2483493695843067;
                                        }

                                        else if (freqtype == 2)
                                        {
                                            freq_num = 5;
                                            lambda = 0.2363324646044209;
                                        }

                                    }

                                    bool doThis = true;

                                    // Accepted ID ranges are GPS 1–32, GLONASS 38–61 and BeiDou
                                    // 141–177; any other ID or system code skips the record with i
                                    // moved past it.
                                    if (PRN <= 0)
                                    {
                                        doThis = false;
                                    }
                                    else if (csstype == 0)
                                    {
                                        if (PRN > 32)
                                        {
                                            doThis = false;
                                        }
                                    }
                                    else if (csstype == 1)
                                    {
                                        if (PRN <= 37 || PRN >= 62)
                                        {
                                            doThis = false;
                                        }
                                    }
                                    else if (csstype == 4)
                                    {
                                        if (PRN <= 140 || PRN >= 178)
                                        {
                                            doThis = false;
                                        }
                                    }
                                    else
                                    {
                                        doThis = false;
                                    }

                                    if (!doThis || freq_num == -1)
                                    {
                                        i = i + 24;
                                        continue;
                                    }



                                    // The phase is re-centred on the pseudorange in blocks of 2^23
                                    // cycles: x = (Pr / λ + Cp) / 2^23, n = floor(x + 0.5) for
                                    // positive x and floor(x − 0.5) otherwise, then Cp −= n ×
                                    // 2^23. E.g. x = 1.2 gives n = floor(1.7) = 1, so 2^23 cycles
                                    // are removed; x = 0.3 gives n = 0 and Cp stays.
                                    double MAXVALUE = 8388608.0;

                                    double lnt = ((Pr / lambda) + (double)Cp) / MAXVALUE;
                                    if (lnt <= 0)
                                    {
                                        lnt = lnt - 0.5;
                                    }
                                    else
                                    {
                                        lnt = lnt + 0.5;
                                    }
                                    lnt = Math.Floor(lnt);
                                    Cp = Cp - MAXVALUE * lnt;

                                    // A clear bit 10 zeroes the phase and a clear bit 12 zeroes
                                    // the pseudorange; the slot still receives Doppler and signal
                                    // level.
                                    if ((byte)((trackingStatus & 0x000400) >> 10) == 0)
                                    {
                                        Cp = 0;
                                    }

                                    if ((byte)((trackingStatus & 0x001000) >> 12) == 0)
                                    {
                                        Pr = 0;
                                    }

                                    // The slot for this PRN is fetched, updated and written back
                                    // at index PRN − 1.
                                    NoCalculateObsev = GnssObsev[PRN - 1];
                                    NoCalculateObsev.Prn = (short)PRN;

                                    // Phase is stored negated; frequency 1 fills C1, while
                                    // frequencies 2 and 5 fill P2 and P5.
                                    if (freq_num == 1)
                                    {
                                        NoCalculateObsev.L1 = 0 - Cp;
                                        NoCalculateObsev.C1 = Pr;
                                        NoCalculateObsev.S1 = SNRLevel;
                                        NoCalculateObsev.D1 = GPresult;
                                    }
                                    else if (freq_num == 2)
                                    {
                                        NoCalculateObsev.L2 = 0 - Cp;
                                        NoCalculateObsev.P2 = Pr;
                                        NoCalculateObsev.S2 = SNRLevel;
                                        NoCalculateObsev.D2 = GPresult;
                                    }
                                    else if (freq_num == 5)
                                    {
                                        NoCalculateObsev.L5 = 0 - Cp;
                                        NoCalculateObsev.P5 = Pr;
                                        NoCalculateObsev.S5 = SNRLevel;
                                        NoCalculateObsev.D5 = GPresult;
                                    }

                                    GnssObsev[PRN - 1] = NoCalculateObsev;

                                    i = i + 24;

                                }


                                List<GlonassObsev> UsefulGloObsev = new List<GlonassObsev>();
                                List<CmpObsev> UsefulCmpObsev = new List<CmpObsev>();
                                List<GpsObsev> UsefuGpsObsev = new List<GpsObsev>();
                                // Splits the slot table by ID range: GLONASS IDs become slots 1–24
                                // with channel −99, BeiDou IDs become 1–37, and GPS entries pass
                                // on unchanged.
                                for (int o = 0; o < GnssObsev.Count; o++)
                                {
                                    if (GnssObsev[o].Prn >= 38 && GnssObsev[o].Prn <= 61)
                                    {
                                        GlonassObsev UsefulCmpObsev0 = new GlonassObsev();
                                        UsefulCmpObsev0.Prn = (short)(GnssObsev[o].Prn - 37);
                                        UsefulCmpObsev0.S1 = GnssObsev[o].S1;
                                        UsefulCmpObsev0.S2 = GnssObsev[o].S2;
                                        UsefulCmpObsev0.S5 = GnssObsev[o].S5;
                                        UsefulCmpObsev0.D1 = GnssObsev[o].D1;
                                        UsefulCmpObsev0.D2 = GnssObsev[o].D2;
                                        UsefulCmpObsev0.D5 = GnssObsev[o].D5;

                                        UsefulCmpObsev0.L1 = GnssObsev[o].L1;
                                        UsefulCmpObsev0.L2 = GnssObsev[o].L2;
                                        UsefulCmpObsev0.L5 = GnssObsev[o].L5;
                                        UsefulCmpObsev0.C1 = GnssObsev[o].C1;
                                        UsefulCmpObsev0.P1 = GnssObsev[o].P1;
                                        UsefulCmpObsev0.P2 = GnssObsev[o].P2;
                                        UsefulCmpObsev0.P5 = GnssObsev[o].P5;
                                        UsefulCmpObsev0.channel = -99;


                                        UsefulGloObsev.Add(UsefulCmpObsev0);
                                    }
                                    else if (GnssObsev[o].Prn >= 141 && GnssObsev[o].Prn <= 177)
                                    {
                                        CmpObsev UsefulCmpObsev0 = new CmpObsev();
                                        UsefulCmpObsev0.Prn = (short)(GnssObsev[o].Prn - 140);
                                        UsefulCmpObsev0.S1 = GnssObsev[o].S1;
                                        UsefulCmpObsev0.S2 = GnssObsev[o].S2;
                                        UsefulCmpObsev0.S5 = GnssObsev[o].S5;
                                        UsefulCmpObsev0.D1 = GnssObsev[o].D1;
                                        UsefulCmpObsev0.D2 = GnssObsev[o].D2;
                                        UsefulCmpObsev0.D5 = GnssObsev[o].D5;

                                        UsefulCmpObsev0.L1 = GnssObsev[o].L1;
                                        UsefulCmpObsev0.L2 = GnssObsev[o].L2;
                                        UsefulCmpObsev0.L5 = GnssObsev[o].L5;
                                        UsefulCmpObsev0.C1 = GnssObsev[o].C1;
                                        UsefulCmpObsev0.P1 = GnssObsev[o].P1;
                                        UsefulCmpObsev0.P2 = GnssObsev[o].P2;
                                        UsefulCmpObsev0.P5 = GnssObsev[o].P5;

                                        UsefulCmpObsev.Add(UsefulCmpObsev0);
                                    }
                                    else if (GnssObsev[o].Prn > 0 && GnssObsev[o].Prn <= 32)
                                    {
                                        UsefuGpsObsev.Add(GnssObsev[o]);
                                    }

                                }



                                // The epoch time is the header week and milliseconds of week, e.g.
                                // ms 345600500 gives 345600.5 s; the BeiDou set gets its own
                                // clone.
                                Observ SignleMsrgd = new Observ();
                                GPStime newgpstime = new GPStime();
                                newgpstime.Week = (int)wk;
                                newgpstime.Second = ms / 1000.0;
                                SignleMsrgd.Gpstime = newgpstime;
                                SignleMsrgd.GpsObsevN = UsefuGpsObsev.ToArray();
                                SignleMsrgd.obsnum = SignleMsrgd.GpsObsevN.Length;

                                GloOneObserv One_Epoch_O_F = new GloOneObserv();
                                One_Epoch_O_F.GlonassObsevN = UsefulGloObsev.ToArray();
                                One_Epoch_O_F.obsnum = UsefulGloObsev.Count;

                                CmpOneObserv One_Epoch_O_C = new CmpOneObserv();
                                One_Epoch_O_C.CmpObsevN = UsefulCmpObsev.ToArray();
                                One_Epoch_O_C.obsnum = UsefulCmpObsev.Count;
                                One_Epoch_O_C.Gpstime = newgpstime.Clone();

                                //处理最后结果
                                if (One_Epoch_O_F.obsnum + SignleMsrgd.obsnum + One_Epoch_O_C.obsnum > 0)
                                {
                                    // An epoch is queued only if at least one system has an
                                    // observation; a new EpochObserv each time keeps queued epochs
                                    // independent.
                                    this.GnssEpoch = new EpochObserv();
                                    this.GnssEpoch.EpochTime = SignleMsrgd.Gpstime.Clone();
                                    this.GnssEpoch.Gps = SignleMsrgd;
                                    this.GnssEpoch.Glo = One_Epoch_O_F;
                                    this.GnssEpoch.Cmp = One_Epoch_O_C;
                                    this.GNSSObservs.Add(this.GnssEpoch);

                                    //更新完成位
                                    this._bIs_1004Finished = true;
                                }

                            }

                        }

                        i--;
                        start = Math.Max(0, i - 6);
                    }

                    #endregion
                    #region 原始观测数据  
                    // Message 43 is the full observation list with 44-byte records: PRN, channel,
                    // double pseudorange, its deviation, double ADR, its deviation, float Doppler,
                    // float signal level, lock time and status word.
                    if (MessageID == 43 && Buffer.Length - i >= MessageType + 4)
                    {
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer);
                        // Same in-place CRC as message 140; the system and signal bits in the
                        // status word are decoded the same way, but no wavelength is needed.
                        if (CalculateBlockCRC32(Buffer, (int)(i - CHECKSUM), (int)CHECKSUM + MessageType) == check)
                        {
                            List<GpsObsev> GnssObsev = new List<GpsObsev>();
                            GpsObsev NoCalculateObsev = new GpsObsev();
                            GnssObsev.Clear();
                            for (int f = 0; f < 198; f++)
                            {
                                GpsObsev GnssObsev1 = new GpsObsev();
                                GnssObsev.Add(GnssObsev1);
                            }

                            int PageMessageNum;
                            PageMessageNum = System.BitConverter.ToInt16(Buffer, i); i += 4;
                            if (PageMessageNum <= 852)
                            {

                                for (int k = 0; k < PageMessageNum; k++)
                                {
                                    // Each record takes 44 bytes; a shorter tail ends the loop
                                    // with what has been gathered.
                                    if (Buffer.Length - i < 44)
                                    {
                                        break;
                                    }
                                    double Pr;
                                    int trackingStatus;
                                    ushort PRN, channelno;



                                    PRN = System.BitConverter.ToUInt16(Buffer, i); i += 2;

                                    channelno = System.BitConverter.ToUInt16(Buffer, i); i += 2;

                                    Pr = System.BitConverter.ToDouble(Buffer, i); i += 8;

                                    //伪距标准差
                                    i += 4;
                                    double Adr = System.BitConverter.ToDouble(Buffer, i); i += 8;
                                    // ADR values beyond ±999999999 are pulled back by that amount,
                                    // e.g. 1000000005 becomes 6.
                                    if (Adr > 999999999)
                                    {
                                        Adr = Adr - 999999999;
                                    }
                                    else if (Adr < -999999999)
                                    {
                                        Adr = Adr + 999999999;
                                    }

                                    //载波相位标准差
                                    i += 4;
                                    float Doppler = System.BitConverter.ToSingle(Buffer, i);
                                    i += 4;
                                    float CNo = System.BitConverter.ToSingle(Buffer, i);
                                    i += 4;
                                    //锁定时间
                                    i += 4;

                                    trackingStatus = System.BitConverter.ToInt32(Buffer, i); i += 4;

                                    int csstype = (byte)((trackingStatus & 0x0070000) >> 16);
                                    int freqtype = (byte)((trackingStatus & 0x03E00000) >> 21);
                                    int freq_num = -1;

                                    if (csstype == 0)//GPS
                                    {
                                        if (freqtype == 0)
                                        {
                                            freq_num = 1;
                                        }
                                        else if (freqtype == 5 || freqtype == 9)
                                        {
                                            freq_num = 2;
                                        }
                                        else if (freqtype == 17)
                                        {
                                            // The quarter-cycle offset for signal types 17 and 2
                                            // is applied to ADR, as for message 140.
                                            Adr = Adr + 0.25;
                                            freq_num = 2;
                                        }

                                        else if (freqtype == 2)
                                        {
                                            Adr = Adr + 0.25;
                                            freq_num = 5;
                                        }
                                    }
                                    else if (csstype == 1)//GLONASS
                                    {
                                        // Unlike message 140, GLONASS records here need no channel
                                        // lookup; the record's own channel field is kept below.
                                        if (freqtype == 0)
                                        {
                                            freq_num = 1;
                                        }
                                        else if (freqtype == 1 || freqtype == 5)
                                        {
                                            freq_num = 2;
                                        }

                                    }


                                    else if (csstype == 4)//Beidou
                                    {
                                        if (freqtype == 0)
                                        {
                                            freq_num = 1;
                                        }
                                        else if (freqtype == 17)
                                        {
                                            freq_num = 2;
                                        }

                                        else if (freqtype == 2)
                                        {
                                            freq_num = 5;
                                        }

                                    }

                                    bool doThis = true;

                                    if (PRN <= 0)
                                    {
                                        doThis = false;
                                    }
                                    else if (csstype == 0)
                                    {
                                        if (PRN > 32)
                                        {
                                            doThis = false;
                                        }
                                    }
                                    else if (csstype == 1)
                                    {
                                        if (PRN <= 37 || PRN >= 62)
                                        {
                                            doThis = false;
                                        }
                                    }
                                    else if (csstype == 4)
                                    {
                                        if (PRN <= 140 || PRN >= 178)
                                        {
                                            doThis = false;
                                        }
                                    }
                                    else
                                    {
                                        doThis = false;
                                    }

                                    if (!doThis || freq_num == -1)
                                    {
                                        // All 44 bytes are already consumed at this point, so
                                        // skipping just moves on to the next record.
                                        continue;
                                    }

                                    if ((byte)((trackingStatus & 0x000400) >> 10) == 0)
                                    {
                                        Adr = 0;
                                    }
                                    if ((byte)((trackingStatus & 0x001000) >> 12) == 0)
                                    {
                                        Pr = 0;
                                    }


                                    NoCalculateObsev = GnssObsev[PRN - 1];
                                    NoCalculateObsev.Prn = (short)PRN;
                                    // The channel is stored minus 7 and later copied into GLONASS
                                    // observations, where message 140 uses −99.
                                    NoCalculateObsev.channelno = (short)(channelno - 7);

                                    if (freq_num == 1)
                                    {
                                        NoCalculateObsev.L1 = 0 - Adr;
                                        NoCalculateObsev.C1 = Pr;
                                        NoCalculateObsev.S1 = CNo;
                                        NoCalculateObsev.D1 = Doppler;
                                    }
                                    else if (freq_num == 2)
                                    {
                                        NoCalculateObsev.L2 = 0 - Adr;
                                        NoCalculateObsev.P2 = Pr;
                                        NoCalculateObsev.S2 = CNo;
                                        NoCalculateObsev.D2 = Doppler;
                                    }
                                    else if (freq_num == 5)
                                    {
                                        NoCalculateObsev.L5 = 0 - Adr;
                                        NoCalculateObsev.P5 = Pr;
                                        NoCalculateObsev.S5 = CNo;
                                        NoCalculateObsev.D5 = Doppler;
                                    }
                                    else
                                    {
                                        continue;
                                    }

                                    GnssObsev[PRN -1] = NoCalculateObsev;

                                }


                                List<GlonassObsev> UsefulGloObsev = new List<GlonassObsev>();
                                List<CmpObsev> UsefulCmpObsev = new List<CmpObsev>();
                                List<GpsObsev> UsefuGpsObsev = new List<GpsObsev>();
                                for (int o = 0; o < GnssObsev.Count; o++)
                                {
                                    if (GnssObsev[o].Prn >= 38 && GnssObsev[o].Prn <= 61)
                                    {
                                        GlonassObsev UsefulCmpObsev0 = new GlonassObsev();
                                        UsefulCmpObsev0.Prn = (short)(GnssObsev[o].Prn - 37);
                                        UsefulCmpObsev0.S1 = GnssObsev[o].S1;
                                        UsefulCmpObsev0.S2 = GnssObsev[o].S2;
                                        UsefulCmpObsev0.S5 = GnssObsev[o].S5;
                                        UsefulCmpObsev0.D1 = GnssObsev[o].D1;
                                        UsefulCmpObsev0.D2 = GnssObsev[o].D2;
                                        UsefulCmpObsev0.D5 = GnssObsev[o].D5;

                                        UsefulCmpObsev0.L1 = GnssObsev[o].L1;
                                        UsefulCmpObsev0.L2 = GnssObsev[o].L2;
                                        UsefulCmpObsev0.L5 = GnssObsev[o].L5;
                                        UsefulCmpObsev0.C1 = GnssObsev[o].C1;
                                        UsefulCmpObsev0.P1 = GnssObsev[o].P1;
                                        UsefulCmpObsev0.P2 = GnssObsev[o].P2;
                                        UsefulCmpObsev0.P5 = GnssObsev[o].P5;
                                        UsefulCmpObsev0.channel = GnssObsev[o].channelno;

                                        UsefulGloObsev.Add(UsefulCmpObsev0);
                                    }
                                    else if (GnssObsev[o].Prn >= 141 && GnssObsev[o].Prn <= 177)
                                    {
                                        CmpObsev UsefulCmpObsev0 = new CmpObsev();
                                        UsefulCmpObsev0.Prn = (short)(GnssObsev[o].Prn - 140);
                                        UsefulCmpObsev0.S1 = GnssObsev[o].S1;
                                        UsefulCmpObsev0.S2 = GnssObsev[o].S2;
                                        UsefulCmpObsev0.S5 = GnssObsev[o].S5;
                                        UsefulCmpObsev0.D1 = GnssObsev[o].D1;
                                        UsefulCmpObsev0.D2 = GnssObsev[o].D2;
                                        UsefulCmpObsev0.D5 = GnssObsev[o].D5;

                                        UsefulCmpObsev0.L1 = GnssObsev[o].L1;
                                        UsefulCmpObsev0.L2 = GnssObsev[o].L2;
                                        UsefulCmpObsev0.L5 = GnssObsev[o].L5;
                                        UsefulCmpObsev0.C1 = GnssObsev[o].C1;
                                        UsefulCmpObsev0.P1 = GnssObsev[o].P1;
                                        UsefulCmpObsev0.P2 = GnssObsev[o].P2;
                                        UsefulCmpObsev0.P5 = GnssObsev[o].P5;

                                        UsefulCmpObsev.Add(UsefulCmpObsev0);
                                    }
                                    else if (GnssObsev[o].Prn > 0 && GnssObsev[o].Prn <= 32)
                                    {
                                        UsefuGpsObsev.Add(GnssObsev[o]);
                                    }

                                }



                                Observ SignleMsrgd = new Observ();
                                GPStime newgpstime = new GPStime();
                                newgpstime.Week = (int)wk;
                                newgpstime.Second = ms / 1000.0;
                                SignleMsrgd.Gpstime = newgpstime;
                                SignleMsrgd.GpsObsevN = UsefuGpsObsev.ToArray();
                                SignleMsrgd.obsnum = SignleMsrgd.GpsObsevN.Length;

                                GloOneObserv One_Epoch_O_F = new GloOneObserv();
                                One_Epoch_O_F.GlonassObsevN = UsefulGloObsev.ToArray();
                                One_Epoch_O_F.obsnum = UsefulGloObsev.Count;

                                CmpOneObserv One_Epoch_O_C = new CmpOneObserv();
                                One_Epoch_O_C.CmpObsevN = UsefulCmpObsev.ToArray();
                                One_Epoch_O_C.obsnum = UsefulCmpObsev.Count;
                                One_Epoch_O_C.Gpstime = newgpstime.Clone();

                                //处理最后结果

                                if (SignleMsrgd.obsnum + One_Epoch_O_F.obsnum + One_Epoch_O_C.obsnum > 0)
                                {
                                    this.GnssEpoch = new EpochObserv();
                                    this.GnssEpoch.EpochTime = SignleMsrgd.Gpstime.Clone();
                                    this.GnssEpoch.Gps = SignleMsrgd;
                                    this.GnssEpoch.Glo = One_Epoch_O_F;
                                    this.GnssEpoch.Cmp = One_Epoch_O_C;
                                    this.GNSSObservs.Add(this.GnssEpoch);

                                    //更新状态位
                                    this._bIs_1004Finished = true;
                                }

                            }

                        }

                        i--;
                        start = Math.Max(0, i - 6);

                    }
                    #endregion
                    #region 北斗星历消息帧
                    // Message 1696 is a decoded BeiDou ephemeris of 196 bytes: ID, week (+1356),
                    // skipped URA, health, TGD, skipped TGD2, AODC, toc, clock terms, AODE, toe,
                    // then orbit doubles in an order that differs from message 0x47.
                    if (MessageID == 1696 && Buffer.Length - i >= MessageType + 4)
                    {
                        check = System.BitConverter.ToUInt32(Buffer, i + MessageType);
                        if (CalculateBlockCRC32_2((uint)(i - CHECKSUM), CHECKSUM + MessageType, Buffer) == check && Buffer.Length - i >= 196)
                        {
                            #region 接收星历数据

                            uint SatID = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            uint WN = System.BitConverter.ToUInt32(Buffer, i) + 1356;
                            i += 4;
                            //URA
                            i += 8;
                            uint HealthBits = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            double TGD = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            //TGD2
                            i += 8;
                            // AODC ends up in dIODC; toc and toe are whole seconds read from
                            // 32-bit fields.
                            double AODC = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            double Toc = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            double Af0 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Af1 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Af2 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            uint AODE = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            double Toe = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            double RootA = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double e = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double W = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double DeltaN = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double M0 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Omega = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double OmegaDot = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double I0 = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Idot = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Cuc = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Cus = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Crc = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Crs = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Cic = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;
                            double Cis = System.BitConverter.ToDouble(Buffer, i);
                            i += 8;

                            CMPNav bd = new CMPNav()//创建存储一颗卫星一个历元的对象
                            {
                                lToc = Toc,
                                lWeek = WN,
                                ulPRN = SatID,
                                dAf0 = Af0,
                                dAf1 = Af1,
                                dAf2 = Af2,
                                iIODE = (int)AODE,
                                dCrs = Crs,
                                dDlta_N = DeltaN,
                                dM0 = M0,
                                dCuc = Cuc,
                                dE = e,
                                dCus = Cus,
                                dSqr_A = RootA,
                                lToe = Toe,
                                dCic = Cic,
                                dOmega = Omega,
                                dCis = Cis,
                                dI = I0,
                                dCrc = Crc,
                                dW = W,
                                dOmegaDot = OmegaDot,
                                dIdot = Idot,
                                ulRefWeek = WN,
                                iSatHealth = (int)HealthBits,
                                dTGD = TGD,
                                dIODC = AODC,
                            };
                            // Reference time uses the shifted week and Toe; the duplicate test and
                            // flag follow the other BeiDou branches.
                            GPStime g = new GNSSBase.BaseCls.GPStime((int)bd.ulRefWeek, Toe);
                            bd.referenceTime = g;

                            bool have = false;
                            for (int g_i = 0; g_i < BeidouNavs.Count; g_i++)
                            {
                                if (BeidouNavs[g_i].ulPRN == bd.ulPRN && BeidouNavs[g_i].lToe == bd.lToe)
                                {
                                    have = true;
                                    break;
                                }
                            }
                            if (!have)
                            {
                                BeidouNavs.Add(bd);
                                //更新状态位
                                this._bIs_BDSNavFinished = true;
                            }

                            #endregion

                        }

                        i--;
                        start = Math.Max(0, i - 6);
                    }
                    #endregion
                }
            }
            // Everything before this index is done with; 0 when no recognised frame reached its
            // consumption step.
            return start;
        }

        #region 对电文数据区利用解析移位函数 用来读取数据

        /// <summary>
        /// 对电文数据区利用解析移位函数 用来读取数据
        /// </summary>
        /// <param name="framedata">所要读取的数据特征区，正如“一帧电文中的2个字节+数据+CRC32检验码”在这个函数里面，将会去掉2字节及2字节后的10个字节</param>
        /// <param name="isSign">1表示有+-号，0表示无有+-号 </param>
        /// <param name="firstpos">保留比特入度</param>
        /// <param name="firstlen">保留比特长度</param>
        /// <param name="secondpos">拼接比特低位长度</param>
        /// <param name="secondlen">拼接比特低位入度</param>
        /// <returns>返回比特值</returns>
        public long GetSplitValue(byte[] framedata, bool isSign, int firstpos, int firstlen, int secondpos, int secondlen)
        {
            int index = 0;
            // firstpos is turned into a 0-based bit index and mapped past the filler bits, then
            // firstlen bits are read signed or unsigned. When secondpos > 0, secondlen unsigned
            // bits are appended: (v1 << secondlen) | v2, so a negative first part keeps its sign,
            // e.g. first part −1 (3 bits) with second part 0b10 (2 bits) gives −4 | 2 = −2.
            GetBDICDIndx(firstpos - 1, out index);
            Int64 v1 = 0;
            if (isSign == true)
            {
                v1 = this.GetBitInt64(framedata, index, firstlen);
            }
            else
            {
                v1 = (Int64)this.GetBitUInt64(framedata, index, firstlen);
            }

            if (secondpos <= 0)
            {
                return v1;
            }
            GetBDICDIndx(secondpos - 1, out index);
            UInt64 v2 = GetBitUInt64(framedata, index, secondlen);

            return (v1 << secondlen) | (Int64)v2;
        }

        /// <summary>
        /// 为了跳过校验位，计算原始索引
        /// </summary>
        /// <param name="bitidx">真实比特位置</param>
        /// <param name="truebitidx"> 计算位置后的真实比特位置 </param>
        public void GetBDICDIndx(int bitidx, out int truebitidx)
        {
            // 1. 计算当前比特位在第几个周期内 0-based
            int ncycle = bitidx / 30;

            //2. 计算实际索引
            truebitidx = bitidx + (ncycle + 1) * 2;
        }

        /// <summary>
        /// Sign-extends an 8-bit value held in a ushort: when bit 7 is set, bits 8–15 are set too,
        /// e.g. 0x0080 becomes 0xFF80; a clear bit 7 leaves the value alone.
        /// </summary>
        public static void MACRO_SET_UPPER(ref ushort word_to_set)
        {
            if ((word_to_set & 128) != 0)
            {    /* Set above sign bit */
                word_to_set |= unchecked((ushort)(~0 << 8));
            }
        }
        /// <summary>
        /// Builds a 16-bit word with hex_ephemeris[w1, b1] as the high byte and [w2, b2] as the low
        /// byte, e.g. 0x12 and 0x34 give 0x1234.
        /// </summary>
        public static void MACRO_MAKE_EPH_WORD(ref ushort e_wd, int w1, int b1, int w2, int b2, byte[,] hex_ephemeris)
        {
            e_wd = (ushort)((hex_ephemeris[w1, b1] << 8) | hex_ephemeris[w2, b2]);
        }
        #endregion

        /// <summary>
        /// 计算单个字节的CRC32值 -- 2007-05-22
        /// </summary>
        /// <param name="i">字节值</param>
        /// <returns>32位的数据校验码</returns>
        public static ulong CRC32Value_2(int i)
        {
            // Computes the entry for one byte of the reflected CRC-32 with polynomial 0xEDB88320
            // through eight shift-and-xor steps, in place of a lookup table.
            int j;
            ulong Polynomial = 0xEDB88320;//0xEDB88320是查表法计算CRC的标准除法器，这个很重要
            ulong ulTemp2 = (ulong)i;
            for (j = 8; j > 0; j--)
            {
                if ((ulTemp2 & 1) == 1)
                {
                    ulTemp2 = (ulTemp2 >> 1) ^ Polynomial;
                }
                else
                {
                    ulTemp2 >>= 1;
                }
            }
            return ulTemp2;
        }

        /// <summary>
        /// 按字进行校验2 -- 2007-05-22
        /// </summary>
        /// <param name="uBuffer">按字进行校验的缓冲区</param>
        /// <param name="ulCount">uBuffer的长度</param>
        /// <returns>32位的数据校验码</returns>
        public static ulong CalculateBlockCRC32_2(byte[] uBuffer, ulong ulCount)
        {
            // The CRC starts at 0 with no final inversion; each byte updates crc = (crc >> 8) ^
            // entry((crc ^ byte) & 0xFF). A count of 0 returns 0, and ulCount must not exceed
            // uBuffer's length.
            ulong ulTemp1;
            ulong ulTemp2;
            ulong ulCRC = 0;
            int i = 0;
            while (ulCount-- != 0)
            {
                ulTemp1 = (ulCRC >> 8) & 0x00FFFFFF;
                ulTemp2 = CRC32Value_2(((int)ulCRC ^ uBuffer[i++]) & 0xff);
                ulCRC = ulTemp1 ^ ulTemp2;
            }
            return ulCRC;
        }

        /// <summary>
        /// 按字进行校验2 -- 2007-05-22
        /// </summary>
        /// <param name="start">缓冲区起始位置</param>
        /// <param name="len">校验的个数</param>
        /// <param name="buf">原数据缓冲区</param>
        /// <returns>32位校验码</returns>
        public static ulong CalculateBlockCRC32_2(uint start, uint len, byte[] buf)
        {
            // Copies len bytes from start so the array form can work from index 0; Decode's length
            // checks keep start + len within buf.
            byte[] temp = new byte[len];
            Array.Copy(buf, start, temp, 0, len);

            return CalculateBlockCRC32_2(temp, len);
        }


        /// <summary>
        /// 计算单个字节的CRC值1 -- 2007-05-22
        /// </summary>
        /// <param name="i">字节值</param>
        /// <returns>CRC值</returns>
        private ulong CRC32Value(ulong i)
        {
            // Same per-byte step as CRC32Value_2, taking a ulong.
            int j;
            ulong Polynomial = 0xedb88320;
            ulong ulTemp2 = i;
            for (j = 8; j > 0; j--)
            {
                if ((ulTemp2 & 1) != 0)
                {
                    ulTemp2 = ((ulTemp2 >> 1) ^ Polynomial);
                }
                else
                {
                    ulTemp2 >>= 1;
                }
            }
            return ulTemp2;
        }

        /// <summary>
        /// 计算数组的CRC校验码1 -- 2007-05-22
        /// </summary>
        /// <param name="bts">数组</param>
        /// <param name="stindex">起始索引</param>
        /// <param name="length">校验长度</param>
        /// <returns>数组校验码</returns>
        public ulong CalculateBlockCRC32(byte[] bts, int stindex, int length)
        {
            // Same update as CalculateBlockCRC32_2 but reads bts from stindex in place, so both
            // give equal results over the same bytes.
            ulong ulTemp1;
            ulong ulTemp2;
            ulong ulCRC = 0;
            int i = length;
            int bindex = 0;
            while (i-- != 0)
            {
                ulTemp1 = (ulTemp1 = (ulCRC >> 8)) & 0x00ffffff;
                ulTemp2 = CRC32Value(((ulCRC ^ bts[stindex + bindex]) & 0xff));
                bindex++;
                ulCRC = ulTemp1 ^ ulTemp2;
            }

            return ulCRC;
        }

        /// <summary>
        /// 提取无符号比特值
        /// </summary>
        /// <param name="data">输入数据</param>
        /// <param name="bitStart">输入数据的起始</param>
        /// <param name="bitsLength">需要提取出来的数据的长度</param>
        /// <returns></returns>

        public UInt64 GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            // Reads bits MSB-first: the spanned bytes are packed big-endian into v1, shifted left
            // to drop the bits before bitStart and right to keep bitsLength bits. E.g. bitStart
            // 10, length 5: byte 1, offset 2, one byte; shifting left 58 and right 59 leaves bits
            // 2–6 of that byte. The span must fit in eight bytes.
            int byteStart = bitStart / 8;
            int bitInByteStart = bitStart % 8;
            int byteLen = (bitInByteStart + bitsLength + 7) / 8;
            // Returns 0 when the bits run past the end of data, so a short block yields 0 instead
            // of an exception.
            if (byteStart + byteLen > data.Length)
            {
                return 0;
            }
            UInt64 v1 = 0;
            for (int i = 0; i < byteLen; i++)
            {
                v1 = (v1 << 8) + data[byteStart + i];
            }
            v1 = (v1 << (64 - byteLen * 8 + bitInByteStart)) >> (64 - bitsLength);
            return v1;
        }


        /// <summary>
        /// 补码转换为integer
        /// </summary>
        /// <param name="data">输入数据</param>
        /// <param name="bitStart">输入数据的起始</param>
        /// <param name="bitsLength">需要提取出来的数据的长度</param>
        /// <returns></returns>
        public Int64 GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            // Extracts like GetBitUInt64, then treats the top extracted bit as a two's-complement
            // sign: when set, every higher bit is filled with ones, e.g. 5 bits 0b11101 become −3.
            int byteStart = bitStart / 8;
            int bitInByteStart = bitStart % 8;
            int byteLen = (bitInByteStart + bitsLength + 7) / 8;
            if (byteStart + byteLen > data.Length)
            {
                return 0;
            }
            UInt64 v1 = 0;
            for (int i = 0; i < byteLen; i++)
            {
                v1 = (v1 << 8) + data[byteStart + i];
            }
            v1 = (v1 << (64 - byteLen * 8 + bitInByteStart)) >> (64 - bitsLength);
            UInt64 signbit = 1;
            signbit <<= bitsLength - 1;
            signbit = v1 & signbit;
            if (signbit >= 1)
            {
                signbit = UInt64.MaxValue << bitsLength;
                v1 = signbit | v1;
            }

            return (Int64)v1;
        }


        /// <summary>
        /// 获取电星历相关数据
        /// </summary>
        /// <param name="buff">存储有效数据的缓冲存储区</param>
        /// <param name="pos">指定缓冲区读取数据的起始位置</param>
        /// <param name="len">读取数据的长度</param>
        /// <returns></returns>
        public uint getbitu(byte[] buff, int pos, int len)
        {
            // Reads len bits MSB-first from bit pos, one bit at a time, e.g. pos 4, len 4 over
            // byte 0x1A gives 0b1010 = 10; pos + len must lie within buff, and only lengths up to
            // 32 fit the result.
            uint bits = 0;
            int i;
            uint one = 1;
            if (buff == null)
            {
                return 0;
            }

            for (i = pos; i < pos + len; i++)
            {
                bits = (uint)((bits << 1) + (((buff[i / 8]) >> (7 - i % 8)) & one));
            }
            return bits;
        }

        /// <summary>
        /// Sign-magnitude read: bit pos is the sign and the next len − 1 bits the magnitude, e.g. 5
        /// bits 10011 give −3; this differs from the two's complement of GetBitInt64.
        /// </summary>
        public double getbitg(byte[] buff, int pos, int len)
        {
            if (buff == null)
            {
                return 0;
            }

            double value = getbitu(buff, pos + 1, len - 1);

            if (getbitu(buff, pos, 1) == 0)
            {
                return value;
            }
            return -value;
        }

        /// <summary>
        /// Decodes four 80-bit GLONASS strings packed 10 bytes apiece into glonav, returning 1 on
        /// success and 0 otherwise. Each string number sits 4 bits into its block, so i reaches 84,
        /// 164 and 244 for strings 2–4. Values are sign-magnitude counts scaled by powers of two,
        /// and glonav.referenceTime must already be set because it places tk and tb on the UTC day.
        /// </summary>
        public int decode_glostr(byte[] buff, ref GLONav glonav)
        {
            if (buff == null)
            {
                return 0;
            }
            if (glonav == null)
            {
                glonav = new GLONav();
            }


            double tow, tod;
            // Bit 4 of the first block holds string 1's number; bits 0–3 are not read.
            int i = 4;
            int tk_h, tk_m, tk_s;
            int tb;
            int prn;
            int strno2, strno3, strno4;
            uint strno = 0;
            int week;
            double tk_sec = 0, tb_sec;

            strno = getbitu(buff, i, 4);
            i += 4 + 2;
            getbitu(buff, i, 2);
            i += 2;
            tk_h = (int)getbitu(buff, i, 5);
            i += 5;
            tk_m = (int)getbitu(buff, i, 6);
            i += 6;
            // The seconds part of tk is a single bit standing for 0 or 30 s.
            tk_s = (int)getbitu(buff, i, 1) * 30;
            i += 1;
            // Velocity is scaled by 2^-20, acceleration by 2^-30 and position by 2^-11, each read
            // sign-magnitude; strings 2 and 3 repeat the pattern for y and z.
            glonav.u = getbitg(buff, i, 24) * TWOM20;
            i += 24;
            glonav.xls = getbitg(buff, i, 5) * TWOM30;
            i += 5;
            glonav.x = getbitg(buff, i, 27) * TWOM11;
            i += 27 + 4;
            strno2 = (int)getbitu(buff, i, 4);
            i += 4;
            glonav.status = (int)getbitu(buff, i, 3);
            i += 3;
            getbitu(buff, i, 1);
            i += 1;
            // tb is 7 bits; i then jumps 12 to pass the bits after it and reach the velocity.
            tb = (int)getbitu(buff, i, 7);
            i += 12;
            glonav.v = getbitg(buff, i, 24) * TWOM20;
            i += 24;
            glonav.yls = getbitg(buff, i, 5) * TWOM30;
            i += 5;
            glonav.y = getbitg(buff, i, 27) * TWOM11;
            i += 27 + 4;
            strno3 = (int)getbitu(buff, i, 4);
            i += 4;
            getbitu(buff, i, 1);
            i += 1;
            // GammaN is 11 bits scaled by 2^-40.
            glonav.GammaN = getbitg(buff, i, 11) * TWOM40;
            i += 11 + 1;
            getbitu(buff, i, 2);
            i += 2;
            getbitu(buff, i, 1);
            i += 1;
            glonav.w = getbitg(buff, i, 24) * TWOM20;
            i += 24;
            glonav.zls = getbitg(buff, i, 5) * TWOM30;
            i += 5;
            glonav.z = getbitg(buff, i, 27) * TWOM11;
            i += 27 + 4;
            strno4 = (int)getbitu(buff, i, 4);
            i += 4;
            // TauN is 22 bits scaled by 2^-30 and stored negated; the 5 bits after it are read and
            // dropped.
            glonav.TauN = -getbitg(buff, i, 22) * TWOM30;
            i += 22;
            getbitg(buff, i, 5);
            i += 5;
            // rundays takes this 5-bit field; the later jumps pass the remaining fields up to the
            // slot number, the 5 bits at 313.
            glonav.rundays = (int)getbitu(buff, i, 5);
            i += 19;
            getbitu(buff, i, 1);
            i += 1;
            getbitu(buff, i, 4);
            i += 7;
            getbitu(buff, i, 11);
            i += 11;
            prn = (int)getbitu(buff, i, 5);
            i += 5;
            getbitu(buff, i, 2);

            // Fields have already been written into glonav before this test, so a failed decode
            // can leave it partly filled; callers keep it only when 1 is returned.
            if (strno != 1 || strno2 != 2 || strno3 != 3 || strno4 != 4)
            {
                return 0;
            }
            if (glonav.referenceTime == null)
            {
                return 0;
            }
            GPStime utctime = new GPStime();
            double leapseconds;
            // A positive leap-second value is applied as a subtraction from the reference time;
            // zero falls back to CommonDecoding.gpst2utc, and a negative value is added as stored.
            if (glonav.leapseconds > 0)
            {
                leapseconds = -glonav.leapseconds;
                
            }
            else
            {
                leapseconds = glonav.leapseconds;
            }
            glonav.prn = prn;
            // The channel is reset to 0 here; the message 792 branch writes the frame's channel
            // afterwards.
            glonav.channel = 0;

            if (leapseconds != 0)
            {
                utctime = glonav.referenceTime + leapseconds;
            }
            else
            {
                utctime = CommonDecoding.gpst2utc(glonav.referenceTime);
            }

            week = utctime.Week;
            tow = utctime.Second;

            // tod is seconds into the UTC day and tow becomes the start of that day within the
            // week, e.g. tow 200000 gives tod 27200 and a day start of 172800.
            tod = tow % 86400.0;
            tow -= tod;

            // tk is moved by a whole day when it lies more than 12 h from tod, e.g. tod 80000 and
            // tk 01:00:00 give 3600 − 10800 = −7200, below 80000 − 43200, so it becomes 79200.
            tk_sec = tk_h * 3600.0 + tk_m * 60.0 + tk_s - 10800; //减去 3小时（莫斯科时与UTC之差）

            if (tk_sec < tod - 43200)
            {
                tk_sec += 86400;
            }

            else if (tk_sec > tod + 43200)
            {
                tk_sec -= 86400;
            }

            glonav.Tk = tk_sec;

            // tb counts 15-minute steps, e.g. 40 gives 36000 s, minus 10800 gives 25200, then
            // wrapped around tod the same way as tk.
            glonav.Tb = tb * 900.0;
            tb_sec = glonav.Tb - 10800;
            if (tb_sec < tod - 43200)
            {
                tb_sec += 86400;
            }
            else if (tb_sec > tod + 43200)
            {
                tb_sec -= 86400;
            }

            // The reference time becomes the UTC day start plus tb_sec, with the week taken from
            // the UTC conversion.
            glonav.referenceTime = new GPStime(week, tow + tb_sec);

            return 1;
        }
     

        #endregion

        #region 构造函数---
        /// <summary> 
        /// 解码 多系统数据 构造函数
        /// </summary>
        public QXDecoder()
        {
        }
        #endregion
    }
}
