/*
 * Reassembles a byte stream into binary logs framed by the sync bytes 0xAA 0x44 0x12, checks each
 * with a CRC-32 over header and body, and turns the recognised message IDs into GPS, BDS and
 * GLONASS ephemerides, ionosphere/UTC parameters and per-epoch observations. DecodeStream appends
 * bytes to listBuffer, runs Decode over all of them and drops the prefix Decode reports as
 * consumed. Decoded items go to private lists and raise a public flag, and each Get method
 * snapshots a list, clears it and lowers its flag. Logs 140 and 43 with an equal epoch time are
 * paired in GNSSDataTemBuff, and GLONASS channels from log 723 feed the wavelength lookup for log
 * 140.
 */
using GNSSBase.BaseCls;
using GNSSBase.Sate;

using System;
using System.Collections.Generic;
using System.Linq;
namespace GNSSBase.Decode
{
    /// <summary>
    /// 功能：从NOV接收机读取的二进制流进行解算，获取GNSS各系统的数据
    /// </summary>
    public class NovUniDecoder
    {

        public NovUniDecoder()
        {
        }

        /// <summary>
        /// Station position vectors handed out by GetStationPosList, which returns a copy and then
        /// empties this list.
        /// </summary>
        private List<double[]> PosXYZlist = new List<double[]>();

        /// <summary>
        /// 得到电离层参数
        /// </summary>
        /// <returns></returns>
        public GNSSBase.BaseCls.NFileHeader[] GetIONdatas()
        {
            // Copies the queued ionosphere/UTC records into an array before clearing, so the
            // returned array stays valid while later Decode calls refill the list. After the
            // reset, _bIs_ION_Finished becomes true again only when another log 8 passes its CRC
            // check. With nothing queued, the result is an empty array.
            var obs = IONs.ToArray();
            IONs.Clear();
            this._bIs_ION_Finished = false;
            return obs;
        }

        /// <summary>
        /// Drains the epochs published by the pairing of logs 140 and 43. An epoch lands here only
        /// after both logs with the same time have been seen and at least one satellite was
        /// decoded, so a call made between the two logs of one epoch does not yet return it.
        /// Clearing and resetting _bIs_1004Finished lets the caller poll the flag for the next
        /// batch.
        /// </summary>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            var obs = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            this._bIs_1004Finished = false;
            return obs;
        }
        /// <summary>
        /// 得到GPS的星历消息
        /// </summary>
        /// <returns></returns>
        public NavData[] GetGPSNdatas()
        {
            // Returns GPS ephemerides from log 7 (PRN up to 160) and log 41 (PRN up to 32).
            // Because the list is cleared here, the PRN-and-toe duplicate test in Decode only
            // compares against records added since the last call, so the same ephemeris can come
            // back in a later batch.
            var obs = GPSNavs.ToArray();
            GPSNavs.Clear();
            this._bIs_GPSNavFinished = false;
            return obs;
        }
        /// <summary>
        /// 得到BDS的星历消息
        /// </summary>
        /// <returns></returns>
        public CMPNav[] GetCMPNdatas()
        {
            // Returns BDS ephemerides from log 1047 and from log 7 entries whose PRN exceeded 160,
            // already renumbered by subtracting 160. As with the GPS list, duplicates are filtered
            // only among records queued since the previous drain.
            var obs = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            this._bIs_BDSNavFinished = false;
            return obs;
        }
        public GLONav[] GetGLONdatas()
        {
            // Returns GLONASS ephemerides from log 723, which appends every accepted log without a
            // duplicate test, so repeated broadcasts of one satellite appear as separate entries.
            // The channels remembered in GLOChannelDic are not cleared here and keep serving the
            // log 140 wavelength lookup.
            var obs = GLONavs.ToArray();
            GLONavs.Clear();
            this._bIs_GLONavFinished = false;
            return obs;
        }
        public List<double[]> GetStationPosList()
        {
            // A new list copied from PosXYZlist is returned, so clearing the field afterwards does
            // not empty the caller's result.
            List<double[]> obs = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            this._bIs_1005Finished = false;
            return obs;
        }

        /// <summary>
        /// 处理输入流
        /// </summary>
        /// <param name="ReadByts"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        public void DecodeStream(byte[] ReadByts, int start, int length)
        {
            // Copies only the requested slice, so bytes outside start..start+length are never
            // buffered; a range that does not fit ReadByts makes Array.Copy throw before anything
            // is appended.
            byte[] buff = new byte[length];
            Array.Copy(ReadByts, start, buff, 0, length);
            listBuffer.AddRange(buff);
            // Decode rescans the whole accumulated buffer from its first byte on every call, so a
            // log split across two reads is decoded once its tail arrives. It returns how many
            // leading bytes may be discarded; 0 keeps everything, for example when the buffer
            // holds 28 bytes or fewer or only an incomplete log.
            int readed = Decode(listBuffer.ToArray());
            listBuffer.RemoveRange(0, readed);
            // Bounds memory when Decode keeps returning 0 or small counts: once more than 11000
            // bytes remain, the oldest 8000 are dropped undecoded. For example 11500 remaining
            // bytes shrink to 3500. That may cut a partial log in half, and the next scan simply
            // resynchronises on the following sync pattern.
            if (listBuffer.Count > 11000)
            {
                listBuffer.RemoveRange(0, 8000);
            }
        }

        /// <summary>
        /// 从数据流里面获得需要的解算信息
        /// </summary>
        /// <param name="read"></param>
        public void DecodeStream(byte[] read)
        {
            // Feeds the whole array through the ranged overload; a null array throws at
            // read.Length.
            DecodeStream(read, 0, read.Length);
        }

        /// <summary>
        /// Pending stream bytes not yet reported as consumed by Decode. DecodeStream relies on its
        /// front being where the next Decode scan starts, and because the field is public, outside
        /// changes to it shift that starting point.
        /// </summary>
        public List<byte> listBuffer = new List<byte>(12000);

        /// <summary>
        /// 是否得到观测数据
        /// </summary>
        public bool _bIs_1004Finished = false;
        /// <summary>
        /// GPS是否解算得到NAV
        /// </summary>
        public bool _bIs_GPSNavFinished = false;
        /// <summary>
        /// GLONASS是否解算得到NAV
        /// </summary>
        public bool _bIs_GLONavFinished = false;
        /// <summary>
        /// BDS是否解算得到NAV
        /// </summary>
        public bool _bIs_BDSNavFinished = false;
        /// <summary>
        /// Lowered by GetStationPosList together with emptying PosXYZlist.
        /// </summary>
        public bool _bIs_1005Finished = false;
        /// <summary>
        /// 是否得到电离层参数
        /// </summary>
        public bool _bIs_ION_Finished = false;

