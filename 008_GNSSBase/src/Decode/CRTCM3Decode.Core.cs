/*
 * Frames and decodes an RTCM 3 byte stream, keeps partial frames between calls, and hands results
 * out through one-shot getters. ParseByteArray appends incoming bytes to a buffer and finds each
 * frame by its header and length field. It copies the frame into _data and calls ParseBody, which
 * decides whether the frame is consumed whole or skipped by one byte. The bit readers extract
 * big-endian unsigned, two's-complement and sign-magnitude fields. Each Get method returns
 * everything collected so far, empties that collection and clears its flag, and the addObsevN
 * overloads combine partial records for one satellite.
 */
using GNSSBase.BaseCls;
using System;
using System.Collections.Generic;

namespace GNSSBase.Decode
{
    /// <summary>
    /// CRTCM3Decode 主体：帧同步（0xD3，6位保留，10位长度，电文，CRC-24Q）、读位函数、
    /// 解码状态标志与结果取出函数
    /// </summary>
    public partial class CRTCM3Decode
    {
        /// <summary>
        /// Result-ready flags; the Get methods below clear the flag that matches the data they
        /// return.
        /// </summary>
        public bool _bIs_1004Finished = false;
        public bool _bIs_1005Finished = false;
        public bool _bIs_1007Finished = false;
        public bool _bIs_1008Finished = false;
        public bool _bIs_1013Finished = false;
        public bool _bIs_1033Finished = false;
        public bool _bIs_1230Finished = false;
        public bool _bIs_4063Finished = false;
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_BDSNavFinished = false;
        public bool _bIs_GALNavFinished = false;
        public bool _bIs_QZSNavFinished = false;
        public bool _bIs_ExEventTimeTag_Finished = false;
        public bool _bIs_SSRFinished = false;

        /// <summary>
        /// 观测历元计数（历元时间变化一次加1）
        /// </summary>
        private int numpackages = 0;
        private ulong lastRecGpsTime = ulong.MaxValue;

        /// <summary>
        /// 当前电文在_data中的起点（字节）
        /// </summary>
        private int index = 0;
        /// <summary>
        /// 当前电文的长度（字节，不含帧头和CRC）
        /// </summary>
        private int _MsgLength = 0;

        /// <summary>
        /// Bytes received but not yet used as whole frames; an incomplete frame at the end is kept
        /// here until the next call.
        /// </summary>
        private List<byte> listBuffer = new List<byte>();

        /// <summary>
        /// 每个文件开始解码前清除静态状态
        /// </summary>
        public static void Initialize()
        {
            // These fields are static, so clearing them affects every decoder instance at once.
            GPSWeek = 0;
            dow = -1;
            Channeldic.Clear();
        }

        /// <summary>
        /// 解码流字节数组
        /// </summary>
        /// <param name="ReadByts">数据</param>
        /// <param name="start">起点</param>
        /// <param name="length">长度</param>
        public void ParseByteArray(byte[] ReadByts, int start, int length)
        {
            for (int i = 0; i < length; i++)
            {
                // start and length must lie within ReadByts, or the indexer throws.
                listBuffer.Add(ReadByts[start + i]);
            }
            int pos = 0;
            // Six bytes is the smallest frame: three header bytes and three CRC bytes around an
            // empty body.
            while (listBuffer.Count - pos >= 6)
            {
                // Anything that does not look like a header is skipped one byte at a time, which
                // resynchronises after noise.
                if (listBuffer[pos] != 0xD3 || (listBuffer[pos + 1] & 0xFC) != 0)
                {
                    pos++;
                    continue;
                }
                // Example: the bytes D3 00 13 give msglen 0x013 = 19, so the whole frame is 3 + 19
                // + 3 = 25 bytes.
                int msglen = ((listBuffer[pos + 1] & 0x03) << 8) | listBuffer[pos + 2];
                if (listBuffer.Count - pos < msglen + 6)
                {
                    break;//数据包还不够则下一次再解码
                }
                // _data receives the header and CRC too, so it must hold msglen + 6 bytes. index
                // and _MsgLength are reset so that ParseBody reads this frame.
                listBuffer.CopyTo(pos, this._data, 0, msglen + 6);
                this.index = 0;
                this._MsgLength = msglen;
                // On failure only the 0xD3 byte is skipped, so a false header cannot swallow a
                // real frame that starts inside it.
                if (ParseBody())
                {
                    pos += msglen + 6;
                }
                else
                {
                    pos++;
                }
            }
            // Everything before pos was parsed or rejected; only the unread tail stays buffered.
            listBuffer.RemoveRange(0, pos);
        }

