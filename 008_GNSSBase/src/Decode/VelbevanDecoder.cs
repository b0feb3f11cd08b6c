/*
 * Turns a stream of binary receiver log frames into GNSS ephemerides, ionosphere/UTC parameters
 * and multi-system observation epochs. DecodeStream appends each incoming chunk to listBuffer and
 * runs Decode over the whole buffer. Decode scans for a three-byte sync pattern, checks the CRC-32
 * of each complete frame, branches on the message ID, and returns how many leading bytes the
 * caller may drop, so an incomplete frame at the tail stays buffered for the next call. Decoded
 * items go into private per-kind lists and set a matching public flag; the caller polls the flags
 * and calls the matching Get method, which returns the items, empties the list and clears the
 * flag. curWeek, GLOChannelDic and AntID carry state from one frame to the next and across calls.
 */
using GNSSBase.BaseCls;
using GNSSBase.Sate;
using System;
using System.Collections.Generic;

namespace GNSSBase.Decode
{
    /// <summary>
    /// One instance holds the decode state for one byte stream. The queues, flags, listBuffer and
    /// curWeek are plain instance fields with no locking, so concurrent calls to DecodeStream and
    /// the Get methods need synchronization supplied by the caller.
    /// </summary>
    public class VelbevanDecoder
    {
        /// <summary>
        /// Counts frames of the three range formats (IDs 140, 32141 and 43). It returns to 0 once
        /// it passes 2147483642, a few steps below int.MaxValue, so the increment cannot overflow.
        /// </summary>
        public int numpackages = 0;
        public static double FCONST = -0.0000000004442807633;
        /// <summary>
        /// Powers of two used as scale factors for raw ephemeris fields, each derived from the one
        /// before it. TWOM5 is 2^-5, TWOM11 = 2^-5/64 = 2^-11, and TWOM19 = 2^-11/256 = 2^-19, so
        /// each TWOMn equals 2^-n; likewise TWOM29 = TWOM23/64 = 2^-29. Changing one value shifts
        /// every constant derived from it.
        /// </summary>
        public static double TWOM5 = 0.03125;
        public static double TWOM11 = TWOM5 / 64.0;
        public static double TWOM19 = TWOM11 / 256.0;
        public static double TWOM20 = (TWOM19 / 2.0);
        public static double TWOM21 = (TWOM20 / 2.0);
        public static double TWOM23 = (TWOM21 / 4.0);
        public static double TWOM24 = (TWOM23 / 2.0);
        public static double TWOM27 = (TWOM24 / 8.0);
        public static double TWOM29 = (TWOM23 / 64.0);
        public static double TWOM30 = (TWOM29 / 2.0);
        public static double TWOM31 = (TWOM30 / 2.0);
        public static double TWOM33 = (TWOM31 / 4.0);
        public static double TWOM38 = (TWOM33 / 32.0);
        public static double TWOM43 = (TWOM38 / 32.0);
        public static double TWOM50 = (TWOM43 / 128.0);
        public static double TWOM55 = (TWOM50 / 32.0);
        /// <summary>
        /// Equals 0.25 × 2^-31 = 2^-33. RAWEPHEM decoding multiplies af0 by it after clearing the
        /// two lowest bits of the raw value.
        /// </summary>
        public static double TWOM3125 = 0.25 * TWOM31;
        public static double TWOP11 = 2048.0;
        public static double TWOP12 = (TWOP11 * 2.0);
        public static double TWOP14 = (TWOP12 * 4.0);
        public static double TWOP16 = (TWOP14 * 4.0);
        public static double TWOP12_INTEGER = 4096.0;
        public static double TWOP16_INTEGER = 65536.0;
        /// <summary>
        /// Scale factors that fold π into the power of two for the angle and angle-rate fields of
        /// RAWEPHEM. m0, omega0, i0 and omega use π·2^-31; deltaN, omegaDot and idot use π·2^-43.
        /// </summary>
        public static double PITWOM31 = Math.PI * TWOM31;
        public static double PITWOM43 = Math.PI * TWOM43;
        public static double RootGM = 19964980.54094;
        public static double OMEGA = 7.2921151467e-005;
        /// <summary>
        /// Offsets that place BeiDou and Galileo PRNs after GPS and GLONASS in one shared 1..224
        /// numbering. A BeiDou PRN 1..64 becomes 161..224 and a Galileo PRN 1..37 becomes 81..117.
        /// Each satellite therefore gets its own slot in the 224-entry range arrays and can be
        /// split back out by range later.
        /// </summary>
        private const int DBS_PRN_PLUS = 160;
        private const int GAL_PRN_PLUS = 80;
       
        /// <summary>
        /// Queues of decoded items waiting to be collected. Decode appends to them and only the
        /// matching Get method empties one, so a queue keeps growing while its items go
        /// uncollected.
        /// </summary>
        private List<double[]> PosXYZlist = new List<double[]>();
        private List<NFileHeader> IONs = new List<NFileHeader>();
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        private List<NavData> GPSNavs = new List<NavData>();
        private List<GLONav> GLONavs = new List<GLONav>();
        private List<CMPNav> BeidouNavs = new List<CMPNav>();
        private List<GALNav> GALNavs = new List<GALNav>();
        /// <summary>
        /// Holds the epoch most recently built from a range message. A new object is created before
        /// every add, so epochs already queued in GNSSObservs are not changed by later frames.
        /// </summary>
        private EpochObserv GnssEpoch = new EpochObserv();
        /// <summary>
        /// Pending-data flags. Decode sets a flag to true when it queues an item of that kind, and
        /// the matching Get method sets it back to false, so a caller can poll them to see what to
        /// collect. _bIs_1004Finished covers observation epochs from all three range formats.
        /// </summary>
        public bool _bIs_1004Finished = false;
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_BDSNavFinished = false;
        public bool _bIs_GALNavFinished = false;
        public bool _bIs_1005Finished = false;
        public bool _bIs_ION_Finished = false;
        /// <summary>
        /// Highest week number seen in a header whose time-status byte is 160 and whose week is
        /// below 3072. It starts at 0 and is used to lift weeks that are behind it by whole
        /// multiples of 1024.
        /// </summary>
        uint curWeek = 0;
        /// <summary>
        /// Set to 1 whenever Decode finds the sync bytes of a frame.
        /// </summary>
        public int decodeState;

        /// <summary>
        /// Returns the queued ionosphere/UTC records in arrival order, then empties the queue and
        /// clears _bIs_ION_Finished. A second call with no new data in between returns an empty
        /// array.
        /// </summary>
        public NFileHeader[] GetIONdatas()
        {
            NFileHeader[] ionobs = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return ionobs;
        }
        
        /// <summary>
        /// Same hand-off for observation epochs: the array holds every epoch queued since the last
        /// call, oldest first, and both the queue and _bIs_1004Finished are reset.
        /// </summary>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            EpochObserv[] GNSSEpochdatas = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return GNSSEpochdatas;
        }
        
        /// <summary>
        /// Hands off the GPS ephemeris queue in the same way. It holds records from both message 7
        /// and the raw-subframe message 41, since both append to GPSNavs.
        /// </summary>
        public NavData[] GetGPSNdatas()
        {
            NavData[] nds = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return nds;

        }