        /// <summary>
        /// Ionosphere and UTC records from log 8, appended once per valid log with no duplicate
        /// test.
        /// </summary>
        private List<GNSSBase.BaseCls.NFileHeader> IONs = new List<GNSSBase.BaseCls.NFileHeader>();
        /// <summary>
        /// Epochs ready for GetGNSSEpochdatas; entries move here from GNSSDataTemBuff once both
        /// halves of an epoch are known.
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        private List<NavData> GPSNavs = new List<NavData>();
        private List<GLONav> GLONavs = new List<GLONav>();
        private List<CMPNav> BeidouNavs = new List<CMPNav>();
        /// <summary>
        /// Holds at most two half-filled epochs, each built from log 140 (GPS and GLONASS parts) or
        /// log 43 (BDS part) and waiting for the other log with an equal EpochTime. Adding a third
        /// evicts the oldest, so an epoch whose partner never arrives is silently dropped.
        /// </summary>
        private List<EpochObserv> GNSSDataTemBuff = new List<EpochObserv>();
        /// <summary>
        /// Maps GLONASS slot (PRN minus 37) to frequency channel (the log 723 channel field minus
        /// 7). Entries persist for the decoder's lifetime, are overwritten by newer log 723 data,
        /// and take priority over GloSatellite.GetChannel in the log 140 wavelength lookup.
        /// </summary>
        private Dictionary<int, int> GLOChannelDic = new Dictionary<int, int>();
        /// <summary>
        /// 根据消息ID解析二进制日志
        /// 1047是BDS的星历数据
        /// 7是GPS的星历数据
        /// 41是GPS的原始星历数据
        /// 723是GLONASS的星历数据
        /// 8是电离层参数
        /// 140是GPS/GLONASS的观测数据
        /// 43是BDS的观测数据
        /// </summary>
        /// <param name="Buffer"></param>
        /// <returns>已处理的字节数</returns>
        public int Decode(byte[] Buffer)
        {
            // Count of leading bytes the caller may discard. It changes only after a handled
            // message ID whose whole body and CRC word are buffered, so unknown or truncated logs
            // leave it at the value set by the last handled log, and those bytes are kept.
            int readed = 0;
            // Stopping 28 bytes before the end keeps every header read below (offsets 3 to 19 from
            // the sync byte) inside the array, and leaves buffers of 28 bytes or fewer unscanned.
            for (int ipos = 0; ipos < Buffer.Length - 28; ipos++)
            {
                // The three-byte pattern marks a candidate log start; any other byte is passed
                // over one at a time, which is how the scan recovers after garbage or a trimmed
                // buffer.
                if (Buffer[ipos] == 0xAA && Buffer[ipos + 1] == 0x44 && Buffer[ipos + 2] == 0x12)//log含抬头
                {
                    uint hlAD = Buffer[ipos + 3];//头长度
                    // The message ID and body length are little-endian 16-bit values at offsets 4
                    // and 8 from the sync byte; the length counts the body only, since the header
                    // is hlAD bytes and the CRC word follows the body.
                    ushort MsgId = System.BitConverter.ToUInt16(Buffer, ipos + 4);//消息ID
                    ushort MsgLen = System.BitConverter.ToUInt16(Buffer, ipos + 8);//消息体总长
                    // A length above 10000 is taken as a false sync match, and scanning resumes at
                    // the next byte without consuming anything.
                    if (MsgLen > 10000)//校验
                    { continue; }
                    uint MsgWeek = System.BitConverter.ToUInt16(Buffer, ipos + 14);
                    // Week numbers from 501 to 1023 are lifted by 1024, so a raw 700 becomes 1724,
                    // and week 0 makes the candidate be skipped. Other values, 1 to 500 or 1024
                    // and above, pass unchanged. MsgWeek later forms the observation epoch time
                    // and the GLONASS reference time.
                    if (MsgWeek < 1024 && MsgWeek > 500)
                    {
                        MsgWeek = MsgWeek + 1024;
                    }
                    else if (MsgWeek == 0)
                    { continue; }
                    {
                        // Milliseconds of week; the observation branches divide it by 1000 to get
                        // epoch seconds.
                        uint MSGTime = System.BitConverter.ToUInt32(Buffer, ipos + 16);
                        // From here ipos points at the message body. If the ID is not handled, or
                        // its body plus the 4-byte CRC is not fully buffered, no branch runs and
                        // the for loop carries on scanning one byte into the body.
                        ipos = ipos + (int)hlAD;
                        // Every handled branch requires MsgLen body bytes plus 4 CRC bytes after
                        // ipos, so the CRC word read at ipos+MsgLen lies inside the buffer.
                        if (MsgId == 1047 && (Buffer.Length - ipos >= MsgLen + 4))//BD星历 1047
                        {
                            // The CRC word follows the body directly. The computed value covers
                            // hlAD+MsgLen bytes starting at the sync byte (ipos-hlAD), so header
                            // and body together; a mismatch skips decoding but still moves the
                            // scan position and readed below.
                            UInt64 uCrc = System.BitConverter.ToUInt32(Buffer, ipos + MsgLen);
                            UInt64 cal_crc = CalculateBlockCRC32_2((uint)(ipos - hlAD), hlAD + MsgLen, Buffer);
                            if (cal_crc == uCrc && MsgLen >= 224)//校验后有头的全部数据
                            {
                                uint uPRN = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                double Tow = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                uint health = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint iOD = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint iOD2 = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint week = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint zWeek = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                double toe = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double sqrt_A = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;

                                double dlta_n = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double e = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double w = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double cuc = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double cus = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double crc = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double crs = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double cic = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double cis = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double omegadot = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double IODCC = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                double toc = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double tGD = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                // A 232-byte body carries one extra 8-byte field ahead of the
                                // clock terms; stepping over it keeps a0, a1 and a2 at their
                                // offsets, while a 224-byte body is read without it.
                                if (MsgLen == 232)
                                {
                                    double spare = System.BitConverter.ToDouble(Buffer, ipos);
                                    ipos += 8;
                                }
                                double a0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double a1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double a2 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                // Only the low 16 bits of this 4-byte field are taken; the
                                // position still advances by the full 4 bytes.
                                int gpsen = System.BitConverter.ToUInt16(Buffer, ipos);
                                ipos += 4;
                                double gpstime = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double svclock = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                CMPNav navinfo = new CMPNav();
                                navinfo.lToc = toc;
                                navinfo.lWeek = (week);
                                // PRNs in this log carry an offset of 160; subtracting it gives
                                // BDS numbering, so PRN 161 becomes 1.
                                navinfo.ulPRN = uPRN - 160;
                                navinfo.dAf0 = a0;
                                navinfo.dAf1 = a1;
                                navinfo.dAf2 = a2;
                                navinfo.iIODE = (int)iOD;
                                navinfo.dCrs = crs;
                                navinfo.dDlta_N = dlta_n;
                                navinfo.dM0 = m0;
                                navinfo.dCuc = cuc;
                                navinfo.dE = e;
                                navinfo.dCus = cus;
                                // The value read into sqrt_A goes through Math.Sqrt before being
                                // stored, so dSqr_A holds the square root of that raw field.
                                navinfo.dSqr_A = Math.Sqrt(sqrt_A);
                                navinfo.lToe = toe;
                                navinfo.dCic = cic;
                                navinfo.dOmega = omega;
                                navinfo.dCis = cis;
                                navinfo.dI = i0;
                                navinfo.dCrc = crc;
                                navinfo.dW = w;
                                navinfo.dOmegaDot = omegadot;
                                navinfo.dIdot = idot;
                                navinfo.ulRefWeek = (week);
                                navinfo.iSatHealth = (int)health;
                                navinfo.dTGD = tGD;
                                navinfo.dIODC = IODCC;
                                // The reference time is the ephemeris week plus toe seconds, built
                                // through GPStime.
                                GPStime gpstime_dome = new GPStime((int)navinfo.ulRefWeek, toe);
                                navinfo.referenceTime = gpstime_dome;
                                bool is_same_nav = false;
                                // Linear scan for a queued entry with the same PRN and toe; on a
                                // match the new record is dropped and the flag stays as it was.
                                // Only records still queued are compared, since GetCMPNdatas
                                // empties the list.
                                for (int i = 0; i < BeidouNavs.Count; i++)
                                {
                                    if ((int)BeidouNavs[i].ulPRN == (int)navinfo.ulPRN && BeidouNavs[i].lToe == navinfo.lToe)
                                    {
                                        is_same_nav = true;
                                        break;
                                    }
                                }
                                if (!is_same_nav)
                                {
                                    BeidouNavs.Add(navinfo);
                                    _bIs_BDSNavFinished = true;
                                }
                            }//if (cal_crc == uCrc)CRC if判断结束
                            // Backing up one byte cancels the loop's ipos++, so scanning resumes
                            // exactly where parsing stopped: after the fields read on success, or
                            // at the body start after a CRC mismatch. readed then counts
                            // everything up to six bytes before that point; with a sync at 100, a
                            // 28-byte header and a CRC mismatch, ipos becomes 127 and readed 121.
                            ipos -= 1;
                            readed = Math.Max(0, ipos - 6);
                        }//MsgId == 1047 && (Buffer.Length - ipos >= MsgLen + 4)) 结束
                        else if (MsgId == 7 && (Buffer.Length - ipos >= MsgLen + 4))//GPS电文数据 7
                        {
                            // Same header-plus-body CRC rule as log 1047, with the same 224-byte
                            // minimum body.
                            UInt64 uCrc = System.BitConverter.ToUInt32(Buffer, ipos + MsgLen);
                            UInt64 cal_crc = CalculateBlockCRC32_2((uint)(ipos - hlAD), hlAD + MsgLen, Buffer);
                            if (cal_crc == uCrc && MsgLen >= 224)//校验后有头的全部数据
                            {
                                uint uPRN = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                double Tow = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                uint health = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint iOD = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint iOD2 = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint week = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint zWeek = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                double toe = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double sqrt_A = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;

                                double dlta_n = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double e = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double w = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double cuc = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double cus = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double crc = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double crs = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double cic = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double cis = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double omegadot = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double IODCC = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                double toc = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double tGD = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double a0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double a1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double a2 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                int gpsen = System.BitConverter.ToUInt16(Buffer, ipos);
                                ipos += 4;
                                double gpstime = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double svclock = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                // Log 7 serves two lists: PRN 1 to 160 go to GPSNavs as NavData,
                                // higher PRNs go to BeidouNavs as CMPNav renumbered by minus 160,
                                // so 163 becomes 3. Both paths store Math.Sqrt of the sqrt_A field
                                // and drop a record whose PRN and toe are already queued.
                                if (uPRN <= 160)
                                {
                                    NavData navinfo = new NavData();
                                    navinfo.ulPRN = uPRN;
                                    navinfo.lToc = toc;
                                    navinfo.lWeek = week;
                                    navinfo.dAf0 = a0;
                                    navinfo.dAf1 = a1;
                                    navinfo.dAf2 = a2;
                                    navinfo.iIODE = (int)iOD;
                                    navinfo.dCrs = crs;
                                    navinfo.dDlta_N = dlta_n;
                                    navinfo.dM0 = m0;
                                    navinfo.dCuc = cuc;
                                    navinfo.dE = e;
                                    navinfo.dCus = cus;
                                    navinfo.dSqr_A = Math.Sqrt(sqrt_A);
                                    navinfo.lToe = toe;
                                    navinfo.dCic = cic;
                                    navinfo.dOmega = omega;
                                    navinfo.dCis = cis;
                                    navinfo.dI = i0;
                                    navinfo.dCrc = crc;
                                    navinfo.dW = w;
                                    navinfo.dOmegaDot = omegadot;
                                    navinfo.ulRefWeek = week;
                                    navinfo.dIdot = idot;
                                    navinfo.iSatHealth = (int)health;
                                    navinfo.dTGD = tGD;
                                    navinfo.dIODC = IODCC;
                                    GPStime gpstime_dome = new GPStime((int)navinfo.ulRefWeek, toe);
                                    navinfo.referenceTime = gpstime_dome;
                                    bool is_same_nav = false;
                                    for (int i = 0; i < GPSNavs.Count; i++)
                                    {
                                        if ((int)GPSNavs[i].ulPRN == (int)navinfo.ulPRN && GPSNavs[i].lToe == navinfo.lToe)
                                        {
                                            is_same_nav = true;
                                            break;
                                        }
                                    }
                                    if (!is_same_nav)
                                    {
                                        GPSNavs.Add(navinfo);
                                        _bIs_GPSNavFinished = true;
                                    }
                                }//if(uPRN<=160)
                                else
                                {

                                    CMPNav navinfo = new CMPNav();
                                    navinfo.lToc = toc;
                                    navinfo.lWeek = week;
                                    navinfo.ulPRN = uPRN - 160;
                                    navinfo.dAf0 = a0;
                                    navinfo.dAf1 = a1;
                                    navinfo.dAf2 = a2;
                                    navinfo.iIODE = (int)iOD;
                                    navinfo.dCrs = crs;
                                    navinfo.dDlta_N = dlta_n;
                                    navinfo.dM0 = m0;
                                    navinfo.dCuc = cuc;
                                    navinfo.dE = e;
                                    navinfo.dCus = cus;
                                    navinfo.dSqr_A = Math.Sqrt(sqrt_A);
                                    navinfo.lToe = toe;
                                    navinfo.dCic = cic;
                                    navinfo.dOmega = omega;
                                    navinfo.dCis = cis;
                                    navinfo.dI = i0;
                                    navinfo.dCrc = crc;
                                    navinfo.dW = w;
                                    navinfo.dOmegaDot = omegadot;
                                    navinfo.dIdot = idot;
                                    navinfo.ulRefWeek = week;
                                    navinfo.iSatHealth = (int)health;
                                    navinfo.dTGD = tGD;
                                    navinfo.dIODC = IODCC;
                                    GPStime gpstime_dome = new GPStime((int)navinfo.ulRefWeek, toe);
                                    navinfo.referenceTime = gpstime_dome;
                                    bool is_same_nav = false;
                                    for (int i = 0; i < BeidouNavs.Count; i++)
                                    {
                                        if ((int)BeidouNavs[i].ulPRN == (int)navinfo.ulPRN && BeidouNavs[i].lToe == navinfo.lToe)
                                        {
                                            is_same_nav = true;
                                            break;
                                        }
                                    }
                                    if (!is_same_nav)
                                    {
                                        BeidouNavs.Add(navinfo);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }

                            }//if (cal_crc == uCrc)CRC if判断结束
                            // Same resume and consume rule as in the log 1047 branch.
                            ipos -= 1;
                            readed = Math.Max(0, ipos - 6);
                        }//MsgId == 7 && (Buffer.Length - ipos >= MsgLen + 4)) 

                        if (MsgId == 41 && (Buffer.Length - ipos >= MsgLen + 4))//GPS原始星历 41
                        {
                            UInt64 uCrc = System.BitConverter.ToUInt32(Buffer, ipos + MsgLen);
                            UInt64 cal_crc = CalculateBlockCRC32_2((uint)(ipos - hlAD), hlAD + MsgLen, Buffer);
                            // Log 41 needs at least 102 body bytes: 12 bytes holding PRN, week and
                            // a third 32-bit field, then three 30-byte subframes of ten 3-byte
                            // words each.
                            if (cal_crc == uCrc && MsgLen >= 102)//校验后有头的全部数据
                            {
                                uint uPRN = System.BitConverter.ToUInt32(Buffer, ipos);
                                uint week_no = System.BitConverter.ToUInt32(Buffer, ipos + 4);
                                uint ura = System.BitConverter.ToUInt32(Buffer, ipos + 8);
                                int i;
                                int j;
                                int k = 0;
                                // Receives 24 rows of 3 bytes, words 3 to 10 of each of the three
                                // subframes in buffer order: row k is word (k mod 8)+3 of subframe
                                // k/8. The MACRO_MAKE_EPH_WORD calls below address fields by these
                                // row and byte indexes.
                                byte[,] hex_ephemeris = new byte[24, 3];
                                ipos += 12;
                                byte[] words_3 = new byte[10 * 3];
                                byte[] words_4 = new byte[10 * 3];
                                byte[] words_5 = new byte[10 * 3];
                                // Separate copies of the three subframes for the bit-level reads,
                                // where bit 0 is the top bit of a subframe's first byte.
                                Array.Copy(Buffer, ipos, words_3, 0, 10 * 3);
                                Array.Copy(Buffer, ipos + 30, words_4, 0, 10 * 3);
                                Array.Copy(Buffer, ipos + 60, words_5, 0, 10 * 3);
                                List<byte[]> words_345 = new List<byte[]> { words_3, words_4, words_5 };
                                int IODE_sf2 = 0;
                                int IODC = 0;
                                UInt32 IODCC = 0;
                                double TGD = 0;
                                for (i = 0; i < 3; i++)
                                {
                                    // Bits 43 to 45 of each subframe give its ID, so IODE, TGD and
                                    // IODC are taken from whichever copy carries the matching ID,
                                    // regardless of its position.
                                    int subframeid = (int)GetBitUInt64(words_345[i], 43, 3);
                                    if (subframeid == 2)
                                    {
                                        // IODE from subframe 2 is the 8 bits at bit 48; it is what
                                        // ends up in satinfo.IODE.
                                        IODE_sf2 = (int)GetBitUInt64(words_345[i], 48, 8);
                                    }
                                    if (subframeid == 1)
                                    {
                                        // TGD is a signed 8-bit field at bit 160 scaled by 2^-31;
                                        // raw 0xF8 gives -8 times 2^-31.
                                        TGD = GetBitInt64(words_345[i], 160, 8) * NovUniDecoder.TWOM31;
                                        uint IODCmsb2 = (uint)GetBitUInt64(words_345[i], 70, 2);
                                        uint IODClsb8 = (uint)GetBitUInt64(words_345[i], 168, 8);
                                        // IODC joins the two upper bits at bit 70 with the eight
                                        // lower bits at bit 168: upper 2 and lower 5 give 2*256+5
                                        // = 517.
                                        IODC = (int)(IODCmsb2 << 8) + (int)IODClsb8;
                                        // The four bits at bit 60 are kept as IODCC and later
                                        // converted by Constant.uravalue into satinfo.SateN.
                                        IODCC = (uint)GetBitUInt64(words_345[i], 60, 4);
                                    }
                                }
                                ushort hword = 0;
                                ushort lword = 0;
                                double af0;
                                int sf1_iode;
                                k = 0;

                                // Walks all 30 words (90 bytes) of the three subframes; the first
                                // two words of each subframe (i mod 10 of 0 or 1) are stepped over
                                // and the other eight are copied into successive rows, so k ends
                                // at 24.
                                for (i = 0; i < 30; i++)
                                {
                                    if ((i % 10) < 2)
                                    {
                                        ipos = ipos + 3;
                                    }
                                    else
                                    {
                                        for (j = 0; j < 3; j++)
                                        {
                                            hex_ephemeris[k, j] = Buffer[ipos];
                                            ipos++;
                                        }
                                        k++;
                                    }
                                }
                                // toe is the 16-bit word from row 15 bytes 0 and 1 times 16
                                // seconds; 0x1C20 (7200) gives 115200 s.
                                MACRO_MAKE_EPH_WORD(ref hword, 15, 0, 15, 1, hex_ephemeris);
                                double toe = hword;
                                toe *= 16.0;
                                MACRO_MAKE_EPH_WORD(ref hword, 9, 2, 10, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref lword, 10, 1, 10, 2, hex_ephemeris);
                                // hword is promoted to int before the shift, so a set top bit
                                // makes the 32-bit sum negative and m0 is read as signed; PITWOM31
                                // is π times 2^-31.
                                double m0 = (hword << 16) + lword;
                                m0 *= NovUniDecoder.PITWOM31;
                                MACRO_MAKE_EPH_WORD(ref hword, 9, 0, 9, 1, hex_ephemeris);
                                // The Int16 cast reads the 16-bit word as two's complement before
                                // scaling, so 0xFFFE becomes -2; the same cast gives the signed
                                // harmonic corrections further down.
                                double dn = (Int16)hword;
                                dn *= NovUniDecoder.PITWOM43;
                                MACRO_MAKE_EPH_WORD(ref hword, 11, 2, 12, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref lword, 12, 1, 12, 2, hex_ephemeris);
                                // The uint cast reads the 32 bits as unsigned, so ecc, root_a and
                                // i0 cannot come out negative, whereas m0, omega0 and w stay
                                // signed int.
                                double ecc = (uint)((hword << 16) + lword);
                                ecc *= NovUniDecoder.TWOM33;
                                MACRO_MAKE_EPH_WORD(ref hword, 13, 2, 14, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref lword, 14, 1, 14, 2, hex_ephemeris);
                                double root_a = (uint)((hword << 16) + lword);
                                root_a *= NovUniDecoder.TWOM19;
                                MACRO_MAKE_EPH_WORD(ref hword, 0, 0, 0, 1, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref hword, 0, 1, 0, 2, hex_ephemeris);
                                // Bits 2 to 7 of the word from row 0 bytes 1 and 2 give a 6-bit
                                // value from 0 to 63, with 32 mapped to -1; this value is stored
                                // in satinfo.SateHealth.
                                sf1_iode = (hword >> 2) & 0x3f;
                                if (sf1_iode == 32)
                                {
                                    sf1_iode = -1;
                                }
                                MACRO_MAKE_EPH_WORD(ref hword, 16, 2, 17, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref lword, 17, 1, 17, 2, hex_ephemeris);
                                double omega0 = (hword << 16) + lword;
                                omega0 *= NovUniDecoder.PITWOM31;
                                MACRO_MAKE_EPH_WORD(ref hword, 18, 2, 19, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref lword, 19, 1, 19, 2, hex_ephemeris);
                                double i0 = (uint)((hword << 16) + lword);
                                i0 *= NovUniDecoder.PITWOM31;
                                MACRO_MAKE_EPH_WORD(ref hword, 20, 2, 21, 0, hex_ephemeris);
                                MACRO_MAKE_EPH_WORD(ref lword, 21, 1, 21, 2, hex_ephemeris);
                                double w = (hword << 16) + lword;
                                w *= NovUniDecoder.PITWOM31;
                                // omegadot is 24 bits: row 22 byte 0 is sign-extended by
                                // MACRO_SET_UPPER and shifted up, then bytes 1 and 2 are added, so
                                // raw 0xFF0000 yields -65536 before scaling by PITWOM43.
                                hword = hex_ephemeris[22, 0];
                                MACRO_SET_UPPER(ref hword);
                                MACRO_MAKE_EPH_WORD(ref lword, 22, 1, 22, 2, hex_ephemeris);
                                double omegadot = (hword << 16) + lword;
                                omegadot *= NovUniDecoder.PITWOM43;
                                MACRO_MAKE_EPH_WORD(ref hword, 23, 1, 23, 2, hex_ephemeris);
                                // idot sits in the top 14 bits of row 23 bytes 1 and 2: shifting
                                // right by 2 drops the low bits, and when bit 13 is set the two
                                // top bits are filled so the Int16 cast is negative. For example
                                // 0xFFFC shifts to 0x3FFF, becomes 0xFFFF and reads as -1.
                                hword = (ushort)(hword >> 2);
                                if ((hword & 0x2000) != 0)
                                {
                                    hword = (ushort)(hword | 0xC000);
                                }
                                double idot = (Int16)hword;
                                idot *= NovUniDecoder.PITWOM43;
                                MACRO_MAKE_EPH_WORD(ref hword, 11, 0, 11, 1, hex_ephemeris);
                                double cuc = (Int16)hword;
                                cuc *= NovUniDecoder.TWOM29;
                                MACRO_MAKE_EPH_WORD(ref hword, 13, 0, 13, 1, hex_ephemeris);
                                double cus = (Int16)hword;
                                cus *= NovUniDecoder.TWOM29;
                                MACRO_MAKE_EPH_WORD(ref hword, 20, 0, 20, 1, hex_ephemeris);
                                double crc = (Int16)hword;
                                crc *= NovUniDecoder.TWOM5;
                                MACRO_MAKE_EPH_WORD(ref hword, 8, 1, 8, 2, hex_ephemeris);
                                double crs = (Int16)hword;
                                crs *= NovUniDecoder.TWOM5;
                                MACRO_MAKE_EPH_WORD(ref hword, 16, 0, 16, 1, hex_ephemeris);
                                double cic = (Int16)hword;
                                cic *= NovUniDecoder.TWOM29;
                                MACRO_MAKE_EPH_WORD(ref hword, 18, 0, 18, 1, hex_ephemeris);
                                double cis = (Int16)hword;
                                cis *= NovUniDecoder.TWOM29;
                                MACRO_MAKE_EPH_WORD(ref hword, 5, 1, 5, 2, hex_ephemeris);
                                double tow = 16.0;
                                // The 16-bit word from row 5 bytes 1 and 2 times 16 gives the
                                // clock reference seconds, combined with week_no into satinfo.TOC
                                // below.
                                double Weekless_tow = hword * tow;
                                hword = hex_ephemeris[6, 0];
                                MACRO_SET_UPPER(ref hword);
                                // af2 is the sign-extended byte 0 of row 6 scaled by 2^-55, and
                                // af1 the signed word from bytes 1 and 2 scaled by 2^-43.
                                double af2 = (Int16)hword;
                                af2 *= NovUniDecoder.TWOM55;
                                MACRO_MAKE_EPH_WORD(ref hword, 6, 1, 6, 2, hex_ephemeris);
                                double af1 = (Int16)hword;
                                af1 *= NovUniDecoder.TWOM43;
                                hword = hex_ephemeris[7, 0];
                                MACRO_SET_UPPER(ref hword);
                                MACRO_MAKE_EPH_WORD(ref lword, 7, 1, 7, 2, hex_ephemeris);

                                // Row 7 gives af0: byte 0 sign-extended and shifted up, plus bytes
                                // 1 and 2 with the lowest two bits cleared. The sum is therefore a
                                // multiple of 4, and TWOM3125, a quarter of TWOM31, divides that
                                // factor back out.
                                lword &= 0xFFFC;
                                af0 = (hword << 16) + lword;
                                af0 *= NovUniDecoder.TWOM3125;
                                // GpsSat gathers the decoded terms, and GetNavData converts it
                                // into the NavData type queued in GPSNavs.
                                GpsSat satinfo = default(GpsSat);
                                satinfo.Prn = (short)uPRN;
                                satinfo.Clockd = af0;
                                satinfo.Clockv = af1;
                                satinfo.Clocka = af2;
                                satinfo.IODE = IODE_sf2;
                                satinfo.Crs = crs;
                                satinfo.deltan = dn;
                                satinfo.M0 = m0;
                                satinfo.Cuc = cuc;
                                satinfo.E = ecc;
                                satinfo.Cus = cus;
                                satinfo.sA = root_a;
                                satinfo.TOE = toe;
                                satinfo.Cic = cic;
                                satinfo.Omega = omega0;
                                satinfo.Cis = cis;
                                satinfo.I0 = i0;
                                satinfo.Crc = crc;
                                satinfo.W = w;
                                satinfo.Omegadot = omegadot;
                                satinfo.Idot = idot;
                                satinfo.GpsWeek = week_no;
                                satinfo.Crc = crc;
                                satinfo.SateHealth = sf1_iode;
                                satinfo.SateN = Constant.uravalue((int)IODCC);
                                satinfo.TGD = TGD;
                                satinfo.IODC = IODC;
                                // TOC is built from week_no and the seconds from row 5 through
                                // GPStime.datetime.
                                var time = new GNSSBase.BaseCls.GPStime();
                                time.Week = (int)week_no;
                                time.Second = Weekless_tow;
                                satinfo.TOC = time.datetime;
                                bool is_same_nav = false;
                                // Same PRN-and-toe duplicate test as log 7, compared against
                                // satinfo.TOE; only PRNs whose absolute value is at most 32 are
                                // queued.
                                for (i = 0; i < GPSNavs.Count; i++)
                                {
                                    if ((int)GPSNavs[i].ulPRN == satinfo.Prn && GPSNavs[i].lToe == satinfo.TOE)
                                    {
                                        is_same_nav = true;
                                        break;
                                    }
                                }
                                if (!is_same_nav && Math.Abs(satinfo.Prn) <= 32)
                                {
                                    GPSNavs.Add(satinfo.GetNavData());
                                    _bIs_GPSNavFinished = true;
                                }
                            }//if (cal_crc == uCrc)CRC if判断结束
                            // Same resume and consume rule as in the log 1047 branch.
                            ipos -= 1;
                            readed = Math.Max(0, ipos - 6);
                        }//MsgId == 41 && (Buffer.Length - ipos >= MsgLen + 4)) 结束

                        else if (MsgId == 723 && (Buffer.Length - ipos >= MsgLen + 4))//Glonass星历数据 723
                        {
                            UInt64 uCrc = System.BitConverter.ToUInt32(Buffer, ipos + MsgLen);
                            UInt64 cal_crc = CalculateBlockCRC32_2((uint)(ipos - hlAD), hlAD + MsgLen, Buffer);
                            if (cal_crc == uCrc && MsgLen >= 144)//校验后有头的全部数据
                            {
                                // Log 723 body: a 16-bit PRN and a 16-bit channel field, then time
                                // and state terms; fields not needed are stepped over with bare
                                // ipos increments so the later offsets stay aligned with the body
                                // layout.
                                int uPRN = System.BitConverter.ToInt16(Buffer, ipos);
                                ipos += 2;
                                int channel_frq = System.BitConverter.ToInt16(Buffer, ipos);
                                ipos += 2;
                                byte health = Buffer[ipos];
                                ipos += 1;
                                ipos += 1;
                                int frequency = System.BitConverter.ToInt16(Buffer, ipos);
                                ipos += 2;
                                // tb1 is a 32-bit count divided by 1000, so 3600000 becomes 3600.0
                                // seconds.
                                double tb1 = System.BitConverter.ToUInt32(Buffer, ipos) / 1000.0;//NOV工作手册中为1000
                                ipos += 4;
                                ulong  leapSecond1 =  System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                // The stored value is subtracted from 10800, so a raw 10782 gives
                                // 18; the result serves both as navinfo.leapseconds and as the
                                // seconds removed from the reference time.
                                leapSecond1 = 10800 - leapSecond1;
                                ipos += 2;
                                ipos += 1;
                                ipos += 1;
                                ipos = ipos + 4;
                                uint status = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                double x1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double y1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double z1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double u1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double v1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double w1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double x1ls = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double y1ls = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double z1ls = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double tauN = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                ipos += 8;
                                double gammaN = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double Tk = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                // Tk is shifted back by 10800 s and wrapped into one day: raw 3600
                                // gives -7200, then 79200.
                                Tk -= 10800.0;
                                if (Tk < 0)
                                {
                                    Tk += 86400.0;
                                }
                                ipos += 4;
                                ipos += 4;
                                uint run_days = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                uint health_ld = System.BitConverter.ToUInt32(Buffer, ipos);

                                GLONav navinfo = new GLONav();

                                // The reference time is MsgWeek plus tb1 seconds minus leapSecond1
                                // through GPStime's subtraction; Tb is then derived from it by
                                // Constant.GetTKFromUTC.
                                navinfo.referenceTime = new GPStime((int)MsgWeek, tb1) - leapSecond1;
                                navinfo.Tb = Constant.GetTKFromUTC(navinfo.referenceTime);
                                // The slot is the PRN minus 37, so PRN 38 becomes slot 1; a result
                                // of 0 or below drops the record without touching GLOChannelDic or
                                // the flag.
                                navinfo.prn = uPRN - 37;
                                if (navinfo.prn > 0)
                                {
                                    navinfo.leapseconds = (int)leapSecond1;
                                    // tauN is stored with its sign flipped, and the x, y, z, u, v,
                                    // w and ls terms below are each divided by 1000.
                                    navinfo.TauN = -tauN;
                                    navinfo.GammaN = gammaN;
                                    navinfo.Tk = Tk;
                                    navinfo.x = x1 / 1000.0;
                                    navinfo.u = u1 / 1000.0;
                                    navinfo.xls = x1ls / 1000.0;
                                    navinfo.status = (int)status;
                                    navinfo.y = y1 / 1000.0;
                                    navinfo.v = v1 / 1000.0;
                                    navinfo.yls = y1ls / 1000.0;
                                    // The channel is the raw field minus 7 (raw 0 gives -7, raw 13
                                    // gives 6) and is remembered per slot, so log 140 can pick the
                                    // matching wavelength even after GetGLONdatas has drained this
                                    // list.
                                    navinfo.channel = channel_frq - 7;
                                    GLOChannelDic[navinfo.prn] = navinfo.channel;
                                    navinfo.z = z1 / 1000.0;
                                    navinfo.w = w1 / 1000.0;
                                    navinfo.zls = z1ls / 1000.0;
                                    navinfo.rundays = (int)run_days;
                                    // Every accepted log is appended without a duplicate test,
                                    // unlike the GPS and BDS lists.
                                    GLONavs.Add(navinfo);
                                    _bIs_GLONavFinished = true;
                                }
                            }//if (cal_crc == uCrc)CRC if判断结束
                            // Same resume and consume rule as in the log 1047 branch.
                            ipos -= 1;
                            readed = Math.Max(0, ipos - 6);
                        }//MsgId == 723 && (Buffer.Length - ipos >= MsgLen + 4)) 结束

                        else if (MsgId == 8 && (Buffer.Length - ipos >= MsgLen + 4))//电离层参数 8
                        {
                            UInt64 uCrc = System.BitConverter.ToUInt32(Buffer, ipos + MsgLen);
                            UInt64 cal_crc = CalculateBlockCRC32_2((uint)(ipos - hlAD), hlAD + MsgLen, Buffer);
                            // Log 8 needs a matching CRC and a 112-byte body; alpha, beta, UTC
                            // A0/A1 and the leap second count go into a fresh NFileHeader, while
                            // the week and day fields read alongside are not stored.
                            if (cal_crc == uCrc && MsgLen >= 112)//校验后有头的全部数据
                            {
                                double alpha0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double alpha1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double alpha2 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double alpha3 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double beta0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double beta1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double beta2 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double beta3 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                UInt32 base_t = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                UInt32 base_w = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                double UTCA0 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                double UTCA1 = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                UInt32 lsf_week = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                UInt32 lsf_day = System.BitConverter.ToUInt32(Buffer, ipos);
                                ipos += 4;
                                int leapSecond = System.BitConverter.ToInt32(Buffer, ipos);
                                ipos += 4;
                                int leapSecondTimeT = System.BitConverter.ToInt32(Buffer, ipos);
                                ipos += 4;
                                double leapSecondTimeW = System.BitConverter.ToDouble(Buffer, ipos);
                                ipos += 8;
                                NFileHeader navinfo;
                                navinfo = new NFileHeader();
                                navinfo.A0 = alpha0;
                                navinfo.A1 = alpha1;
                                navinfo.A2 = alpha2;
                                navinfo.A3 = alpha3;
                                navinfo.B0 = beta0;
                                navinfo.B1 = beta1;
                                navinfo.B2 = beta2;
                                navinfo.B3 = beta3;
                                navinfo.UTC_A0 = UTCA0;
                                navinfo.UTC_A1 = UTCA1;
                                navinfo.LeapSeconds = leapSecond;
                                _bIs_ION_Finished = true;
                                IONs.Add(navinfo);
                            }//if (cal_crc == uCrc)CRC if判断结束
                            // Same resume and consume rule as in the log 1047 branch.
                            ipos -= 1;
                            readed = Math.Max(0, ipos - 6);
                        }//MsgId == 8 && (Buffer.Length - ipos >= MsgLen + 4)) 结束

                        else if (MsgId == 140 && (Buffer.Length - ipos >= MsgLen + 4))//GPS/GLONASS观测数据 140
                        {
                            UInt64 uCrc = System.BitConverter.ToUInt32(Buffer, ipos + MsgLen);
                            UInt64 cal_crc2 = CalculateBlockCRC32_2((uint)(ipos - hlAD), hlAD + MsgLen, Buffer);
                            UInt64 cal_crc = CalculateBlockCRC32(Buffer, (int)(ipos - hlAD), (int)(hlAD + MsgLen));
                            // The compared value comes from CalculateBlockCRC32, which covers the
                            // same header-plus-body bytes as the other branches but reads them in
                            // place.
                            if (cal_crc == uCrc)//校验后有头的全部数据
                            {
                                List<GpsObsev> Gpsobsdata = new List<GpsObsev>();
                                Gpsobsdata.Clear();
                                // 198 placeholder slots indexed by track-1 let several records of
                                // one satellite, one per signal, merge into a single GpsObsev; the
                                // highest slot reached is 196, since tracks top out at 197 after
                                // the +160 offset.
                                for (int i = 0; i < 198; i++)
                                {
                                    GpsObsev GPSobs = new GpsObsev();
                                    Gpsobsdata.Add(GPSobs);
                                }

                                // The record count is read as 16 bits and the body then advances 4
                                // bytes to the first 24-byte record. A count above 852 skips the
                                // body; a negative count reads no records but still pairs or parks
                                // an epoch with empty GPS and GLONASS parts.
                                int nsat = System.BitConverter.ToInt16(Buffer, ipos);
                                int msgEnd = ipos + MsgLen;
                                if (nsat <= 852)
                                {
                                    ipos += 4;
                                    int i3;
                                    // Three limits stop the record loop: fewer than 24 bytes left
                                    // in the buffer, fewer than 24 left in the message, or nsat
                                    // records done. Every path through the body advances ipos by
                                    // exactly 24.
                                    for (i3 = 0; (Buffer.Length - ipos >= 24) && (msgEnd - ipos >= 24) && (i3 < nsat); i3++)
                                    {
                                        int track;
                                        int obs_code;
                                        double doppler;
                                        double phase = 0;
                                        double nCount;
                                        GpsObsev obsinfo = new GpsObsev();

                                        // obs_code is the record's 32-bit status word: bits 16 to
                                        // 18 select the system (frq_no), bits 21 to 25 the signal
                                        // (channel_n), and bits 10 and 12 are the flags tested
                                        // later. Byte 17 holds the satellite number.
                                        obs_code = System.BitConverter.ToInt32(Buffer, ipos);
                                        track = Buffer[ipos + 17];

                                        double dWaveLen = 0.0;
                                        {
                                            // Takes a 28-bit signed value at offset 4: the top
                                            // four bits are masked off and refilled with ones when
                                            // bit 27 is set. Raw 0x0FFFFF00 becomes 0xFFFFFF00,
                                            // that is -256, and divided by 256 gives -1.0; the
                                            // result is stored in D1/D2/D5.
                                            UInt32 uTem = System.BitConverter.ToUInt32(Buffer, ipos + 4);
                                            uTem &= 0x0FFFFFFF;
                                            if ((uTem >> 27) == 1)
                                            {
                                                uTem |= 0xF0000000;
                                            }
                                            dWaveLen = (int)uTem / 256.0;
                                        }

                                        {
                                            // Builds a 36-bit unsigned value: the 32-bit word at
                                            // offset 8 times 16 plus the upper nibble of byte 7.
                                            // Word 1 with nibble 3 gives 19, which after the
                                            // division by 128 below is 0.1484375; this value is
                                            // stored in C1/P2/P5.
                                            UInt32 low_pseudo = System.BitConverter.ToUInt32(Buffer, ipos + 7);
                                            low_pseudo = ((low_pseudo >> 4) & 0x0F);
                                            double dd = System.BitConverter.ToUInt32(Buffer, ipos + 8);
                                            dd = dd * 16 + (low_pseudo);
                                            phase = dd;
                                        }
                                        phase /= 128.0;
                                        {
                                            // The 32-bit word at offset 12 is read as a signed int
                                            // and divided by 256, giving a count with 8 fractional
                                            // bits that is later negated into L1/L2/L5.
                                            uint done = System.BitConverter.ToUInt32(Buffer, ipos + 12);
                                            nCount = (int)(done);
                                            nCount /= 256;
                                        }
                                        // Bits 5 to 9 of the 16-bit word at offset 20 give 0 to
                                        // 31, and 20 is added; raw 0x0140 yields 10 + 20 = 30.
                                        // This value is stored in S1/S2/S5.
                                        doppler = (double)((System.BitConverter.ToUInt16(Buffer, ipos + 20) & 0x3FF) >> 5) + 20;

                                        int frq_no = (byte)((obs_code & 0x00070000) >> 16);
                                        int channel_n = (byte)((obs_code & 0x03E00000) >> 21);
                                        double waveLen = 0.0;
                                        int nProp = -1;
                                        // nProp chooses which of the L1, L2 or L5 field groups
                                        // receives the record, and waveLen is the divisor in the
                                        // count adjustment below; combinations not listed keep
                                        // nProp at -1 and the record is skipped.
                                        if (frq_no == 0)
                                        {
                                            if (channel_n == 0)
                                            {
                                                nProp = 1;
                                                waveLen = 0.19029367279836487;
                                            }
                                            else if (channel_n == 5 || channel_n == 9 || channel_n == 17)
                                            {
                                                nProp = 2;
                                                waveLen = 0.24421021342456825;
                                            }
                                            else if (channel_n == 14)
                                            {
                                                nProp = 5;
                                                waveLen = 0.25482804879085386;
                                            }
                                        }
                                        else if (frq_no == 1)
                                        {
                                            {
                                                // For frq_no 1 the wavelength depends on the
                                                // satellite's channel: first the one learned from
                                                // log 723, otherwise GloSatellite.GetChannel. A
                                                // result of -99 leaves nProp at -1, so the record is
                                                // skipped.
                                                int chn = -99;
                                                if (GLOChannelDic.ContainsKey(track - 37))
                                                {
                                                    chn = GLOChannelDic[track - 37];
                                                }
                                                else
                                                {
                                                    chn = GloSatellite.GetChannel(track - 37);
                                                }
                                                if (chn != -99)
                                                {


                                                    if (channel_n == 0)
                                                    {
                                                        nProp = 1;
                                                        waveLen = Constant.GetGloL1B1(chn);
                                                    }
                                                    else if (channel_n == 1 || channel_n == 5)
                                                    {
                                                        nProp = 2;
                                                        waveLen = Constant.GetGloL2B2(chn);
                                                    }
                                                }
                                            }
                                        }
                                        else if (frq_no == 4)
                                        {
                                            if (channel_n == 0 || channel_n == 4)
                                            {
                                                nProp = 1;
                                                waveLen = 0.19203948631027648;
                                            }
                                            else if (channel_n == 1 || channel_n == 5)
                                            {
                                                nProp = 2;
                                                waveLen = 0.2483493695843067;
                                            }
                                            else if (channel_n == 2 || channel_n == 6)
                                            {
                                                nProp = 5;
                                                waveLen = 0.2363324646044209;
                                            }

                                        }

                                        // Accepted track ranges: frq_no 0 needs 1 to 32, frq_no 1
                                        // needs 38 to 61, frq_no 4 needs 1 to 37 and is then
                                        // raised by 160, so track 5 becomes 165. Any other system
                                        // value, or a track of 0, rejects the record.
                                        bool prn_is_right = true;
                                        if (track <= 0)
                                        {
                                            prn_is_right = false;
                                        }
                                        else
                                        {
                                            if (frq_no == 0)
                                            {
                                                if (track > 32)
                                                {
                                                    prn_is_right = false;
                                                }
                                            }
                                            else if (frq_no == 1)
                                            {
                                                if (track <= 37 || track >= 62)
                                                {
                                                    prn_is_right = false;
                                                }
                                            }
                                            else if (frq_no == 4)
                                            {
                                                if (track > 37)
                                                {
                                                    prn_is_right = false;
                                                }
                                                else
                                                {
                                                    track += 160;
                                                }
                                            }
                                            else
                                            {
                                                prn_is_right = false;
                                            }
                                        }
                                        // Rejected records still advance ipos by 24, so the next
                                        // record is read from its proper offset.
                                        if (!prn_is_right || nProp == -1)
                                        {
                                            ipos += 24;
                                            continue;
                                        }

                                        // Shifts the count by whole multiples of 8388608 so that
                                        // nCount plus phase/waveLen ends within half that span of
                                        // zero, making the negated count follow phase/waveLen.
                                        // Example: nCount -8000000 with phase/waveLen 16388000
                                        // gives about 0.99993, plus 0.5, floored to 1, so nCount
                                        // becomes -16388608 and 16388608 is stored. The ±0.5
                                        // before Floor rounds half away from zero.
                                        double Max = 8388608.0;
                                        double Numb = (nCount + phase / waveLen) / Max;
                                        if (Numb <= 0)
                                        {
                                            Numb -= 0.5;
                                        }
                                        else
                                        {
                                            Numb += 0.5;
                                        }
                                        Numb = Math.Floor(Numb);
                                        nCount = nCount - Max * Numb;

                                        // The flags are applied after the adjustment: with bit 10
                                        // clear the count becomes 0, and with bit 12 clear the
                                        // value headed for C1/P2/P5 becomes 0.
                                        byte pll_lock_flag = (byte)((obs_code & 0x00000400) >> 10);
                                        if (pll_lock_flag == 0)//#pll不稳定
                                        {
                                            nCount = 0;
                                        }
                                        byte loss_flag = (byte)((obs_code & 0x00001000) >> 12);
                                        if (loss_flag == 0)
                                        {
                                            phase = 0;
                                        }

                                        // Read, update one field group, write back: a satellite
                                        // reported on several signals collects all of them in one
                                        // slot, and a later record for the same signal overwrites
                                        // an earlier one.
                                        obsinfo = Gpsobsdata[track - 1];
                                        obsinfo.Prn = (short)track;
                                        if (nProp == 1)
                                        {
                                            obsinfo.L1 = -nCount;
                                            obsinfo.C1 = phase;
                                            obsinfo.S1 = doppler;
                                            obsinfo.D1 = dWaveLen;
                                        }
                                        else if (nProp == 2)
                                        {
                                            obsinfo.L2 = -nCount;
                                            obsinfo.P2 = phase;
                                            obsinfo.S2 = doppler;
                                            obsinfo.D2 = dWaveLen;
                                        }
                                        else if (nProp == 5)
                                        {
                                            obsinfo.L5 = -nCount;
                                            obsinfo.P5 = phase;
                                            obsinfo.S5 = doppler;
                                            obsinfo.D5 = dWaveLen;
                                        }

                                        Gpsobsdata[track - 1] = obsinfo;
                                        ipos += 24;
                                    }//for (i3 = 0; ...; i3++)
                                    // Splits the slots by PRN: 38 to 61 become GLONASS
                                    // observations renumbered by minus 37 with channel -99, 1 to
                                    // 32 stay GPS, and the 161 to 197 and 120 to 138 ranges are
                                    // not copied here, since log 43 supplies the BDS part.
                                    List<GlonassObsev> GLOObsData = new List<GlonassObsev>();
                                    List<GpsObsev> GPSObsData = new List<GpsObsev>();
                                    for (int j2 = 0; j2 < Gpsobsdata.Count; j2++)
                                    {
                                        if (Gpsobsdata[j2].Prn >= 38 && Gpsobsdata[j2].Prn <= 61)
                                        {
                                            GlonassObsev GLOiobs = new GlonassObsev();
                                            GLOiobs.Prn = (short)(Gpsobsdata[j2].Prn - 37);
                                            GLOiobs.S1 = Gpsobsdata[j2].S1;
                                            GLOiobs.S2 = Gpsobsdata[j2].S2;
                                            GLOiobs.S5 = Gpsobsdata[j2].S5;
                                            GLOiobs.D1 = Gpsobsdata[j2].D1;
                                            GLOiobs.D2 = Gpsobsdata[j2].D2;
                                            GLOiobs.D5 = Gpsobsdata[j2].D5;
                                            GLOiobs.L1 = Gpsobsdata[j2].L1;
                                            GLOiobs.L2 = Gpsobsdata[j2].L2;
                                            GLOiobs.L5 = Gpsobsdata[j2].L5;
                                            GLOiobs.C1 = Gpsobsdata[j2].C1;
                                            GLOiobs.P1 = Gpsobsdata[j2].P1;
                                            GLOiobs.P2 = Gpsobsdata[j2].P2;
                                            GLOiobs.P5 = Gpsobsdata[j2].P5;
                                            GLOiobs.channel = -99;
                                            GLOObsData.Add(GLOiobs);
                                        }
                                        else if (Gpsobsdata[j2].Prn >= 161 && Gpsobsdata[j2].Prn <= 197)
                                        {
                                            //BDS
                                        }
                                        else if (Gpsobsdata[j2].Prn >= 120 && Gpsobsdata[j2].Prn <= 138)
                                        {
                                            //SBS
                                        }
                                        else if (Gpsobsdata[j2].Prn > 0 && Gpsobsdata[j2].Prn < 33)
                                        {
                                            GPSObsData.Add(Gpsobsdata[j2]);
                                        }

                                    }//for (int j2 = 0; j2 < Gpsobsdata.Count; j2++)

                                    // The epoch time is MsgWeek plus MSGTime converted to seconds,
                                    // so 345600500 ms gives 345600.5 s; GPStime.Equals decides
                                    // whether a pending log 43 half matches.
                                    GPStime time = new GPStime((int)MsgWeek, MSGTime / 1000.0);
                                    bool is_same_data = false;
                                    // When a pending epoch with the same time exists, this log
                                    // fills its GPS and GLONASS parts, queues it in GNSSObservs if
                                    // any of the three counts is positive, and removes it from the
                                    // pending list either way, so an all-empty epoch is discarded.
                                    for (int i = 0; i < GNSSDataTemBuff.Count; i++)
                                    {
                                        if (GNSSDataTemBuff[i].EpochTime.Equals(time))
                                        {
                                            GNSSDataTemBuff[i].Gps = new Observ();
                                            GNSSDataTemBuff[i].Gps.Gpstime = time.Clone();
                                            GNSSDataTemBuff[i].Gps.GpsObsevN = GPSObsData.ToArray();
                                            GNSSDataTemBuff[i].Gps.obsnum = GNSSDataTemBuff[i].Gps.GpsObsevN.Length;
                                            GNSSDataTemBuff[i].Glo = new GloOneObserv();
                                            GNSSDataTemBuff[i].Glo.GlonassObsevN = GLOObsData.ToArray();
                                            GNSSDataTemBuff[i].Glo.obsnum = GLOObsData.Count;
                                            if (GNSSDataTemBuff[i].Gps.obsnum + GNSSDataTemBuff[i].Glo.obsnum + GNSSDataTemBuff[i].Cmp.obsnum > 0)
                                            {
                                                GNSSObservs.Add(GNSSDataTemBuff[i]);
                                                this._bIs_1004Finished = true;
                                            }
                                            GNSSDataTemBuff.RemoveAt(i);
                                            is_same_data = true;
                                            break;//肯定能插入成功的
                                        }
                                    }
                                    // No partner yet: a new epoch holding only the GPS and GLONASS
                                    // parts is parked. Trimming at a count of 3 keeps at most two
                                    // epochs waiting, the oldest being dropped when a third
                                    // arrives.
                                    if (!is_same_data)
                                    {
                                        EpochObserv epoch = new EpochObserv();
                                        epoch.EpochTime = time.Clone();
                                        epoch.Gps = new Observ();
                                        epoch.Gps.Gpstime = time.Clone();
                                        epoch.Gps.GpsObsevN = GPSObsData.ToArray();
                                        epoch.Gps.obsnum = epoch.Gps.GpsObsevN.Length;
                                        epoch.Glo = new GloOneObserv();
                                        epoch.Glo.GlonassObsevN = GLOObsData.ToArray();
                                        epoch.Glo.obsnum = GLOObsData.Count;

                                        GNSSDataTemBuff.Add(epoch);
                                        if (GNSSDataTemBuff.Count >= 3)
                                        {
                                            GNSSDataTemBuff.RemoveAt(0);
                                        }
                                    }
                                }//if (nsat <= 852)


                            }//if (cal_crc == uCrc)CRC if判断结束
                            // Same resume and consume rule as in the log 1047 branch.
                            ipos -= 1;
                            readed = Math.Max(0, ipos - 6);
                        }// if (MsgId == 140 && (Buffer.Length - ipos >= MsgLen + 4)) 结束

                        else if (MsgId == 43 && (Buffer.Length - ipos >= MsgLen + 4))//BDS观测数据 43
                        {
                            UInt64 uCrc = System.BitConverter.ToUInt32(Buffer, ipos + MsgLen);

                            UInt64 cal_crc2 = CalculateBlockCRC32_2((uint)(ipos - hlAD), hlAD + MsgLen, Buffer);

                            UInt64 cal_crc = CalculateBlockCRC32(Buffer, (int)(ipos - hlAD), (int)(hlAD + MsgLen));

                            // Log 43 uses the same in-place CRC as log 140; on a mismatch no
                            // record is read and the resume rule below applies.
                            if (cal_crc == uCrc)//校验后有头的全部数据
                            {
                                List<GpsObsev> Gpsobsdata = new List<GpsObsev>();
                                Gpsobsdata.Clear();
                                for (int i = 0; i < 198; i++)
                                {
                                    GpsObsev GPSobs = new GpsObsev();
                                    Gpsobsdata.Add(GPSobs);
                                }

                                // Unlike log 140, ipos moves past the 4-byte count before the 852
                                // check, so a rejected count resumes scanning at the first record
                                // position.
                                int nsat = System.BitConverter.ToInt16(Buffer, ipos);
                                int msgEnd = ipos + MsgLen;
                                ipos += 4;
                                if (nsat <= 852)
                                {
                                    int i3;
                                    // Records are 44 bytes and ipos advances field by field, so
                                    // the continue statements further down already stand at the
                                    // start of the next record.
                                    for (i3 = 0; (Buffer.Length - ipos >= 44) && (msgEnd - ipos >= 44) && (i3 < nsat); i3++)
                                    {
                                        uint prn;
                                        uint glo_slot;
                                        double phase = 0;
                                        double pseudo;
                                        GpsObsev obsinfo = new GpsObsev();
                                        prn = System.BitConverter.ToUInt16(Buffer, ipos);
                                        ipos += 2;
                                        glo_slot = System.BitConverter.ToUInt16(Buffer, ipos);
                                        ipos += 2;
                                        pseudo = System.BitConverter.ToDouble(Buffer, ipos);
                                        ipos += 8;
                                        // Steps over a 4-byte field between the two doubles; the
                                        // 4-byte step after phase skips another such field.
                                        ipos += 4;
                                        phase = System.BitConverter.ToDouble(Buffer, ipos);
                                        ipos += 8;
                                        // Values beyond ±999999999 are pulled back by that amount
                                        // once, so 1000000123.5 becomes 124.5; values inside the
                                        // range are left as they are.
                                        if (phase > 999999999.0)
                                        {
                                            phase -= 999999999.0;
                                        }
                                        else if (phase < -999999999.0)
                                        {
                                            phase += 999999999.0;
                                        }
                                        ipos += 4;
                                        float dopper = System.BitConverter.ToSingle(Buffer, ipos);//Hz
                                        ipos += 4;
                                        float snr = System.BitConverter.ToSingle(Buffer, ipos);//snr dbHz
                                        ipos += 4;
                                        System.Single lockTime = System.BitConverter.ToSingle(Buffer, ipos);//s
                                        ipos += 4;


                                        Int32 signal_type = System.BitConverter.ToInt32(Buffer, ipos);
                                        ipos += 4;
                                        // Bit 10 clear zeroes phase and bit 12 clear zeroes
                                        // pseudo, the same flag bits log 140 tests in obs_code.
                                        byte pll_lock_flag = (byte)((signal_type & 0x00000400) >> 10);
                                        if (pll_lock_flag == 0)//#pll不稳定
                                        {
                                            phase = 0;
                                        }
                                        byte loss_flag = (byte)((signal_type & 0x00001000) >> 12);
                                        if (loss_flag == 0)
                                        {
                                            pseudo = 0;
                                        }

                                        // Bits 0 to 4 give the signal type, bits 16 to 18 the
                                        // system and bits 21 to 25 the channel field; frq_no 1, 2
                                        // or 5 selects the L1, L2 or L5 group, and -1 skips the
                                        // record.
                                        byte signal_typee = (byte)(signal_type & 0x0000001F);//MEASUREMENT_SIGNAl_TYPE type
                                        int sat_sys = (byte)((signal_type & 0x00070000) >> 16);
                                        int channel_n = (byte)((signal_type & 0x03E00000) >> 21);
                                        int frq_no = -1;

                                        // System 0 maps channels 0, 5/9/17 and 14 as log 140 does;
                                        // system 1 uses the signal type (4 or 11) instead of the
                                        // channel field; system 4 maps channels 0, 17 and 21.
                                        if (sat_sys == 0)
                                        {
                                            if (channel_n == 0)
                                            {
                                                frq_no = 1;
                                            }
                                            else if (channel_n == 5 || channel_n == 9 || channel_n == 17)
                                            {
                                                frq_no = 2;
                                            }
                                            else if (channel_n == 14)
                                            {
                                                frq_no = 5;
                                            }
                                        }
                                        else if (sat_sys == 1)
                                        {
                                            if (signal_typee == 4)
                                            {
                                                frq_no = 1;
                                            }
                                            else if (signal_typee == 11)
                                            {
                                                frq_no = 2;
                                            }
                                        }
                                        else if (sat_sys == 4)
                                        {
                                            if (channel_n == 0)
                                            {
                                                frq_no = 1;
                                            }
                                            else if (channel_n == 17)
                                            {
                                                frq_no = 2;
                                            }
                                            else if (channel_n == 21)
                                            {
                                                frq_no = 5;
                                            }
                                        }
                                        // PRN limits: system 0 needs 1 to 32, system 1 needs 38 to
                                        // 61, system 4 needs 161 to 197; PRNs here already carry
                                        // the +160 offset that log 140 adds itself.
                                        bool prn_is_right = true;
                                        if (prn <= 0)
                                        {
                                            prn_is_right = false;
                                        }
                                        else
                                        {
                                            if (sat_sys == 0)
                                            {
                                                if (prn > 32)
                                                {
                                                    prn_is_right = false;
                                                }
                                            }
                                            else if (sat_sys == 1)
                                            {
                                                if (prn <= 37 || prn >= 62)
                                                {
                                                    prn_is_right = false;
                                                }
                                            }
                                            else if (sat_sys == 4)
                                            {
                                                if (prn <= 160 || prn >= (160 + 38))
                                                {
                                                    prn_is_right = false;
                                                }
                                            }
                                            else
                                            {
                                                prn_is_right = false;
                                            }
                                        }

                                        if (!prn_is_right || frq_no == -1)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            // Slots are indexed by prn itself rather than prn-1;
                                            // with 198 slots the largest accepted prn, 197, still
                                            // fits.
                                            obsinfo = Gpsobsdata[(int)prn];
                                            obsinfo.Prn = (short)prn;
                                            // glo_slot minus 7 is stored as the channel number,
                                            // the same offset log 723 removes from its channel
                                            // field.
                                            obsinfo.channelno = (short)(glo_slot - 7);
                                            if (frq_no == 1)
                                            {
                                                obsinfo.L1 = -phase;
                                                obsinfo.C1 = pseudo;
                                                obsinfo.S1 = snr;
                                                obsinfo.D1 = dopper;
                                            }
                                            else if (frq_no == 2)
                                            {
                                                obsinfo.L2 = -phase;
                                                obsinfo.P2 = pseudo;
                                                obsinfo.S2 = snr;
                                                obsinfo.D2 = dopper;
                                            }
                                            else if (frq_no == 5)
                                            {
                                                obsinfo.L5 = -phase;
                                                obsinfo.P5 = pseudo;
                                                obsinfo.S5 = snr;
                                                obsinfo.D5 = dopper;
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                            Gpsobsdata[(int)prn] = obsinfo;
                                        }




                                    }
                                    // Only slots 161 to 197 become BDS observations, renumbered by
                                    // minus 160 so 161 becomes 1; GPS and GLONASS records decoded
                                    // from this log are not kept, as log 140 supplies those parts.
                                    List<CmpObsev> Cmpobsdata = new List<CmpObsev>();
                                    for (int j2 = 0; j2 < Gpsobsdata.Count; j2++)
                                    {
                                        if (Gpsobsdata[j2].Prn >= 38 && Gpsobsdata[j2].Prn <= 61)
                                        {
                                            //GLONASS
                                        }
                                        else if (Gpsobsdata[j2].Prn >= 161 && Gpsobsdata[j2].Prn <= 197)
                                        { //BDS
                                            CmpObsev GLOiobs = new CmpObsev();
                                            GLOiobs.Prn = (short)(Gpsobsdata[j2].Prn - 160);
                                            GLOiobs.S1 = Gpsobsdata[j2].S1;
                                            GLOiobs.S2 = Gpsobsdata[j2].S2;
                                            GLOiobs.S5 = Gpsobsdata[j2].S5;
                                            GLOiobs.D1 = Gpsobsdata[j2].D1;
                                            GLOiobs.D2 = Gpsobsdata[j2].D2;
                                            GLOiobs.D5 = Gpsobsdata[j2].D5;
                                            GLOiobs.L1 = Gpsobsdata[j2].L1;
                                            GLOiobs.L2 = Gpsobsdata[j2].L2;
                                            GLOiobs.L5 = Gpsobsdata[j2].L5;
                                            GLOiobs.C1 = Gpsobsdata[j2].C1;
                                            GLOiobs.P1 = Gpsobsdata[j2].P1;
                                            GLOiobs.P2 = Gpsobsdata[j2].P2;
                                            GLOiobs.P5 = Gpsobsdata[j2].P5;
                                            Cmpobsdata.Add(GLOiobs);
                                        }
                                        else if (Gpsobsdata[j2].Prn >= 120 && Gpsobsdata[j2].Prn <= 138)
                                        {//SBS
                                        }
                                        else if (Gpsobsdata[j2].Prn > 0)
                                        {//GPS

                                        }
                                    }

                                    // Same epoch time rule as log 140, so the two logs pair only
                                    // when their week and millisecond fields agree.
                                    GPStime time = new GPStime((int)MsgWeek, MSGTime / 1000.0);
                                    bool is_same_data = false;
                                    for (int i = 0; i < GNSSDataTemBuff.Count; i++)
                                    {
                                        if (GNSSDataTemBuff[i].EpochTime.Equals(time))
                                        {
                                            // A pending log 140 epoch gets its BDS part here and
                                            // is published under the same non-empty rule, then
                                            // removed from the pending list either way.
                                            GNSSDataTemBuff[i].Cmp = new CmpOneObserv();
                                            GNSSDataTemBuff[i].Cmp.Gpstime = time.Clone();
                                            GNSSDataTemBuff[i].Cmp.CmpObsevN = Cmpobsdata.ToArray();
                                            GNSSDataTemBuff[i].Cmp.obsnum = GNSSDataTemBuff[i].Cmp.CmpObsevN.Length;
                                            if (GNSSDataTemBuff[i].Gps.obsnum + GNSSDataTemBuff[i].Glo.obsnum + GNSSDataTemBuff[i].Cmp.obsnum > 0)
                                            {
                                                GNSSObservs.Add(GNSSDataTemBuff[i]);
                                                this._bIs_1004Finished = true;
                                            }
                                            GNSSDataTemBuff.RemoveAt(i);
                                            is_same_data = true;
                                            break;//肯定能插入成功的
                                        }
                                    }
                                    if (!is_same_data)
                                    {
                                        // Parks a BDS-only epoch for the matching log 140; as
                                        // there, a third pending epoch evicts the oldest.
                                        EpochObserv epoch = new EpochObserv();
                                        epoch.EpochTime = time.Clone();
                                        epoch.Cmp = new CmpOneObserv();
                                        epoch.Cmp.Gpstime = time.Clone();
                                        epoch.Cmp.CmpObsevN = Cmpobsdata.ToArray();
                                        epoch.Cmp.obsnum = epoch.Cmp.CmpObsevN.Length;
                                        GNSSDataTemBuff.Add(epoch);
                                        if (GNSSDataTemBuff.Count >= 3)
                                        {
                                            GNSSDataTemBuff.RemoveAt(0);
                                        }
                                    }
                                }//if (nsat <= 852)

                            }//if (cal_crc == uCrc)CRC if判断结束

                            // Same resume and consume rule as in the log 1047 branch.
                            ipos -= 1;
                            readed = Math.Max(0, ipos - 6);
                        }//if(MsgId==43&& (Buffer.Length - ipos >= MsgLen + 4)) 结束
                    }

                }//if (Buffer[ipos] == 0xAA && Buffer[ipos + 1] == 0x44 && Buffer[ipos + 2] == 0x12)//log含抬头结束
            }// for (int ipos = 0; ipos < Buffer.Length - 28; ipos++) 结束
            // Bytes beyond readed, including any incomplete log and the last 28 unscanned bytes,
            // stay in listBuffer for the next DecodeStream call.
            return readed;
        }//解算函数结束

        /// <summary>
        /// Sign-extends an 8-bit value held in a ushort to 16 bits: with bit 7 set the upper byte
        /// becomes 0xFF, so 0x80 becomes 0xFF80 and reads as -128 through an Int16 cast. Without
        /// bit 7 the value is left as it is, and upper bits already present are kept.
        /// </summary>
        public static void MACRO_SET_UPPER(ref ushort word_to_set)
        {
            if ((word_to_set & 0x80) != 0)
            {
                word_to_set = (ushort)(word_to_set | 0xFF00);
            }
        }

        /// <summary>
        /// Packs two bytes of the 24x3 word table into a 16-bit value, the first index pair as high
        /// byte and the second as low byte; pairs such as row 11 byte 2 with row 12 byte 0 join
        /// fields that cross word boundaries.
        /// </summary>
        public static void MACRO_MAKE_EPH_WORD(ref ushort e_wd, int w1, int b1, int w2, int b2, byte[,] hex_ephemeris)
        {
            e_wd = (ushort)((hex_ephemeris[w1, b1] << 8) | hex_ephemeris[w2, b2]);
        }

        #region//CRC校验与位操作
        /// <summary>
        /// Computes the CRC table entry for one byte value without a table: eight rounds of
        /// shifting right, XORing the reflected polynomial 0xEDB88320 whenever the bit shifted out
        /// is 1. Input 1 yields 0x77073096.
        /// </summary>
        public static UInt64 CRC32Value_2(int i)
        {
            UInt64 ulPolynomial = 0xEDB88320;
            int j;
            UInt64 ulCRC = (UInt64)i;

            for (j = 8; j > 0; j--)
            {
                if ((ulCRC & 1) == 1)
                    ulCRC = (ulCRC >> 1) ^ ulPolynomial;
                else
                    ulCRC >>= 1;
            }
            return ulCRC;
        }
        /// <summary>
        /// Byte-wise CRC-32 over the first ulCount bytes of uBuffer, starting from 0 with no final
        /// XOR. Each step takes the low byte of the running value XOR the data byte, gets its entry
        /// from CRC32Value_2 and XORs it with the running value shifted right by 8. A count of 0
        /// returns 0, and a count beyond the array throws.
        /// </summary>
        public static UInt64 CalculateBlockCRC32_2(Byte[] uBuffer, UInt64 ulCount)
        {
            UInt64 ulTemp1;
            UInt64 ulTemp2;
            UInt64 ulCRC = 0;

            int index = 0;
            while (ulCount-- != 0)
            {
                ulTemp1 = (ulCRC >> 8) & 0x00FFFFFFL;
                ulTemp2 = CRC32Value_2(((int)ulCRC ^ uBuffer[index++]) & 0xff);
                ulCRC = ulTemp1 ^ ulTemp2;
            }

            return ulCRC;
        }

        /// <summary>
        /// Copies len bytes from start into a scratch array and runs the CRC over it; Decode passes
        /// the sync position and the header-plus-body length.
        /// </summary>
        public static UInt64 CalculateBlockCRC32_2(UInt32 start, UInt32 len, Byte[] buf)
        {
            byte[] cal_buff = new byte[len];
            Array.Copy(buf, start, cal_buff, 0, len);
            return CalculateBlockCRC32_2(cal_buff, len);
        }
        /// <summary>
        /// Same per-byte entry computation as CRC32Value_2, taking a 64-bit argument; used by
        /// CalculateBlockCRC32.
        /// </summary>
        private UInt64 CRC32Value(UInt64 i)
        {
            UInt64 ulPolynomial = 0xEDB88320;
            int j;
            UInt64 ulCRC = i;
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
        /// Same CRC as CalculateBlockCRC32_2, but read in place from stindex for length bytes
        /// instead of copying, so both give equal values for the same bytes.
        /// </summary>
        public UInt64 CalculateBlockCRC32(byte[] bts, int stindex, int length)
        {
            UInt64 ulTemp1;
            UInt64 ulTemp2;
            UInt64 ulCRC = 0;
            int ulCount = length;
            int index = 0;
            while (ulCount-- != 0)
            {
                ulTemp1 = (ulCRC >> 8) & 0x00FFFFFFL;
                ulTemp2 = CRC32Value((ulCRC ^ bts[stindex + index]) & 0xff);
                index++;
                ulCRC = ulTemp1 ^ ulTemp2;
            }
            return ulCRC;
        }
        /// <summary>
        /// Reads bitsLength bits starting at bit bitStart, counting bit 0 as the most significant
        /// bit of data[0]. The covering bytes are packed big-endian, shifted left to discard
        /// leading bits and right to drop trailing ones. For bitStart 43 and length 3: byte 5,
        /// offset 3, one byte; shifts of 59 then 61 leave bits 3 to 5 of data[5] from the top.
        /// Requests past the array end return 0.
        /// </summary>
        public UInt64 GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            int byteStart = bitStart / 8;
            int bitsStart = bitStart % 8;
            int byteCount = (bitsStart + bitsLength + 7) / 8;
            if (byteStart + byteCount > data.Length)
            {
                return 0;
            }
            UInt64 result = 0;
            for (int i = 0; i < byteCount; i++)
            {
                result = (result << 8) | (data[byteStart + i]);
            }
            result = (result << ((64 - byteCount * 8) + bitsStart)) >> (64 - bitsLength);
            return result;
        }
        /// <summary>
        /// Same extraction as GetBitUInt64, followed by sign extension: when the field's top bit is
        /// set, every bit above bitsLength is filled with ones, so an 8-bit field 0xF0 becomes -16.
        /// Out-of-range requests return 0.
        /// </summary>
        public Int64 GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            int byteStart = bitStart / 8;
            int bitsStart = bitStart % 8;
            int byteCount = (bitsStart + bitsLength + 7) / 8;
            if (byteStart + byteCount > data.Length)
            {
                return 0;
            }
            UInt64 tempUint = 0;
            for (int i = 0; i < byteCount; i++)
            {
                tempUint = (tempUint << 8) | data[byteStart + i];
            }
            tempUint = (tempUint << ((64 - byteCount * 8) + bitsStart)) >> (64 - bitsLength);
            UInt64 mask = 1;
            mask <<= (bitsLength - 1);
            mask = tempUint & mask;
            if (mask >= 1)
            {
                mask = 0xFFFFFFFFFFFFFFFF << bitsLength;
                tempUint = tempUint | mask;
            }
            return (Int64)tempUint;
        }

