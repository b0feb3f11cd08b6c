/*
 * Turns a receiver byte stream into satellite ephemerides, ionosphere and UTC parameters,
 * per-epoch multi-system observations, IMU and GNSS navigation records, event times and
 * configuration records. DecodeStream appends each chunk to listBuffer and passes a copy to
 * Decode. Decode looks for two sync patterns, reads the header, checks the CRC-32 that follows the
 * payload, and parses the payload by message ID into one of the private lists, setting the
 * matching _bIs_..._Finished flag. Decode returns how many leading bytes may be dropped, so a
 * message whose tail has not arrived yet is kept for the next call. Consumers poll the flags and
 * call the Get methods, each of which returns the pending items, empties its list and clears its
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GNSSBase.BaseCls;

namespace GNSSBase.Decode
{
    public class HGDecoder
    {
        /// <summary>
        /// Observation epochs built by messages 140, 43 and 6005. Each element groups the
        /// observations of every system for one receiver time. GetGNSSEpochdatas drains it.
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        /// <summary>
        /// GPS ephemerides. They come from message 41 (raw subframes), from long-header messages
        /// 7/14 with PRN 1–32, and from short-header message 14 with PRN up to 160.
        /// </summary>
        private List<NavData> GPSNavs = new List<NavData>();
        /// <summary>
        /// BeiDou ephemerides. They come from long-header messages 1696, 1697, 2371, 2374, 2375,
        /// 1047, 3000 and 7/14 with PRN above 160, and from short-header messages 15 and 14 with
        /// PRN above 160. Several branches compare SigType or iL2 in their duplicate test, so one
        /// satellite and Toe can have more than one record here.
        /// </summary>
        private List<CMPNav> BeidouNavs = new List<CMPNav>();
        /// <summary>
        /// GLONASS ephemerides from long-header message 723 and short-header message 17. These
        /// branches append with no duplicate test, so a repeated broadcast gives repeated entries.
        /// </summary>
        private List<GLONav> GLONavs = new List<GLONav>();
        /// <summary>
        /// Galileo ephemerides from long-header message 1122 and short-header message 16.
        /// </summary>
        private List<GALNav> GALNavs = new List<GALNav>();
        /// <summary>
        /// QZSS ephemerides from long-header messages 7/14 with PRN 33 to 160. Their ulPRN is
        /// replaced by the satellite number returned by Constant.Sat2No.
        /// </summary>
        private List<NavData> QZSNavs = new List<NavData>();
        /// <summary>
        /// Records from message 10001. One is built only when the payload starts with the ASCII tag
        /// IMU and the block CRC matches.
        /// </summary>
        private List<ImuData> IMUData = new List<ImuData>();
        /// <summary>
        /// Position and velocity solutions. Message 10002 gives records with mode 0 and message
        /// 10003 gives records with mode 1.
        /// </summary>
        private List<GNSSNavData> GnssNavData = new List<GNSSNavData>();
        /// <summary>
        /// Event records from message 10004, built only when the payload starts with the tag EVENT.
        /// </summary>
        private List<EventData> EventData = new List<EventData>();
        /// <summary>
        /// Configuration records from message 10005 with tag CFG_UAV.
        /// </summary>
        private List<ConfigUav> UavData = new List<ConfigUav>();
        /// <summary>
        /// Configuration records from message 10006 with tag CFG_CMOS.
        /// </summary>
        private List<ConfigCmos> CmosData = new List<ConfigCmos>();
        /// <summary>
        /// Event time tags from long-header message 309. Each one combines the header week with the
        /// seconds and nanoseconds in the payload.
        /// </summary>
        private List<GPStime> exEventTimeTag = new List<GPStime>();
        /// <summary>
        /// Holds the most recently stored epoch. Decode assigns a new EpochObserv here before each
        /// append, so an epoch already queued in GNSSObservs is not changed by a later message.
        /// </summary>
        private EpochObserv GnssEpoch = new EpochObserv();
        List<double[]> PosXYZlist = new List<double[]>();
        /// <summary>
        /// Ionosphere and UTC records. They come from long-header message 8, and from short-header
        /// messages 8 and 19 once both halves have been seen.
        /// </summary>
        List<NFileHeader> IONs = new List<NFileHeader>();
        List<NFileHeader> IONs_GLO = new List<NFileHeader>();
        /// <summary>
        /// BeiDou ionosphere and UTC records. They come from long-header message 2010, and from
        /// short-header messages 4 and 2012 once both halves have been seen.
        /// </summary>
        List<NFileHeader> IONs_BDS = new List<NFileHeader>();
        List<NFileHeader> IONs_GAL = new List<NFileHeader>();
        List<NFileHeader> IONs_QZS = new List<NFileHeader>();
        /// <summary>
        /// Bytes received but not yet consumed. DecodeStream appends to it, removes the prefix that
        /// Decode reports as consumed, and drops the oldest 8000 bytes whenever more than 11000
        /// remain. This keeps its size bounded even when no valid message is found.
        /// </summary>
        public List<byte> listBuffer = new List<byte>(12000);

        /// <summary>
        /// Maps a GLONASS slot number to its frequency channel (the frequency field minus 7),
        /// learned from messages 723 and 17. The message 140 decoder looks here first and uses
        /// GloSatellite.GetChannel only for slots not yet seen. Entries are overwritten by newer
        /// ephemerides and never removed.
        /// </summary>
        private Dictionary<int, int> GLOChannelDic = new Dictionary<int, int>();
        /// <summary>
        /// Counts every sync pattern found, including headers later rejected for length or CRC. It
        /// is reset to 0 once it passes int.MaxValue - 5.
        /// </summary>
        public int numpackages;//已解码的数据包数
        /// <summary>
        /// Set to 1 by the observation decoders when BeiDou signal type 14 or 15 (B1_code) or type
        /// 16 or 17 (B3_code) appears. Nothing in this class sets them back to 0. Messages 43 and
        /// 6005 copy their current values into every CmpObsev they build.
        /// </summary>
        public int B1_code;
        public int B3_code;
        private int VER = 0;

        /// <summary>
        /// Subtracted from BeiDou PRNs above 160 to make them start at 1, so 175 becomes 15.
        /// Message 41 also uses this value as the bit position of its TGD field.
        /// </summary>
        const int DBS_PRN_PLUS = 160;
        const int GAL_PRN_PLUS = 80;
        const int SBS_PRN_PLUS = 120;
        const int QZS_PRN_PLUS = 120;

        public static double FCONST = -4.442807633e-10;
        /// <summary>
        /// Each TWOMn constant is 2 to the power -n, made by dividing an earlier one. For example,
        /// TWOM11 = 2^-5 / 64 = 2^-11, TWOM29 = 2^-23 / 64 = 2^-29, and TWOM55 = 2^-50 / 32 =
        /// 2^-55. Message 41 uses them to scale raw subframe integers.
        /// </summary>
        public static double TWOM5 = 0.03125;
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
        /// <summary>
        /// 0.25 × 2^-31 = 2^-33. This is the scale applied to the combined af0 word in message 41.
        /// </summary>
        public static double TWOM3125 = 0.25 * TWOM31;
        /// <summary>
        /// Each TWOPn constant is 2 to the power n, made by doubling from 2048 = 2^11.
        /// </summary>
        public static double TWOP11 = 2048.0;
        public static double TWOP12 = TWOP11 * 2.0;
        public static double TWOP14 = TWOP12 * 4.0;
        public static double TWOP16 = TWOP14 * 4.0;
        public static double TWOP12_INTEGER = 4096.0;
        public static double TWOP16_INTEGER = 65536.0;
        /// <summary>
        /// π × 2^-31 and π × 2^-43, the scales applied to the angle and angle-rate words decoded
        /// from message 41.
        /// </summary>
        public static double PITWOM31 = Math.PI * TWOM31;
        public static double PITWOM43 = Math.PI * TWOM43;
        public static double RootGM = 1.996498054094e+07;
        public static double OMEGA = 7.2921151467e-05;

        /// <summary>
        /// Decode sets each flag to true when it appends to the matching list, and the matching Get
        /// method clears it. A consumer can poll a flag to learn that new items are waiting.
        /// _bIs_1004Finished is the flag for observation epochs.
        /// </summary>
        public bool _bIs_1004Finished = false;
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_BDSNavFinished = false;
        public bool _bIs_GALNavFinished = false;
        public bool _bIs_QZSNavFinished = false;
        public bool _bIs_IMUDataFinished = false;
        public bool _bIs_GNSSDataFinished = false;
        public bool _bIs_EVENTDataFinished = false;
        public bool _bIs_UAVDataFinished = false;
        public bool _bIs_CMOSDataFinished = false;

        public void SetDecoderVer(int ver)
        {
            VER = ver;
        }

        /// <summary>
        /// Staging record for short-header messages. Message 8 writes the A0–A3 and B0–B3
        /// coefficients and message 19 writes the UTC terms and leap seconds. The record is
        /// appended to IONs only after both halves have arrived.
        /// </summary>
        private NFileHeader ion_temp;
        /// <summary>
        /// The same staging scheme for BeiDou. Short-header message 4 supplies A0–B3 and message
        /// 2012 supplies the UTC terms. The record goes to IONs_BDS once both have been seen.
        /// </summary>
        private NFileHeader bdion_temp;

        public bool _bIs_1005Finished = false;
        public bool _bIs_ION_Finished = false;
        /// <summary>
        /// These sub-flags record which half of a staged ionosphere/UTC pair has arrived. This
        /// class never clears them. So after both halves of a pair have been seen, every later
        /// message of either kind appends the staged record again, with its newest half.
        /// </summary>
        public bool _bIs_GPSSubION_Finished = false;
        public bool _bIs_GPSSubUTC_Finished = false;
        public bool _bIs_GLOSubION_Finished = false;
        public bool _bIs_GLOSubUTC_Finished = false;
        public bool _bIs_GALSubION_Finished = false;
        public bool _bIs_GALSubUTC_Finished = false;
        public bool _bIs_CMPSubION_Finished = false;
        public bool _bIs_CMPSubUTC_Finished = false;
        public bool _bIs_ION_GLO_Finished = false;
        public bool _bIs_ION_BDS_Finished = false;
        public bool _bIs_ION_GAL_Finished = false;
        public bool _bIs_ION_QZS_Finished = false;
        public bool _bIs_ExEventTimeTag_Finished = false;

        /// <summary>
        /// Set to 1 whenever Decode meets either sync pattern. This class never sets it back.
        /// </summary>
        public int decodeState = 0;

        /// <summary>
        /// Hands over all pending ionosphere records: copies the list to an array, empties it and
        /// clears the flag, so each record is returned once. Every Get method below follows this
        /// take-and-clear pattern for its own list.
        /// </summary>
        public NFileHeader[] GetIONdatas()
        {
            NFileHeader[] ion = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return ion;
        }
        public NFileHeader[] GetION_GLOdatas()
        {
            NFileHeader[] ion = IONs_GLO.ToArray();
            IONs_GLO.Clear();
            _bIs_ION_GLO_Finished = false;
            return ion;
        }
        public NFileHeader[] GetION_BDSdatas()
        {
            NFileHeader[] ion = IONs_BDS.ToArray();
            IONs_BDS.Clear();
            _bIs_ION_BDS_Finished = false;
            return ion;
        }
        public NFileHeader[] GetION_GALdatas()
        {
            NFileHeader[] ion = IONs_GAL.ToArray();
            IONs_GAL.Clear();
            _bIs_ION_GAL_Finished = false;
            return ion;
        }
        public NFileHeader[] GetION_QZSdatas()
        {
            NFileHeader[] ion = IONs_QZS.ToArray();
            IONs_QZS.Clear();
            _bIs_ION_QZS_Finished = false;
            return ion;
        }
        /// <summary>
        /// Returns and removes all queued observation epochs. The objects returned are the ones
        /// Decode built; later decoding creates new epoch objects and leaves these alone.
        /// </summary>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            EpochObserv[] ods = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return ods;
        }
        /// <summary>
        /// Returns and clears the pending GPS ephemerides. Decode's duplicate tests only look at
        /// records still in the list, so after this call a repeated broadcast of the same ephemeris
        /// is stored and returned again.
        /// </summary>
        public NavData[] GetGPSNdatas()
        {
            NavData[] nds = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return nds;
        }
        /// <summary>
        /// BeiDou counterpart of GetGPSNdatas. The array can hold several records for one satellite
        /// and Toe that differ in SigType or iL2.
        /// </summary>
        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] nds = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            _bIs_BDSNavFinished = false;
            return nds;
        }
        public GALNav[] GetGALNdatas()
        {
            GALNav[] nds = GALNavs.ToArray();
            GALNavs.Clear();
            _bIs_GALNavFinished = false;
            return nds;
        }
        /// <summary>
        /// Returns and clears the pending GLONASS ephemerides. Because Decode appends GLONASS
        /// records without a duplicate test, the array may contain repeats.
        /// </summary>
        public GLONav[] GetGLONdatas()
        {
            GLONav[] nds = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return nds;
        }
        public NavData[] GetQZSNdatas()
        {
            NavData[] nds = QZSNavs.ToArray();
            QZSNavs.Clear();
            _bIs_QZSNavFinished = false;
            return nds;
        }
        /// <summary>
        /// Unlike the other getters, this copies into a new List instead of an array, then empties
        /// PosXYZlist and clears _bIs_1005Finished.
        /// </summary>
        public List<double[]> GetStationPosList()
        {
            List<double[]> posXYZ = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return posXYZ;
        }
        /// <summary>
        /// A static field, so it sums the event time tags handed out by GetExEventTimeTag across
        /// every decoder instance.
        /// </summary>
        private static int total = 0;
        public GPStime[] GetExEventTimeTag()
        {
            GPStime[] ts = exEventTimeTag.ToArray();
            total += ts.Length;
            exEventTimeTag.Clear();
            _bIs_ExEventTimeTag_Finished = false;
            return ts;
        }
        /// <summary>
        /// Static count, incremented by Decode for each message 309 decoded by any instance.
        /// </summary>
        private static int total2 = 0;
        public ImuData[] GetIMUNdatas()
        {
            ImuData[] ds = IMUData.ToArray();
            IMUData.Clear();
            _bIs_IMUDataFinished = false;
            return ds;
        }
        public GNSSNavData[] GetGNSSNdatas()
        {
            GNSSNavData[] ds = GnssNavData.ToArray();
            GnssNavData.Clear();
            _bIs_GNSSDataFinished = false;
            return ds;
        }
        public EventData[] GetEVENTNdatas()
        {
            EventData[] ds = EventData.ToArray();
            EventData.Clear();
            _bIs_EVENTDataFinished = false;
            return ds;
        }
        public ConfigUav[] GetUAVNdatas()
        {
            ConfigUav[] ds = UavData.ToArray();
            UavData.Clear();
            _bIs_UAVDataFinished = false;
            return ds;
        }
        public ConfigCmos[] GetCMOSNdatas()
        {
            ConfigCmos[] ds = CmosData.ToArray();
            CmosData.Clear();
            _bIs_CMOSDataFinished = false;
            return ds;
        }

        /// <summary>
        /// Feeds length bytes of ReadByts, starting at start, into the decoder. The new bytes join
        /// whatever was left from earlier calls, so a message split across two reads is decoded
        /// once its tail arrives.
        /// </summary>
        public void DecodeStream(byte[] ReadByts, int start, int length)
        {
            byte[] readB = new byte[length];
            // Array.Copy throws if start + length goes past the end of ReadByts, before listBuffer
            // is changed.
            Array.Copy(ReadByts, start, readB, 0, length);
            listBuffer.AddRange(readB);
            // Decode scans a snapshot of the whole buffer, including bytes kept from earlier
            // calls. A fully decoded message is not met again, because the returned index lies
            // past its sync bytes. A message still waiting for its tail is re-examined from its
            // sync on every call.
            int indexEnd = Decode(listBuffer.ToArray());
            // Drops everything before the returned index. For example, if a message's payload ends
            // at index 328 and the parser consumed exactly messageLen bytes, indexEnd is 321. The
            // last 7 payload bytes and everything from the CRC onward stay in the buffer.
            listBuffer.RemoveRange(0, indexEnd);

            // If no message completes, Decode keeps returning an early index and the buffer grows.
            // Past 11000 bytes the oldest 8000 are discarded, which can also remove the start of a
            // message still being assembled.
            if (listBuffer.Count > 11000)
            {
                listBuffer.RemoveRange(0, 8000);
            }
        }

        /// <summary>
        /// Convenience overload that feeds the whole array.
        /// </summary>
        public void DecodeStream(byte[] read)
        {
            DecodeStream(read, 0, read.Length);
        }



        /// <summary>
        /// Converts a system code (bits 16–18 of the tracking status) and the receiver's PRN into
        /// the satellite number from Constant.Sat2No. GLONASS, SBAS and QZSS PRNs are rebased
        /// first: GLONASS 38 becomes slot 1, SBAS 120 becomes 1, and QZSS 193 becomes 1. A system
        /// code outside 0–5 leaves sat at 0, which the callers reject as an invalid satellite.
        /// </summary>
        private int changeUBPrn2SatNo(int sys, int prn)
        {
            int sat = 0;
            switch (sys)
            {
                case 0:
                    sat = Constant.Sat2No(SSys.GPS, prn); break;
                case 1:
                    sat = Constant.Sat2No(SSys.GLO, prn - 37); break;
                case 2:
                    sat = Constant.Sat2No(SSys.SBS, prn - 119); break;
                case 3:
                    sat = Constant.Sat2No(SSys.GAL, prn); break;
                case 4:
                    sat = Constant.Sat2No(SSys.CMP, prn); break;
                case 5:
                    sat = Constant.Sat2No(SSys.QZS, prn - 192); break;
            }
            return sat;
        }
        /// <summary>
        /// Scans Buffer for message headers, decodes every complete, CRC-valid message it
        /// recognises into the lists, and sets their flags. It returns the index before which
        /// DecodeStream may drop bytes. The result is 0 when no recognised message reached its CRC
        /// check, so nothing is discarded.
        /// </summary>
        public int Decode(byte[] Buffer)
        {
            // Index returned to the caller. Every branch that reaches its CRC check sets it to six
            // bytes before the cursor it leaves behind. Unrecognised IDs, and messages whose tail
            // has not arrived, leave it unchanged, so their bytes are kept.
            int cursurTmp1 = 0;
            // Stops 28 bytes before the end so that the long-header reads at cursor+3 through
            // cursor+25 stay inside the array. The loop variable is also the read position:
            // branches advance it through the payload, and the loop's increment then continues the
            // sync search from there.
            for (int cursor = 0; cursor < (Buffer.Length - 28); cursor++)
            {
                // Long-header sync. Header byte 3 is the header length, bytes 4–5 the message ID,
                // bytes 8–9 the payload length, byte 13 the value kept in pt, bytes 14–15 the
                // week, bytes 16–19 the milliseconds of week and bytes 24–25 a status word.
                // BitConverter reads them in machine byte order.
                if (Buffer[cursor] == 0XAA && Buffer[cursor + 1] == 0x44 && Buffer[cursor + 2] == 0x12)
                {
                    decodeState = 1;
                    //解包数量
                    ++numpackages;
                    // Sets the counter back to 0 a few steps short of int.MaxValue, so
                    // ++numpackages cannot overflow.
                    if (numpackages > int.MaxValue - 5)
                        numpackages = 0;

                    uint headerLen = Buffer[cursor + 3];
                    ushort messageID = (System.BitConverter.ToUInt16(Buffer, cursor + 4));
                    ushort messageLen = (System.BitConverter.ToUInt16(Buffer, cursor + 8));
                    // This continue runs before cursor moves past the header, so scanning resumes
                    // at the next byte and the rejected header is treated like any other byte.
                    if (messageLen > 10000) continue;//过滤长度
                    uint pt = Buffer[cursor + 13];
                    // Header week and milliseconds. Several branches below move WN by one week
                    // when an ephemeris time is more than half a week from tow. The observation
                    // branches use WN and MS as the epoch time.
                    uint WN = (System.BitConverter.ToUInt16(Buffer, cursor + 14));
                    uint MS = (System.BitConverter.ToUInt32(Buffer, cursor + 16));
                    uint RcvStatus = (System.BitConverter.ToUInt16(Buffer, cursor + 24));
                    // cursor now points at the first payload byte. The CRC covers the headerLen
                    // bytes before it plus messageLen payload bytes, and the 4-byte stored CRC
                    // sits at cursor + messageLen.
                    cursor += (int)headerLen;

                    // Messages 1696 and 1697 share one layout: a BeiDou ephemeris made of uint32
                    // and double fields in a fixed order.
                    if (messageID == 1696 || messageID == 1697)
                    {
                        // Waits for the whole payload plus 4 CRC bytes. If they have not all
                        // arrived, the branch is skipped and cursurTmp1 is left alone, so the
                        // message is tried again after more data is appended.
                        if (Buffer.Length - cursor < messageLen + 4)
                        {
                            continue;
                        }
                        // The stored CRC, read from the 4 bytes right after the payload, is
                        // compared with a CRC-32 computed over header plus payload.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            // On a CRC mismatch, cursor is set one byte before the payload start,
                            // so the loop increment resumes the sync search at the payload start.
                            // cursurTmp1 moves to 7 bytes before that point, letting DecodeStream
                            // drop the bad header. For example, a sync at 100 with a 28-byte
                            // header gives cursor 127 and cursurTmp1 121.
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        uint PRN = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        // The raw week is offset by 1356 and then passed through adjgpsweek. That
                        // moves it by whole 1024-week cycles to lie near the current week.
                        uint weekt = (System.BitConverter.ToUInt32(Buffer, cursor)) + 1356;
                        cursor += 4;

                        weekt = adjgpsweek(weekt);

                        // The double read here is stored unchanged as dSatPrec further down.
                        double AGPSCorrectionsRev = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        uint SatHealth = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double TGD = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double TGD2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        uint IODC = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint Toc = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        uint IODE = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint Toe = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Sqrt_A = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Ecc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaV = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Dlta_N = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double M0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaA = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double i = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IDOT = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // PRNs below 64 are used as they are, and PRNs above 160 are rebased by
                        // DBS_PRN_PLUS (175 becomes 15). A PRN from 64 to 160 drops the message:
                        // nothing is stored, and scanning resumes from the current read position
                        // as it would after a stored message.
                        CMPNav bds = new CMPNav();
                        if (PRN < 64)
                            bds.ulPRN = PRN;
                        else if (PRN > DBS_PRN_PLUS)
                            bds.ulPRN = PRN - DBS_PRN_PLUS;
                        else
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        bds.lToc = Toc;
                        bds.lWeek = weekt;
                        bds.dAf0 = Af0;
                        bds.dAf1 = Af1;
                        bds.dAf2 = Af2;
                        bds.iIODE = (int)IODE;
                        bds.dCrs = Crs;
                        bds.dDlta_N = Dlta_N;
                        bds.dM0 = M0;
                        bds.dCuc = Cuc;
                        bds.dE = Ecc;
                        bds.dCus = Cus;
                        bds.dSqr_A = Sqrt_A;
                        bds.lToe = Toe;
                        bds.dCic = Cic;
                        bds.dOmega = OmegaA;
                        bds.dCis = Cis;
                        bds.dI = i;
                        bds.dCrc = Crc;
                        bds.dW = OmegaV;
                        bds.dOmegaDot = OmegaDot;
                        bds.dIdot = IDOT;
                        bds.ulRefWeek = weekt;
                        bds.iSatHealth = (int)SatHealth;
                        bds.dTGD = TGD;
                        bds.dIODC = IODC;
                        bds.dTGD2 = TGD2;
                        bds.dSatPrec = AGPSCorrectionsRev;
                        bds.SigType = 0;
                        // referenceTime pairs the adjusted week with Toe in seconds of week.
                        GPStime referenceTime = new GPStime((int)bds.ulRefWeek, Toe);
                        bds.referenceTime = referenceTime;
                        // Duplicate test: a pending record with the same PRN, Toe, af0, M0, IDOT
                        // and SigType means this broadcast is already queued. Only records still
                        // in BeidouNavs are compared, so after GetCMPNdatas empties the list, the
                        // same ephemeris is accepted again.
                        bool isexist = false;
                        for (int j = 0; j < BeidouNavs.Count; j++)
                        {
                            if (BeidouNavs[j].ulPRN == bds.ulPRN && BeidouNavs[j].lToe == bds.lToe && BeidouNavs[j].dAf0 == bds.dAf0
                                && BeidouNavs[j].dM0 == bds.dM0 && BeidouNavs[j].dIdot == bds.dIdot && BeidouNavs[j].SigType == bds.SigType)
                            {
                                isexist = true;
                                break;
                            }
                        }
                        // A record whose header pt equals 20 is parsed and checked, then
                        // discarded. Every ephemeris and observation store in this method applies
                        // the same pt test. The ionosphere, IMU, GNSS solution, event,
                        // configuration and time-tag stores do not.
                        if (!isexist && pt != 20)
                        {
                            BeidouNavs.Add(bds);
                            _bIs_BDSNavFinished = true;
                        }
                        // After a successful parse, backing up one byte lets the loop increment
                        // land exactly where the parse stopped. If the parse consumed exactly
                        // messageLen bytes, that is the start of the CRC. cursurTmp1 then becomes
                        // 7 bytes before it, so DecodeStream keeps the CRC and everything after
                        // it.
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    // Messages 2371, 2374 and 2375 share one BeiDou layout, with fields in a
                    // different order from 1696/1697. It includes a packed health word, a
                    // semi-major-axis difference and its rate, and a mean-motion rate. The three
                    // differ in SigType (1, 2, 3) and in whether the slot after TGD is kept as
                    // TGD2.
                    if (messageID == 2371 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        uint PRN = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint weekt = (System.BitConverter.ToUInt32(Buffer, cursor)) + 1356;
                        cursor += 4;

                        weekt = adjgpsweek(weekt);

                        uint dateb = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        // dateb packs two fields. Bits 0–1 are kept as health, and bits 5–8 (mask
                        // 480 = 0x1E0) as SatN, which ranges 0–15. For example, dateb 0x61 gives
                        // health 1 and SatN 3.
                        uint SatHealth = dateb & 3;
                        uint SatN = (dateb & 480) >> 5;

                        uint IODE = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        // Toe, and further down IODC and Toc, arrive as uint32 and are widened to
                        // double.
                        double Toe = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint SatType = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        // DeltaA is not yet the full quantity. A reference value chosen by SatType
                        // is added to it below, before the square root is taken.
                        double DeltaA = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Adot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Dlta_N = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double DeltaNDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double M0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Ecc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaV = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaA = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double i = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IDOT = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IODC = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Toc = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double TGD = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double TGD2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double ISC1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // SatType 1 or 2 adds 42162200 to DeltaA, and SatType 3 adds 27906100. Any
                        // other SatType leaves DeltaA as read. dSqr_A is the square root of the
                        // resulting sum.
                        if (SatType == 1 || SatType == 2)
                            DeltaA += 42162200;
                        else if (SatType == 3)
                            DeltaA += 27906100;
                        CMPNav bds = new CMPNav();
                        bds.lToc = Toc;
                        bds.lWeek = weekt;
                        bds.ulPRN = PRN;
                        bds.dAf0 = Af0;
                        bds.dAf1 = Af1;
                        bds.dAf2 = Af2;
                        bds.iIODE = (int)IODE;
                        bds.dCrs = Crs;
                        bds.dDlta_N = Dlta_N;
                        bds.dM0 = M0;
                        bds.dCuc = Cuc;
                        bds.dE = Ecc;
                        bds.dCus = Cus;
                        bds.dSqr_A = Math.Sqrt(DeltaA);
                        bds.lToe = Toe;
                        bds.dCic = Cic;
                        bds.dOmega = OmegaA;
                        bds.dCis = Cis;
                        bds.dI = i;
                        bds.dCrc = Crc;
                        bds.dW = OmegaV;
                        bds.dOmegaDot = OmegaDot;
                        bds.dIdot = IDOT;
                        bds.ulRefWeek = weekt;
                        bds.iSatHealth = (int)SatHealth;
                        bds.dTGD = TGD;
                        bds.dTGD2 = TGD2;
                        bds.dIODC = IODC;
                        // SigType 1 marks records from 2371. The duplicate test compares it, so
                        // records for the same satellite and Toe from 1696/1697 (SigType 0), 2374
                        // (2) and 2375 (3) are all kept alongside.
                        bds.SigType = 1;
                        bds.Adot = Adot;
                        bds.deltnDot = DeltaNDot;
                        bds.ISC1 = ISC1;
                        // dSatPrec is derived from SatN and rounded to one decimal. For SatN up to
                        // 6 it is 2^(1 + SatN/2): SatN 0 gives 2.0, SatN 1 gives 2.8284, stored as
                        // 2.8, and SatN 6 gives 16.0. Above 6 it is 2^(SatN − 2): SatN 7 gives 32
                        // and SatN 15 gives 8192.
                        if (SatN <= 6)
                            bds.dSatPrec = Math.Round(Math.Pow(2, 1 + SatN / 2.0) * 10) / 10;
                        else
                            bds.dSatPrec = Math.Round(Math.Pow(2, (SatN - 2)) * 10) / 10;
                        GPStime referenceTime = new GPStime((int)bds.ulRefWeek, Toe);
                        bds.referenceTime = referenceTime;
                        bool isexist = false;
                        for (int j = 0; j < BeidouNavs.Count; j++)
                        {
                            if (BeidouNavs[j].ulPRN == bds.ulPRN && BeidouNavs[j].lToe == bds.lToe && BeidouNavs[j].dAf0 == bds.dAf0
                                && BeidouNavs[j].dM0 == bds.dM0 && BeidouNavs[j].dIdot == bds.dIdot && BeidouNavs[j].SigType == bds.SigType)
                            {
                                isexist = true;
                                break;
                            }
                        }
                        if (!isexist && pt != 20)
                        {
                            BeidouNavs.Add(bds);
                            _bIs_BDSNavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    // Same layout and processing as 2371, except that the 8 bytes after TGD are
                    // skipped instead of being read as TGD2. This branch does not assign dTGD2.
                    if (messageID == 2374 && Buffer.Length - cursor >= messageLen + 4)
                    {

                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        uint PRN = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint weekt = (System.BitConverter.ToUInt32(Buffer, cursor)) + 1356;
                        cursor += 4;

                        weekt = adjgpsweek(weekt);

                        uint dateb = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint SatHealth = dateb & 3;
                        uint SatN = (dateb & 480) >> 5;

                        uint IODE = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Toe = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint SatType = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double DeltaA = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Adot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Dlta_N = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double DeltaNDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double M0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Ecc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaV = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaA = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double i = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IDOT = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IODC = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Toc = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double TGD = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        // Skips the 8-byte slot that message 2371 reads as TGD2.
                        cursor += 8;

                        double ISC1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        if (SatType == 1 || SatType == 2)
                            DeltaA += 42162200;
                        else if (SatType == 3)
                            DeltaA += 27906100;
                        CMPNav bds = new CMPNav();
                        bds.lToc = Toc;
                        bds.lWeek = weekt;
                        bds.ulPRN = PRN;
                        bds.dAf0 = Af0;
                        bds.dAf1 = Af1;
                        bds.dAf2 = Af2;
                        bds.iIODE = (int)IODE;
                        bds.dCrs = Crs;
                        bds.dDlta_N = Dlta_N;
                        bds.dM0 = M0;
                        bds.dCuc = Cuc;
                        bds.dE = Ecc;
                        bds.dCus = Cus;
                        bds.dSqr_A = Math.Sqrt(DeltaA);
                        bds.lToe = Toe;
                        bds.dCic = Cic;
                        bds.dOmega = OmegaA;
                        bds.dCis = Cis;
                        bds.dI = i;
                        bds.dCrc = Crc;
                        bds.dW = OmegaV;
                        bds.dOmegaDot = OmegaDot;
                        bds.dIdot = IDOT;
                        bds.ulRefWeek = weekt;
                        bds.iSatHealth = (int)SatHealth;
                        bds.dTGD = TGD;
                        bds.dIODC = IODC;
                        // SigType 2 keeps records from 2374 apart from those of 2375 and 2371 in
                        // the duplicate test.
                        bds.SigType = 2;
                        bds.Adot = Adot;
                        bds.deltnDot = DeltaNDot;
                        bds.ISC1 = ISC1;
                        if (SatN <= 6)
                            bds.dSatPrec = Math.Round(Math.Pow(2, 1 + SatN / 2.0) * 10) / 10;
                        else
                            bds.dSatPrec = Math.Round(Math.Pow(2, (SatN - 2)) * 10) / 10;
                        GPStime referenceTime = new GPStime((int)bds.ulRefWeek, Toe);
                        bds.referenceTime = referenceTime;
                        bool isexist = false;
                        for (int j = 0; j < BeidouNavs.Count; j++)
                        {
                            if (BeidouNavs[j].ulPRN == bds.ulPRN && BeidouNavs[j].lToe == bds.lToe && BeidouNavs[j].dAf0 == bds.dAf0
                                && BeidouNavs[j].dM0 == bds.dM0 && BeidouNavs[j].dIdot == bds.dIdot && BeidouNavs[j].SigType == bds.SigType)
                            {
                                isexist = true;
                                break;
                            }
                        }
                        if (!isexist && pt != 20)
                        {
                            BeidouNavs.Add(bds);
                            _bIs_BDSNavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    // Same layout and processing as 2374. The only difference is that SigType is
                    // 3.
                    if (messageID == 2375 && Buffer.Length - cursor >= messageLen + 4)
                    {

                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        uint PRN = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint weekt = (System.BitConverter.ToUInt32(Buffer, cursor)) + 1356;
                        cursor += 4;

                        weekt = adjgpsweek(weekt);

                        uint dateb = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint SatHealth = dateb & 3;
                        uint SatN = (dateb & 480) >> 5;

                        uint IODE = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Toe = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint SatType = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double DeltaA = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Adot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Dlta_N = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double DeltaNDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double M0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Ecc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaV = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaA = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double i = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmegaDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IDOT = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IODC = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Toc = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double TGD = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        cursor += 8;

                        double ISC1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        if (SatType == 1 || SatType == 2)
                            DeltaA += 42162200;
                        else if (SatType == 3)
                            DeltaA += 27906100;
                        CMPNav bds = new CMPNav();
                        bds.lToc = Toc;
                        bds.lWeek = weekt;
                        bds.ulPRN = PRN;
                        bds.dAf0 = Af0;
                        bds.dAf1 = Af1;
                        bds.dAf2 = Af2;
                        bds.iIODE = (int)IODE;
                        bds.dCrs = Crs;
                        bds.dDlta_N = Dlta_N;
                        bds.dM0 = M0;
                        bds.dCuc = Cuc;
                        bds.dE = Ecc;
                        bds.dCus = Cus;
                        bds.dSqr_A = Math.Sqrt(DeltaA);
                        bds.lToe = Toe;
                        bds.dCic = Cic;
                        bds.dOmega = OmegaA;
                        bds.dCis = Cis;
                        bds.dI = i;
                        bds.dCrc = Crc;
                        bds.dW = OmegaV;
                        bds.dOmegaDot = OmegaDot;
                        bds.dIdot = IDOT;
                        bds.ulRefWeek = weekt;
                        bds.iSatHealth = (int)SatHealth;
                        bds.dTGD = TGD;
                        bds.dIODC = IODC;
                        // SigType 3 marks records from message 2375.
                        bds.SigType = 3;
                        bds.Adot = Adot;
                        bds.deltnDot = DeltaNDot;
                        bds.ISC1 = ISC1;
                        if (SatN <= 6)
                            bds.dSatPrec = Math.Round(Math.Pow(2, 1 + SatN / 2.0) * 10) / 10;
                        else
                            bds.dSatPrec = Math.Round(Math.Pow(2, (SatN - 2)) * 10) / 10;
                        GPStime referenceTime = new GPStime((int)bds.ulRefWeek, Toe);
                        bds.referenceTime = referenceTime;
                        bool isexist = false;
                        for (int j = 0; j < BeidouNavs.Count; j++)
                        {
                            if (BeidouNavs[j].ulPRN == bds.ulPRN && BeidouNavs[j].lToe == bds.lToe && BeidouNavs[j].dAf0 == bds.dAf0
                                && BeidouNavs[j].dM0 == bds.dM0 && BeidouNavs[j].dIdot == bds.dIdot && BeidouNavs[j].SigType == bds.SigType)
                            {
                                isexist = true;
                                break;
                            }
                        }
                        if (!isexist && pt != 20)
                        {
                            BeidouNavs.Add(bds);
                            _bIs_BDSNavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    // BeiDou ephemeris that starts with PRN, tow, health and IODE. Several 4-byte
                    // slots are skipped, and the semi-major axis A is read directly and
                    // square-rooted for dSqr_A.
                    if (messageID == 1047 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        uint Prn = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        double tow = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        uint Health = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint Iode = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        // Skips the 4 bytes between IODE and Week, and, two lines down, the 4
                        // bytes between Week and toe.
                        cursor += 4;
                        uint Week = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        cursor += 4;
                        double toe = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double dN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Mr = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double EccN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // If toe is more than half a week (302400 s) ahead of tow, WN is
                        // decremented. If tow leads by more than half a week, WN is incremented.
                        // For example, tow 1000 and toe 603000 give WN − 1 and tow 605800. This
                        // branch stores the payload Week in the record.
                        if (toe - tow > 302400)
                        {
                            WN--;
                            tow += 604800;
                        }
                        else if (tow - toe > 302400)
                        {
                            WN++;
                            tow -= 604800;
                        }
                        double OmN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double AngI = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double IDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Om0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double OmDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double IODC = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        double Toc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double tgd = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // A 232-byte payload has one extra 8-byte field between tgd and af0, which
                        // is skipped. Any other length is read without it.
                        if (messageLen == 232)
                        {
                            cursor += 8;
                        }
                        double Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // Skips 20 trailing bytes after af2, so the cursor ends after the last
                        // field this branch knows.
                        cursor += 4;
                        cursor += 8;
                        cursor += 8;
                        CMPNav nav = new CMPNav();
                        // Same PRN rebasing and rejection rule as for 1696/1697.
                        if (Prn < 64)
                            nav.ulPRN = Prn;
                        else if (Prn > DBS_PRN_PLUS)
                            nav.ulPRN = Prn - DBS_PRN_PLUS;
                        else
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        nav.lToc = Toc;
                        nav.lWeek = Week;
                        nav.dAf0 = Af0;
                        nav.dAf1 = Af1;
                        nav.dAf2 = Af2;
                        nav.iIODE = (int)Iode;
                        nav.dCrs = Crs;
                        nav.dDlta_N = dN;
                        nav.dM0 = Mr;
                        nav.dCuc = Cuc;
                        nav.dE = EccN;
                        nav.dCus = Cus;
                        nav.dSqr_A = Math.Sqrt(A);
                        nav.lToe = toe;
                        nav.dCic = Cic;
                        nav.dOmega = Om0;
                        nav.dCis = Cis;
                        nav.dI = AngI;
                        nav.dCrc = Crc;
                        nav.dW = OmN;
                        nav.dOmegaDot = OmDot;
                        nav.dIdot = IDot;
                        nav.ulRefWeek = Week;
                        nav.iSatHealth = (int)Health;
                        nav.dTGD = tgd;
                        nav.dIODC = IODC;
                        GPStime referenceTime = new GPStime((int)nav.ulRefWeek, toe);
                        nav.referenceTime = referenceTime;
                        bool isexist = false;
                        // This duplicate test omits SigType. The record counts as a copy of any
                        // pending record with the same PRN, Toe, af0, M0 and IDOT, whichever
                        // message produced that record.
                        for (int i = 0; i < BeidouNavs.Count; i++)
                        {
                            if (BeidouNavs[i].ulPRN == nav.ulPRN && BeidouNavs[i].lToe == nav.lToe
                                && BeidouNavs[i].dAf0 == nav.dAf0 && BeidouNavs[i].dM0 == nav.dM0
                                && BeidouNavs[i].dIdot == nav.dIdot)
                            {
                                isexist = true;
                                break;
                            }
                        }
                        if (!isexist && pt != 20)
                        {
                            BeidouNavs.Add(nav);
                            _bIs_BDSNavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    else if (messageID == 1122 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Galileo ephemeris that carries both F/NAV and I/NAV clock sets plus
                        // three per-signal health bytes. The two leading boolean words decide
                        // which clock set the record uses.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        uint Prn = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        // Any non-zero uint32 counts as true.
                        bool F_NAV = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        bool I_NAV = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        byte E1BHS = (Buffer[cursor]);
                        cursor += 1;
                        byte E5aHS = (Buffer[cursor]);
                        cursor += 1;
                        byte E5bHS = (Buffer[cursor]);
                        cursor += 1;
                        // Five padding bytes follow the three health bytes.
                        cursor += 1;
                        cursor += 1;
                        cursor += 1;
                        cursor += 1;
                        cursor += 1;
                        uint IODE = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint toe = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        // Compares toe with the header time in seconds (MS / 1000). For example,
                        // MS 5000 (5 s) and toe 600000 give 599995 > 302400, so WN drops by one
                        // week and MS grows by 604800000 ms. The adjusted WN becomes the record's
                        // week.
                        if (toe - MS / 1000.0 > 302400)
                        {
                            WN--;
                            MS += 604800000;
                        }
                        else if (MS / 1000.0 - toe > 302400)
                        {
                            WN++;
                            MS -= 604800000;
                        }
                        double RootSma = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Dlta_N = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double M0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double e = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double OmN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double i = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double IDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Om0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double OmDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // F/NAV and I/NAV each have their own Toc and af0–af2. Both sets are read,
                        // and one is chosen further down.
                        uint FNAV_Toc = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        double FNAV_Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double FNAV_Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double FNAV_Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        uint INAV_Toc = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        double INAV_Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double INAV_Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double INAV_Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double BGD1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double BGD2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // Skips 4 trailing bytes after BGD2.
                        cursor += 4;
                        // Only PRN 1–37 is stored; any other PRN is parsed and dropped.
                        if (Prn > 0 && Prn <= 37)
                        {
                            GALNav gal = new GALNav();
                            gal.ulPRN = Prn;
                            gal.lWeek = WN;
                            gal.ulRefWeek = WN;
                            gal.iIODE = (int)IODE;
                            // dTGD[0] and dTGD[1] take BGD1 and BGD2 in the order they were read.
                            gal.dTGD[0] = BGD1;
                            gal.dTGD[1] = BGD2;
                            gal.dCrs = Crs;
                            gal.dDlta_N = Dlta_N;
                            gal.dM0 = M0;
                            gal.dCuc = Cuc;
                            gal.dE = e;
                            gal.dCus = Cus;
                            gal.dSqr_A = RootSma;
                            gal.lToe = toe;
                            gal.dCic = Cic;
                            gal.dOmega = Om0;
                            gal.dCis = Cis;
                            gal.dI = i;
                            gal.dCrc = Crc;
                            gal.dW = OmN;
                            gal.dOmegaDot = OmDot;
                            gal.dIdot = IDot;
                            // dataSource is a bit set. F/NAV sets bits 8 and 1. I/NAV sets bit 9,
                            // plus bit 0 when the E1B health byte is non-zero and bit 2 when the
                            // E5b byte is non-zero. F/NAV wins when both flags are true, and with
                            // neither flag dataSource is not assigned.
                            if (F_NAV)
                            {
                                gal.dataSource = (1 << 8) | (1 << 1);//F/NAV
                            }
                            else if (I_NAV)
                            {
                                gal.dataSource = (1 << 9);//I/NAV
                                if (E1BHS != 0)
                                    gal.dataSource |= (1 << 0);
                                if (E5bHS != 0)
                                    gal.dataSource |= (1 << 2);
                            }
                            GPStime referenceTime = new GPStime((int)gal.ulRefWeek, toe);
                            gal.referenceTime = referenceTime;
                            // Clock terms and health follow the same choice. F/NAV uses its own
                            // terms and the E5a health byte. I/NAV uses its terms and the bitwise
                            // AND of the E1B and E5b bytes, so E1B 1 and E5b 3 give health 1.
                            if (F_NAV)
                            {
                                gal.dAf0 = FNAV_Af0;
                                gal.dAf1 = FNAV_Af1;
                                gal.dAf2 = FNAV_Af2;
                                gal.iSatHealth = Convert.ToInt32(E5aHS);
                                gal.lToc = FNAV_Toc;
                            }
                            else if (I_NAV)
                            {
                                gal.dAf0 = INAV_Af0;
                                gal.dAf1 = INAV_Af1;
                                gal.dAf2 = INAV_Af2;
                                gal.iSatHealth = Convert.ToInt32(E1BHS & E5bHS);
                                gal.lToc = INAV_Toc;
                            }
                            // The duplicate key is PRN, Toe, af0, M0 and IDOT. af0 comes from the
                            // chosen clock set, so F/NAV and I/NAV records for one Toe are both
                            // kept whenever their af0 values differ.
                            bool isexist = false;
                            for (int j = 0; j < GALNavs.Count; j++)
                            {
                                if (GALNavs[j].ulPRN == gal.ulPRN && GALNavs[j].lToe == gal.lToe
                                    && GALNavs[j].dAf0 == gal.dAf0 && GALNavs[j].dM0 == gal.dM0
                                    && GALNavs[j].dIdot == gal.dIdot)
                                {
                                    isexist = true;
                                    break;
                                }
                            }
                            if (!isexist && pt != 20)
                            {
                                GALNavs.Add(gal);
                                _bIs_GALNavFinished = true;
                            }
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    else if (messageID == 7 || messageID == 14)
                    {
                        // Messages 7 and 14 share a GPS-format layout that is also used for QZSS
                        // and BeiDou, split by PRN further down. The completeness check sits
                        // inside this branch; if the buffer is short, cursurTmp1 stays put and the
                        // message is tried again.
                        if (Buffer.Length - cursor >= messageLen + 4)
                        {
                            ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                            ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                            if (calValue != crcValue)
                            {
                                cursor--;
                                cursurTmp1 = Math.Max(0, cursor - 6);
                                continue;
                            }

                            uint Prn = (System.BitConverter.ToUInt32(Buffer, cursor));
                            cursor += 4;

                            double tow = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            uint Health = (System.BitConverter.ToUInt32(Buffer, cursor));
                            cursor += 4;

                            uint Iode = (System.BitConverter.ToUInt32(Buffer, cursor));
                            cursor += 4;

                            cursor += 4;

                            uint Week = (System.BitConverter.ToUInt32(Buffer, cursor));
                            cursor += 4;

                            cursor += 4;

                            double toe = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;
                            // Same half-week test as in message 1047. It moves the header week WN,
                            // not the payload Week.
                            if (toe - tow > 302400)
                            {
                                WN--;
                                tow += 604800;
                            }
                            else if (tow - toe > 302400)
                            {
                                WN++;
                                tow -= 604800;
                            }
                            // Restores a payload week that has lost whole 1024-week cycles. If WN
                            // exceeds Week by an exact multiple of 1024, WN is used. For example,
                            // Week 1208 with WN 2232 differ by 1024, so Week becomes 2232. Any
                            // other gap leaves Week as read.
                            if (WN > Week && (WN - Week) % 1024 == 0)
                                Week = WN;

                            double A = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double dN = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Mr = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double EccN = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double OmN = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double AngI = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double IDot = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Om0 = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double OmDot = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double IODC = (System.BitConverter.ToUInt32(Buffer, cursor));
                            cursor += 4;

                            double Toc = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double tgd = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            double Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            // Skips 4 and then 8 bytes before the ura double.
                            cursor += 4;

                            cursor += 8;

                            double ura = (System.BitConverter.ToDouble(Buffer, cursor));
                            cursor += 8;

                            // PRN 1–160 becomes a NavData: GPS for 1–32, QZSS for 33–160. Above
                            // 160 the record becomes BeiDou, with the PRN reduced by 160.
                            if (Prn <= 160)
                            {
                                NavData nav = new NavData();
                                nav.ulPRN = Prn;
                                nav.lToc = Toc;
                                nav.lWeek = Week;
                                nav.dAf0 = Af0;
                                nav.dAf1 = Af1;
                                nav.dAf2 = Af2;
                                nav.iIODE = (int)Iode;
                                nav.dCrs = Crs;
                                nav.dDlta_N = dN;
                                nav.dM0 = Mr;
                                nav.dCuc = Cuc;
                                nav.dE = EccN;
                                nav.dCus = Cus;
                                nav.dSqr_A = Math.Sqrt(A);
                                nav.lToe = toe;
                                nav.dCic = Cic;
                                nav.dOmega = Om0;
                                nav.dCis = Cis;
                                nav.dI = AngI;
                                nav.dCrc = Crc;
                                nav.dW = OmN;
                                nav.dOmegaDot = OmDot;
                                nav.ulRefWeek = Week;
                                nav.dIdot = IDot;
                                nav.iSatHealth = (int)Health;
                                nav.dTGD = tgd;
                                nav.dIODC = IODC;
                                GPStime referenceTime = new GPStime((int)nav.ulRefWeek, toe);
                                nav.referenceTime = referenceTime;
                                // dSatPrec is the square root of ura, so ura 4.0 gives 2.0.
                                nav.dSatPrec = Math.Sqrt(ura);
                                bool isexist = false;
                                if (Prn <= 32)
                                {
                                    for (int i = 0; i < GPSNavs.Count; i++)
                                    {
                                        if (GPSNavs[i].ulPRN == nav.ulPRN && GPSNavs[i].lToe == nav.lToe
                                            && GPSNavs[i].dAf0 == nav.dAf0 && GPSNavs[i].dM0 == nav.dM0
                                            && GPSNavs[i].dIdot == nav.dIdot)
                                        {
                                            isexist = true;
                                            break;
                                        }
                                    }
                                    if (!isexist && pt != 20)
                                    {
                                        GPSNavs.Add(nav);
                                        _bIs_GPSNavFinished = true;
                                    }
                                }
                                else
                                {
                                    // QZSS PRNs are reduced by 32 before conversion, so PRN 33
                                    // becomes QZSS 1. ulPRN then holds the Sat2No number, and the
                                    // QZS duplicate test compares that number.
                                    nav.ulPRN = (ulong)Constant.Sat2No(SSys.QZS, (int)nav.ulPRN - 32);
                                    for (int i = 0; i < QZSNavs.Count; i++)
                                    {
                                        if (QZSNavs[i].ulPRN == nav.ulPRN && QZSNavs[i].lToe == nav.lToe
                                           && QZSNavs[i].dAf0 == nav.dAf0 && QZSNavs[i].dM0 == nav.dM0
                                           && QZSNavs[i].dIdot == nav.dIdot)
                                        {
                                            isexist = true;
                                            break;
                                        }
                                    }
                                    if (!isexist && pt != 20)
                                    {
                                        QZSNavs.Add(nav);
                                        _bIs_QZSNavFinished = true;
                                    }
                                }
                            }
                            else
                            {
                                // BeiDou path of the same message. It uses PRN − 160 and does not
                                // set dSatPrec.
                                CMPNav bds = new CMPNav();
                                bds.lToc = Toc;
                                bds.lWeek = Week;
                                bds.ulPRN = Prn - 160;
                                bds.dAf0 = Af0;
                                bds.dAf1 = Af1;
                                bds.dAf2 = Af2;
                                bds.iIODE = (int)Iode;
                                bds.dCrs = Crs;
                                bds.dDlta_N = dN;
                                bds.dM0 = Mr;
                                bds.dCuc = Cuc;
                                bds.dE = EccN;
                                bds.dCus = Cus;
                                bds.dSqr_A = Math.Sqrt(A);
                                bds.lToe = toe;
                                bds.dCic = Cic;
                                bds.dOmega = Om0;
                                bds.dCis = Cis;
                                bds.dI = AngI;
                                bds.dCrc = Crc;
                                bds.dW = OmN;
                                bds.dOmegaDot = OmDot;
                                bds.dIdot = IDot;
                                bds.ulRefWeek = Week;
                                bds.iSatHealth = (int)Health;
                                bds.dTGD = tgd;
                                bds.dIODC = IODC;
                                GPStime referenceTime = new GPStime((int)bds.ulRefWeek, toe);
                                bds.referenceTime = referenceTime;
                                bool isexist = false;
                                for (int i = 0; i < BeidouNavs.Count; i++)
                                {
                                    if (BeidouNavs[i].ulPRN == bds.ulPRN && BeidouNavs[i].lToe == bds.lToe
                                        && BeidouNavs[i].dAf0 == bds.dAf0 && BeidouNavs[i].dM0 == bds.dM0
                                        && BeidouNavs[i].dIdot == bds.dIdot)
                                    {
                                        isexist = true;
                                        break;
                                    }
                                }
                                if (!isexist && pt != 20)
                                {
                                    BeidouNavs.Add(bds);
                                    _bIs_BDSNavFinished = true;
                                }
                            }
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                        }

                    }
                    // GPS ephemeris delivered as three raw 30-byte subframes. Fields are cut out
                    // bit by bit, scaled with the TWOM constants, and passed through GpsSat to
                    // form the stored NavData.
                    if (messageID == 41 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        uint Prn = (System.BitConverter.ToUInt32(Buffer, cursor));
                        uint Wn = (System.BitConverter.ToUInt32(Buffer, cursor + 4));
                        // Same 1024-week restoration as in messages 7/14, applied here to the
                        // payload week Wn.
                        if (WN > Wn && (WN - Wn) % 1024 == 0)
                            Wn = WN;
                        uint tk = (System.BitConverter.ToUInt32(Buffer, cursor + 8));

                        int i, j;
                        // Will hold 24 three-byte words: the eight data words of each subframe in
                        // order, after the first two words of every subframe are dropped.
                        byte[,] Raw_Ephemeris = new byte[24, 3];
                        cursor += 12;
                        byte[] Raw_Str1 = new byte[30];
                        byte[] Raw_Str2 = new byte[30];
                        byte[] Raw_Str3 = new byte[30];
                        // The same 90 bytes are copied as three 30-byte strings for bit-level
                        // reads. Each string holds ten 3-byte words.
                        Array.Copy(Buffer, cursor, Raw_Str1, 0, 30);
                        Array.Copy(Buffer, cursor + 30, Raw_Str2, 0, 30);
                        Array.Copy(Buffer, cursor + 60, Raw_Str3, 0, 30);
                        List<byte[]> Raw_Strn = new List<byte[]>();
                        Raw_Strn.Add(Raw_Str1);
                        Raw_Strn.Add(Raw_Str2);
                        Raw_Strn.Add(Raw_Str3);
                        int IODE = 0;
                        int IODC = 0;
                        uint URA = 0;
                        double TGD = 0;
                        for (int k = 0; k < Raw_Strn.Count; k++)
                        {
                            // Each string is classified by the 3-bit subframe ID at bit 43, so the
                            // three strings may arrive in any order. ID 2 supplies IODE from the 8
                            // bits at bit 48. IDs other than 1 and 2 contribute nothing here.
                            int SubFrameID = (int)GetBitUInt64(Raw_Strn[k], 43, 3);
                            if (SubFrameID == 2)
                                IODE = (int)GetBitUInt64(Raw_Strn[k], 48, 8);
                            if (SubFrameID == 1)
                            {
                                // From subframe 1, TGD is the 8 signed bits at bit 160 scaled by
                                // 2^-31. IODC joins 2 high bits at bit 70 with 8 low bits at bit
                                // 168, so High 1 and Low 42 give 298. URA is the 4 bits at bit 60.
                                TGD = GetBitInt64(Raw_Strn[k], DBS_PRN_PLUS, 8) * TWOM31;
                                uint High = (uint)GetBitUInt64(Raw_Strn[k], 70, 2);
                                uint Low = (uint)GetBitUInt64(Raw_Strn[k], 168, 8);
                                IODC = ((int)High << 8) + (int)Low;
                                URA = (uint)GetBitUInt64(Raw_Strn[k], 60, 4);
                            }
                        }

                        // Copies words into Raw_Ephemeris. Word i is in subframe s = i / 10 at
                        // position w = i % 10 and is stored in row 8·s + w − 2, so row 15 comes
                        // from i = 19, the last word of the second subframe. The cursor advances 3
                        // bytes per word, 90 bytes in total.
                        j = 0;
                        for (i = 0; i < 30; i++)
                        {
                            // Words 0 and 1 of each subframe are stepped over and not copied.
                            if ((i % 10) < 2)
                            {
                                cursor += 3;
                                continue;
                            }
                            for (int k = 0; k < 3; k++)
                            {
                                Raw_Ephemeris[j, k] = Buffer[cursor];
                                cursor++;
                            }
                            j++;
                        }
                        ushort wt1 = 0;
                        ushort wt2 = 0;
                        int Health;
                        double m0, roota, deltan, ecc, omg0, omg, i0, omgd, idot, cic, cis, crc, crs, cuc, cus, af0, af1, af2, toe, toc;
                        // toe is the 16-bit word from row 15 scaled by 16 s, so 7200 gives 115200
                        // s.
                        MACRO_MAKE_EPH_WORD(ref wt1, 15, 0, 15, 1, Raw_Ephemeris);
                        toe = (uint)(wt1 * 16);

                        // M0 joins a high half (row 9 byte 2, row 10 byte 0) with a low half (row
                        // 10 bytes 1–2). wt1 is promoted to int before the shift, so a high half
                        // of 0x8000 or more gives a negative 32-bit value and a signed result. The
                        // result is scaled by π·2^-31.
                        MACRO_MAKE_EPH_WORD(ref wt1, 09, 2, 10, 0, Raw_Ephemeris);
                        MACRO_MAKE_EPH_WORD(ref wt2, 10, 1, 10, 2, Raw_Ephemeris);
                        m0 = ((wt1 << 16) | wt2) * PITWOM31;

                        // Δn is a signed 16-bit word scaled by π·2^-43.
                        MACRO_MAKE_EPH_WORD(ref wt1, 09, 0, 09, 1, Raw_Ephemeris);
                        deltan = ((short)wt1) * PITWOM43;

                        // Eccentricity is cast to uint before the shift, so its 32 bits are read
                        // as unsigned. It is scaled by 2^-33.
                        MACRO_MAKE_EPH_WORD(ref wt1, 11, 2, 12, 0, Raw_Ephemeris);
                        MACRO_MAKE_EPH_WORD(ref wt2, 12, 1, 12, 2, Raw_Ephemeris);
                        ecc = (((uint)wt1 << 16) | wt2) * TWOM33;

                        // √A is also read as unsigned 32 bits, scaled by 2^-19.
                        MACRO_MAKE_EPH_WORD(ref wt1, 13, 2, 14, 0, Raw_Ephemeris);
                        MACRO_MAKE_EPH_WORD(ref wt2, 14, 1, 14, 2, Raw_Ephemeris);
                        roota = (((uint)wt1 << 16) | wt2) * TWOM19;

                        // The second call overwrites wt1, so only row 0 bytes 1 and 2 matter.
                        // Health is bits 2–7 of that word: wt1 0x0084 gives (0x84 >> 2) & 0x3F =
                        // 33.
                        MACRO_MAKE_EPH_WORD(ref wt1, 00, 0, 00, 1, Raw_Ephemeris);
                        MACRO_MAKE_EPH_WORD(ref wt1, 00, 1, 00, 2, Raw_Ephemeris);
                        Health = (wt1 >> 2) & 0x3F;
                        // A raw health of 32 is stored as −1.
                        if (Health == 32)
                            Health = -1;

                        // Ω0 is signed through int promotion, like M0, and scaled by π·2^-31.
                        MACRO_MAKE_EPH_WORD(ref wt1, 16, 2, 17, 0, Raw_Ephemeris);
                        MACRO_MAKE_EPH_WORD(ref wt2, 17, 1, 17, 2, Raw_Ephemeris);
                        omg0 = ((wt1 << 16) | wt2) * PITWOM31;

                        // i0 is read unsigned through the uint cast and scaled by π·2^-31.
                        MACRO_MAKE_EPH_WORD(ref wt1, 18, 2, 19, 0, Raw_Ephemeris);
                        MACRO_MAKE_EPH_WORD(ref wt2, 19, 1, 19, 2, Raw_Ephemeris);
                        i0 = (((uint)wt1 << 16) | wt2) * PITWOM31;

                        // ω is signed, like M0, with the same π·2^-31 scale.
                        MACRO_MAKE_EPH_WORD(ref wt1, 20, 2, 21, 0, Raw_Ephemeris);
                        MACRO_MAKE_EPH_WORD(ref wt2, 21, 1, 21, 2, Raw_Ephemeris);
                        omg = ((wt1 << 16) | wt2) * PITWOM31;

                        // Ω-dot has 24 bits. Row 22 byte 0 is sign-extended to 16 bits by
                        // MACRO_SET_UPPER and shifted above the low word, so the combined int
                        // carries the sign. It is scaled by π·2^-43.
                        wt1 = Raw_Ephemeris[22, 0];
                        MACRO_SET_UPPER(ref wt1);
                        MACRO_MAKE_EPH_WORD(ref wt2, 22, 1, 22, 2, Raw_Ephemeris);
                        omgd = (wt1 << 16 | wt2) * PITWOM43;
                        // IDOT takes 14 bits that sit above two low bits, which are shifted out.
                        MACRO_MAKE_EPH_WORD(ref wt1, 23, 1, 23, 2, Raw_Ephemeris);
                        wt1 = (ushort)(wt1 >> 2); // To shift out WS and WB
                        if ((wt1 & 8192) != 0) // Is negative (check value's 14th bit)
                            wt1 = (ushort)(wt1 | 49152); // Sign extend with 1s the upper 2 bits
                        idot = (short)wt1 * PITWOM43;

                        // The harmonic terms are signed 16-bit words. Cuc, Cus, Cic and Cis are
                        // scaled by 2^-29, and Crc and Crs by 2^-5.
                        MACRO_MAKE_EPH_WORD(ref wt1, 11, 0, 11, 1, Raw_Ephemeris);
                        cuc = ((short)wt1) * TWOM29;

                        MACRO_MAKE_EPH_WORD(ref wt1, 13, 0, 13, 1, Raw_Ephemeris);
                        cus = ((short)wt1) * TWOM29;

                        MACRO_MAKE_EPH_WORD(ref wt1, 20, 0, 20, 1, Raw_Ephemeris);
                        crc = ((short)wt1) * TWOM5;

                        MACRO_MAKE_EPH_WORD(ref wt1, 08, 1, 08, 2, Raw_Ephemeris);
                        crs = ((short)wt1) * TWOM5;

                        MACRO_MAKE_EPH_WORD(ref wt1, 16, 0, 16, 1, Raw_Ephemeris);
                        cic = ((short)wt1) * TWOM29;

                        MACRO_MAKE_EPH_WORD(ref wt1, 18, 0, 18, 1, Raw_Ephemeris);
                        cis = ((short)wt1) * TWOM29;

                        // toc is a 16-bit word scaled by 16 s.
                        MACRO_MAKE_EPH_WORD(ref wt1, 05, 1, 05, 2, Raw_Ephemeris);
                        double lAf2Base2 = 16;
                        toc = wt1 * lAf2Base2;

                        // af2 is one byte sign-extended to 16 bits and scaled by 2^-55. For
                        // example, 0xFE becomes −2, so af2 = −2·2^-55.
                        wt1 = Raw_Ephemeris[6, 0];
                        MACRO_SET_UPPER(ref wt1);
                        af2 = ((short)wt1) * TWOM55;

                        // af1 is a signed 16-bit word scaled by 2^-43.
                        MACRO_MAKE_EPH_WORD(ref wt1, 6, 1, 6, 2, Raw_Ephemeris);
                        af1 = ((short)wt1) * TWOM43;

                        // af0 puts 8 sign-extended bits from row 7 byte 0 above a 16-bit word
                        // whose lowest 2 bits are cleared. The result is scaled by 2^-33.
                        wt1 = Raw_Ephemeris[7, 0];
                        MACRO_SET_UPPER(ref wt1);
                        MACRO_MAKE_EPH_WORD(ref wt2, 7, 1, 7, 2, Raw_Ephemeris);
                        wt2 = (ushort)(wt2 & 0xfffc); // Zero out Code on L2 flag and 1 unknown bit
                        af0 = (wt1 << 16 | wt2) * TWOM3125;

                        // GpsSat collects the decoded values, and its GetNavData produces the
                        // NavData stored in GPSNavs.
                        GpsSat nav = new GpsSat();
                        nav.Prn = (short)Prn;
                        nav.Clockd = af0;
                        nav.Clockv = af1;
                        nav.Clocka = af2;
                        nav.IODE = IODE;
                        nav.Crs = crs;
                        nav.deltan = deltan;
                        nav.M0 = m0;
                        nav.Cuc = cuc;
                        nav.E = ecc;
                        nav.Cus = cus;
                        nav.sA = roota;
                        nav.TOE = toe;
                        nav.Cic = cic;
                        nav.Omega = omg0;
                        nav.Cis = cis;
                        nav.I0 = i0;
                        nav.Crc = crc;
                        nav.W = omg;
                        nav.Omegadot = omgd;
                        nav.Idot = idot;
                        nav.GpsWeek = Wn;
                        nav.SateHealth = Health;
                        nav.SateN = Constant.uravalue((int)URA);
                        nav.TGD = TGD;
                        nav.IODC = IODC;
                        // The toc seconds, with week Wn, become a GPStime whose datetime is stored
                        // in TOC.
                        GPStime gpstime = new GPStime();
                        gpstime.Week = (int)Wn;
                        gpstime.Second = toc;
                        nav.TOC = gpstime.datetime;
                        // Here the duplicate key is only PRN and toe.
                        bool isexist = false;
                        for (i = 0; i < GPSNavs.Count; i++)
                        {
                            if ((int)GPSNavs[i].ulPRN == nav.Prn && GPSNavs[i].lToe == nav.TOE)
                            {
                                isexist = true;
                                break;
                            }
                        }
                        // Stored only when |PRN| ≤ 32 and pt is not 20.
                        if (!isexist && Math.Abs(nav.Prn) <= 32 && pt != 20)
                        {
                            GPSNavs.Add(nav.GetNavData());
                            _bIs_GPSNavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    else if (messageID == 723 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // GLONASS ephemeris. It carries position, velocity and acceleration as
                        // doubles, clock terms, status words, and times derived from a week/tow
                        // pair.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        // SatelliteID is reduced by 37 further down to give the slot number.
                        int SatelliteID = System.BitConverter.ToInt16(Buffer, cursor);
                        cursor += 2;

                        int glonassfrequency = (System.BitConverter.ToInt16(Buffer, cursor));//频道号
                        cursor += 2;

                        byte almreferencetime = (Buffer[cursor]);
                        cursor += 1;
                        cursor += 1;

                        int weeknumber = System.BitConverter.ToInt16(Buffer, cursor);
                        cursor += 2;

                        // tow arrives in milliseconds and is converted to seconds.
                        double almreferencetimetow = (System.BitConverter.ToUInt32(Buffer, cursor)) / 1000.0;
                        cursor += 4;

                        ulong deltautoffsetsconst = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;
                        // The offset field is replaced by 10800 minus its value, so 10782 becomes
                        // 18. The result is subtracted from the week/tow time to form
                        // referenceTime, and it is also stored as leapseconds.
                        deltautoffsetsconst = 10800 - deltautoffsetsconst;

                        // Skips 2, 1, 1 and 4 bytes before the health word.
                        cursor += 2;

                        cursor += 1;
                        cursor += 1;

                        cursor += 4;

                        uint health = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;

                        double kp_x_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double kp_y_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double kp_z_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_x_vel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_y_vel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_z_vel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_x_accel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_y_accel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_z_accel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double tau_n_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        // Skips the 8 bytes between tau_n_n and gamma_n.
                        cursor += 8;

                        double gamma_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        //Tk
                        ulong Tk = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;

                        // Skips 8 bytes between Tk and ST.
                        cursor += 4;

                        cursor += 4;

                        ulong ST = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;
                        uint Flags = System.BitConverter.ToUInt32(Buffer, cursor);
                        GLONav nav = new GLONav();
                        // referenceTime is week/tow minus the derived offset in seconds.
                        // Constant.GetTKFromUTC then computes Tb from it.
                        nav.referenceTime = new GPStime(weeknumber, almreferencetimetow) - deltautoffsetsconst;
                        // Slot = SatelliteID − 37, so 38 gives 1. A slot of 0 or below is not
                        // stored.
                        nav.prn = SatelliteID - 37;
                        nav.Tb = Constant.GetTKFromUTC(nav.referenceTime);
                        if (nav.prn > 0 && pt != 20)
                        {
                            nav.leapseconds = (int)deltautoffsetsconst;
                            // TauN is stored with its sign flipped.
                            nav.TauN = -tau_n_n;
                            nav.GammaN = gamma_n;
                            nav.Tk = Tk;
                            // Position, velocity and acceleration are divided by 1000 before they
                            // are stored.
                            nav.x = kp_x_n / 1000;
                            nav.u = ecef_x_vel_n / 1000;
                            nav.xls = ecef_x_accel_n / 1000;
                            nav.status = (int)health;
                            nav.y = kp_y_n / 1000;
                            nav.v = ecef_y_vel_n / 1000;
                            nav.yls = ecef_y_accel_n / 1000;
                            // Channel = frequency field − 7, so 10 gives 3. The channel is also
                            // written to GLOChannelDic for the observation decoder.
                            nav.channel = glonassfrequency - 7;
                            nav.z = kp_z_n / 1000;
                            nav.w = ecef_z_vel_n / 1000;
                            nav.zls = ecef_z_accel_n / 1000;
                            nav.rundays = (int)ST;
                            GLOChannelDic[nav.prn] = nav.channel;
                            // No duplicate test: each valid message is appended.
                            GLONavs.Add(nav);
                            _bIs_GLONavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    else if (messageID == 8 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Long-header message 8 delivers a full ionosphere/UTC set in one payload.
                        // Of its fields, the eight coefficients, UTC_A0, UTC_A1 and the leap
                        // seconds are kept; the other fields are read and discarded.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        double A0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A3 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B3 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        uint FMA_GLO = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint FMA_GLO_2 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        double UTC_A0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double UTC_A1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        uint FMA_GLO_3 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint FMA_GLO_4 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        int LeapSeconds = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;
                        int FMA_GLO_6 = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;
                        double FMA_GLO_7 = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        NFileHeader ion;
                        ion = new NFileHeader();
                        ion.A0 = A0;
                        ion.A1 = A1;
                        ion.A2 = A2;
                        ion.A3 = A3;
                        ion.B0 = B0;
                        ion.B1 = B1;
                        ion.B2 = B2;
                        ion.B3 = B3;
                        ion.UTC_A0 = UTC_A0;
                        ion.UTC_A1 = UTC_A1;
                        ion.LeapSeconds = LeapSeconds;
                        // Stored without the pt test used by the ephemeris branches. There is no
                        // duplicate test either.
                        _bIs_ION_Finished = true;
                        IONs.Add(ion);
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    else if (messageID == 2010 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Message 2010 has the same layout as long-header message 8 and feeds
                        // IONs_BDS instead.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        double A0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A3 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B3 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        uint FMA_GLO = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint FMA_GLO_2 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        double UTC_A0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double UTC_A1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        uint FMA_GLO_3 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint FMA_GLO_4 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        int LeapSeconds = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;
                        int FMA_GLO_6 = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;
                        double FMA_GLO_7 = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        NFileHeader ion;
                        ion = new NFileHeader();
                        ion.A0 = A0;
                        ion.A1 = A1;
                        ion.A2 = A2;
                        ion.A3 = A3;
                        ion.B0 = B0;
                        ion.B1 = B1;
                        ion.B2 = B2;
                        ion.B3 = B3;
                        ion.UTC_A0 = UTC_A0;
                        ion.UTC_A1 = UTC_A1;
                        ion.LeapSeconds = LeapSeconds;
                        _bIs_ION_BDS_Finished = true;
                        IONs_BDS.Add(ion);
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    else if (messageID == 140 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Compact observation message: a count followed by 24-byte records of
                        // packed bit fields. Only the CRC from CalculateBlockCRC32 decides
                        // acceptance. On a mismatch the branch goes straight to the cursor reset
                        // at its end.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));

                        if (check == crcValue)
                        {
                            // 213 slots, one per satellite number from Sat2No. A record for
                            // satellite n writes into slot n − 1, so all frequencies of one
                            // satellite merge into one MGNSSObsev.
                            List<MGNSSObsev> AllobsTmp = new List<MGNSSObsev>();
                            AllobsTmp.Clear();
                            for (int i = 0; i < 213; i++)
                            {
                                MGNSSObsev sp = new MGNSSObsev();
                                AllobsTmp.Add(sp);
                            }
                            // The count is read as int16 from the first 2 of the 4 leading bytes.
                            // A count above 852 discards the whole message.
                            int ObsNum1 = (System.BitConverter.ToInt16(Buffer, cursor));
                            if (ObsNum1 <= 852)
                            {
                                cursor += 4;
                                int count = 0;
                                // Each iteration consumes one 24-byte record. The loop stops early
                                // if fewer than 24 bytes remain in Buffer.
                                while ((Buffer.Length - cursor >= 24) && (count < ObsNum1))
                                {
                                    int trackStat, trackStat1;
                                    double adr;
                                    MGNSSObsev sp = new MGNSSObsev();
                                    // trackStat is the 32-bit status word at offset 0. Bits 16–18
                                    // give the system, bits 21–25 the signal type, bit 10 whether
                                    // the phase is valid and bit 12 whether the pseudorange is
                                    // valid. The PRN is the byte at offset 17.
                                    trackStat = System.BitConverter.ToInt32(Buffer, cursor);
                                    trackStat1 = Buffer[cursor + 17];
                                    double LockTime = 0.0;
                                    double doppler = 0.0;
                                    uint dopplerRaw = (System.BitConverter.ToUInt32(Buffer, cursor + 4));
                                    // Doppler is a 28-bit two's-complement value divided by 256.
                                    // For example, 0x0FFFFF00 has bit 27 set, becomes 0xFFFFFF00 =
                                    // −256, and gives −1.0.
                                    dopplerRaw &= 0x0FFFFFFF;	/* filter to make 28 bits */
                                    if ((dopplerRaw >> 27) == 1)
                                        dopplerRaw |= 0xF0000000;
                                    doppler = (int)dopplerRaw / 256.0;
                                    //伪距
                                    double tmpValueA;
                                    const double POW_2_N7 = 0.0078125;
                                    // The pseudorange is 36 bits. The upper nibble of byte 7
                                    // supplies the low 4 bits and the uint32 at offset 8 the high
                                    // 32, in units of 2^-7. For example, uint32 1000 with nibble 8
                                    // gives (16000 + 8) / 128 = 125.0625.
                                    uint tmpValB = System.BitConverter.ToUInt32(Buffer, cursor + 7);
                                    tmpValB = (tmpValB >> 4) & 0x0f;
                                    tmpValueA = System.BitConverter.ToUInt32(Buffer, cursor + 8) * 16.0 + tmpValB;
                                    tmpValueA = tmpValueA * POW_2_N7;
                                    // adr is a signed 32-bit value divided by 256. The value kept
                                    // as LockTime, and later stored in the S fields, is bits 5–9
                                    // of the uint16 at offset 20 plus 20, so it ranges 20–51; raw
                                    // 0x0140 gives 10 + 20 = 30.
                                    adr = System.BitConverter.ToInt32(Buffer, cursor + 12) / 256.0;
                                    //载噪比
                                    LockTime = (((System.BitConverter.ToUInt16(Buffer, cursor + 20)) & 0x3ff) >> 5) + 20;
                                    // Satellite number from the system code and the PRN byte. It
                                    // is 0 when the system code is not 0–5.
                                    int SatSystemtype = (byte)((trackStat & 0x70000) >> 16);
                                    int SatSignaltype = (byte)((trackStat & 0x3E00000) >> 21);
                                    int sat = changeUBPrn2SatNo(SatSystemtype, trackStat1);
                                    // wlen is the wavelength chosen per system and signal type,
                                    // and nf is the frequency slot. A combination not listed keeps
                                    // nf at −1, and the record is skipped. A listed combination
                                    // with no wavelength keeps wlen at 0, which zeroes its phase
                                    // further down.
                                    double wlen = 0.0;
                                    int nf = -1;



                                    // GPS: types 0 and 16 go to slot 1; types 5, 9 and 17 to slot
                                    // 2; type 14 to slot 5 with a wavelength; type 6 to slot 5
                                    // with wlen 0.
                                    if (SatSystemtype == 0)// GPS
                                    {
                                        if (SatSignaltype == 0 || SatSignaltype == 16)//L1 CA
                                        {
                                            nf = 1;
                                            wlen = 0.19029367279836487;
                                        }
                                        else if (SatSignaltype == 5 || SatSignaltype == 9 || SatSignaltype == 17)//L2
                                        {
                                            nf = 2;
                                            wlen = 0.24421021342456825;
                                        }
                                        else if (SatSignaltype == 14)
                                        {
                                            nf = 5;
                                            wlen = 0.25482804879085386;
                                        }
                                        if (SatSignaltype == 6)
                                        {
                                            nf = 5;
                                        }
                                    }
                                    else if (SatSystemtype == 1)//GLO
                                    {
                                        // The channel comes from GLOChannelDic when an ephemeris
                                        // has been decoded for this slot, and otherwise from
                                        // GloSatellite.GetChannel. The G1 or G2 wavelength then
                                        // depends on it, through Constant.GetGloL1B1 or
                                        // GetGloL2B2.
                                        int chn;
                                        if (GLOChannelDic.ContainsKey(Constant.GetSatPrn_I(sat)))
                                            chn = GLOChannelDic[Constant.GetSatPrn_I(sat)];
                                        else
                                            chn = GNSSBase.Sate.GloSatellite.GetChannel(Constant.GetSatPrn_I(sat));
                                        // A channel of −99 leaves nf at −1, so the record is
                                        // skipped.
                                        if (chn != -99)
                                        {
                                            if (SatSignaltype == 0)//G1
                                            {
                                                nf = 1;
                                                wlen = Constant.GetGloL1B1(chn);
                                            }
                                            else if (SatSignaltype == 1 || SatSignaltype == 5)//G2
                                            {
                                                nf = 2;
                                                wlen = Constant.GetGloL2B2(chn);
                                            }
                                        }

                                    }
                                    else if (SatSystemtype == 2)//SBS
                                    {
                                        // SBAS: type 0 goes to slot 1 and type 6 to slot 5.
                                        if (SatSignaltype == 0)
                                        {
                                            nf = 1;
                                            wlen = 0.19029367279836487;
                                        }
                                        else if (SatSignaltype == 6)
                                        {
                                            nf = 5;
                                            wlen = 0.25482804879085386;
                                        }
                                    }
                                    else if (SatSystemtype == 3)//GAL
                                    {
                                        // Galileo: types 1 and 2 go to slot 1, types 6 and 12 to
                                        // slot 2, and types 16 and 17 to slot 5.
                                        if (SatSignaltype == 1 || SatSignaltype == 2)
                                        {
                                            nf = 1;
                                            wlen = 0.19029367279836487;
                                        }
                                        else if (SatSignaltype == 6 || SatSignaltype == 12)
                                        {
                                            nf = 2;
                                            wlen = 0.25482804879085386;
                                        }
                                        else if (SatSignaltype == 16 || SatSignaltype == 17)
                                        {
                                            nf = 5;
                                            wlen = 0.2483493695843067;
                                        }
                                    }
                                    else if (SatSystemtype == 4)//BDS
                                    {
                                        // BeiDou with a wavelength: types 0 and 4 go to slot 1, 1
                                        // and 5 to slot 2, 2 and 6 to slot 5, 8 to slot 6, and 12
                                        // to slot 7. Without a wavelength: type 13 goes to slot 8,
                                        // types 14 and 15 to slot 6, and types 16 and 17 to slot
                                        // 5, and the last two groups also set B1_code or B3_code.
                                        if (SatSignaltype == 0 || SatSignaltype == 4)
                                        {
                                            nf = 1;
                                            wlen = 0.19203948631027648;
                                        }
                                        else if (SatSignaltype == 1 || SatSignaltype == 5)
                                        {
                                            nf = 2;
                                            wlen = 0.2483493695843067;
                                        }
                                        else if (SatSignaltype == 2 || SatSignaltype == 6)
                                        {
                                            nf = 5;
                                            wlen = 0.2363324646044209;
                                        }
                                        else if (SatSignaltype == 8)
                                        {
                                            nf = 6;
                                            wlen = 0.19029367279836487;
                                        }
                                        else if (SatSignaltype == 12)
                                        {
                                            nf = 7;
                                            wlen = 0.25482804879085386;
                                        }
                                        else if (SatSignaltype == 13)
                                        {
                                            nf = 8;
                                        }
                                        else if (SatSignaltype == 14 || SatSignaltype == 15)
                                        {
                                            B1_code = 1;
                                            nf = 6;
                                        }
                                        else if (SatSignaltype == 16 || SatSignaltype == 17)
                                        {
                                            B3_code = 1;
                                            nf = 5;
                                        }
                                    }
                                    else if (SatSystemtype == 5)//QZSS
                                    {
                                        // QZSS: type 0 goes to slot 1; types 9, 17 and 27 to slot
                                        // 2; types 6 and 14 to slot 5.
                                        if (SatSignaltype == 0)
                                        {
                                            nf = 1;
                                            wlen = 0.19029367279836487;
                                        }
                                        else if (SatSignaltype == 9 || SatSignaltype == 17 || SatSignaltype == 27)
                                        {
                                            nf = 2;
                                            wlen = 0.24421021342456825;
                                        }
                                        else if (SatSignaltype == 6 || SatSignaltype == 14)
                                        {
                                            nf = 5;
                                            wlen = 0.25482804879085386;
                                        }
                                    }
                                    // sat must be in the range 1–213 to index AllobsTmp.
                                    bool ValidPRN = true;
                                    if (sat <= 0 || sat > AllobsTmp.Count)
                                        ValidPRN = false;
                                    // no data for this frequency
                                    if (!ValidPRN || nf == -1)
                                    {
                                        // A skipped record still consumes its 24 bytes and counts
                                        // toward ObsNum1.
                                        cursor += 24;
                                        ++count;
                                        continue;
                                    }
                                    // Shifts adr by a whole multiple of 2^23 (8388608) cycles,
                                    // chosen from the ratio (pseudorange / wlen + adr) / 2^23. For
                                    // example, a sum of 8388613 gives a ratio of about 1.0000006,
                                    // which becomes 1, so 8388608 is subtracted from adr.
                                    double PseudoR_is_valid = 8388608.0;
                                    double PseudoR_is_round = ((tmpValueA / wlen + adr) / PseudoR_is_valid);

                                    // A ratio above 0 gets 0.5 added before Floor, so 1.4 becomes
                                    // 1 and 1.6 becomes 2. A ratio at or below 0 gets 0.5
                                    // subtracted before Floor.
                                    if (PseudoR_is_round <= 0.0)
                                        PseudoR_is_round -= 0.5;
                                    else
                                        PseudoR_is_round += 0.5;
                                    // adr then drops by 2^23 times this integer.
                                    PseudoR_is_round = Math.Floor(PseudoR_is_round);

                                    //ADR
                                    adr -= PseudoR_is_valid * PseudoR_is_round;

                                    // The phase is zeroed when the signal has no wavelength or bit
                                    // 10 of trackStat is clear. In the first case this also
                                    // discards whatever the division by a zero wlen produced.
                                    if (wlen == 0.0 || ((trackStat & 0x00000400) >> 10) == 0)
                                    {
                                        adr = 0;
                                    }

                                    //伪距
                                    if (((trackStat & 0x00001000) >> 12) == 0)
                                    {
                                        // The pseudorange is zeroed when bit 12 of trackStat is
                                        // clear. The phase shift above has already used the value
                                        // from before this zeroing.
                                        tmpValueA = 0;
                                    }



                                    // Reads the existing slot for this satellite, so fields
                                    // written earlier by a record on another frequency are kept.
                                    // The stored phase is −adr.
                                    sp = AllobsTmp[sat - 1];
                                    sp.Prn = (short)sat;
                                    sp.sysFlag = (short)SatSystemtype;
                                    // Slots 1, 2 and 5 fill the L1/C1, L2/P2 and L5/P5 groups, and
                                    // slots 6 and 7 fill the _Add groups. Any other slot sets no
                                    // field, but sp is still written back with Prn and sysFlag
                                    // set.
                                    if (nf == 1)
                                    {
                                        sp.L1 = -adr;
                                        sp.C1 = tmpValueA;
                                        sp.S1 = LockTime;
                                        sp.D1 = doppler;
                                    }
                                    else if (nf == 2)
                                    {
                                        sp.L2 = -adr;
                                        sp.P2 = tmpValueA;
                                        sp.S2 = LockTime;
                                        sp.D2 = doppler;
                                    }
                                    else if (nf == 5)
                                    {
                                        sp.L5 = -adr;
                                        sp.P5 = tmpValueA;
                                        sp.S5 = LockTime;
                                        sp.D5 = doppler;
                                    }

                                    else if (nf == 6)
                                    {
                                        sp.L1_Add = -adr;
                                        sp.P1_Add = tmpValueA;
                                        sp.S1_Add = LockTime;
                                        sp.D1_Add = doppler;
                                    }
                                    else if (nf == 7)
                                    {
                                        sp.L2_Add = -adr;
                                        sp.P2_Add = tmpValueA;
                                        sp.S2_Add = LockTime;
                                        sp.D2_Add = doppler;
                                    }
                                    AllobsTmp[sat - 1] = sp;
                                    cursor += 24;
                                    ++count;
                                }
                                // Removes slots whose Prn is not positive. Every slot written
                                // above has Prn set to its satellite number, so those slots are
                                // kept.
                                for (int i = AllobsTmp.Count - 1; i >= 0; i--)
                                {
                                    if (AllobsTmp[i].Prn <= 0)
                                        AllobsTmp.RemoveAt(i);
                                }
                                // The merged slots are split by sysFlag into system-specific
                                // observation types. Prn is converted back to the system's own PRN
                                // by Constant.GetSatPrn_I.
                                List<GlonassObsev> GloEpoch = new List<GlonassObsev>();
                                List<CmpObsev> CmpEpoch = new List<CmpObsev>();
                                List<GpsObsev> GpsEpoch = new List<GpsObsev>();
                                List<GalileoObsev> GalEpoch = new List<GalileoObsev>();
                                List<QzsObsev> QzsEpoch = new List<QzsObsev>();
                                List<SbasObsev> SbsEpoch = new List<SbasObsev>();
                                for (int i = 0; i < AllobsTmp.Count; i++)
                                {
                                    // GPS and GLONASS are tested with separate ifs, while SBAS,
                                    // BeiDou, Galileo and QZSS form one if/else chain. sysFlag has
                                    // a single value, so each slot still lands in at most one
                                    // list.
                                    if (AllobsTmp[i].sysFlag == 0)
                                    {
                                        GpsObsev gps = new GpsObsev();
                                        gps.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        gps.S1 = AllobsTmp[i].S1;
                                        gps.S2 = AllobsTmp[i].S2;
                                        gps.S5 = AllobsTmp[i].S5;
                                        gps.L1 = AllobsTmp[i].L1;
                                        gps.L2 = AllobsTmp[i].L2;
                                        gps.L5 = AllobsTmp[i].L5;
                                        gps.C1 = AllobsTmp[i].C1;
                                        gps.P2 = AllobsTmp[i].P2;
                                        gps.P5 = AllobsTmp[i].P5;
                                        gps.D1 = AllobsTmp[i].D1;
                                        gps.D2 = AllobsTmp[i].D2;
                                        gps.D5 = AllobsTmp[i].D5;
                                        gps.channelno = AllobsTmp[i].channelno;
                                        GpsEpoch.Add(gps);
                                    }
                                    if (AllobsTmp[i].sysFlag == 1)
                                    {
                                        GlonassObsev glo = new GlonassObsev();
                                        glo.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        glo.S1 = AllobsTmp[i].S1;
                                        glo.S2 = AllobsTmp[i].S2;
                                        glo.S5 = AllobsTmp[i].S5;
                                        glo.D1 = AllobsTmp[i].D1;
                                        glo.D2 = AllobsTmp[i].D2;
                                        glo.D5 = AllobsTmp[i].D5;
                                        glo.L1 = AllobsTmp[i].L1;
                                        glo.L2 = AllobsTmp[i].L2;
                                        glo.L5 = AllobsTmp[i].L5;
                                        glo.C1 = AllobsTmp[i].C1;
                                        glo.P1 = AllobsTmp[i].P1;
                                        glo.P2 = AllobsTmp[i].P2;
                                        glo.P5 = AllobsTmp[i].P5;
                                        // This message carries no channel, so GLONASS observations
                                        // get channel −99.
                                        glo.channel = -99;
                                        GloEpoch.Add(glo);
                                    }
                                    if (AllobsTmp[i].sysFlag == 2)
                                    {
                                        SbasObsev sbs = new SbasObsev();
                                        sbs.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        sbs.S1 = AllobsTmp[i].S1;
                                        sbs.S2 = AllobsTmp[i].S2;
                                        sbs.S5 = AllobsTmp[i].S5;
                                        sbs.L1 = AllobsTmp[i].L1;
                                        sbs.L2 = AllobsTmp[i].L2;
                                        sbs.L5 = AllobsTmp[i].L5;
                                        sbs.C1 = AllobsTmp[i].C1;
                                        sbs.P2 = AllobsTmp[i].P2;
                                        sbs.P5 = AllobsTmp[i].P5;
                                        sbs.D1 = AllobsTmp[i].D1;
                                        sbs.D2 = AllobsTmp[i].D2;
                                        sbs.D5 = AllobsTmp[i].D5;
                                        SbsEpoch.Add(sbs);
                                    }
                                    else if (AllobsTmp[i].sysFlag == 4)
                                    {
                                        CmpObsev Cmp = new CmpObsev();
                                        Cmp.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        Cmp.S1 = AllobsTmp[i].S1;
                                        Cmp.S2 = AllobsTmp[i].S2;
                                        Cmp.S5 = AllobsTmp[i].S5;
                                        Cmp.L1 = AllobsTmp[i].L1;
                                        Cmp.L2 = AllobsTmp[i].L2;
                                        Cmp.L5 = AllobsTmp[i].L5;
                                        Cmp.C1 = AllobsTmp[i].C1;
                                        Cmp.P1 = AllobsTmp[i].P1;
                                        Cmp.P2 = AllobsTmp[i].P2;
                                        Cmp.P5 = AllobsTmp[i].P5;
                                        Cmp.D1 = AllobsTmp[i].D1;
                                        Cmp.D2 = AllobsTmp[i].D2;
                                        Cmp.D5 = AllobsTmp[i].D5;
                                        // BeiDou slot 6 and slot 7 data become the B1C and B2a
                                        // fields.
                                        Cmp.S1_B1C = AllobsTmp[i].S1_Add;
                                        Cmp.S2_B2a = AllobsTmp[i].S2_Add;
                                        Cmp.D1_B1C = AllobsTmp[i].D1_Add;
                                        Cmp.D2_B2a = AllobsTmp[i].D2_Add;
                                        Cmp.L1_B1C = AllobsTmp[i].L1_Add;
                                        Cmp.L2_B2a = AllobsTmp[i].L2_Add;
                                        Cmp.P1_B1C = AllobsTmp[i].P1_Add;
                                        Cmp.P2_B2a = AllobsTmp[i].P2_Add;
                                        CmpEpoch.Add(Cmp);
                                    }
                                    else if (AllobsTmp[i].sysFlag == 3)
                                    {
                                        GalileoObsev gal = new GalileoObsev();
                                        gal.prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        gal.S[0] = (float)AllobsTmp[i].S1;
                                        gal.S[1] = (float)AllobsTmp[i].S2;
                                        gal.S[2] = (float)AllobsTmp[i].S5;
                                        gal.L[0] = AllobsTmp[i].L1;
                                        gal.L[1] = AllobsTmp[i].L2;
                                        gal.L[2] = AllobsTmp[i].L5;
                                        gal.P[0] = AllobsTmp[i].C1;
                                        gal.P[1] = AllobsTmp[i].P2;
                                        gal.P[2] = AllobsTmp[i].P5;
                                        gal.D[0] = AllobsTmp[i].D1;
                                        gal.D[1] = AllobsTmp[i].D2;
                                        gal.D[2] = AllobsTmp[i].D5;
                                        GalEpoch.Add(gal);
                                    }
                                    else if (AllobsTmp[i].sysFlag == 5)
                                    {
                                        QzsObsev qzs = new QzsObsev();
                                        qzs.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        qzs.S1 = AllobsTmp[i].S1;
                                        qzs.S2 = AllobsTmp[i].S2;
                                        qzs.S5 = AllobsTmp[i].S5;
                                        qzs.L1 = AllobsTmp[i].L1;
                                        qzs.L2 = AllobsTmp[i].L2;
                                        qzs.L5 = AllobsTmp[i].L5;
                                        qzs.C1 = AllobsTmp[i].C1;
                                        qzs.P2 = AllobsTmp[i].P2;
                                        qzs.P5 = AllobsTmp[i].P5;
                                        qzs.D1 = AllobsTmp[i].D1;
                                        qzs.D2 = AllobsTmp[i].D2;
                                        qzs.D5 = AllobsTmp[i].D5;
                                        QzsEpoch.Add(qzs);
                                    }
                                }
                                // The epoch time is the header week plus MS / 1000 seconds, so MS
                                // 345600500 gives 345600.5 s.
                                Observ gps_epoch_obs = new Observ();
                                GPStime gpst = new GPStime();
                                gpst.Week = (int)WN;
                                gpst.Second = MS / 1000.0;
                                gps_epoch_obs.Gpstime = gpst;
                                gps_epoch_obs.GpsObsevN = GpsEpoch.ToArray();
                                gps_epoch_obs.obsnum = gps_epoch_obs.GpsObsevN.Length;


                                GloOneObserv glo_epoch_obs = new GloOneObserv();
                                glo_epoch_obs.GlonassObsevN = GloEpoch.ToArray();
                                glo_epoch_obs.obsnum = GloEpoch.Count;

                                CmpOneObserv cmp_epoch_obs = new CmpOneObserv();
                                cmp_epoch_obs.CmpObsevN = CmpEpoch.ToArray();
                                cmp_epoch_obs.obsnum = CmpEpoch.Count;
                                // Every per-system container except GLONASS receives gpst.Clone(),
                                // while the GPS container holds gpst itself.
                                cmp_epoch_obs.Gpstime = gpst.Clone();

                                GalileoOneObsev gal_epoch_obs = new GalileoOneObsev();
                                gal_epoch_obs.GalileoObsevN = GalEpoch.ToArray();
                                gal_epoch_obs.obsnum = GalEpoch.Count;
                                gal_epoch_obs.Gpstime = gpst.Clone();

                                SbasOneObserv sbs_epoch_obs = new SbasOneObserv();
                                sbs_epoch_obs.SbasObsevN = SbsEpoch.ToArray();
                                sbs_epoch_obs.sbasobsnum = SbsEpoch.Count;
                                sbs_epoch_obs.Sbastime = gpst.Clone();

                                QzsOneObserv qzs_epoch_obs = new QzsOneObserv();
                                qzs_epoch_obs.QzsObsevN = QzsEpoch.ToArray();
                                qzs_epoch_obs.qzsobsnum = QzsEpoch.Count;
                                qzs_epoch_obs.Qzstime = gpst.Clone();



                                // An epoch is stored only if GPS, GLONASS, BeiDou or Galileo
                                // produced at least one observation and pt is not 20. An epoch
                                // with only SBAS or QZSS observations is not stored by this
                                // branch.
                                if ((gps_epoch_obs.obsnum + glo_epoch_obs.obsnum + cmp_epoch_obs.obsnum + gal_epoch_obs.obsnum > 0) && pt != 20)
                                {
                                    // A new EpochObserv is created each time, so epochs already
                                    // queued are not overwritten.
                                    GnssEpoch = new EpochObserv();
                                    GnssEpoch.EpochTime = gps_epoch_obs.Gpstime.Clone();
                                    GnssEpoch.Gps = gps_epoch_obs;
                                    GnssEpoch.Glo = glo_epoch_obs;
                                    GnssEpoch.Cmp = cmp_epoch_obs;
                                    GnssEpoch.Gal = gal_epoch_obs;
                                    GnssEpoch.Qzs = qzs_epoch_obs;
                                    GnssEpoch.Sbas = sbs_epoch_obs;
                                    GNSSObservs.Add(GnssEpoch);
                                    _bIs_1004Finished = true;
                                }
                            }
                        }
                        // Reached whether or not the CRC matched. On a mismatch, or when the count
                        // is too large, cursor is still at the payload start, so scanning resumes
                        // there.
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    else if ((messageID == 43 || messageID == 6005) && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Messages 43 and 6005 carry one 44-byte record per signal. Pseudorange
                        // and phase are doubles, Doppler and CNR are floats, and the status word
                        // uses the same bit layout as in message 140.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));

                        if (check == crcValue)
                        {
                            List<MGNSSObsev> AllobsTmp = new List<MGNSSObsev>();
                            AllobsTmp.Clear();
                            for (int i = 0; i < 213; i++)
                            {
                                MGNSSObsev sp = new MGNSSObsev();
                                AllobsTmp.Add(sp);
                            }
                            // Here the count is a full int32. Above 852, nothing is decoded.
                            int ObsNum = System.BitConverter.ToInt32(Buffer, cursor); cursor += 4;
                            if (ObsNum <= 852)
                            {
                                int count = 0;
                                // Record layout: PRN u16, channel u16, pseudorange f64, 4 skipped
                                // bytes, adr f64, 4 skipped, Doppler f32, CNR f32, 4 skipped,
                                // status i32, for 44 bytes in all.
                                while ((Buffer.Length - cursor >= 44) && (count < ObsNum))
                                {
                                    int prn, channel;
                                    double adr;
                                    MGNSSObsev sp = new MGNSSObsev();

                                    prn = (System.BitConverter.ToUInt16(Buffer, cursor)); cursor += 2;
                                    channel = (System.BitConverter.ToUInt16(Buffer, cursor)); cursor += 2;
                                    double PseudoRange = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                    cursor += 4;
                                    adr = (System.BitConverter.ToDouble(Buffer, cursor));
                                    cursor += 8;
                                    // adr is folded by 999999999 when its magnitude exceeds that
                                    // value: 1000000005 becomes 6 and −1000000005 becomes −6.
                                    if (adr > 999999999)
                                        adr -= 999999999;
                                    else if (adr < -999999999)
                                        adr += 999999999;
                                    cursor += 4;

                                    float Doppler = (System.BitConverter.ToSingle(Buffer, cursor));
                                    cursor += 4;

                                    float CNR = (System.BitConverter.ToSingle(Buffer, cursor));
                                    cursor += 4;

                                    cursor += 4;

                                    //Flag
                                    int Flag = System.BitConverter.ToInt32(Buffer, cursor);
                                    cursor += 4;


                                    // Clear bit 10 zeroes the phase and clear bit 12 zeroes the
                                    // pseudorange, as in message 140. No 2^23 shift or wavelength
                                    // is applied in this message.
                                    if (((Flag & 0x00000400) >> 10) == 0)
                                    {
                                        adr = 0;
                                    }
                                    if (((Flag & 0x00001000) >> 12) == 0)
                                    {
                                        PseudoRange = 0;
                                    }

                                    // Here trackStat1 holds the system code from bits 16–18 of the
                                    // status word. The PRN comes from the record's first field.
                                    int trackStat1 = (byte)((Flag & 0x70000) >> 16);
                                    int SatSignaltype = (byte)((Flag & 0x3E00000) >> 21);
                                    int sat = changeUBPrn2SatNo(trackStat1, prn);
                                    int nf = -1;
                                    // The slot mapping follows message 140, except that BeiDou
                                    // also accepts type 7 for slot 5 and slot 8 is stored in the
                                    // group-4 _Add fields.
                                    if (trackStat1 == 0)
                                    {
                                        if (SatSignaltype == 0 || SatSignaltype == 16)
                                        {
                                            nf = 1;
                                        }
                                        else if (SatSignaltype == 5 || SatSignaltype == 9 || SatSignaltype == 17)
                                        {
                                            nf = 2;
                                        }
                                        else if (SatSignaltype == 14)
                                        {
                                            nf = 5;
                                        }
                                        if (SatSignaltype == 6)
                                        {
                                            nf = 5;
                                        }
                                    }
                                    else if (trackStat1 == 1)
                                    {
                                        if (SatSignaltype == 0)
                                            nf = 1;
                                        else if (SatSignaltype == 1 || SatSignaltype == 5)
                                            nf = 2;
                                    }
                                    else if (trackStat1 == 2)
                                    {
                                        if (SatSignaltype == 0)
                                        {
                                            nf = 1;
                                        }
                                        else if (SatSignaltype == 6)
                                        {
                                            nf = 5;
                                        }
                                    }
                                    else if (trackStat1 == 3)
                                    {
                                        if (SatSignaltype == 1 || SatSignaltype == 2)
                                        {
                                            nf = 1;
                                        }
                                        else if (SatSignaltype == 6 || SatSignaltype == 12)
                                        {
                                            nf = 2;
                                        }
                                        else if (SatSignaltype == 16 || SatSignaltype == 17)
                                        {
                                            nf = 5;
                                        }
                                    }
                                    else if (trackStat1 == 4)
                                    {
                                        if (SatSignaltype == 0 || SatSignaltype == 4)
                                        {
                                            nf = 1;
                                        }
                                        else if (SatSignaltype == 1 || SatSignaltype == 5)
                                        {
                                            nf = 2;
                                        }
                                        else if (SatSignaltype == 2 || SatSignaltype == 6 || SatSignaltype == 7)
                                        {
                                            nf = 5;
                                        }
                                        else if (SatSignaltype == 8)
                                        {
                                            nf = 6;
                                        }
                                        else if (SatSignaltype == 12)
                                        {
                                            nf = 7;
                                        }
                                        else if (SatSignaltype == 13)
                                        {
                                            nf = 8;
                                        }
                                        else if (SatSignaltype == 14 || SatSignaltype == 15)
                                        {
                                            B1_code = 1;
                                            nf = 6;
                                        }
                                        else if (SatSignaltype == 16 || SatSignaltype == 17)
                                        {
                                            B3_code = 1;
                                            nf = 5;
                                        }
                                    }
                                    else if (trackStat1 == 5)
                                    {
                                        if (SatSignaltype == 0)
                                        {
                                            nf = 1;
                                        }
                                        else if (SatSignaltype == 9 || SatSignaltype == 17 || SatSignaltype == 27)
                                        {
                                            nf = 2;
                                        }
                                        else if (SatSignaltype == 6 || SatSignaltype == 14)
                                        {
                                            nf = 5;
                                        }
                                    }
                                    bool ValidPRN = true;
                                    if (sat <= 0 || sat > AllobsTmp.Count)
                                        ValidPRN = false;
                                    // no data for this frequency
                                    if (ValidPRN && nf != -1)
                                    {
                                        sp = AllobsTmp[sat - 1];
                                        sp.Prn = (short)sat;
                                        sp.sysFlag = (short)trackStat1;
                                        // The channel field minus 7 is saved in the slot. GLONASS
                                        // observations use it as their channel.
                                        sp.channelno = (short)(channel - 7);
                                        if (nf == 1)
                                        {
                                            sp.L1 = -adr;
                                            sp.C1 = PseudoRange;
                                            sp.S1 = CNR;
                                            sp.D1 = Doppler;
                                        }
                                        else if (nf == 2)
                                        {
                                            // For GPS signal type 9, slot 2 is filled only while
                                            // it is still empty, so it does not overwrite an L2
                                            // from type 5 or 17. Other slot-2 signals always
                                            // overwrite, including a type-9 value written earlier.
                                            if (trackStat1 == 0 && SatSignaltype == 9 &&
                                                sp.L2 == 0 && sp.P2 == 0 && sp.S2 == 0 && sp.D2 == 0)
                                            {
                                                sp.L2 = -adr;
                                                sp.P2 = PseudoRange;
                                                sp.S2 = CNR;
                                                sp.D2 = Doppler;
                                            }
                                            else if (trackStat1 != 0 || SatSignaltype != 9)
                                            {
                                                sp.L2 = -adr;
                                                sp.P2 = PseudoRange;
                                                sp.S2 = CNR;
                                                sp.D2 = Doppler;
                                            }
                                        }
                                        else if (nf == 5)
                                        {
                                            sp.L5 = -adr;
                                            sp.P5 = PseudoRange;
                                            sp.S5 = CNR;
                                            sp.D5 = Doppler;
                                        }
                                        else if (nf == 6)
                                        {
                                            sp.L1_Add = -adr;
                                            sp.P1_Add = PseudoRange;
                                            sp.S1_Add = CNR;
                                            sp.D1_Add = Doppler;
                                        }
                                        else if (nf == 7)
                                        {
                                            sp.L2_Add = -adr;
                                            sp.P2_Add = PseudoRange;
                                            sp.S2_Add = CNR;
                                            sp.D2_Add = Doppler;
                                        }
                                        else if (nf == 8)
                                        {
                                            sp.L4_Add = -adr;
                                            sp.P4_Add = PseudoRange;
                                            sp.S4_Add = CNR;
                                            sp.D4_Add = Doppler;
                                        }
                                        else
                                        {
                                            count++;
                                            continue;
                                        }
                                        AllobsTmp[sat - 1] = sp;
                                    }
                                    count++;
                                }
                                for (int i = AllobsTmp.Count - 1; i >= 0; i--)
                                {
                                    if (AllobsTmp[i].Prn <= 0)
                                        AllobsTmp.RemoveAt(i);
                                }

                                List<GlonassObsev> GloEpoch = new List<GlonassObsev>();
                                List<CmpObsev> CmpEpoch = new List<CmpObsev>();
                                List<GpsObsev> GpsEpoch = new List<GpsObsev>();
                                List<GalileoObsev> GalEpoch = new List<GalileoObsev>();
                                List<QzsObsev> QzsEpoch = new List<QzsObsev>();
                                List<SbasObsev> SbsEpoch = new List<SbasObsev>();
                                for (int i = 0; i < AllobsTmp.Count; i++)
                                {
                                    if (AllobsTmp[i].sysFlag == 0)
                                    {
                                        GpsObsev gps = new GpsObsev();
                                        gps.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        gps.S1 = AllobsTmp[i].S1;
                                        gps.S2 = AllobsTmp[i].S2;
                                        gps.S5 = AllobsTmp[i].S5;
                                        gps.L1 = AllobsTmp[i].L1;
                                        gps.L2 = AllobsTmp[i].L2;
                                        gps.L5 = AllobsTmp[i].L5;
                                        gps.C1 = AllobsTmp[i].C1;
                                        gps.P2 = AllobsTmp[i].P2;
                                        gps.P5 = AllobsTmp[i].P5;
                                        gps.D1 = AllobsTmp[i].D1;
                                        gps.D2 = AllobsTmp[i].D2;
                                        gps.D5 = AllobsTmp[i].D5;
                                        gps.channelno = AllobsTmp[i].channelno;
                                        GpsEpoch.Add(gps);
                                    }
                                    if (AllobsTmp[i].sysFlag == 1)
                                    {
                                        GlonassObsev glo = new GlonassObsev();
                                        glo.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        glo.S1 = AllobsTmp[i].S1;
                                        glo.S2 = AllobsTmp[i].S2;
                                        glo.S5 = AllobsTmp[i].S5;
                                        glo.L1 = AllobsTmp[i].L1;
                                        glo.L2 = AllobsTmp[i].L2;
                                        glo.L5 = AllobsTmp[i].L5;
                                        glo.C1 = AllobsTmp[i].C1;
                                        glo.P2 = AllobsTmp[i].P2;
                                        glo.P5 = AllobsTmp[i].P5;
                                        glo.D1 = AllobsTmp[i].D1;
                                        glo.D2 = AllobsTmp[i].D2;
                                        glo.D5 = AllobsTmp[i].D5;
                                        // Unlike message 140, GLONASS observations carry the
                                        // channel taken from the record.
                                        glo.channel = AllobsTmp[i].channelno;
                                        GloEpoch.Add(glo);
                                    }
                                    if (AllobsTmp[i].sysFlag == 2)
                                    {
                                        SbasObsev sbs = new SbasObsev();
                                        sbs.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        sbs.S1 = AllobsTmp[i].S1;
                                        sbs.S2 = AllobsTmp[i].S2;
                                        sbs.S5 = AllobsTmp[i].S5;
                                        sbs.L1 = AllobsTmp[i].L1;
                                        sbs.L2 = AllobsTmp[i].L2;
                                        sbs.L5 = AllobsTmp[i].L5;
                                        sbs.C1 = AllobsTmp[i].C1;
                                        sbs.P2 = AllobsTmp[i].P2;
                                        sbs.P5 = AllobsTmp[i].P5;
                                        sbs.D1 = AllobsTmp[i].D1;
                                        sbs.D2 = AllobsTmp[i].D2;
                                        sbs.D5 = AllobsTmp[i].D5;
                                        SbsEpoch.Add(sbs);
                                    }
                                    else if (AllobsTmp[i].sysFlag == 4)
                                    {
                                        CmpObsev Cmp = new CmpObsev();
                                        Cmp.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        Cmp.S1 = AllobsTmp[i].S1;
                                        Cmp.S2 = AllobsTmp[i].S2;
                                        Cmp.S5 = AllobsTmp[i].S5;
                                        Cmp.L1 = AllobsTmp[i].L1;
                                        Cmp.L2 = AllobsTmp[i].L2;
                                        Cmp.L5 = AllobsTmp[i].L5;
                                        Cmp.C1 = AllobsTmp[i].C1;
                                        Cmp.P2 = AllobsTmp[i].P2;
                                        Cmp.P5 = AllobsTmp[i].P5;
                                        Cmp.D1 = AllobsTmp[i].D1;
                                        Cmp.D2 = AllobsTmp[i].D2;
                                        Cmp.D5 = AllobsTmp[i].D5;
                                        // Slot 8 data become the B2b fields. B1_code and B3_code
                                        // are copied from the decoder-wide fields as they stand at
                                        // this moment.
                                        Cmp.P1_B1C = AllobsTmp[i].P1_Add;
                                        Cmp.P2_B2a = AllobsTmp[i].P2_Add;
                                        Cmp.P2_B2b = AllobsTmp[i].P4_Add;
                                        Cmp.L1_B1C = AllobsTmp[i].L1_Add;
                                        Cmp.L2_B2a = AllobsTmp[i].L2_Add;
                                        Cmp.L2_B2b = AllobsTmp[i].L4_Add;
                                        Cmp.D1_B1C = AllobsTmp[i].D1_Add;
                                        Cmp.D2_B2a = AllobsTmp[i].D2_Add;
                                        Cmp.D2_B2b = AllobsTmp[i].D4_Add;
                                        Cmp.S1_B1C = AllobsTmp[i].S1_Add;
                                        Cmp.S2_B2a = AllobsTmp[i].S2_Add;
                                        Cmp.S2_B2b = AllobsTmp[i].S4_Add;
                                        Cmp.B1_code = B1_code;
                                        Cmp.B3_code = B3_code;
                                        CmpEpoch.Add(Cmp);
                                    }
                                    else if (AllobsTmp[i].sysFlag == 3)
                                    {
                                        GalileoObsev gal = new GalileoObsev();
                                        gal.prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        gal.S[0] = (float)AllobsTmp[i].S1;
                                        gal.S[1] = (float)AllobsTmp[i].S2;
                                        gal.S[2] = (float)AllobsTmp[i].S5;
                                        gal.L[0] = AllobsTmp[i].L1;
                                        gal.L[1] = AllobsTmp[i].L2;
                                        gal.L[2] = AllobsTmp[i].L5;
                                        gal.P[0] = AllobsTmp[i].C1;
                                        gal.P[1] = AllobsTmp[i].P2;
                                        gal.P[2] = AllobsTmp[i].P5;
                                        gal.D[0] = AllobsTmp[i].D1;
                                        gal.D[1] = AllobsTmp[i].D2;
                                        gal.D[2] = AllobsTmp[i].D5;
                                        GalEpoch.Add(gal);
                                    }
                                    else if (AllobsTmp[i].sysFlag == 5)
                                    {
                                        QzsObsev qzs = new QzsObsev();
                                        qzs.Prn = (short)Constant.GetSatPrn_I(AllobsTmp[i].Prn);
                                        qzs.S1 = AllobsTmp[i].S1;
                                        qzs.S2 = AllobsTmp[i].S2;
                                        qzs.S5 = AllobsTmp[i].S5;
                                        qzs.L1 = AllobsTmp[i].L1;
                                        qzs.L2 = AllobsTmp[i].L2;
                                        qzs.L5 = AllobsTmp[i].L5;
                                        qzs.C1 = AllobsTmp[i].C1;
                                        qzs.P2 = AllobsTmp[i].P2;
                                        qzs.P5 = AllobsTmp[i].P5;
                                        qzs.D1 = AllobsTmp[i].D1;
                                        qzs.D2 = AllobsTmp[i].D2;
                                        qzs.D5 = AllobsTmp[i].D5;
                                        QzsEpoch.Add(qzs);
                                    }
                                }
                                Observ gps_epoch_obs = new Observ();
                                GPStime gpst = new GPStime();
                                gpst.Week = (int)WN;
                                gpst.Second = MS / 1000.0;
                                gps_epoch_obs.Gpstime = gpst;
                                gps_epoch_obs.GpsObsevN = GpsEpoch.ToArray();
                                gps_epoch_obs.obsnum = gps_epoch_obs.GpsObsevN.Length;


                                GloOneObserv glo_epoch_obs = new GloOneObserv();
                                glo_epoch_obs.GlonassObsevN = GloEpoch.ToArray();
                                glo_epoch_obs.obsnum = GloEpoch.Count;

                                CmpOneObserv cmp_epoch_obs = new CmpOneObserv();
                                cmp_epoch_obs.CmpObsevN = CmpEpoch.ToArray();
                                cmp_epoch_obs.obsnum = CmpEpoch.Count;
                                cmp_epoch_obs.Gpstime = gpst.Clone();

                                GalileoOneObsev gal_epoch_obs = new GalileoOneObsev();
                                gal_epoch_obs.GalileoObsevN = GalEpoch.ToArray();
                                gal_epoch_obs.obsnum = GalEpoch.Count;
                                gal_epoch_obs.Gpstime = gpst.Clone();

                                SbasOneObserv sbs_epoch_obs = new SbasOneObserv();
                                sbs_epoch_obs.SbasObsevN = SbsEpoch.ToArray();
                                sbs_epoch_obs.sbasobsnum = SbsEpoch.Count;
                                sbs_epoch_obs.Sbastime = gpst.Clone();

                                QzsOneObserv qzs_epoch_obs = new QzsOneObserv();
                                qzs_epoch_obs.QzsObsevN = QzsEpoch.ToArray();
                                qzs_epoch_obs.qzsobsnum = QzsEpoch.Count;
                                qzs_epoch_obs.Qzstime = gpst.Clone();



                                // Unlike message 140, an epoch with only QZSS or SBAS observations
                                // is stored here too.
                                if (gps_epoch_obs.obsnum + glo_epoch_obs.obsnum + cmp_epoch_obs.obsnum + gal_epoch_obs.obsnum + qzs_epoch_obs.qzsobsnum + sbs_epoch_obs.sbasobsnum > 0 && pt != 20)
                                {
                                    GnssEpoch = new EpochObserv();
                                    GnssEpoch.EpochTime = gps_epoch_obs.Gpstime.Clone();
                                    GnssEpoch.Gps = gps_epoch_obs;
                                    GnssEpoch.Glo = glo_epoch_obs;
                                    GnssEpoch.Cmp = cmp_epoch_obs;
                                    GnssEpoch.Gal = gal_epoch_obs;
                                    GnssEpoch.Qzs = qzs_epoch_obs;
                                    GnssEpoch.Sbas = sbs_epoch_obs;
                                    GNSSObservs.Add(GnssEpoch);
                                    _bIs_1004Finished = true;
                                }
                            }
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    // BeiDou ephemeris with byte-sized PRN, health and type fields, double orbit
                    // terms, and a semi-major-axis difference resolved by SatType.
                    if (messageID == 3000 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        uint Prn = Buffer[cursor];
                        cursor += 1;
                        uint SVHealth = Buffer[cursor];
                        cursor += 1;
                        byte SatType = (Buffer[cursor]);
                        cursor += 1;
                        cursor += 1;
                        uint IODE = System.BitConverter.ToUInt16(Buffer, cursor);
                        cursor += 2;
                        uint IODC = System.BitConverter.ToUInt16(Buffer, cursor);
                        cursor += 2;
                        uint Week = System.BitConverter.ToUInt16(Buffer, cursor);
                        cursor += 2;
                        cursor += 2;
                        double tow = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Toe = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double DeltaA = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double ARef = 0;
                        // Only the low 2 bits of SatType are used. Values 1 and 2 select 42162200
                        // and value 3 selects 27906100.
                        uint bdsType = (uint)(SatType & 3);
                        switch (bdsType)
                        {
                            case 1:
                            case 2:
                                ARef = 42162200;
                                break;
                            case 3:
                                ARef = 27906100;
                                break;
                            // A type of 0 drops the message, and scanning resumes from the current
                            // read position.
                            default:
                                cursor--;
                                cursurTmp1 = Math.Max(0, cursor - 6);
                                continue;
                        }
                        double A = DeltaA + ARef;
                        double ADot = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double DeltaNA = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        cursor += 8;
                        double Mr = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double EccN = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        // Same half-week test as in message 1047. This branch stores the payload
                        // Week.
                        if (Toe - tow > 302400)
                        {
                            WN--;
                            tow += 604800;
                        }
                        else if (tow - Toe > 302400)
                        {
                            WN++;
                            tow -= 604800;
                        }
                        double OmN = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Cuc = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Cus = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Crc = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Crs = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Cic = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Cis = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double AngI = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double IDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Om0 = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double OmegaDot = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Toc = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double TGD = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double TGD2 = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        // Skips two 8-byte fields after TGD2.
                        cursor += 8;
                        cursor += 8;
                        double Af0 = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Af1 = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;
                        double Af2 = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        CMPNav bds = new CMPNav();
                        // Same PRN rebasing and rejection rule as for 1696/1697.
                        if (Prn < 64)
                            bds.ulPRN = Prn;
                        else if (Prn > DBS_PRN_PLUS)
                            bds.ulPRN = Prn - DBS_PRN_PLUS;
                        else
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        bds.lToc = Toc;
                        bds.lWeek = Week;
                        bds.dAf0 = Af0;
                        bds.dAf1 = Af1;
                        bds.dAf2 = Af2;
                        bds.iIODE = (int)IODE;
                        bds.dCrs = Crs;
                        bds.dDlta_N = DeltaNA;
                        bds.dM0 = Mr;
                        bds.dCuc = Cuc;
                        bds.dE = EccN;
                        bds.dCus = Cus;
                        bds.dSqr_A = Math.Sqrt(A);
                        bds.lToe = Toe;
                        bds.dCic = Cic;
                        bds.dOmega = Om0;
                        bds.dCis = Cis;
                        bds.dI = AngI;
                        bds.dCrc = Crc;
                        bds.dW = OmN;
                        bds.dOmegaDot = OmegaDot;
                        bds.dIdot = IDot;
                        bds.ulRefWeek = Week;
                        bds.iSatHealth = (int)SVHealth;
                        bds.dTGD = TGD;
                        bds.dIODC = IODC;
                        bds.dTGD2 = TGD2;
                        // iL2 = 1 marks records from this message.
                        bds.iL2 = 1;
                        GPStime referenceTime = new GPStime((int)bds.ulRefWeek, Toe);
                        bds.referenceTime = referenceTime;
                        // This duplicate test compares iL2 instead of SigType, so records from
                        // this message stay apart from pending records whose iL2 differs.
                        bool isexist = false;
                        for (int j = 0; j < BeidouNavs.Count; j++)
                        {
                            if (BeidouNavs[j].ulPRN == bds.ulPRN && BeidouNavs[j].lToe == bds.lToe && BeidouNavs[j].dAf0 == bds.dAf0
                                && BeidouNavs[j].dM0 == bds.dM0 && BeidouNavs[j].dIdot == bds.dIdot && BeidouNavs[j].iL2 == bds.iL2)
                            {
                                isexist = true;
                                break;
                            }
                        }

                        if (!isexist && pt != 20)
                        {
                            BeidouNavs.Add(bds);
                            _bIs_BDSNavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    else if (messageID == 10001 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Messages 10001–10006 start with an ASCII tag. A payload without the
                        // expected tag is ignored: cursor stays after the header, so scanning
                        // continues inside the payload, and cursurTmp1 is unchanged.
                        String strTp = Encoding.ASCII.GetString(Buffer, cursor, 3);
                        if (strTp.Equals("IMU"))
                        {
                            ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                            ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                            ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));

                            // As in the observation messages, acceptance depends on
                            // CalculateBlockCRC32.
                            if (check == crcValue)
                            {
                                // Skips the 3-byte tag plus one more byte.
                                cursor += 4;
                                double sseconds = (System.BitConverter.ToDouble(Buffer, cursor));
                                cursor += 8;
                                uint lWeek = (System.BitConverter.ToUInt32(Buffer, cursor));
                                cursor += 4;

                                double gyrox = System.BitConverter.ToDouble(Buffer, cursor); cursor += 8;
                                double gyroy = System.BitConverter.ToDouble(Buffer, cursor); cursor += 8;
                                double gyroz = System.BitConverter.ToDouble(Buffer, cursor); cursor += 8;
                                double accx = System.BitConverter.ToDouble(Buffer, cursor); cursor += 8;
                                double accy = System.BitConverter.ToDouble(Buffer, cursor); cursor += 8;
                                double accz = System.BitConverter.ToDouble(Buffer, cursor); cursor += 8;
                                double utc_tod = System.BitConverter.ToDouble(Buffer, cursor); cursor += 8;
                                double IMUTemp = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                uint PPSflag = Buffer[cursor]; cursor += 1;
                                ImuData imuData = new ImuData();
                                // The record time comes from the payload week and seconds, not
                                // from the header.
                                GPStime gpstime = new GPStime((int)lWeek, sseconds);
                                imuData.Time = gpstime;
                                imuData.T = IMUTemp;
                                imuData.lWeek = (int)lWeek;
                                imuData.utc_tod = utc_tod;
                                imuData.PPSflag = PPSflag;
                                imuData.Gyro[0] = gyrox;
                                imuData.Gyro[1] = gyroy;
                                imuData.Gyro[2] = gyroz;
                                imuData.Acc[0] = accx;
                                imuData.Acc[1] = accy;
                                imuData.Acc[2] = accz;
                                IMUData.Add(imuData);
                                _bIs_IMUDataFinished = true;
                            }
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                        }
                    }
                    else if (messageID == 10002 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Full GNSS solution record with double-precision fields.
                        String strTp = Encoding.ASCII.GetString(Buffer, cursor, 4);
                        if (strTp.Equals("GNSS"))
                        {
                            ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                            ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                            ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));

                            if (check == crcValue)
                            {
                                // Skips the 4-byte tag plus one byte.
                                cursor += 5;
                                double sseconds = (System.BitConverter.ToDouble(Buffer, cursor));
                                cursor += 8;
                                uint lWeek = (System.BitConverter.ToUInt32(Buffer, cursor));
                                cursor += 4;
                                double lat = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double lon = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double alt = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double vel_n = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double vel_e = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double vel_d = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double std_lat = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double std_lon = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double std_alt = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double std_vel_n = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double std_vel_e = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double std_vel_d = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double speed = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double heading = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                uint stat = Buffer[cursor]; cursor += 1;
                                double diffage = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double Hdop = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double Pdop = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double Vdop = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double Tdop = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double Gdop = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                uint ns = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;
                                uint ns_used = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;
                                uint leapsec = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;
                                uint ns2 = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;
                                uint ns_used2 = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;
                                double baseline = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double heading2 = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double heading2_std = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double pitch2 = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double pitch2_std = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                uint postype = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;
                                uint postype2 = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;
                                uint solutionstatus = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;
                                uint ext_solutionstatus = Buffer[cursor]; cursor += 1;
                                uint timestatus = System.BitConverter.ToUInt32(Buffer, cursor); cursor += 4;


                                uint sysflag = Buffer[cursor]; cursor += 1;
                                // Read as an unsigned count and multiplied by 0.001 before being
                                // stored as delay.
                                double correage = System.BitConverter.ToUInt32(Buffer, cursor) * 0.001; cursor += 4;//correctionage
                                GNSSNavData Gnssnd = new GNSSNavData();
                                // mode 0 marks records from 10002, and 10003 produces mode 1, so
                                // consumers can tell which fields were filled.
                                Gnssnd.mode = 0;
                                Gnssnd.stat = stat;
                                GPStime gpstime = new GPStime((int)lWeek, sseconds);
                                Gnssnd.Time = gpstime;
                                Gnssnd.pos[0] = lat;
                                Gnssnd.pos[1] = lon;
                                Gnssnd.pos[2] = alt;
                                Gnssnd.pos_std[0] = std_lat;
                                Gnssnd.pos_std[1] = std_lon;
                                Gnssnd.pos_std[2] = std_alt;
                                Gnssnd.vel[0] = vel_n;
                                Gnssnd.vel[1] = vel_e;
                                Gnssnd.vel[2] = vel_d;
                                Gnssnd.vel_std[0] = std_vel_n;
                                Gnssnd.vel_std[1] = std_vel_e;
                                Gnssnd.vel_std[2] = std_vel_d;
                                Gnssnd.postype = postype;
                                Gnssnd.postype2 = postype2;
                                Gnssnd.sol_stat = solutionstatus;
                                Gnssnd.ext_sol_stat = ext_solutionstatus;
                                Gnssnd.timestat = timestatus;
                                Gnssnd.sysflag = sysflag;
                                Gnssnd.age = diffage;
                                Gnssnd.baseline = baseline;
                                Gnssnd.delay = correage;
                                Gnssnd.ext_sol_stat = ext_solutionstatus;
                                Gnssnd.Gdop = Gdop;
                                Gnssnd.Hdop = Hdop;
                                Gnssnd.Pdop = Pdop;
                                Gnssnd.Vdop = Vdop;
                                Gnssnd.Tdop = Tdop;
                                Gnssnd.speed = speed;
                                Gnssnd.heading = heading;
                                Gnssnd.heading2 = heading2;
                                Gnssnd.heading2_std = heading2_std;
                                Gnssnd.pitch2 = pitch2;
                                Gnssnd.pitch2_std = pitch2_std;
                                Gnssnd.leapsec = leapsec;
                                Gnssnd.ns = ns;
                                Gnssnd.ns2 = ns2;
                                Gnssnd.ns_used = ns_used;
                                Gnssnd.ns_used2 = ns_used2;
                                GnssNavData.Add(Gnssnd);
                                _bIs_GNSSDataFinished = true;
                            }
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                        }
                    }
                    else if (messageID == 10003 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Compact GNSS solution: the week comes before the seconds, velocities and
                        // deviations are floats, and the position types are single bytes.
                        String strTp = Encoding.ASCII.GetString(Buffer, cursor, 4);
                        if (strTp.Equals("GNSS"))
                        {
                            ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                            ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                            ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));

                            if (check == crcValue)
                            {
                                // Skips the 4-byte tag plus one byte.
                                cursor += 5;
                                uint lWeek = (System.BitConverter.ToUInt32(Buffer, cursor));
                                cursor += 4;
                                double sseconds = (System.BitConverter.ToDouble(Buffer, cursor));
                                cursor += 8;
                                double lat = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double lon = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                double alt = (System.BitConverter.ToDouble(Buffer, cursor)); cursor += 8;
                                float vel_n = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float vel_e = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float vel_d = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float std_lat = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float std_lon = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float std_alt = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float std_vel_n = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float std_vel_e = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float std_vel_d = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                uint postype = Buffer[cursor]; cursor += 1;
                                float diffage = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float Pdop = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                ushort ns = (System.BitConverter.ToUInt16(Buffer, cursor));
                                cursor += 2;
                                ushort ns2 = (System.BitConverter.ToUInt16(Buffer, cursor));
                                cursor += 2;
                                float heading2 = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                float heading2_std = (System.BitConverter.ToSingle(Buffer, cursor)); cursor += 4;
                                uint postype2 = Buffer[cursor]; cursor += 1;
                                // Skips 16 trailing bytes.
                                cursor += 16;
                                GNSSNavData Gnssnd = new GNSSNavData();
                                // stat takes the first position-type byte; fields absent from this
                                // layout are not assigned.
                                Gnssnd.mode = 1;
                                Gnssnd.stat = postype;
                                GPStime gpstime = new GPStime((int)lWeek, sseconds);
                                Gnssnd.Time = gpstime;
                                Gnssnd.pos[0] = lat;
                                Gnssnd.pos[1] = lon;
                                Gnssnd.pos[2] = alt;
                                Gnssnd.pos_std[0] = std_lat;
                                Gnssnd.pos_std[1] = std_lon;
                                Gnssnd.pos_std[2] = std_alt;
                                Gnssnd.vel[0] = vel_n;
                                Gnssnd.vel[1] = vel_e;
                                Gnssnd.vel[2] = vel_d;
                                Gnssnd.vel_std[0] = std_vel_n;
                                Gnssnd.vel_std[1] = std_vel_e;
                                Gnssnd.vel_std[2] = std_vel_d;
                                Gnssnd.age = diffage;
                                Gnssnd.Pdop = Pdop;
                                Gnssnd.heading2 = heading2;
                                Gnssnd.heading2_std = heading2_std;
                                Gnssnd.ns = ns;
                                Gnssnd.ns2 = ns2;
                                Gnssnd.postype2 = postype2;
                                GnssNavData.Add(Gnssnd);
                                _bIs_GNSSDataFinished = true;
                            }
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);

                        }

                    }
                    else if (messageID == 10004 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Event record: event counts and two event times that share one week.
                        String strTp = Encoding.ASCII.GetString(Buffer, cursor, 5);
                        if (strTp.Equals("EVENT"))
                        {
                            ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                            ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                            ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));

                            if (check == crcValue)
                            {
                                // Skips the 5-byte tag plus one byte.
                                cursor += 6;
                                uint EventCount = (System.BitConverter.ToUInt32(Buffer, cursor));
                                cursor += 4;
                                uint PreEventCount = (System.BitConverter.ToUInt32(Buffer, cursor));
                                cursor += 4;
                                uint lWeek = (System.BitConverter.ToUInt32(Buffer, cursor));
                                cursor += 4;
                                double EventTime_Gnss = (System.BitConverter.ToDouble(Buffer, cursor));
                                cursor += 8;
                                double EventTime_Imu = (System.BitConverter.ToDouble(Buffer, cursor));
                                cursor += 8;
                                EventData evdata = new EventData();
                                // Both event times use the same payload week.
                                GPStime gpstime = new GPStime((int)lWeek, EventTime_Gnss);
                                GPStime gpstime2 = new GPStime((int)lWeek, EventTime_Imu);
                                evdata.GnssTime = gpstime;
                                evdata.ImuTime = gpstime2;
                                evdata.EventCount = EventCount;
                                evdata.EventCountpre = PreEventCount;
                                EventData.Add(evdata);
                                _bIs_EVENTDataFinished = true;
                            }
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                        }
                    }
                    else if (messageID == 10005 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Lever arms and installation angles, with a 32-byte name.
                        String strTp = Encoding.ASCII.GetString(Buffer, cursor, 7);
                        if (strTp.Equals("CFG_UAV"))
                        {
                            ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                            ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                            ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));

                            if (check == crcValue)
                            {
                                // Skips the 7-byte tag plus one byte.
                                cursor += 8;
                                double seconds = (System.BitConverter.ToDouble(Buffer, cursor));
                                cursor += 8;
                                uint lWeek = (System.BitConverter.ToUInt32(Buffer, cursor));
                                cursor += 4;
                                // Fixed 32-byte ASCII field. Any padding bytes after the text stay
                                // in the decoded string.
                                string name = Encoding.ASCII.GetString(Buffer, cursor, 32);
                                cursor += 32;
                                int imu_shift_x = (System.BitConverter.ToInt32(Buffer, cursor));
                                cursor += 4;
                                int imu_shift_y = (System.BitConverter.ToInt32(Buffer, cursor));
                                cursor += 4;
                                int imu_shift_z = (System.BitConverter.ToInt32(Buffer, cursor));
                                cursor += 4;
                                float level_imu2gnss_l = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_imu2gnss_t = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_imu2gnss_v = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_gnss2ref_l = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_gnss2ref_t = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_gnss2ref_v = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float install_yaw2ant = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                int ref_shift_x = (System.BitConverter.ToInt32(Buffer, cursor));
                                cursor += 4;
                                int ref_shift_y = (System.BitConverter.ToInt32(Buffer, cursor));
                                cursor += 4;
                                int ref_shift_z = (System.BitConverter.ToInt32(Buffer, cursor));
                                cursor += 4;
                                // Skips 16 trailing bytes.
                                cursor += 16;
                                ConfigUav uavData = new ConfigUav();
                                GPStime gpstime = new GPStime((int)lWeek, seconds);
                                uavData.Time = gpstime;
                                uavData.name = name;
                                uavData.imu_shift[0] = imu_shift_x;
                                uavData.imu_shift[1] = imu_shift_y;
                                uavData.imu_shift[2] = imu_shift_z;
                                uavData.ref_shift[0] = ref_shift_x;
                                uavData.ref_shift[1] = ref_shift_y;
                                uavData.ref_shift[2] = ref_shift_z;
                                uavData.install_yaw2ant = install_yaw2ant;
                                uavData.level_gnss2ref[0] = level_gnss2ref_l;
                                uavData.level_gnss2ref[1] = level_gnss2ref_t;
                                uavData.level_gnss2ref[2] = level_gnss2ref_v;
                                uavData.level_imu2gnss[0] = level_imu2gnss_l;
                                uavData.level_imu2gnss[1] = level_imu2gnss_t;
                                uavData.level_imu2gnss[2] = level_imu2gnss_v;
                                UavData.Add(uavData);
                                _bIs_UAVDataFinished = true;
                            }
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                        }
                    }
                    else if (messageID == 10006 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Camera configuration: two names, a delay, a flag, a count and five lever
                        // arms.
                        String strTp = Encoding.ASCII.GetString(Buffer, cursor, 8);
                        if (strTp.Equals("CFG_CMOS"))
                        {
                            ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                            ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                            ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));

                            if (check == crcValue)
                            {
                                // Skips the 8-byte tag plus one byte.
                                cursor += 9;
                                double seconds = (System.BitConverter.ToDouble(Buffer, cursor));
                                cursor += 8;
                                uint lWeek = (System.BitConverter.ToUInt32(Buffer, cursor));
                                cursor += 4;
                                string name = Encoding.ASCII.GetString(Buffer, cursor, 32);
                                cursor += 32;
                                string cmos_name = Encoding.ASCII.GetString(Buffer, cursor, 32);
                                cursor += 32;
                                float cmos_delay = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                uint cmos_flag = Buffer[cursor];
                                cursor += 1;
                                uint cmos_num = Buffer[cursor];
                                cursor += 1;
                                float level_ref2cmos1_l = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos1_t = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos1_v = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos2_l = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos2_t = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos2_v = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos3_l = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos3_t = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos3_v = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos4_l = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos4_t = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos4_v = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos5_l = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos5_t = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                float level_ref2cmos5_v = (System.BitConverter.ToSingle(Buffer, cursor));
                                cursor += 4;
                                // Skips 60 trailing bytes after the fifth lever arm.
                                cursor += 60;
                                ConfigCmos cmosData = new ConfigCmos();
                                GPStime gpstime = new GPStime((int)lWeek, seconds);
                                cmosData.Time = gpstime;
                                cmosData.name = name;
                                cmosData.cmos_name = cmos_name;
                                cmosData.cmos_delay = cmos_delay;
                                cmosData.cmos_flag = cmos_flag;
                                cmosData.cmos_num = cmos_num;
                                cmosData.level_ref2cmos1[0] = level_ref2cmos1_l;
                                cmosData.level_ref2cmos1[1] = level_ref2cmos1_t;
                                cmosData.level_ref2cmos1[2] = level_ref2cmos1_v;
                                cmosData.level_ref2cmos2[0] = level_ref2cmos2_l;
                                cmosData.level_ref2cmos2[1] = level_ref2cmos2_t;
                                cmosData.level_ref2cmos2[2] = level_ref2cmos2_v;
                                cmosData.level_ref2cmos3[0] = level_ref2cmos3_l;
                                cmosData.level_ref2cmos3[1] = level_ref2cmos3_t;
                                cmosData.level_ref2cmos3[2] = level_ref2cmos3_v;
                                cmosData.level_ref2cmos4[0] = level_ref2cmos4_l;
                                cmosData.level_ref2cmos4[1] = level_ref2cmos4_t;
                                cmosData.level_ref2cmos4[2] = level_ref2cmos4_v;
                                cmosData.level_ref2cmos5[0] = level_ref2cmos5_l;
                                cmosData.level_ref2cmos5[1] = level_ref2cmos5_t;
                                cmosData.level_ref2cmos5[2] = level_ref2cmos5_v;
                                CmosData.Add(cmosData);
                                _bIs_CMOSDataFinished = true;
                            }
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                        }
                    }
                    else if (messageID == 309 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Event time tag: the payload's whole seconds and nanoseconds are combined
                        // with the header week.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        ulong check = CalculateBlockCRC32(Buffer, (int)(cursor - headerLen), (int)(headerLen + messageLen));
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        uint nEventIndex = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor++;
                        uint uchPolarityStatus = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor++;
                        cursor += 2;
                        uint ulCRCData = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        // EventTimeS and EventTimeNS are read at payload offsets 8 and 12.
                        uint EventTimeS = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint EventTimeNS = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        cursor += 4;
                        uint fEventTimeErr = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint nReceiverWeekTime = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        _bIs_ExEventTimeTag_Finished = true;
                        total2++;
                        // The time is WN plus EventTimeS + EventTimeNS·1e-9 seconds, so 100 s and
                        // 500000000 ns give 100.5 s.
                        exEventTimeTag.Add(new GPStime((int)WN, EventTimeS + EventTimeNS * 1e-9));
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                }
                else if (Buffer[cursor] == 0XAA && Buffer[cursor + 1] == 0x44 && Buffer[cursor + 2] == 0XB5)
                {
                    // Short-header sync. The header has a fixed 24 bytes: ID at bytes 4–5, payload
                    // length at 6–7, pt at 9, week at 10–11 and milliseconds at 12–15.
                    decodeState = 1;
                    //解包数量
                    ++numpackages;
                    if (numpackages > int.MaxValue - 5)
                        numpackages = 0;

                    // The header length is fixed here, not read from the stream.
                    uint headerLen = 24;
                    ushort messageID = (System.BitConverter.ToUInt16(Buffer, cursor + 4));
                    ushort messageLen = (System.BitConverter.ToUInt16(Buffer, cursor + 6));
                    byte reserved = Buffer[cursor + 8];
                    // Same length filter as for the long header. The rejected header is passed
                    // over one byte at a time.
                    if (messageLen > 10000) continue;//过滤长度

                    uint pt = Buffer[cursor + 9];
                    uint WN = (System.BitConverter.ToUInt16(Buffer, cursor + 10));
                    // MS is ulong in this header. The half-week arithmetic in the Galileo branch
                    // works on this type.
                    ulong MS = (System.BitConverter.ToUInt32(Buffer, cursor + 12));
                    byte receiverstatus = Buffer[cursor + 21];
                    cursor += (int)headerLen;

                    // Same field layout as long-header messages 7/14 up to af2, but always treated
                    // as BeiDou.
                    if (messageID == 15 && Buffer.Length - cursor >= messageLen + 4)//BDS
                    {
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        uint Prn = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double tow = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        uint Health = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint Iode = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        cursor += 4;

                        uint Week = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        cursor += 4;

                        double toe = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double A = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double dN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Mr = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double EccN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // Same half-week test as in message 1047. The record stores the payload
                        // Week.
                        if (toe - tow > 302400)
                        {
                            WN--;
                            tow += 604800;
                        }
                        else if (tow - toe > 302400)
                        {
                            WN++;
                            tow -= 604800;
                        }

                        double OmN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double AngI = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Om0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IODC = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Toc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double tgd = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        cursor += 8;

                        double Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        // Skips 20 trailing bytes after af2.
                        cursor += 4;
                        cursor += 8;
                        cursor += 8;
                        CMPNav bds = new CMPNav();
                        // Same PRN rebasing and rejection rule as for 1696/1697.
                        if (Prn < 64)
                            bds.ulPRN = Prn;
                        else if (Prn > DBS_PRN_PLUS)
                            bds.ulPRN = Prn - DBS_PRN_PLUS;
                        else
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        bds.lToc = Toc;
                        bds.lWeek = Week;
                        bds.dAf0 = Af0;
                        bds.dAf1 = Af1;
                        bds.dAf2 = Af2;
                        bds.iIODE = (int)Iode;
                        bds.dCrs = Crs;
                        bds.dDlta_N = dN;
                        bds.dM0 = Mr;
                        bds.dCuc = Cuc;
                        bds.dE = EccN;
                        bds.dCus = Cus;
                        bds.dSqr_A = Math.Sqrt(A);
                        bds.lToe = toe;
                        bds.dCic = Cic;
                        bds.dOmega = Om0;
                        bds.dCis = Cis;
                        bds.dI = AngI;
                        bds.dCrc = Crc;
                        bds.dW = OmN;
                        bds.dOmegaDot = OmDot;
                        bds.dIdot = IDot;
                        bds.ulRefWeek = Week;
                        bds.iSatHealth = (int)Health;
                        bds.dTGD = tgd;
                        bds.dIODC = IODC;
                        GPStime referenceTime = new GPStime((int)bds.ulRefWeek, toe);
                        bds.referenceTime = referenceTime;
                        // Only PRN and toe identify a duplicate here.
                        bool isexist = false;
                        for (int j = 0; j < BeidouNavs.Count; j++)
                        {
                            if (BeidouNavs[j].ulPRN == bds.ulPRN && BeidouNavs[j].lToe == bds.lToe)
                            {
                                isexist = true;
                                break;
                            }
                        }
                        if (!isexist && pt != 20)
                        {
                            BeidouNavs.Add(bds);
                            _bIs_BDSNavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    else if (messageID == 16 && Buffer.Length - cursor >= messageLen + 4)//GAL
                    {
                        // Galileo ephemeris with the same layout as long-header message 1122.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        uint Prn = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        bool F_NAV = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        bool I_NAV = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        byte E1BHS = (Buffer[cursor]);
                        cursor += 1;
                        byte E5aHS = (Buffer[cursor]);
                        cursor += 1;
                        byte E5bHS = (Buffer[cursor]);
                        cursor += 1;
                        cursor += 1;
                        cursor += 1;
                        cursor += 1;
                        cursor += 1;
                        cursor += 1;

                        uint IODE = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint toe = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        // Same half-week test as in 1122, applied to the ulong MS and the header
                        // WN that becomes the record's week.
                        if (toe - MS / 1000.0 > 302400)
                        {
                            WN--;
                            MS += 604800000;
                        }
                        else if (MS / 1000.0 - toe > 302400)
                        {
                            WN++;
                            MS -= 604800000;
                        }

                        double RootSma = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double Dlta_N = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double M0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double e = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double i = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Om0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        uint FNAV_Toc = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double FNAV_Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double FNAV_Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double FNAV_Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        uint INAV_Toc = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double INAV_Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double INAV_Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double INAV_Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double BGD1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double BGD2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        cursor += 4;
                        // Stores PRN 1–36 only. dataSource is not set in this branch.
                        if (Prn > 0 && Prn < 37)
                        {
                            GALNav gal = new GALNav();
                            gal.ulPRN = Prn;
                            gal.lWeek = WN;
                            gal.ulRefWeek = WN;
                            gal.iIODE = (int)IODE;
                            gal.dTGD[0] = BGD1;
                            gal.dTGD[1] = BGD2;
                            gal.dCrs = Crs;
                            gal.dDlta_N = Dlta_N;
                            gal.dM0 = M0;
                            gal.dCuc = Cuc;
                            gal.dE = e;
                            gal.dCus = Cus;
                            gal.dSqr_A = RootSma;
                            gal.lToe = toe;
                            gal.dCic = Cic;
                            gal.dOmega = Om0;
                            gal.dCis = Cis;
                            gal.dI = i;
                            gal.dCrc = Crc;
                            gal.dW = OmN;
                            gal.dOmegaDot = OmDot;
                            gal.dIdot = IDot;
                            GPStime referenceTime = new GPStime((int)gal.ulRefWeek, toe);
                            gal.referenceTime = referenceTime;
                            // Clock set and health are chosen as in 1122: F/NAV first, then I/NAV.
                            if (F_NAV)
                            {
                                gal.dAf0 = FNAV_Af0;
                                gal.dAf1 = FNAV_Af1;
                                gal.dAf2 = FNAV_Af2;
                                gal.iSatHealth = Convert.ToInt32(E5aHS);
                                gal.lToc = FNAV_Toc;
                            }
                            else if (I_NAV)
                            {
                                gal.dAf0 = INAV_Af0;
                                gal.dAf1 = INAV_Af1;
                                gal.dAf2 = INAV_Af2;
                                gal.iSatHealth = Convert.ToInt32(E1BHS & E5bHS);
                                gal.lToc = INAV_Toc;
                            }
                            // Only PRN and toe identify a duplicate here.
                            bool isexist = false;
                            for (int j = 0; j < GALNavs.Count; j++)
                            {
                                if (GALNavs[j].ulPRN == gal.ulPRN && GALNavs[j].lToe == gal.lToe)
                                {
                                    isexist = true;
                                    break;
                                }
                            }
                            if (!isexist && pt != 20)
                            {
                                GALNavs.Add(gal);
                                _bIs_GALNavFinished = true;
                            }
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    else if (messageID == 14 && Buffer.Length - cursor >= messageLen + 4)//GPS
                    {
                        // GPS-format ephemeris. PRN up to 160 goes to GPSNavs with no QZSS split,
                        // and PRN above 160 goes to BeiDou.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }
                        uint Prn = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double tow = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        uint Health = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        uint Iode = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        cursor += 4;

                        uint Week = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        cursor += 4;

                        double toe = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        if (toe - tow > 302400)
                        {
                            WN--;
                            tow += 604800;
                        }
                        else if (tow - toe > 302400)
                        {
                            WN++;
                            tow -= 604800;
                        }
                        // Same 1024-week restoration of the payload Week as in long-header
                        // messages 7/14.
                        if (WN > Week && (WN - Week) % 1024 == 0)
                            Week = WN;

                        double A = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double dN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Mr = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double EccN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmN = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cuc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cus = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Crs = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cic = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Cis = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double AngI = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Om0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double OmDot = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double IODC = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;

                        double Toc = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double tgd = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        double Af2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        // Skips 4 + 8 + 8 trailing bytes after af2.
                        cursor += 4;

                        cursor += 8;

                        cursor += 8;

                        // dSatPrec is not set in either path of this branch.
                        if (Prn <= 160)
                        {
                            NavData nav = new NavData();
                            nav.ulPRN = Prn;
                            nav.lToc = Toc;
                            nav.lWeek = Week;
                            nav.dAf0 = Af0;
                            nav.dAf1 = Af1;
                            nav.dAf2 = Af2;
                            nav.iIODE = (int)Iode;
                            nav.dCrs = Crs;
                            nav.dDlta_N = dN;
                            nav.dM0 = Mr;
                            nav.dCuc = Cuc;
                            nav.dE = EccN;
                            nav.dCus = Cus;
                            nav.dSqr_A = Math.Sqrt(A);
                            nav.lToe = toe;
                            nav.dCic = Cic;
                            nav.dOmega = Om0;
                            nav.dCis = Cis;
                            nav.dI = AngI;
                            nav.dCrc = Crc;
                            nav.dW = OmN;
                            nav.dOmegaDot = OmDot;
                            nav.ulRefWeek = Week;
                            nav.dIdot = IDot;
                            nav.iSatHealth = (int)Health;
                            nav.dTGD = tgd;
                            nav.dIODC = IODC;
                            GPStime referenceTime = new GPStime((int)nav.ulRefWeek, toe);
                            nav.referenceTime = referenceTime;
                            bool isexist = false;
                            for (int j = 0; j < GPSNavs.Count; j++)
                            {
                                if (GPSNavs[j].ulPRN == nav.ulPRN && GPSNavs[j].lToe == nav.lToe)
                                {
                                    isexist = true;
                                    break;
                                }
                            }
                            if (!isexist && pt != 20)
                            {
                                GPSNavs.Add(nav);
                                _bIs_GPSNavFinished = true;
                            }

                        }
                        else//BDS
                        {
                            CMPNav bds = new CMPNav();
                            bds.lToc = Toc;
                            bds.lWeek = Week;
                            // BeiDou PRN = PRN − 160.
                            bds.ulPRN = Prn - 160;
                            bds.dAf0 = Af0;
                            bds.dAf1 = Af1;
                            bds.dAf2 = Af2;
                            bds.iIODE = (int)Iode;
                            bds.dCrs = Crs;
                            bds.dDlta_N = dN;
                            bds.dM0 = Mr;
                            bds.dCuc = Cuc;
                            bds.dE = EccN;
                            bds.dCus = Cus;
                            bds.dSqr_A = Math.Sqrt(A);
                            bds.lToe = toe;
                            bds.dCic = Cic;
                            bds.dOmega = Om0;
                            bds.dCis = Cis;
                            bds.dI = AngI;
                            bds.dCrc = Crc;
                            bds.dW = OmN;
                            bds.dOmegaDot = OmDot;
                            bds.dIdot = IDot;
                            bds.ulRefWeek = Week;
                            bds.iSatHealth = (int)Health;
                            bds.dTGD = tgd;
                            bds.dIODC = IODC;
                            GPStime referenceTime = new GPStime((int)bds.ulRefWeek, toe);
                            bds.referenceTime = referenceTime;
                            bool isexist = false;
                            for (int j = 0; j < BeidouNavs.Count; j++)
                            {
                                if (BeidouNavs[j].ulPRN == bds.ulPRN && BeidouNavs[j].lToe == bds.lToe)
                                {
                                    isexist = true;
                                    break;
                                }
                            }

                            if (!isexist && pt != 20)
                            {
                                BeidouNavs.Add(bds);
                                _bIs_BDSNavFinished = true;
                            }
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    else if (messageID == 17 && Buffer.Length - cursor >= messageLen + 4)//GLO
                    {
                        // Same layout and processing as long-header message 723, except that the
                        // byte read there as almreferencetime is skipped.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        int SatelliteID = System.BitConverter.ToInt16(Buffer, cursor);
                        cursor += 2;

                        int glonassfrequency = (System.BitConverter.ToInt16(Buffer, cursor));//频道号
                        cursor += 2;

                        cursor += 1;
                        cursor += 1;

                        int weeknumber = System.BitConverter.ToInt16(Buffer, cursor);
                        cursor += 2;

                        double almreferencetimetow = (System.BitConverter.ToUInt32(Buffer, cursor)) / 1000.0;
                        cursor += 4;

                        ulong deltautoffsetsconst = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;
                        deltautoffsetsconst = 10800 - deltautoffsetsconst;

                        cursor += 2;

                        cursor += 1;
                        cursor += 1;

                        cursor += 4;

                        uint health = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;

                        double kp_x_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double kp_y_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double kp_z_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_x_vel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_y_vel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_z_vel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_x_accel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_y_accel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double ecef_z_accel_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        double tau_n_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        cursor += 8;

                        double gamma_n = System.BitConverter.ToDouble(Buffer, cursor);
                        cursor += 8;

                        //Tk
                        ulong Tk = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;

                        cursor += 4;

                        cursor += 4;

                        ulong ST = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;
                        uint Flags = System.BitConverter.ToUInt32(Buffer, cursor);
                        GLONav nav = new GLONav();
                        // referenceTime and Tb are derived exactly as in message 723.
                        nav.referenceTime = new GPStime(weeknumber, almreferencetimetow) - deltautoffsetsconst;
                        nav.prn = SatelliteID - 37;
                        nav.Tb = Constant.GetTKFromUTC(nav.referenceTime);
                        if (nav.prn > 0 && pt != 20)
                        {
                            nav.leapseconds = (int)deltautoffsetsconst;
                            nav.TauN = -tau_n_n;
                            nav.GammaN = gamma_n;
                            nav.Tk = Tk;
                            nav.x = kp_x_n / 1000;
                            nav.u = ecef_x_vel_n / 1000;
                            nav.xls = ecef_x_accel_n / 1000;
                            nav.status = (int)health;
                            nav.y = kp_y_n / 1000;
                            nav.v = ecef_y_vel_n / 1000;
                            nav.yls = ecef_y_accel_n / 1000;
                            nav.channel = glonassfrequency - 7;
                            nav.z = kp_z_n / 1000;
                            nav.w = ecef_z_vel_n / 1000;
                            nav.zls = ecef_z_accel_n / 1000;
                            nav.rundays = (int)ST;
                            GLOChannelDic[nav.prn] = nav.channel;
                            GLONavs.Add(nav);
                            _bIs_GLONavFinished = true;
                        }
                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    else if (messageID == 8 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // First half of the staged GPS pair. The eight coefficients go into
                        // ion_temp, and the record is queued only once message 19 has also been
                        // seen.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        double A0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A3 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B3 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        ion_temp.A0 = A0;
                        ion_temp.A1 = A1;
                        ion_temp.A2 = A2;
                        ion_temp.A3 = A3;
                        ion_temp.B0 = B0;
                        ion_temp.B1 = B1;
                        ion_temp.B2 = B2;
                        ion_temp.B3 = B3;
                        _bIs_GPSSubION_Finished = true;
                        // Appends ion_temp once its UTC half has arrived.
                        if (_bIs_GPSSubUTC_Finished)
                        {
                            _bIs_ION_Finished = true;
                            IONs.Add(ion_temp);
                        }

                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    else if (messageID == 19 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // Second half of the staged GPS pair: the UTC terms and leap seconds go
                        // into ion_temp.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        // Two uint32 fields come before the UTC doubles. They are read but not
                        // stored.
                        uint A0 = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;
                        uint A1 = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;
                        double UTC_A0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double UTC_A1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        uint FMA_GPS_3 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint FMA_GPS_4 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        int LeapSeconds = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;
                        int FMA_GPS_6 = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;
                        int FMA_GPS_7 = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;

                        ion_temp.UTC_A0 = UTC_A0;
                        ion_temp.UTC_A1 = UTC_A1;
                        ion_temp.LeapSeconds = LeapSeconds;
                        _bIs_GPSSubUTC_Finished = true;
                        // Appends ion_temp once its coefficient half has arrived.
                        if (_bIs_GPSSubION_Finished)
                        {
                            _bIs_ION_Finished = true;
                            IONs.Add(ion_temp);
                        }

                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                    else if (messageID == 4 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // BeiDou counterpart of short-header message 8, staging the coefficients
                        // in bdion_temp.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        double A0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double A3 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B2 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double B3 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;

                        bdion_temp.A0 = A0;
                        bdion_temp.A1 = A1;
                        bdion_temp.A2 = A2;
                        bdion_temp.A3 = A3;
                        bdion_temp.B0 = B0;
                        bdion_temp.B1 = B1;
                        bdion_temp.B2 = B2;
                        bdion_temp.B3 = B3;
                        _bIs_CMPSubION_Finished = true;
                        // Queues bdion_temp once the UTC half from 2012 has arrived.
                        if (_bIs_CMPSubUTC_Finished)
                        {
                            _bIs_ION_BDS_Finished = true;
                            IONs_BDS.Add(bdion_temp);
                        }

                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }
                    else if (messageID == 2012 && Buffer.Length - cursor >= messageLen + 4)
                    {
                        // BeiDou counterpart of message 19. It completes bdion_temp with the UTC
                        // terms and leap seconds.
                        ulong crcValue = System.BitConverter.ToUInt32(Buffer, cursor + messageLen);
                        ulong calValue = CalculateBlockCRC32_2((uint)(cursor - headerLen), headerLen + messageLen, Buffer);
                        if (calValue != crcValue)
                        {
                            cursor--;
                            cursurTmp1 = Math.Max(0, cursor - 6);
                            continue;
                        }

                        uint A0 = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;
                        uint A1 = System.BitConverter.ToUInt32(Buffer, cursor);
                        cursor += 4;
                        double UTC_A0 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        double UTC_A1 = (System.BitConverter.ToDouble(Buffer, cursor));
                        cursor += 8;
                        uint FMA_GPS_3 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        uint FMA_GPS_4 = (System.BitConverter.ToUInt32(Buffer, cursor));
                        cursor += 4;
                        int LeapSeconds = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;
                        int FMA_GPS_6 = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;
                        int FMA_GPS_7 = System.BitConverter.ToInt32(Buffer, cursor);
                        cursor += 4;

                        bdion_temp.UTC_A0 = UTC_A0;
                        bdion_temp.UTC_A1 = UTC_A1;
                        bdion_temp.LeapSeconds = LeapSeconds;
                        _bIs_CMPSubUTC_Finished = true;
                        if (_bIs_CMPSubION_Finished)
                        {
                            _bIs_ION_BDS_Finished = true;
                            IONs_BDS.Add(bdion_temp);
                        }

                        cursor--;
                        cursurTmp1 = Math.Max(0, cursor - 6);
                    }

                }

            }

            // Index up to which the caller may discard bytes.
            return cursurTmp1;
        }
        /// <summary>
        /// Sign-extends an 8-bit value held in the low byte of a ushort: if bit 7 is set, the high
        /// byte becomes 0xFF. For example, 0x0080 becomes 0xFF80, which is −128 as a short, while
        /// 0x007F is unchanged.
        /// </summary>
        public static void MACRO_SET_UPPER(ref ushort word_to_set)
        {
            if ((word_to_set & 0x0080) != 0)		/* Check if leftmost bit is 1 */
                word_to_set = (ushort)(word_to_set | 0xFF00);	/* Make leftmost bits 1 */
        }

        /// <summary>
        /// Builds a 16-bit word from two bytes of the word table, the first as the high byte. For
        /// example, bytes 0x12 and 0x34 give 0x1234.
        /// </summary>
        public static void MACRO_MAKE_EPH_WORD(ref ushort e_wd, int w1, int b1, int w2, int b2, byte[,] hex_ephemeris)
        {
            e_wd = (ushort)((hex_ephemeris[w1, b1] << 8) | hex_ephemeris[w2, b2]);
        }
        /// <summary>
        /// Returns the table entry for one byte of a reflected CRC-32 with polynomial 0xEDB88320.
        /// It runs eight shift steps and XORs in the polynomial whenever the bit shifted out is 1.
        /// </summary>
        public static ulong CRC32Value_2(int i)
        {
            const ulong CRC32Key = 0xEDB88320;
            int j;
            ulong ulCRC;
            ulCRC = (ulong)i;
            for (j = 8; j > 0; j--)
            {
                if ((ulCRC & 1) == 1)
                    ulCRC = (ulCRC >> 1) ^ CRC32Key;
                else
                    ulCRC >>= 1;
            }
            return ulCRC;
        }
        /// <summary>
        /// Processes ulCount bytes from index 0, with CRC starting at 0 and no final inversion. CRC
        /// stays within 32 bits, so the (int) cast keeps every bit that the 0xFF mask uses.
        /// </summary>
        public static ulong CalculateBlockCRC32_2(byte[] uBuffer, ulong ulCount) /* Calculates the CRC-32 of a block */
        {
            ulong temp1, temp2;
            ulong CRC = 0;
            int i = 0;

            // Each byte updates CRC = (CRC >> 8) ^ entry((CRC ^ byte) & 0xFF).
            while (ulCount-- != 0)
            {
                temp1 = (CRC >> 8) & 0x00FFFFFF;
                temp2 = CRC32Value_2(((int)CRC ^ uBuffer[i++]) & 0xff);
                CRC = temp1 ^ temp2;
            }
            return CRC;
        }
        /// <summary>
        /// Copies len bytes starting at start into a new array and returns their CRC. Decode passes
        /// the header start and the header-plus-payload length.
        /// </summary>
        public static ulong CalculateBlockCRC32_2(uint start, uint len, byte[] buf)
        {
            byte[] tmp = new byte[len];
            Array.Copy(buf, start, tmp, 0, len);
            return CalculateBlockCRC32_2(tmp, len);
        }
        /// <summary>
        /// Instance version of CRC32Value_2 taking a ulong. It gives the same entry for the same
        /// byte.
        /// </summary>
        private ulong CRC32Value(ulong i)
        {
            const ulong CRC32Key = 0xEDB88320;
            int j;
            ulong ulCRC;
            ulCRC = i;
            for (j = 8; j > 0; j--)
            {
                if ((ulCRC & 1) != 0)
                    ulCRC = (ulCRC >> 1) ^ CRC32Key;
                else
                    ulCRC >>= 1;
            }
            return ulCRC;
        }
        /// <summary>
        /// Same CRC as CalculateBlockCRC32_2, but it reads bts in place from stindex instead of
        /// copying. A length of 0 returns 0.
        /// </summary>
        public ulong CalculateBlockCRC32(byte[] bts, int stindex, int length) /* Calculates the CRC-32 of a block */
        {
            ulong temp1, temp2;
            ulong CRC = 0;
            int length1 = length;
            int i = 0;

            while (length1-- != 0)
            {
                temp1 = (CRC >> 8) & 0x00FFFFFF;
                temp2 = CRC32Value((CRC ^ bts[stindex + i]) & 0xff);
                i++;
                CRC = temp1 ^ temp2;
            }
            return CRC;
        }
        /// <summary>
        /// Reads bitsLength bits starting at bit bitStart, counting from the most significant bit
        /// of data[0], as an unsigned value. For example, bitStart 43 with length 3 selects byte 5
        /// at bit offset 3. One byte is loaded, shifted left 59 and then right 61, leaving bits 3–5
        /// of byte 5.
        /// </summary>
        public ulong GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            int iByteStart = bitStart / 8;
            int iBitStart = bitStart % 8;
            int iByteLen = (iBitStart + bitsLength + 7) / 8;

            // Returns 0 when the requested bits run past the end of data. At most 8 bytes fit in
            // the accumulator, so iBitStart + bitsLength has to stay within 64.
            if (iByteStart + iByteLen > data.Length)
            {

                return 0;
            }

            ulong result = 0;

            for (int i = 0; i < iByteLen; i++)
            {
                result = result << 8 | data[iByteStart + i];
            }

            // The left shift removes the bits before the field, and the right shift removes the
            // bits after it.
            result = result << (64 - (iByteLen * 8) + iBitStart) >> (64 - bitsLength);
            return result;
        }
        /// <summary>
        /// Same extraction as GetBitUInt64, then sign-extended from bit bitsLength − 1.
        /// </summary>
        public long GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            int iByteStart = bitStart / 8;
            int iBitStart = bitStart % 8;
            int iByteLen = (iBitStart + bitsLength + 7) / 8;

            if (iByteStart + iByteLen > data.Length)
            {
                return 0;
            }

            ulong result = 0;

            for (int i = 0; i < iByteLen; i++)
            {
                result = result << 8 | data[iByteStart + i];
            }

            result = result << (64 - (iByteLen * 8) + iBitStart) >> (64 - bitsLength);

            // If the field's top bit is set, every bit above the field is filled with 1. For
            // example, the 8 bits 0xF0 become −16.
            ulong Ntemp = 1;
            Ntemp <<= (bitsLength - 1);
            Ntemp = result & Ntemp;
            if (Ntemp >= 1)
            {
                Ntemp = (ulong.MaxValue << bitsLength);
                result = result | Ntemp;
            }
            return (long)result;
        }

        /// <summary>
        /// Moves week by whole multiples of 1024 so that it lands within about half a cycle of the
        /// current week w. For example, week 1232 with w 2256 gives (2256 − 1232 + 512) / 1024 = 1,
        /// so the result is 2256.
        /// </summary>
        private uint adjgpsweek(uint week)
        {
            uint w;
            // w is the current week, taken from the system UTC clock.
            w = (uint)new GPStime(DateTime.UtcNow).Week;
            // A clock earlier than week 1560 is treated as week 1560.
            if (w < 1560) w = 1560;
            // The unsigned arithmetic also covers weeks above w. With week = w + 600, w − week +
            // 512 wraps to 2^32 − 88; the quotient times 1024 is 2^32 − 1024, and the sum wraps to
            // week − 1024.
            return week + ((w - week + 512) / 1024) * 1024;
        }

    }
}