        /// <summary>
        /// 10位GPS周计数 -> 完整GPS周（取离当前时间512周以内的那一周）
        /// </summary>
        private static ulong adjgpsweek(ulong week)
        {
            // Depends on the system clock, floored at week 1560. Example: clock week 2300 and week
            // 252 give (2300 - 252 + 512) / 1024 = 2, so the result is 252 + 2048 = 2300.
            int w = new GPStime(DateTime.UtcNow).Week;
            if (w < 1560) w = 1560;
            return week + (ulong)((w - (int)week + 512) / 1024 * 1024);
        }

        private uint CRC24(long size, byte[] buf)
        {
            return AshTechOptMessDecoder.CRC24(size, buf);
        }

        /// <summary>
        /// 读无符号位段（高位在前）
        /// </summary>
        public static ulong GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            ulong bits = 0;
            // Bad requests return 0 instead of throwing, so a truncated field reads like a real
            // zero; the end check rounds the last bit up to a whole byte.
            if (bitsLength <= 0 || bitsLength > 64 || (bitStart + bitsLength + 7) / 8 > data.Length)
                return 0;
            for (int i = bitStart; i < bitStart + bitsLength; i++)
            {
                // Example: data[0] = 0xD3 (1101 0011) with bitStart 0 and bitsLength 4 gives 1101
                // = 13.
                bits = (bits << 1) | (ulong)((data[i / 8] >> (7 - i % 8)) & 1);
            }
            return bits;
        }

