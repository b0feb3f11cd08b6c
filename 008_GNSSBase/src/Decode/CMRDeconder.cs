/*
 * Reassembles CMR frames from a raw byte stream and turns them into GNSS observation epochs and
 * reference station positions. ParseByte and ParseByteArray append bytes to a shared buffer and
 * call decode. decode scans for a 0x02 start byte followed by 0x00, waits until the whole frame is
 * buffered, and hands it to ParseBody through the shared index, MsgType and _MsgLength fields.
 * ParseBody checks the checksum and end byte, decodes the subtypes it knows with the bit readers,
 * queues the results and raises flags. Callers poll those flags and drain the queues with the Get
 * methods, which clear both.
 */
using GNSSBase.BaseCls;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace GNSSBase.Decode
{
    public class CMRDeconder
    {
        /// <summary>
        /// Working buffer. Between calls, trimming keeps _datalength at or below 2000.
        /// ParseByteArray splits its input so that a single fill never passes 5000 bytes.
        /// </summary>
        private byte[] _data = new byte[5000];
        public static int GPSWeek;
        private int _datalength = 0;
        private int _MsgLength = 0;
        public int StationID = 0;

        /// <summary>
        /// Each flag is cleared by its Get method. ParseBody sets the 1004 and 1005 flags when it
        /// appends to the observation or position list.
        /// </summary>
        public bool _bIs_1004Finished = false;
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_1005Finished = false;
        /// <summary>
        /// Set to 1 once ParseBody accepts a frame whose checksum and end byte match; nothing in
        /// this class sets it back to 0.
        /// </summary>
        public int decodeState = 0; //0 null 1 ok
        /// <summary>
        /// Written by decode just before ParseBody reads it, together with _MsgLength.
        /// </summary>
        private int MsgType = 0;
        List<EpochObserv> GNSSObservs = new List<EpochObserv>();//GNSS观测值
        List<NavData> GPSNavs = new List<NavData>();//GPS广播星历
        List<GLONav> GLONavs = new List<GLONav>();  //GLONASS广播星历
        List<double[]> PosXYZList = new List<double[]>();//参考站位置XYZ
        /// <summary>
        /// Epoch under construction. It is replaced by a fresh object after each one is queued, so
        /// queued entries are not changed later.
        /// </summary>
        EpochObserv GnssEpoch = new EpochObserv();   //GNSS观测值

        /// <summary>
        /// Returns every queued epoch, empties the queue and clears the flag, so each epoch is
        /// handed out once.
        /// </summary>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            var res = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return res;
        }

        public NavData[] GetGPSNdatas()
        {
            var res = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return res;
        }
        public GLONav[] GetGLONdatas()
        {
            var res = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return res;
        }

        /// <summary>
        /// Returns a copy of the positions and clears the list, so the returned list does not
        /// change when later frames are decoded.
        /// </summary>
        public List<double[]> GetStationPosList()
        {
            var res = new List<double[]>(PosXYZList);
            PosXYZList.Clear();
            _bIs_1005Finished = false;
            return (res);
        }

        /// <summary>
        /// Buffer position where the next decode scan starts; bytes before it have already been
        /// rejected as frame starts.
        /// </summary>
        private int stindex = 0;

        /// <summary>
        /// Appends one byte and decodes. Once more than 2000 bytes are held, only the last 200 are
        /// kept and the scan restarts at 0. For example, at 2001 bytes, bytes 1801 to 2000 move to
        /// positions 0 to 199 and older undecoded bytes are dropped.
        /// </summary>
        public void ParseByte(byte ReadByt)
        {
            _data[_datalength] = (ReadByt);
            _datalength++;
            if (_datalength > 2000)
            {
                for (int i = 0; i < 200; i++)
                {
                    _data[i] = _data[_datalength - 200 + i];
                }
                _datalength = 200;
                stindex = 0;
            }

            decode();
        }
        /// <summary>
        /// Appends a block and decodes. A block that would overflow the 5000-byte buffer is split
        /// at the remaining space and each part is handled recursively; because at most 2000 bytes
        /// are held between calls, the first part is at least 3000 bytes. Decoding runs once before
        /// trimming, so frames in the new data are parsed first, and once after.
        /// </summary>
        public void ParseByteArray(byte[] ReadByts, int start, int length)
        {
            if (_datalength + length > _data.Length)
            {
                int part = _data.Length - _datalength;
                ParseByteArray(ReadByts, start, part);
                ParseByteArray(ReadByts, start + part, length - part);
                return;
            }
            for (int i = 0; i < length; i++)
            {
                _data[_datalength] = (ReadByts[start + i]);
                _datalength++;
            }
            decode();
            if (_datalength > 2000)
            {
                for (int i = 0; i < 200; i++)
                {
                    _data[i] = _data[_datalength - 200 + i];
                }
                _datalength = 200;
                stindex = 0;
            }

            decode();

        }

        /// <summary>
        /// Start of the frame being examined; ParseBody reads the frame relative to this position.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Parses each complete frame found from stindex onward. stindex trails the scan, so a
        /// partial frame is resumed from its start byte on the next call.
        /// </summary>
        private void decode()
        {
            index = stindex;
            // Only positions with at least seven buffered bytes are examined, one more than the
            // six-byte frame shell of start, status, type, length, checksum and end bytes.
            while (index < _datalength - 6)
            {
                if ((_data[index]) == 0x2) // head
                {
                    if (_data[index + 1] != 0x0)
                    {
                        stindex = (index + 1);
                    }
                    else
                    {
                        MsgType = _data[index + 2];
                        _MsgLength = _data[index + 3];

                        // A frame spans 4 header bytes, _MsgLength body bytes and 2 trailer bytes;
                        // for example, length 20 at index 10 needs 36 buffered bytes. stindex
                        // still points at this start byte, so the next call retries it.
                        if (_datalength < index + 4 + _MsgLength + 2) //数据不足，将数据保留下来
                            break;

                        var fHeaders = ParseBody();
                        if (fHeaders)
                        {
                            // The accepted frame and every byte before it are dropped by moving
                            // the rest to the front. index becomes -1, so the loop increment
                            // restarts the scan at 0.
                            int remain = index + 4 + _MsgLength + 2;
                            for (int i = 0; i < (_datalength - remain); i++)
                            {
                                _data[i] = _data[remain + i];
                            }
                            _datalength = _datalength - remain;
                            stindex = 0;
                            if (_datalength <= 6)
                                break;
                            index = stindex - 1;
                        }
                        else
                        {
                            // Bad checksum or end byte: this 0x02 is treated as data and the scan
                            // resumes one byte later.
                            stindex = (index + 1);
                        }
                    }
                }
                else
                {
                    stindex = (index + 1);
                }

                index++;
            }

        }


        // 查找到一个CMR报文的处理
        private bool ParseBody()
        {
            // Sums the status, type, length and body bytes. The frame is accepted only when the
            // sum modulo 256 equals the checksum byte and the last byte is 0x03. Returns true for
            // any accepted frame, including unhandled types, and false otherwise.
            var offset = 0;
            uint byteSum = 0;

            for (offset = index + 1; offset < index + 4 + _MsgLength; offset++)
            {
                byteSum = byteSum + _data[offset];
            }
            byte c1 = _data[index + 4 + _MsgLength];
            byte c2 = _data[index + 4 + _MsgLength + 1];
            if (((byteSum % 256) == c1) && (c2 == 0x03))
            {
                var stationID = ((_data[index + 4] << 4) + (_data[index + 4 + 1] >> 4));
                var index_id = _data[index + 4];
                // The subtype is the top 3 bits of the second body byte, the same value the trace
                // prints as that byte shifted right by 5.
                int msgID = (int)GetBitUInt64(_data, ((index + 4 + 1) * 8), 3);

                Trace.WriteLine(string.Format("RTCM3Decoder 解析出电文 Type = {0}    MsgID=  {1}   length={2}", MsgType, (_data[(index + 4 + 1)] >> 5), _MsgLength));
                decodeState = 1;
                if (MsgType == 0x93) // General Message Type 0x93  CMR协议Type
                {
                    if (msgID == 1) //1005 obtained
                    {
                        offset = ((index + 4 + 1) * 8) /* plus one for message Subtype*/;/* First 3 vary per message anyway */
                        var reserved = GetBitUInt64(_data, offset + 3, 1);
                        GetBitUInt64(_data, offset + 4, 1);
                        GetBitUInt64(_data, offset + 5, 1);
                        GetBitUInt64(_data, offset + 6, 1);
                        GetBitUInt64(_data, offset + 7, 1);
                        offset += 8; /* Message Number + Type of message */
                        var epoch = GetBitUInt64(_data, offset, 18) / 1.0E3;
                        var clockSteeringInd = GetBitUInt64(_data, offset + 18, 2);
                        var extClockInd = GetBitUInt64(_data, offset + 20, 12);
                        offset += 32;/* Epoch + clock steering indicator + external clock source indicator */

                        // X starts at body byte 6. Each axis takes 48 bits: a 34-bit signed value
                        // divided by 1000, then 14 more bits.
                        var X = GetBitInt64(_data, offset, 34) / 1.0E3;/* XYZ coordinate*/
                        var singleresSTN = GetBitInt64(_data, offset + 34, 14) / 1.0E3;/* XYZ coordinate*/
                        offset += 48;
                        var Y = GetBitInt64(_data, offset, 34) / 1.0E3;/* XYZ coordinate*/
                        var doubleresSTN = GetBitInt64(_data, offset + 34, 14) / 1.0E3;/* XYZ coordinate*/
                        offset += 48;
                        var Z = GetBitInt64(_data, offset, 34) / (1.0E3);/* XYZ coordinate*/
                        var trippleresSTN = GetBitInt64(_data, offset + 34, 14) / 1.0E3;/* XYZ coordinate*/
                        offset += 48;
                        var invalidstnID = GetBitUInt64(_data, offset, 4);
                        // Only X, Y and Z are kept; the position is queued and the 1005 flag is
                        // raised.
                        PosXYZList.Add(new double[] { X, Y, Z });
                        _bIs_1005Finished = true;
                    }
                    else if (msgID == 0) // 1004 obtained
                    {
                        // The low 5 bits of the second body byte give the satellite count, from 0
                        // to 31. Per-satellite blocks start at body byte 6.
                        var nsat = _data[index + 4 + 1] & 0x1F;
                        offset = (index + 4 + 2) * 8; /* First 2 vary per message anyway */
                        // An 18-bit millisecond count, so the epoch is at most 262.143 seconds.
                        var epoch = GetBitUInt64(_data, offset, 18) / 1.0E3;
                        var clksteering = GetBitUInt64(_data, offset + 18, 2);
                        var extclk = GetBitInt64(_data, offset + 20, 12);//ExtClockInd
                        Trace.WriteLine(string.Format("Time = {0}  ", epoch));

                        offset = (index + 4 + 6) * 8;
                        List<GpsObsev> Obs = new List<GpsObsev>();
                        for (int sat = 0; sat < nsat; sat++)
                        {
                            GpsObsev Ob = new GpsObsev();
                            // Each satellite has 8 bits of PRN and flags plus 56 L1 bits. When the
                            // last flag bit is 1, another 56 L2 bits follow, so the offset
                            // advances by 64 or 120 bits.
                            var PRN = GetBitUInt64(_data, offset, 5);
                            var l1PrsqualInd = GetBitUInt64(_data, offset + 5, 1);
                            var l1Codeind = GetBitUInt64(_data, offset + 6, 1);
                            var bLastL2 = GetBitUInt64(_data, offset + 7, 1);
                            offset += 8;
                            // Code is a 24-bit count of eighths of an L1 cycle, converted to
                            // metres; for example, raw 800 is 100 cycles, about 19.03 m.
                            var ms1 = (GetBitUInt64(_data, offset, 24)) / 8.0 * Lambda1;
                            var pqio1 = ((GetBitInt64(_data, offset + 24, 20)));
                            // Carrier phase in L1 cycles is 1 minus the signed 20-bit value over
                            // 256, plus the code in cycles. With code of 100 cycles and raw phase
                            // 128 this gives 100.5.
                            var ppr = ((((1 - ((GetBitInt64(_data, offset + 24, 20)) / 256.0)) * Lambda1) + ms1) / Lambda1);/* XYZ coordinate*/
                            // A 4-bit raw value r gives 2r + 30, a range of 30 to 60; for example,
                            // r = 5 gives 40.
                            ulong snr = (GetBitUInt64(_data, offset + 44, 4) * 2 + 30);//C1的信噪比估计值
                            var ppr2Amb = GetBitUInt64(_data, offset + 48, 8);
                            offset += 56;
                            Ob.Prn = (short)PRN;
                            Ob.S1 = snr;
                            Ob.C1 = ms1;
                            Ob.L1 = ppr;
                            if (bLastL2 == 1)
                            {
                                var pqind2 = GetBitUInt64(_data, offset, 1);
                                var l2Codeind = GetBitUInt64(_data, offset + 1, 1);
                                var l2indexd = GetBitUInt64(_data, offset + 2, 1);
                                var l2lockind = GetBitUInt64(_data, offset + 3, 1);
                                // L2 code is a signed 16-bit count of hundredths of a metre added
                                // to the L1 code. L2 phase uses the L1 formula with the L2
                                // wavelength, and L2 signal strength is the 4-bit raw value times
                                // 4.
                                var pr2 = GetBitInt64(_data, offset + 8, 16) * 0.01 + ms1;
                                var ppr2 = ((((1 - ((GetBitInt64(_data, offset + 24, 20)) / 256.0)) * Lambda2) + ms1) / Lambda2);/* XYZ coordinate*/
                                var snr2 = (GetBitUInt64(_data, offset + 44, 4)) * 4;
                                var ppr2amb = GetBitUInt64(_data, offset + 48, 8);
                                Ob.P2 = pr2;
                                Ob.L2 = ppr2;
                                Ob.S2 = snr2;
                                offset = offset + 56;
                            }


                            Obs.Add(Ob);

                        }

                        // Week is set to 0, so only the decoded epoch seconds are carried. The
                        // time is cloned into the epoch object.
                        Observ OB = new Observ();
                        GPStime gpTime = new GPStime();
                        gpTime.Week = 0;
                        gpTime.Second = epoch;
                        OB.Gpstime = gpTime;
                        OB.GpsObsevN = Obs.ToArray();
                        OB.obsnum = OB.GpsObsevN.Length;

                        GnssEpoch.EpochTime = OB.Gpstime.Clone();
                        GnssEpoch.Gps = OB;
                   
                        this.GNSSObservs.Add(GnssEpoch);
                        _bIs_1004Finished = true;

                        GnssEpoch = new EpochObserv();
                    }
                    else if (msgID == 2)
                    {
                        // Header fields are read as in the coordinate subtype, and text fields are
                        // read as ASCII at fixed offsets from the frame start.
                        offset = ((index + 4 + 1) * 8) /* plus one for message Subtype*/;
                        var reserved = GetBitUInt64(_data, offset + 3, 1);
                        GetBitUInt64(_data, offset + 4, 1);
                        GetBitUInt64(_data, offset + 5, 1);
                        GetBitUInt64(_data, offset + 6, 1);
                        GetBitUInt64(_data, offset + 7, 1);
                        offset += 8; /* Message Number + Type of message */
                        var epoch = GetBitUInt64(_data, offset, 18) / (1.0E3);
                        var clockSteeringInd = GetBitUInt64(_data, offset + 18, 2);
                        var extClockInd = GetBitUInt64(_data, offset + 20, 12);
                        offset += 32; /* Epoch + clock steering indicator + external clock source indicator */

                        var stnid = _data[index];
                        var antdes = System.Text.Encoding.ASCII.GetString(_data, index + 10 + 1, 8);
                        var antseralID = System.Text.Encoding.ASCII.GetString(_data, index + 10 + 9, 16);
                        var infStr = System.Text.Encoding.ASCII.GetString(_data, index + 10 + 25, 50);
                        var stationdesc = System.Text.Encoding.ASCII.GetString(_data, (index + 4), 82);
                        var stationdesc_bs = System.Text.Encoding.ASCII.GetBytes(stationdesc);




                    }
                }
                else if (MsgType == 0x94 && msgID == 0) //0x94
                {
                    // 0x94 frames carry 7-byte pieces numbered by the second body byte. A piece is
                    // copied only if it directly follows the last stored one, and piece 0 always
                    // restarts the chain, so out-of-order pieces are ignored until the next 0.
                    int msgnum = _data[index + 4 + 1];
                    if (msgnum == 0)
                        CMR2idx = -1;
                    if (msgnum - CMR2idx == 1)
                    {
                        Array.Copy(_data, index + 4 + 3, CMR2Buff, msgnum * 7, 7);
                        CMR2idx = msgnum;
                    }
                    // Pieces 0 to 14 fill 105 bytes, and the chain resets at 14, so writes stay
                    // within the first 105 bytes of the 120-byte buffer. Coordinates are read from
                    // byte 8 of the assembled data as 34-bit signed values, one every 48 bits.
                    if (CMR2idx == 14)
                    {
                        CMR2idx = -1;
                        offset = 8 * 8;
                        var X = GetBitInt64(CMR2Buff, offset, 34) / 1.0E3;/* XYZ coordinate*/
                        var singleresSTN = GetBitInt64(_data, offset + 34, 14) / 1.0E3;/* XYZ coordinate*/
                        offset += 48;
                        var Y = GetBitInt64(CMR2Buff, offset, 34) / 1.0E3;/* XYZ coordinate*/
                        var doubleresSTN = GetBitInt64(_data, offset + 34, 14) / 1.0E3;/* XYZ coordinate*/
                        offset += 48;
                        var Z = GetBitInt64(CMR2Buff, offset, 34) / (1.0E3);/* XYZ coordinate*/
                        var trippleresSTN = GetBitInt64(_data, offset + 34, 14) / 1.0E3;/* XYZ coordinate*/
                        offset += 48;

                    }
                }
            }
            else
            {
                return false;
            }

            return true;


        }


        /// <summary>
        /// Reads bitsLength bits from bitStart, counting from the most significant bit of data[0].
        /// It loads the covering bytes into a ulong, shifts left to drop the bits before the field,
        /// then shifts right to drop those after. For example, bitStart 41 with length 3 uses byte
        /// 5, shifts by 57 and then by 61, and keeps the second to fourth most significant bits of
        /// that byte. Returns 0 when the bytes run past the array; bitoff plus bitsLength must not
        /// exceed 64.
        /// </summary>
        public ulong GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            int start = bitStart / 8;
            int bitoff = bitStart % 8;
            int byteslen = (bitoff + bitsLength + 7) / 8;

            if (start + byteslen > data.Length)
                return 0;

            ulong ulData = 0;
            for (int i = 0; i < byteslen; i++)
            {
                ulData = (ulData << 8) | data[start + i];
            }

            ulData = (ulData << (64 - byteslen * 8 + bitoff)) >> (64 - bitsLength);
            return ulData;
        }

        /// <summary>
        /// Same extraction, followed by sign extension: if the field's top bit is set, every bit
        /// above the field is set. For example, 14-bit 0x3FFF becomes -1 and 0x2000 becomes -8192.
        /// </summary>
        public Int64 GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            int start = bitStart / 8;
            int bitoff = bitStart % 8;
            int byteslen = (bitoff + bitsLength + 7) / 8;

            if (start + byteslen > data.Length)
                return 0;

            ulong ulData = 0;
            for (int i = 0; i < byteslen; i++)
            {
                ulData = (ulData << 8) | data[start + i];
            }

            ulData = (ulData << (64 - byteslen * 8 + bitoff)) >> (64 - bitsLength);

            ulong ullSign = 1; ;
            ullSign = ullSign << (bitsLength - 1);
            ullSign = ulData & ullSign;
            if (ullSign >= 1)
            {
                ullSign = ulong.MaxValue << (bitsLength);
                ulData = ulData | ullSign;
            }

            return (long)ulData;
        }

        /// <summary>
        /// Reassembly buffer for 0x94 pieces; CMR2idx holds the number of the last stored piece, or
        /// -1 when none is stored.
        /// </summary>
        private byte[] CMR2Buff = new byte[120];
        private int CMR2idx = -1;

        /// <summary>
        /// These wavelengths convert the observation subtype's cycle counts to metres and back.
        /// </summary>
        private const double Lambda1 = 0.19029367279836487; // GPS L1 wavelength (m)
        private const double Lambda2 = 0.24421021342456825; // GPS L2 wavelength (m)

    }
}
