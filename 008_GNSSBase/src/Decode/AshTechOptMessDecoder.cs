/*
 * Decodes a byte stream of RTCM 3 style frames (0xD3 preamble, 10-bit length, 24-bit CRC-24Q) that
 * carry message number 4095. It turns their sub-messages into GPS, GLONASS and BeiDou ephemerides,
 * ionosphere and UTC parameters, multi-system observation epochs, station coordinates and external
 * event times. ParseByteArray appends incoming bytes to a shared static buffer and calls
 * DecodeDataBody repeatedly; DecodeDataBody finds a complete frame, hands it to ParseDataBody, and
 * returns how many leading bytes to drop. ParseDataBody keeps week, hour and leap-second state in
 * static fields across frames and rebuilds observations through ConvertMB2OneObsToEpochData and
 * RestoreFullMea. Callers poll the _bIs_ flags and drain each result list through its Get method,
 * and Initialize resets the static state before a new stream.
 */
using GNSSBase.BaseCls;
using GNSSBase.Sate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GNSSBase.Decode
{
    /// <summary>
    /// Each instance owns its own output lists and the epoch being assembled. The input buffer,
    /// GLONASS channel table, GPS week, epoch-time trackers and leap-second value are static, so
    /// every instance shares them and they persist until Initialize runs.
    /// </summary>
    public class AshTechOptMessDecoder
    {
        public int StationID;

        /// <summary>
        /// Each _bIs_ flag is set to true when ParseDataBody appends to the matching list. Only
        /// that list's Get method resets it to false, so a caller can poll a flag and then drain
        /// the list. _bIs_1004Finished tracks GNSSObservs and _bIs_1005Finished tracks PosXYZlist.
        /// </summary>
        public bool _bIs_1004Finished = false;

        public bool _bIs_GPSNavFinished = false;

        public bool _bIs_GLONavFinished = false;

        public bool _bIs_BDSNavFinished = false;

        public bool _bIs_1005Finished = false;

        public bool _bIs_ION_Finished = false;

        public bool _bIs_ExEventTimeTag_Finished = false;

        /// <summary>
        /// Byte offset of the candidate frame's 0xD3 preamble inside the array DecodeDataBody is
        /// scanning. ParseDataBody takes no frame-start parameter and reads this field instead, so
        /// it must only be called from DecodeDataBody after this value points at a header that
        /// passed the checks there.
        /// </summary>
        private int indexofdata = 0;

        private int indexofStart = 0;

        private int _dataCurrentLength = 0;

        /// <summary>
        /// Body length in bytes, taken from the frame header's 10-bit field, so 0 to 1023. The
        /// whole frame is this length plus 3 header bytes plus 3 CRC bytes. Like indexofdata,
        /// DecodeDataBody sets it and ParseDataBody reads it.
        /// </summary>
        private int _MsgLength;

        /// <summary>
        /// Per-instance result queues, one for each decoded product. Each grows until its Get
        /// method copies it out and clears it.
        /// </summary>
        private List<double[]> PosXYZlist = new List<double[]>();

        private List<NFileHeader> IONs = new List<NFileHeader>();

        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();

        private List<NavData> GPSNavs = new List<NavData>();

        private List<GLONav> GLONavs = new List<GLONav>();

        private List<CMPNav> BeidouNavs = new List<CMPNav>();

        /// <summary>
        /// Maps a GLONASS slot number to its frequency channel (the raw 5-bit value minus 7) and is
        /// updated from every decoded GLONASS ephemeris. The observation conversion looks here
        /// first and falls back to GloSatellite.GetChannel only for slots not yet seen. Initialize
        /// clears it.
        /// </summary>
        private static Dictionary<int, int> Channeldic = new Dictionary<int, int>();

        /// <summary>
        /// GPS week used to stamp every observation epoch, event time and UTC record. It comes from
        /// the first GPS ephemeris or week/leap message with a usable value and is not changed
        /// again until Initialize sets it back to 0. While it is 0, observation packets are
        /// rejected.
        /// </summary>
        public static int GPSWeek = 0;

        /// <summary>
        /// Day and hour from the last observation packet that carried a full time tag
        /// (embedded-time flag 0), plus the 12-bit time tag of the previous packet. Embedded-time
        /// packets rebuild their epoch from these values, and a new tag smaller than the stored one
        /// signals an hour rollover.
        /// </summary>
        private static int GNSSDay_lastepoch = 0;
        private static int GNSSHour_lastepoch = 0;
        private static UInt64 PrimTimTag_lastepoch = 0;
        /// <summary>
        /// Leap-second count used to move GLONASS-time epochs onto GPS time. The week/leap record
        /// sets it only while it is still 0, any non-zero value in the ionosphere/UTC record
        /// overwrites it, and an accepted GLONASS ephemeris copies GloSatellite.LeapSeconds into
        /// it.
        /// </summary>
        private static int Proctected_leapsencond = 0;

        /// <summary>
        /// 当前测站的GNSS观测值
        /// </summary>
        private EpochObserv gnssobserv = new EpochObserv();

        /// <summary>
        /// 正在组装的历元观测值
        /// </summary>
        private EpochObserv GnssEpochTemp = new EpochObserv();

        /// <summary>
        /// External event times decoded from sub-type 14 packets. At most 10000 are held before
        /// GetExEventTimeTag drains the list.
        /// </summary>
        private List<GPStime> exEventTimeTag = new List<GPStime>();

        /// <summary>
        /// Resets every piece of static state before a new stream: buffered bytes, GPS week, leap
        /// seconds, the channel table and GloSatellite's ephemeris store. The day and hour trackers
        /// become -1 rather than 0, so an embedded-time observation packet that arrives before any
        /// full time tag is rejected instead of being placed on day 0, hour 0. Instance lists and
        /// flags are left as they are.
        /// </summary>
        public static void Initialize()
        {
            GPSWeek = 0;
            AshTechOptMessDecoder.listBuffer.RemoveRange(0, AshTechOptMessDecoder.listBuffer.Count);
            GNSSDay_lastepoch = -1;
            GNSSHour_lastepoch = -1;
            PrimTimTag_lastepoch = 0;
            Proctected_leapsencond = 0;
            Channeldic.Clear();
            GloSatellite.ClearEphData();
        }

        /// <summary>
        /// Bytes received but not yet consumed. The list is static, so all instances share one
        /// stream. ParseByteArray appends to its end and removes consumed bytes from the front.
        /// </summary>
        public static List<byte> listBuffer = new List<byte>();

        private byte[] _dataCurrent = new byte[5000];

        /// <summary>
        /// GLONASS FDMA carrier plan: the frequency in hertz is base + channel × step, for channels
        /// from -7 upward. GetGloL1Wavelenth and GetGloL2Wavelenth use these values.
        /// </summary>
        public static double GLO_FREQU_L1_BASE = 1602000000d;

        public static double GLO_FREQU_L2_BASE = 1246000000d;

        public static double GLO_FREQU_L1_STEP = 562500d;

        public static double GLO_FREQU_L2_STEP = 437500d;

        //伪距模糊度（米）
        private const double CodeAmbiguity = 655.36;

        /// <summary>
        /// Carrier wavelengths in metres, each the speed of light divided by a carrier frequency.
        /// They convert cycle counts from observation cells into metres and back again.
        /// </summary>
        private const double GpsL1Wavelength = 0.19029367279836487;
        private const double GpsL2Wavelength = 0.24421021342456825;
        private const double GpsL5Wavelength = 0.25482804879085386;
        private const double BdsB1Wavelength = 0.19203948631027648;
        private const double BdsB3Wavelength = 0.2363324646044209;
        private const double BdsB2Wavelength = 0.2483493695843067;

        //载波相位模糊度（米）
        private const double GpsL1CarrierAmbiguity = 779.4428837821025;
        /// <summary>
        /// Each carrier ambiguity equals 4096 of the matching wavelength. For example,
        /// 0.19029367279836487 × 4096 ≈ 779.443 m, which is the span of the 12-bit integer-cycle
        /// field. CodeAmbiguity is likewise 32768 × 0.02 m = 655.36 m, the span of the
        /// standard-resolution 15-bit fine pseudorange; the 20-bit high-resolution field at 0.02/32
        /// m spans the same 655.36 m.
        /// </summary>
        private const double GpsL2CarrierAmbiguity = 1000.2850341870316;
        private const double GpsL5CarrierAmbiguity = 1043.7756878473374;
        private const double BdsB1CarrierAmbiguity = 786.5937359268925;
        private const double BdsB3CarrierAmbiguity = 968.017775019708;
        private const double BdsB2CarrierAmbiguity = 1017.2390178173202;

        /// <summary>
        /// Wavelength of a GLONASS L1 channel: Constant.C divided by 1602 MHz plus c × 562.5 kHz.
        /// For c = -7 the frequency is 1602 − 3.9375 = 1598.0625 MHz; for c = 6 it is 1605.375 MHz.
        /// </summary>
        public static double GetGloL1Wavelenth(int c)
        {
            return Constant.C / (GLO_FREQU_L1_BASE + c * GLO_FREQU_L1_STEP);
        }

        /// <summary>
        /// Same rule for L2, with a 1246 MHz base and a 437.5 kHz step; c = -7 gives 1242.9375 MHz.
        /// </summary>
        public static double GetGloL2Wavelenth(int c)
        {
            return Constant.C / (GLO_FREQU_L2_BASE + c * GLO_FREQU_L2_STEP);
        }

        /// <summary>
        /// 获取电离层文件头数据src\Decode\AshTechOptMessDecoder.cs
        /// </summary>
        /// <returns>返回NFileHeader队列</returns>
        public NFileHeader[] GetIONdatas()
        {
            // Every Get method follows the same pattern: snapshot the list into an array, clear
            // the list and drop the flag. Each decoded item is therefore returned by one call
            // only, and calling on an empty list returns an empty array.
            NFileHeader[] nFileHeaders = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return nFileHeaders;
        }

        /// <summary>
        /// 获取天观测值src\Decode\AshTechOptMessDecoder.cs
        /// </summary>        
        /// <returns>返回EpochObserv队列</returns>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            EpochObserv[] epochObservs = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return epochObservs;
        }

        /// <summary>
        /// 获取GPS星历文件src\Decode\AshTechOptMessDecoder.cs
        /// </summary>
        /// <returns>返回NavData队列</returns>
        public NavData[] GetGPSNdatas()
        {
            NavData[] navDatas = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return navDatas;
        }

        /// <summary>
        /// 获取北斗星历
        /// </summary>
        /// <returns></returns>
        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] CMPNavs = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            _bIs_BDSNavFinished = false;
            return CMPNavs;
        }

        /// <summary>
        /// 获取GLONASS广播星历src\Decode\AshTechOptMessDecoder.cs
        /// </summary>        
        /// <returns>返回GLONav队列</returns>
        public GLONav[] GetGLONdatas()
        {
            GLONav[] gLONavs = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return gLONavs;
        }

        /// <summary>
        /// 获取站坐标
        /// </summary>
        /// <returns></returns>
        public List<double[]> GetStationPosList()
        {
            // The list is copied into a new List before Clear runs, so emptying PosXYZlist does
            // not empty the list handed to the caller.
            List<double[]> list = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return list;
        }

        /// <summary>
        /// 获取外部事件时间
        /// </summary>
        /// <returns></returns>
        public GPStime[] GetExEventTimeTag()
        {
            GPStime[] list = exEventTimeTag.ToArray();
            exEventTimeTag.Clear();
            _bIs_ExEventTimeTag_Finished = false;
            return list;
        }

        /// <summary>
        /// 基线数据解码，每次解码一个字节，直至后面的数据不满足一个完整的数据包长度的时候停下src\Decode\AshTechOptMessDecoder.cs
        /// </summary>
        /// <param name="ReadByts">Tps接收的基线原始数据</param>
        /// <param name="start">数据起始位置</param>
        /// <param name="length">数据长度</param>
        public void ParseByteArray(byte[] ReadByts, int start, int length)
        {
            // The slice [start, start + length) is appended to the shared buffer. A frame split
            // across two reads is therefore completed when its second part arrives.
            byte[] list_bytedata = new byte[length];
            Array.Copy(ReadByts, start, list_bytedata, 0, length);
            AshTechOptMessDecoder.listBuffer.AddRange(list_bytedata);
            int shouldremovelen;
            do
            {
                // Every pass decodes the buffer from its first byte. Passes stop when
                // DecodeDataBody returns 0 or when 800 bytes or fewer remain, so up to 800 bytes
                // wait for the next call even if they hold complete frames. RemoveRange is capped
                // at the buffer count because a buffer shorter than 7 bytes still yields a count
                // of 3.
                shouldremovelen = DecodeDataBody(AshTechOptMessDecoder.listBuffer.ToArray());
                AshTechOptMessDecoder.listBuffer.RemoveRange(0, Math.Min(shouldremovelen, AshTechOptMessDecoder.listBuffer.Count));
            } while (shouldremovelen != 0 && AshTechOptMessDecoder.listBuffer.Count > 800);

            // Backlog cap: once more than 11000 bytes accumulate, the oldest 8000 are discarded
            // without being decoded, which leaves at least 3000.
            if (AshTechOptMessDecoder.listBuffer.Count > 11000)
            {
                AshTechOptMessDecoder.listBuffer.RemoveRange(0, 8000);
            }
        }

        /// <summary>
        /// 对数据进行解码，返回需要移除的缓存数据股，
        /// </summary>
        /// <param name="Buffer"></param>
        /// <returns>需要移除的的数据长度</returns>
        public int DecodeDataBody(byte[] Buffer)
        {
            //需要移除的前部数据长度
            int shouldremovelen = 0;

            //数据偏移量
            indexofdata = 0;

            // Scans one byte at a time for a frame start. The bound leaves at least 6 bytes after
            // the scan position, enough for the 3-byte header. A buffer shorter than 7 bytes skips
            // the loop and reaches the final return with 3.
            while (indexofdata < Buffer.Length - 6)
            {
                // 0xD3 is the RTCM 3 preamble byte. Any other byte advances the scan.
                if (Buffer[indexofdata] == 0xD3)
                {
                    // The 6 bits after the preamble must be zero. When they are not, this 0xD3 is
                    // treated as payload rather than a header, and scanning moves on.
                    if (GetBitUInt64(Buffer, indexofdata * 8 + 8, 6) != 0)
                    {
                        indexofStart = indexofdata + 1;
                    }
                    else
                    {
                        decodeState = 1;
                        // Bits 14 to 23 of the header give the body length. For example, header
                        // bytes D3 00 13 give 0x013 = 19 body bytes and a 25-byte frame.
                        _MsgLength = (int)GetBitUInt64(Buffer, indexofdata * 8 + 14, 10); //消息体长度：10个二进制比特位//数据长度

                        // The frame needs indexofdata + length + 6 bytes, so header, body and CRC
                        // must all be present. When they are, ParseDataBody checks the CRC and the
                        // message number; if it fails, the scan continues at the next byte.
                        if (!(Buffer.Length < indexofdata + _MsgLength + 6))//数据包还不够则下一次再解码
                        {
                            //检查该数据包为限定的数据类型包，否则下一次再解码
                            if (ParseDataBody(Buffer, out shouldremovelen))
                            {
                                // A parsed frame ends this call. The caller removes end + 3 bytes
                                // and calls again for the next frame.
                                return shouldremovelen + 3;
                            }
                            else
                            {
                                indexofStart = indexofdata + 1;
                            }
                        }
                        else
                        {
                            // Incomplete frame: returning its start offset drops only the bytes
                            // before the preamble, so the partial frame stays at the front of the
                            // buffer until more data arrives. If the preamble is already at offset
                            // 0, this returns 0, which also stops ParseByteArray's loop.
                            return indexofdata;
                        }

                    }
                }
                else
                {
                    indexofStart = indexofdata + 1;
                }

                indexofdata++;
            }

            // Reached when no complete frame was accepted. shouldremovelen is 0 unless
            // ParseDataBody ran and returned false, in which case it holds that call's end value.
            // The added 3 means at least three leading bytes are dropped per pass even when
            // nothing matched.
            return shouldremovelen + 3;
        }

        public ulong GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            // Reads bitsLength bits, most significant first, from absolute bit position bitStart
            // as an unsigned value. It gathers the ceil((offset + bitsLength) / 8) bytes holding
            // the field into a ulong, so offset + bitsLength must not exceed 64. A field that
            // would run past the end of the array returns 0 instead of throwing, and callers
            // cannot tell that from a real zero.
            int StartIndex = bitStart / 8;
            int offset = bitStart % 8;


            int length = (offset + bitsLength + 7) / 8;
            if (StartIndex + length > data.Length)
                return 0;

            ulong bigint = 0;
            for (int i = 0; i < length; i++)
            {
                bigint <<= 8;
                bigint |= data[StartIndex + i];
            }
            // The left shift drops the bits before the field (the unused high bytes plus offset
            // bits), and the right shift drops the bits after it. Example: bitStart 14 and
            // bitsLength 10 give StartIndex 1, offset 6 and two bytes. Shifting left by 64 − 16 +
            // 6 = 54 and then right by 54 leaves the last 2 bits of byte 1 followed by all of byte
            // 2.
            bigint = (bigint << (64 - length * 8 + offset)) >> (64 - bitsLength);
            return bigint;
        }
        /// <summary>
        /// Extracts the field the same way as GetBitUInt64, then reads it as two's complement. When
        /// the field's top bit is set, every bit above the field is filled with ones. Example: the
        /// 8 bits 0xFE give 254 unsigned and -2 here.
        /// </summary>
        public long GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            int StartIndex = bitStart / 8;
            int offset = bitStart % 8;

            int length = (offset + bitsLength + 7) / 8;
            if (StartIndex + length > data.Length)
                return 0;

            ulong bigint = 0;
            for (int i = 0; i < length; i++)
            {
                bigint <<= 8;
                bigint |= data[StartIndex + i];
            }
            bigint = (bigint << (64 - length * 8 + offset)) >> (64 - bitsLength);
            ulong def = 1;
            def <<= bitsLength - 1;
            def = bigint & def;

            // def is non-zero only when the field's sign bit is set. ulong.MaxValue << bitsLength
            // sets every bit above the field, which extends the sign across the 64-bit result.
            if (def >= 1)
            {
                def = ulong.MaxValue << bitsLength;
                bigint |= def;
            }
            return (long)bigint;
        }
        /// <summary>
        /// Reads a sign-magnitude field: the top bit is the sign and the remaining bitsLength − 1
        /// bits are the magnitude. The GLONASS ephemeris fields below use this reader. Example: the
        /// 5 bits 10011 give -3 here, whereas GetBitInt64 would give -13.
        /// </summary>
        public long GetSignBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            int StartIndex = bitStart / 8;
            int offset = bitStart % 8;

            int length = (offset + bitsLength + 7) / 8;
            if (StartIndex + length > data.Length)
                return 0;

            ulong bigint = 0;
            for (int i = 0; i < length; i++)
            {
                bigint <<= 8;
                bigint |= data[StartIndex + i];
            }
            bigint = (bigint << (64 - length * 8 + offset)) >> (64 - bitsLength);
            ulong def = 1;
            def <<= bitsLength - 1;
            def = bigint & def;

            long result = 0;
            if (def >= 1)
            {
                // The mask keeps the low bitsLength − 1 bits and clears the sign bit; for 24 bits,
                // -1 << 23 inverted is 0x7FFFFF. The magnitude is then negated.
                bigint &= (ulong)~(-1 << (bitsLength - 1));
                result = -1 * (long)bigint;
            }
            else
            {
                result = (long)bigint;
            }
            return result;
        }

        /// <summary>
        /// 计算数据段的crc校验码
        /// </summary>
        /// <param name="size">数据长度</param>
        /// <param name="buf">数据数组</param>
        /// <returns>crc校验码</returns>
        public static UInt32 CRC24(long size, byte[] buf)
        {
            // CRC-24Q with polynomial 0x1864CFB and a zero start value, computed one bit at a time
            // over the first size bytes, most significant bit first. The XOR clears bit 24 each
            // time that bit appears, so the result fits the 24-bit field it is compared with.
            UInt32 crc = 0;

            for (int i = 0; i < size; ++i)
            {
                crc ^= (UInt32)buf[i] << (2 * 8);
                for (int j = 0; j < 8; j++)
                {
                    crc <<= 1;
                    if ((crc & 0x1000000) > 0)
                        crc ^= 0x01864cfb;
                }
            }
            return (crc);
        }

        public int decodeState = 0;
        /// <summary>
        /// 解析消息体
        /// </summary>
        /// <param name="Buffer"></param>
        /// <returns></returns>
        private bool ParseDataBody(byte[] Buffer, out int end)
        {
            //消息类型  //
            ulong messtype = GetBitUInt64(Buffer, (indexofdata * 8 + 24), 12);

            //预留信息
            ulong receserv = GetBitUInt64(Buffer, (indexofdata * 8 + 24 + 12), 4);

            //--CRC码校验--//
            ulong crcvalue = GetBitUInt64(Buffer, indexofdata * 8 + 24 + _MsgLength * 8, 24); //24是对帧头和数据区的长度
            // Default removal covers the header only. Sub-types 3 and 14 and the early returns in
            // sub-type 7 keep this value; the other branches overwrite it from the final bit
            // position.
            end = indexofdata + 3;
            //解析出本数据包的所有数据//
            byte[] pTxBuf = new byte[_MsgLength + 3];
            // The CRC covers the 3 header bytes and the body, but not the 3 CRC bytes. A wrong
            // CRC, or a message number other than 4095, makes this method return false, and the
            // caller keeps scanning.
            Array.Copy(Buffer, indexofdata, pTxBuf, 0, _MsgLength + 3);
            //计算出CRC码
            var uicrx1 = CRC24(_MsgLength + 3, pTxBuf);
            //检查CRC码，如果包数据正确的话CRC码计算结果与报文中的CRC码相同
            if (crcvalue == uicrx1 && messtype == 0xFFF)
            {
                // Sub-type 3 is accepted, so the method returns true, but none of its fields are
                // read.
                if (receserv == 0x3)
                {
                }
                else if (receserv == 0x4)
                {
                    // Sub-type 4 holds counted text records and an optional block of values. They
                    // are decoded into locals and not stored; reading them only advances the bit
                    // position, from which the removal length is computed. The leading 3- and
                    // 12-bit fields are read and ignored.
                    var startindex = indexofdata * 8 + 24 + 12 + 4;

                    GetBitUInt64(Buffer, startindex, 3);
                    startindex += 3;

                    GetBitUInt64(Buffer, startindex, 12);
                    startindex += 12;

                    // This 9-bit field selects the record layout within the sub-type.
                    ulong epochflag = GetBitUInt64(Buffer, startindex, 9);
                    startindex += 9;

                    if (epochflag == 1 || epochflag == 3)
                    {
                        // Each text is an 8-bit length followed by that many ASCII bytes, and the
                        // 255-byte scratch array holds the longest possible string. Records 1 and
                        // 3 carry one counted string, one skipped byte and a second counted
                        // string.
                        int charNum_A3 = (int)GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;

                        byte[] asc = new byte[byte.MaxValue];
                        int charNum1;
                        for (int i = 0; i < charNum_A3; i++)
                        {
                            asc[i] = (byte)GetBitUInt64(Buffer, startindex, 8);
                            startindex += 8;
                        }
                        string schar = Encoding.ASCII.GetString(asc, 0, charNum_A3);
                        GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;
                        charNum1 = (int)GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;
                        for (int i = 0; i < charNum1; i++)
                        {
                            asc[i] = (byte)GetBitUInt64(Buffer, startindex, 8);
                            startindex += 8;
                        }
                        string schar1 = Encoding.ASCII.GetString(asc, 0, charNum1);
                    }
                    else if (epochflag == 2)
                    {
                        // Record 2 carries three counted strings back to back and reuses the same
                        // scratch array.
                        int charNum_A3 = (int)GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;


                        byte[] asc = new byte[byte.MaxValue];
                        for (int i = 0; i < charNum_A3; i++)
                        {
                            asc[i] = (byte)GetBitUInt64(Buffer, startindex, 8);
                            startindex += 8;
                        }
                        string schar = Encoding.ASCII.GetString(asc, 0, charNum_A3);
                        int charNum1 = (int)GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;
                        for (int i = 0; i < charNum1; i++)
                        {
                            asc[i] = (byte)GetBitUInt64(Buffer, startindex, 8);
                            startindex += 8;
                        }
                        string schar1 = Encoding.ASCII.GetString(asc, 0, charNum1);

                        int charNum2 = (int)GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;
                        for (int i = 0; i < charNum2; i++)
                        {
                            asc[i] = (byte)GetBitUInt64(Buffer, startindex, 8);
                            startindex += 8;
                        }
                        string schar2 = Encoding.ASCII.GetString(asc, 0, charNum2);
                    }
                    else if (epochflag == 8)
                    {
                        GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;
                        GetBitUInt64(Buffer, startindex, 3);
                        startindex += 3;

                        // Each set bit of this 4-bit mask, from bit 0 upward, means one 16-bit
                        // signed value follows. For example, mask 0101 adds 32 bits.
                        ulong sendflag = GetBitUInt64(Buffer, startindex, 4);
                        startindex += 4;

                        if ((sendflag & 0x01) == 1)
                        {
                            GetBitInt64(Buffer, startindex, 16);
                            startindex += 16;
                        }
                        if (((sendflag & 0x02) >> 1) == 1)
                        {
                            GetBitInt64(Buffer, startindex, 16);
                            startindex += 16;
                        }
                        if (((sendflag & 0x04) >> 2) == 1)
                        {
                            GetBitInt64(Buffer, startindex, 16);
                            startindex += 16;
                        }
                        if (((sendflag & 0x08) >> 3) == 1)
                        {
                            GetBitInt64(Buffer, startindex, 16);
                            startindex += 16;
                        }
                    }

                    // The removal length comes from the bit position where parsing stopped:
                    // (position − 8) / 8 − 6, floored at 0, and DecodeDataBody then adds 3.
                    // Example: for a frame at byte 0 whose last field ends at bit 400, 392 / 8 − 6
                    // = 43, so 46 bytes are removed. Bytes past that point, including the CRC,
                    // stay in the buffer and are scanned again on the next pass.
                    startindex -= 8;
                    end = Math.Max(0, startindex / 8 - 6);
                }
                else if (receserv == 0x5)
                {
                    // Sub-type 5 carries navigation data. The layout number selects GPS ephemeris
                    // (1), GLONASS ephemeris (2), BeiDou ephemeris (6), ionosphere and UTC
                    // parameters (21), or GPS week with leap seconds (22). Any other value reads
                    // nothing further and only sets end.
                    var startindex = indexofdata * 8 + 24 + 12 + 4;

                    GetBitUInt64(Buffer, startindex, 3);
                    startindex += 3;

                    GetBitUInt64(Buffer, startindex, 12);
                    startindex += 12;

                    ulong epochflag = GetBitUInt64(Buffer, startindex, 9);
                    startindex += 9;

                    if (epochflag == 1)//GPS
                    {
                        GNSSBase.BaseCls.NavData nav = new GNSSBase.BaseCls.NavData();

                        // GPS ephemeris: field widths and scale factors follow the GPS legacy
                        // navigation message, where angles are given in semicircles. Multiplying
                        // by π turns angles into radians and rates into radians per second.
                        GetBitUInt64(Buffer, startindex, 12);
                        startindex += 12;

                        //卫星PRN号
                        ulong PRN = GetBitUInt64(Buffer, startindex, 6);
                        startindex += 6;

                        //GPS周
                        ulong week = GetBitUInt64(Buffer, startindex, 10) + 1024;
                        // The 10-bit week is stored with 1024 added, so it holds 1024 to 2047
                        // before the adjustment further down.
                        startindex += 10;

                        //卫星精度
                        GetBitUInt64(Buffer, startindex, 4);
                        startindex += 4;

                        //L2码指示
                        GetBitUInt64(Buffer, startindex, 2);
                        startindex += 2;

                        // IDOT is a 14-bit two's complement value at 2^-43 semicircles per second.
                        // A raw 1 gives π × 2^-43 ≈ 3.57e-13 rad/s.
                        double Idot = GetBitInt64(Buffer, startindex, 14) * Math.Pow(2, -43) * Math.PI;
                        startindex += 14;

                        //IODE数据龄期
                        ulong IODE = GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;

                        // Clock reference time in 16-second units, so the 16-bit field covers 0 to
                        // 1048560 s.
                        double toc = GetBitUInt64(Buffer, startindex, 16) * Math.Pow(2, 4);//unit:s
                        startindex += 16;

                        double af2 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, -55);
                        startindex += 8;

                        double af1 = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -43);
                        startindex += 16;

                        double af0 = GetBitInt64(Buffer, startindex, 22) * Math.Pow(2, -31);
                        startindex += 22;

                        //IODC数据龄期
                        ulong IODC = GetBitUInt64(Buffer, startindex, 10);
                        startindex += 10;

                        double Crs = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -5);//unit:m
                        startindex += 16;

                        double deltaN = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -43) * Math.PI;//unit:semi-circles
                        startindex += 16;

                        double M0 = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -31) * Math.PI;//unit:semi-circles
                        startindex += 32;

                        double Cuc = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -29);//unit:rad
                        startindex += 16;

                        // Eccentricity and √A are unsigned 32-bit fields and are read with
                        // GetBitUInt64. The signed orbit and clock terms use the two's complement
                        // reader.
                        double ecc = GetBitUInt64(Buffer, startindex, 32) * Math.Pow(2, -33);
                        startindex += 32;

                        double Cus = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -29);
                        startindex += 16;

                        double Sqr_A = GetBitUInt64(Buffer, startindex, 32) * Math.Pow(2, -19);//unit:m^1/2
                        startindex += 32;

                        double toe = GetBitUInt64(Buffer, startindex, 16) * Math.Pow(2, 4);//unit:s
                        // toe also uses 16-second units; a raw 7500 gives 120000 s.
                        startindex += 16;

                        double Cic = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -29);
                        startindex += 16;

                        double OMEGA = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -31) * Math.PI;//unit:semi-circles
                        startindex += 32;

                        double Cis = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -29);
                        startindex += 16;

                        double Io = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -31) * Math.PI;//unit:semi-circles
                        startindex += 32;

                        double Crc = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -5);//ulit:m
                        startindex += 16;

                        double omega = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -31) * Math.PI;//unit:semi-circles
                        startindex += 32;

                        double OMEGADOT = GetBitInt64(Buffer, startindex, 24) * Math.Pow(2, -43) * Math.PI;//unit:semi-circles
                        startindex += 24;

                        double TGD = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, -31);//unit:s
                        startindex += 8;

                        //卫星健康状况
                        GetBitUInt64(Buffer, startindex, 6);
                        startindex += 6;

                        //L2P数据标记
                        GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        // Same removal rule as the other records: the length comes from the bit
                        // position after the last ephemeris field.
                        startindex -= 8;
                        end = Math.Max(0, startindex / 8 - 6);

                        //把数据保存成标准格式                            

                        if (week >= 1024 && week < 1024 + 540)
                        {
                            // Week rollover: a raw 10-bit week below 540 (1024 to 1563 at this
                            // point) gets another 1024. For example, raw 200 becomes 1224 and then
                            // 2248, while raw 540 to 1023 stays at 1564 to 2047.
                            week += 1024;
                        }

                        // Only the first usable week is kept; later ephemerides do not change
                        // GPSWeek until Initialize.
                        if (GPSWeek == 0 && week > 0)
                        {
                            GPSWeek = (int)week;
                        }

                        nav.ulPRN = PRN;
                        nav.dIdot = Idot;
                        nav.iIODE = (int)IODE;
                        nav.lToc = toc;
                        nav.lWeek = (long)week;
                        nav.dAf2 = af2;
                        nav.dAf1 = af1;
                        nav.dAf0 = af0;
                        nav.dIODC = IODC;
                        nav.dCrs = Crs;
                        nav.dDlta_N = deltaN;
                        nav.dM0 = M0;
                        nav.dCuc = Cuc;
                        nav.dE = ecc;
                        nav.dCus = Cus;
                        nav.dSqr_A = Sqr_A;
                        nav.lToe = toe;
                        nav.dCic = Cic;
                        nav.dOmega = OMEGA;
                        nav.dCis = Cis;
                        nav.dI = Io;
                        nav.dCrc = Crc;
                        nav.dW = omega;
                        nav.dOmegaDot = OMEGADOT;
                        nav.ulRefWeek = (ulong)nav.lWeek;
                        nav.dTGD = TGD;

                        // referenceTime pairs the adjusted week with toe, and ulRefWeek holds the
                        // same week.
                        nav.referenceTime = new GPStime((int)nav.ulRefWeek, nav.lToe);
                        _bIs_GPSNavFinished = true;
                        GPSNavs.Add(nav);
                    }
                    else if (epochflag == 2)//GLONASSS
                    {
                        // GLONASS ephemeris. Position, velocity, acceleration, GammaN and TauN are
                        // read with GetSignBitInt64 because they are sign-magnitude fields. Only
                        // the 5-bit NY field is read as two's complement.
                        var glo = new GLONav();

                        GetBitUInt64(Buffer, startindex, 12);
                        startindex += 12;

                        //GLONAS卫星PRN号
                        ulong gloPrn = GetBitUInt64(Buffer, startindex, 6);
                        startindex += 6;

                        //频道号
                        ulong Channel = GetBitUInt64(Buffer, startindex, 5);
                        startindex += 5;

                        //健康标志
                        ulong healthsys = GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        GetBitUInt64(Buffer, startindex, 2);
                        startindex += 2;

                        // Time of frame start, packed as 5-bit hours, 6-bit minutes and one bit
                        // for 30 seconds. (HH + 21) % 24 removes 3 hours and wraps at midnight.
                        // Example: HH 2, MM 15, SS 1 gives 23 × 3600 + 900 + 30 = 83730 s.
                        ulong HH = GetBitUInt64(Buffer, startindex, 5);
                        ulong MM = GetBitUInt64(Buffer, startindex + 5, 6);
                        ulong SS = GetBitUInt64(Buffer, startindex + 11, 1);

                        //星历数据参考时刻
                        ulong EpochTime = (HH + 21) % 24 * 3600 + MM * 60 + SS * 30;
                        startindex += 12;

                        ulong StateFlag1ParMark = GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        ulong OperateFlag = GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        // 7-bit reference time index in 15-minute steps, converted to seconds of
                        // day; a raw 40 gives 36000 s. The 3-hour offset is removed further down,
                        // when referenceTime is built.
                        ulong tUTC = GetBitUInt64(Buffer, startindex, 7) * 15 * 60;
                        startindex += 7;

                        // For each axis, the first field is 24 bits at 2^-20, the second is 27
                        // bits at 2^-11, and the third is 5 bits at 2^-30. Check where each one
                        // lands in the assignments below before reordering these reads.
                        double X = GetSignBitInt64(Buffer, startindex, 24) * Math.Pow(2, -20);   //km
                        startindex += 24;

                        double Vx = GetSignBitInt64(Buffer, startindex, 27) * Math.Pow(2, -11);  //km/s
                        startindex += 27;

                        double weaclelX = GetSignBitInt64(Buffer, startindex, 5) * Math.Pow(2, -30);
                        startindex += 5;

                        double y = GetSignBitInt64(Buffer, startindex, 24) * Math.Pow(2, -20); //km
                        startindex += 24;

                        double Vy = GetSignBitInt64(Buffer, startindex, 27) * Math.Pow(2, -11);
                        startindex += 27;

                        double weaclelY = GetSignBitInt64(Buffer, startindex, 5) * Math.Pow(2, -30);
                        startindex += 5;

                        double z = GetSignBitInt64(Buffer, startindex, 24) * Math.Pow(2, -20); //km
                        startindex += 24;

                        double Vz = GetSignBitInt64(Buffer, startindex, 27) * Math.Pow(2, -11); //km/s
                        startindex += 27;

                        double weaclelZ = GetSignBitInt64(Buffer, startindex, 5) * Math.Pow(2, -30);
                        startindex += 5;

                        ulong SAK = GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;
                        double GammaN = GetSignBitInt64(Buffer, startindex, 11) * Math.Pow(2, -40);
                        startindex += 11;

                        ulong StateFlag2ParMark = GetBitUInt64(Buffer, startindex, 2);
                        startindex += 2;

                        ulong IODE = GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        double TauN = GetSignBitInt64(Buffer, startindex, 22) * Math.Pow(2, -30);
                        startindex += 22;

                        GetSignBitInt64(Buffer, startindex, 5);
                        startindex += 5;

                        //星历龄期（天）
                        ulong NoneDownInter = GetBitUInt64(Buffer, startindex, 5);
                        startindex += 5;

                        GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        ulong leapyear1 = GetBitUInt64(Buffer, startindex, 4);
                        startindex += 4;

                        //四年周期内的日序号
                        ulong NTOfDay = GetBitUInt64(Buffer, startindex, 11);
                        startindex += 11;

                        ulong StateFlag3PrMark = GetBitUInt64(Buffer, startindex, 2);
                        startindex += 2;

                        GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        ulong F3Byte = GetBitUInt64(Buffer, startindex, 11);
                        startindex += 11;

                        GetSignBitInt64(Buffer, startindex, 32);
                        startindex += 32;

                        //参考1996年的四年周期数
                        long NY = GetBitInt64(Buffer, startindex, 5);
                        startindex += 5;

                        GetSignBitInt64(Buffer, startindex, 22);
                        startindex += 22;

                        GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        startindex -= 8;
                        end = Math.Max(0, startindex / 8 - 6);

                        //把数据保存成标准格式                            
                        glo.prn = (int)gloPrn;
                        glo.Tb = tUTC;
                        // TauN is stored negated, so glo.TauN has the opposite sign of the
                        // broadcast field.
                        glo.TauN = -TauN;
                        glo.GammaN = GammaN;
                        glo.Tk = EpochTime;
                        // The 27-bit value read into Vx goes to glo.x, and the 24-bit value read
                        // into X goes to glo.u. The y/v and z/w pairs follow the same pattern, and
                        // the 5-bit terms go to xls, yls and zls.
                        glo.x = Vx;
                        glo.u = X;
                        glo.xls = weaclelX;
                        if (healthsys == 1)
                        {
                            // status is only written when the health bit is 1; otherwise it keeps
                            // the value it had when the GLONav was constructed.
                            glo.status = 0;
                        }
                        glo.y = Vy;
                        glo.v = y;
                        glo.yls = weaclelY;
                        // The 5-bit channel field is offset by 7, so raw 0 to 31 becomes -7 to 24.
                        // The table entry is updated even when the ephemeris is rejected further
                        // down.
                        glo.channel = (int)Channel - 7;
                        Channeldic[glo.prn] = glo.channel;
                        glo.z = Vz;
                        glo.w = z;
                        glo.zls = weaclelZ;
                        glo.rundays = (int)NoneDownInter;

                        glo.referenceTime = new GPStime(0, 0);


                        // The reference date comes from NY (four-year periods counted from 1996)
                        // and NT (day within the period). NY is a two's complement 5-bit value, so
                        // only raw 1 to 15 pass this test. Otherwise referenceTime stays at week 0
                        // and the record is dropped further down.
                        if (NY > 0)
                        {
                            // An NT above 366 moves into the second year of the period, and the
                            // loop then steps through later years 365 days at a time. Example: NT
                            // 800 becomes 434 with year + 1, and the loop turns that into day 69
                            // with year + 2.
                            int year = (int)(1996 + (NY - 1) * 4);
                            int dayofyear = (int)(NTOfDay > 366 ? NTOfDay - 366 : NTOfDay);
                            if (NTOfDay > 366)
                            {
                                year = year + 1;
                            }
                            if (dayofyear > 0)
                            {
                                while (dayofyear > 365)
                                {
                                    year = year + 1;
                                    dayofyear = dayofyear - 365;
                                }

                                DateTime dateTime = new DateTime(year, 1, 1, 0, 0, 0) + new TimeSpan(dayofyear - 1, 0, 0, 0);
                                // Tb is a time of day that is 3 hours ahead. The code builds a
                                // GPStime from midnight of the computed day and adds Tb − 10800 s
                                // to get the ephemeris reference time.
                                double gpst = (glo.Tb - 3600 * 3d);
                                GPStime gpsTime = new GPStime(dateTime);
                                gpsTime += gpst;
                                glo.referenceTime = gpsTime;
                            }
                        }
                        // If the Glotime is obtained from the Navigation message, saved as loacal GloTime
                        if (glo.referenceTime.Week >= 200)
                        {
                            // Only ephemerides with a reference week of 200 or more are kept,
                            // which rejects the GPStime(0, 0) placeholder. Accepting one copies
                            // GloSatellite.LeapSeconds into the record and into
                            // Proctected_leapsencond, replacing any value set by other messages.
                            glo.leapseconds = (int)GloSatellite.LeapSeconds;
                            Proctected_leapsencond = (int)GloSatellite.LeapSeconds;
                            GLONavs.Add(glo);
                            _bIs_GLONavFinished = true;
                        }

                    }
                    else if (epochflag == 6)//北斗
                    {
                        // BeiDou ephemeris, in this order: health, AODC, accuracy, week, toc, two
                        // group delays, the clock terms, AODE, then the orbit terms. The second
                        // group delay is read and dropped, and π turns semicircle values into
                        // radians.
                        GetBitUInt64(Buffer, startindex, 12);
                        startindex += 12;

                        ulong prn = GetBitUInt64(Buffer, startindex, 6);
                        startindex += 6;

                        ulong satHealth = GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        ulong aodc = GetBitUInt64(Buffer, startindex, 5);
                        startindex += 5;

                        ulong accuracy = GetBitUInt64(Buffer, startindex, 4);
                        startindex += 4;

                        //BDS周为0至8191，与GPS周有1356的偏差
                        ulong week = GetBitUInt64(Buffer, startindex, 13) + 1356;
                        // The 13-bit BDS week is shifted by 1356 so the record holds a GPS week
                        // number; for example, BDS week 900 becomes 2256. toe and toc are stored
                        // as read, without any time-system shift.
                        startindex += 13;

                        // toc and toe come in 8-second units over 17 bits, so they reach at most
                        // 1048568 s.
                        ulong toc = GetBitUInt64(Buffer, startindex, 17) * 8;
                        startindex += 17;

                        // TGD1 is kept in nanoseconds at 0.1 ns per unit; a raw 25 gives 2.5 ns.
                        double TGD1 = GetBitInt64(Buffer, startindex, 10) * 0.1;//单位ns
                        startindex += 10;

                        GetBitInt64(Buffer, startindex, 10);
                        startindex += 10;

                        // The clock terms arrive in the order a2, a0, a1, with scale factors
                        // 2^-66, 2^-33 and 2^-50.
                        double af2 = GetBitInt64(Buffer, startindex, 11) * Math.Pow(2, -66);
                        startindex += 11;

                        double af0 = GetBitInt64(Buffer, startindex, 24) * Math.Pow(2, -33);
                        startindex += 24;

                        double af1 = GetBitInt64(Buffer, startindex, 22) * Math.Pow(2, -50);
                        startindex += 22;

                        ulong aode = GetBitUInt64(Buffer, startindex, 5);
                        startindex += 5;

                        double deltaN = GetBitInt64(Buffer, startindex, 16) * Math.Pow(2, -43) * Math.PI;
                        startindex += 16;

                        double Cuc = GetBitInt64(Buffer, startindex, 18) * Math.Pow(2, -31);
                        startindex += 18;

                        double M0 = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -31) * Math.PI;
                        startindex += 32;

                        double eccentricity = GetBitUInt64(Buffer, startindex, 32) * Math.Pow(2, -33);
                        startindex += 32;

                        double Cus = GetBitInt64(Buffer, startindex, 18) * Math.Pow(2, -31);
                        startindex += 18;

                        double Crc = GetBitInt64(Buffer, startindex, 18) * Math.Pow(2, -6);
                        startindex += 18;

                        double Crs = GetBitInt64(Buffer, startindex, 18) * Math.Pow(2, -6);//单位:m
                        startindex += 18;

                        double SqrA = GetBitUInt64(Buffer, startindex, 32) * Math.Pow(2, -19);
                        startindex += 32;

                        double toe = GetBitUInt64(Buffer, startindex, 17) * Math.Pow(2, 3);
                        startindex += 17;

                        double I0 = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -31) * Math.PI;
                        startindex += 32;

                        double Cic = GetBitInt64(Buffer, startindex, 18) * Math.Pow(2, -31);
                        startindex += 18;

                        double OmegaDot = GetBitInt64(Buffer, startindex, 24) * Math.Pow(2, -43) * Math.PI;
                        startindex += 24;

                        double Cis = GetBitInt64(Buffer, startindex, 18) * Math.Pow(2, -31);
                        startindex += 18;

                        double Idot = GetBitInt64(Buffer, startindex, 14) * Math.Pow(2, -43) * Math.PI;
                        startindex += 14;

                        double OmegaA0 = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -31) * Math.PI;
                        startindex += 32;

                        double w = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -31) * Math.PI;
                        startindex += 32;

                        startindex -= 8;
                        end = Math.Max(0, startindex / 8 - 6);

                        CMPNav nav = new CMPNav();

                        if ((int)prn < 0)   // Temporary fix for GPS output bug
                            return false;

                        nav.ulPRN = prn;
                        nav.lWeek = (long)week;
                        nav.iSatHealth = (int)satHealth;
                        nav.dSatPrec = accuracy;
                        nav.dIdot = Idot;
                        nav.iIODE = (int)aode;
                        nav.lToe = toe;
                        nav.dAf2 = af2;
                        nav.dIODC = aodc;
                        nav.dAf1 = af1;
                        nav.dCrs = Crs;
                        nav.dAf0 = af0;
                        nav.dDlta_N = deltaN;
                        nav.dM0 = M0;
                        nav.dOmegaDot = OmegaDot;
                        nav.dE = eccentricity;
                        nav.dSqr_A = SqrA;
                        nav.dOmega = OmegaA0;
                        nav.dI = I0;
                        nav.dW = w;
                        nav.dCuc = Cuc;
                        nav.dCus = Cus;
                        nav.lToc = toc;
                        nav.dCic = Cic;
                        nav.dCis = Cis;
                        nav.dCrc = Crc;
                        nav.dTGD = TGD1;
                        nav.referenceTime = new GPStime((int)nav.lWeek, nav.lToe);
                        nav.ulRefWeek = (ulong)(nav.lWeek);//reference
                        //If parameters such as prn,iode,toe,toc have been entered, no more data will be accepted
                        bool bIsRepeated = false;
                        // Duplicate filter: a record is dropped when an already queued record has
                        // the same PRN, a toe within 0.05 (compared as week plus seconds) and a
                        // toc within 0.05, and both new times have a positive TotalSecond. The
                        // queue empties only in GetCMPNdatas, so a repeated broadcast is filtered
                        // only until the next drain.
                        GPStime timecurrent = new GPStime();
                        GPStime timeinlist = new GPStime();
                        GPStime timeToc = new GPStime();
                        for (int i = 0; i < BeidouNavs.Count; i++)
                        {
                            var existnav = BeidouNavs[i];
                            if (existnav != null)
                            {
                                timecurrent.Week = (int)nav.lWeek;
                                timecurrent.Second = nav.lToe;
                                timeinlist.Week = (int)existnav.lWeek;
                                timeinlist.Second = existnav.lToe;
                                timeToc.Week = (int)nav.lWeek;
                                timeToc.Second = nav.lToc;
                                if (nav.ulPRN == existnav.ulPRN && timecurrent.TotalSecond > 0 && Math.Abs(timecurrent - timeinlist) < 0.05 &&
                                   timeToc.TotalSecond > 0 && Math.Abs(nav.lToc - existnav.lToc) < 0.05)
                                {
                                    bIsRepeated = true;
                                    break;
                                }

                            }
                        }
                        if (!bIsRepeated)
                        {
                            BeidouNavs.Add(nav);
                            _bIs_BDSNavFinished = true;
                        }
                    }
                    else if (epochflag == 21)//电离层及UTC参数
                    {
                        // Ionosphere alpha and beta terms, then UTC parameters, with the scale
                        // factors of the GPS broadcast ionosphere and UTC words. All are two's
                        // complement values except the reference time and the skipped fields.
                        double alpha0 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, -30);
                        startindex += 8;

                        double alpha1 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, -27);
                        startindex += 8;

                        double alpha2 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, -24);
                        startindex += 8;

                        double alpha3 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, -24);
                        startindex += 8;

                        double beta0 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, 11);
                        startindex += 8;

                        double beta1 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, 14);
                        startindex += 8;

                        double beta2 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, 16);
                        startindex += 8;

                        double beta3 = GetBitInt64(Buffer, startindex, 8) * Math.Pow(2, 16);
                        startindex += 8;

                        // UTC drift is 24 bits at 2^-50, and the UTC offset is 32 bits at 2^-30.
                        double utcA1 = GetBitInt64(Buffer, startindex, 24) * Math.Pow(2, -50);
                        startindex += 24;

                        double utcA0 = GetBitInt64(Buffer, startindex, 32) * Math.Pow(2, -30);
                        startindex += 32;

                        // Reference time of the UTC parameters in 4096-second units; a raw 147
                        // gives 602112 s.
                        double utcTot = GetBitUInt64(Buffer, startindex, 8) * Math.Pow(2, 12);
                        startindex += 8;

                        GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;

                        //闰秒
                        double leapSeconds = GetBitInt64(Buffer, startindex, 8);
                        startindex += 8;

                        GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;

                        GetBitUInt64(Buffer, startindex, 8);
                        startindex += 8;

                        GetBitInt64(Buffer, startindex, 8);
                        startindex += 8;

                        startindex -= 8;
                        end = Math.Max(0, startindex / 8 - 6);

                        NFileHeader ion = default(NFileHeader);
                        ion.A0 = alpha0;
                        ion.A1 = alpha1;
                        ion.A2 = alpha2;
                        ion.A3 = alpha3;
                        ion.B0 = beta0;
                        ion.B1 = beta1;
                        ion.B2 = beta2;
                        ion.B3 = beta3;
                        ion.UTC_A0 = utcA0;
                        ion.UTC_A1 = utcA1;
                        ion.UTC_T = (ulong)utcTot;
                        // The UTC week is not read from this record. It is filled from the static
                        // GPSWeek, which is still 0 if no week has been decoded yet.
                        ion.UTC_W = GPSWeek;
                        ion.LeapSeconds = (int)leapSeconds;
                        // Any non-zero leap-second count here overwrites Proctected_leapsencond.
                        // The week/leap record, by contrast, only fills it while it is 0.
                        if ((int)leapSeconds != 0)
                        {
                            Proctected_leapsencond = (int)leapSeconds;
                        }
                        _bIs_ION_Finished = true;
                        IONs.Add(ion);
                    }
                    else if (epochflag == 22)//GPS周及闰秒
                    {
                        // GPS week and leap seconds: 20 skipped bits, a 12-bit week and a 6-bit
                        // leap count. All-ones values (4095 and 63) are treated as absent and
                        // ignored.
                        GetBitUInt64(Buffer, startindex, 20);
                        startindex += 20;

                        ulong week = GetBitUInt64(Buffer, startindex, 12);
                        startindex += 12;

                        ulong leap = GetBitUInt64(Buffer, startindex, 6);
                        startindex += 6;

                        startindex += 2;

                        startindex -= 8;
                        end = Math.Max(0, startindex / 8 - 6);

                        // Both values only fill state that is still unset, so the first usable
                        // message wins until Initialize. The week is taken as read, with no
                        // rollover adjustment.
                        if (week != 4095 && GPSWeek == 0)
                        {
                            GPSWeek = (int)week;
                        }
                        if (leap != 63 && GloSatellite.LeapSeconds == 0)
                        {
                            GloSatellite.LeapSeconds = leap;
                        }
                        if (leap != 63 && Proctected_leapsencond == 0)
                        {
                            Proctected_leapsencond = (int)leap;
                        }
                    }
                }
                else if (receserv == 0x07)
                {
                    // Sub-type 7 carries observations. Its header gives the mask layout (1 selects
                    // 40-bit satellite and 24-bit signal masks, 2 selects 64 and 32), a
                    // multi-message bit, the station information level (0 to 3), an 8-bit mask of
                    // system blocks, a 3-bit time system, a 12-bit time tag and an embedded-time
                    // bit. A multi-message bit of 0 closes the epoch.
                    var startindex = indexofdata * 8 + 24 + 12 + 4;

                    //观测类型标识
                    ulong messmask = GetBitUInt64(Buffer, startindex, 3);
                    startindex += 3;

                    //测站ID
                    GetBitUInt64(Buffer, startindex, 12); //4095
                    startindex += 12;

                    //多电文标识
                    ulong FlagMultiMess = GetBitUInt64(Buffer, startindex, 1);
                    startindex += 1;

                    GetBitUInt64(Buffer, startindex, 3);
                    startindex += 3;

                    GetBitUInt64(Buffer, startindex, 3);
                    startindex += 3;

                    //附加测站信息级别
                    ulong StationInfoLevel = GetBitUInt64(Buffer, startindex, 2);
                    startindex += 2;

                    //卫星系统掩码
                    ulong FrameSatNum = GetBitUInt64(Buffer, startindex, 8);
                    // The most significant bit of this mask stands for block 0 and the least
                    // significant for block 7. Blocks 0 to 5 are decoded, and the loop further
                    // down relies on this order.
                    startindex += 8;

                    //时间系统
                    ulong TimeSys = GetBitUInt64(Buffer, startindex, 3);
                    startindex += 3;

                    //时间戳类型
                    ulong type = GetBitUInt64(Buffer, startindex, 12);
                    // Seconds within the hour. A full time tag brings its own day and hour, while
                    // an embedded-time packet takes them from the last full tag.
                    startindex += 12;

                    //嵌入时间
                    ulong FlgEmbedTime = GetBitUInt64(Buffer, startindex, 1);
                    startindex += 1;

                    ulong daytype;
                    ulong hourtype;
                    double Epoch_Second = 0;
                    GPStime satellitetime;
                    //时标类型一
                    if (FlgEmbedTime == 0)
                    {
                        //小时
                        hourtype = GetBitUInt64(Buffer, startindex, 5);
                        // Full time tag: a 5-bit hour followed by a 3-bit day of week.
                        startindex += 5;

                        //天
                        daytype = GetBitUInt64(Buffer, startindex, 3);
                        startindex += 3;

                        // The day and hour are recorded even when the packet is then rejected for
                        // day 7.
                        GNSSDay_lastepoch = (int)daytype;
                        GNSSHour_lastepoch = (int)hourtype;

                        if (daytype == 7)
                        {
                            // A day value of 7 ends the packet without producing an epoch; only
                            // days 0 to 6 continue.
                            return false;
                        }

                        // Seconds of week. Example: day 2, hour 5 and tag 1800 give 172800 + 18000
                        // + 1800 = 192600.
                        Epoch_Second = daytype * 24 * 3600 + hourtype * 3600 + type;
                    }
                    //类型二
                    else if (FlgEmbedTime == 1)
                    {
                        // 8-bit fraction of a second in 5 ms units, so 0 to 1.275 s.
                        double frostPart = GetBitUInt64(Buffer, startindex, 8) * 0.005; //单位：秒
                        startindex += 8; //小数部分

                        //there maybe exist the case that GNSSFlagEpoch set 1 at the first time
                        if (GNSSDay_lastepoch == -1 || GNSSHour_lastepoch == -1)
                        {
                            // An embedded-time packet needs an earlier full time tag. The -1
                            // markers that detect its absence are set by Initialize.
                            return false;
                        }

                        Epoch_Second = GNSSDay_lastepoch * 24 * 3600 + GNSSHour_lastepoch * 3600 + (int)type + frostPart;

                        //to average type one save hour,get true hour
                        if (type < PrimTimTag_lastepoch)
                        {
                            // A tag smaller than the previous one means the hour rolled over.
                            // Example: a previous tag of 3599 and a new tag of 2 add one hour to
                            // this epoch and to the stored hour.
                            Epoch_Second = Epoch_Second + 3600;
                            GNSSHour_lastepoch += 1;
                        }
                    }

                    // Saved for both tag kinds, so the next packet's rollover test compares
                    // against this one.
                    PrimTimTag_lastepoch = type;

                    double dReferTime = 0; //公共参考时标
                    //GLONASS时间
                    if (TimeSys == 2)
                    {
                        // GLONASS time: dReferTime keeps the unconverted epoch for the GLONASS
                        // record's tk. Then 3 hours are removed and the leap-second count added to
                        // reach GPS time; 20000 s with 18 leap seconds gives 20000 − 10800 + 18 =
                        // 9218 s. For any other time system, dReferTime stays 0.
                        dReferTime = Epoch_Second;
                        Epoch_Second = Epoch_Second - 10800 + Proctected_leapsencond;
                    }
                    //北斗时间
                    if (TimeSys == 6)
                    {
                        // BeiDou time runs 14 s behind GPS time, so the epoch is moved forward by
                        // 14 s.
                        Epoch_Second = Epoch_Second + 14;
                    }
                    if (GPSWeek <= 0)
                    {
                        // Without a week from an ephemeris or week/leap message the epoch cannot
                        // be placed, so the packet is dropped.
                        return false;
                    }
                    // The time is written to the assembly object for every packet, so a
                    // multi-packet epoch ends up with the time of its last packet.
                    satellitetime = new GPStime(GPSWeek, Epoch_Second);
                    GnssEpochTemp.EpochTime = satellitetime;

                    //保留位数
                    GetBitUInt64(Buffer, startindex, 1);
                    startindex += 1;

                    // One reserved bit and 7 more bits are skipped before the first system block.
                    GetBitUInt64(Buffer, startindex, 7);
                    startindex += 7;

                    int totallen = 0;

                    // Walks the system mask from its most significant bit. i is the block number,
                    // and it is passed to the conversion as the system code.
                    for (int i = 0; i < 8; i++)
                    {
                        if (((FrameSatNum >> (8 - i - 1)) & 0x01) > 0)
                        {
                            totallen++;
                            //暂时选择性的解前6个帧
                            if (i < 6)
                            {
                                // Each block starts with a 16-bit descriptor: 5 skipped bits, a
                                // mask-present bit, a whole-millisecond bit, a 2-bit supplementary
                                // level, a 2-bit pseudorange level, a 2-bit carrier level, a
                                // resolution bit and 2 reserved bits. These levels decide which
                                // field groups follow.
                                GetBitUInt64(Buffer, startindex, 5);
                                startindex += 5;

                                ulong MaskFlag = GetBitUInt64(Buffer, startindex, 1); //1 卫星及信号掩码有效
                                startindex += 1;

                                ulong MillsecFlag = GetBitUInt64(Buffer, startindex, 1);//1 整毫秒数有效
                                startindex += 1;

                                ulong SuppleFlag = GetBitUInt64(Buffer, startindex, 2); //信噪比及补充数据
                                startindex += 2;

                                ulong RangeFlag = GetBitUInt64(Buffer, startindex, 2); //伪距数据
                                startindex += 2;

                                ulong CarrierFlag = GetBitUInt64(Buffer, startindex, 2); //载波相位数据
                                startindex += 2;

                                ulong ResolutionFlag = GetBitUInt64(Buffer, startindex, 1); //1 高分辨率
                                startindex += 1;

                                GetBitUInt64(Buffer, startindex, 2); //Reserve
                                startindex += 2;

                                ulong EpochSatMask;
                                ulong SigIndiMask;

                                //组织卫星索引，主要是比较轻易稀疏数据
                                List<int> indexsat = new List<int>();
                                List<int> indexsig = new List<int>();

                                ulong DatamaskesSigL;

                                int GNSSCol;

                                List<MB2OneObs> MB2Obslist;

                                if ((MaskFlag == 0x01) && (messmask == 0x02))
                                {
                                    // Layout 2: a 64-bit satellite mask, read as two 32-bit halves
                                    // because one read cannot hold 64 bits plus a bit offset,
                                    // followed by a 32-bit signal mask.
                                    ulong SigIndiSatMask1 = GetBitUInt64(Buffer, startindex, 32);
                                    startindex += 32;

                                    ulong SigIndiSatMask2 = GetBitUInt64(Buffer, startindex, 32);
                                    startindex += 32;

                                    // The halves are joined high half first, which restores the
                                    // 64-bit mask in wire order.
                                    EpochSatMask = (SigIndiSatMask1 << 32) | SigIndiSatMask2;

                                    SigIndiMask = GetBitUInt64(Buffer, startindex, 32);
                                    startindex += 32;

                                    // Mask bits map to 1-based numbers counted from the most
                                    // significant bit, so the top bit means satellite 1 and the
                                    // lowest bit means satellite 64. The signal mask is numbered
                                    // the same way.
                                    for (int ii = 0; ii < 64; ii++)
                                    {
                                        if (((EpochSatMask >> (64 - ii - 1)) & 0x01) > 0)
                                        {
                                            indexsat.Add(ii + 1);
                                        }
                                    }
                                    for (int ii = 0; ii < 32; ii++)
                                    {
                                        if (((SigIndiMask >> (32 - ii - 1)) & 0x01) > 0)
                                        {
                                            indexsig.Add(ii + 1);
                                        }
                                    }

                                }
                                else if ((MaskFlag == 0x01) && (messmask == 0x01))
                                {
                                    // Layout 1: a 40-bit satellite mask, a 24-bit signal mask and
                                    // one padding byte. If the mask bit is clear, or the layout is
                                    // neither 1 nor 2, both lists stay empty and the block yields
                                    // no observations.
                                    ulong SigIndiSatMask1 = GetBitUInt64(Buffer, startindex, 32);
                                    startindex += 32;

                                    ulong SigIndiSatMask2 = GetBitUInt64(Buffer, startindex, 8);
                                    startindex += 8;

                                    // Shifting the 32-bit part up by 8 and OR-ing in the last byte
                                    // rebuilds the 40-bit mask.
                                    EpochSatMask = (SigIndiSatMask1 << 8) | SigIndiSatMask2;

                                    SigIndiMask = GetBitUInt64(Buffer, startindex, 24);
                                    startindex += 24;

                                    GetBitUInt64(Buffer, startindex, 8);//保留位，凑足一个字节
                                    startindex += 8;

                                    for (int ii = 0; ii < 40; ii++)
                                    {
                                        if (((EpochSatMask >> (40 - ii - 1)) & 0x01) > 0)
                                        {
                                            indexsat.Add(ii + 1);
                                        }
                                    }
                                    for (int ii = 0; ii < 24; ii++)
                                    {
                                        if (((SigIndiMask >> (24 - ii - 1)) & 0x01) > 0)
                                        {
                                            indexsig.Add(ii + 1);
                                        }
                                    }
                                }

                                DatamaskesSigL = 0;
                                // There is one cell per satellite/signal pair. For example, 5
                                // satellites with 2 signals give 10 cells and a 10-bit cell mask
                                // that marks which pairs carry data.
                                GNSSCol = indexsat.Count * indexsig.Count; //多少组数据

                                if (MaskFlag == 0x01)
                                {
                                    if (GNSSCol < 56)
                                    {
                                        // A cell mask under 56 bits fits in one GetBitUInt64 call.
                                        // Larger masks are read as 32 bits plus the remainder and
                                        // joined; for example, 60 cells are read as 32 + 28 bits.
                                        DatamaskesSigL = GetBitUInt64(Buffer, startindex, GNSSCol);
                                    }
                                    else
                                    {
                                        ulong DatamaskesSigL1 = GetBitUInt64(Buffer, startindex, 32);
                                        ulong DatamaskesSigL2 = GetBitUInt64(Buffer, startindex + 32, GNSSCol - 32);
                                        DatamaskesSigL = ((DatamaskesSigL1 << (GNSSCol - 32)) | DatamaskesSigL2);
                                    }
                                    // The cell mask is skipped only when it is present. Without
                                    // it, DatamaskesSigL stays 0 and every cell loop below reads
                                    // nothing.
                                    startindex += GNSSCol;
                                }

                                // Each satellite record is pre-filled with every signal in the
                                // signal mask. Cell j can then be addressed as satellite j /
                                // signals and signal j % signals.
                                MB2Obslist = new List<MB2OneObs>();
                                //有几个卫星就有几套观测值数据
                                for (int j = 0; j < indexsat.Count; j++)
                                {
                                    MB2OneObs sat = new MB2OneObs();
                                    sat.Prn = indexsat[j];
                                    sat.Sigals = new List<MB2ObsSignal>();
                                    //一颗卫星下的不同种类的观测值，把列表索引置换成真正的观测值类型
                                    for (int k = 0; k < indexsig.Count; k++)
                                    {
                                        MB2ObsSignal sig = new MB2ObsSignal();
                                        sig.type = indexsig[k];
                                        sat.Sigals.Add(sig);
                                    }
                                    MB2Obslist.Add(sat);
                                }

                                // Per-satellite data comes one field at a time across all
                                // satellites: first every whole-millisecond value, then every
                                // rough range, then every supplementary group, in mask order.
                                if (MillsecFlag == 0x01)
                                {
                                    for (int j = 0; j < indexsat.Count; j++)
                                    {
                                        MB2Obslist[j].intMillsec = (uint)GetBitUInt64(Buffer, startindex, 8);
                                        startindex += 8; //整卫星伪距的ms数
                                    }
                                }

                                if (RangeFlag == 0x02)
                                {
                                    //星地距离的毫秒数
                                    for (int j = 0; j < indexsat.Count; j++)
                                    {
                                        // 10-bit fraction of a millisecond in 1/1024 ms steps.
                                        // RestoreFullMea combines it with intMillsec to choose the
                                        // ambiguity cycle.
                                        MB2Obslist[j].roughRange = (uint)GetBitUInt64(Buffer, startindex, 10);
                                        startindex += 10;
                                    }
                                }

                                if (SuppleFlag == 0x02)
                                {
                                    for (int j = 0; j < indexsat.Count; j++)
                                    {
                                        // Supplementary satellite data is 32 bits per satellite:
                                        // an 8-bit azimuth that is doubled, a 7-bit elevation, a
                                        // 14-bit signed rough Doppler, an availability bit and a
                                        // 2-bit status.
                                        MB2Obslist[j].SuppleSatData.Azimuth = (uint)GetBitUInt64(Buffer, startindex, 8) * 2; startindex += 8;  //卫星方位角

                                        MB2Obslist[j].SuppleSatData.Elevation = (uint)GetBitUInt64(Buffer, startindex, 7); startindex += 7; //卫星高度角

                                        MB2Obslist[j].SuppleSatData.RoughDoppler = (int)GetBitInt64(Buffer, startindex, 14); startindex += 14; //粗测多普勒频移

                                        MB2Obslist[j].SuppleSatData.FullRangeAva = (uint)GetBitUInt64(Buffer, startindex, 1); startindex += 1; //全量星地测路信号是否可用

                                        MB2Obslist[j].SuppleSatData.SatStatus = (uint)GetBitUInt64(Buffer, startindex, 2); startindex += 2; //卫星状态
                                    }
                                }

                                int SigNum = indexsig.Count;
                                int GnssNum = 0;

                                //标准分辨率
                                if (ResolutionFlag == 0x00)
                                {
                                    if ((RangeFlag == 0x01) || (RangeFlag == 0x02)) //分数伪距有效
                                    {
                                        // Standard-resolution cell fields are read group by group,
                                        // each across every cell whose mask bit is set, before the
                                        // next group starts. The groups are a 15-bit fine
                                        // pseudorange, a 4-bit lock indicator plus 12-bit integer
                                        // cycles (carrier level 2 only), an 8-bit carrier
                                        // fraction, a 6-bit SNR, and 56 bits of supplementary
                                        // signal data.
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)
                                            {
                                                // Cell j maps to satellite j / signals and signal j
                                                // % signals; with 3 signals, cell 7 is satellite
                                                // index 2, signal index 1. The fine pseudorange is
                                                // read unsigned, and a value of 0 makes the
                                                // conversion skip that cell entirely, including its
                                                // phase.
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].finePseudoRange = (int)GetBitUInt64(Buffer, startindex, 15);
                                                startindex += 15;
                                                GnssNum += 1;
                                            }
                                        }
                                    }

                                    if (CarrierFlag == 0x02)
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)
                                            {
                                                // The lock indicator and integer carrier cycles are
                                                // present only at carrier level 2. At level 1 only
                                                // the fraction follows, and IntegCycleCarrier keeps
                                                // the value set when the signal was constructed.
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].PhaseLossIndicator = (uint)GetBitUInt64(Buffer, startindex, 4); startindex += 4;

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].IntegCycleCarrier = (int)GetBitUInt64(Buffer, startindex, 12); startindex += 12;
                                            }
                                        }
                                    }

                                    if ((CarrierFlag == 0x01) || (CarrierFlag == 0x02))
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)
                                            {
                                                // Fraction of a cycle in 1/256 steps at this
                                                // resolution; the conversion adds it to the integer
                                                // cycles.
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].FractionalCycle = (uint)GetBitUInt64(Buffer, startindex, 8);
                                                startindex += 8;
                                            }
                                        }
                                    }

                                    if ((SuppleFlag == 0x01) || (SuppleFlag == 0x02))
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)
                                            {
                                                // SNR is present at supplementary level 1 or 2.
                                                // Level 2 also adds the per-signal block read next.
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SNR = (uint)GetBitUInt64(Buffer, startindex, 6);
                                                startindex += 6;
                                            }
                                        }
                                    }

                                    if (SuppleFlag == 0x02)
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)
                                            {
                                                // Supplementary signal data is 56 bits in all: an
                                                // 8-bit channel, a 15-bit signed fine Doppler at
                                                // 0.0001, an 11-bit signed smoothing term at 0.02,
                                                // an 8-bit count, a 2-bit carrier bias, quality
                                                // fields of 1, 2 and 1 bits, a slip bit, a
                                                // continuity bit and 6 padding bits.
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.ChannalNumber = (uint)GetBitUInt64(Buffer, startindex, 8);
                                                startindex += 8; //通道号

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.fineDoppler = GetBitInt64(Buffer, startindex, 15) * 0.0001;
                                                startindex += 15; //精确多普勒

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.SmoothingResu = GetBitInt64(Buffer, startindex, 11) * 0.02;
                                                startindex += 11; //卡尔曼滤波分辨

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.SmoothingCount = (uint)GetBitUInt64(Buffer, startindex, 8);
                                                startindex += 8; //伪距平滑计数

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.FracCarrBias = (uint)GetBitUInt64(Buffer, startindex, 2);
                                                startindex += 2; //小数，载波偏置

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.CarrQuality = (uint)GetBitUInt64(Buffer, startindex, 1);
                                                startindex += 1; //载波相位质量

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.PseduRangQuality = (uint)GetBitUInt64(Buffer, startindex, 2);
                                                startindex += 2; //伪距【质量
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.DopplerQuality = (uint)GetBitUInt64(Buffer, startindex, 1);
                                                startindex += 1; //多普勒频偏

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.CyclePossible = (uint)GetBitUInt64(Buffer, startindex, 1);
                                                startindex += 1; //周空隙可能性

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.LossofContinuity = (uint)GetBitUInt64(Buffer, startindex, 1);
                                                startindex += 1 + 6;
                                            }
                                        }
                                    }

                                }
                                //高分辨率
                                else if (ResolutionFlag == 0x01)
                                {
                                    // High resolution widens the fields but keeps the group order:
                                    // a 20-bit fine pseudorange, a 10-bit lock indicator plus
                                    // 12-bit integer cycles, a 10-bit fraction, a 10-bit SNR, and
                                    // 64 bits of supplementary data.
                                    if ((RangeFlag == 0x01) || (RangeFlag == 0x02)) //分数伪距有效
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)
                                            {
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].finePseudoRange = (int)GetBitUInt64(Buffer, startindex, 20);
                                                startindex += 20;
                                            }
                                        }
                                    }
                                    if (CarrierFlag == 0x02)
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)
                                            {
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].PhaseLossIndicator = (uint)GetBitUInt64(Buffer, startindex, 10);
                                                startindex += 10;   //锁定指示符

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].IntegCycleCarrier = (int)GetBitUInt64(Buffer, startindex, 12);
                                                startindex += 12;
                                            }
                                        }
                                    }
                                    if ((CarrierFlag == 0x01) || (CarrierFlag == 0x02))
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0) //小数部分
                                            {
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].FractionalCycle = (uint)GetBitUInt64(Buffer, startindex, 10);
                                                startindex += 10;
                                            }
                                        }
                                    }
                                    if ((SuppleFlag == 0x01) || (SuppleFlag == 0x02))
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)//信噪比
                                            {
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SNR = (uint)GetBitUInt64(Buffer, startindex, 10);
                                                startindex += 10;
                                            }
                                        }
                                    }

                                    if (SuppleFlag == 0x02)
                                    {
                                        for (int j = 0; j < GNSSCol; j++)
                                        {
                                            if (((DatamaskesSigL >> (GNSSCol - j - 1)) & 0x01) > 0)
                                            {
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.ChannalNumber = (uint)GetBitInt64(Buffer, startindex, 8);
                                                startindex += 8; //通道号

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.fineDoppler = GetBitInt64(Buffer, startindex, 15) * 0.0001;
                                                startindex += 15; //精确多普勒频移

                                                // Here the smoothing term is 16 bits at 0.002 / 32
                                                // and is followed by 3 skipped bits. This is why the
                                                // supplementary block totals 64 bits instead of 56.
                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.SmoothingResu = GetBitInt64(Buffer, startindex, 16) * 0.002 / 32;
                                                startindex += 16;

                                                startindex += 3;

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.SmoothingCount = (uint)GetBitInt64(Buffer, startindex, 8);
                                                startindex += 8; //伪距平滑计数

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.FracCarrBias = (uint)GetBitUInt64(Buffer, startindex, 2);
                                                startindex += 2;//小数载波偏置

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.CarrQuality = (uint)GetBitUInt64(Buffer, startindex, 1);
                                                startindex += 1;//载波相位质量

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.PseduRangQuality = (uint)GetBitUInt64(Buffer, startindex, 2);
                                                startindex += 2;//伪距质量

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.DopplerQuality = (uint)GetBitUInt64(Buffer, startindex, 1);
                                                startindex += 1;

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.CyclePossible = (uint)GetBitUInt64(Buffer, startindex, 1);
                                                startindex += 1;

                                                MB2Obslist[j / indexsig.Count].Sigals[j % SigNum].SuppleSignalData.LossofContinuity = (uint)GetBitUInt64(Buffer, startindex, 1);
                                                startindex += 1 + 6;
                                            }
                                        }
                                    }
                                }

                                //按单个卫星观测数据的
                                if (MB2Obslist.Count != 0)
                                {
                                    // The block number i selects the system in the conversion.
                                    // Only blocks 0, 2 and 5 are stored, in the GPS, GLONASS and
                                    // BeiDou slots of the epoch being assembled. Each assignment
                                    // replaces whatever an earlier packet of the same epoch stored
                                    // there.
                                    ConvertMB2OneObsToEpochData(satellitetime, dReferTime, MB2Obslist, i, (int)ResolutionFlag, out object obs);
                                    if (i == 0)
                                    {
                                        GnssEpochTemp.Gps = obs as Observ;
                                        GnssEpochTemp.EpochTime = satellitetime;
                                    }
                                    else if (i == 2)
                                    {
                                        GnssEpochTemp.Glo = obs as GloOneObserv;
                                        GnssEpochTemp.EpochTime = satellitetime;
                                    }
                                    else if (i == 5)
                                    {
                                        GnssEpochTemp.Cmp = obs as CmpOneObserv;
                                        GnssEpochTemp.EpochTime = satellitetime;
                                    }
                                }
                            }
                        }
                    }

                    //最后一条电文，历元结束
                    if (FlagMultiMess == 0x00)
                    {
                        /// Here, we do not care whther this satellite exist in this time
                        if (!(GnssEpochTemp.Gps.obsnum == 0 && GnssEpochTemp.Glo.obsnum == 0 && GnssEpochTemp.Cmp.obsnum == 0))
                        {
                            // Last packet of the epoch: the epoch is queued unless its GPS,
                            // GLONASS and BeiDou parts all have obsnum 0, and then a fresh
                            // assembly object is started. This packet's station information is
                            // still parsed afterwards.
                            GNSSObservs.Add(GnssEpochTemp);
                            _bIs_1004Finished = true;
                        }
                        // gnssobserv keeps the last completed epoch, including one that was not
                        // queued.
                        gnssobserv = GnssEpochTemp;
                        GnssEpochTemp = new EpochObserv();
                    }

                    // Station information levels are cumulative. Level 1 adds receiver
                    // coordinates, level 2 adds 24 more bits, and level 3 adds further signed
                    // fields; each higher level is read after the lower ones.
                    if (StationInfoLevel >= 0x01)
                    {
                        // Level 1 starts with 14 bits (1, 3, 7 and 3) that are skipped before the
                        // three coordinates.
                        GetBitUInt64(Buffer, startindex, 1);
                        startindex += 1;

                        GetBitUInt64(Buffer, startindex, 3);
                        startindex += 3;

                        startindex += 7;

                        GetBitUInt64(Buffer, startindex, 3);
                        startindex += 3;

                        //接收机的三维坐标
                        // Actual = result * 0.0001
                        double rcvX = GetBitInt64(Buffer, startindex, 38) * 0.0001; startindex += 38;
                        double rcvY = GetBitInt64(Buffer, startindex, 38) * 0.0001; startindex += 38;
                        double rcvZ = GetBitInt64(Buffer, startindex, 38) * 0.0001; startindex += 38;

                        // The coordinates are 38-bit two's complement values. Each triple is
                        // queued in PosXYZlist and raises _bIs_1005Finished.
                        PosXYZlist.Add(new double[] { rcvX, rcvY, rcvZ });

                        _bIs_1005Finished = true;
                    }
                    // Level 2 adds 2 + 22 bits, which are skipped.
                    if (StationInfoLevel >= 0x02)
                    {
                        GetBitUInt64(Buffer, startindex, 2);
                        startindex += 2;

                        //备用
                        GetBitUInt64(Buffer, startindex, 22);
                        startindex += 22;
                    }

                    // Level 3 steps over three 25-bit fields, one 1-bit field, a 30-bit field and
                    // a 22-bit field, only to advance the bit position.
                    if (StationInfoLevel >= 0x03)
                    {
                        GetSignBitInt64(Buffer, startindex, 25);
                        startindex += 25;

                        GetSignBitInt64(Buffer, startindex, 25);
                        startindex += 25;

                        GetSignBitInt64(Buffer, startindex, 25);
                        startindex += 25;

                        GetBitUInt64(Buffer, startindex, 1);
                        startindex++;

                        GetSignBitInt64(Buffer, startindex, 30);
                        startindex += 30;

                        GetSignBitInt64(Buffer, startindex, 22);
                        startindex += 22;
                    }

                    startindex -= 8;
                    // end is computed after the station data, so the removal length covers the
                    // observation blocks and the station fields.
                    end = Math.Max(0, startindex / 8 - 6);
                }
                //外部事件时间观测包
                else if (receserv == 0x0E)//14
                {
                    // Sub-type 14 carries an external event time, and only time type 1 is decoded.
                    // end keeps its default, so DecodeDataBody removes the bytes before the frame
                    // plus the frame's first 6 bytes.
                    var startindex = indexofdata * 8 + 24 + 12 + 4;

                    // External Event record
                    GetBitUInt64(Buffer, startindex, 3);
                    startindex += 3;

                    GetBitUInt64(Buffer, startindex, 12);
                    startindex += 12;

                    ulong time_type = GetBitUInt64(Buffer, startindex, 9);
                    startindex += 9;

                    // Days take 3 bits, hours 5, minutes 6 and seconds 6, and the sub-second part
                    // is 30 bits of nanoseconds. A 2-bit time system tag and 4 more bits follow.
                    if (time_type == 0x001)
                    {
                        ulong days = GetBitUInt64(Buffer, startindex, 3);
                        startindex += 3;

                        ulong hours = GetBitUInt64(Buffer, startindex, 5);
                        startindex += 5;
                        ulong minutes = GetBitUInt64(Buffer, startindex, 6);
                        startindex += 6;

                        ulong seconds = GetBitUInt64(Buffer, startindex, 6);
                        startindex += 6;

                        ulong nanoseconds = GetBitUInt64(Buffer, startindex, 30);
                        startindex += 30;

                        ulong timetag = GetBitUInt64(Buffer, startindex, 2);
                        startindex += 2;

                        ulong reds = GetBitUInt64(Buffer, startindex, 4);
                        startindex += 4;

                        // days counts from 1, so days − 1 whole days are added to the hours,
                        // minutes, seconds and nanoseconds, each converted through the Constant
                        // factors.
                        double dartTime = (days - 1) * Constant.SEC_DAY + hours * Constant.SEC_HOUR
                                               + minutes * Constant.SEC_MINUTE + seconds + nanoseconds * Constant.SEC_NANOSEC;

                        // Tag 1 marks GLONASS time: 3 hours are removed and the leap seconds
                        // added, and the event is dropped while fewer than 5 leap seconds are
                        // known. Tag 2 marks BeiDou time and adds 14 s. Any other tag keeps the
                        // time as read.
                        if (timetag == 1)
                        {
                            if(Proctected_leapsencond < 5)
                            {
                                return false;
                            }

                            dartTime = dartTime - 10800 + Proctected_leapsencond;
                        }
                        else if (timetag == 2)
                        {
                            dartTime = dartTime + 14;
                        }


                        // The event is stamped with the static GPSWeek, which is 0 if no week has
                        // been decoded yet.
                        GPStime extertime = new GPStime(GPSWeek, dartTime);
                        // Events beyond 10000 undrained entries are discarded, but the flag is
                        // still raised.
                        if (exEventTimeTag.Count < 10000)
                        {
                            exEventTimeTag.Add(extertime);
                        }

                        _bIs_ExEventTimeTag_Finished = true;
                    }
                }

                // Any CRC-valid frame with message number 4095 counts as parsed, including unknown
                // sub-types, so DecodeDataBody returns and its bytes are removed.
                return true;
            }

            // A CRC mismatch or a different message number lands here, and the scan in
            // DecodeDataBody moves on by one byte.
            return false;
        }

        /// <summary>
        /// 把卫星信息转换为标准的GNSS历元数据
        /// </summary>
        /// <param name="gpst">GPS时间</param>
        /// <param name="GLONASSEpoch">GLONASS时间</param>
        /// <param name="MB2Obslist">卫星的观测信息集</param>
        /// <param name="sys">卫星的系统类型</param>
        /// <param name="Resolotion">1：高分辨率</param>
        /// <param name="onesysdata">转换之后的标准数据</param>
        public static void ConvertMB2OneObsToEpochData(GPStime gpst, double GLONASSEpoch, List<MB2OneObs> MB2Obslist, int sys, int Resolotion, out object onesysdata)
        {
            // Turns one system block's cells into the project's per-system observation record,
            // returned through the object parameter. sys 0, 1, 3 or 4 gives an Observ, 2 gives a
            // GloOneObserv, 5 gives a CmpOneObserv, and any other value gives null. For each
            // satellite it maps signal numbers to frequency groups, rebuilds full pseudoranges and
            // carrier phases with RestoreFullMea, and scales the SNR.
            onesysdata = null;
            int[] bdsType = new int[] { 0x02, 0x03, 0x08, 0x09, 0x0e, 0x0f };
            int[] l2Gpstype = new int[] { 0x02, 0x03, 0x04, 0x08, 0x09, 0x0a, 0x0f, 0x10, 0x11, 0x16, 0x17, 0x18, 0x1e, 0x1f, 0x20 };
            int[] l1Glotype = new int[] { 0x02, 0x03, 0x08, 0x09 };

            // Standard-resolution units are 0.02 m per fine-pseudorange step, 1/256 cycle per
            // carrier-fraction step, and the SNR as read. High resolution switches to 0.02/32 m,
            // 1/1024 cycle, and the SNR multiplied by 1/16.
            double PhaseBuasePrecision = 0.02;

            double L1CarrieCycleBaseQuanty = 0.00390625;//GPS Cycle
            double FreBaseScale = 1;

            if (Resolotion == 1)
            {
                PhaseBuasePrecision = 0.02 / 32;
                L1CarrieCycleBaseQuanty = 0.0009765625;
                FreBaseScale = 0.0625;
            }

            // Blocks 0, 1, 3 and 4 share the GPS layout, GPS wavelengths and GPS signal groups.
            if (sys == 0 || sys == 1 || sys == 3 || sys == 4)
            {
                //GPSObserv Record--start
                Observ obs = new Observ();
                obs.Gpstime = gpst.Clone();
                List<GpsObsev> gps_all = new List<GpsObsev>();

                for (int i = 0; i < MB2Obslist.Count; i++)
                {
                    //对一颗卫星的观测信息测试
                    GpsObsev gps = new GpsObsev();

                    gps.Prn = (short)MB2Obslist[i].Prn;

                    // Satellites numbered above 33 are left out of the record. Those kept are
                    // added even when none of their signals matched.
                    if (gps.Prn > 33)
                    {
                        continue;
                    }
                    //首先解算出实际的卫星观测数据//以米为单位
                    for (int j = 0; j < MB2Obslist[i].Sigals.Count; j++)
                    {
                        if (MB2Obslist[i].Sigals[j].finePseudoRange != 0)
                        {
                            // Signals 2, 3, 4, 30, 31 and 32 belong to the first frequency. Signal
                            // 2 fills C1 and S1; the others fill P1, and fill S1 only if it is
                            // still 0. A later signal in the same group overwrites an earlier
                            // one's P1 and L1.
                            if (MB2Obslist[i].Sigals[j].type == l2Gpstype[0] || MB2Obslist[i].Sigals[j].type == l2Gpstype[1] ||
                                MB2Obslist[i].Sigals[j].type == l2Gpstype[2] || MB2Obslist[i].Sigals[j].type == l2Gpstype[12] || MB2Obslist[i].Sigals[j].type == l2Gpstype[13] || MB2Obslist[i].Sigals[j].type == l2Gpstype[14])
                            {
                                if (MB2Obslist[i].Sigals[j].type == l2Gpstype[0])
                                {
                                    gps.C1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                            CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);
                                    gps.S1 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;
                                }
                                else
                                {
                                    gps.P1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                            CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);
                                    if (gps.S1 == 0)
                                    {
                                        gps.S1 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;
                                    }
                                }

                                // Carrier phase: whole cycles plus the fraction give cycles, and
                                // multiplying by the wavelength gives metres. RestoreFullMea then
                                // adds the multiple of the 4096-cycle span nearest the rough
                                // range, and the division turns the result back into cycles.
                                // Example at standard resolution: 1000 cycles with fraction 128
                                // give 1000.5 cycles, about 190.39 m, before restoring.
                                double value = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * GpsL1Wavelength;
                                gps.L1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                                  GpsL1CarrierAmbiguity, value) / GpsL1Wavelength;
                                continue;
                            }
                        }

                        // Signals 8, 9, 10, 15, 16 and 17 fill P2, L2 and S2 using the L2
                        // wavelength and ambiguity.
                        if (MB2Obslist[i].Sigals[j].finePseudoRange != 0)
                        {
                            if (MB2Obslist[i].Sigals[j].type == l2Gpstype[3] || MB2Obslist[i].Sigals[j].type == l2Gpstype[4] ||
                                MB2Obslist[i].Sigals[j].type == l2Gpstype[5] || MB2Obslist[i].Sigals[j].type == l2Gpstype[6] ||
                                MB2Obslist[i].Sigals[j].type == l2Gpstype[7] || MB2Obslist[i].Sigals[j].type == l2Gpstype[8])
                            {
                                gps.P2 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                        CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);

                                double CarrierCy = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * GpsL2Wavelength;
                                gps.L2 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                                  GpsL2CarrierAmbiguity, CarrierCy) / GpsL2Wavelength;

                                gps.S2 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;
                                continue;
                            }
                        }

                        // Signals 22, 23 and 24 fill P5, L5 and S5. Signals outside all three
                        // groups, and cells with a zero fine pseudorange, leave the record
                        // unchanged.
                        if (MB2Obslist[i].Sigals[j].finePseudoRange != 0)
                        {
                            if (MB2Obslist[i].Sigals[j].type == l2Gpstype[9] || MB2Obslist[i].Sigals[j].type == l2Gpstype[10] ||
                                MB2Obslist[i].Sigals[j].type == l2Gpstype[11])
                            {
                                gps.P5 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                        CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);

                                double CarrierCy = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * GpsL5Wavelength;
                                gps.L5 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                                  GpsL5CarrierAmbiguity, CarrierCy) / GpsL5Wavelength;

                                gps.S5 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;
                            }
                        }
                    }
                    // Fields that no signal set are left as the GpsObsev constructor made them.
                    gps_all.Add(gps);

                }
                //观测信息写入
                obs.GpsObsevN = gps_all.ToArray();
                obs.obsnum = obs.GpsObsevN.Length;

                onesysdata = obs;
                return;
                //GPSObserv Record--end
            }
            else if (sys == 2)
            {
                //GLONASSObserv Record--start
                GloOneObserv glo = new GloOneObserv();
                // tk takes the GLONASS-time epoch passed in, which is 0 unless the packet's time
                // system was GLONASS.
                glo.tk = GLONASSEpoch;

                List<GlonassObsev> glo_all = new List<GlonassObsev>();

                for (int i = 0; i < MB2Obslist.Count; i++)
                {
                    GlonassObsev glo_obs = new GlonassObsev();
                    glo_obs.Prn = (short)MB2Obslist[i].Prn;

                    // Slots numbered above 28 are dropped.
                    if (glo_obs.Prn > 28)
                    {
                        continue;
                    }

                    // The channel comes from the table built from decoded GLONASS ephemerides, or
                    // else from GloSatellite. A satellite with no known channel (-99) is dropped,
                    // since its wavelengths cannot be computed.
                    if (Channeldic.ContainsKey(glo_obs.Prn))
                    {
                        glo_obs.channel = (short)Channeldic[glo_obs.Prn];
                    }
                    else
                    {
                        int channel = GloSatellite.GetChannel(glo_obs.Prn);
                        if (channel == -99)
                        {
                            continue;
                        }
                        glo_obs.channel = (short)channel;
                    }

                    for (int j = 0; j < MB2Obslist[i].Sigals.Count; j++)
                    {
                        // Signal 2 fills C1 and signal 3 fills P1; both write L1 and S1, so
                        // whichever comes later wins. The carrier ambiguity is 4096 cycles of this
                        // channel's wavelength, computed as GpsL1CarrierAmbiguity /
                        // GpsL1Wavelength × λ.
                        if ((MB2Obslist[i].Sigals[j].finePseudoRange != 0) && (MB2Obslist[i].Sigals[j].type == l1Glotype[0]))
                        {
                            glo_obs.C1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                    CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);

                            double CarrierCy = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * GetGloL1Wavelenth(glo_obs.channel);
                            glo_obs.L1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                                  GpsL1CarrierAmbiguity / GpsL1Wavelength * GetGloL1Wavelenth(glo_obs.channel), CarrierCy) / GetGloL1Wavelenth(glo_obs.channel);

                            glo_obs.S1 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;
                        }
                        else if ((MB2Obslist[i].Sigals[j].finePseudoRange != 0) && (MB2Obslist[i].Sigals[j].type == l1Glotype[1]))
                        {
                            glo_obs.P1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                        CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);

                            double CarrierCy = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * GetGloL1Wavelenth(glo_obs.channel);
                            glo_obs.L1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                              GpsL1CarrierAmbiguity / GpsL1Wavelength * GetGloL1Wavelenth(glo_obs.channel), CarrierCy) / GetGloL1Wavelenth(glo_obs.channel);

                            glo_obs.S1 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;
                        }
                        else if (MB2Obslist[i].Sigals[j].finePseudoRange != 0)
                        {
                            // Signals 8 and 9 fill P2, L2 and S2 with the channel's L2 wavelength
                            // and a 4096-cycle ambiguity.
                            if (MB2Obslist[i].Sigals[j].type == l1Glotype[2] || MB2Obslist[i].Sigals[j].type == l1Glotype[3])
                            {
                                glo_obs.P2 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                        CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);

                                double CarrierCy = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * GetGloL2Wavelenth(glo_obs.channel);
                                glo_obs.L2 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                                  GpsL2CarrierAmbiguity / GpsL2Wavelength * GetGloL2Wavelenth(glo_obs.channel), CarrierCy) / GetGloL2Wavelenth(glo_obs.channel);

                                glo_obs.S2 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;
                            }
                        }
                    }

                    // Every slot that passed the number and channel checks is added, even if no
                    // signal matched.
                    glo_all.Add(glo_obs);
                }
                glo.GlonassObsevN = glo_all.ToArray();
                glo.obsnum = glo.GlonassObsevN.Length;

                onesysdata = glo;
                return;
                //GLONASSObserv Record--end
            }
            else if (sys == 5)
            {
                //BDSObserv Record--start
                CmpOneObserv cmp = new CmpOneObserv();
                cmp.Gpstime = gpst;
                List<CmpObsev> cmp_all = new List<CmpObsev>();

                for (int i = 0; i < MB2Obslist.Count; i++)
                {
                    CmpObsev bds = new CmpObsev();
                    bds.Prn = (short)MB2Obslist[i].Prn;

                    // Satellites numbered above 64 are dropped.
                    if (bds.Prn > 64)
                    {
                        continue;
                    }

                    for (int j = 0; j < MB2Obslist[i].Sigals.Count; j++)
                    {
                        if (MB2Obslist[i].Sigals[j].finePseudoRange != 0)
                        {
                            // Signals 2 and 3 fill C1, L1 and S1 with the B1 wavelength. Signals 8
                            // and 9 fill P5, L5 and S5 with the B3 wavelength, and signals 14 and
                            // 15 fill P2, L2 and S2 with B2.
                            if ((MB2Obslist[i].Sigals[j].type == bdsType[0]) || (MB2Obslist[i].Sigals[j].type == bdsType[1]))
                            {
                                bds.C1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                        CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);

                                double CarrierCy = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * BdsB1Wavelength;
                                bds.L1 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                                             BdsB1CarrierAmbiguity, CarrierCy) / BdsB1Wavelength;
                                bds.S1 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;

                                continue;
                            }
                        }

                        if (MB2Obslist[i].Sigals[j].finePseudoRange != 0)
                        {
                            if ((MB2Obslist[i].Sigals[j].type == bdsType[2]) || (MB2Obslist[i].Sigals[j].type == bdsType[3]))
                            {
                                bds.P5 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                        CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);

                                double CarrierCy = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * BdsB3Wavelength;
                                bds.L5 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                                             BdsB3CarrierAmbiguity, CarrierCy) / BdsB3Wavelength;
                                bds.S5 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;

                                continue;
                            }
                        }

                        if (MB2Obslist[i].Sigals[j].finePseudoRange != 0)
                        {
                            if ((MB2Obslist[i].Sigals[j].type == bdsType[4]) || (MB2Obslist[i].Sigals[j].type == bdsType[5]))
                            {
                                bds.P2 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                        CodeAmbiguity, MB2Obslist[i].Sigals[j].finePseudoRange * (double)PhaseBuasePrecision);

                                double CarrierCy = (MB2Obslist[i].Sigals[j].IntegCycleCarrier + MB2Obslist[i].Sigals[j].FractionalCycle * L1CarrieCycleBaseQuanty) * BdsB2Wavelength;
                                bds.L2 = RestoreFullMea(MB2Obslist[i].intMillsec, MB2Obslist[i].roughRange,
                                                                            BdsB2CarrierAmbiguity, CarrierCy) / BdsB2Wavelength;
                                bds.S2 = MB2Obslist[i].Sigals[j].SNR * FreBaseScale;

                                continue;
                            }
                        }
                    }

                    cmp_all.Add(bds);
                }
                cmp.CmpObsevN = cmp_all.ToArray();
                cmp.obsnum = cmp.CmpObsevN.Length;

                onesysdata = cmp;
                //BDSObserv Record--end
            }
        }

        /// <summary>
        /// 恢复实际的符合比例的数量值，单位：米
        /// </summary>
        /// <param name="intMillsec"></param>
        /// <param name="roughRange"></param>
        /// <param name="resolution"></param>
        /// <param name="fineRange"></param>
        /// <returns></returns>
        public static double RestoreFullMea(uint intMillsec, uint roughRange, double resolution, double fineRange)
        {
            // Rebuilds a full measurement in metres from a value known only modulo resolution. The
            // rough range is intMillsec plus roughRange / 1024 milliseconds, at 299792.458 m per
            // millisecond. The fine value is added to the multiple of resolution nearest the rough
            // range, and the sum is then shifted by one resolution if it lands more than half a
            // resolution away.
            double Ambiguous = 0;
            double DifferenceTime;
            double PseudoRoughDistance = 0;
            // With no whole-millisecond value the result is 0, whatever the fine part, so such
            // satellites get 0 for every pseudorange and phase.
            if (intMillsec == 0)
            {
                Ambiguous = 0;
            }
            else
            {
                DifferenceTime = intMillsec + (double)roughRange / 1024;
                PseudoRoughDistance = 299792.458* DifferenceTime;
                // Example: 70 ms with roughRange 512 gives 70.5 ms = 21135368.289 m, and with
                // resolution 655.36 the nearest multiple is 32250 × 655.36 = 21135360. A fine part
                // of 300 m gives 21135660, within 327.68 m of the rough range, so it stands. A
                // fine part of 600 m gives 21135960, 591.7 m off, so 655.36 is subtracted to give
                // 21135304.64.
                Ambiguous = Math.Round(PseudoRoughDistance / resolution)* resolution + fineRange;
                double dif = Ambiguous - PseudoRoughDistance;
                // The correction keeps the result within half a resolution of the rough range when
                // the fine value lies near either end of its span.
                if (dif > resolution / 2)
                {
                    Ambiguous = Ambiguous - resolution;
                }
                else if (dif < -resolution / 2)
                {
                    Ambiguous = Ambiguous + resolution;
                }
            }

            return Ambiguous;
        }
    }
}
