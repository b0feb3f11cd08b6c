/*
 * Turns a byte stream of binary GNSS receiver messages into ephemerides, ionosphere/UTC parameter
 * sets and multi-system observation epochs, and holds each kind until a caller collects it.
 * DecodeStream appends incoming bytes to listBuffer and passes the whole backlog to Decode. Decode
 * scans for the sync bytes 170, 68, 18 and reads the header. It checks a CRC-32 over header plus
 * body, dispatches on the message number, and returns how many leading bytes the caller may drop.
 * Records that pass each branch's filters go into a private list and raise the matching public
 * _bIs_*Finished flag. Each Get* method returns its list, clears it and lowers its flag, so
 * callers poll the flags after DecodeStream and then drain. The bit readers, word builders and
 * 2^-n constants at the end serve the raw-subframe and bit-packed observation branches.
 */
using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;
using GNSSBase.Sate;

namespace GNSSBase.Decode
{
    /// <summary>
    /// One instance holds the unconsumed byte backlog, every pending output list and GLOChannelDic.
    /// GLOChannelDic links GLONASS ephemeris messages to later compressed observation messages, so
    /// each receiver stream needs its own instance. Fields are plain lists with no locking, and
    /// calls are expected to come one after another.
    /// </summary>
    public class NovatelDecoder
    {
        //中间数据：电离层 与 星历
        private List<double[]> PosXYZlist = new List<double[]>();
        /// <summary>
        /// Ionosphere and UTC parameter sets from message 8. Each CRC-valid message adds one
        /// NFileHeader, with no duplicate or time-status filter.
        /// </summary>
        private List<NFileHeader> IONs = new List<NFileHeader>();
        /// <summary>
        /// Complete observation epochs built by the message 140, 1273 and 43 branches, drained by
        /// GetGNSSEpochdatas.
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        /// <summary>
        /// GPS ephemerides from both the decoded message 7 and the raw-subframe message 41. Both
        /// branches skip a record whose PRN and toe already appear here.
        /// </summary>
        private List<NavData> GPSNavs = new List<NavData>();
        /// <summary>
        /// GLONASS ephemerides from message 723, appended with no duplicate check, so each accepted
        /// broadcast adds an entry.
        /// </summary>
        private List<GLONav> GLONavs = new List<GLONav>();
        /// <summary>
        /// BeiDou ephemerides from messages 1583 and 1696, deduplicated by PRN and toe against the
        /// entries not yet drained.
        /// </summary>
        private List<CMPNav> BeidouNavs = new List<CMPNav>();
        /// <summary>
        /// Galileo ephemerides from message 1122, deduplicated by PRN and toe.
        /// </summary>
        private List<GALNav> GALNavs = new List<GALNav>();

        /// <summary>
        /// Most recently queued epoch. Each observation branch assigns a new EpochObserv here
        /// before adding it to GNSSObservs, so the next epoch does not alter entries already in the
        /// list.
        /// </summary>
        private EpochObserv GnssEpoch = new EpochObserv();

        /// <summary>
        /// Takes the ToArray snapshot before Clear so the caller keeps the data. Lowering the flag
        /// means it rises again only when message 8 adds another set.
        /// </summary>
        public GNSSBase.BaseCls.NFileHeader[] GetIONdatas()
        {
            var Data = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return Data;
        }
        /// <summary>
        /// Drains observation epochs the same way; _bIs_1004Finished is the flag every observation
        /// branch raises.
        /// </summary>
        public GNSSBase.BaseCls.EpochObserv[] GetGNSSEpochdatas()
        {
            var Data = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return Data;
        }
        //gps卫星
        public GNSSBase.BaseCls.NavData[] GetGPSNdatas()
        {
            // Dedup only compares against what is still in GPSNavs, so after this clear the same
            // PRN/toe ephemeris will be accepted again if it is rebroadcast.
            var Data = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return Data;
        }
        //北斗卫星
        public CMPNav[] GetCMPNdatas()
        {
            // Same snapshot-clear-lower pattern for BeiDou. Clearing also empties the dedup
            // reference for messages 1583 and 1696.
            var Data = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            _bIs_BDSNavFinished = false;

            return Data;
        }
        //伽利略卫星
        public GALNav[] GetGALNdatas()
        {
            // Same pattern for Galileo records from message 1122.
            var Data = GALNavs.ToArray();
            GALNavs.Clear();
            _bIs_GALNavFinished = false;
            return Data;
        }
        //glo卫星
        public GLONav[] GetGLONdatas()
        {
            // Same pattern for GLONASS. GLOChannelDic is not cleared, so channel numbers learned
            // earlier stay available to the observation decoder.
            var Data = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return Data;
        }
        //接收机位置信息
        public List<double[]> GetStationPosList()
        {
            // Copies the list before clearing it, so the returned list does not change when
            // PosXYZlist is refilled; the double[] elements inside are the same references.
            var poslist = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return poslist;
        }

        /// <summary>
        /// Bytes received but not yet consumed by Decode. It is public, and DecodeStream trims it
        /// whenever more than 11000 bytes remain after a decode pass.
        /// </summary>
        public List<byte> listBuffer = new List<byte>(12000); //缓存

        //接收GNSS信息
        public void DecodeStream(byte[] ReadByts, int start, int length)
        {
            // The slice is copied first; an out-of-range start or length makes Array.Copy throw
            // before listBuffer changes.
            byte[] copyread = new byte[length];
            Array.Copy(ReadByts, start, copyread, 0, length);
            listBuffer.AddRange(copyread);
            // Decode always sees the full backlog, including leftovers from earlier calls, so a
            // message split across two reads is parsed once its last byte has arrived.
            int bytreIndex = Decode(listBuffer.ToArray());
            // Only the consumed prefix reported by Decode is removed. An incomplete message after
            // it stays for the next call.
            listBuffer.RemoveRange(0, bytreIndex);
            // Bounds the backlog when no message completes. For example, 11500 bytes left after
            // decoding drop to 3500, and any partial message in the discarded 8000 bytes is lost.
            if (listBuffer.Count > 11000)
            {
                listBuffer.RemoveRange(0, 8000);
            }
        }