        #endregion

        #region//常量
        public static double FCONST = -4.442807633E-10;
        /// <summary>
        /// Negative powers of two built by repeated division, each name giving the exponent: TWOM11
        /// is 2^-5/64 = 2^-11, TWOM29 is 2^-23/64, and so on down to TWOM55.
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
        /// A quarter of 2^-31, that is 2^-33, used for af0, whose raw sum keeps its two cleared low
        /// bits.
        /// </summary>
        public static double TWOM3125 = .25 * TWOM31;
        /// <summary>
        /// Positive powers 2^11 to 2^16 built by repeated multiplication.
        /// </summary>
        public static double TWOP11 = 2048.0;
        public static double TWOP12 = TWOP11 * 2.0;
        public static double TWOP14 = TWOP12 * 4.0;
        public static double TWOP16 = TWOP14 * 4.0;
        public static double TWOP12_INTEGER = 4096.0;
        public static double TWOP16_INTEGER = 65536.0;
        /// <summary>
        /// π times 2^-31 and π times 2^-43, the scales applied to the angle and angle-rate fields
        /// of log 41.
        /// </summary>
        public static double PITWOM31 = Math.PI * TWOM31;
        public static double PITWOM43 = Math.PI * TWOM43;
        public static double RootGM = 1.9964980540940e7;
        public static double OMEGA = 7.2921151467E-5;     /* rad/s */

        #endregion
    }
}