        /// <summary>
        /// 读补码有符号位段
        /// </summary>
        public static long GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            ulong bits = GetBitUInt64(data, bitStart, bitsLength);
            if (bitsLength <= 0 || bitsLength >= 64 || (bits & (1UL << (bitsLength - 1))) == 0)
                return (long)bits;
            // Fills every bit above the field with 1; the 4-bit field 1101 (13) becomes -3.
            return (long)(bits | (ulong.MaxValue << bitsLength));
        }

        /// <summary>
        /// 读符号+数值位段（最高位为符号，GLONASS星历用）
        /// </summary>
        public static long GetSignBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            if (bitsLength <= 1) return 0;
            ulong sign = GetBitUInt64(data, bitStart, 1);
            long value = (long)GetBitUInt64(data, bitStart + 1, bitsLength - 1);
            // Example: the 5-bit field 1 0011 gives -3; both 0 0000 and 1 0000 give 0.
            return sign == 1 ? -value : value;
        }

        public static double GetGloL1Wavelenth(int c)
        {
            // Constant.C divided by the base frequency plus c steps; c = 0 gives the
            // base-frequency wavelength.
            return Constant.C / (GLO_FREQU_L1_BASE + c * GLO_FREQU_L1_STEP);
        }

        public static double GetGloL2Wavelenth(int c)
        {
            return Constant.C / (GLO_FREQU_L2_BASE + c * GLO_FREQU_L2_STEP);
        }

        /// <summary>
        /// MSM观测值有效性：整毫秒255、精伪距/精相位取最小负值（只有符号位）时无效；
        /// MSM1无相位，MSM2无伪距
        /// </summary>
        private static void getobsvalid(uint intMillsec, int finePs, int finePhase, out bool Psvalid, out bool Phasevalid, int msm)
        {
            // MSM6 and MSM7 carry 20-bit fine pseudorange and 24-bit fine phase, others 15 and 22
            // bits; the invalid marker is each width's most negative value, such as -2^19 for 20
            // bits.
            bool ext = (msm == 6 || msm == 7);
            // A millisecond value of 255 only invalidates types above 3; for types 1 to 3 this
            // check always passes.
            bool msvalid = (msm <= 3) || intMillsec != 255;
            Psvalid = msvalid && msm != 2 && finePs != (ext ? -(1 << 19) : -(1 << 14));
            Phasevalid = msvalid && msm != 1 && finePhase != (ext ? -(1 << 23) : -(1 << 21));
        }

        private static double MergeObs(double have, double add)
        {
            // A true value below 0.01 in magnitude, such as 0.005, is treated as empty and
            // replaced.
            return Math.Abs(have) < 0.01 ? add : have;
        }

        private static void addObsevN(List<GpsObsev> list, GpsObsev one)
        {
            if (Math.Abs(one.L1) < 0.01 && Math.Abs(one.L1P) < 0.01 && Math.Abs(one.L2) < 0.01 && Math.Abs(one.L5) < 0.01
                && Math.Abs(one.C1) < 0.01 && Math.Abs(one.P1) < 0.01 && Math.Abs(one.P2) < 0.01 && Math.Abs(one.P5) < 0.01
                && Math.Abs(one.D1) < 0.01 && Math.Abs(one.D1P) < 0.01 && Math.Abs(one.D2) < 0.01 && Math.Abs(one.D5) < 0.01
                && Math.Abs(one.S1) < 0.01 && Math.Abs(one.S1P) < 0.01 && Math.Abs(one.S2) < 0.01 && Math.Abs(one.S5) < 0.01)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Prn == one.Prn)
                {
                    // Merges into the first entry with this Prn only; the return ends the search.
                    GpsObsev o = list[i];
                    o.L1 = MergeObs(o.L1, one.L1); o.L1P = MergeObs(o.L1P, one.L1P); o.L2 = MergeObs(o.L2, one.L2); o.L5 = MergeObs(o.L5, one.L5);
                    o.C1 = MergeObs(o.C1, one.C1); o.P1 = MergeObs(o.P1, one.P1); o.P2 = MergeObs(o.P2, one.P2); o.P5 = MergeObs(o.P5, one.P5);
                    o.D1 = MergeObs(o.D1, one.D1); o.D1P = MergeObs(o.D1P, one.D1P); o.D2 = MergeObs(o.D2, one.D2); o.D5 = MergeObs(o.D5, one.D5);
                    o.S1 = MergeObs(o.S1, one.S1); o.S1P = MergeObs(o.S1P, one.S1P); o.S2 = MergeObs(o.S2, one.S2); o.S5 = MergeObs(o.S5, one.S5);
                    return;
                }
            }

            list.Add(one);
        }

        private static void addObsevN(List<SbasObsev> list, SbasObsev one)
        {
            if (Math.Abs(one.L1) < 0.01 && Math.Abs(one.L1P) < 0.01 && Math.Abs(one.L2) < 0.01 && Math.Abs(one.L5) < 0.01
                && Math.Abs(one.C1) < 0.01 && Math.Abs(one.P1) < 0.01 && Math.Abs(one.P2) < 0.01 && Math.Abs(one.P5) < 0.01
                && Math.Abs(one.D1) < 0.01 && Math.Abs(one.D1P) < 0.01 && Math.Abs(one.D2) < 0.01 && Math.Abs(one.D5) < 0.01
                && Math.Abs(one.S1) < 0.01 && Math.Abs(one.S1P) < 0.01 && Math.Abs(one.S2) < 0.01 && Math.Abs(one.S5) < 0.01)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Prn == one.Prn)
                {
                    SbasObsev o = list[i];
                    o.L1 = MergeObs(o.L1, one.L1); o.L1P = MergeObs(o.L1P, one.L1P); o.L2 = MergeObs(o.L2, one.L2); o.L5 = MergeObs(o.L5, one.L5);
                    o.C1 = MergeObs(o.C1, one.C1); o.P1 = MergeObs(o.P1, one.P1); o.P2 = MergeObs(o.P2, one.P2); o.P5 = MergeObs(o.P5, one.P5);
                    o.D1 = MergeObs(o.D1, one.D1); o.D1P = MergeObs(o.D1P, one.D1P); o.D2 = MergeObs(o.D2, one.D2); o.D5 = MergeObs(o.D5, one.D5);
                    o.S1 = MergeObs(o.S1, one.S1); o.S1P = MergeObs(o.S1P, one.S1P); o.S2 = MergeObs(o.S2, one.S2); o.S5 = MergeObs(o.S5, one.S5);
                    return;
                }
            }

            list.Add(one);
        }

        private static void addObsevN(List<GlonassObsev> list, GlonassObsev one)
        {
            if (Math.Abs(one.L1) < 0.01 && Math.Abs(one.L1P) < 0.01 && Math.Abs(one.L2) < 0.01 && Math.Abs(one.L5) < 0.01 && Math.Abs(one.L8) < 0.01
                && Math.Abs(one.C1) < 0.01 && Math.Abs(one.P1) < 0.01 && Math.Abs(one.P2) < 0.01 && Math.Abs(one.P5) < 0.01 && Math.Abs(one.P8) < 0.01
                && Math.Abs(one.D1) < 0.01 && Math.Abs(one.D1P) < 0.01 && Math.Abs(one.D2) < 0.01 && Math.Abs(one.D5) < 0.01 && Math.Abs(one.D8) < 0.01
                && Math.Abs(one.S1) < 0.01 && Math.Abs(one.S1P) < 0.01 && Math.Abs(one.S2) < 0.01 && Math.Abs(one.S5) < 0.01 && Math.Abs(one.S8) < 0.01)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Prn == one.Prn)
                {
                    GlonassObsev o = list[i];
                    o.L1 = MergeObs(o.L1, one.L1); o.L1P = MergeObs(o.L1P, one.L1P); o.L2 = MergeObs(o.L2, one.L2); o.L5 = MergeObs(o.L5, one.L5); o.L8 = MergeObs(o.L8, one.L8);
                    o.C1 = MergeObs(o.C1, one.C1); o.P1 = MergeObs(o.P1, one.P1); o.P2 = MergeObs(o.P2, one.P2); o.P5 = MergeObs(o.P5, one.P5); o.P8 = MergeObs(o.P8, one.P8);
                    o.D1 = MergeObs(o.D1, one.D1); o.D1P = MergeObs(o.D1P, one.D1P); o.D2 = MergeObs(o.D2, one.D2); o.D5 = MergeObs(o.D5, one.D5); o.D8 = MergeObs(o.D8, one.D8);
                    o.S1 = MergeObs(o.S1, one.S1); o.S1P = MergeObs(o.S1P, one.S1P); o.S2 = MergeObs(o.S2, one.S2); o.S5 = MergeObs(o.S5, one.S5); o.S8 = MergeObs(o.S8, one.S8);
                    return;
                }
            }

            list.Add(one);
        }

        public EpochObserv[] GetGNSSEpochdatas()
        {
            // Snapshot, clear, then reset the flag, so each record is handed out exactly once.
            EpochObserv[] datas = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return datas;
        }

        public NavData[] GetGPSNdatas()
        {
            NavData[] datas = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return datas;
        }

        public GLONav[] GetGLONdatas()
        {
            GLONav[] datas = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return datas;
        }

        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] datas = CMPNavs.ToArray();
            CMPNavs.Clear();
            _bIs_BDSNavFinished = false;
            return datas;
        }

        public GALNav[] GetGALNdatas()
        {
            GALNav[] datas = GALNavs.ToArray();
            GALNavs.Clear();
            _bIs_GALNavFinished = false;
            return datas;
        }

        public NavData[] GetQZSNdatas()
        {
            NavData[] datas = QZSNavs.ToArray();
            QZSNavs.Clear();
            _bIs_QZSNavFinished = false;
            return datas;
        }

        public List<double[]> GetStationPosList()
        {
            // The new list copies references, so the returned arrays are the same arrays that were
            // in PosXYZList; clearing PosXYZList afterwards does not affect them.
            List<double[]> list = new List<double[]>(PosXYZList);
            PosXYZList.Clear();
            _bIs_1005Finished = false;
            return list;
        }

        public GPStime[] GetExEventTimeTag()
        {
            GPStime[] list = exEventTimeTag.ToArray();
            exEventTimeTag.Clear();
            _bIs_ExEventTimeTag_Finished = false;
            return list;
        }
    }
}