        /// <summary>
        /// Convenience overload that decodes the whole array; a null array throws on read.Length.
        /// </summary>
        public void DecodeStream(byte[] read)
        {
            DecodeStream(read, 0, read.Length);
        }
        //解析GNSS数据包消息
        public  int Decode(byte[] Buffer)
        {
            // Count of leading bytes the caller may discard. It stays 0 until a message is parsed
            // or fails its CRC, so pure noise is kept until DecodeStream's size trim removes it.
            int bytereadIndex = 0;
            // Stopping 28 bytes short of the end keeps the header reads below (up to offset i+19)
            // inside the array. A sync in those last bytes is found on a later call, once more
            // data has arrived.
            for (int i = 0; i < Buffer.Length - 28; i++)
            {
                // Every later header offset is relative to i, the first sync byte, until i is
                // moved to the body start.
                if (Buffer[i] == 170 && Buffer[i + 1] == 68 && Buffer[i + 2] == 18)
                {
                    // Both counters record sync matches, including candidates later rejected for
                    // length, week or CRC.
                    decodeState = 1;
                    numpackages++;
                    // Wraps the counter before it can overflow int.
                    if (numpackages > int.MaxValue - 5)
                        numpackages = 0;
                    // The header length byte tells where the body starts. The message number, body
                    // length, time-status byte, week and millisecond of week sit at offsets 4, 8,
                    // 13, 14 and 16.
                    uint headerLen = Buffer[i + 3];
                    var msgNum = BitConverter.ToUInt16(Buffer, i + 4);
                    var messageLength = BitConverter.ToUInt16(Buffer, i + 8);
                    //不sync，那么可能是：
                    //用户数据
                    //不完整的新的sync
                    //错误数据
                    //不完整的用户数据
                    if (messageLength > 10000) //也可能是RTK数据包
                    {
                        // An implausible length rejects the candidate without moving i or
                        // bytereadIndex, so scanning resumes at the next byte.
                        continue;
                    }
                    // Every branch that stores a record refuses to do so when this byte equals 20,
                    // except message 8.
                    uint timeStatus = Buffer[i + 13];
                    uint week = BitConverter.ToUInt16(Buffer, i + 14);
                    // Weeks from 501 to 1023 first get 1024 added. For example, 600 becomes 1624
                    // before adjgpsweek picks the 1024-week cycle nearest the current date.
                    if (week < 1024 && week > 500)
                    {
                        week += 1024;
                    }
                    else if (week == 0) //可能本块数据有问题
                    {
                        // A zero week rejects the candidate without consuming anything.
                        continue;
                    }
                    // Result may move by whole 1024-week cycles; see adjgpsweek.
                    week = adjgpsweek(week);
                    // Millisecond of week. Observation branches divide it by 1000 for the epoch
                    // second, and the Galileo branch compares it with toe to choose the week.
                    uint gpsms = BitConverter.ToUInt32(Buffer, i + 16);
                    //sync，判断是什么类型的数据包
                    i = i + (int)headerLen;
                    // From here i is the body start. Every branch first checks that the body and
                    // its 4-byte CRC are present; if not, the loop continues past the header while
                    // bytereadIndex stays put, so the message is retried whole on the next call.
                    // This branch fills a CMPNav for BeidouNavs.
                    if (msgNum == 1583)
                    {
                        // Too little data: scanning goes on inside the unfinished body, but none
                        // of it is marked consumed.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        // Stored CRC is the 32-bit value directly after the body.
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        // CRC covers header plus body, starting at i - headerLen, which is the
                        // first sync byte.
                        var newcrc = CalculateBlockCRC32_2((uint) (i - headerLen), headerLen + messageLength,
                            Buffer);
                        // A mismatch is treated as a false or damaged sync.
                        if (newcrc != origcrc)
                        {
                            // The decrement makes the loop's i++ resume at the body start, where
                            // another sync may lie. Bytes up to 7 before the body start are marked
                            // consumed, which drops this header.
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        // Fields follow in a fixed order and i moves by each field's size, 4 for
                        // 32-bit integers and 8 for doubles; a wrong size shifts every later read.
                        uint prn = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        // Raw week plus 1356, then rollover-adjusted. The result fills both lWeek
                        // and ulRefWeek and builds referenceTime.
                        var ref_week = BitConverter.ToUInt32(Buffer, i) + 1356;
                        i += 4;
                        ref_week = adjgpsweek(ref_week);
                        /* data from satellite */
                        double ura = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // 32-bit health word, stored as iSatHealth.
                        uint SatH1 = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double tgd = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // aodc, toc and toe here are 32-bit integers widened to double; aodc ends
                        // up in dIODC.
                        double aodc = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double toc = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double af0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double af1 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double af2 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        uint iode = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double toes = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        // A is copied into dSqr_A as read, without the square root that message 7
                        // applies.
                        double A = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double e = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double omega = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double deltan = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double M0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double OMEGA0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double OMEGADOT = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double i0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double IDOT = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cuc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cus = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double crc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double crs = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cic = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cis = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // Field mapping: omega goes to dW, OMEGA0 to dOmega, deltan to dDlta_N.
                        var cmpnav = new CMPNav();
                        cmpnav.lToc = toc;
                        cmpnav.lWeek = ref_week;
                        cmpnav.ulPRN = prn;
                        cmpnav.dAf0 = af0;
                        cmpnav.dAf1 = af1;
                        cmpnav.dAf2 = af2;
                        cmpnav.iIODE = (int)iode;
                        cmpnav.dCrs = crs;
                        cmpnav.dDlta_N = deltan;
                        cmpnav.dM0 = M0;
                        cmpnav.dCuc = cuc;
                        cmpnav.dE = e;
                        cmpnav.dCus = cus;
                        cmpnav.dSqr_A = A;
                        cmpnav.lToe = toes;
                        cmpnav.dCic = cic;
                        cmpnav.dOmega = OMEGA0;
                        cmpnav.dCis = cis;
                        cmpnav.dI = i0;
                        cmpnav.dCrc = crc;
                        cmpnav.dW = omega;
                        cmpnav.dOmegaDot = OMEGADOT;
                        cmpnav.dIdot = IDOT;
                        cmpnav.ulRefWeek = ref_week;
                        cmpnav.iSatHealth = (int)SatH1;
                        cmpnav.dTGD = tgd;
                        cmpnav.dIODC = aodc;
                        // tom repeats the toe seconds for this layout.
                        cmpnav.tom = toes;
                        // Reference time combines the adjusted week with toe seconds.
                        var refTime = new GPStime((int)cmpnav.ulRefWeek, toes);
                        cmpnav.referenceTime = refTime;
                        // Linear search over the ephemerides not yet drained; its cost grows with
                        // the list until GetCMPNdatas empties it.
                        bool bHas = false;
                        for (int ibds = 0; ibds < BeidouNavs.Count; ibds++)
                        {
                            // Both PRN and toe must match. An updated ephemeris with a new toe is
                            // kept next to the older one until the list is drained.
                            if ((int)BeidouNavs[ibds].ulPRN == (int)cmpnav.ulPRN &&
                                BeidouNavs[ibds].lToe == cmpnav.lToe)
                            {
                                bHas = true;
                                break;
                            }
                        }
                        if (!bHas)
                        {
                            // New records are still dropped when the header time status is 20.
                            if (timeStatus != 20)
                            {
                                BeidouNavs.Add(cmpnav);
                                // The flag rises only when something is actually added.
                                _bIs_BDSNavFinished = true;
                            }
                        }
                        // i now points just past the last field read; after the decrement, the
                        // loop's i++ resumes there. bytereadIndex stops 7 bytes short of that
                        // point, so those bytes are rescanned next call and matter only if they
                        // contain the sync sequence.
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                    else if (msgNum == 1696)
                    {
                        // Same gate, field order and handling as 1583, except for one extra double
                        // after tgd.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32_2((uint) (i - headerLen), headerLen + messageLength,
                            Buffer);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        uint prn = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        var ref_week = BitConverter.ToUInt32(Buffer, i) + 1356;
                        i += 4;
                        ref_week = adjgpsweek(ref_week);
                        /* data from satellite */
                        double ura = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        uint SatH1 = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double tgd = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // This extra 8-byte field is what distinguishes the layout from 1583;
                        // every later offset is 8 bytes further on.
                        double group_delay_differential_B2 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double aodc = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double toc = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double af0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double af1 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double af2 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        uint iode = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double toes = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double A = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double e = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double omega = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double deltan = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double M0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double OMEGA0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double OMEGADOT = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double i0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double IDOT = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cuc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cus = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double crc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double crs = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cic = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cis = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        var cmpnav = new CMPNav();
                        cmpnav.lToc = toc;
                        cmpnav.lWeek = ref_week;
                        cmpnav.ulPRN = prn;
                        cmpnav.dAf0 = af0;
                        cmpnav.dAf1 = af1;
                        cmpnav.dAf2 = af2;
                        cmpnav.iIODE = (int)iode;
                        cmpnav.dCrs = crs;
                        cmpnav.dDlta_N = deltan;
                        cmpnav.dM0 = M0;
                        cmpnav.dCuc = cuc;
                        cmpnav.dE = e;
                        cmpnav.dCus = cus;
                        cmpnav.dSqr_A = A;
                        cmpnav.lToe = toes;
                        cmpnav.dCic = cic;
                        cmpnav.dOmega = OMEGA0;
                        cmpnav.dCis = cis;
                        cmpnav.dI = i0;
                        cmpnav.dCrc = crc;
                        cmpnav.dW = omega;
                        cmpnav.dOmegaDot = OMEGADOT;
                        cmpnav.dIdot = IDOT;
                        cmpnav.ulRefWeek = ref_week;
                        cmpnav.iSatHealth = (int)SatH1;
                        cmpnav.dTGD = tgd;
                        cmpnav.dIODC = aodc;
                        var refTime = new GPStime((int)cmpnav.ulRefWeek, toes);
                        cmpnav.referenceTime = refTime;
                        bool bHas = false;
                        for (int ibds = 0; ibds < BeidouNavs.Count; ibds++)
                        {
                            if ((int)BeidouNavs[ibds].ulPRN == (int)cmpnav.ulPRN &&
                                BeidouNavs[ibds].lToe == cmpnav.lToe)
                            {
                                bHas = true;
                                break;
                            }
                        }
                        if (!bHas)
                        {
                            if (timeStatus != 20)
                            {
                                BeidouNavs.Add(cmpnav);
                                _bIs_BDSNavFinished = true;
                            }
                        }
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                    // GPS星历
                    else if (msgNum == 7)
                    {
                        // GPS ephemeris delivered as engineering values rather than raw bits; same
                        // length and CRC gate as above.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32_2((uint) (i - headerLen), headerLen + messageLength,
                            Buffer);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        // Body opens with PRN, a double tow, health and two IODE values, followed
                        // by the week.
                        uint prn = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double tow = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        uint SatH1 = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        uint iode = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        uint iode2 = BitConverter.ToUInt32(Buffer, i);
                        i += 4;

                        // Same 10-bit week correction and rollover adjustment as the header week.
                        uint ref_week = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        if (ref_week < 1024 && ref_week > 500)
                        {
                            ref_week += 1024;
                        }
                        ref_week = adjgpsweek(ref_week);

                        uint zweek = BitConverter.ToUInt32(Buffer, i);
                        i += 4;

                        // From toe onward the orbit terms are doubles in this order: toe, A,
                        // delta-n, M0, e, omega, cuc, cus, crc, crs, cic, cis, i0, IDOT, OMEGA0,
                        // OMEGADOT.
                        double toe = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double A = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double deltan = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double M0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double e = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double omega = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cuc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cus = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double crc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double crs = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cic = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cis = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double i0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double IDOT = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double OMEGA0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double OMEGADOT = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // iodc is a 32-bit integer, but toc right after it is a double here,
                        // unlike the 32-bit toc of 1583/1696.
                        double iodc = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double toc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double tgd = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double af0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double af1 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double af2 = BitConverter.ToDouble(Buffer, i);
                        i += 8;

                        // Read as 16 bits while i advances 4, the width of its slot.
                        ushort antiSpoofing = BitConverter.ToUInt16(Buffer, i);
                        i += 4;
                        double meanMotion = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double uraVariance = BitConverter.ToDouble(Buffer, i);
                        i += 8;

                        // NavData gets the first IODE copy and both lToe and referenceTime from
                        // toe.
                        var gpsnav = new NavData();
                        gpsnav.ulPRN = prn;
                        gpsnav.lToc = toc;
                        gpsnav.lWeek = ref_week;
                        gpsnav.dAf0 = af0;
                        gpsnav.dAf1 = af1;
                        gpsnav.dAf2 = af2;
                        gpsnav.iIODE = ((int)iode);
                        gpsnav.dCrs = crs;
                        gpsnav.dDlta_N = deltan;
                        gpsnav.dM0 = M0;
                        gpsnav.dCuc = cuc;
                        gpsnav.dE = e;

                        gpsnav.dCus = cus;
                        // NavData holds the square root of A. For example, A = 26,560,000 gives
                        // about 5153.6.
                        gpsnav.dSqr_A = Math.Sqrt(A);
                        gpsnav.lToe = toe;
                        gpsnav.dCic = cic;
                        gpsnav.dOmega = OMEGA0;
                        gpsnav.dCis = cis;
                        gpsnav.dI = i0;
                        gpsnav.dCrc = crc;
                        gpsnav.dW = omega;
                        gpsnav.dOmegaDot = OMEGADOT;
                        gpsnav.ulRefWeek = ref_week;
                        gpsnav.dIdot = IDOT;
                        gpsnav.iSatHealth = (int)SatH1;
                        gpsnav.dTGD = tgd;
                        gpsnav.dIODC = iodc;

                        // Reference time uses the week from the body, not the header week.
                        GPStime refTime = new GPStime((int)gpsnav.ulRefWeek, toe);
                        gpsnav.referenceTime = refTime;

                        // Messages 7 and 41 both feed GPSNavs, so the same ephemeris from both is
                        // kept once when PRN and toe match exactly.
                        bool bHas = false;
                        for (int igps = 0; igps < GPSNavs.Count; igps++)
                        {
                            if ((int)GPSNavs[igps].ulPRN == (int)gpsnav.ulPRN &&
                                GPSNavs[igps].lToe == gpsnav.lToe)
                            {
                                bHas = true;
                                break;
                            }
                        }
                        if (!bHas)
                        {
                            if (timeStatus != 20)
                            {
                                GPSNavs.Add(gpsnav);
                                _bIs_GPSNavFinished = true;
                            }
                        }
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                        // Galileo星历
                    else if (msgNum == 1122)
                    {
                        // Galileo ephemeris; same length and CRC gate.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32_2((uint) (i - headerLen), headerLen + messageLength,
                            Buffer);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        // PRN is read first, but the 1..36 range is checked only after all fields
                        // are consumed, so i advances the same way either way.
                        uint prn = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        // Two 32-bit flags choose which of the two clock sets further down is
                        // stored; any nonzero value counts as true.
                        bool gf1 = Convert.ToBoolean(BitConverter.ToUInt32(Buffer, i));
                        i += 4;
                        bool gf2 = Convert.ToBoolean(BitConverter.ToUInt32(Buffer, i));
                        i += 4;
                        // Eight single bytes follow. Depending on the flags, either hea or the
                        // bitwise AND of fit and e1 becomes the health value.
                        byte fit = Buffer[i];
                        i++;
                        byte hea = Buffer[i];
                        i++;
                        byte e1 = Buffer[i];
                        i++;
                        byte e2 = Buffer[i];
                        i++;
                        byte e3 = Buffer[i];
                        i++;
                        byte e4 = Buffer[i];
                        i++;
                        byte e5 = Buffer[i];
                        i++;
                        byte e6 = Buffer[i];
                        i++;

                        uint iodNav = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        // toe (seconds of week) is compared with the header second to choose the
                        // week. If the two are more than half a week (302400 s) apart, the week
                        // moves toward toe.
                        uint toe = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        // Example: header 10 s into the week and toe 604790 gives 604780 > 302400,
                        // so week drops by one. The change is local, because the next candidate
                        // rereads week and gpsms from its own header.
                        if ((toe - gpsms / 1000.0) > 302400.0)
                        {
                            week--;
                            // One week is 604800 s, i.e. 604,800,000 ms, which fits in uint.
                            gpsms = gpsms + 604800 * 1000;
                        }
                        else if ((gpsms / 1000.0 - toe) > 302400.0)
                        {
                            week++;
                            gpsms = gpsms - 604800 * 1000;
                        }
                        // Unlike messages 7 and 1583, this layout carries the square root of A
                        // directly.
                        double sqrtA = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double deltan = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double M0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double e = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double omega = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cuc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cus = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double crc = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double crs = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cic = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double cis = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double i0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double IDOT = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double OMEGA0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double OMEGADOT = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // First clock set: a 32-bit toc, then af0, af1, af2.
                        uint toc = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double Af0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double Af1 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double Af2 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // Second clock set with its own toc, used when gf1 is false and gf2 is
                        // true.
                        uint toc_alt = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        double Af0_alt = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double Af1_alt = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double Af2_alt = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // Two group delays that fill the two-entry dTGD array below.
                        double bgdE1E5a = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double bgdE1E5b = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        uint reserved = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        // PRNs outside 1..36 are parsed but not stored.
                        if ((prn >= 1) && (prn <= 36))
                        {
                            GALNav galnav = new GALNav();
                            galnav.ulPRN = prn;
                            // Both week fields take the toe-adjusted header week; the body has no
                            // week.
                            galnav.lWeek = week;
                            galnav.ulRefWeek = week;
                            galnav.iIODE = (int)(iodNav);

                            // dTGD index 0 receives the E1/E5a value and index 1 the E1/E5b value.
                            galnav.dTGD[0] = bgdE1E5a;
                            galnav.dTGD[1] = bgdE1E5b;

                            galnav.dCrs = crs;
                            galnav.dDlta_N = deltan;
                            galnav.dM0 = M0;
                            galnav.dCuc = cuc;
                            galnav.dE = e;
                            galnav.dCus = cus;
                            galnav.dSqr_A = sqrtA;
                            galnav.lToe = toe;
                            galnav.dCic = cic;
                            galnav.dOmega = OMEGA0;
                            galnav.dCis = cis;
                            galnav.dI = i0;
                            galnav.dCrc = crc;
                            galnav.dW = omega;
                            galnav.dOmegaDot = OMEGADOT;
                            galnav.dIdot = IDOT;
                            // Reference time pairs the adjusted week with toe.
                            var refTime = new GPStime((int)galnav.ulRefWeek, toe);
                            galnav.referenceTime = refTime;
                            // If neither flag is set, clock terms, health and lToc keep GALNav's
                            // defaults.
                            if (gf1)
                            {
                                galnav.dAf0 = Af0;
                                galnav.dAf1 = Af1;
                                galnav.dAf2 = Af2;
                                galnav.iSatHealth = Convert.ToInt32(hea);
                                galnav.lToc = toc;
                            }
                            else if (gf2)
                            {
                                galnav.dAf0 = Af0_alt;
                                galnav.dAf1 = Af1_alt;
                                galnav.dAf2 = Af2_alt;
                                // Health here is the bitwise AND of fit and e1.
                                galnav.iSatHealth = Convert.ToInt32(fit & e1);
                                galnav.lToc = toc_alt;
                            }

                            // Same PRN-and-toe dedup and time-status filter as the other ephemeris
                            // branches.
                            bool bHas = false;
                            for (int igps = 0; igps < GALNavs.Count; igps++)
                            {
                                if ((int)GALNavs[igps].ulPRN == (int)galnav.ulPRN &&
                                    GALNavs[igps].lToe == galnav.lToe)
                                {
                                    bHas = true;
                                    break;
                                }
                            }
                            if (!bHas)
                            {
                                if (timeStatus != 20)
                                {
                                    GALNavs.Add(galnav);
                                    _bIs_GALNavFinished = true;
                                }
                            }
                        }
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                        // GPS原始星历
                    else if (msgNum == 41)
                    {
                        // Raw GPS subframes: three 30-byte subframes follow a 12-byte preamble,
                        // and the ephemeris is unpacked here with bit extraction and word
                        // assembly.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32_2((uint) (i - headerLen), headerLen + messageLength,
                            Buffer);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        // PRN, week and seconds sit at fixed offsets, and i jumps 12 bytes only
                        // afterwards.
                        uint prn = BitConverter.ToUInt32(Buffer, i);
                        uint week1 = BitConverter.ToUInt32(Buffer, i + 4);
                        if (week1 < 1024 && week1 > 500)
                        {
                            week1 += 1024;
                        }
                        // Same 10-bit week correction and rollover adjustment as elsewhere; this
                        // week feeds GpsWeek and the TOC date.
                        week1 = adjgpsweek(week1);
                        var SOW = BitConverter.ToUInt32(Buffer, i + 8);
                        i += 12;
                        // Three subframes of eight kept 3-byte words each give 24 rows of 3 bytes.
                        byte[,] ephemeris = new byte[24, 3];
                        byte[] b1 = new byte[30];
                        byte[] b2 = new byte[30];
                        byte[] b3 = new byte[30];
                        // Each subframe is copied on its own so GetBitUInt64 bit offsets count
                        // from that subframe's start.
                        Array.Copy(Buffer, i, b1, 0, 30);
                        Array.Copy(Buffer, i + 30, b2, 0, 30);
                        Array.Copy(Buffer, i + 60, b3, 0, 30);
                        List<byte[]> lbyte = new List<byte[]>();
                        lbyte.Add(b1);
                        lbyte.Add(b2);
                        lbyte.Add(b3);
                        int iodc = 0;
                        int iode = 0;
                        uint ura = 0;
                        double tgd = 0;
                        uint sathealth = 0;
                        double tow = 0;
                        double fitInterval = 0;

                        double TOC = 0, TOE = 0, CRS = 0, DELTAN = 0, CUC = 0, CUS = 0, SQRTA = 0, CIC = 0, CIS = 0,
                            CRC = 0, M0 = 0, ECCENTRICITY = 0, OMEGA0 = 0, W = 0, I0 = 0, OMEGADOT = 0, I_DOT = 0,
                            AF0 = 0, AF1 = 0, AF2 = 0;
                        foreach (var item in lbyte)
                        {
                            // Subframe id is the 3 bits at bit 43. Only ids 1 and 2 are read with
                            // bit offsets here; the remaining terms come from the word table built
                            // below.
                            int id = (int) GetBitUInt64(item, 43, 3);
                            if (id == 2) //subframe 2
                            {
                                // IODE is the 8 bits at bit 48 of subframe 2.
                                iode = (int) GetBitUInt64(item, 48, 8);
                                // A zero bit gives a fit interval of 4.0, otherwise 0.
                                fitInterval = GetBitInt64(item, 232, 1) == 0 ? 4.0 : 0;
                            }
                            else if (id == 1) //subframe 1
                            {
                                // 17-bit count times 6 seconds; for example, 100 gives 600.
                                tow = GetBitUInt64(item, 24, 17) * 6;
                                // Signed 8-bit value scaled by 2^-31.
                                tgd = GetBitInt64(item, 160, 8) * TWOM31;
                                uint iodc1 = (uint) GetBitUInt64(item, 70, 2);
                                uint iodc2 = (uint) GetBitUInt64(item, 168, 8);
                                // 10-bit IODC from 2 high bits and 8 low bits; for example, high 1
                                // and low 5 give 256 + 5 = 261.
                                iodc = ((int) iodc1 << 8) + (int) iodc2;
                                // 4-bit URA index, converted to a value by Constant.uravalue
                                // further down.
                                ura = (uint) GetBitUInt64(item, 60, 4);
                                sathealth = CommonDecoding.getbitu(item, 64, 6);
                            }
                        }
                        // Walks the 30 words of the three subframes in message order. It skips the
                        // first two of every ten (w % 10 < 2) and copies the other eight, so rows
                        // 0-7, 8-15 and 16-23 come from the first, second and third subframe. i
                        // advances 3 bytes per word either way, 90 in all, and the word assembly
                        // below relies on this row order.
                        int idx = 0;
                        for (int w = 0; w < 30; w++)
                        {
                            if (w%10 < 2)
                                i += 3;
                            else
                            {
                                for (int b = 0; b < 3; b++)
                                {
                                    ephemeris[idx, b] = Buffer[i];
                                    i++;
                                }
                                idx++;
                            }
                        }

                        ushort towf12 = 0;
                        ushort tow17 = 0;
                        // Each MACRO_MAKE_EPH_WORD call joins two bytes, high then low, named by
                        // row and column. 16-bit fields need one call; 32-bit fields need two
                        // halves joined as high << 16 | low.
                        MACRO_MAKE_EPH_WORD(ref towf12, 15, 0, 15, 1, ephemeris);
                        // toe is stored in 16-second units; for example, 22500 gives 360000 s.
                        TOE = (uint) (towf12*16);
                        MACRO_MAKE_EPH_WORD(ref towf12, 9, 2, 10, 0, ephemeris);
                        MACRO_MAKE_EPH_WORD(ref tow17, 10, 1, 10, 2, ephemeris);
                        // towf12 is promoted to int before the shift, so the joined 32 bits are
                        // read as signed before the π·2^-31 scale into radians.
                        M0 = (towf12 << 16 | tow17)*PITWOM31;
                        MACRO_MAKE_EPH_WORD(ref towf12, 9, 0, 9, 1, ephemeris);
                        // The short cast makes the 16-bit value signed.
                        DELTAN = (short) towf12*PITWOM43;
                        MACRO_MAKE_EPH_WORD(ref towf12, 11, 2, 12, 0, ephemeris);
                        MACRO_MAKE_EPH_WORD(ref tow17, 12, 1, 12, 2, ephemeris);
                        // The ulong cast keeps the joined 32 bits unsigned.
                        ECCENTRICITY = ((ulong) towf12 << 16 | tow17)*TWOM33;
                        MACRO_MAKE_EPH_WORD(ref towf12, 13, 2, 14, 0, ephemeris);
                        MACRO_MAKE_EPH_WORD(ref tow17, 14, 1, 14, 2, ephemeris);
                        // sqrt(A) is also unsigned, scaled by 2^-19.
                        SQRTA = ((ulong) towf12 << 16 | tow17)*TWOM19;
                        MACRO_MAKE_EPH_WORD(ref towf12, 0, 0, 0, 1, ephemeris);
                        MACRO_MAKE_EPH_WORD(ref towf12, 0, 1, 0, 2, ephemeris);
                        MACRO_MAKE_EPH_WORD(ref towf12, 16, 2, 17, 0, ephemeris);
                        MACRO_MAKE_EPH_WORD(ref tow17, 17, 1, 17, 2, ephemeris);
                        OMEGA0 = (towf12 << 16 | tow17)*PITWOM31;
                        MACRO_MAKE_EPH_WORD(ref towf12, 18, 2, 19, 0, ephemeris);
                        MACRO_MAKE_EPH_WORD(ref tow17, 19, 1, 19, 2, ephemeris);
                        I0 = ((ulong) towf12 << 16 | tow17)*PITWOM31;
                        MACRO_MAKE_EPH_WORD(ref towf12, 20, 2, 21, 0, ephemeris);
                        MACRO_MAKE_EPH_WORD(ref tow17, 21, 1, 21, 2, ephemeris);
                        W = (towf12 << 16 | tow17)*PITWOM31;
                        // The high part is a single byte, sign-extended by MACRO_SET_UPPER. Once
                        // shifted up 16 and joined with the low word, it forms a signed 24-bit
                        // value.
                        towf12 = ephemeris[22, 0];
                        MACRO_SET_UPPER(ref towf12);
                        MACRO_MAKE_EPH_WORD(ref tow17, 22, 1, 22, 2, ephemeris);
                        OMEGADOT = (towf12 << 16 | tow17)*PITWOM43;
                        MACRO_MAKE_EPH_WORD(ref towf12, 23, 1, 23, 2, ephemeris);
                        // IDOT fills the upper 14 bits of the 16 read. Shifting right 2 and
                        // copying bit 13 into bits 14 and 15 sign-extends it: 0xFFFC >> 2 =
                        // 0x3FFF, which becomes 0xFFFF and -1 after the short cast.
                        towf12 = (ushort) (towf12 >> 2);
                        if ((towf12 & (1 << 13)) != 0)
                            towf12 |= 3 << 14;
                        // Rate terms use π·2^-43.
                        I_DOT = (short) towf12*PITWOM43;
                        MACRO_MAKE_EPH_WORD(ref towf12, 11, 0, 11, 1, ephemeris);
                        // Harmonic correction words are signed 16-bit values: 2^-29 for the angle
                        // terms, 2^-5 for the radius terms.
                        CUC = (short) towf12*TWOM29;
                        MACRO_MAKE_EPH_WORD(ref towf12, 13, 0, 13, 1, ephemeris);
                        CUS = (short) towf12*TWOM29;
                        MACRO_MAKE_EPH_WORD(ref towf12, 20, 0, 20, 1, ephemeris);
                        CRC = (short) towf12*TWOM5;
                        MACRO_MAKE_EPH_WORD(ref towf12, 8, 1, 8, 2, ephemeris);
                        CRS = (short) towf12*TWOM5;
                        MACRO_MAKE_EPH_WORD(ref towf12, 16, 0, 16, 1, ephemeris);
                        CIC = (short) towf12*TWOM29;
                        MACRO_MAKE_EPH_WORD(ref towf12, 18, 0, 18, 1, ephemeris);
                        CIS = (short) towf12*TWOM29;
                        MACRO_MAKE_EPH_WORD(ref towf12, 5, 1, 5, 2, ephemeris);
                        // toc uses the same 16-second units as toe.
                        TOC = towf12*16.0;
                        // af2 is one signed byte, sign-extended and then scaled by 2^-55.
                        towf12 = ephemeris[6, 0];
                        MACRO_SET_UPPER(ref towf12);
                        AF2 = (short) towf12*TWOM55;
                        MACRO_MAKE_EPH_WORD(ref towf12, 6, 1, 6, 2, ephemeris);
                        AF1 = (short) towf12*TWOM43;
                        // af0 is a 22-bit signed value in the top of 24 bits. The sign-extended
                        // byte is the top part, the low word has its two bottom bits cleared by
                        // 65532, and scaling by TWOM3125 (2^-33) equals the 22-bit value times
                        // 2^-31.
                        towf12 = ephemeris[7, 0];
                        MACRO_SET_UPPER(ref towf12);
                        MACRO_MAKE_EPH_WORD(ref tow17, 7, 1, 7, 2, ephemeris);
                        tow17 &= 65532;
                        AF0 = (towf12 << 16 | tow17)*TWOM3125;

                        // A GpsSat is filled and converted with GetNavData so the result can join
                        // GPSNavs next to message 7 records.
                        var bdsnav = new GpsSat();
                        bdsnav.Prn = (short) prn;
                        // Tom is the subframe-1 tow in seconds, not the header time.
                        bdsnav.Tom = tow;
                        bdsnav.fit = fitInterval;
                        bdsnav.Clockd = AF0;
                        bdsnav.Clockv = AF1;
                        bdsnav.Clocka = AF2;
                        bdsnav.IODE = iode;
                        bdsnav.Crs = CRS;
                        bdsnav.deltan = DELTAN;
                        bdsnav.M0 = M0;
                        bdsnav.Cuc = CUC;
                        bdsnav.E = ECCENTRICITY;
                        bdsnav.Cus = CUS;
                        bdsnav.sA = SQRTA;
                        bdsnav.TOE = TOE;
                        bdsnav.Cic = CIC;
                        bdsnav.Omega = OMEGA0;
                        bdsnav.Cis = CIS;
                        bdsnav.I0 = I0;
                        bdsnav.Crc = CRC;
                        bdsnav.W = W;
                        bdsnav.Omegadot = OMEGADOT;
                        bdsnav.Idot = I_DOT;
                        bdsnav.GpsWeek = week1;
                        bdsnav.SateHealth = sathealth;
                        // The URA index becomes a value through Constant.uravalue.
                        bdsnav.SateN = Constant.uravalue((int)ura);
                        bdsnav.TGD = tgd;
                        bdsnav.IODC = iodc;
                        // TOC becomes a DateTime via GPStime using the adjusted week.
                        var tm = new GPStime();
                        tm.Week = (int) week1;
                        tm.Second = TOC;
                        bdsnav.TOC = tm.datetime;

                        // Dedup uses the subframe toe, which is a multiple of 16 s, against every
                        // GPS entry not yet drained.
                        bool bHas = false;
                        for (int igps = 0; igps < GPSNavs.Count; igps++)
                        {
                            if ((int)GPSNavs[igps].ulPRN == bdsnav.Prn &&
                                GPSNavs[igps].lToe == bdsnav.TOE)
                            {
                                bHas = true;
                                break;
                            }
                        }
                        // Accepts only PRNs up to 32 in magnitude, non-duplicates, and time status
                        // other than 20.
                        if (!bHas && Math.Abs(bdsnav.Prn) <= 32 && timeStatus != 20)
                        {
                            GPSNavs.Add(bdsnav.GetNavData());
                            _bIs_GPSNavFinished = true;
                        }

                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                    // glo星历
                    else if (msgNum == 723)
                    {
                        // GLONASS ephemeris; same length and CRC gate.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32_2((uint) (i - headerLen), headerLen + messageLength,
                            Buffer);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        // 16-bit slot id. 37 is subtracted later, so values up to 37 are not
                        // stored.
                        int prn = BitConverter.ToInt16(Buffer, i);
                        i += 2;
                        // Frequency field minus 7 becomes the stored channel; for example, 5 gives
                        // -2.
                        int freq = BitConverter.ToInt16(Buffer, i);
                        i += 2;
                        // The type byte and the byte after it are stepped over.
                        var satType = Buffer[i];
                        i++;
                        i++;
                        // day_ is rollover-adjusted like a week and then used as the week of the
                        // GPStime below.
                        int day_ = BitConverter.ToInt16(Buffer, i);
                        i += 2;
                        day_ = (int) adjgpsweek((uint) day_);
                        /* Convert message time from ms to s */
                        double Time = BitConverter.ToUInt32(Buffer, i)/1000.0; //s
                        i += 4;
                        // HoursSinceUTC ends up as 10800 minus the field value. That number is
                        // subtracted from the reference time and stored as leapseconds.
                        ulong HoursSinceUTC = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        HoursSinceUTC = 3*3600 - HoursSinceUTC;
                        i += 2;
                        i++;
                        i++;
                        // Issue value is read only to advance i; health becomes status.
                        var issue = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        var health = BitConverter.ToUInt32(Buffer, i);
                        i += 4;

                        // Nine doubles follow: position, velocity and acceleration, each as x, y,
                        // z.
                        double x = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double y = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double z = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double xvelocity = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double yvelocity = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double zvelocity = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double xaccelaration = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double yaccelaration = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double zaccelaration = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        /* Tau_n in seconds */
                        double Tau = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        double deltaTau = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        /* Gamma_n */
                        double Gamma = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // Seconds into the day are moved back 3 hours and wrapped into 0..86399.
                        // For example, 3600 gives 3600 - 10800 = -7200, then 79200.
                        double sec_into_day = BitConverter.ToUInt32(Buffer, i);
                        i += 4;
                        sec_into_day -= 3*3600;
                        if (sec_into_day < 0)
                            sec_into_day += 24*3600;
                        i += 4;
                        i += 4;
                        // Two 4-byte fields are skipped before this day count, which becomes
                        // rundays.
                        ulong runDays = BitConverter.ToUInt32(Buffer, i);
                        i += 4;

                        var glonav = new GLONav();
                        // Reference time is the adjusted day_/Time pair minus HoursSinceUTC, as
                        // defined by GPStime's subtraction.
                        glonav.referenceTime = new GPStime(day_, Time) - HoursSinceUTC;
                        // Tb is derived from that reference time by Constant.GetTKFromUTC.
                        glonav.Tb = Constant.GetTKFromUTC(glonav.referenceTime);
                        // Slots above 37 map to prn 1 and up. A non-positive result or time status
                        // 20 stores nothing, but i has already advanced.
                        glonav.prn = prn - 37;
                        if (glonav.prn > 0 && timeStatus != 20)
                        {
                            glonav.leapseconds = (int)HoursSinceUTC;
                            glonav.TauN = -Tau;
                            glonav.GammaN = Gamma;
                            glonav.Tk = sec_into_day;
                            // Positions, velocities and accelerations are divided by 1000 before
                            // storing.
                            glonav.x = x/1000.0;
                            glonav.u = xvelocity/1000.0;
                            glonav.xls = xaccelaration/1000.0;
                            glonav.status = (int) health;
                            glonav.y = y/1000.0;
                            glonav.v = yvelocity/1000.0;
                            glonav.yls = yaccelaration/1000.0;
                            glonav.channel = freq - 7;
                            // Keeps this slot's channel so message 140 can choose
                            // frequency-dependent factors; a later ephemeris for the same slot
                            // overwrites the entry.
                            GLOChannelDic[glonav.prn] = glonav.channel;
                            glonav.z = z/1000.0;
                            glonav.w = zvelocity/1000.0;
                            glonav.zls = zaccelaration/1000.0;
                            glonav.rundays = (int) runDays;
                            // No duplicate check, so each accepted broadcast adds an entry.
                            GLONavs.Add(glonav);
                            _bIs_GLONavFinished = true;
                        }
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                        //电离层与UTC参数
                    else if (msgNum == 8)
                    {
                        // Ionosphere and UTC parameters; same gate.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32_2((uint) (i - headerLen), headerLen + messageLength,
                            Buffer);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        // Eight doubles: alpha0..alpha3, then beta0..beta3.
                        var alpha0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        var alpha1 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        var alpha2 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        var alpha3 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // Beta terms go to B0..B3 in the NFileHeader.
                        var beta0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        var beta1 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        var beta2 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        var beta3 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        // Two 4-byte fields are skipped between the beta terms and the UTC
                        // polynomial.
                        i += 4;
                        i += 4;
                        var utcA0 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        var utcA1 = BitConverter.ToDouble(Buffer, i);
                        i += 8;
                        i += 4;
                        i += 4;
                        // Leap seconds are a signed 32-bit value; the skips after it move i past
                        // the remaining fields.
                        int leapsecond = BitConverter.ToInt32(Buffer, i);
                        i += 4;
                        i += 4;
                        i += 8;
                        // Every CRC-valid message adds a set, with no time-status or duplicate
                        // filter.
                        var nheader = new NFileHeader();
                        nheader.A0 = alpha0;
                        nheader.A1 = alpha1;
                        nheader.A2 = alpha2;
                        nheader.A3 = alpha3;
                        nheader.B0 = beta0;
                        nheader.B1 = beta1;
                        nheader.B2 = beta2;
                        nheader.B3 = beta3;
                        nheader.UTC_A0 = utcA0;
                        nheader.UTC_A1 = utcA1;
                        nheader.LeapSeconds = leapsecond;
                        _bIs_ION_Finished = true;
                        IONs.Add(nheader);
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                    else if (msgNum == 140) //压缩观测数据
                    {
                        // Compressed range records of 24 bytes per channel. The CRC here comes
                        // from the in-place routine, which gives the same value as the copying
                        // one.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32(Buffer, i - (int) headerLen, (int) headerLen + messageLength);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        // Scratch table of 207 empty slots indexed by Constant.Prn2SatIdx. A slot
                        // counts as filled once its Prn is above 0, so signals of one satellite
                        // from several channels merge into one entry.
                        List<GpsObsev> GpsObsevNs = new List<GpsObsev>();
                        GpsObsevNs.Clear();
                        // Each message starts from fresh slots, so nothing carries over between
                        // epochs.
                        for (int j = 0; j < 207; j++)
                        {
                            GpsObsev ObsevGps = new GpsObsev();
                            GpsObsevNs.Add(ObsevGps);
                        }
                        // Channel count from the first 16 bits. A count above 828 decodes no
                        // channels, and the 4 bytes before the first record are stepped over only
                        // when the count passes.
                        int numchannel = BitConverter.ToInt16(Buffer, i);
                        if (numchannel <= 828)
                        {
                            i = i + 4;
                            int channelnum = 0;
                            // Stops at the declared count or when fewer than 24 bytes remain.
                            while (((Buffer.Length - i) >= 24) && (channelnum < numchannel))
                            {
                                // Tracking status at offset 0 also supplies system, signal type
                                // and lock bits below; the PRN is byte 17.
                                int trackStat = BitConverter.ToInt32(Buffer, i);
                                int prn = Buffer[i + 17];
                                double dopp = 0;
                                // Doppler is the low 28 bits of the word at offset 4,
                                // sign-extended from bit 27, in units of 1/256. For example,
                                // 0x0FFFFF00 becomes 0xFFFFFF00, i.e. -256, giving -1.0.
                                uint psr = BitConverter.ToUInt32(Buffer, i + 4);
                                psr &= 0x0FFFFFFF; //多普勒
                                if ((psr >> 27) == 1)
                                {
                                    psr |= 0xF0000000;
                                }
                                dopp = (int) psr/256.0;
                                // The high nibble of byte 7 supplies the lowest 4 bits of the
                                // pseudorange. The 32 bits at offset 8 are multiplied by 16, and
                                // the 36-bit sum is in units of 1/128: 0x100 with nibble 0 gives
                                // 4096/128 = 32.
                                uint cnr1 = BitConverter.ToUInt32(Buffer, i + 7);
                                cnr1 = (cnr1 >> 4) & 0xF; //伪距低4位
                                double pseudorange = BitConverter.ToUInt32(Buffer, i + 8)*16.0 + cnr1;
                                pseudorange /= 128.0;
                                // Carrier phase is a signed 32-bit value in 1/256 units that
                                // wraps; it is rebuilt further down.
                                double carrierphase = BitConverter.ToInt32(Buffer, i + 12)/256.0;
                                // Bits 5-9 of the 16-bit word at offset 20 plus 20 give C/N0, so
                                // values run from 20 to 51.
                                double cno = ((BitConverter.ToUInt16(Buffer, i + 20) & 0x3ff) >> 5) + 20;
                                // Tracking-status bits 16-18 select the system and bits 21-25 the
                                // signal type. Together they choose the output slot (1, 2 or 5)
                                // and the scale factor that relates pseudorange to carrier phase.
                                byte ch_tr = (byte) ((trackStat & 0x00070000) >> 16);
                                byte prn_d = (byte) ((trackStat & 0x03e00000) >> 21);
                                double scale_factor = 0.0;
                                int sigchn = -1;
                                // Unlisted signal types leave sigchn at -1, and the channel is
                                // skipped.
                                if (ch_tr == 0) //GPS
                                {
                                    if (prn_d == 0)
                                    {
                                        sigchn = 1;
                                        scale_factor = 0.19029367279836487;
                                    }
                                    else if (prn_d == 5 || prn_d == 9)
                                    {
                                        sigchn = 2;
                                        scale_factor = 0.24421021342456825;
                                    }
                                    else if (prn_d == 17)
                                    {
                                        // This signal type gets a quarter cycle added before
                                        // storage.
                                        carrierphase += 0.25;
                                        sigchn = 2;
                                        scale_factor = 0.24421021342456825;
                                    }
                                    else if (prn_d == 14)
                                    {
                                        sigchn = 5;
                                        scale_factor = 0.25482804879085386;
                                    }
                                }
                                else if (ch_tr == 1) //GLONASS
                                {
                                    // GLONASS factors depend on the frequency channel: first the
                                    // one learned from message 723, otherwise
                                    // GloSatellite.GetChannel. -99 means unknown and leaves the
                                    // channel skipped.
                                    int iFrqNo = -99;
                                    // Uses prn - 37 here because prn itself is only renumbered by
                                    // the validity checks below.
                                    if (GLOChannelDic.ContainsKey(prn - 37))
                                    {
                                        iFrqNo = GLOChannelDic[prn - 37];
                                    }
                                    else
                                    {
                                        iFrqNo = GloSatellite.GetChannel(prn - 37);
                                    }
                                    if (iFrqNo != -99)
                                    {
                                        if (prn_d == 0)
                                        {
                                            sigchn = 1;
                                            scale_factor = Constant.GetGloL1B1(iFrqNo);
                                        }
                                        else if (prn_d == 1 || prn_d == 5)
                                        {
                                            sigchn = 2;
                                            scale_factor = Constant.GetGloL2B2(iFrqNo);
                                        }
                                    }
                                }
                                else if (ch_tr == 3) //Galileo
                                {
                                    // Signal types 1 and 2 share the first slot.
                                    if (prn_d == 1 || prn_d == 2)
                                    {
                                        sigchn = 1;
                                        scale_factor = 0.19029367279836487;
                                    }
                                    else if (prn_d == 12)
                                    {
                                        sigchn = 2;
                                        scale_factor = 0.25482804879085386;
                                    }
                                    else if (prn_d == 17)
                                    {
                                        sigchn = 5;
                                        scale_factor = 0.2483493695843067;
                                    }
                                }
                                else if (ch_tr == 4) //BDS
                                {
                                    // Each BeiDou slot accepts two signal type codes.
                                    if (prn_d == 0 || prn_d == 4)
                                    {
                                        sigchn = 1;
                                        scale_factor = 0.19203948631027648;
                                    }
                                    else if (prn_d == 1 || prn_d == 5)
                                    {
                                        sigchn = 2;
                                        scale_factor = 0.2483493695843067;
                                    }
                                    else if (prn_d == 2 || prn_d == 6)
                                    {
                                        sigchn = 5;
                                        scale_factor = 0.2363324646044209;
                                    }
                                }
                                // Per-system PRN checks; GLONASS slots 38..63 become 1..26, and
                                // any system other than 0, 1, 3 and 4 is rejected.
                                bool IsOK = true;
                                if (prn <= 0)
                                    IsOK = false;
                                else if (ch_tr == 0)
                                {
                                    if (prn > 32)
                                        IsOK = false;
                                }
                                else if (ch_tr == 1)
                                {
                                    if ((prn <= 37) || (prn >= 64)) /* error: bad glo slot # */
                                        IsOK = false;
                                    else
                                        prn = prn - 37;
                                }
                                else if (ch_tr == 3)
                                {
                                    if (prn > 36)
                                        IsOK = false;
                                }
                                else if (ch_tr == 4)
                                {
                                    if (prn > 63)
                                        IsOK = false;
                                }
                                else
                                {
                                    IsOK = false;
                                }
                                if ((!IsOK) || (sigchn == -1))
                                {
                                    // A rejected channel still consumes its 24 bytes.
                                    i = i + 24;
                                    channelnum++;
                                    continue;
                                }
                                // The wrapped phase is rebuilt around the range: the offset
                                // between pseudorange/scale_factor and phase is rounded to a
                                // multiple of 2^23 and removed. Example: 21,000,000 with factor
                                // 0.19029367 gives about 110,355,000; phase 100 puts the ratio
                                // near 13.16, rounded to 13. Phase becomes 100 - 13×8388608 =
                                // -109,051,804, stored negated as L1.
                                double MODULUS = 8388608.0;
                                double int_part = (pseudorange/scale_factor + carrierphase)/MODULUS;
                                if (int_part <= 0)
                                    int_part -= 0.5;
                                else
                                    int_part += 0.5;
                                int_part = Math.Floor(int_part);
                                carrierphase -= MODULUS*int_part;
                                // Without phase lock (bit 10) the phase is zeroed; without code
                                // lock (bit 12) the pseudorange is.
                                if ((byte) ((trackStat & 0x00000400) >> 10) == 0) //carrier phase  lock flag
                                    carrierphase = 0.0;
                                if ((byte) ((trackStat & 0x00001000) >> 12) == 0) //channel tracking state  pr lock
                                    pseudorange = 0.0;
                                // Maps tracking system numbers onto the system codes Prn2SatIdx
                                // takes; only 0, 1, 3 and 4 get this far.
                                int satsys = -1;
                                if (ch_tr == 0)
                                    satsys = 0;
                                else if (ch_tr == 1)
                                    satsys = 1;
                                else if (ch_tr == 2)
                                    satsys = 4;
                                else if (ch_tr == 3)
                                    satsys = 3;
                                else if (ch_tr == 4)
                                    satsys = 2;
                                else if (ch_tr == 5)
                                    satsys = 5;

                                // The same slot collects every signal of a satellite, each in its
                                // own L/C/P/S/D fields, and is written back afterwards.
                                GpsObsev gpsobs = GpsObsevNs[Constant.Prn2SatIdx(satsys, prn)];

                                gpsobs.Prn = (short) prn;

                                // Phases are stored negated in this message.
                                if (sigchn == 1)
                                {
                                    gpsobs.L1 = -carrierphase;
                                    gpsobs.C1 = pseudorange;
                                    gpsobs.S1 = cno; //C/No
                                    gpsobs.D1 = dopp;
                                }
                                else if (sigchn == 2)
                                {
                                    gpsobs.L2 = -carrierphase;
                                    gpsobs.P2 = pseudorange;
                                    gpsobs.S2 = cno; //C/No
                                    gpsobs.D2 = dopp;
                                }
                                else if (sigchn == 5)
                                {
                                    gpsobs.L5 = -carrierphase;
                                    gpsobs.P5 = pseudorange;
                                    gpsobs.S5 = cno; //C/No
                                    gpsobs.D5 = dopp;
                                }
                                GpsObsevNs[Constant.Prn2SatIdx(satsys, prn)] = gpsobs;

                                // Moves to the next 24-byte record.
                                i = i + 24;
                                channelnum++;
                            }

                            List<GlonassObsev> gloObs = new List<GlonassObsev>();
                            List<CmpObsev> bdsObs = new List<CmpObsev>();
                            List<GpsObsev> gpsObs = new List<GpsObsev>();
                            List<GalileoObsev> galObs = new List<GalileoObsev>();
                            // Splits slots into per-system lists by index range: 0-31 GPS, 32-58
                            // GLONASS, 98-133 Galileo, 134-196 BeiDou. Slots outside these ranges
                            // are not output, so Prn2SatIdx must place each system in its range.
                            // Iterating backwards leaves each list in descending slot order.
                            for (int j = GpsObsevNs.Count - 1; j >= 0; j--)
                            {
                                if (GpsObsevNs[j].Prn <= 0)
                                {
                                    continue;
                                }
                                if (j >= 0 && j < 32)
                                {
                                    gpsObs.Add(GpsObsevNs[j]);
                                }
                                else if (j >= 32 && j < 59)
                                {
                                    GlonassObsev gloens = new GlonassObsev();
                                    gloens.Prn = GpsObsevNs[j].Prn;
                                    gloens.S1 = GpsObsevNs[j].S1;
                                    gloens.S2 = GpsObsevNs[j].S2;
                                    gloens.S5 = GpsObsevNs[j].S5;
                                    gloens.D1 = GpsObsevNs[j].D1;
                                    gloens.D2 = GpsObsevNs[j].D2;
                                    gloens.D5 = GpsObsevNs[j].D5;
                                    gloens.L1 = GpsObsevNs[j].L1;
                                    gloens.L2 = GpsObsevNs[j].L2;
                                    gloens.L5 = GpsObsevNs[j].L5;
                                    gloens.C1 = GpsObsevNs[j].C1;
                                    gloens.P1 = GpsObsevNs[j].P1;
                                    gloens.P2 = GpsObsevNs[j].P2;
                                    gloens.P5 = GpsObsevNs[j].P5;
                                    // This layout gives no channel per slot, so -99 is stored.
                                    gloens.channel = -99;
                                    gloObs.Add(gloens);
                                }
                                else if (j >= 98 && j < 134)
                                {
                                    var galobs = new GalileoObsev();
                                    galobs.prn = GpsObsevNs[j].Prn;
                                    galobs.S[0] = (float) GpsObsevNs[j].S1;
                                    galobs.S[1] = (float) GpsObsevNs[j].S2;
                                    galobs.S[2] = (float) GpsObsevNs[j].S5;
                                    galobs.D[0] = GpsObsevNs[j].D1;
                                    galobs.D[1] = GpsObsevNs[j].D2;
                                    galobs.D[2] = GpsObsevNs[j].D5;
                                    galobs.L[0] = GpsObsevNs[j].L1;
                                    galobs.L[1] = GpsObsevNs[j].L2;
                                    galobs.L[2] = GpsObsevNs[j].L5;
                                    galobs.P[0] = GpsObsevNs[j].C1;
                                    galobs.P[1] = GpsObsevNs[j].P2;
                                    galobs.P[2] = GpsObsevNs[j].P5;
                                    galObs.Add(galobs);
                                }
                                else if (j >= 134 && j < 197)
                                {
                                    CmpObsev cmpobs = new CmpObsev();
                                    cmpobs.Prn = GpsObsevNs[j].Prn;
                                    cmpobs.S1 = GpsObsevNs[j].S1;
                                    cmpobs.S2 = GpsObsevNs[j].S2;
                                    cmpobs.S5 = GpsObsevNs[j].S5;
                                    cmpobs.D1 = GpsObsevNs[j].D1;
                                    cmpobs.D2 = GpsObsevNs[j].D2;
                                    cmpobs.D5 = GpsObsevNs[j].D5;
                                    cmpobs.L1 = GpsObsevNs[j].L1;
                                    cmpobs.L2 = GpsObsevNs[j].L2;
                                    cmpobs.L5 = GpsObsevNs[j].L5;
                                    cmpobs.C1 = GpsObsevNs[j].C1;
                                    cmpobs.P1 = GpsObsevNs[j].P1;
                                    cmpobs.P2 = GpsObsevNs[j].P2;
                                    cmpobs.P5 = GpsObsevNs[j].P5;
                                    bdsObs.Add(cmpobs);
                                }
                            }

                            // Epoch time is the header week and milliseconds; for example,
                            // 345600000 ms becomes 345600 s. The other systems get clones of it.
                            var ground_gps_obs_data = new Observ();
                            var temp_ground_h_gpst = new GPStime();
                            temp_ground_h_gpst.Week = (int)week;
                            temp_ground_h_gpst.Second = gpsms / 1000.0;
                            ground_gps_obs_data.Gpstime = temp_ground_h_gpst;
                            ground_gps_obs_data.GpsObsevN = gpsObs.ToArray();
                            ground_gps_obs_data.obsnum = ground_gps_obs_data.GpsObsevN.Length;

                            var ground_glo_obs_data = new GloOneObserv();
                            ground_glo_obs_data.GlonassObsevN = gloObs.ToArray();
                            ground_glo_obs_data.obsnum = gloObs.Count;

                            var ground_cmp_obs_data = new CmpOneObserv();
                            ground_cmp_obs_data.CmpObsevN = bdsObs.ToArray();
                            ground_cmp_obs_data.obsnum = bdsObs.Count;
                            ground_cmp_obs_data.Gpstime = temp_ground_h_gpst.Clone();

                            var ground_gal_obs_data = new GalileoOneObsev();
                            ground_gal_obs_data.GalileoObsevN = galObs.ToArray();
                            ground_gal_obs_data.obsnum = galObs.Count;
                            ground_gal_obs_data.Gpstime = temp_ground_h_gpst.Clone();

                            // An epoch is queued only if at least one satellite was decoded and
                            // the time status is not 20.
                            if (ground_gps_obs_data.obsnum + ground_glo_obs_data.obsnum + ground_cmp_obs_data.obsnum + ground_gal_obs_data.obsnum > 0)
                            {
                                if (timeStatus != 20)
                                {
                                    // A fresh object per epoch leaves earlier queued epochs
                                    // unchanged.
                                    GnssEpoch = new EpochObserv();
                                    GnssEpoch.EpochTime = ground_gps_obs_data.Gpstime.Clone();

                                    GnssEpoch.Gps = ground_gps_obs_data;
                                    GnssEpoch.Glo = ground_glo_obs_data;
                                    GnssEpoch.Cmp = ground_cmp_obs_data;
                                    GnssEpoch.Gal = ground_gal_obs_data;
                                    GNSSObservs.Add(GnssEpoch);
                                    _bIs_1004Finished = true;
                                }
                            }
                        }
                        // i stops after the last record read, which can be before the body end
                        // when records run short.
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                    else if (msgNum == 1273) //gpsglo mix观测数据暂且这样处理
                    {
                        // Multi-system observations packed at bit level, least significant bit
                        // first; same gate.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32(Buffer, i - (int) headerLen, (int) headerLen + messageLength);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        List<MGNSSObsev> GpsObsevNs = new List<MGNSSObsev>();
                        GpsObsevNs.Clear();
                        for (int j = 0; j < 207; j++)
                        {
                            MGNSSObsev ObsevGps = new MGNSSObsev();
                            GpsObsevNs.Add(ObsevGps);
                        }
                        // Declared size from the first 16 bits. channelnum adds the bytes
                        // consumed, 10 per satellite header and 12 per signal block, and the loop
                        // stops when that total reaches this value or the data runs short.
                        int numchannel = BitConverter.ToUInt16(Buffer, i);
                        i = i + 4;
                        // Absolute bit position of i for the LSB-first readers; it is reset to i *
                        // 8 every time i moves.
                        int indexOfspan = i * 8;
                        int channelnum = 0;
                        while (channelnum < numchannel)
                        {
                            if (Buffer.Length - i < 10) break;
                            MGNSSObsev gpsobs = new MGNSSObsev();
                            // Satellite id is the second header byte. The bit fields then give the
                            // channel (4 bits at +16, minus 7), the system (5 bits at +20), a
                            // 29-bit base range (+26), a signed 21-bit Doppler base (+55) and the
                            // number of 12-byte signal blocks (4 bits at +76).
                            int svid = Buffer[i + 1];
                            int track_ch = (int) GetBitUInt64_cmp2(Buffer, indexOfspan + 16, 4) - 7;
                            int system_data = (int) GetBitUInt64_cmp2(Buffer, indexOfspan + 20, 5);
                            int psr = (int) GetBitUInt64_cmp2(Buffer, indexOfspan + 26, 29);
                            int dopp = (int) GetBitInt64_cmp2(Buffer, indexOfspan + 55, 21);
                            int extended_observables = (int) GetBitUInt64_cmp2(Buffer, indexOfspan + 76, 4);

                            // Per-system id checks. Systems 2 and 7 are renumbered by subtracting
                            // 119 and 192; for example, 125 becomes 6 and 195 becomes 3.
                            bool IsOK = true;
                            if (svid <= 0)
                            {
                                IsOK = false;
                            }
                            else if (system_data == 0)
                            {
                                if (svid > 32)
                                {
                                    IsOK = false;
                                }
                            }
                            else if (system_data == 1)
                            {
                                if (svid > 27)
                                {
                                    IsOK = false;
                                }
                            }
                            else if (system_data == 2)
                            {
                                if ((svid <= 119) || (svid >= 158))
                                {
                                    IsOK = false;
                                }
                                else
                                {
                                    svid = svid - 119;
                                }
                            }
                            else if (system_data == 5)
                            {
                                if ((svid > 36))
                                {
                                    IsOK = false;
                                }
                            }
                            else if (system_data == 6)
                            {
                                if ((svid > 63))
                                {
                                    IsOK = false;
                                }
                            }
                            else if (system_data == 7)
                            {
                                if ((svid <= 192) || (svid >= 202))
                                {
                                    IsOK = false;
                                }
                                else
                                {
                                    svid = svid - 192;
                                }
                            }
                            else
                            {
                                IsOK = false;
                            }
                            // Stops if the satellite's signal blocks are not all in the buffer.
                            if (Buffer.Length - i < extended_observables * 12 + 10) break;
                            if (!IsOK)
                            {
                                // An invalid satellite skips its header and all its signal blocks.
                                channelnum = channelnum + extended_observables*12 + 10;
                                i = i + extended_observables*12 + 10;
                                indexOfspan = i * 8;
                                continue;
                            }
                            else
                            {
                                // A valid satellite sets Prn and steps past its 10-byte header to
                                // the signal blocks.
                                gpsobs.Prn = (short) svid;
                                i += 10;
                                channelnum += 10;
                                indexOfspan = i * 8;
                            }
                            for (int k = 0; k < extended_observables; k++)
                            {
                                // Per signal: type (5 bits), phase and code lock bits, C/N0 (5
                                // bits plus 20), and fine parts below the shared base. Range uses
                                // 14 bits in 1/128, phase 20 bits in 1/2048, and Doppler signed 17
                                // bits in 1/256.
                                int gnssSatId_Raw = (int) GetBitUInt64_cmp2(Buffer, indexOfspan, 5);
                                int phaselock = (int) GetBitUInt64_cmp2(Buffer, indexOfspan + 5, 1);
                                int codelock = (int) GetBitUInt64_cmp2(Buffer, indexOfspan + 7, 1);
                                double cno = GetBitUInt64_cmp2(Buffer, indexOfspan + 32, 5) + 20;
                                double csmthed = GetBitUInt64_cmp2(Buffer, indexOfspan + 45, 14)/128.0;
                                double carrierphase_low = GetBitUInt64_cmp2(Buffer, indexOfspan + 59, 20)/2048.0;
                                double doppler_low = GetBitInt64_cmp2(Buffer, indexOfspan + 79, 17)/256.0;
                                double detlaf = 0.0;
                                // Phase and range share the base psr; for example, psr 20,000,000
                                // with csmthed 0.5 gives 20,000,000.5.
                                double carrierphase = psr + carrierphase_low;
                                double pseudorange = psr + csmthed;
                                double doppler = dopp + doppler_low;
                                // signO picks the output slot, detlaf divides the phase value and
                                // freqRatio divides the Doppler. Signal types not matched keep
                                // signO at -1 and are skipped.
                                int signO = -1;
                                double freqRatio = 1.0;
                                if (system_data == 0)
                                {
                                    if (gnssSatId_Raw == 1 || gnssSatId_Raw == 15)
                                    {
                                        signO = 1;
                                        freqRatio = 1.0;
                                        detlaf = 0.19029367279836487;
                                    }
                                    else if (gnssSatId_Raw == 4 || gnssSatId_Raw == 5)
                                    {
                                        signO = 2;
                                        freqRatio = 1.2833333333333334;
                                        detlaf = 0.24421021342456825;
                                    }
                                    else if (gnssSatId_Raw == 7)
                                    {
                                        signO = 5;
                                        freqRatio = 1.3391304347826087;
                                        detlaf = 0.25482804879085386;
                                    }
                                }
                                else if (system_data == 1)
                                {
                                    // GLONASS factors come from the channel read in the satellite
                                    // header.
                                    if (track_ch != -99)
                                    {
                                        if (gnssSatId_Raw == 1)
                                        {
                                            signO = 1;
                                            freqRatio = 1.0;
                                            detlaf = Constant.GetGloL1B1(track_ch);
                                        }
                                        else if (gnssSatId_Raw == 3 || gnssSatId_Raw == 4)
                                        {
                                            signO = 2;
                                            freqRatio = 1.2857142857142858;
                                            detlaf = Constant.GetGloL2B2(track_ch);
                                        }
                                    }
                                }
                                else if (system_data == 2)
                                {
                                    if (gnssSatId_Raw == 1)
                                    {
                                        signO = 1;
                                        freqRatio = 1.0;
                                        detlaf = 0.19029367279836487;
                                    }
                                    else if (gnssSatId_Raw == 2)
                                    {
                                        signO = 5;
                                        freqRatio = 1.3391304347826087;
                                        detlaf = 0.25482804879085386;
                                    }
                                }
                                else if (system_data == 5)
                                {
                                    if (gnssSatId_Raw == 1)
                                    {
                                        signO = 1;
                                        freqRatio = 1.0;
                                        detlaf = 0.19029367279836487;
                                    }
                                    else if (gnssSatId_Raw == 2)
                                    {
                                        signO = 2;
                                        freqRatio = 1.3391304347826087;
                                        detlaf = 0.25482804879085386;
                                    }
                                    else if (gnssSatId_Raw == 3)
                                    {
                                        signO = 5;
                                        freqRatio = 1.305084745762712;
                                        detlaf = 0.2483493695843067;
                                    }
                                }
                                else if (system_data == 6)
                                {
                                    // System 6 has six slots: codes 19, 20 and 21 fill the extra
                                    // slots 6, 7 and 8.
                                    if (gnssSatId_Raw == 1 || gnssSatId_Raw == 2)
                                    {
                                        signO = 1;
                                        freqRatio = 1.0;
                                        detlaf = 0.19203948631027648;
                                    }
                                    else if (gnssSatId_Raw == 3 || gnssSatId_Raw == 4)
                                    {
                                        signO = 2;
                                        freqRatio = 1.2932203389830508;
                                        detlaf = 0.2483493695843067;
                                    }
                                    else if (gnssSatId_Raw == 13 || gnssSatId_Raw == 16)
                                    {
                                        signO = 5;
                                        freqRatio = 1.2306451612903226;
                                        detlaf = 0.2363324646044209;
                                    }
                                    else if (gnssSatId_Raw == 19)
                                    {
                                        signO = 6;
                                        freqRatio = 0.990909090909091;
                                        detlaf = 0.19029367279836487;
                                    }
                                    else if (gnssSatId_Raw == 20)
                                    {
                                        signO = 7;
                                        freqRatio = 1.3269565217391304;
                                        detlaf = 0.25482804879085386;
                                    }
                                    else if (gnssSatId_Raw == 21)
                                    {
                                        signO = 8;
                                        freqRatio = 1.2932203389830508;
                                        detlaf = 0.2483493695843067;
                                    }
                                }
                                else if (system_data == 7)
                                {
                                    if (gnssSatId_Raw == 1 || gnssSatId_Raw == 8)
                                    {
                                        signO = 1;
                                        freqRatio = 1.0;
                                        detlaf = 0.19203948631027648;
                                    }
                                    else if (gnssSatId_Raw == 3)
                                    {
                                        signO = 2;
                                        freqRatio = 1.2833333333333334;
                                        detlaf = 0.2483493695843067;
                                    }
                                    else if (gnssSatId_Raw == 4)
                                    {
                                        signO = 5;
                                        freqRatio = 1.3391304347826087;
                                        detlaf = 0.2483493695843067;
                                    }
                                }
                                // A skipped signal block still moves i and channelnum by 12.
                                if (signO == -1)
                                {
                                    channelnum += 12;
                                    i = i + 12;
                                    indexOfspan = i * 8;
                                    continue;
                                }
                                else
                                {
                                    carrierphase /= detlaf;
                                    doppler /= freqRatio;
                                    // Without phase lock both phase and Doppler are zeroed;
                                    // without code lock the range is.
                                    if (phaselock == 0)
                                    {
                                        carrierphase = 0.0;
                                        doppler = 0.0;
                                    }
                                    if (codelock == 0)
                                        pseudorange = 0.0;

                                    // Slots 1, 2 and 5 keep the phase as computed. Slots 6, 7 and
                                    // 8 store it negated in the *_Add fields, which only the
                                    // BeiDou output copies.
                                    if (signO == 1)
                                    {
                                        gpsobs.L1 = carrierphase;
                                        gpsobs.C1 = pseudorange;
                                        gpsobs.S1 = cno; //C/No
                                        gpsobs.D1 = doppler;
                                    }
                                    else if (signO == 2)
                                    {
                                        gpsobs.L2 = carrierphase;
                                        gpsobs.P2 = pseudorange;
                                        gpsobs.S2 = cno; //C/No
                                        gpsobs.D2 = doppler;
                                    }
                                    else if (signO == 5)
                                    {
                                        gpsobs.L5 = carrierphase;
                                        gpsobs.P5 = pseudorange;
                                        gpsobs.S5 = cno; //C/No
                                        gpsobs.D5 = doppler;
                                    }
                                    else if (signO == 6)
                                    {
                                        gpsobs.L1_Add = -carrierphase;
                                        gpsobs.P1_Add = pseudorange;
                                        gpsobs.S1_Add = cno; //C/No
                                        gpsobs.D1_Add = doppler;
                                    }
                                    else if (signO == 7)
                                    {
                                        gpsobs.L2_Add = -carrierphase;
                                        gpsobs.P2_Add = pseudorange;
                                        gpsobs.S2_Add = cno; //C/No
                                        gpsobs.D2_Add = doppler;
                                    }
                                    else if (signO == 8)
                                    {
                                        gpsobs.L4_Add = -carrierphase;
                                        gpsobs.P4_Add = pseudorange;
                                        gpsobs.S4_Add = cno; //C/No
                                        gpsobs.D4_Add = doppler;
                                    }
                                    // Advances to the next 12-byte signal block.
                                    i += 12;
                                    channelnum = channelnum + 12;
                                    indexOfspan = i * 8;
                                }
                            }
                            // Maps system numbers onto Prn2SatIdx codes: 0→0, 1→1, 2→4, 5→3, 6→2,
                            // 7→5.
                            int satsys = -1;
                            if (system_data == 0)
                                satsys = 0;
                            else if (system_data == 1)
                                satsys = 1;
                            else if (system_data == 2)
                                satsys = 4;
                            else if (system_data == 5)
                                satsys = 3;
                            else if (system_data == 6)
                                satsys = 2;
                            else if (system_data == 7)
                                satsys = 5;
                            // The whole record replaces the slot, so a satellite listed twice
                            // keeps only its last entry.
                            GpsObsevNs[Constant.Prn2SatIdx(satsys, svid)] = gpsobs;
                        }
                        List<GlonassObsev> gloObs = new List<GlonassObsev>();
                        List<CmpObsev> bdsObs = new List<CmpObsev>();
                        List<GpsObsev> gpsObs = new List<GpsObsev>();
                        List<GalileoObsev> galObs = new List<GalileoObsev>();
                        List<QzsObsev> qzsObs = new List<QzsObsev>();

                        // Same index-range split as message 140, plus slots 197-206 for QZS. Slots
                        // here are MGNSSObsev, so GPS entries are copied into new GpsObsev
                        // objects.
                        for (int j = GpsObsevNs.Count - 1; j >= 0; j--)
                        {
                            if (GpsObsevNs[j].Prn <= 0)
                            {
                                continue;
                            }
                            if (j >= 0 && j < 32)
                            {
                                GpsObsev gloens = new GpsObsev();
                                gloens.Prn = GpsObsevNs[j].Prn;
                                gloens.S1 = GpsObsevNs[j].S1;
                                gloens.S2 = GpsObsevNs[j].S2;
                                gloens.S5 = GpsObsevNs[j].S5;
                                gloens.D1 = GpsObsevNs[j].D1;
                                gloens.D2 = GpsObsevNs[j].D2;
                                gloens.D5 = GpsObsevNs[j].D5;
                                gloens.L1 = GpsObsevNs[j].L1;
                                gloens.L2 = GpsObsevNs[j].L2;
                                gloens.L5 = GpsObsevNs[j].L5;
                                gloens.C1 = GpsObsevNs[j].C1;
                                gloens.P1 = GpsObsevNs[j].P1;
                                gloens.P2 = GpsObsevNs[j].P2;
                                gloens.P5 = GpsObsevNs[j].P5;
                                gpsObs.Add(gloens);
                            }
                            else if (j >= 32 && j < 59)
                            {
                                GlonassObsev gloens = new GlonassObsev();
                                gloens.Prn = GpsObsevNs[j].Prn;
                                gloens.S1 = GpsObsevNs[j].S1;
                                gloens.S2 = GpsObsevNs[j].S2;
                                gloens.S5 = GpsObsevNs[j].S5;
                                gloens.D1 = GpsObsevNs[j].D1;
                                gloens.D2 = GpsObsevNs[j].D2;
                                gloens.D5 = GpsObsevNs[j].D5;
                                gloens.L1 = GpsObsevNs[j].L1;
                                gloens.L2 = GpsObsevNs[j].L2;
                                gloens.L5 = GpsObsevNs[j].L5;
                                gloens.C1 = GpsObsevNs[j].C1;
                                gloens.P1 = GpsObsevNs[j].P1;
                                gloens.P2 = GpsObsevNs[j].P2;
                                gloens.P5 = GpsObsevNs[j].P5;
                                gloens.channel = -99;
                                gloObs.Add(gloens);
                            }
                            else if (j >= 98 && j < 134)
                            {
                                GalileoObsev galobs = new GalileoObsev();
                                galobs.prn = GpsObsevNs[j].Prn;
                                galobs.S[0] = (float) GpsObsevNs[j].S1;
                                galobs.S[1] = (float) GpsObsevNs[j].S2;
                                galobs.S[2] = (float) GpsObsevNs[j].S5;
                                galobs.D[0] = GpsObsevNs[j].D1;
                                galobs.D[1] = GpsObsevNs[j].D2;
                                galobs.D[2] = GpsObsevNs[j].D5;
                                galobs.L[0] = GpsObsevNs[j].L1;
                                galobs.L[1] = GpsObsevNs[j].L2;
                                galobs.L[2] = GpsObsevNs[j].L5;
                                galobs.P[0] = GpsObsevNs[j].C1;
                                galobs.P[1] = GpsObsevNs[j].P2;
                                galobs.P[2] = GpsObsevNs[j].P5;
                                galObs.Add(galobs);
                            }
                            else if (j >= 134 && j < 197)
                            {
                                CmpObsev cmpobs = new CmpObsev();
                                cmpobs.Prn = GpsObsevNs[j].Prn;
                                cmpobs.S1 = GpsObsevNs[j].S1;
                                cmpobs.S2 = GpsObsevNs[j].S2;
                                cmpobs.S5 = GpsObsevNs[j].S5;
                                cmpobs.D1 = GpsObsevNs[j].D1;
                                cmpobs.D2 = GpsObsevNs[j].D2;
                                cmpobs.D5 = GpsObsevNs[j].D5;
                                cmpobs.L1 = GpsObsevNs[j].L1;
                                cmpobs.L2 = GpsObsevNs[j].L2;
                                cmpobs.L5 = GpsObsevNs[j].L5;
                                cmpobs.C1 = GpsObsevNs[j].C1;
                                cmpobs.P1 = GpsObsevNs[j].P1;
                                cmpobs.P2 = GpsObsevNs[j].P2;
                                cmpobs.P5 = GpsObsevNs[j].P5;
                                // BeiDou entries also take slots 6, 7 and 8 as the B1C, B2a and
                                // B2b fields.
                                cmpobs.P1_B1C = GpsObsevNs[j].P1_Add;
                                cmpobs.P2_B2a = GpsObsevNs[j].P2_Add;
                                cmpobs.P2_B2b = GpsObsevNs[j].P4_Add;
                                cmpobs.L1_B1C = GpsObsevNs[j].L1_Add;
                                cmpobs.L2_B2a = GpsObsevNs[j].L2_Add;
                                cmpobs.L2_B2b = GpsObsevNs[j].L4_Add;
                                cmpobs.D1_B1C = GpsObsevNs[j].D1_Add;
                                cmpobs.D2_B2a = GpsObsevNs[j].D2_Add;
                                cmpobs.D2_B2b = GpsObsevNs[j].D4_Add;
                                cmpobs.S1_B1C = GpsObsevNs[j].S1_Add;
                                cmpobs.S2_B2a = GpsObsevNs[j].S2_Add;
                                cmpobs.S2_B2b = GpsObsevNs[j].S4_Add;
                                bdsObs.Add(cmpobs);
                            }
                            else if (j >= 197 && j < 207)
                            {
                                QzsObsev qzsobs = new QzsObsev();
                                qzsobs.Prn = GpsObsevNs[j].Prn;
                                qzsobs.S1 = GpsObsevNs[j].S1;
                                qzsobs.S2 = GpsObsevNs[j].S2;
                                qzsobs.S5 = GpsObsevNs[j].S5;
                                qzsobs.D1 = GpsObsevNs[j].D1;
                                qzsobs.D2 = GpsObsevNs[j].D2;
                                qzsobs.D5 = GpsObsevNs[j].D5;
                                qzsobs.L1 = GpsObsevNs[j].L1;
                                qzsobs.L2 = GpsObsevNs[j].L2;
                                qzsobs.L5 = GpsObsevNs[j].L5;
                                qzsobs.C1 = GpsObsevNs[j].C1;
                                qzsobs.P1 = GpsObsevNs[j].P1;
                                qzsobs.P2 = GpsObsevNs[j].P2;
                                qzsobs.P5 = GpsObsevNs[j].P5;
                                qzsObs.Add(qzsobs);
                            }
                        }

                        var ground_gps_obs_data = new Observ();
                        var temp_ground_h_gpst = new GPStime();
                        temp_ground_h_gpst.Week = (int)week;
                        temp_ground_h_gpst.Second = gpsms / 1000.0;
                        ground_gps_obs_data.Gpstime = temp_ground_h_gpst;
                        ground_gps_obs_data.GpsObsevN = gpsObs.ToArray();
                        ground_gps_obs_data.obsnum = ground_gps_obs_data.GpsObsevN.Length;

                        var ground_glo_obs_data = new GloOneObserv();
                        ground_glo_obs_data.GlonassObsevN = gloObs.ToArray();
                        ground_glo_obs_data.obsnum = gloObs.Count;

                        var ground_cmp_obs_data = new CmpOneObserv();
                        ground_cmp_obs_data.CmpObsevN = bdsObs.ToArray();
                        ground_cmp_obs_data.obsnum = bdsObs.Count;
                        ground_cmp_obs_data.Gpstime = temp_ground_h_gpst.Clone();

                        var ground_gal_obs_data = new GalileoOneObsev();
                        ground_gal_obs_data.GalileoObsevN = galObs.ToArray();
                        ground_gal_obs_data.obsnum = galObs.Count;
                        ground_gal_obs_data.Gpstime = temp_ground_h_gpst.Clone();

                        // QZS gets its own container and counts toward the non-empty check below.
                        var ground_qzs_obs_data = new QzsOneObserv();
                        ground_qzs_obs_data.QzsObsevN = qzsObs.ToArray();
                        ground_qzs_obs_data.qzsobsnum = qzsObs.Count;
                        ground_qzs_obs_data.Qzstime = temp_ground_h_gpst.Clone();

                        // Same queueing rule as message 140, with QZS included in the count.
                        if (ground_gps_obs_data.obsnum + ground_glo_obs_data.obsnum + ground_cmp_obs_data.obsnum + ground_gal_obs_data.obsnum + ground_qzs_obs_data.qzsobsnum > 0)
                        {
                            if (timeStatus != 20)
                            {
                                GnssEpoch = new EpochObserv();
                                GnssEpoch.EpochTime = ground_gps_obs_data.Gpstime.Clone();

                                GnssEpoch.Gps = ground_gps_obs_data;
                                GnssEpoch.Glo = ground_glo_obs_data;
                                GnssEpoch.Cmp = ground_cmp_obs_data;
                                GnssEpoch.Gal = ground_gal_obs_data;
                                GnssEpoch.Qzs = ground_qzs_obs_data;
                                GNSSObservs.Add(GnssEpoch);
                                _bIs_1004Finished = true;
                            }
                        }

                        // i ends after the last signal block consumed.
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                    else if (msgNum == 43) //观测数据
                    {
                        // Full-precision range records of 44 bytes per channel; same gate.
                        if ((Buffer.Length - i) < (messageLength + 4))
                            continue;
                        ulong origcrc = BitConverter.ToUInt32(Buffer, i + messageLength);
                        var newcrc = CalculateBlockCRC32(Buffer, i - (int) headerLen, (int) headerLen + messageLength);
                        if (newcrc != origcrc)
                        {
                            i--;
                            bytereadIndex = Math.Max(0, i - 6);
                            continue;
                        }
                        List<GpsObsev> GpsObsevNs = new List<GpsObsev>();
                        GpsObsevNs.Clear();
                        for (int j = 0; j < 207; j++)
                        {
                            GpsObsev ObsevGps = new GpsObsev();
                            GpsObsevNs.Add(ObsevGps);
                        }
                        // Channel count. Here the 4 bytes before the first record are skipped
                        // before the count check, unlike message 140.
                        int numchannel = BitConverter.ToInt16(Buffer, i);
                        i = i + 4;
                        if (numchannel <= 828)
                        {
                            int channelnum = 0;
                            while (((Buffer.Length - i) >= 44) && (channelnum < numchannel))
                            {
                                // Record layout: PRN and frequency (16 bits each), pseudorange
                                // double, 4 skipped, phase double, 4 skipped, Doppler and C/N0
                                // floats, 4 skipped, tracking status; 44 bytes in all.
                                int prn = BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                int glofreq = BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                double pseudorange = BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                i += 4;
                                double carrierphase = BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                // Phase beyond ±999999999 is pulled back by that amount once.
                                if (carrierphase > 999999999.0)
                                    carrierphase -= 999999999.0;
                                else if (carrierphase < -999999999.0)
                                    carrierphase += 999999999.0;
                                i += 4;
                                // Doppler and C/N0 are floats here, widened when stored.
                                float dopp = BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float cno = BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                i += 4;
                                // Tracking status is the last field, decoded with the same masks
                                // as message 140; no phase reconstruction is needed in this
                                // layout.
                                int trackStat = BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                byte ch_tr = (byte) ((trackStat & 0x00070000) >> 16);
                                byte prn_d = (byte) ((trackStat & 0x03e00000) >> 21);
                                int sigchn = -1;
                                if (ch_tr == 0) //GPS
                                {
                                    if (prn_d == 0)
                                        sigchn = 1;
                                    else if (prn_d == 5 || prn_d == 9)
                                        sigchn = 2;
                                    else if (prn_d == 17)
                                    {
                                        carrierphase += 0.25;
                                        sigchn = 2;
                                    }
                                    else if (prn_d == 14)
                                        sigchn = 5;
                                }
                                else if (ch_tr == 1) //GLONASS
                                {
                                    if (prn_d == 0)
                                        sigchn = 1;
                                    else if (prn_d == 1 || prn_d == 5)
                                        sigchn = 2;
                                }
                                else if (ch_tr == 3) //Galileo
                                {
                                    if (prn_d == 1 || prn_d == 2)
                                        sigchn = 1;
                                    else if (prn_d == 12)
                                        sigchn = 2;
                                    else if (prn_d == 17)
                                        sigchn = 5;
                                }
                                else if (ch_tr == 4) //BDS
                                {
                                    if (prn_d == 0 || prn_d == 4)
                                        sigchn = 1;
                                    else if (prn_d == 1 || prn_d == 5)
                                        sigchn = 2;
                                    else if (prn_d == 2 || prn_d == 6)
                                        sigchn = 5;
                                }
                                bool IsOK = true;
                                if (prn <= 0)
                                    IsOK = false;
                                else if (ch_tr == 0)
                                {
                                    if (prn > 32)
                                        IsOK = false;
                                }
                                else if (ch_tr == 1)
                                {
                                    if ((prn <= 37) || (prn >= 64)) /* error: bad glo slot # */
                                        IsOK = false;
                                    else
                                        prn = prn - 37;
                                }
                                else if (ch_tr == 3)
                                {
                                    if (prn > 36)
                                        IsOK = false;
                                }
                                else if (ch_tr == 4)
                                {
                                    if (prn > 63)
                                        IsOK = false;
                                }
                                else
                                {
                                    IsOK = false;
                                }
                                // The record is already fully read, so a rejected channel only
                                // increments the counter.
                                if ((!IsOK) || (sigchn == -1))
                                {
                                    channelnum++;
                                    continue;
                                }
                                if ((byte) ((trackStat & 0x00000400) >> 10) == 0) //carrier phase  lock flag
                                    carrierphase = 0.0;
                                if ((byte) ((trackStat & 0x00001000) >> 12) == 0) //channel tracking state  pr lock
                                    pseudorange = 0.0;
                                int satsys = -1;
                                if (ch_tr == 0)
                                    satsys = 0;
                                else if (ch_tr == 1)
                                    satsys = 1;
                                else if (ch_tr == 2)
                                    satsys = 4;
                                else if (ch_tr == 3)
                                    satsys = 3;
                                else if (ch_tr == 4)
                                    satsys = 2;
                                else if (ch_tr == 5)
                                    satsys = 5;

                                // Same slot lookup and merge as message 140.
                                GpsObsev gpsobs = GpsObsevNs[Constant.Prn2SatIdx(satsys, prn)];
                                gpsobs.Prn = (short) prn;
                                // Frequency minus 7 is kept per slot and carried into the GLONASS
                                // output.
                                gpsobs.channelno = (short) (glofreq - 7);
                                if (sigchn == 1)
                                {
                                    gpsobs.L1 = -carrierphase;
                                    gpsobs.C1 = pseudorange;
                                    gpsobs.S1 = cno; //C/No
                                    gpsobs.D1 = dopp;
                                }
                                else if (sigchn == 2)
                                {
                                    gpsobs.L2 = -carrierphase;
                                    gpsobs.P2 = pseudorange;
                                    gpsobs.S2 = cno; //C/No
                                    gpsobs.D2 = dopp;
                                }
                                else if (sigchn == 5)
                                {
                                    gpsobs.L5 = -carrierphase;
                                    gpsobs.P5 = pseudorange;
                                    gpsobs.S5 = cno; //C/No
                                    gpsobs.D5 = dopp;
                                }
                                GpsObsevNs[Constant.Prn2SatIdx(satsys, prn)] = gpsobs;
                                channelnum++;
                            }

                            List<GlonassObsev> gloObs = new List<GlonassObsev>();
                            List<CmpObsev> bdsObs = new List<CmpObsev>();
                            List<GpsObsev> gpsObs = new List<GpsObsev>();
                            List<GalileoObsev> galObs = new List<GalileoObsev>();
                            // Same index-range split as message 140.
                            for (int j = GpsObsevNs.Count - 1; j >= 0; j--)
                            {
                                if (GpsObsevNs[j].Prn <= 0)
                                {
                                    continue;
                                }
                                if (j >= 0 && j < 32)
                                {
                                    gpsObs.Add(GpsObsevNs[j]);
                                }
                                else if (j >= 32 && j < 59)
                                {
                                    GlonassObsev gloens = new GlonassObsev();
                                    gloens.Prn = GpsObsevNs[j].Prn;
                                    gloens.S1 = GpsObsevNs[j].S1;
                                    gloens.S2 = GpsObsevNs[j].S2;
                                    gloens.S5 = GpsObsevNs[j].S5;
                                    gloens.D1 = GpsObsevNs[j].D1;
                                    gloens.D2 = GpsObsevNs[j].D2;
                                    gloens.D5 = GpsObsevNs[j].D5;
                                    gloens.L1 = GpsObsevNs[j].L1;
                                    gloens.L2 = GpsObsevNs[j].L2;
                                    gloens.L5 = GpsObsevNs[j].L5;
                                    gloens.C1 = GpsObsevNs[j].C1;
                                    gloens.P1 = GpsObsevNs[j].P1;
                                    gloens.P2 = GpsObsevNs[j].P2;
                                    gloens.P5 = GpsObsevNs[j].P5;
                                    // Unlike message 140, the GLONASS channel comes from the
                                    // record's frequency field.
                                    gloens.channel = GpsObsevNs[j].channelno;
                                    gloObs.Add(gloens);
                                }
                                else if (j >= 98 && j < 134)
                                {
                                    var galobs = new GalileoObsev();
                                    galobs.prn = GpsObsevNs[j].Prn;
                                    galobs.S[0] = (float) GpsObsevNs[j].S1;
                                    galobs.S[1] = (float) GpsObsevNs[j].S2;
                                    galobs.S[2] = (float) GpsObsevNs[j].S5;
                                    galobs.D[0] = GpsObsevNs[j].D1;
                                    galobs.D[1] = GpsObsevNs[j].D2;
                                    galobs.D[2] = GpsObsevNs[j].D5;
                                    galobs.L[0] = GpsObsevNs[j].L1;
                                    galobs.L[1] = GpsObsevNs[j].L2;
                                    galobs.L[2] = GpsObsevNs[j].L5;
                                    galobs.P[0] = GpsObsevNs[j].C1;
                                    galobs.P[1] = GpsObsevNs[j].P2;
                                    galobs.P[2] = GpsObsevNs[j].P5;
                                    galObs.Add(galobs);
                                }
                                else if (j >= 134 && j < 197)
                                {
                                    CmpObsev cmpobs = new CmpObsev();
                                    cmpobs.Prn = GpsObsevNs[j].Prn;
                                    cmpobs.S1 = GpsObsevNs[j].S1;
                                    cmpobs.S2 = GpsObsevNs[j].S2;
                                    cmpobs.S5 = GpsObsevNs[j].S5;
                                    cmpobs.D1 = GpsObsevNs[j].D1;
                                    cmpobs.D2 = GpsObsevNs[j].D2;
                                    cmpobs.D5 = GpsObsevNs[j].D5;
                                    cmpobs.L1 = GpsObsevNs[j].L1;
                                    cmpobs.L2 = GpsObsevNs[j].L2;
                                    cmpobs.L5 = GpsObsevNs[j].L5;
                                    cmpobs.C1 = GpsObsevNs[j].C1;
                                    cmpobs.P1 = GpsObsevNs[j].P1;
                                    cmpobs.P2 = GpsObsevNs[j].P2;
                                    cmpobs.P5 = GpsObsevNs[j].P5;
                                    bdsObs.Add(cmpobs);
                                }
                            }

                            // Epoch timing and queueing match message 140.
                            var ground_gps_obs_data = new Observ();
                            var temp_ground_h_gpst = new GPStime();
                            temp_ground_h_gpst.Week = (int)week;
                            temp_ground_h_gpst.Second = gpsms / 1000.0;
                            ground_gps_obs_data.Gpstime = temp_ground_h_gpst;
                            ground_gps_obs_data.GpsObsevN = gpsObs.ToArray();
                            ground_gps_obs_data.obsnum = ground_gps_obs_data.GpsObsevN.Length;

                            var ground_glo_obs_data = new GloOneObserv();
                            ground_glo_obs_data.GlonassObsevN = gloObs.ToArray();
                            ground_glo_obs_data.obsnum = gloObs.Count;

                            var ground_cmp_obs_data = new CmpOneObserv();
                            ground_cmp_obs_data.CmpObsevN = bdsObs.ToArray();
                            ground_cmp_obs_data.obsnum = bdsObs.Count;
                            ground_cmp_obs_data.Gpstime = temp_ground_h_gpst.Clone();

                            var ground_gal_obs_data = new GalileoOneObsev();
                            ground_gal_obs_data.GalileoObsevN = galObs.ToArray();
                            ground_gal_obs_data.obsnum = galObs.Count;
                            ground_gal_obs_data.Gpstime = temp_ground_h_gpst.Clone();

                            if (ground_gps_obs_data.obsnum + ground_glo_obs_data.obsnum + ground_cmp_obs_data.obsnum + ground_gal_obs_data.obsnum > 0)
                            {
                                if (timeStatus != 20)
                                {
                                    GnssEpoch = new EpochObserv();
                                    GnssEpoch.EpochTime = ground_gps_obs_data.Gpstime.Clone();

                                    GnssEpoch.Gps = ground_gps_obs_data;
                                    GnssEpoch.Glo = ground_glo_obs_data;
                                    GnssEpoch.Cmp = ground_cmp_obs_data;
                                    GnssEpoch.Gal = ground_gal_obs_data;
                                    GNSSObservs.Add(GnssEpoch);
                                    _bIs_1004Finished = true;
                                }
                            }
                        }
                        // i ends after the last record read.
                        i--;
                        bytereadIndex = Math.Max(0, i - 6);
                    }
                }
            }
            // Index is relative to the array passed in; DecodeStream removes that many bytes from
            // listBuffer.
            return bytereadIndex;
        }

        /// <summary>
        /// Sign-extends a byte held in a ushort: if bit 7 is set, the upper byte is filled with
        /// ones. For example, 0x0080 becomes 0xFF80, which is -128 as a short.
        /// </summary>
        public static void MACRO_SET_UPPER(ref ushort word_to_set)
        {
            if ((word_to_set & 128) != 0)
            {
                word_to_set = (ushort)(word_to_set | 65280);
            }
        }
        /// <summary>
        /// Builds a 16-bit word with hex_ephemeris[w1, b1] as the high byte and [w2, b2] as the low
        /// byte. The ref argument is overwritten, not combined.
        /// </summary>
        public static void MACRO_MAKE_EPH_WORD(ref ushort e_wd, int w1, int b1, int w2, int b2, byte[,] hex_ephemeris)
        {
            e_wd = (ushort)((hex_ephemeris)[w1, b1] << 8 | (hex_ephemeris)[w2, b2]);
        }

        /// <summary>
        /// Table-free CRC-32 step for one byte value: eight shift/XOR rounds with the reflected
        /// polynomial 0xEDB88320. Inputs are expected in 0..255.
        /// </summary>
        public static ulong CRC32Value_2(int i)
        {
            ulong ui32Polynomial = 0xEDB88320ul;
            ulong ulTemp = (ulong)i;
            for (int j = 8; j > 0; j--)
            {
                if ((ulTemp & 1ul) == 1ul)
                    ulTemp = (ulTemp >> 1) ^ ui32Polynomial;
                else
                    ulTemp >>= 1;
            }
            return ulTemp;
        }
        /// <summary>
        /// Byte-wise CRC-32 that starts at 0 and applies no final inversion. Each step XORs the
        /// running CRC's low byte with the next data byte, runs the result through CRC32Value_2 and
        /// XORs it with the CRC shifted right 8. A zero count returns 0.
        /// </summary>
        public static ulong CalculateBlockCRC32_2(byte[] uBuffer, ulong ulCount)
        {
            ulong ulTemp1;
            ulong ulTemp2;
            ulong ulCRC = 0;
            int buffer_index = 0;
            // Post-decrement, so exactly ulCount bytes are processed.
            while (ulCount-- != 0)
            {
                ulTemp1 = (ulCRC >> 8) & 0x00FFFFFF;
                // The int cast keeps the low 32 bits; only the low byte matters after & 0xff.
                ulTemp2 = CRC32Value_2(((int)ulCRC ^ uBuffer[buffer_index++]) & 0xff);
                ulCRC = ulTemp1 ^ ulTemp2;
            }
            return ulCRC;
        }
        /// <summary>
        /// Copies len bytes from start into a new array and runs the loop above. A range past the
        /// end of buf makes Array.Copy throw; Decode checks the length beforehand.
        /// </summary>
        public static ulong CalculateBlockCRC32_2(uint start, uint len, byte[] buf)
        {
            byte[] data = new byte[len];
            Array.Copy(buf, start, data, 0L, len);
            return CalculateBlockCRC32_2(data, len);
        }
        /// <summary>
        /// Same per-byte step as CRC32Value_2, taking a ulong.
        /// </summary>
        private ulong CRC32Value(ulong i)
        {
            ulong ui32Polynomial = 0xEDB88320ul;
            ulong ulTemp = i;
            for (int j = 8; j > 0; j--)
            {
                if ((ulTemp & 1ul) != 0)
                    ulTemp = (ulTemp >> 1) ^ ui32Polynomial;
                else
                    ulTemp >>= 1;
            }
            return ulTemp;
        }

        //此为原始的CRC校验算法
        public ulong CalculateBlockCRC32(byte[] bts, int stindex, int length)
        {
            // Same CRC as CalculateBlockCRC32_2 but reads bts in place from stindex without
            // copying, so both give the same value for the same bytes.
            ulong ulTemp1;
            ulong ulTemp2;
            ulong ulCRC = 0;
            int buffer_index = 0;
            while (length-- != 0)
            {
                ulTemp1 = (ulCRC >> 8) & 0x00FFFFFF;
                ulTemp2 = CRC32Value((ulCRC ^ bts[stindex + buffer_index]) & 0xff);
                buffer_index++;
                ulCRC = ulTemp1 ^ ulTemp2;
            }
            return ulCRC;
        }


        // 从从buff提取一个无符号数据
        public ulong GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            // 计算开始和结束字节的偏移
            int startIndex = bitStart / 8;
            // Reads bitsLength bits from bitStart, taking each byte's most significant bit first.
            // bitOffset is the start within the first byte, and bytesLength is the number of bytes
            // spanned.
            int bitOffset = bitStart % 8;
            int bytesLength = (bitOffset + bitsLength + 7) / 8;
            // A span past the end returns 0 instead of throwing, so a short subframe reads as
            // zeros.
            if (startIndex + bytesLength > data.Length)
            {
                return 0;
            }
            // Bytes are packed big-endian; the left shift then drops bits before bitOffset and the
            // right shift drops those after the field. Example: bitStart 43, length 3 uses byte 5
            // alone, shifting left 59 then right 61, which leaves its 4th to 6th bits from the
            // top. bitOffset + bitsLength must not exceed 64.
            ulong result = 0;
            // 顺序组合各数据字节
            for (int i = 0; i < bytesLength; i++)
            {
                result = (result << 8) + data[startIndex + i];
            }
            // 移除结束字节的高偏移
            result = result << (64 - bytesLength * 8 + bitOffset) >> (64 - bitsLength);
            return result;
        }
        /// <summary>
        /// Same extraction as GetBitUInt64, followed by two's-complement sign extension.
        /// </summary>
        public long GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            // 计算开始和结束字节的偏移
            int startIndex = bitStart / 8;
            int bitOffset = bitStart % 8;
            int bytesLength = (bitOffset + bitsLength + 7) / 8;
            if (startIndex + bytesLength > data.Length)
            {
                return 0;
            }
            ulong result = 0;
            // 顺序组合各数据字节
            for (int i = 0; i < bytesLength; i++)
            {
                result = (result << 8) + data[startIndex + i];
            }
            // 移除结束字节的高偏移
            result = result << (64 - bytesLength * 8 + bitOffset) >> (64 - bitsLength);
            //符号处理
            ulong temp = 1u;
            // If the field's top bit is set, every bit above the field is set; an 8-bit 0xFF
            // becomes -1 and 0x80 becomes -128. Out-of-range spans still return 0.
            temp <<= (bitsLength - 1);
            temp = result & temp;
            if (temp >= 1)
            {
                temp = ulong.MaxValue << bitsLength;
                result |= temp;
            }
            return (long)result;
        }
        /// <summary>
        /// 低位在前
        /// </summary>
        public ulong GetBitUInt64_cmp2(byte[] data, int bitStart, int bitsLength)
        {
            // Reads bits least significant first: buffer bit n is bit n % 8 of byte n / 8 and
            // lands at bit n - bitStart of the result. For example, n = 10 is bit 2 of byte 1. The
            // expression shifts the wanted bit to position 7, masks to a byte and shifts it down.
            // There is no bounds check, so bits beyond the array throw IndexOutOfRangeException.
            ulong result = 0;
            for (int i = bitStart; i < bitStart + bitsLength; i++)
            {
                result = result + ((ulong)(((data[i / 8] << (7 - (i % 8))) & 0xff) >> 7) & 0x01) << (i - bitStart);
            }
            return result;
        }
        /// <summary>
        /// Signed variant for fields of up to 32 bits. The low bitsLength - 1 bits come from
        /// GetBitUInt64_cmp2 and the top bit is the sign; when it is set, 2^(bitsLength-1) is
        /// subtracted. Example: 17 bits all ones give 65535 - 65536 = -1.
        /// </summary>
        public long GetBitInt64_cmp2(byte[] data, int bitStart, int bitsLength)
        {
            ulong result = 0;
            int sigbitsLength = bitsLength - 1;
            result = GetBitUInt64_cmp2(data, bitStart, sigbitsLength);
            // Sign bit at position bitStart + bitsLength - 1, isolated with the same expression as
            // above.
            int temp = ((data[(bitStart + sigbitsLength) / 8] << (7 - ((bitStart + sigbitsLength) % 8))) & 0xff) >> 7 & 0x01;
            return temp == 1 ? (long)result - (uint)(1 << sigbitsLength) : (long)result;
        }

        /// <summary>
        /// Moves a week number by whole 1024-week cycles to the one nearest the current GPS week
        /// taken from the system clock. Example: week 100 with a current week of 2300 gives (2300 -
        /// 100 + 512) / 1024 = 2, so 100 + 2048 = 2148. Results depend on DateTime.UtcNow, so the
        /// same bytes decoded at another time can map to another cycle.
        /// </summary>
        private uint adjgpsweek(uint week)
        {
            uint w;
            GPStime utc = new GPStime(DateTime.UtcNow);

            w = (uint)utc.Week;
            // Clamps the current week to at least 1560 before rounding.
            if (w < 1560) w = 1560;
            return week + (((w - week + 512) / 1024) * 1024);
        }
        /// <summary>
        /// Count of sync matches seen by Decode, wrapped to 0 near int.MaxValue.
        /// </summary>
        public int numpackages;
        //接受星历、星基和观测值等数据
        public bool _bIs_1004Finished = false;
        /// <summary>
        /// Each flag is raised when Decode adds to the matching list and lowered only by that
        /// list's getter. _bIs_1004Finished tracks observation epochs, and _bIs_1005Finished
        /// belongs to GetStationPosList.
        /// </summary>
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_BDSNavFinished = false;
        public bool _bIs_GALNavFinished = false;
        public bool _bIs_1005Finished = false;
        public bool _bIs_ION_Finished = false;

        /// <summary>
        /// Decode only ever sets this to 1, on each sync match.
        /// </summary>
        public int decodeState;

        /// <summary>
        /// Maps GLONASS slot (after subtracting 37) to frequency channel. Message 723 fills it and
        /// message 140 reads it, and no getter clears it.
        /// </summary>
        private Dictionary<int, int> GLOChannelDic = new Dictionary<int, int>();

        #region resolve data gnss相关定义

        public static double FCONST = -4.442807633E-10;

        //缩放因子
        public static double TWOM5 = 0.03125;
        /// <summary>
        /// Each constant derives from the one before it: TWOM5 is 2^-5, /64 gives 2^-11, /256 gives
        /// 2^-19, and so on. Static initializers run in textual order, so moving a line above its
        /// source would make it read 0.
        /// </summary>
        public static double TWOM11 = TWOM5 / 64.0;
        public static double TWOM19 = TWOM11 / 256.0;
        public static double TWOM20 = TWOM19 / 2.0;
        public static double TWOM21 = TWOM20 / 2.0;
        public static double TWOM23 = TWOM21 / 4.0;
        public static double TWOM24 = TWOM23 / 2.0;
        public static double TWOM27 = TWOM24 / 8.0;
        /// <summary>
        /// TWOM29 is built from TWOM23 / 64.
        /// </summary>
        public static double TWOM29 = TWOM23 / 64.0;
        public static double TWOM30 = TWOM29 / 2;
        public static double TWOM31 = TWOM30 / 2;
        public static double TWOM33 = TWOM31 / 4;
        public static double TWOM38 = TWOM33 / 32;
        public static double TWOM43 = TWOM38 / 32;
        public static double TWOM50 = TWOM43 / 128;
        public static double TWOM55 = TWOM50 / 32;
        /// <summary>
        /// 0.25 × 2^-31 = 2^-33, used for the af0 word whose two low bits are cleared.
        /// </summary>
        public static double TWOM3125 = 0.25 * TWOM31;
        // Scale factors Positive Exponents
        public static double TWOP11 = 2048.0;
        /// <summary>
        /// Positive powers 2^12, 2^14 and 2^16, built by doubling and quadrupling 2^11.
        /// </summary>
        public static double TWOP12 = TWOP11 * 2.0;
        public static double TWOP14 = TWOP12 * 4.0;
        public static double TWOP16 = TWOP14 * 4.0;

        public static double TWOP12_INTEGER = 4096.0;
        public static double TWOP16_INTEGER = 65536.0;

        /// <summary>
        /// π × 2^-31 and π × 2^-43 turn scaled semicircle fields into radians in the raw-subframe
        /// branch.
        /// </summary>
        public static double PITWOM31 = Math.PI * TWOM31;
        public static double PITWOM43 = Math.PI * TWOM43;


        public static double RootGM = 19964980.54094;

        // WGS 84 earth constant
        public static double OMEGA = 7.2921151467E-5;
        #endregion

    }
}
