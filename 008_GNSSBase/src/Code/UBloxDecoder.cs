/*
 * Collects bytes from a receiver stream, scans them for u-blox binary frames and passes recognised
 * payloads on for decoding. DecodeStream appends new bytes to listBuffer, calls Decode on a copy
 * and then drops the bytes Decode reports as consumed. The tail is kept, so a frame split across
 * reads can be completed on a later call. Decode looks for the 0xB5 0x62 sync pair, checks that
 * the whole frame is buffered and that its checksum matches, and handles class 0x02 payloads with
 * id 0x10 or 0x31, the latter going to DecodeUbxEph.decode. Callers drain results through the Get
 * methods, each of which also clears its status flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GNSSBase;
using GNSSBase.BaseCls;
namespace Code
{
    /// <summary>
    /// UBlox data Decoder  Hexagon G50参考数据格式
    /// </summary>
    public class UBloxDecoder
    {
        #region 变量
        /// <summary>
        /// Status flags, one per data kind; each Get method resets its own flag to false when it
        /// hands out data.
        /// </summary>
        public bool _bIs_1004Finished = false;
        public bool _bIs_1012Finished = false;
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_1005Finished = false;
        public bool _bIs_POSBLHFinished = false;
        public bool _bIs_ION_Finished = false;
        private int counter;

        #endregion

        #region 数据交换部分
        /// <summary>
        /// Returns the buffered ionosphere headers and empties the list, so each header is handed
        /// out only once.
        /// </summary>
        public NFileHeader[] GetIONdatas()
        {
            NFileHeader[] temp = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return temp;
        }
        public EpochObserv[] GetGNSSEpochdatas()
        {
            EpochObserv[] temp = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return temp;
        }
        /// <summary>
        /// Projects the Gps part of each buffered epoch; unlike GetGNSSEpochdatas, it leaves
        /// GNSSObservs unchanged.
        /// </summary>
        public Observ[] GetGPSOdatas()
        {
            List<Observ> clslist = new List<Observ>();
            for (int i = 0; i < GNSSObservs.Count; i++)
            {
                clslist.Add(GNSSObservs[i].Gps);
            }
            Observ[] temp = clslist.ToArray();
            clslist.Clear();
            _bIs_1004Finished = false;
            return temp;
        }

        /// <summary>
        /// Same projection for the Glo part, resetting the 1012 flag instead.
        /// </summary>
        public GloOneObserv[] GetGLOOdatas()
        {
            List<GloOneObserv> clslist = new List<GloOneObserv>();
            for (int i = 0; i < GNSSObservs.Count; i++)
            {
                clslist.Add(GNSSObservs[i].Glo);
            }
            GloOneObserv[] temp = clslist.ToArray();
            clslist.Clear();
            _bIs_1012Finished = false;
            return temp;
        }
        public NavData[] GetGPSNdatas()
        {
            NavData[] temp = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return temp;
        }
        public GLONav[] GetGLONdatas()
        {
            GLONav[] temp = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return temp;
        }

        /// <summary>
        /// Copies the list before clearing it, so the caller gets a list that later decoding does
        /// not change.
        /// </summary>
        public List<double[]> GetStationBLH()
        {
            List<double[]> temp = new List<double[]>(PosBLHlist);
            PosBLHlist.Clear();
            _bIs_POSBLHFinished = false;
            return temp;
        }
        #endregion

        /// <summary>
        /// 关键成员Posbih
        /// </summary>
        private List<double[]> PosBLHlist = new List<double[]>();
        /// <summary>
        /// 关键成员电离层数据
        /// </summary>
        private List<NFileHeader> IONs = new List<NFileHeader>();
        /// <summary>
        /// 关键成员观测值
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        /// <summary>
        /// 关键成员星历
        /// </summary>
        private List<NavData> GPSNavs = new List<NavData>();
        /// <summary>
        /// 关键成员GLO 星历
        /// </summary>
        private List<GLONav> GLONavs = new List<GLONav>();

        private EpochObserv GnssEpoch = new EpochObserv();
        /// <summary>
        /// Bytes received but not yet consumed by Decode; DecodeStream grows it and trims it from
        /// the front.
        /// </summary>
        public List<byte> listBuffer = new List<byte>();
        #region 解码器
        /// <summary>
        ///  解码器
        /// </summary>
        /// <param name="ReadByts">缓存</param>
        /// <param name="start">起始位置</param>
        /// <param name="length">长度</param>
        public void DecodeStream(byte[] ReadByts, int start, int length)
        {
            //把数据添加到缓存里 每次处理一帧数据
            for (int i = 0; i < length; i++)
            {
                listBuffer.Add(ReadByts[start + i]);
            }
            // Decode returns how many leading bytes can be discarded; removing only those keeps an
            // incomplete frame at the front for the next call.
            int use = Decode(listBuffer.ToArray());
            listBuffer.RemoveRange(0, use);
            // If the buffer still exceeds 6000 bytes after decoding, the oldest 3000 are dropped
            // so it cannot grow without bound.
            if (listBuffer.Count > 6000)
            {
                listBuffer.RemoveRange(0, 3000);
            }
        } 
        /// <summary>
        /// Same as the overload above but for a whole array; consumed bytes are removed one at a
        /// time from the front, with the same result as RemoveRange.
        /// </summary>
        public void DecodeStream(byte[] read)
        {
            //把数据添加到缓存里 每次处理一帧数据
            for (int i = 0; i < read.Length; i++)
            {
                listBuffer.Add(read[i]);
            }
            int use = Decode(listBuffer.ToArray());
            for(int i = 0; i < use; i++)
                listBuffer.RemoveAt(0);
            if (listBuffer.Count > 6000)
            {
                listBuffer.RemoveRange(0, 3000);
            }
        }
        #region Decode
        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="Buffer"></param>
        /// <returns></returns>
        public int Decode(byte[] Buffer)
        {
            // Scans each position that has at least 28 bytes after it for the sync pair. The class
            // is at +2, the id at +3 and the little-endian payload length at +4, so a full frame
            // is Msg_len + 8 bytes, including the two checksum bytes.
            int i = 0;

            for (i = 0; i < Buffer.Length - 28; i++)
            {
                if (Buffer[i] == 0xB5 && Buffer[i + 1] == 0x62)
                {
                    ushort Msg_class = Buffer[i + 2];
                    ushort Msg_id = Buffer[i + 3];
                    int Msg_len = BitConverter.ToUInt16(Buffer, i + 4);
                    // A handled frame that is not yet fully buffered is kept from its sync pair on.
                    if (Msg_class == 0x02 && (Msg_id == 0x10 || Msg_id == 0x31) && Buffer.Length - i <= Msg_len + 8)
                        return i;
                    // Buffer.Length - i > Msg_len + 8 ensures the whole frame is buffered before
                    // the checksum is read; e.g. a frame at i = 10 with Msg_len 104 needs a buffer
                    // of more than 122 bytes.
                    if (Msg_class == 0x02 && Msg_id == 0x10 && Buffer.Length - i > Msg_len + 8)
                    {
                        if (Msg_len >= 8 && ubloxchecksum(Buffer, i, Msg_len))
                        {
                            i += 6;
                            // i now points at the payload: four bytes of milliseconds, converted
                            // to seconds, then a signed 16-bit value and, at byte 6, a record
                            // count.
                            double Ex_time = BitConverter.ToInt32(Buffer, i) * 0.001;
                            double Ex_wn = BitConverter.ToInt16(Buffer, i + 4);
                            // The count is capped by how many 24-byte records fit after the 8-byte
                            // block header, so a 128-byte payload allows at most 5 records even if
                            // the count says 7.
                            int satNum = Math.Min((int)Buffer[i + 6], (Msg_len - 8) / 24);
                            i += 8;
                            for (int recordIndex = 0; recordIndex < satNum; recordIndex++)
                            {
                                // Each record is 24 bytes: two doubles, a float at +16 and a
                                // satellite number byte at +20.
                                int rec = i + recordIndex * 24;
                                double ObsTime = BitConverter.ToDouble(Buffer, rec);
                                double ObsPhase = BitConverter.ToDouble(Buffer, rec + 8);
                                float ObsStreng = BitConverter.ToSingle(Buffer, rec + 16);
                                int PrnValue = Buffer[rec + 20];
                            }
                        }
                    }
                    else if (Msg_class == 0x02 && Msg_id == 0x31 && Buffer.Length - i > Msg_len + 8 && ubloxchecksum(Buffer, i, Msg_len))
                    {
                        // Only payloads of at least 104 bytes are copied, since
                        // DecodeUbxEph.decode reads up to byte 103.
                        if(Msg_len != 8 && Msg_len >= 104)
                        {
                            i += 6;

                            byte[] payload = new byte[Msg_len];
                            Array.Copy(Buffer, i, payload, 0, Msg_len);
                            DecodeUbxEph.decode(payload);
                        }
                    }

                }
            }
            // The loop normally ends at Buffer.Length - 28, and one less than that is reported as
            // used, so the last 29 bytes stay buffered. For a 100-byte buffer with no frame, 71
            // bytes are dropped and 29 kept; buffers of 28 bytes or fewer return 0.
            return Math.Max(0, i - 1);
        }


        /// <summary>
        /// Computes the two-byte UBX checksum over class, id, length and payload, which is len + 4
        /// bytes starting at start + 2, with byte addition wrapping modulo 256. The sums are
        /// compared with the two bytes after the payload, at start + len + 6 and start + len + 7.
        /// </summary>
        public static bool ubloxchecksum(byte[] buff, int start, int len)
        {
            byte cka = 0, ckb = 0;
            for (int i = 0; i < len + 4; i++)
            {
                cka += buff[start + i + 2];
                ckb += cka;
            }
            return (cka == buff[start + len + 8 - 2] && ckb == buff[start + len + 8 - 1]);
        }
        #endregion
    }
    #endregion
}