        /// <summary>
        /// Hands off BeiDou ephemerides from message 1583, emptying the queue and clearing the flag
        /// as above.
        /// </summary>
        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] nds = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            _bIs_BDSNavFinished = false;
            return nds;

        }


        /// <summary>
        /// Hands off GLONASS ephemerides from message 723. Unlike the other ephemeris queues, these
        /// are not checked for duplicates, so a repeated broadcast appears once per received frame.
        /// </summary>
        public GLONav[] GetGLONdatas()
        {
            GLONav[] nds = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return nds;
        }

        /// <summary>
        /// Hands off Galileo ephemerides from message 1122, emptying the queue and clearing the
        /// flag as above.
        /// </summary>
        public GALNav[] GetGALNdatas()
        {
            GALNav[] nds = GALNavs.ToArray();
            GALNavs.Clear();
            _bIs_GALNavFinished = false;
            return nds;

        }


        /// <summary>
        /// Returns a new list copied from PosXYZlist, so clearing PosXYZlist afterwards leaves the
        /// returned list intact. The double arrays inside are shared with the old list, not copied.
        /// </summary>
        public List<double[]> GetStationPosList()
        {
            var xyzs = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return xyzs;
        }
        /// <summary>
        /// Antenna number used to filter message 32141. -1 means none is chosen yet, and the first
        /// record decoded latches its antenna nibble here. Records from any other antenna are
        /// skipped until the caller sets this back to -1.
        /// </summary>
        public int AntID = -1;
        /// <summary>
        /// Maps a GLONASS slot number (PRN minus 37) to the frequency channel learned from message
        /// 723 (channel field minus 7). The range decoders look here first and fall back to
        /// GloSatellite.GetChannel only for slots not seen yet. Newer ephemerides overwrite
        /// entries, and nothing removes them.
        /// </summary>
        private Dictionary<int, int> GLOChannelDic = new Dictionary<int, int>();


        /// <summary>
        /// Appends length bytes of ReadByts, starting at start, to listBuffer, decodes everything
        /// buffered, then drops the prefix Decode reports as consumed. Array.Copy throws if start
        /// and length run past the end of ReadByts.
        /// </summary>
        public void DecodeStream(byte[] ReadByts, int start, int length)
        {
            byte[] temBuffer = new byte[length];
            Array.Copy(ReadByts, start, temBuffer, 0, length);
            listBuffer.AddRange(temBuffer);
            // Decode sees the whole buffer each time, so a frame split across two calls is decoded
            // once its last bytes arrive. The returned count stops six bytes before the point
            // where parsing of the last CRC-valid frame ended, and the bytes after that point are
            // rescanned next time.
            int headLength = Decode(listBuffer.ToArray());
            listBuffer.RemoveRange(0, headLength);
            // Limits memory when frames stop completing: once more than 11000 bytes remain, the
            // oldest 8000 are discarded, so 11500 bytes shrink to 3500. A partial frame inside the
            // dropped prefix is lost.
            if (listBuffer.Count > 11000)
            {
                listBuffer.RemoveRange(0, 8000);
            }
        }
        /// <summary>
        /// Holds unconsumed stream bytes between calls. It is public, so outside code can inspect
        /// or clear it; the initial capacity of 12000 sits above the 11000-byte trim threshold.
        /// </summary>
        public List<byte> listBuffer = new List<byte>(12000);
        /// <summary>
        /// Convenience overload that buffers and decodes the whole array.
        /// </summary>
        public void DecodeStream(byte[] read)
        {
            DecodeStream(read, 0, read.Length);
        }

        /// <summary>
        /// Scans Buffer for frames, decodes each complete frame whose CRC matches, and returns the
        /// number of leading bytes the caller may discard (0 if no frame was decoded). Per-frame
        /// values such as week, ms and timeState are locals of one loop pass. The queues, flags,
        /// curWeek, GLOChannelDic and AntID persist across frames and calls.
        /// </summary>
        public int Decode(byte[] Buffer)
        {
            int headLength = 0;
            // Stops 28 bytes before the end, so the fixed header reads below (the last is the
            // 4-byte ms at offset 16) stay inside the array for a sync pattern near the tail. A
            // frame that starts in those last bytes is left for the next call.
            for (int bufReadIdx = 0; bufReadIdx < Buffer.Length - 28; bufReadIdx++)
            {
                // Any byte that does not begin this three-byte pattern is stepped over one at a
                // time, so noise or broken frames between valid frames are skipped without losing
                // sync.
                if ((Buffer[bufReadIdx] == 0xAA) && (Buffer[bufReadIdx + 1] == 0x44) && (Buffer[bufReadIdx + 2] == 0x12))
                {
                    this.decodeState = 1;
                    // Header layout as read here, in BitConverter's little-endian order on the
                    // usual platforms: byte 3 is the header length, bytes 4–5 the message ID,
                    // bytes 8–9 the payload length, byte 13 a time-status value, bytes 14–15 the
                    // week and bytes 16–19 the millisecond count.
                    uint ulHeaderLength = Buffer[bufReadIdx + 3];

                    ushort messageID = BitConverter.ToUInt16(Buffer, bufReadIdx + 4);
                    ushort messageLength = BitConverter.ToUInt16(Buffer, bufReadIdx + 8);
                    // A payload length above 10000 is taken as a false sync match, and the scan
                    // moves on one byte. This also keeps the CRC copy below from allocating a huge
                    // block.
                    if (messageLength > 10000) continue;
                    uint timeState = Buffer[bufReadIdx + 13];
                    uint week = BitConverter.ToUInt16(Buffer, bufReadIdx + 14);
                    // Widens a 10-bit week: values 501..1023 get 1024 added, so 1000 becomes 2024.
                    // A week of 0 makes the whole frame skipped, and other values pass unchanged.
                    if (week < 1024 && week > 500)
                    {
                        week += 1024;
                    }
                    else if (week == 0)
                    {
                        continue;
                    }
                    // Only headers with time-status 160 can raise curWeek, and only to a week
                    // below 3072. curWeek therefore only increases and holds the latest such week.
                    if (timeState == 160 && week > curWeek && week < 3072)
                    {
                        curWeek = week;
                    }
                    // Lifts a week that is behind curWeek by an exact multiple of 1024. With
                    // curWeek 2248, a header week of 200 (left unchanged above because it is at
                    // most 500) differs by 2048 and becomes 2248; a difference of 1 or 1023 is
                    // left alone.
                    if(curWeek> week && (curWeek- week)%1024==0)
                    {
                        week = curWeek;
                    }

                    // Millisecond count from the header. The range decoders turn it into epoch
                    // seconds with ms / 1000.0, and the Galileo branch may shift it by a whole
                    // week of milliseconds.
                    uint ms = BitConverter.ToUInt32(Buffer, bufReadIdx + 16);
                  
                    // The frame is processed only when the header, the payload and the 4-byte CRC
                    // are all in the buffer. Otherwise the loop keeps scanning without advancing
                    // headLength, so the partial frame stays buffered.
                    if ((Buffer.Length - bufReadIdx) >= (ulHeaderLength + messageLength + 4))
                    {
                        // The CRC sits right after header and payload. It is read as a
                        // little-endian 32-bit value and widened to ulong for comparison with the
                        // computed value.
                        ulong frameCrc = BitConverter.ToUInt32(Buffer, (int)(bufReadIdx + ulHeaderLength + messageLength));

                        // The CRC covers header and payload together, starting at the first sync
                        // byte. On a mismatch nothing is decoded and the scan resumes at the next
                        // byte.
                        if (CalculateBlockCRC32_2((uint)bufReadIdx, ulHeaderLength + messageLength, Buffer) == frameCrc)
                        {
                            // From here bufReadIdx points at the payload. Each branch advances it
                            // field by field, so reads must keep the order and sizes of the
                            // message layout; changing one field's size shifts every field after
                            // it.
                            bufReadIdx += (int)ulHeaderLength;

                            #region //BDSEPHEMERIS
                            // BeiDou decoded ephemeris. The header week and ms are not used here;
                            // the reference week comes from a field inside the message.
                            if (messageID == 1583 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                CMPNav nav = new CMPNav();

                                //prn
                                uint prn = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                // The message week is shifted by 1356 before use, so a field value
                                // of 800 gives 2156. The shifted value becomes lWeek, ulRefWeek
                                // and the week of referenceTime.
                                uint ulRefWeek = BitConverter.ToUInt32(Buffer, bufReadIdx) + 1356;
                                bufReadIdx += 4;
                                double dSatPrec = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                uint iSatHealth = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double dTGD = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                // IODC and toc are 32-bit unsigned fields stored as doubles; their
                                // conversion is exact.
                                double dIODC = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double lToc = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double dAf0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dAf1 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dAf2 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                uint iIODE = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double lToe = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double dSqr_A = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dE = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dW = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dDlta_N = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dM0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dOmega = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dOmegaDot = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dI = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dIdot = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dCuc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dCus = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dCrc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dCrs = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dCic = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dCis = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                nav.lToc = lToc;
                                nav.lWeek = ulRefWeek;
                                nav.ulPRN = prn;
                                nav.dAf0 = dAf0;
                                nav.dAf1 = dAf1;
                                nav.dAf2 = dAf2;
                                nav.iIODE = (int)iIODE;
                                nav.dCrs = dCrs;
                                nav.dDlta_N = dDlta_N;
                                nav.dM0 = dM0;
                                nav.dCuc = dCuc;
                                nav.dE = dE;
                                nav.dCus = dCus;
                                nav.dSqr_A = dSqr_A;
                                nav.lToe = lToe;
                                nav.dCic = dCic;
                                nav.dOmega = dOmega;
                                nav.dCis = dCis;
                                nav.dI = dI;
                                nav.dCrc = dCrc;
                                nav.dW = dW;
                                nav.dOmegaDot = dOmegaDot;
                                nav.dIdot = dIdot;
                                nav.ulRefWeek = ulRefWeek;
                                nav.iSatHealth = (int)iSatHealth;
                                nav.dTGD = dTGD;
                                nav.dIODC = dIODC;
                                nav.dSatPrec = dSatPrec;
                                nav.tom = lToe;
                                var gpsTime = new GPStime((int)nav.ulRefWeek, lToe);
                                nav.referenceTime = gpsTime;
                                // A record counts as already received when PRN, lToe, dAf0, dM0
                                // and dIdot exactly match an entry still in BeidouNavs. After
                                // GetCMPNdatas empties the queue, the same ephemeris is accepted
                                // again.
                                bool IsHaved = false;
                                for (int bd = 0; bd < BeidouNavs.Count; bd++)
                                {
                                    if (BeidouNavs[bd].ulPRN == nav.ulPRN &&
                                        BeidouNavs[bd].lToe == nav.lToe &&
                                        BeidouNavs[bd].dAf0 == nav.dAf0 &&
                                        BeidouNavs[bd].dM0 == nav.dM0 &&
                                BeidouNavs[bd].dIdot == nav.dIdot)//只要轨道参数一样，认为已经接受过了
                                    {
                                        IsHaved = true;
                                        break;
                                    }
                                }
                                // Records from headers whose time-status is 20 are not queued,
                                // here or in the other branches except IONUTC. The single &
                                // evaluates both sides, which gives the same result as && for
                                // these bool operands.
                                if (!IsHaved & timeState != 20)
                                {
                                    BeidouNavs.Add(nav);
                                    _bIs_BDSNavFinished = true;
                                }

                                // Steps back one byte so the for loop's ++ resumes scanning
                                // exactly where the payload fields ended. headLength is set six
                                // bytes before that point, so this frame's sync bytes are dropped,
                                // while the last few parsed bytes, the CRC and anything later stay
                                // buffered.
                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);

                            }

                            #endregion

                            #region GPSEPHEMERIS
                            // GPS decoded ephemeris. Unlike the BeiDou branch, it first adjusts
                            // the frame's header week from the relation between two time fields,
                            // then uses that week to resolve the ephemeris week.
                            if (messageID == 7 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                NavData nav = new NavData();

                                //prn
                                UInt32 prn = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double toe = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                UInt32 health = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt32 iodc = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt32 reserved0 = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt32 ephWeek = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt32 reserved1 = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double ma = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;

                                // If the value read into ma lies more than half a week (302400 s)
                                // before toe, the header week goes up by one and toe moves back a
                                // week; the reverse happens in the other direction. For example,
                                // toe 590400 and ma 3600 give 3600 < 288000, so week becomes week
                                // + 1. The adjusted week then feeds the ephWeek alignment just
                                // below.
                                if (ma < toe - 302400)
                                {
                                    week += 1;
                                    toe -= 604800;
                                }
                                else if (ma > toe + 302400)
                                {
                                    week -= 1;
                                    toe += 604800;
                                }

                                // ephWeek gets the same 10-bit widening and multiple-of-1024
                                // alignment as the header week, but against this frame's possibly
                                // adjusted week instead of curWeek.
                                if (ephWeek < 1024 && ephWeek > 500)
                                {
                                    ephWeek += 1024;
                                }
                                if (week > ephWeek && (week - ephWeek) % 1024 == 0)
                                {
                                    ephWeek = week;
                                }
                                double sqrt_A = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double deltan = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double M0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Ecc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double w = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double cuc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double cus = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double crc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double crs = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double cic = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double cis = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double io = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double iDot = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double omega0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double omegaDot = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dIodc = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double toc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double tgd = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Af0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Af1 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Af2 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                // aodt takes the low 2 bytes of a 4-byte slot, which is why the
                                // index advances by 4.
                                ushort aodt = BitConverter.ToUInt16(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double DeltaLN = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Sat_prec_sqrt = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;

                                nav.ulPRN = prn;
                                nav.lToc = toc;
                                nav.lWeek = ephWeek;
                                nav.dAf0 = Af0;
                                nav.dAf1 = Af1;
                                nav.dAf2 = Af2;
                                nav.iIODE = (int)iodc;
                                nav.dCrs = crs;
                                nav.dDlta_N = deltan;
                                nav.dM0 = M0;
                                nav.dCuc = cuc;
                                nav.dE = Ecc;
                                nav.dCus = cus;
                                // Math.Sqrt is applied to the value read into sqrt_A, so dSqr_A
                                // holds its square root; a field value of 26560000 gives about
                                // 5153.6.
                                nav.dSqr_A = Math.Sqrt(sqrt_A);
                                // lToe and referenceTime take the value read into ma; iIODE takes
                                // the earlier iodc field, and the later 32-bit field feeds dIODC.
                                nav.lToe = ma;
                                nav.dCic = cic;
                                nav.dOmega = omega0;
                                nav.dCis = cis;
                                nav.dI = io;
                                nav.dCrc = crc;
                                nav.dW = w;
                                nav.dOmegaDot = omegaDot;
                                nav.ulRefWeek = ephWeek;
                                nav.dIdot = iDot;
                                nav.iSatHealth = (int)health;
                                nav.dTGD = tgd;
                                nav.dIODC = dIodc;
                                // A negative value maps to 0 so that Math.Sqrt does not produce
                                // NaN. Otherwise the root is stored, so 4.0 gives 2.0.
                                nav.dSatPrec = Sat_prec_sqrt < 0 ? 0 : Math.Sqrt(Sat_prec_sqrt);
                                var gpsTime = new GPStime((int)nav.ulRefWeek, ma);
                                nav.referenceTime = gpsTime;

                                // A record is skipped when lToe, dAf0, dM0 and dIdot all exactly
                                // equal those of a queued GPS ephemeris, including entries added
                                // by message 41. The PRN does not enter this comparison.
                                bool IsHaved = false;
                                for (int bd = 0; bd < GPSNavs.Count; bd++)
                                {
                                    if (GPSNavs[bd].lToe == nav.lToe &&
                                        GPSNavs[bd].dAf0 == nav.dAf0 &&
                                        GPSNavs[bd].dM0 == nav.dM0 &&
                                GPSNavs[bd].dIdot == nav.dIdot
                                      &&
                                GPSNavs[bd].lToe == nav.lToe)//只要轨道参数一样，认为已经接受过了
                                    {
                                        IsHaved = true;
                                        break;
                                    }
                                }
                                if (!IsHaved && timeState != 20)
                                {
                                    GPSNavs.Add(nav);
                                    _bIs_GPSNavFinished = true;
                                }
                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);

                            }
                            #endregion

                            #region RAWEPHEM
                            // Raw GPS subframes 1–3. The PRN and week come from the first two
                            // payload words, and the three 30-byte subframes start 12 bytes into
                            // the payload. The orbit and clock terms are rebuilt from bit fields
                            // and scaled with the constants above.
                            if (messageID == 41 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                uint prn = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                uint ephWeek = BitConverter.ToUInt32(Buffer, bufReadIdx + 4);
                                if (ephWeek < 1024 && ephWeek > 500)
                                {
                                    ephWeek += 1024;
                                }
                                if (week > ephWeek && (week - ephWeek) % 1024 == 0)
                                {
                                    ephWeek = week;
                                }
                                byte[,] ephWords = new byte[24, 3];
                                bufReadIdx += 12;
                                byte[] subframe1 = new byte[30];
                                byte[] subframe2 = new byte[30];
                                byte[] subframe3 = new byte[30];
                                Array.Copy(Buffer, bufReadIdx, subframe1, 0, 30);
                                Array.Copy(Buffer, bufReadIdx + 30, subframe2, 0, 30);
                                Array.Copy(Buffer, bufReadIdx + 60, subframe3, 0, 30);
                                List<byte[]> subframes = new List<byte[]>();
                                subframes.Add(subframe1);
                                subframes.Add(subframe2);
                                subframes.Add(subframe3);
                                int iode = 0;
                                int iodc = 0;
                                uint ura = 0;
                                double tgd = 0;
                                // Each subframe's ID is the 3 bits starting at bit 43, counted
                                // MSB-first, so the IODE, TGD, IODC and URA fields are found
                                // whatever order the subframes arrive in. Any ID other than 1 or 2
                                // leaves these fields untouched.
                                for (int sf = 0; sf < subframes.Count; sf++)
                                {
                                    int subframeId = (int)GetBitUInt64(subframes[sf], 43, 3);
                                    if (subframeId == 2)
                                    {
                                        iode = (int)GetBitUInt64(subframes[sf], 48, 8);
                                    }
                                    if (subframeId == 1)
                                    {
                                        // TGD is an 8-bit two's-complement field at bit 160 scaled
                                        // by 2^-31; the bits 0xF0 give -16 × 2^-31.
                                        tgd = GetBitInt64(subframes[sf], 160, 8) * TWOM31;
                                        uint iodcHigh = (uint)GetBitUInt64(subframes[sf], 70, 2);
                                        uint iodcLow = (uint)GetBitUInt64(subframes[sf], 168, 8);
                                        // IODC joins 2 high bits taken from bit 70 with 8 low bits
                                        // taken from bit 168; a high part of 1 and a low part of
                                        // 42 give 256 + 42 = 298.
                                        iodc = ((int)iodcHigh << 8) + (int)iodcLow;
                                        ura = (uint)GetBitUInt64(subframes[sf], 60, 4);
                                    }
                                }

                                //去掉每个子帧的TLM和HOW字
                                int wordIdx = 0;
                                // Each subframe is ten 3-byte words. Word indices whose remainder
                                // mod 10 is 0 or 1 are skipped, leaving 3 × 8 = 24 words. Rows
                                // 0–7, 8–15 and 16–23 of ephWords therefore hold words 3–10 of
                                // subframes 1, 2 and 3, which the index pairs below depend on.
                                for (int word = 0; word < 30; word++)
                                {
                                    if (word % 10 < 2)
                                    {
                                        bufReadIdx += 3;
                                    }
                                    else
                                    {
                                        for (int k = 0; k < 3; k++)
                                        {
                                            ephWords[wordIdx, k] = Buffer[bufReadIdx];
                                            bufReadIdx++;
                                        }
                                        wordIdx++;
                                    }
                                }

                                ushort word1 = 0;
                                ushort word2 = 0;
                                // MACRO_MAKE_EPH_WORD builds a 16-bit value from two ephWords
                                // bytes. word1 and word2 are reused for every field, so each value
                                // only holds until the next call overwrites it.
                                MACRO_MAKE_EPH_WORD(ref word1, 15, 0, 15, 1, ephWords);
                                // toe is stored in units of 16 s; a raw value of 5400 gives 86400.
                                double toe = (uint)(word1 * 16);
                                MACRO_MAKE_EPH_WORD(ref word1, 9, 2, 10, 0, ephWords);
                                MACRO_MAKE_EPH_WORD(ref word2, 10, 1, 10, 2, ephWords);
                                // word1 << 16 promotes the ushort to int, so a set top bit in
                                // word1 makes the 32-bit value negative. m0, omega0 and omega are
                                // therefore signed; for example 0xFFFF and 0xFFFF give -1 ×
                                // π·2^-31.
                                double m0 = (word1 << 16 | word2) * PITWOM31;
                                MACRO_MAKE_EPH_WORD(ref word1, 9, 0, 9, 1, ephWords);
                                double deltaN = (short)word1 * PITWOM43;
                                MACRO_MAKE_EPH_WORD(ref word1, 11, 2, 12, 0, ephWords);
                                MACRO_MAKE_EPH_WORD(ref word2, 12, 1, 12, 2, ephWords);
                                // The (ulong) cast keeps ecc unsigned, so 0xFFFF and 0xFFFF give
                                // 4294967295 × 2^-33 rather than a negative value. sqrtA and i0
                                // are built the same unsigned way.
                                double ecc = ((ulong)word1 << 16 | word2) * TWOM33;
                                MACRO_MAKE_EPH_WORD(ref word1, 13, 2, 14, 0, ephWords);
                                MACRO_MAKE_EPH_WORD(ref word2, 14, 1, 14, 2, ephWords);
                                double sqrtA = ((ulong)word1 << 16 | word2) * TWOM19;
                                MACRO_MAKE_EPH_WORD(ref word1, 0, 1, 0, 2, ephWords);
                                // >> binds tighter than &, so this is (word1 >> 2) & 63: a 6-bit
                                // field from bits 2–7 of the 16-bit word. A value of 32 is stored
                                // as -1, and other values pass through.
                                int health = word1 >> 2 & 63;
                                if (health == 32)
                                {
                                    health = -1;
                                }
                                MACRO_MAKE_EPH_WORD(ref word1, 16, 2, 17, 0, ephWords);
                                MACRO_MAKE_EPH_WORD(ref word2, 17, 1, 17, 2, ephWords);
                                double omega0 = (word1 << 16 | word2) * PITWOM31;
                                MACRO_MAKE_EPH_WORD(ref word1, 18, 2, 19, 0, ephWords);
                                MACRO_MAKE_EPH_WORD(ref word2, 19, 1, 19, 2, ephWords);
                                double i0 = ((ulong)word1 << 16 | word2) * PITWOM31;
                                MACRO_MAKE_EPH_WORD(ref word1, 20, 2, 21, 0, ephWords);
                                MACRO_MAKE_EPH_WORD(ref word2, 21, 1, 21, 2, ephWords);
                                double omega = (word1 << 16 | word2) * PITWOM31;
                                // omegaDot has 24 bits. The first byte of row 22 is sign-extended
                                // by MACRO_SET_UPPER, shifted up 16 bits and joined with the next
                                // two bytes. For example, bytes 0x80, 0x00, 0x00 give 0xFF80 << 16
                                // = -8388608 before scaling by π·2^-43.
                                word1 = ephWords[22, 0];
                                MACRO_SET_UPPER(ref word1);
                                MACRO_MAKE_EPH_WORD(ref word2, 22, 1, 22, 2, ephWords);
                                double omegaDot = (word1 << 16 | word2) * PITWOM43;
                                // IDOT is 14 bits inside row 23. Shifting right by 2 drops the two
                                // low bits, and bit 13 is the sign, so it is extended by OR-ing in
                                // 0xC000. For example, 0xFFFC becomes 0x3FFF, then 0xFFFF = -1,
                                // which gives -π·2^-43.
                                MACRO_MAKE_EPH_WORD(ref word1, 23, 1, 23, 2, ephWords);
                                word1 >>= 2;
                                if ((word1 & 0x2000) != 0)
                                {
                                    word1 |= 0xC000;
                                }
                                double idot = (short)word1 * PITWOM43;
                                // The six harmonic correction terms are 16-bit two's-complement
                                // values, so the (short) cast supplies the sign before scaling.
                                MACRO_MAKE_EPH_WORD(ref word1, 11, 0, 11, 1, ephWords);
                                double cuc = (short)word1 * TWOM29;
                                MACRO_MAKE_EPH_WORD(ref word1, 13, 0, 13, 1, ephWords);
                                double cus = (short)word1 * TWOM29;
                                MACRO_MAKE_EPH_WORD(ref word1, 20, 0, 20, 1, ephWords);
                                double crc = (short)word1 * TWOM5;
                                MACRO_MAKE_EPH_WORD(ref word1, 8, 1, 8, 2, ephWords);
                                double crs = (short)word1 * TWOM5;
                                MACRO_MAKE_EPH_WORD(ref word1, 16, 0, 16, 1, ephWords);
                                double cic = (short)word1 * TWOM29;
                                MACRO_MAKE_EPH_WORD(ref word1, 18, 0, 18, 1, ephWords);
                                double cis = (short)word1 * TWOM29;
                                MACRO_MAKE_EPH_WORD(ref word1, 5, 1, 5, 2, ephWords);
                                // toc uses the same unsigned 16-second unit as toe, so 5400 gives
                                // 86400.
                                double toc = word1 * 16.0;
                                word1 = ephWords[6, 0];
                                MACRO_SET_UPPER(ref word1);
                                // af2 is one signed byte, sign-extended to 16 bits and scaled by
                                // 2^-55.
                                double af2 = (short)word1 * TWOM55;
                                MACRO_MAKE_EPH_WORD(ref word1, 6, 1, 6, 2, ephWords);
                                double af1 = (short)word1 * TWOM43;
                                word1 = ephWords[7, 0];
                                MACRO_SET_UPPER(ref word1);
                                MACRO_MAKE_EPH_WORD(ref word2, 7, 1, 7, 2, ephWords);
                                // af0 uses 22 bits: a sign-extended high byte plus 16 more bits
                                // whose two lowest are cleared here. With those bits zero, scaling
                                // by 2^-33 equals scaling the 22-bit value by 2^-31; a combined
                                // value of 4 gives 4 × 2^-33 = 2^-31.
                                word2 &= 0xFFFC;
                                double af0 = (word1 << 16 | word2) * TWOM3125;

                                GpsSat sat = new GpsSat();
                                sat.Prn = (short)prn;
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
                                sat.W = omega;
                                sat.Omegadot = omegaDot;
                                sat.Idot = idot;
                                sat.GpsWeek = ephWeek;
                                sat.SateHealth = health;
                                sat.SateN = GNSSBase.BaseCls.Constant.uravalue((int)ura);
                                sat.TGD = tgd;
                                sat.IODC = iodc;
                                // TOC is built from the resolved ephWeek and the toc seconds, and
                                // stored as the DateTime that GPStime produces.
                                GPStime tocTime = new GPStime();
                                tocTime.Week = (int)ephWeek;
                                tocTime.Second = toc;
                                sat.TOC = tocTime.datetime;

                                // Raw ephemerides are checked for duplicates on PRN and toe only,
                                // against everything in GPSNavs, including records from message 7.
                                // Only PRNs whose absolute value is at most 32 are queued.
                                bool IsHaved = false;
                                for (int bd = 0; bd < GPSNavs.Count; bd++)
                                {
                                    if ((int)GPSNavs[bd].ulPRN == sat.Prn && GPSNavs[bd].lToe == sat.TOE)
                                    {
                                        IsHaved = true;
                                        break;
                                    }
                                }
                                if (!IsHaved && Math.Abs(sat.Prn) <= 32 && timeState != 20)
                                {
                                    GPSNavs.Add(sat.GetNavData());
                                    _bIs_GPSNavFinished = true;
                                }
                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);
                            }
                            #endregion

                            #region GlONAVDATA

                            // GLONASS ephemeris. Positions, velocities and the ls terms are read
                            // as doubles and divided by 1000 before storing, and the slot number
                            // is the message PRN minus 37.
                            if (messageID == 723 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                int prn = BitConverter.ToInt16(Buffer, bufReadIdx);
                                bufReadIdx += 2;
                                int channel_frq = BitConverter.ToInt16(Buffer, bufReadIdx);
                                bufReadIdx += 2;
                                byte bits = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte reserve0 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                int day = BitConverter.ToInt16(Buffer, bufReadIdx);
                                bufReadIdx += 2;
                                // The 32-bit time field is divided by 1000, so 43200000 becomes
                                // 43200 s.
                                double SecondOfDay = BitConverter.ToUInt32(Buffer, bufReadIdx) / 1000.0;
                                bufReadIdx += 4;
                                UInt64 leapseconds = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                // The stored leapseconds value is 10800 minus the message field.
                                // That value is subtracted from the reference time and also kept
                                // in glonassEph.leapseconds.
                                leapseconds = 10800 - leapseconds;
                                UInt16 reserve1 = BitConverter.ToUInt16(Buffer, bufReadIdx);
                                bufReadIdx += 2;
                                byte reserve2 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte reserve3 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                UInt32 reserve4 = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt32 status = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double x = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double y = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double z = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double u = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double v = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double w = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double xls = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double yls = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double zls = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double tau = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double deltaTau = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double gama = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Tk = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                // Tk is shifted back by 10800 s and wrapped into one day; a raw
                                // value of 3600 becomes -7200 and then 79200.
                                Tk -= 10800;
                                if (Tk < 0)
                                {
                                    Tk += 86400;
                                }
                                UInt32 NA_used = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt32 tn_time = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt64 N4 = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt32 KP = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                GLONav glonassEph = new GLONav();
                                // referenceTime is GPStime(day, SecondOfDay) minus leapseconds,
                                // and Tb is derived from it by Constant.GetTKFromUTC.
                                glonassEph.referenceTime = new GPStime(day, SecondOfDay) - leapseconds;
                                glonassEph.Tb = GNSSBase.BaseCls.Constant.GetTKFromUTC(glonassEph.referenceTime);
                                // Only slots above 0 are queued, so message PRNs of 37 or less are
                                // dropped. Each queued record also refreshes GLOChannelDic.
                                glonassEph.prn = prn - 37;
                                if (glonassEph.prn > 0 && timeState != 20)
                                {
                                    glonassEph.leapseconds = (int)leapseconds;
                                    // TauN stores the message's tau with its sign reversed.
                                    glonassEph.TauN = -tau;
                                    glonassEph.GammaN = gama;
                                    glonassEph.Tk = Tk;

                                    glonassEph.x = x / 1000;
                                    glonassEph.u = u / 1000;
                                    glonassEph.xls = xls / 1000;
                                    glonassEph.status = (int)status;
                                    glonassEph.y = y / 1000;
                                    glonassEph.v = v / 1000;
                                    glonassEph.yls = yls / 1000;
                                    // The channel field is stored minus 7, so 7 gives 0 and 1
                                    // gives -6. The same value goes into GLOChannelDic, so later
                                    // range messages can pick the frequency for this slot.
                                    glonassEph.channel = channel_frq - 7;
                                    GLOChannelDic[glonassEph.prn] = glonassEph.channel;
                                    glonassEph.z = z / 1000;
                                    glonassEph.w = w / 1000;
                                    glonassEph.zls = zls / 1000;
                                    glonassEph.rundays = (int)N4;

                                    GLONavs.Add(glonassEph);
                                    _bIs_GLONavFinished = true;
                                }
                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);


                            }

                            #endregion

                            #region klobuchar参数IONUTC
                            // Klobuchar and UTC parameters. The alpha and beta terms, A0, A1 and
                            // the leap-second count go into an NFileHeader; the week, tot, WNT and
                            // A4 fields are read but not stored.
                            if (messageID == 8 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                double dAlpha0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dAlpha1 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dAlpha2 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dAlpha3 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dBeta0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dBeta1 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dBeta2 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dBeta3 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                // Week and tot are 4-byte values, but the index advances 8 past
                                // each, stepping over the 4 bytes that follow them in the layout.
                                uint ulWeek = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dA0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double dA1 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                uint ulTot = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                int nTLS = BitConverter.ToInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                int nWNT = BitConverter.ToInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double dA4 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;

                                NFileHeader ion = new NFileHeader();
                                ion.A0 = dAlpha0;
                                ion.A1 = dAlpha1;
                                ion.A2 = dAlpha2;
                                ion.A3 = dAlpha3;
                                ion.B0 = dBeta0;
                                ion.B1 = dBeta1;
                                ion.B2 = dBeta2;
                                ion.B3 = dBeta3;
                                ion.UTC_A0 = dA0;
                                ion.UTC_A1 = dA1;

                                ion.LeapSeconds = nTLS;
                                // Unlike the other branches, this one queues every record, with no
                                // duplicate test and no time-status check.
                                _bIs_ION_Finished = true;

                                IONs.Add(ion);
                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);
                            }
                            #endregion

                            #region (RANGE) GPS多通道跟踪状态
                            // Range message with compressed 24-byte records. Each record is
                            // unpacked, its signal is mapped to slot 1, 2 or 5, and the values are
                            // merged per satellite into one epoch stamped with the header week and
                            // ms.
                            if (messageID == 140 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                numpackages++;
                                if (numpackages > 2147483642)
                                {
                                    numpackages = 0;
                                }
                                List<GpsObsev> listEpoch = new List<GpsObsev>();
                                listEpoch.Clear();
                                // One empty observation per combined PRN 1..224. Records write
                                // into listEpoch[prn - 1], so several signals of one satellite
                                // merge into one entry, and a repeated signal overwrites the
                                // earlier value.
                                for (int i = 0; i < 224; i++)
                                {
                                    GpsObsev mGpsObsev = new GpsObsev();
                                    listEpoch.Add(mGpsObsev);
                                }
                                short error = BitConverter.ToInt16(Buffer, bufReadIdx);
                                // The record count is a signed 16-bit value. More than 852 is
                                // treated as corrupt: headLength is set, and the loop moves on
                                // without building an epoch. A negative count runs zero
                                // iterations.
                                if (error > 852)
                                {
                                    bufReadIdx--;
                                    headLength = Math.Max(0, bufReadIdx - 6);
                                    continue;
                                }
                                int obsnum = error;
                                bufReadIdx += 4;
                                int cur;
                                for (cur = 0; cur < obsnum; cur++)
                                {
                                    // Stops early if fewer than 24 bytes remain in Buffer for this
                                    // record.
                                    if ((Buffer.Length - bufReadIdx) < 24)
                                    {
                                        break;
                                    }

                                    int prn;
                                    int trackStatus;
                                    double psrMes=0;
                                    double dValue = 0;
                                    double adrMes;
                                    trackStatus = BitConverter.ToInt32(Buffer, bufReadIdx);
                                    // Record layout: tracking status at +0, Doppler at +4 (28
                                    // bits), pseudorange spread over +7..+11, carrier phase at
                                    // +12, PRN byte at +17, and C/N0 bits in the 16-bit value at
                                    // +20.
                                    prn = Buffer[bufReadIdx + 17];
                                    double DOPpler = 0;
                                    uint doppler0 = BitConverter.ToUInt32(Buffer, bufReadIdx + 4);
                                    // Doppler is the low 28 bits of the word, sign-extended from
                                    // bit 27 and divided by 256. 0x0FFFFF00 has bit 27 set, so it
                                    // becomes 0xFFFFFF00 = -256, which gives -1.0.
                                    doppler0 &= 0x0FFFFFFF;
                                    if ((doppler0 >> 27) == 1)
                                        doppler0 |= 0xF0000000;
                                    DOPpler = (int)doppler0 / 256.0;
                                    uint Psr_low = Buffer[bufReadIdx + 7];
                                    Psr_low = (Psr_low >> 4) & 0x0F;
                                    // Pseudorange takes the 32-bit word at +8 as its high part,
                                    // appends the top nibble of byte +7, and divides by 128; a
                                    // word of 1000 and a nibble of 8 give (1000 × 16 + 8) / 128 =
                                    // 125.0625.
                                    psrMes = BitConverter.ToUInt32(Buffer, bufReadIdx + 8) * 16.0 + Psr_low;
                                    psrMes = psrMes / 128.0;
                                    // Carrier phase is a signed 32-bit value in units of 1/256.
                                    adrMes = BitConverter.ToInt32(Buffer, bufReadIdx + 12) / 256.0;
                                    // C/N0 is 5 bits (bits 5–9 of the 16-bit value at +20) plus
                                    // 20, so it ranges from 20 to 51.
                                    dValue = ((BitConverter.ToUInt16(Buffer, bufReadIdx + 20) & (uint)(0x3FF)) >> 5) + 20;
                                    int mSatSys = (byte)((trackStatus & 0x70000) >> 16);	//卫星系统；
                                    int mSatSigTyp = (byte)((trackStatus & 0x03E00000) >> 21);		//信号类型；
                                    // mSigIdx selects the observation slot (1, 2 or 5), and
                                    // mSigFreq is the divisor applied to the pseudorange in the
                                    // phase adjustment below. A signal type not listed leaves
                                    // mSigIdx at -1, and the record is skipped.
                                    double mSigFreq = 0;
                                    int mSigIdx = -1;
                                    switch (mSatSys)
                                    {
                                        case 0://GPS
                                            if (mSatSigTyp == 0)//L1CA
                                            {
                                                mSigIdx = 1;
                                                mSigFreq = 0.19029367279836487;
                                            }
                                            else if (mSatSigTyp == 5 || mSatSigTyp == 9 || mSatSigTyp == 17)//PY, L2P, L2C.
                                            {
                                                mSigIdx = 2;
                                                mSigFreq = 0.24421021342456825;
                                            }
                                            else if (mSatSigTyp == 14)
                                            {
                                                mSigIdx = 5;
                                                mSigFreq = 0.25482804879085386;
                                            }
                                            break;
                                        case 1://GLO;
                                            int mFre=-99;
                                            // The GLONASS divisor depends on the satellite's
                                            // channel. GLOChannelDic, filled from decoded
                                            // ephemerides, is preferred, then
                                            // GloSatellite.GetChannel; -99 from either means no
                                            // channel is known, and the record is dropped.
                                            if(GLOChannelDic.ContainsKey(prn-37))
                                            {
                                                mFre = GLOChannelDic[prn - 37];
                                            }
                                            else
                                            {
                                                mFre = GloSatellite.GetChannel(prn - 37);
                                            }
                                            if (mFre != -99)
                                            {
                                                if (mSatSigTyp == 0)
                                                {
                                                    mSigIdx = 1; 
                                                    mSigFreq = GNSSBase.BaseCls.Constant.GetGloL1B1(mFre);
                                                }
                                                else if (mSatSigTyp == 1|| mSatSigTyp == 5)
                                                {
                                                    mSigIdx = 2; 
                                                    mSigFreq = GNSSBase.BaseCls.Constant.GetGloL2B2(mFre);
                                                }
                                            }
                                            break;
                                        // System value 3 uses the same divisors as GPS for its
                                        // three signal groups, and after the PRN check below it
                                        // gets the offset of 80.
                                        case 3:
                                            if (mSatSigTyp == 1 || mSatSigTyp == 2)
                                            {
                                                mSigIdx = 1; mSigFreq = 0.19029367279836487;//L1
                                            }
                                            else if (mSatSigTyp == 12)
                                            {
                                                mSigIdx = 2; mSigFreq = 0.24421021342456825;//E5b
                                            }
                                            else if (mSatSigTyp == 17)
                                            {
                                                mSigIdx = 5; mSigFreq = 0.25482804879085386;//E5a
                                            }
                                            break;
                                        case 4://bds
                                            if (mSatSigTyp == 0 || mSatSigTyp == 4)
                                            {
                                                mSigIdx = 1; mSigFreq = 0.19203948631027648;//1561098000//B1
                                            }
                                            else if (mSatSigTyp == 1 || mSatSigTyp == 5)
                                            {
                                                mSigIdx = 2; mSigFreq = 0.2483493695843067;//1207140000//B2
                                            }
                                            else if (mSatSigTyp == 6 || mSatSigTyp == 2)
                                            {
                                                mSigIdx = 5; mSigFreq = 0.2363324646044209;//1268520000//B3
                                            }
                                            
                                            break;
                                        default:
                                            break;
                                    }
                                    bool bSuccess = true;
                                    // Accepted raw PRNs: system 0 up to 33, system 1 from 38 to
                                    // 64, system 3 up to 37 (then +80), and system 4 up to 64
                                    // (then +160). Other system values pass this test but still
                                    // have mSigIdx -1. The largest result, 64 + 160 = 224, is the
                                    // last listEpoch slot.
                                    if (prn <= 0)
                                        bSuccess = false;
                                    else
                                    {
                                        if (mSatSys == 0) if (prn > 33) bSuccess = false;
                                        if (mSatSys == 1) if (prn <= 37 || prn >= 65) bSuccess = false;
                                        if (mSatSys == 3) if (prn > 37) bSuccess = false; else prn = prn + GAL_PRN_PLUS;
                                        if (mSatSys == 4) if (prn > 64) bSuccess = false; else prn = prn + DBS_PRN_PLUS;
                                    }
                                    if (!bSuccess || mSigIdx == -1)
                                    {
                                        bufReadIdx += 24;
                                        continue;
                                    }
                                    // Removes whole multiples of 2^23 from the phase, rounding
                                    // half away from zero, so that psrMes/mSigFreq + adrMes lies
                                    // within ±2^22. For example, psrMes/mSigFreq = 100000000 and
                                    // adrMes = 3000000 give a sum over 8388608 of 12.28, which
                                    // rounds to 12, so adrMes becomes 3000000 − 100663296 =
                                    // −97663296. Stored negated, that is 97663296, within 2^22 of
                                    // 100000000.
                                    double dFENOM = 0x800000;   //8388608
                                    double cycles = (psrMes / mSigFreq + adrMes) / dFENOM;
                                    if (cycles <= 0.0)
                                        cycles -= 0.5;
                                    else
                                        cycles += 0.5;
                                    cycles = Math.Floor(cycles);
                                    adrMes -= dFENOM * cycles;//adrMes是整周数

                                    // Tracking-status bit 10 clear zeroes the phase, and bit 12
                                    // clear zeroes the pseudorange. The record is still stored,
                                    // with Doppler and C/N0 kept.
                                    if ((byte)((trackStatus & 0x00000400) >> 10) == 0)
                                    {
                                        adrMes = 0;
                                    }

                                    if ((byte)((trackStatus & 0x00001000) >> 12) == 0)
                                    {
                                        psrMes = 0;
                                    }

                                    GpsObsev ob = listEpoch[prn - 1];
                                    ob.Prn = (short)prn;

                                    if (mSigIdx == 1)
                                    {
                                        // The phase is stored with its sign flipped, so after the
                                        // adjustment above the stored value lies close to
                                        // psrMes/mSigFreq rather than to its negative.
                                        ob.L1 = -adrMes;
                                        ob.C1 = psrMes;
                                        ob.S1 = dValue;
                                        ob.D1 = DOPpler;
                                    }
                                    else if (mSigIdx == 2)
                                    {
                                        ob.L2 = -adrMes;
                                        ob.P2 = psrMes;
                                        ob.S2 = dValue;
                                        ob.D2 = DOPpler;
                                    }
                                    else if (mSigIdx == 5)
                                    {
                                        ob.L5 = -adrMes;
                                        ob.P5 = psrMes;
                                        ob.S5 = dValue;
                                        ob.D5 = DOPpler;
                                    }

                                    listEpoch[prn - 1] = ob;
                                    bufReadIdx += 24;

                                }
                                // Slots no record wrote to still have Prn 0 and are removed,
                                // leaving only observed satellites in ascending combined-PRN
                                // order.
                                for (int i = listEpoch.Count - 1; i >= 0; i--)
                                {
                                    if (listEpoch[i].Prn <= 0)
                                        listEpoch.RemoveAt(i);
                                }
                                List<GlonassObsev> glonassNums = new List<GlonassObsev>();
                                List<CmpObsev> cmpNums = new List<CmpObsev>();
                                List<GpsObsev> gpsNums = new List<GpsObsev>();
                                List<GalileoObsev> galNums = new List<GalileoObsev>();
                                // Splits the entries by combined PRN range and restores each
                                // system's own numbering: 38..65 is GLONASS (−37), 161..224 BeiDou
                                // (−160), 81..117 Galileo (−80), and 1..33 GPS, unchanged. Walking
                                // backwards keeps RemoveAt from shifting entries not yet visited,
                                // and leaves each system list in descending PRN order.
                                for (int i = listEpoch.Count - 1; i >= 0; i--)
                                {

                                    if (listEpoch[i].Prn >= 38 && listEpoch[i].Prn <= 65)
                                    {
                                        //glonass
                                        GlonassObsev obsev = new GlonassObsev();
                                        obsev.Prn =(short)(listEpoch[i].Prn-37);
                                        obsev.S1 = listEpoch[i].S1;
                                        obsev.S2 = listEpoch[i].S2;
                                        obsev.S5 = listEpoch[i].S5;
                                        obsev.D1 = listEpoch[i].D1;
                                        obsev.D2 = listEpoch[i].D2;
                                        obsev.D5 = listEpoch[i].D5;
                                        obsev.L1 = listEpoch[i].L1;
                                        obsev.L2 = listEpoch[i].L2;
                                        obsev.L5 = listEpoch[i].L5;
                                        obsev.C1 = listEpoch[i].C1;
                                        obsev.P1 = listEpoch[i].P1;
                                        obsev.P2 = listEpoch[i].P2;
                                        obsev.P5 = listEpoch[i].P5;
                                        obsev.channel = listEpoch[i].channelno;
                                        glonassNums.Add(obsev);
                                    }
                                    else if (listEpoch[i].Prn >= 161 && listEpoch[i].Prn <= 224)
                                    {
                                        //BDS
                                        CmpObsev obsev = new CmpObsev();
                                        obsev.Prn = (short)(listEpoch[i].Prn - DBS_PRN_PLUS);
                                        obsev.S1 = listEpoch[i].S1;
                                        obsev.S2 = listEpoch[i].S2;
                                        obsev.S5 = listEpoch[i].S5;
                                        obsev.D1 = listEpoch[i].D1;
                                        obsev.D2 = listEpoch[i].D2;
                                        obsev.D5 = listEpoch[i].D5;
                                        obsev.L1 = listEpoch[i].L1;
                                        obsev.L2 = listEpoch[i].L2;
                                        obsev.L5 = listEpoch[i].L5;
                                        obsev.C1 = listEpoch[i].C1;
                                        obsev.P1 = listEpoch[i].P1;
                                        obsev.P2 = listEpoch[i].P2;
                                        obsev.P5 = listEpoch[i].P5;
                                        cmpNums.Add(obsev);
                                    }
                                    else if (listEpoch[i].Prn >= 81 && listEpoch[i].Prn <= 117)
                                    {
                                        GalileoObsev obEpoch = new GalileoObsev();
                                        obEpoch.prn = (short)(listEpoch[i].Prn - GAL_PRN_PLUS);
                                        obEpoch.S[0] = (float)listEpoch[i].S1;
                                        obEpoch.S[1] = (float)listEpoch[i].S2;
                                        obEpoch.S[2] = (float)listEpoch[i].S5;
                                        obEpoch.D[0] = listEpoch[i].D1;
                                        obEpoch.D[1] = listEpoch[i].D2;
                                        obEpoch.D[2] = listEpoch[i].D5;
                                        obEpoch.L[0] = listEpoch[i].L1;
                                        obEpoch.L[1] = listEpoch[i].L2;
                                        obEpoch.L[2] = listEpoch[i].L5;
                                        obEpoch.P[0] = listEpoch[i].C1;
                                        obEpoch.P[1] = listEpoch[i].P2;
                                        obEpoch.P[2] = listEpoch[i].P5;

                                        galNums.Add(obEpoch);
                                    }
                                    else if (listEpoch[i].Prn > 0 && listEpoch[i].Prn <= 33)
                                    {
                                        //gps
                                        gpsNums.Add(listEpoch[i]);
                                    }
                                    else if (listEpoch[i].Prn >= 120 && listEpoch[i].Prn <= 138)
                                    {
                                        // Entries outside every system range are only removed from
                                        // listEpoch; they never reach a system list.
                                        listEpoch.RemoveAt(i);
                                    }
                                    else if (listEpoch[i].Prn >= 33)
                                    {
                                        listEpoch.RemoveAt(i);
                                    }
                                }
                                // All four system blocks share the header week and ms / 1000 as
                                // epoch time. The BeiDou and Galileo blocks get clones, while the
                                // GPS block holds mGpsTime itself.
                                Observ mObserv = new Observ();
                                GPStime mGpsTime = new GPStime();
                                mGpsTime.Week = (int)week;
                                mGpsTime.Second = ms / 1000.0;
                                mObserv.Gpstime = mGpsTime;

                                mObserv.GpsObsevN = gpsNums.ToArray();
                                mObserv.obsnum = mObserv.GpsObsevN.Length;

                                GloOneObserv GloObserv = new GloOneObserv();
                                GloObserv.GlonassObsevN = glonassNums.ToArray();
                                GloObserv.obsnum = glonassNums.Count;

                                CmpOneObserv BDSObserv=new CmpOneObserv();
                                BDSObserv.CmpObsevN = cmpNums.ToArray();
                                BDSObserv.obsnum = cmpNums.Count;
                                BDSObserv.Gpstime=mGpsTime.Clone();

                                GalileoOneObsev GalObserv = new GalileoOneObsev();
                                GalObserv.GalileoObsevN = galNums.ToArray();
                                GalObserv.obsnum = galNums.Count;
                                GalObserv.Gpstime = mGpsTime.Clone();


                                // An epoch is queued only when at least one system has an
                                // observation and the time-status is not 20. GnssEpoch is replaced
                                // before each add, so queued epochs stay independent.
                                if ((GloObserv.obsnum + mObserv.obsnum + BDSObserv.obsnum + GalObserv.obsnum) > 0 && timeState != 20)
                                {
                                    GnssEpoch = new EpochObserv();
                                    GnssEpoch.EpochTime = mObserv.Gpstime.Clone();
                                    GnssEpoch.Gps = mObserv;
                                    GnssEpoch.Glo = GloObserv;
                                    GnssEpoch.Cmp = BDSObserv;
                                    GnssEpoch.Gal = GalObserv;
                                    GNSSObservs.Add(GnssEpoch);
                                    _bIs_1004Finished = true;
                                }

                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);
                            }
                            #endregion
                            #region (RANGE) 被测仪器
                            // Second 24-byte range layout. Results are assembled exactly as for
                            // message 140, but the fields sit at different offsets inside each
                            // record and an antenna filter is applied.
                            if (messageID == 32141 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                numpackages++;
                                if (numpackages > 2147483642)
                                {
                                    numpackages = 0;
                                }
                                List<GpsObsev> listEpoch = new List<GpsObsev>();
                                listEpoch.Clear();
                                for (int i = 0; i < 224; i++)
                                {
                                    GpsObsev mGpsObsev = new GpsObsev();
                                    listEpoch.Add(mGpsObsev);
                                }
                                short nForeRefStnNum = BitConverter.ToInt16(Buffer, bufReadIdx);
                                int nNotUse1 = BitConverter.ToInt16(Buffer, bufReadIdx + 2);
                                // The record count is the sum of the first two 16-bit values, so
                                // 20 and 12 give 32 records. The same limit of 852 applies.
                                int obsnum = nForeRefStnNum + nNotUse1;
                                if (obsnum > 852)
                                {
                                    bufReadIdx--;
                                    headLength = Math.Max(0, bufReadIdx - 6);
                                    continue;
                                }    
                                bufReadIdx += 4;
                                int cur;
                                for (cur = 0; cur < obsnum; cur++)
                                {
                                    if ((Buffer.Length - bufReadIdx) < 24)
                                    {
                                        break;
                                    }

                                    int prn;
                                    int trackStatus;
                                    double psrMes=0;
                                    double dValue = 0;
                                    double adrMes;
                                    trackStatus = BitConverter.ToInt32(Buffer, bufReadIdx);
                                    prn = Buffer[bufReadIdx + 11];
                                    // The antenna number is the low nibble of byte +4. The first
                                    // one seen is latched into AntID, and later records from other
                                    // antennas are skipped whole, 24 bytes at a time.
                                    int antenna = Buffer[bufReadIdx + 4] & 0x0F;
                                    if (AntID == -1)
                                    {
                                        AntID = antenna;
                                    }
                                    else if (AntID != antenna)
                                    {
                                        bufReadIdx += 24;
                                        continue;
                                    }
                                    double DOPpler = 0;
                                    // Offsets here: Doppler at +12, pseudorange nibble at +15 and
                                    // word at +16, phase at +20, and PRN byte at +11. The masking
                                    // and scaling are the same as for message 140.
                                    uint doppler0 = BitConverter.ToUInt32(Buffer, bufReadIdx + 12);
                                    doppler0 &= 0x0FFFFFFF;
                                    if ((doppler0 >> 27) == 1)
                                        doppler0 |= 0xF0000000;
                                    DOPpler = (int)doppler0 / 256.0;
                                    uint Psr_low = Buffer[bufReadIdx + 15];
                                    Psr_low = (Psr_low >> 4) & 0x0F;
                                    psrMes = BitConverter.ToUInt32(Buffer, bufReadIdx + 16) * 16.0 + Psr_low;
                                    psrMes = psrMes / 128.0;
                                    adrMes = BitConverter.ToInt32(Buffer, bufReadIdx + 20) / 256.0;
                                    // C/N0 comes from bits 4–8 of the 16-bit value at +4, plus 20,
                                    // giving 20 to 51; bits 0–3 of that byte hold the antenna.
                                    dValue = ((BitConverter.ToUInt16(Buffer, bufReadIdx + 4) & (uint)(0x1FF)) >> 4) + 20;
                                    int mSatSys = (byte)((trackStatus & 0x70000) >> 16);	//卫星系统；
                                    int mSatSigTyp = (byte)((trackStatus & 0x03E00000) >> 21);		//信号类型；
                                    double mSigFreq = 0;
                                    int mSigIdx = -1;
                                    switch (mSatSys)
                                    {
                                        case 0://GPS
                                            if (mSatSigTyp == 0)//L1CA
                                            {
                                                mSigIdx = 1;
                                                mSigFreq = 0.19029367279836487;
                                            }
                                            else if (mSatSigTyp == 5 || mSatSigTyp == 9 || mSatSigTyp == 17)//PY, L2P, L2C.
                                            {
                                                mSigIdx = 2;
                                                mSigFreq = 0.24421021342456825;
                                            }
                                            else if (mSatSigTyp == 14)
                                            {
                                                mSigIdx = 5;
                                                mSigFreq = 0.25482804879085386;
                                            }
                                            break;
                                        case 1://GLO;
                                            int mFre = -99;
                                            if (GLOChannelDic.ContainsKey(prn - 37))
                                            {
                                                mFre = GLOChannelDic[prn - 37];
                                            }
                                            else
                                            {
                                                mFre = GloSatellite.GetChannel(prn - 37);
                                            }
                                            if (mFre != -99)
                                            {
                                                if (mSatSigTyp == 0)
                                                {
                                                    mSigIdx = 1;
                                                    mSigFreq = GNSSBase.BaseCls.Constant.GetGloL1B1(mFre);
                                                }
                                                else if (mSatSigTyp == 1 || mSatSigTyp == 5)
                                                {
                                                    mSigIdx = 2;
                                                    mSigFreq = GNSSBase.BaseCls.Constant.GetGloL2B2(mFre);
                                                }
                                            }
                                            break;
                                        case 3:
                                            if (mSatSigTyp == 1 || mSatSigTyp == 2)
                                            {
                                                mSigIdx = 1; mSigFreq = 0.19029367279836487;//L1
                                            }
                                            else if (mSatSigTyp == 12)
                                            {
                                                mSigIdx = 2; mSigFreq = 0.24421021342456825;//E5b
                                            }
                                            else if (mSatSigTyp == 17)
                                            {
                                                mSigIdx = 5; mSigFreq = 0.25482804879085386;//E5a
                                            }
                                            break;
                                        case 4://bds
                                            if (mSatSigTyp == 0 || mSatSigTyp == 4)
                                            {
                                                mSigIdx = 1; mSigFreq = 0.19203948631027648;//1561098000//B1
                                            }
                                            else if (mSatSigTyp == 1 || mSatSigTyp == 5)
                                            {
                                                mSigIdx = 2; mSigFreq = 0.2483493695843067;//1207140000//B2
                                            }
                                            else if (mSatSigTyp == 6 || mSatSigTyp == 2)
                                            {
                                                mSigIdx = 5; mSigFreq = 0.2363324646044209;//1268520000//B3
                                            }

                                            break;
                                        default:
                                            break;
                                    }
                                    bool bSuccess = true;
                                    if (prn <= 0)
                                        bSuccess = false;
                                    else
                                    {
                                        if (mSatSys == 0) if (prn > 33) bSuccess = false;
                                        if (mSatSys == 1) if (prn <= 37 || prn >= 65) bSuccess = false;
                                        if (mSatSys == 3) if (prn > 37) bSuccess = false; else prn = prn + GAL_PRN_PLUS;
                                        if (mSatSys == 4) if (prn > 64) bSuccess = false; else prn = prn + DBS_PRN_PLUS;
                                    }
                                    if (!bSuccess || mSigIdx == -1)
                                    {
                                        bufReadIdx += 24;
                                        continue;
                                    }
                                    double dFENOM = 0x800000;   //8388608
                                    double cycles = (psrMes / mSigFreq + adrMes) / dFENOM;
                                    if (cycles <= 0.0)
                                        cycles -= 0.5;
                                    else
                                        cycles += 0.5;
                                    cycles = Math.Floor(cycles);
                                    adrMes -= dFENOM * cycles;//adrMes是整周数

                                    if ((byte)((trackStatus & 0x00000400) >> 10) == 0)
                                    {
                                        adrMes = 0;
                                    }

                                    if ((byte)((trackStatus & 0x00001000) >> 12) == 0)
                                    {
                                        psrMes = 0;
                                    }

                                    GpsObsev ob = listEpoch[prn - 1];
                                    ob.Prn = (short)prn;

                                    if (mSigIdx == 1)
                                    {
                                        ob.L1 = -adrMes;
                                        ob.C1 = psrMes;
                                        ob.S1 = dValue;
                                        ob.D1 = DOPpler;
                                    }
                                    else if (mSigIdx == 2)
                                    {
                                        ob.L2 = -adrMes;
                                        ob.P2 = psrMes;
                                        ob.S2 = dValue;
                                        ob.D2 = DOPpler;
                                    }
                                    else if (mSigIdx == 5)
                                    {
                                        ob.L5 = -adrMes;
                                        ob.P5 = psrMes;
                                        ob.S5 = dValue;
                                        ob.D5 = DOPpler;
                                    }

                                    listEpoch[prn - 1] = ob;
                                    bufReadIdx += 24;

                                }
                                for (int i = listEpoch.Count - 1; i >= 0; i--)
                                {
                                    if (listEpoch[i].Prn <= 0)
                                        listEpoch.RemoveAt(i);
                                }
                                List<GlonassObsev> glonassNums = new List<GlonassObsev>();
                                List<CmpObsev> cmpNums = new List<CmpObsev>();
                                List<GpsObsev> gpsNums = new List<GpsObsev>();
                                List<GalileoObsev> galNums = new List<GalileoObsev>();
                                for (int i = listEpoch.Count - 1; i >= 0; i--)
                                {

                                    if (listEpoch[i].Prn >= 38 && listEpoch[i].Prn <= 65)
                                    {
                                        //glonass
                                        GlonassObsev obsev = new GlonassObsev();
                                        obsev.Prn = (short)(listEpoch[i].Prn - 37);
                                        obsev.S1 = listEpoch[i].S1;
                                        obsev.S2 = listEpoch[i].S2;
                                        obsev.S5 = listEpoch[i].S5;
                                        obsev.D1 = listEpoch[i].D1;
                                        obsev.D2 = listEpoch[i].D2;
                                        obsev.D5 = listEpoch[i].D5;
                                        obsev.L1 = listEpoch[i].L1;
                                        obsev.L2 = listEpoch[i].L2;
                                        obsev.L5 = listEpoch[i].L5;
                                        obsev.C1 = listEpoch[i].C1;
                                        obsev.P1 = listEpoch[i].P1;
                                        obsev.P2 = listEpoch[i].P2;
                                        obsev.P5 = listEpoch[i].P5;
                                        obsev.channel = listEpoch[i].channelno;
                                        glonassNums.Add(obsev);
                                    }
                                    else if (listEpoch[i].Prn >= 161 && listEpoch[i].Prn <= 224)
                                    {
                                        //BDS
                                        CmpObsev obsev = new CmpObsev();
                                        obsev.Prn = (short)(listEpoch[i].Prn - DBS_PRN_PLUS);
                                        obsev.S1 = listEpoch[i].S1;
                                        obsev.S2 = listEpoch[i].S2;
                                        obsev.S5 = listEpoch[i].S5;
                                        obsev.D1 = listEpoch[i].D1;
                                        obsev.D2 = listEpoch[i].D2;
                                        obsev.D5 = listEpoch[i].D5;
                                        obsev.L1 = listEpoch[i].L1;
                                        obsev.L2 = listEpoch[i].L2;
                                        obsev.L5 = listEpoch[i].L5;
                                        obsev.C1 = listEpoch[i].C1;
                                        obsev.P1 = listEpoch[i].P1;
                                        obsev.P2 = listEpoch[i].P2;
                                        obsev.P5 = listEpoch[i].P5;
                                        cmpNums.Add(obsev);
                                    }
                                    else if (listEpoch[i].Prn >= 81 && listEpoch[i].Prn <= 117)
                                    {
                                        GalileoObsev obEpoch = new GalileoObsev();
                                        obEpoch.prn = (short)(listEpoch[i].Prn - GAL_PRN_PLUS);
                                        obEpoch.S[0] = (float)listEpoch[i].S1;
                                        obEpoch.S[1] = (float)listEpoch[i].S2;
                                        obEpoch.S[2] = (float)listEpoch[i].S5;
                                        obEpoch.D[0] = listEpoch[i].D1;
                                        obEpoch.D[1] = listEpoch[i].D2;
                                        obEpoch.D[2] = listEpoch[i].D5;
                                        obEpoch.L[0] = listEpoch[i].L1;
                                        obEpoch.L[1] = listEpoch[i].L2;
                                        obEpoch.L[2] = listEpoch[i].L5;
                                        obEpoch.P[0] = listEpoch[i].C1;
                                        obEpoch.P[1] = listEpoch[i].P2;
                                        obEpoch.P[2] = listEpoch[i].P5;

                                        galNums.Add(obEpoch);
                                    }
                                    else if (listEpoch[i].Prn > 0 && listEpoch[i].Prn <= 33)
                                    {
                                        //gps
                                        gpsNums.Add(listEpoch[i]);
                                    }
                                    else if (listEpoch[i].Prn >= 120 && listEpoch[i].Prn <= 138)
                                    {
                                        listEpoch.RemoveAt(i);
                                    }
                                    else if (listEpoch[i].Prn >= 33)
                                    {
                                        listEpoch.RemoveAt(i);
                                    }
                                }
                                Observ mObserv = new Observ();
                                GPStime mGpsTime = new GPStime();
                                mGpsTime.Week = (int)week;
                                mGpsTime.Second = ms / 1000.0;
                                mObserv.Gpstime = mGpsTime;

                                mObserv.GpsObsevN = gpsNums.ToArray();
                                mObserv.obsnum = mObserv.GpsObsevN.Length;

                                GloOneObserv GloObserv = new GloOneObserv();
                                GloObserv.GlonassObsevN = glonassNums.ToArray();
                                GloObserv.obsnum = glonassNums.Count;

                                CmpOneObserv BDSObserv = new CmpOneObserv();
                                BDSObserv.CmpObsevN = cmpNums.ToArray();
                                BDSObserv.obsnum = cmpNums.Count;
                                BDSObserv.Gpstime = mGpsTime.Clone();

                                GalileoOneObsev GalObserv = new GalileoOneObsev();
                                GalObserv.GalileoObsevN = galNums.ToArray();
                                GalObserv.obsnum = galNums.Count;
                                GalObserv.Gpstime = mGpsTime.Clone();


                                if ((GloObserv.obsnum + mObserv.obsnum + BDSObserv.obsnum + GalObserv.obsnum) > 0 && timeState != 20)
                                {
                                    GnssEpoch = new EpochObserv();
                                    GnssEpoch.EpochTime = mObserv.Gpstime.Clone();
                                    GnssEpoch.Gps = mObserv;
                                    GnssEpoch.Glo = GloObserv;
                                    GnssEpoch.Cmp = BDSObserv;
                                    GnssEpoch.Gal = GalObserv;
                                    GNSSObservs.Add(GnssEpoch);
                                    _bIs_1004Finished = true;
                                }
                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);
                            }
                            #endregion

                            #region D43

                            // Range message with 44-byte records holding doubles for pseudorange
                            // and phase and floats for Doppler and C/N0. Unlike the 24-byte
                            // formats, it applies no 2^23 phase adjustment and adds two more
                            // BeiDou signal slots.
                            if (messageID == 43 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                numpackages++;
                                if (numpackages > 2147483642)
                                {
                                    numpackages = 0;
                                }

                                // The CRC right after the payload is checked again, this time with
                                // CalculateBlockCRC32 over header and payload starting back at the
                                // sync byte. On a mismatch nothing is queued, but headLength still
                                // advances at the end of the branch.
                                ulong crc43 = BitConverter.ToUInt32(Buffer, bufReadIdx + messageLength);

                                if (CalculateBlockCRC32(Buffer, (int)(bufReadIdx - ulHeaderLength), (int)ulHeaderLength + messageLength) == crc43)
                                {

                                    List<MGNSSObsev> listEpoch = new List<MGNSSObsev>();
                                    listEpoch.Clear();
                                    for (int i = 0; i < 224; i++)
                                    {
                                        MGNSSObsev mGpsObsev = new MGNSSObsev();
                                        listEpoch.Add(mGpsObsev);
                                    }
                                    // The count is read as 16 bits, and the index moves past the
                                    // whole 4-byte word before the 852 limit is tested.
                                    int error = BitConverter.ToInt16(Buffer, bufReadIdx);
                                    bufReadIdx += 4;
                                    if (error > 852)
                                    {
                                        bufReadIdx--;
                                        headLength = Math.Max(0, bufReadIdx - 6);
                                        continue;
                                    }
                                    int obsnum = error;

                                    int cur;
                                    for (cur = 0; cur < obsnum; cur++)
                                    {
                                        // Record layout: PRN u16, channel u16, pseudorange double,
                                        // 4 skipped bytes, phase double, 4 skipped, Doppler float,
                                        // C/N0 float, 4 skipped, tracking status int32, for 44
                                        // bytes in all.
                                        if ((Buffer.Length - bufReadIdx) < 44)
                                        {
                                            break;
                                        }

                                        int prn, channelnum;
                                        double psrMes;
                                        double adrMes;
                                        prn = BitConverter.ToUInt16(Buffer, bufReadIdx);
                                        bufReadIdx += 2;
                                        channelnum = BitConverter.ToUInt16(Buffer, bufReadIdx);
                                        bufReadIdx += 2;
                                        psrMes = BitConverter.ToDouble(Buffer, bufReadIdx);
                                        bufReadIdx += 8;
                                        bufReadIdx += 4;

                                        adrMes = BitConverter.ToDouble(Buffer, bufReadIdx);
                                        bufReadIdx += 8;
                                        // Phase beyond ±999999999 is pulled back by that amount
                                        // once, so 1000000005 becomes 6. A value beyond twice that
                                        // bound is reduced only once.
                                        if (adrMes > 999999999)
                                        {
                                            adrMes -= 999999999;
                                        }
                                        else if (adrMes < -999999999)
                                        {
                                            adrMes += 999999999;
                                        }
                                        bufReadIdx += 4;
                                        float dopp = BitConverter.ToSingle(Buffer, bufReadIdx);
                                        bufReadIdx += 4;
                                        float cn0 = (BitConverter.ToSingle(Buffer, bufReadIdx));
                                        bufReadIdx += 4;
                                        bufReadIdx += 4;
                                        int iTrackingStatus = BitConverter.ToInt32(Buffer, bufReadIdx);
                                        bufReadIdx += 4;
                                        int mSatSys = (byte)((iTrackingStatus & 0x70000) >> 16);	//卫星系统；
                                        int mSatSigTyp = (byte)((iTrackingStatus & 0x03E00000) >> 21);		//信号类型；
                                        int mSigIdx = -1;
                                        switch (mSatSys)
                                        {
                                            case 0://GPS
                                                if (mSatSigTyp == 0)//L1CA
                                                {
                                                    mSigIdx = 1;
                                                }
                                                else if (mSatSigTyp == 5 || mSatSigTyp == 9 || mSatSigTyp == 17)//PY, L2P, L2C.
                                                {
                                                    mSigIdx = 2;
                                                }
                                                else if (mSatSigTyp == 14)
                                                {
                                                    mSigIdx = 5;
                                                }
                                                break;
                                            case 1://GLO;
                                                if (mSatSigTyp == 0)
                                                {
                                                    mSigIdx = 1;
                                                }
                                                else if (mSatSigTyp == 1 || mSatSigTyp == 5)
                                                {
                                                    mSigIdx = 2;
                                                }
                                                break;
                                            case 3://GAL
                                                if (mSatSigTyp == 1)
                                                {
                                                    mSigIdx = 1;
                                                }
                                                else if (mSatSigTyp == 2)
                                                {
                                                    mSigIdx = 1;
                                                }
                                                else if (mSatSigTyp == 12)
                                                {
                                                    mSigIdx = 2;
                                                }
                                                else if (mSatSigTyp == 17)
                                                {
                                                    mSigIdx = 5;
                                                }
                                                break;
                                            case 4://bds
                                                if (mSatSigTyp == 0 || mSatSigTyp == 4)
                                                {
                                                    mSigIdx = 1; //1561098000//B1
                                                }
                                                else if (mSatSigTyp == 1 || mSatSigTyp == 5)
                                                {
                                                    mSigIdx = 2; //1207140000//B2
                                                }
                                                else if (mSatSigTyp == 6)
                                                {
                                                    mSigIdx = 5; //1268520000//B3
                                                }
                                                else if (mSatSigTyp == 8)
                                                {
                                                    mSigIdx = 6; //1575420000//B1C
                                                }
                                                else if (mSatSigTyp == 12)
                                                {
                                                    mSigIdx = 7; //1176450000//B2a
                                                }

                                                break;
                                            default:
                                                break;
                                        }
                                        bool bSuccess = true;
                                        if (prn <= 0)
                                            bSuccess = false;
                                        else
                                        {
                                            if (mSatSys == 0) if (prn > 33) bSuccess = false;
                                            if (mSatSys == 1) if (prn <= 37 || prn >= 65) bSuccess = false;
                                            if (mSatSys == 3) if (prn > 37) bSuccess = false; else prn = prn + GAL_PRN_PLUS;
                                            if (mSatSys == 4) if (prn > 64) bSuccess = false; else prn = prn + DBS_PRN_PLUS;
                                        }
                                        // All 44 bytes are consumed before validation, so skipping
                                        // a record needs no further index change, unlike the
                                        // 24-byte formats.
                                        if (!bSuccess || mSigIdx == -1)
                                        {
                                            continue;
                                        }
                                        if ((byte)((iTrackingStatus & 0x00000400) >> 10) == 0)
                                        {
                                            adrMes = 0;
                                        }

                                        if ((byte)((iTrackingStatus & 0x00001000) >> 12) == 0)
                                        {
                                            psrMes = 0;
                                        }

                                        MGNSSObsev ob = listEpoch[prn - 1];

                                        ob.Prn = (short)prn;
                                        // channelno keeps the channel field minus 7 for every
                                        // system; only the GLONASS and GPS copies below carry it
                                        // onward.
                                        ob.channelno = (short)(channelnum - 7);

                                        if (mSigIdx == 1)
                                        {
                                            ob.L1 = -adrMes;
                                            ob.C1 = psrMes;
                                            ob.S1 = cn0;
                                            ob.D1 = dopp;
                                        }
                                        else if (mSigIdx == 2)
                                        {
                                            ob.L2 = -adrMes;
                                            ob.P2 = psrMes;
                                            ob.S2 = cn0;
                                            ob.D2 = dopp;
                                        }
                                        else if (mSigIdx == 5)
                                        {
                                            ob.L5 = -adrMes;
                                            ob.P5 = psrMes;
                                            ob.S5 = cn0;
                                            ob.D5 = dopp;
                                        }
                                        else if (mSigIdx == 6)
                                        {
                                            // Slots 6 and 7 come only from BeiDou signal types 8
                                            // and 12 and fill the _Add fields, which become the
                                            // B1C and B2a fields of CmpObsev.
                                            ob.L1_Add = -adrMes;
                                            ob.P1_Add = psrMes;
                                            ob.S1_Add = cn0;
                                            ob.D1_Add = dopp;
                                        }
                                        else if (mSigIdx == 7)
                                        {
                                            ob.L2_Add = -adrMes;
                                            ob.P2_Add = psrMes;
                                            ob.S2_Add = cn0;
                                            ob.D2_Add = dopp;
                                        }
                                        else
                                        {
                                            continue;
                                        }

                                        listEpoch[prn - 1] = ob;

                                    }
                                    List<GlonassObsev> glonassNums = new List<GlonassObsev>();
                                    List<CmpObsev> cmpNums = new List<CmpObsev>();
                                    List<GpsObsev> gpsNums = new List<GpsObsev>();
                                    List<GalileoObsev> galNums = new List<GalileoObsev>();
                                    // Empty slots keep Prn 0 and fall through every branch, so no
                                    // separate removal pass is needed. GPS entries are copied into
                                    // new GpsObsev objects, because listEpoch holds MGNSSObsev.
                                    for (int i = listEpoch.Count - 1; i >= 0; i--)
                                    {

                                        if (listEpoch[i].Prn >= 38 && listEpoch[i].Prn <= 65)
                                        {
                                            //glonass
                                            GlonassObsev obsev = new GlonassObsev();
                                            obsev.Prn = (short)(listEpoch[i].Prn - 37);
                                            obsev.S1 = listEpoch[i].S1;
                                            obsev.S2 = listEpoch[i].S2;
                                            obsev.S5 = listEpoch[i].S5;
                                            obsev.D1 = listEpoch[i].D1;
                                            obsev.D2 = listEpoch[i].D2;
                                            obsev.D5 = listEpoch[i].D5;
                                            obsev.L1 = listEpoch[i].L1;
                                            obsev.L2 = listEpoch[i].L2;
                                            obsev.L5 = listEpoch[i].L5;
                                            obsev.C1 = listEpoch[i].C1;
                                            obsev.P1 = listEpoch[i].P1;
                                            obsev.P2 = listEpoch[i].P2;
                                            obsev.P5 = listEpoch[i].P5;
                                            obsev.channel = listEpoch[i].channelno;
                                            glonassNums.Add(obsev);
                                        }
                                        else if (listEpoch[i].Prn >= 161 && listEpoch[i].Prn <= 224)
                                        {
                                            //BDS
                                            CmpObsev obsev = new CmpObsev();
                                            obsev.Prn = (short)(listEpoch[i].Prn - DBS_PRN_PLUS);
                                            obsev.S1 = listEpoch[i].S1;
                                            obsev.S2 = listEpoch[i].S2;
                                            obsev.S5 = listEpoch[i].S5;
                                            obsev.D1 = listEpoch[i].D1;
                                            obsev.D2 = listEpoch[i].D2;
                                            obsev.D5 = listEpoch[i].D5;
                                            obsev.L1 = listEpoch[i].L1;
                                            obsev.L2 = listEpoch[i].L2;
                                            obsev.L5 = listEpoch[i].L5;
                                            obsev.C1 = listEpoch[i].C1;
                                            obsev.P1 = listEpoch[i].P1;
                                            obsev.P2 = listEpoch[i].P2;
                                            obsev.P5 = listEpoch[i].P5;
                                            obsev.P1_B1C = listEpoch[i].P1_Add;
                                            obsev.P2_B2a = listEpoch[i].P2_Add;
                                            obsev.L1_B1C = listEpoch[i].L1_Add;
                                            obsev.L2_B2a = listEpoch[i].L2_Add;
                                            obsev.D1_B1C = listEpoch[i].D1_Add;
                                            obsev.D2_B2a = listEpoch[i].D2_Add;

                                            obsev.S1_B1C = listEpoch[i].S1_Add;
                                            obsev.S2_B2a = listEpoch[i].S2_Add;

                                            cmpNums.Add(obsev);
                                        }
                                        else if (listEpoch[i].Prn >= 81 && listEpoch[i].Prn <= 117)
                                        {
                                            // GALILEO SYSTEM
                                            GalileoObsev EpochObserObsev = new GalileoObsev();
                                            EpochObserObsev.prn = (short)(listEpoch[i].Prn - GAL_PRN_PLUS); 
                                            EpochObserObsev.S[0] = (float)listEpoch[i].S1;
                                            EpochObserObsev.S[1] = (float)listEpoch[i].S2;
                                            EpochObserObsev.S[2] = (float)listEpoch[i].S5;
                                            EpochObserObsev.D[0] = listEpoch[i].D1;
                                            EpochObserObsev.D[1] = listEpoch[i].D2;
                                            EpochObserObsev.D[2] = listEpoch[i].D5;
                                            EpochObserObsev.L[0] = listEpoch[i].L1;
                                            EpochObserObsev.L[1] = listEpoch[i].L2;
                                            EpochObserObsev.L[2] = listEpoch[i].L5;
                                            EpochObserObsev.P[0] = listEpoch[i].C1;
                                            EpochObserObsev.P[1] = listEpoch[i].P2;
                                            EpochObserObsev.P[2] = listEpoch[i].P5;

                                            galNums.Add(EpochObserObsev);
                                        }
                                        else if (listEpoch[i].Prn > 0 && listEpoch[i].Prn <= 33)
                                        {
                                            //gps
                                            GpsObsev obEpoch = new GpsObsev();
                                            obEpoch.Prn = listEpoch[i].Prn;
                                            obEpoch.S1 = listEpoch[i].S1;
                                            obEpoch.S2 = listEpoch[i].S2;
                                            obEpoch.S5 = listEpoch[i].S5;
                                            obEpoch.L1 = listEpoch[i].L1;
                                            obEpoch.L2 = listEpoch[i].L2;
                                            obEpoch.L5 = listEpoch[i].L5;
                                            obEpoch.C1 = listEpoch[i].C1;
                                            obEpoch.P2 = listEpoch[i].P2;
                                            obEpoch.P5 = listEpoch[i].P5;
                                            obEpoch.D1 = listEpoch[i].D1;
                                            obEpoch.D2 = listEpoch[i].D2;
                                            obEpoch.D5 = listEpoch[i].D5;
                                            obEpoch.channelno = listEpoch[i].channelno;
                                            gpsNums.Add(obEpoch);
                                        }
                                    }

                                    Observ mObserv = new Observ();
                                    GPStime mGpsTime = new GPStime();
                                    mGpsTime.Week = (int)week;
                                    mGpsTime.Second = ms / 1000.0;
                                    mObserv.Gpstime = mGpsTime;

                                    mObserv.GpsObsevN = gpsNums.ToArray();
                                    mObserv.obsnum = mObserv.GpsObsevN.Length;

                                    GloOneObserv GloObserv = new GloOneObserv();
                                    GloObserv.GlonassObsevN = glonassNums.ToArray();
                                    GloObserv.obsnum = glonassNums.Count;

                                    CmpOneObserv BDSObserv = new CmpOneObserv();
                                    BDSObserv.CmpObsevN = cmpNums.ToArray();
                                    BDSObserv.obsnum = cmpNums.Count;
                                    BDSObserv.Gpstime = mGpsTime.Clone();

                                    GalileoOneObsev GalObserv = new GalileoOneObsev();
                                    GalObserv.GalileoObsevN = galNums.ToArray();
                                    GalObserv.obsnum = galNums.Count;
                                    GalObserv.Gpstime = mGpsTime.Clone();


                                    if ((GloObserv.obsnum + mObserv.obsnum + BDSObserv.obsnum + GalObserv.obsnum) > 0 && timeState != 20)
                                    {
                                        GnssEpoch = new EpochObserv();
                                        GnssEpoch.EpochTime = mObserv.Gpstime.Clone();
                                        GnssEpoch.Gps = mObserv;
                                        GnssEpoch.Glo = GloObserv;
                                        GnssEpoch.Cmp = BDSObserv;
                                        GnssEpoch.Gal = GalObserv;
                                        GNSSObservs.Add(GnssEpoch);
                                        _bIs_1004Finished = true;
                                    }
                                }
                                // Runs whether or not the CRC re-check passed, so the frame is
                                // consumed either way.
                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);
                            }
                            #endregion

                            #region GALILEO
                            // Galileo ephemeris. After the half-week alignment below, the header
                            // week (not a message field) becomes lWeek and ulRefWeek, and the
                            // 32-bit toe field becomes lToe.
                            if (messageID == 1122 && (Buffer.Length - bufReadIdx) >= (messageLength + 4))
                            {
                                UInt32 prn = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                // Convert.ToBoolean on a uint is true for any nonzero value.
                                bool isOK1 = Convert.ToBoolean(BitConverter.ToUInt32(Buffer, bufReadIdx));
                                bufReadIdx += 4;
                                bool isOK2 = Convert.ToBoolean(BitConverter.ToUInt32(Buffer, bufReadIdx));
                                bufReadIdx += 4;
                                byte iodnav0 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte health0 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte iodnavTOE0 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte iodnavTOEhighbit0 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte iodnav1 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte health1 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte iodnavTOE1 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                byte iodnavTOEhighbit1 = Buffer[bufReadIdx];
                                bufReadIdx++;
                                UInt32 Iod_nav = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                UInt32 toe = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double sqrt_A = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                // Moves the header week so that it matches toe within half a week.
                                // The subtraction is done in double, so it cannot wrap below zero.
                                // For example, toe 600000 with ms 3600000 (3600 s) differs by
                                // 596400 > 302400, so week drops by one and ms gains a week of
                                // milliseconds; the opposite case moves the week up.
                                if (toe - ms / 1000.0 > 302400)
                                {
                                    week--;
                                    ms += 604800000;
                                }
                                else if (ms / 1000.0 - toe > 302400)
                                {
                                    week++;
                                    ms -= 604800000;
                                }
                                double deltan = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double M0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Ecc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double w = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double cuc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double cus = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double crc = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double crs = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double cic = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double cis = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double io = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double iDot = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double omega0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double omegaDot = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                uint toc = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double Af0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Af1 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Af2 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                uint tocF = BitConverter.ToUInt32(Buffer, bufReadIdx);
                                bufReadIdx += 4;
                                double Af0F = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Af1F = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double Af2F = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double tgd0 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                double tgd1 = BitConverter.ToDouble(Buffer, bufReadIdx);
                                bufReadIdx += 8;
                                UInt32 reserved = BitConverter.ToUInt32(Buffer, bufReadIdx);

                                bufReadIdx += 4;
                                // Only PRNs 1..36 build a record; other PRNs are read and skipped.
                                if ((prn >= 1) && (prn <= 36))
                                {
                                    GALNav nav = new GALNav();
                                    nav.ulPRN = prn;
                                    nav.lWeek = week;
                                    nav.ulRefWeek = week;
                                    nav.iIODE = (int)Iod_nav;
                                    nav.dTGD[0] = tgd0;
                                    nav.dTGD[1] = tgd1;
                                    nav.dCrs = crs;
                                    nav.dDlta_N = deltan;
                                    nav.dM0 = M0;
                                    nav.dCuc = cuc;
                                    nav.dE = Ecc;
                                    nav.dCus = cus;
                                    nav.dSqr_A = sqrt_A;
                                    nav.lToe = toe;
                                    nav.dCic = cic;
                                    nav.dOmega = omega0;
                                    nav.dCis = cis;
                                    nav.dI = io;
                                    nav.dCrc = crc;
                                    nav.dW = w;
                                    nav.dOmegaDot = omegaDot;
                                    nav.dIdot = iDot;
                                    GPStime gpsTime = new GPStime((int)nav.ulRefWeek, toe);
                                    nav.referenceTime = gpsTime;
                                    // The first clock set (isOK1, health0, toc) is preferred, and
                                    // the F-suffixed second set is used only when isOK1 is false
                                    // and isOK2 true. If neither flag is set, the clock and health
                                    // fields keep their defaults.
                                    if (isOK1)
                                    {
                                        nav.dAf0 = Af0;
                                        nav.dAf1 = Af1;
                                        nav.dAf2 = Af2;
                                        nav.iSatHealth = Convert.ToInt32(health0);
                                        nav.lToc = toc;
                                    }
                                    else if (isOK2)
                                    {
                                        nav.dAf0 = Af0F;
                                        nav.dAf1 = Af1F;
                                        nav.dAf2 = Af2F;
                                        nav.iSatHealth = (Convert.ToInt32(iodnav0 & iodnavTOE0));
                                        nav.lToc = tocF;
                                    }
                                    // Duplicate test on lToe, dAf0, dM0 and dIdot against GALNavs,
                                    // as for GPS; the PRN is not compared.
                                    bool IsHaved = false;
                                    for (int bd = 0; bd < GALNavs.Count; bd++)
                                    {
                                        if (GALNavs[bd].lToe == nav.lToe &&
                                            GALNavs[bd].dAf0 == nav.dAf0 &&
                                            GALNavs[bd].dM0 == nav.dM0 &&
                                    GALNavs[bd].dIdot == nav.dIdot
                                          &&
                                    GALNavs[bd].lToe == nav.lToe)//只要轨道参数一样，认为已经接受过了
                                        {
                                            IsHaved = true;
                                            break;
                                        }
                                    }
                                    if (!IsHaved && timeState != 20)
                                    {
                                        GALNavs.Add(nav);
                                        _bIs_GALNavFinished = true;
                                    }
                                }
                                bufReadIdx--;
                                headLength = Math.Max(0, bufReadIdx - 6);

                            }
                            #endregion

                            // Reached for every frame whose CRC matched. For handled IDs it
                            // repeats the value set in the branch. For unhandled IDs bufReadIdx is
                            // at the payload start, so the consumed count moves only past the
                            // header and the scan continues one byte into the payload.
                            headLength = Math.Max(0, bufReadIdx - 6);
                        }
                    }
                }
            }

            // 0 when no frame with a matching CRC was found, in which case DecodeStream keeps the
            // whole buffer.
            return headLength;

        }

        /// <summary>
        /// Sign-extends the low byte into the high byte: if bit 7 (128) is set, 0xFF00 (65280) is
        /// OR-ed in. For example, 0x0080 becomes 0xFF80, which a later (short) cast reads as -128.
        /// </summary>
        public static void MACRO_SET_UPPER(ref ushort word_to_set)
        {
            if ((word_to_set & 128) != 0)
            {
                word_to_set |= 65280;
            }

        }


        /// <summary>
        /// Builds a 16-bit word with row w1, column b1 as the high byte and row w2, column b2 as
        /// the low byte, so 0x12 and 0x34 give 0x1234. Indices past row 23 or column 2 throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static void MACRO_MAKE_EPH_WORD(ref ushort e_wd, int w1, int b1, int w2, int b2, byte[,] hex_ephemeris)
        {
            e_wd = (ushort)(hex_ephemeris[w1, b1] << 8 | hex_ephemeris[w2, b2]);

        }
       

        /// <summary>
        /// CRC校验值
        /// </summary>
        public static UInt64 CRC32Value_2(int i)
        {
            // Computes the reflected CRC-32 table entry for byte value i with eight shift-and-XOR
            // steps using the polynomial 0xEDB88320; no table is cached, so each call repeats the
            // work.
            UInt64 CRC32 = 0xEDB88320;
            int j;
            UInt64 ulCrc = (UInt64)i;

            for (j = 8; j > 0; j--)
            {

                if ((ulCrc & 1) == 1)
                    ulCrc = (ulCrc >> 1) ^ CRC32;
                else
                    ulCrc >>= 1;
            }
            return ulCrc;
        }

        /// <summary>
        /// Byte-wise CRC over the first ulCount bytes of uBuffer. Each step shifts the running
        /// value right 8 bits and XORs in the table entry for its low byte XOR the next data byte.
        /// It starts at 0 and applies no final XOR, and a count of 0 returns 0.
        /// </summary>
        public static UInt64 CalculateBlockCRC32_2(byte[] uBuffer, UInt64 ulCount)
        {
            UInt64 ulTemp1, ulTemp2;
            UInt64 ulCRC = 0;
            int i = 0;
            while (ulCount-- != 0)
            {
                ulTemp1 = (ulCRC >> 8) & 0x00FFFFFF;
                ulTemp2 = CRC32Value_2(((int)ulCRC ^ uBuffer[i++]) & 0xff);
                ulCRC = ulTemp1 ^ ulTemp2;
            }
            return (ulCRC);
        }

        /// <summary>
        /// Copies len bytes from start into a new array before computing, so a range past the end
        /// makes Array.Copy throw ArgumentException. Decode calls it only after its length check.
        /// </summary>
        public static UInt64 CalculateBlockCRC32_2(UInt32 start, UInt32 len, byte[] buf)
        {
            byte[] temBuffer = new byte[len];
            Array.Copy(buf, start, temBuffer, 0, len);
            return CalculateBlockCRC32_2(temBuffer, len);
        }


        /// <summary>
        /// Same table-entry computation as CRC32Value_2, as an instance method taking a ulong.
        /// CalculateBlockCRC32 masks its argument to 0..255 before calling.
        /// </summary>
        UInt64 CRC32Value(UInt64 i)
        {
            UInt64 CRC32 = 0xEDB88320;
            int j;
            UInt64 ulCrc = i;

            for (j = 8; j > 0; j--)
            {
                if ((ulCrc & 1) != 0)
                    ulCrc = (ulCrc >> 1) ^ CRC32;
                else
                    ulCrc >>= 1;
            }
            return ulCrc;
        }

        /// <summary>
        /// Same CRC as CalculateBlockCRC32_2, but reads straight from bts at stindex without
        /// copying. Decode uses it only for the second check in message 43.
        /// </summary>
        public UInt64 CalculateBlockCRC32(byte[] bts, int stindex, int length)
        {
            UInt64 ulTemp1;
            UInt64 ulTemp2;
            UInt64 ulCRC = 0;
            int ulCount = length;
            int i = 0;
            while (ulCount-- != 0)
            {
                ulTemp1 = (ulCRC >> 8) & 0x00FFFFFF;
                ulTemp2 = CRC32Value((ulCRC ^ bts[stindex + i]) & 0xff);
                i++;
                ulCRC = ulTemp1 ^ ulTemp2;
            }
            return (ulCRC);
        }





        /// <summary>
        /// Reads bitsLength bits starting at bitStart, counted from the most significant bit of
        /// data[0]. The covering bytes are packed big-endian into a ulong, shifted left to drop the
        /// bits before the field and right to drop the bits after it. For {0xAB, 0xCD}, start 4 and
        /// length 8, the packed value 0xABCD shifted left 52 loses its 0xA nibble, and shifting
        /// right 56 leaves 0xBC. Returns 0 when the field runs past the array.
        /// </summary>
        public UInt64 GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            int byteStart = bitStart / 8;
            int bitOffset1 = bitStart % 8;
            int readCount = (bitOffset1 + bitsLength + 7) / 8;
            if ((byteStart + readCount) > data.Length) return 0;
            UInt64 result = 0;
            for (int i = 0; i < readCount; i++)
            {
                result = (result << 8) | (data[byteStart + i]);
            }
            UInt64 rightMove = (UInt64)(64 - readCount * 8 + bitOffset1);
            UInt64 leftMove = (UInt64)(64 - bitsLength);
            result = result << (int)rightMove >> (int)leftMove;
            return result;
        }

        /// <summary>
        /// Same extraction, then sign-extension: if the field's top bit is set, every bit above the
        /// field is set to 1. An 8-bit field 0xF0 becomes 0xFFFFFFFFFFFFFFF0, which is -16.
        /// </summary>
        public Int64 GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            int byteStart = bitStart / 8;
            int bitOffset1 = bitStart % 8;
            int readCount = (bitOffset1 + bitsLength + 7) / 8;
            if ((byteStart + readCount) > data.Length) return 0;
            UInt64 result = 0;
            for (int i = 0; i < readCount; i++)
            {
                result = (result << 8) | (data[byteStart + i]);
            }
            UInt64 rightMove = (UInt64)(64 - readCount * 8 + bitOffset1);
            UInt64 leftMove = (UInt64)(64 - bitsLength);
            result = result << (int)rightMove >> (int)leftMove;
            UInt64 powidx = 1;
            powidx <<= (bitsLength - 1);
            powidx = result & powidx;
            if (powidx >= 1)
            {
                powidx = 0xFFFFFFFFFFFFFFFF << bitsLength;
                result = result | powidx;
            }
            return (Int64)result;
        }
    }




}
