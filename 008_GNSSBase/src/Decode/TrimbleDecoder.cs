/*
 * Turns a receiver's binary byte stream into queued GNSS observation epochs, broadcast
 * ephemerides, ionosphere/UTC headers and station positions. Bytes arrive through ParseByteArray
 * or decode and pass one at a time through a two-state parser. OnRxCharPretreat slides an
 * eight-byte window until it finds a valid header; OnRxChar then collects the page payload, checks
 * the checksum and end byte, and hands the packet to OnTrimble0x57 or OnTrimble0x55. Paging
 * counters live in TrimbleData and payload bytes build up in frame across pages and across calls,
 * so a packet may be split between chunks. Each decoded item is appended to a list for its kind
 * and that kind's _bIs_…Finished flag is set; a caller polls the flag and drains the list with the
 * matching Get… method. Ephemeris decoding advances CurNavTime, which record 0x00 observations
 * need for their GPS week and which ParseION uses for the UTC week.
 */
using GNSSBase.BaseCls;
using GNSSBase.Position;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace GNSSBase.Decode
{
    /// <summary>
    /// Holds all parsing state for one byte stream in instance fields (isHead, TrimbleData, frame
    /// and the output lists). Bytes from two interleaved sources fed into one instance would mix
    /// their packets, so each source needs its own instance, and Initialize must run before an
    /// instance is reused for a new stream.
    /// </summary>
    public class TrimbleDecoder
    {
        /// <summary>
        /// Holds the chunk that decode walks; ParseByteArray replaces it with a private copy on
        /// each call. The initial one-byte array only matters if decode runs before any input: one
        /// zero byte then enters the header window and is later slid out, because a header must
        /// start with 2.
        /// </summary>
        public byte[] _data = new byte[1];
        /// <summary>
        /// Counts observation records of types 0x00 and 0x06 as they are decoded, whether or not
        /// they yield an epoch. Both paths reset it to zero once it passes int.MaxValue − 5, so the
        /// increment can never overflow.
        /// </summary>
        public int numpackages = 0;

        private int _datalength = 0;

        private int stindex = 0;//结尾标志

        /// <summary>
        /// Raised whenever an epoch is appended to GNSSObservs by either observation path (record
        /// 0x00 or 0x06). Only GetGNSSEpochdatas and Initialize lower it, so it means that at least
        /// one undrained epoch exists.
        /// </summary>
        public bool _bIs_1004Finished = false;

        /// <summary>
        /// Raised by OnTrimble0x55 when a GPS ephemeris with PRN 1–32 is queued in GPSNavs;
        /// GetGPSNdatas lowers it again.
        /// </summary>
        public bool _bIs_GPSNavFinished = false;

        /// <summary>
        /// Raised when a QZSS ephemeris passes the PRN 1–32 filter and is queued in QZSNavs;
        /// GetQZSNdatas lowers it.
        /// </summary>
        public bool _bIs_QZSNavFinished = false;

        /// <summary>
        /// Raised when a GLONASS ephemeris with prn 1–27 is queued in GLONavs; GetGLONdatas lowers
        /// it.
        /// </summary>
        public bool _bIs_GLONavFinished = false;

        /// <summary>
        /// Raised when a Beidou ephemeris with PRN 1–63 is queued in BeidouNavs; GetCMPNdatas
        /// lowers it.
        /// </summary>
        public bool _bIs_BDSNavFinished = false;

        /// <summary>
        /// Raised when a Galileo ephemeris with PRN 1–36 is queued in GalNavs; GetGALNdatas lowers
        /// it.
        /// </summary>
        public bool _bIs_GALNavFinished = false;

        public bool _bIs_QZSSNavFinished = false;

        /// <summary>
        /// Raised only when a decoded station position passes the range and non-zero checks of
        /// record 0x11; GetStationPosList lowers it.
        /// </summary>
        public bool _bIs_1005Finished = false;

        /// <summary>
        /// Raised for every subtype-3 packet of type 0x55 parsed by ParseION, with no check on the
        /// values; GetIONdatas lowers it.
        /// </summary>
        public bool _bIs_ION_Finished = false;

        /// <summary>
        /// Each element is a new three-element array {x, y, z}, produced by
        /// GeoPosition.ConvertToSpatialPosition from a validated record 0x11 position. The list
        /// only grows until GetStationPosList drains it.
        /// </summary>
        private List<double[]> PosXYZlist = new List<double[]>();
        /// <summary>
        /// Ionosphere/UTC headers from ParseION, in arrival order, waiting for GetIONdatas.
        /// </summary>
        private List<NFileHeader> IONs = new List<NFileHeader>();
        /// <summary>
        /// Decoded epochs in arrival order. A 0x00 record fills only the GPS part and adds an empty
        /// GLONASS container. A 0x06 record fills GPS, GLONASS, Beidou, Galileo, QZSS and SBAS
        /// parts.
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        /// <summary>
        /// GPS and QZSS ephemerides share the NavData type but are kept in separate lists, so each
        /// system has its own flag and getter.
        /// </summary>
        private List<NavData> GPSNavs = new List<NavData>();
        private List<NavData> QZSNavs = new List<NavData>();
        private List<GLONav> GLONavs = new List<GLONav>();
        private List<CMPNav> BeidouNavs = new List<CMPNav>();
        private List<GALNav> GalNavs = new List<GALNav>();
        /// <summary>
        /// Reassigned to a fresh EpochObserv just before each append, so an epoch already handed to
        /// GNSSObservs is never changed through this field afterwards.
        /// </summary>
        private EpochObserv GnssEpoch = new EpochObserv();//写成全局变量备用
        /// <summary>
        /// Latest ephemeris reference time from GPS, QZSS, Beidou or Galileo. It starts at week 0
        /// and is only ever replaced by a later time. While its Week is 0, record 0x00 epochs are
        /// parsed but not queued, and ParseION builds UTC_W from this week.
        /// </summary>
        public GPStime CurNavTime = new GPStime();

        /// <summary>
        /// Set to 1 when any accepted 0x57 or 0x55 header is seen and returned to 0 only by
        /// Initialize. It tells a caller whether recognisable packets have arrived since the last
        /// reset, not whether one is being read right now.
        /// </summary>
        public int decodeState = 0;//0 待解析，1 解析中

        /// <summary>
        /// Bookkeeping for the packet being assembled: the header window, the eight accepted header
        /// bytes, page and byte counters, the running checksum and reply tracking. Replacing it
        /// with a new instance is how the parser abandons a bad or oversized packet.
        /// </summary>
        private TrimbleFormat TrimbleData = new TrimbleFormat();
        /// <summary>
        /// Payload of the current record. Pages of a multi-page 0x57 record are appended at
        /// TrimbleData.countOfFrame, so after the final page the buffer holds the whole record.
        /// Reaching its 8192-byte end resets the parser instead of writing past it.
        /// </summary>
        private byte[] frame = new byte[8192];
        /// <summary>
        /// Staging buffer for record decoding. Indices 0–3 receive the final page's header bytes
        /// 4–7, and all 8192 bytes of frame are copied from index 4, which is why it is exactly
        /// four bytes longer than frame. Every record offset used below is an index into this
        /// buffer.
        /// </summary>
        private byte[] data = new byte[8196];

        /// <summary>
        /// Equals 33,554,431, that is 2^25 − 1. It is added to a decoded pseudorange in record 0x06
        /// when bit 1 of the flag byte after misc is set.
        /// </summary>
        public static double RANGE_OVERFLOW_LIMIT = 3.3554431e+7;
        /// <summary>
        /// Packet types already written to Trace, so each type is logged once for the lifetime of
        /// the instance; Initialize leaves this list untouched.
        /// </summary>
        private List<int> msgType = new List<int>();//记录已知类型

        /// <summary>
        /// Returns the decoder to a fresh state for a new stream by resetting every output list and
        /// flag, CurNavTime, the paging object and the parser state. frame, data, GnssEpoch and
        /// msgType keep their contents; frame and data are overwritten from their start by the next
        /// packet.
        /// </summary>
        public void Initialize()
        {
            numpackages = 0;
            _data = new byte[1];
            _datalength = 0;
            stindex = 0;
            _bIs_1004Finished = false;
            _bIs_GPSNavFinished = false;
            _bIs_QZSNavFinished = false;
            _bIs_GLONavFinished = false;
            _bIs_BDSNavFinished = false;
            _bIs_GALNavFinished = false;
            _bIs_QZSSNavFinished = false;
            _bIs_1005Finished = false;
            _bIs_ION_Finished = false;

            PosXYZlist.Clear();
            IONs.Clear();
            GNSSObservs.Clear();
            GPSNavs.Clear();
            QZSNavs.Clear();
            GLONavs.Clear();
            BeidouNavs.Clear();
            GalNavs.Clear();
            CurNavTime.Clear();

            // A new TrimbleFormat discards any half-received packet and its paging counters, so
            // bytes arriving after Initialize start a clean header search.
            TrimbleData = new TrimbleFormat();
            // With isHead false, the next byte goes to OnRxCharPretreat instead of being taken as
            // payload of the abandoned packet.
            isHead = false;
            decodeState = 0;
        }

        /// <summary>
        /// Drains the ionosphere/UTC headers. The array is built before the list is cleared, so
        /// each header is returned once, in arrival order, and the flag drops together with the
        /// list.
        /// </summary>
        public NFileHeader[] GetIONdatas()
        {
            NFileHeader[] data = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return data;
        }

        /// <summary>
        /// Drains the queued epochs in arrival order and lowers _bIs_1004Finished. A caller that
        /// only checks the flag sees it false until the next epoch is decoded.
        /// </summary>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            EpochObserv[] data = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return data;
        }

        /// <summary>
        /// Drains the GPS ephemerides in arrival order. Entries for the same satellite are not
        /// merged, so the array may hold several entries per PRN.
        /// </summary>
        public NavData[] GetGPSNdatas()
        {
            NavData[] data = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return data;
        }

        /// <summary>
        /// Drains the QZSS ephemerides, already filtered to PRN 1–32, and lowers their flag.
        /// </summary>
        public NavData[] GetQZSNdatas()
        {
            NavData[] data = QZSNavs.ToArray();
            QZSNavs.Clear();
            _bIs_QZSNavFinished = false;
            return data;
        }

        /// <summary>
        /// Drains the GLONASS ephemerides built by ParseGloNav and lowers their flag.
        /// </summary>
        public GLONav[] GetGLONdatas()
        {
            GLONav[] data = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return data;
        }

        /// <summary>
        /// Drains the Beidou ephemerides, whose times OnTrimble0x55 has already shifted and
        /// wrapped, and lowers their flag.
        /// </summary>
        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] data = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            _bIs_BDSNavFinished = false;
            return data;
        }


        /// <summary>
        /// Drains the Galileo ephemerides, with URA already converted to dSatPrec, and lowers their
        /// flag.
        /// </summary>
        public GALNav[] GetGALNdatas()
        {
            GALNav[] data = GalNavs.ToArray();
            GalNavs.Clear();
            _bIs_GALNavFinished = false;
            return data;
        }

        /// <summary>
        /// Returns a new list holding the queued position arrays and then empties the field, so
        /// later decoding cannot add to the list the caller received.
        /// </summary>
        public List<double[]> GetStationPosList()
        {
            List<double[]> data = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return data;
        }

        /// <summary>
        /// Copies length bytes starting at start into a new array, so the caller may reuse ReadByts
        /// at once, then decodes the copy. Array.Copy throws if start or length fall outside
        /// ReadByts. A length of 0 decodes nothing and leaves the parser state unchanged.
        /// </summary>
        public void ParseByteArray(byte[] ReadByts, int start, int length)
        {
            byte[] incomingByte = new byte[length];
            Array.Copy(ReadByts, start, incomingByte, 0, length);
            _data = incomingByte;
            decode();
        }

        /// <summary>
        /// Feeds every byte of _data through the parser. Each handler's return value becomes
        /// isHead, which picks the handler for the next byte: false means searching for a header,
        /// true means reading a page body. Because isHead, TrimbleData and frame persist between
        /// calls, a packet split across chunks is completed by a later call.
        /// </summary>
        public void decode()
        {
            for (int i = 0; i < _data.Length; i++)
            {
                if (!isHead)
                {
                    isHead = OnRxCharPretreat(_data[i]);//首格式解析
                }
                else
                {
                    isHead = OnRxChar(_data[i]);
                }
            }
        }

        /// <summary>
        /// True while the body, checksum and end byte of an accepted page are being read; false
        /// while the header window is being searched. Only decode and Initialize write it.
        /// </summary>
        bool isHead = false;
        /// <summary>
        /// Header search using an eight-byte sliding window kept in headArray. A full window is
        /// accepted only if byte 0 is 2 and byte 2 is either 0x55 or 0x57 with record byte 4 equal
        /// to 0x00, 0x06 or 0x07. Any other window loses its oldest byte and waits for one more, so
        /// the search resynchronises one position at a time inside corrupt data. Returns true when
        /// the following bytes are page payload.
        /// </summary>
        private bool OnRxCharPretreat(byte ch)
        {
            TrimbleData.headArray.Add((int)ch);

            if (TrimbleData.headArray.Count >= 8)
            {
                if ((int)TrimbleData.headArray[0] == 2)//是否为有效起点
                {
                    for (int i = 0; i < 8; ++i)
                    {
                        TrimbleData.queueArray[i] = (int)TrimbleData.headArray[i];
                    }
                    // The checksum starts as the sum of header bytes 1–7. OnRxChar adds each
                    // payload byte and compares the low eight bits with the byte after the
                    // payload. Example: header bytes 1–7 summing to 0x1F0 plus payload bytes
                    // summing to 0x25 give 0x215, so the checksum byte must be 0x15.
                    TrimbleData.checksum = 0;
                    for (int i = 1; i < 8; ++i)
                    {
                        TrimbleData.checksum += TrimbleData.queueArray[i];
                    }
                    if (TrimbleData.queueArray[2] == 0x57)
                    {
                        decodeState = 1; //收到数据开始解析
                        // The length byte also counts header bytes 4–7, which are already
                        // consumed, so length − 4 payload bytes remain on this page. A length of
                        // 0x64 leaves 96 bytes.
                        TrimbleData.lengthOfPage = TrimbleData.queueArray[3] - 4;

                        if (TrimbleData.queueArray[4] == 0x00)//0x57 0x00
                        {
                            // Byte 5 packs the page numbers, with the current page in the high
                            // nibble and the total in the low nibble; 0x23 means page 2 of 3. Page
                            // 1 restarts frame at offset 0, and later pages append after the
                            // previous page's bytes.
                            TrimbleData.totalPage = TrimbleData.queueArray[5] & 0x0F;
                            TrimbleData.currentPage = (TrimbleData.queueArray[5] & 0xF0) >> 4;
                            if (TrimbleData.currentPage == 1)
                            {
                                TrimbleData.countOfFrame = 0;
                                TrimbleData.lengthOfFrame = 0;
                            }
                            // lengthOfFrame totals the payload over all pages of the record.
                            // countOfPage restarts at 0 because OnRxChar measures progress within
                            // the current page only.
                            TrimbleData.lengthOfFrame += TrimbleData.lengthOfPage;
                            TrimbleData.countOfPage = 0;
                            return true;
                        }
                        else if (TrimbleData.queueArray[4] == 0x06)
                        {
                            // Record 0x06 can exceed the 15 pages a nibble can express, so it is
                            // tracked by reply number (byte 6) and by 15-page blocks. A reply
                            // number different from the one being assembled means a new record, so
                            // every paging counter is cleared and rt27reply becomes −1, which no
                            // byte can equal. A record first seen after its page 1 is therefore
                            // rejected until a page 1 arrives.
                            if (TrimbleData.rt27reply != TrimbleData.queueArray[6])
                            {
                                TrimbleData.totalPage = 0;
                                TrimbleData.currentPage = 0;
                                TrimbleData.reply = 0;
                                TrimbleData.countOfPage = 0;
                                TrimbleData.countOfFrame = 0;
                                TrimbleData.lengthOfFrame = 0;
                                TrimbleData.pageCount = 0;
                                TrimbleData.rt27totalpagesblock = 1;
                                TrimbleData.rt27currentpageblock = 0;
                                TrimbleData.rt27replycount = 0;
                                TrimbleData.rt27reply = -1;
                            }

                            TrimbleData.totalPage = TrimbleData.queueArray[5] & 0x0F;
                            TrimbleData.currentPage = (TrimbleData.queueArray[5] & 0xF0) >> 4;
                            // Page 1 with nothing counted yet opens the record: frame restarts and
                            // the reply number is remembered. A nibble page greater than
                            // rt27replycount + 1 means an earlier page was missed. The window then
                            // slides one byte and the header search continues, so no page is
                            // appended out of order.
                            if (TrimbleData.currentPage == 1 && TrimbleData.rt27replycount == 0)
                            {
                                TrimbleData.countOfFrame = 0;
                                TrimbleData.lengthOfFrame = 0;
                                TrimbleData.rt27reply = TrimbleData.queueArray[6];
                            }
                            else if (TrimbleData.currentPage > (TrimbleData.rt27replycount + 1))
                            {
                                TrimbleData.headArray.RemoveAt(0);
                                return false;
                            }
                            // Counts the pages accepted for this reply over all blocks; the gap
                            // test above compares against it.
                            TrimbleData.rt27replycount++;
                            // Byte 7 gives the number of 15-page blocks the record spans: 0x00,
                            // 0x04, 0x08 and 0x0C mean 1, 2, 3 and 4. Any other value keeps the
                            // block count from the previous page.
                            if (TrimbleData.queueArray[7] == 0x00)
                            {
                                TrimbleData.rt27totalpagesblock = 1;
                            }
                            else if (TrimbleData.queueArray[7] == 0x04)
                            {
                                TrimbleData.rt27totalpagesblock = 2;
                            }
                            else if (TrimbleData.queueArray[7] == 0x08)
                            {
                                TrimbleData.rt27totalpagesblock = 3;
                            }
                            else if (TrimbleData.queueArray[7] == 0x0C)
                            {
                                TrimbleData.rt27totalpagesblock = 4;
                            }

                            // Each nibble page of 1 opens another 15-page block. A block number
                            // beyond the announced count cannot belong to this record, so the page
                            // is rejected by sliding the window.
                            if (TrimbleData.currentPage == 1)
                            {
                                TrimbleData.rt27currentpageblock++;
                            }


                            if (TrimbleData.rt27currentpageblock > TrimbleData.rt27totalpagesblock)
                            {
                                TrimbleData.headArray.RemoveAt(0);
                                return false;
                            }
                            else if (TrimbleData.rt27currentpageblock == TrimbleData.rt27totalpagesblock)
                            {
                                // Converts nibble page numbers into absolute ones. In the last
                                // block, 15 pages are added for each earlier block. In an earlier
                                // block the total is set to 15 × blocks, a ceiling that keeps
                                // currentPage below totalPage so OnTrimble0x57 does not decode
                                // early. Example: block 2 of 2 with byte 5 = 0x35 gives page 3+15
                                // = 18 of 5+15 = 20; block 1 of 2 with page 4 gives page 4 of 30.
                                TrimbleData.totalPage += TrimbleData.rt27currentpageblock * 15 - 15;
                                TrimbleData.currentPage += TrimbleData.rt27currentpageblock * 15 - 15;
                            }
                            else
                            {
                                TrimbleData.totalPage = TrimbleData.rt27totalpagesblock * 15;
                                TrimbleData.currentPage += TrimbleData.rt27currentpageblock * 15 - 15;
                            }

                            // Once the final page of the final block is accepted, the block and
                            // page counters return to zero, so the next reply starts again from
                            // block 1.
                            if (TrimbleData.rt27currentpageblock == TrimbleData.rt27totalpagesblock && TrimbleData.currentPage == TrimbleData.totalPage)
                            {
                                TrimbleData.rt27currentpageblock = 0;
                                TrimbleData.rt27replycount = 0;
                            }
                            // Same per-page bookkeeping as record 0x00: add this page's payload
                            // length and restart the in-page counter.
                            TrimbleData.lengthOfFrame += TrimbleData.lengthOfPage;
                            TrimbleData.countOfPage = 0;
                            return true;
                        }
                        else if (TrimbleData.queueArray[4] == 0x07)
                        {
                            // Record 0x07 uses the single-block paging of record 0x00, without
                            // reply-number tracking.
                            TrimbleData.totalPage = TrimbleData.queueArray[5] & 0x0F;
                            TrimbleData.currentPage = (TrimbleData.queueArray[5] & 0xF0) >> 4;
                            if (TrimbleData.currentPage == 1)
                            {
                                TrimbleData.countOfFrame = 0;
                                TrimbleData.lengthOfFrame = 0;
                            }
                            TrimbleData.lengthOfFrame += TrimbleData.lengthOfPage;
                            TrimbleData.countOfPage = 0;
                            return true;
                        }
                    }
                    else if (TrimbleData.queueArray[2] == 0x55)
                    {
                        // For 0x55 packets, header bytes 4–7 are already payload, so they go to
                        // frame[0..3] and both counters start at 4. The length byte covers the
                        // whole payload, which is read as one page. Example: a length of 0x20
                        // leaves 28 more payload bytes to read.
                        decodeState = 1; //收到数据开始解析
                        frame[0] = (byte)TrimbleData.queueArray[4];
                        frame[1] = (byte)TrimbleData.queueArray[5];
                        frame[2] = (byte)TrimbleData.queueArray[6];
                        frame[3] = (byte)TrimbleData.queueArray[7];
                        TrimbleData.lengthOfPage = TrimbleData.queueArray[3];
                        TrimbleData.lengthOfFrame = TrimbleData.lengthOfPage;
                        TrimbleData.totalPage = 1;
                        TrimbleData.currentPage = 1;
                        TrimbleData.countOfFrame = 4;
                        TrimbleData.countOfPage = 4;
                        return true;
                    }
                }
                // Reached for a full window that is not an accepted header: a wrong start byte, an
                // unknown packet type, or a 0x57 packet with another record byte. Dropping the
                // oldest byte moves the window one position along.
                TrimbleData.headArray.RemoveAt(0);
            }
            return false;
        }
        /// <summary>
        /// Reads one page after its header, choosing the step by countOfPage. Below lengthOfPage
        /// the byte is payload; equal to it, the byte is the checksum; one more, the byte must be
        /// the end marker 0x03. Returns true while more bytes of this page are expected, and false
        /// once the page is finished or rejected, which sends the next byte back to header search.
        /// </summary>
        private bool OnRxChar(byte ch)
        {
            if (TrimbleData.countOfPage < TrimbleData.lengthOfPage)
            {
                TrimbleData.checksum += ch;
                // frame is full, which only a long multi-page record can cause. The whole record
                // is discarded with a fresh TrimbleFormat, and the header window restarts empty.
                if (TrimbleData.countOfFrame >= frame.Length)
                {
                    TrimbleData = new TrimbleFormat();
                    TrimbleData.headArray.Clear();
                    return false;
                }
                // countOfFrame is not reset between pages of one record, so page 2's bytes follow
                // page 1's in frame.
                frame[TrimbleData.countOfFrame++] = ch;
                TrimbleData.countOfPage += 1;
                return true;
            }
            if (TrimbleData.countOfPage == TrimbleData.lengthOfPage)
            {
                // Only the low eight bits of the running sum are compared. A mismatch discards the
                // page and the paging state of the whole record, so a multi-page record with one
                // corrupt page is lost entirely.
                if (ch != (TrimbleData.checksum % 0x100))
                {
                    TrimbleData = new TrimbleFormat();
                    return false;
                }
                // Moves to the end-marker state; the next byte must be 0x03.
                TrimbleData.countOfPage += 1;
                return true;
            }
            if (TrimbleData.countOfPage == TrimbleData.lengthOfPage + 1)
            {
                // The page is dispatched only when the end marker is 0x03. With any other byte it
                // is dropped, but TrimbleData's paging counters stay, so the next page of a
                // multi-page record can still follow. In both cases headArray is emptied for a
                // fresh header search.
                if (ch == 0x03)
                {
                    if (!msgType.Contains(TrimbleData.queueArray[2]))
                    {
                        Trace.WriteLine("Decode trimble msg, ID: " + TrimbleData.queueArray[2]);
                        msgType.Add(TrimbleData.queueArray[2]);
                    }
                    // The handlers run after every complete page; for multi-page records
                    // OnTrimble0x57 itself waits for the final page.
                    switch (TrimbleData.queueArray[2])
                    {
                        case 0x55:
                            OnTrimble0x55();
                            break;
                        case 0x57:
                            OnTrimble0x57();
                            break;
                    }
                }
                TrimbleData.headArray.Clear();
            }
            else if (TrimbleData.countOfPage > TrimbleData.lengthOfPage + 1)
            {
                // A countOfPage beyond the end-marker position resets the parser.
                TrimbleData = new TrimbleFormat();
                return false;
            }
            return false;
        }

        /// <summary>
        /// Copies N bytes ending at soure[end] into dest in reverse order, from dest[0] =
        /// soure[end] down to dest[N−1] = soure[end−N+1]. This reads each field most-significant
        /// byte first and gives the least-significant-first order that BitConverter expects on
        /// little-endian machines. Example: N = 2, end = 6, data[5] = 0x01 and data[6] = 0x02 give
        /// dest {0x02, 0x01}, read as 0x0102 = 258. Callers pass the index of a field's last byte;
        /// end must be at least N − 1 and below soure.Length.
        /// </summary>
        public void MyCopy(byte[] soure, byte[] dest, int N, int end)
        {
            for (int i = 0; i < N; i++)
            {
                dest[i] = soure[end - i];
            }
        }

        /// <summary>
        /// Runs after each complete 0x57 page, counts pages and decodes only on the final page
        /// (currentPage equals totalPage). Only then does frame hold the whole record. The dispatch
        /// byte and the four bytes copied into data[0..3] come from the final page's header.
        /// </summary>
        protected void OnTrimble0x57()//rt27 data
        {
            {
                if (TrimbleData.currentPage == 0x01)
                {
                    TrimbleData.pageCount = 1;
                    TrimbleData.reply = TrimbleData.queueArray[6];
                }
                else
                {
                    TrimbleData.pageCount++;
                }
                // Earlier pages only sit in frame; the final page triggers decoding.
                if (TrimbleData.currentPage == TrimbleData.totalPage)
                {
                    TrimbleData.pageCount = 0;
                    // A final page whose reply number differs from the one recorded at page 1 is
                    // not decoded.
                    if (TrimbleData.reply == TrimbleData.queueArray[6])
                    {
                        // Dispatches on the record byte, header byte 4 of the final page.
                        switch (TrimbleData.queueArray[4])//帧标记
                        {
                            case 0x11: //1005
                                {
                                    // Three big-endian doubles follow the header copy, at
                                    // data[4..11], data[12..19] and data[20..27]. Each MyCopy end
                                    // index (11, 19, 27) is the last byte of its field. The first
                                    // two are checked against π/2 and π, the third against 20000,
                                    // and then handed to GeoPosition.
                                    double[] stationPos = new double[3];
                                    data[0] = (byte)TrimbleData.queueArray[4];
                                    data[1] = (byte)TrimbleData.queueArray[5];
                                    data[2] = (byte)TrimbleData.queueArray[6];
                                    data[3] = (byte)TrimbleData.queueArray[7];
                                    frame.CopyTo(data, 4);//从第四个位置开始拷贝数据

                                    int curtemp = 3;
                                    curtemp += 8;
                                    byte[] temp1 = new byte[8];
                                    byte[] soure = data;
                                    byte[] dest = temp1;
                                    int N = 8;
                                    int end = curtemp;
                                    MyCopy(soure, dest, N, end);
                                    stationPos[0] = BitConverter.ToDouble(temp1, 0);
                                    curtemp += 8;
                                    MyCopy(data, temp1, 8, curtemp);
                                    stationPos[1] = BitConverter.ToDouble(temp1, 0);
                                    curtemp += 8;
                                    MyCopy(data, temp1, 8, curtemp);
                                    stationPos[2] = BitConverter.ToDouble(temp1, 0);

                                    // Rejects a triple outside |first| ≤ π/2, |second| ≤ π and
                                    // |third| ≤ 20000. It also rejects an all-zero triple (every
                                    // component below 1e−20), so an empty record never queues a
                                    // position.
                                    bool bvalid = true;
                                    if (Math.Abs(stationPos[0]) > Math.PI / 2 || Math.Abs(stationPos[1]) > Math.PI || Math.Abs(stationPos[2]) > 20000)
                                        bvalid = false;
                                    else if (Math.Abs(stationPos[0]) < 1e-20 && Math.Abs(stationPos[1]) < 1e-20 && Math.Abs(stationPos[2]) < 1e-20)
                                        bvalid = false;

                                    if (bvalid)
                                    {
                                        GeoPosition gp = new GeoPosition(stationPos[0], stationPos[1], stationPos[2]);
                                        SpatialPosition sp = gp.ConvertToSpatialPosition();
                                        PosXYZlist.Add(new double[] { sp.x, sp.y, sp.z });
                                        _bIs_1005Finished = true;
                                    }
                                }
                                break;
                            case 0x00://1004 //gnss载波相位测量数据
                                {
                                    // Counted before any validity check, so records that yield no
                                    // epoch are counted too.
                                    numpackages += 1;
                                    if (numpackages > int.MaxValue - 5)
                                        numpackages = 0;
                                    // data[0..3] receive header bytes 4–7 of the final page:
                                    // data[0] the record type, data[1] the page byte, data[2] the
                                    // reply number and data[3] the flag byte tested below. frame
                                    // then starts at data[4].
                                    data[0] = (byte)TrimbleData.queueArray[4];
                                    data[1] = (byte)TrimbleData.queueArray[5];
                                    data[2] = (byte)TrimbleData.queueArray[6];
                                    data[3] = (byte)TrimbleData.queueArray[7];
                                    frame.CopyTo(data, 4);//从第四个位置开始拷贝数据

                                    byte[] temp1 = new byte[8];
                                    byte[] temp2 = new byte[6];
                                    byte[] temp3 = new byte[4];
                                    byte[] temp4 = new byte[2];
                                    int curposN = 4;
                                    byte ch = data[curposN];
                                    // Bit 0 of data[3] chooses between two per-satellite layouts.
                                    // Set, it means compact fields with a one-byte SNR and a float
                                    // Doppler; clear, it means 8-byte doubles throughout. Bit 1
                                    // adds trailing extra bytes per satellite in either layout.
                                    if ((data[3] & 0x01) == 1)//DBEN + ex_info mode
                                    {
                                        #region 0x0200 卫星1004 数据解析

                                        // Epoch header of this layout: data[4..11] is a double in
                                        // milliseconds, divided by 1000 into seconds of week, and
                                        // data[12..19] is a second double. data[20] is the
                                        // satellite count, and satellite blocks begin at index 21.
                                        MyCopy(data, temp1, 8, 11);
                                        double obs_gpssecond = BitConverter.ToDouble(temp1, 0) / 1000.0;

                                        MyCopy(data, temp1, 8, 19);
                                        double obstime = (BitConverter.ToDouble(temp1, 0) / 1000.0);

                                        int numsys = data[20];

                                        List<GpsObsev> GpsObsList = new List<GpsObsev>();
                                        GpsObsList.Clear();
                                        int curnum = 4;
                                        curnum += 17;
                                        // Walks numsys satellite blocks laid back to back. In the
                                        // header part the cursor points at the next unread byte.
                                        // From the Int16 field onward it points at the last byte
                                        // consumed, and each field is read by advancing by its
                                        // width and reverse-copying back from there. The final
                                        // curnum += 1 restores "next unread" for the next
                                        // satellite.
                                        for (int i = 0; i < numsys; i++)
                                        {
                                            // The remainder by 33 keeps the stored PRN within 0–32
                                            // whatever the byte holds; for example 35 becomes 2.
                                            int prn = data[curnum] % 33;
                                            curnum++;

                                            byte flags = data[curnum];//1.p2,2.p1
                                            curnum++;
                                            byte a1 = data[curnum];
                                            curnum++;
                                            byte a2 = data[curnum];
                                            // Advancing by 2 lands on the second byte of the
                                            // two-byte field after a2, so MyCopy(…, 2, curnum)
                                            // reads exactly that field; for the first satellite
                                            // these are bytes 25–26.
                                            curnum += 2;
                                            MyCopy(data, temp4, 2, curnum);
                                            Int16 msdelta21 = BitConverter.ToInt16(temp4, 0);


                                            double S1 = 0;
                                            double C1 = 0;
                                            double L1 = 0;
                                            double D1 = 0;


                                            GpsObsev obsev = new GpsObsev();
                                            obsev.Prn = (short)prn;

                                            // Flags bit 6 marks a 21-byte L1 block: an SNR byte in
                                            // quarter steps (180 gives 45.0), an 8-byte
                                            // pseudorange, an 8-byte phase stored negated and a
                                            // 4-byte float Doppler. For the first satellite these
                                            // sit at 27, 28–35, 36–43 and 44–47.
                                            if (((flags >> 6) & 0x01) == 1)
                                            {
                                                curnum += 1;
                                                S1 = data[curnum] / 4.0;
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                C1 = BitConverter.ToDouble(temp1, 0);
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                L1 = BitConverter.ToDouble(temp1, 0);
                                                curnum += 4;
                                                MyCopy(data, temp3, 4, curnum);
                                                D1 = BitConverter.ToSingle(temp3, 0);
                                                obsev.C1 = C1;
                                                obsev.D1 = D1;
                                                obsev.L1 = -L1;
                                                obsev.S1 = S1;
                                            }
                                            // Flags bit 0 marks a 13-byte L2 block: an SNR byte,
                                            // an 8-byte phase stored negated, and a 4-byte float
                                            // offset added to C1 to form P2. C1 comes from this
                                            // satellite's L1 block, so without that block P2 holds
                                            // the bare offset.
                                            if ((flags & 0x01) == 1)
                                            {
                                                curnum += 1;
                                                double S2 = data[curnum] / 4.0;
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                double DPR2 = BitConverter.ToDouble(temp1, 0);
                                                curnum += 4;
                                                MyCopy(data, temp3, 4, curnum);
                                                double dT_P2_P1 = BitConverter.ToSingle(temp3, 0);

                                                double P2 = dT_P2_P1 + C1;

                                                obsev.S2 = S2;
                                                obsev.P2 = P2;
                                                obsev.L2 = -DPR2;
                                            }
                                            // Bit 1 of data[3] adds three extra bytes per
                                            // satellite, which are skipped. The following +1 then
                                            // moves the cursor from the last consumed byte to the
                                            // next satellite's PRN byte.
                                            if (((data[3] & 0x02) >> 1) == 1)//(ex_info)
                                            {
                                                curnum = curnum + 3;
                                            }
                                            curnum += 1;
                                            GpsObsList.Add(obsev);
                                        }
                                        Observ obsGNSS = new Observ();
                                        GPStime topochrone = new GPStime();

                                        // The record carries only seconds of week, so the week is
                                        // taken from CurNavTime. Before any ephemeris has been
                                        // seen, CurNavTime.Week is 0 and the epoch is dropped here
                                        // even though its bytes were fully parsed.
                                        topochrone.Week = 0;
                                        if (CurNavTime.Week > 0)
                                        {
                                            // A difference of more than half a week (302400 s)
                                            // means the two times lie on opposite sides of a week
                                            // boundary. Example: ephemeris at week 2200 second 10
                                            // and observation second 604790 differ by 604780 >
                                            // 302400, so the observation goes to week 2199. The
                                            // mirrored case adds a week.
                                            if ((obs_gpssecond - CurNavTime.Second) > 302400)
                                            {
                                                topochrone.Week = CurNavTime.Week - 1;
                                            }
                                            else if ((obs_gpssecond - CurNavTime.Second) < -302400)
                                            {
                                                topochrone.Week = CurNavTime.Week + 1;
                                            }
                                            else
                                            {
                                                topochrone.Week = CurNavTime.Week;
                                            }

                                            topochrone.Second = obs_gpssecond;
                                            obsGNSS.Gpstime = topochrone;
                                            obsGNSS.GpsObsevN = GpsObsList.ToArray();
                                            obsGNSS.obsnum = obsGNSS.GpsObsevN.Length;
                                            // An epoch with no satellites is not queued. The
                                            // GLONASS part is an empty container because this
                                            // record fills GPS observations only.
                                            if (obsGNSS.GpsObsevN.Length != 0)
                                            {
                                                GnssEpoch = new EpochObserv();
                                                GnssEpoch.EpochTime = obsGNSS.Gpstime.Clone();
                                                GnssEpoch.Gps = obsGNSS;
                                                GnssEpoch.Glo = new GloOneObserv();
                                                GNSSObservs.Add(GnssEpoch);
                                                _bIs_1004Finished = true;
                                            }
                                        }
                                        #endregion
                                    }
                                    else if ((data[3] & 0x01) == 0)//0x2000 卫星1004 数据解析
                                    {
                                        // Same epoch header as the other layout: time at 4–11, a
                                        // second double at 12–19, the count at 20 and the first
                                        // satellite at 21.
                                        MyCopy(data, temp1, 8, 11);
                                        double obs_gpssecond = BitConverter.ToDouble(temp1, 0) / 1000.0;
                                        MyCopy(data, temp1, 8, 19);
                                        double obstime = (BitConverter.ToDouble(temp1, 0) / 1000.0);
                                        int numsys = data[20];

                                        List<GpsObsev> GpsObsList = new List<GpsObsev>();
                                        GpsObsList.Clear();
                                        int curnum = 4;
                                        curnum += 17;
                                        for (int i = 0; i < numsys; i++)
                                        {
                                            // The per-satellite header here is eight bytes: PRN,
                                            // flags, two single bytes and two two-byte fields
                                            // (bytes 21–28 for the first satellite). That is two
                                            // bytes longer than in the other layout.
                                            int prn = data[curnum] % 33;
                                            curnum++;
                                            byte flags = data[curnum];//1.p2,2.p1
                                            curnum++;
                                            byte a1 = data[curnum];
                                            curnum++;
                                            byte a2 = data[curnum];
                                            curnum += 2;
                                            MyCopy(data, temp4, 2, curnum);
                                            Int16 msdelta21 = BitConverter.ToInt16(temp4, 0);
                                            curnum += 2;
                                            MyCopy(data, temp4, 2, curnum);
                                            UInt16 DTRCV1 = BitConverter.ToUInt16(temp4, 0);

                                            GpsObsev obsev = new GpsObsev();
                                            obsev.Prn = (short)prn;
                                            double C1 = 0;

                                            // The L1 block is five 8-byte doubles (40 bytes), the
                                            // first four filling S1, C1, L1 (negated) and D1. For
                                            // the first satellite they occupy bytes 29–68.
                                            if (((flags >> 6) & 0x01) == 1)
                                            {
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                double Power = BitConverter.ToDouble(temp1, 0);
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                C1 = BitConverter.ToDouble(temp1, 0);
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                double L1 = BitConverter.ToDouble(temp1, 0);
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                double DPR1 = BitConverter.ToDouble(temp1, 0);
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                double SNR1 = BitConverter.ToDouble(temp1, 0);
                                                obsev.C1 = C1;
                                                obsev.D1 = DPR1;
                                                obsev.L1 = -L1;
                                                obsev.S1 = Power;
                                            }
                                            // The L2 block is three 8-byte doubles: S2, the phase
                                            // stored negated as L2, and an offset added to C1 to
                                            // give P2.
                                            if ((flags & 0x01) == 1)
                                            {
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                double Power = BitConverter.ToDouble(temp1, 0);
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                double DPR2 = BitConverter.ToDouble(temp1, 0);
                                                curnum += 8;
                                                MyCopy(data, temp1, 8, curnum);
                                                double dT_P2_P1 = BitConverter.ToDouble(temp1, 0);
                                                dT_P2_P1 += C1;

                                                obsev.S2 = Power;
                                                obsev.P2 = dT_P2_P1;
                                                obsev.L2 = -DPR2; ;
                                            }
                                            // Bit 1 of data[3] adds four single bytes per
                                            // satellite, read in order; the following +1 moves to
                                            // the next satellite.
                                            if (((data[3] & 0x02) >> 1) == 1)//(ex_info)
                                            {
                                                curnum += 1;
                                                byte res2L2 = data[curnum];
                                                curnum += 1;
                                                byte err2L1 = data[curnum];
                                                curnum += 1;
                                                byte err2L2 = data[curnum];
                                                curnum += 1;
                                                byte var2L2 = data[curnum];
                                            }
                                            curnum += 1;
                                            GpsObsList.Add(obsev);
                                        }
                                        Observ obsGNSS = new Observ();
                                        GPStime topochrone = new GPStime();

                                        topochrone.Week = 0;
                                        // Same week choice and drop rule as the other layout.
                                        if (CurNavTime.Week > 0)
                                        {
                                            //周跳
                                            if ((obs_gpssecond - CurNavTime.Second) > 302400)
                                            {
                                                topochrone.Week = CurNavTime.Week - 1;
                                            }
                                            else if ((obs_gpssecond - CurNavTime.Second) < -302400)
                                            {
                                                topochrone.Week = CurNavTime.Week + 1;
                                            }
                                            else
                                            {
                                                topochrone.Week = CurNavTime.Week;
                                            }
                                            topochrone.Second = obs_gpssecond;

                                            obsGNSS.Gpstime = topochrone;
                                            obsGNSS.GpsObsevN = GpsObsList.ToArray();
                                            obsGNSS.obsnum = obsGNSS.GpsObsevN.Length;
                                            if (obsGNSS.GpsObsevN.Length != 0)
                                            {
                                                GnssEpoch = new EpochObserv();
                                                GnssEpoch.EpochTime = obsGNSS.Gpstime.Clone();
                                                GnssEpoch.Gps = obsGNSS;
                                                GnssEpoch.Glo = new GloOneObserv();
                                                GNSSObservs.Add(GnssEpoch);
                                                _bIs_1004Finished = true;
                                            }
                                        }
                                    }
                                    break;
                                }
                            // Multi-constellation record. Measurements go into MGNSSObsList, or
                            // into GalileoObs for constellation 3, indexed by satellite slot.
                            // Satellite numbers are remapped so that one numeric range identifies
                            // each system, and at the end the slots are split into per-system
                            // containers of one epoch.
                            case 0x06:
                                {
                                    numpackages += 1;
                                    if (numpackages > int.MaxValue - 5)
                                        numpackages = 0;
                                    data[0] = (byte)TrimbleData.queueArray[4];
                                    data[1] = (byte)TrimbleData.queueArray[5];
                                    data[2] = (byte)TrimbleData.queueArray[6];
                                    data[3] = (byte)TrimbleData.queueArray[7];
                                    frame.CopyTo(data, 4);//从第四个位置开始拷贝数据

                                    byte[] temp1 = new byte[8];//8位
                                    byte[] temp2 = new byte[6];
                                    byte[] temp3 = new byte[4];	//4位
                                    byte[] temp4 = new byte[2];

                                    // data[4], the first payload byte, is a header length. Every
                                    // later position is curnum + curnumC, with curnumC starting at
                                    // 4, so offsets are counted from data[4]. With data[4] = 12
                                    // the first satellite block starts at data[16], just after the
                                    // flag byte at data[15].
                                    int curnum = data[4]; //系统
                                    // Fixed header fields: the week in bytes 5–6 and the time of
                                    // week as a 32-bit millisecond count in bytes 7–10; for
                                    // example 345600500 gives 345600.5 s.
                                    MyCopy(data, temp4, 2, 6);
                                    int week = BitConverter.ToInt16(temp4, 0);
                                    MyCopy(data, temp3, 4, 10);
                                    double tow = BitConverter.ToInt32(temp3, 0) / 1000.0;
                                    // A week outside 1001–2500 is replaced by 0 instead of being
                                    // rejected, so the epoch is still queued, with week 0.
                                    if (week <= 1000 || week > 2500)
                                        week = 0;
                                    // data[14] is the satellite count and data[15] a flag byte.
                                    // prncnt fixes the size of both per-slot lists, so a slot
                                    // whose satellite is skipped keeps default values.
                                    int prncnt = data[14];
                                    byte SEEB = data[15];

                                    // One MGNSSObsev per satellite slot, addressed by index i−1.
                                    // Slots are filled for every constellation except 3, whose
                                    // values go to the parallel GalileoObs list.
                                    List<MGNSSObsev> MGNSSObsList = new List<MGNSSObsev>();
                                    for (int i = 0; i < prncnt; i++)
                                    {
                                        MGNSSObsev MGNSSObs = new MGNSSObsev();
                                        MGNSSObsList.Add(MGNSSObs);
                                    }
                                    List<GalileoObsev> GalileoObs = new List<GalileoObsev>();
                                    for (int i = 0; i < prncnt; i++)
                                    {
                                        GalileoObsev galObs = new GalileoObsev();
                                        GalileoObs.Add(galObs);
                                    }
                                    int curnumC = 4;

                                    // Flag bit 5 announces an extra sub-header whose first byte
                                    // holds its length; that length is added to the cursor to skip
                                    // it.
                                    if ((SEEB & 0x20) >> 5 == 1)
                                    {
                                        int subhlth = data[curnum + curnumC];
                                        curnumC += subhlth;
                                    }
                                    for (int i = 1; i <= prncnt; i++)//for each prn
                                    {
                                        // Stops reading satellites when the next header bytes
                                        // would fall outside data; the remaining slots keep
                                        // default values.
                                        if ((curnum + curnumC + 3) >= data.Length)
                                        {
                                            break;
                                        }
                                        // Satellite header: a length byte (the header's own size,
                                        // including this byte), the satellite number, and the
                                        // constellation id in the low six bits of the third byte.
                                        int len = data[curnum + curnumC];
                                        curnumC += 1;
                                        int signal = data[curnum + curnumC];
                                        curnumC += 1;
                                        int constellatident = data[curnum + curnumC] & 0x3F;
                                        curnumC += 1;

                                        #region 获取卫星编号
                                        // Remaps the raw satellite number into one combined range
                                        // per constellation. An invalid number is pushed negative
                                        // by subtracting 1000 and removed later. A raw 0 is always
                                        // invalid.
                                        if (signal <= 0)
                                        {
                                            signal = signal - 1000;
                                        }
                                        else if (constellatident == 0)
                                        {
                                            // Constellation 0 keeps numbers 1–32 unchanged; 33 or
                                            // more is invalid.
                                            if (signal >= 33)
                                            {
                                                signal = signal - 1000;
                                            }
                                        }
                                        else if (constellatident == 4)
                                        {
                                            // Constellation 4 accepts raw 193–225 and ends at raw
                                            // + 109, so 193 becomes 302 and later QZS PRN 1. The
                                            // −192 also applies to invalid values, which stay
                                            // negative.
                                            if (signal < 193 || signal >= 226)
                                            {
                                                signal = signal - 1000;
                                            }
                                            else
                                            {
                                                signal = signal + 301;
                                            }
                                            signal = signal - 192;
                                        }
                                        else if (constellatident == 1)
                                        {
                                            // Constellation 1 accepts raw 119–158 and ends at raw
                                            // + 142, so raw 120 becomes 262 and later SBAS PRN 1.
                                            if (signal < 119 || signal >= 159)
                                            {
                                                signal = signal - 1000;
                                            }
                                            else
                                            {
                                                signal = signal + 261;
                                            }
                                            signal = signal - 119;
                                        }
                                        else if (constellatident == 2)
                                        {
                                            // Constellation 2 accepts raw values below 28 and adds
                                            // 37, so raw 1 becomes 38 and later GLONASS PRN 1.
                                            if (signal >= 28)
                                            {
                                                signal = signal - 1000;
                                            }
                                            else
                                            {
                                                signal = signal + 37;
                                            }
                                        }
                                        else if (constellatident == 3)
                                        {
                                            // Constellation 3 accepts raw values below 37 and adds
                                            // 224, so raw 1 becomes 225 and later Galileo PRN 1.
                                            if (signal >= 37)
                                            {
                                                signal = signal - 1000;
                                            }
                                            else
                                            {
                                                signal = signal + 224;
                                            }
                                        }
                                        else if (constellatident == 7 || constellatident == 10)
                                        {
                                            // Constellations 7 and 10 share one range: raw values
                                            // below 64 plus 160, so raw 1 becomes 161 and later
                                            // Beidou PRN 1.
                                            if (signal >= 64)
                                            {
                                                signal = signal - 1000;
                                            }
                                            else
                                            {
                                                signal = signal + 160;
                                            }
                                        }
                                        else
                                        {
                                            // Any other constellation id is invalid.
                                            signal = signal - 1000;
                                        }
                                        #endregion

                                        // The same remapped number goes into both lists, so the
                                        // final split can decide by range which list supplies a
                                        // slot's values.
                                        int clen = 0;
                                        MGNSSObsList[i - 1].Prn = (short)signal;
                                        GalileoObs[i - 1].prn = (short)signal;
                                        int sv_id = data[curnum + curnumC];
                                        curnumC += 1;
                                        clen = (sbyte)data[curnum + curnumC];
                                        curnumC += 1;
                                        // A measurement count above 5 skips the rest of the
                                        // satellite header (len − 5 bytes, five having been read)
                                        // and moves to the next satellite.
                                        if (clen > 5)//token
                                        {
                                            curnumC += (len - 5);
                                            continue;
                                        }
                                        // Reads the remaining header bytes. After the 4-byte field
                                        // the cursor jumps by len − 12 to the header's last byte
                                        // and then moves one more. Counting from the length byte
                                        // at offset s, the header spans s to s+len−1 and the
                                        // measurement blocks start at s+len.
                                        int satellite_clk_err = data[curnum + curnumC];
                                        curnumC += 1;
                                        int itow = data[curnum + curnumC];
                                        curnumC += 1;
                                        int srisnt = data[curnum + curnumC];
                                        curnumC += 4;
                                        MyCopy(data, temp3, 4, curnum + curnumC);

                                        int delta_a_2 = BitConverter.ToInt32(temp3, 0) / 1000;
                                        curnumC += (len - 12);
                                        // Guards against a header length that points past the end
                                        // of data.
                                        if (curnum + curnumC > data.Length)
                                        {
                                            break;
                                        }

                                        curnumC += 1;

                                        // Reads clen measurement blocks. Each starts with its
                                        // length (including that byte) and a code byte; the third
                                        // byte, emitt, is read without advancing. code, emitt and
                                        // the constellation then select the layout. After each
                                        // branch the cursor points at the block's last byte, and
                                        // the closing +1 moves it to the next block's first byte.
                                        for (int j = 1; j <= clen; j++)
                                        {

                                            int sublen = data[curnum + curnumC];
                                            curnumC += 1;
                                            int code = data[curnum + curnumC];
                                            curnumC += 1;

                                            // Stops the block loop when the block would run past
                                            // the end of data.
                                            if (curnum + curnumC + sublen >= data.Length)
                                            {
                                                break;
                                            }
                                            int emitt = data[curnum + curnumC];

                                            // Primary-frequency block for constellations 0, 2 and
                                            // 4 (code 0) and 7/10 (code 6): SNR in tenths, then a
                                            // range, a 48-bit phase, a misc byte and optional flag
                                            // and Doppler bytes. In the first block (j == 1) the
                                            // SNR is at offsets 3–4, the range at 5–8 and the
                                            // phase at 9–14.
                                            if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && code == 0)
                                                || ((constellatident == 7 || constellatident == 10) && code == 6))//L1
                                            {
                                                curnumC += 2;
                                                MyCopy(data, temp4, 2, curnum + curnumC);

                                                double rate_level = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                int isnro = 0;
                                                // The first block of a satellite carries the full
                                                // range as an unsigned 32-bit value in units of
                                                // 2^−7; 2,560,000,000 gives 20,000,000. emitt
                                                // decides whether it becomes C1 or P1, and isnro
                                                // records which one so the overflow flag below
                                                // corrects the right field. Constellation 4 values
                                                // are doubled, which makes their scale 2^−6.
                                                if (j == 1)
                                                {
                                                    if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && emitt == 0)
                                                        || ((constellatident == 7 || constellatident == 10) && emitt == 26))
                                                    {
                                                        curnumC += 4;
                                                        MyCopy(data, temp3, 4, curnum + curnumC);
                                                        double C_A = BitConverter.ToUInt32(temp3, 0) / (Math.Pow(2, 7));
                                                        MGNSSObsList[i - 1].C1 = C_A;//UInt32
                                                        isnro = 0;
                                                        if (constellatident == 4)
                                                        {
                                                            MGNSSObsList[i - 1].C1 *= 2;
                                                        }
                                                    }
                                                    else if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && emitt >= 1 && emitt <= 5)
                                                        || ((constellatident == 7 || constellatident == 10) && emitt == 27))
                                                    {
                                                        curnumC += 4;
                                                        MyCopy(data, temp3, 4, curnum + curnumC);
                                                        double P_A = BitConverter.ToUInt32(temp3, 0) / (Math.Pow(2, 7));
                                                        MGNSSObsList[i - 1].P1 = P_A;//UInt32
                                                        isnro = 1;
                                                        if (constellatident == 4)
                                                        {
                                                            MGNSSObsList[i - 1].P1 *= 2;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        curnumC += 4;
                                                    }
                                                }
                                                else
                                                {
                                                    // Later blocks carry only a signed 16-bit offset
                                                    // from C1 in units of 2^−8, so C1 must come from an
                                                    // earlier block; 0x0180 = 384 gives P1 = C1 + 1.5.
                                                    if (((constellatident == 0 || constellatident == 2) && emitt == 0)
                                                        || ((constellatident == 7 || constellatident == 10) && emitt == 26))
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P1 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                        isnro = 1;
                                                    }
                                                    else if (((constellatident == 0 || constellatident == 2) && emitt >= 1 && emitt <= 5)
                                                        || ((constellatident == 7 || constellatident == 10) && emitt == 27))
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P1 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                        isnro = 1;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }
                                                }

                                                // The phase is a signed 48-bit integer built by
                                                // Inter6 and divided by −2^15, which flips its sign;
                                                // 65536 gives −2.0 and −32768 gives +1.0.
                                                curnumC += 6;//xN, yN, zN 48bits
                                                MyCopy(data, temp2, 6, curnum + curnumC);
                                                double L1 = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                double D1 = 0;
                                                // Adds half a cycle for constellation 7 satellites
                                                // whose remapped number is 165 or less (raw 1–5);
                                                // constellation 10 is not adjusted.
                                                if (constellatident == 7 && (signal - 160) <= 5)
                                                {
                                                    L1 += 0.5;
                                                }

                                                // One byte is skipped and the next is misc. Its bit
                                                // 7 announces a flag byte and its bit 2 a Doppler
                                                // field.
                                                curnumC += 1;//sigma 16bits
                                                curnumC += 1;
                                                byte misc = data[curnum + curnumC];
                                                // In the flag byte, bit 1 adds RANGE_OVERFLOW_LIMIT
                                                // to whichever range this block stored (C1 when
                                                // isnro is 0, P1 otherwise). Bit 7 announces one
                                                // more byte, which is skipped.
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                {
                                                    curnumC += 1;
                                                    byte flgs1 = data[curnum + curnumC];
                                                    if ((sbyte)((flgs1 & 0x02) >> 1) == 1)
                                                    {
                                                        if (isnro == 0)
                                                        {
                                                            MGNSSObsList[i - 1].C1 += RANGE_OVERFLOW_LIMIT;
                                                        }
                                                        else
                                                        {
                                                            MGNSSObsList[i - 1].P1 += RANGE_OVERFLOW_LIMIT;
                                                        }
                                                    }
                                                    if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                    {
                                                        curnumC += 1;
                                                    }
                                                }
                                                // Doppler is a signed 24-bit integer from Inter3 in
                                                // units of 2^−8, so bytes giving 384 yield 1.5;
                                                // without a Doppler field D1 stays 0.
                                                if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                {
                                                    curnumC += 3;
                                                    byte[] temp5 = new byte[3];
                                                    MyCopy(data, temp5, 3, curnum + curnumC);
                                                    Inter3(temp5);
                                                    D1 = Inter3(temp5) / (Math.Pow(2, 8));
                                                }
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                {
                                                    byte sigmb = data[curnum + curnumC - 3];
                                                    byte sigma = (byte)(sigmb & 0x01);
                                                }

                                                // emitt decides whether the block fills the plain L1
                                                // slots or the P-variant slots (S1P, L1P, D1P); for
                                                // any other emitt the values read are not stored.
                                                if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && emitt == 0)
                                                    || ((constellatident == 7 || constellatident == 10) && emitt == 26))
                                                {
                                                    MGNSSObsList[i - 1].S1 = rate_level;
                                                    MGNSSObsList[i - 1].L1 = L1;
                                                    MGNSSObsList[i - 1].D1 = D1;
                                                }
                                                else if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && emitt >= 1 && emitt <= 5)
                                                    || ((constellatident == 7 || constellatident == 10) && emitt == 27))
                                                {
                                                    MGNSSObsList[i - 1].S1P = rate_level;
                                                    MGNSSObsList[i - 1].L1P = L1;
                                                    MGNSSObsList[i - 1].D1P = D1;
                                                }
                                            }
                                            else if (constellatident == 1 && code == 0)
                                            {
                                                // Constellation 1, code 0: the SNR is read first,
                                                // and a block outside 30–60 is skipped. The cursor
                                                // then sits on the SNR's last byte, so adding sublen
                                                // − 4 reaches the next block's first byte directly,
                                                // and continue bypasses the closing +1.
                                                curnumC += 2;
                                                MyCopy(data, temp4, 2, curnum + curnumC);
                                                double SNR_A = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                if (SNR_A < 30 || SNR_A > 60)
                                                {
                                                    curnumC += (sublen - 4);
                                                    continue;
                                                }

                                                int isnro = 0;
                                                // This constellation's full range uses a 2^−6 scale,
                                                // so 1,280,000,000 gives 20,000,000.
                                                if (j == 1)
                                                {
                                                    if (constellatident == 1)
                                                    {
                                                        curnumC += 4;
                                                        MyCopy(data, temp3, 4, curnum + curnumC);
                                                        double C_A = BitConverter.ToUInt32(temp3, 0) / (Math.Pow(2, 6));
                                                        MGNSSObsList[i - 1].C1 = C_A;//UInt32
                                                        isnro = 0;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 4;
                                                    }
                                                }
                                                else
                                                {
                                                    // For later blocks, a 16-bit offset from C1 in 2^−8
                                                    // units gives P1.
                                                    if (constellatident == 0 || constellatident == 1 || constellatident == 2
                                                        || (constellatident == 7 || constellatident == 10) && emitt == 26)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P1 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                        isnro = 1;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }
                                                }

                                                curnumC += 6;//xN, yN, zN 48bits
                                                MyCopy(data, temp2, 6, curnum + curnumC);
                                                double L1 = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));
                                                double D1 = 0;
                                                if (constellatident == 7 && (signal - 160) <= 5)
                                                {
                                                    L1 += 0.5;
                                                }

                                                curnumC += 1;//sigma 16bits
                                                curnumC += 1;
                                                byte misc = data[curnum + curnumC];
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                {
                                                    curnumC += 1;
                                                    byte flgs1 = data[curnum + curnumC];
                                                    if ((sbyte)((flgs1 & 0x02) >> 1) == 1)
                                                    {
                                                        if (isnro == 0)
                                                        {
                                                            MGNSSObsList[i - 1].C1 += RANGE_OVERFLOW_LIMIT;
                                                        }
                                                        else
                                                        {
                                                            MGNSSObsList[i - 1].P1 += RANGE_OVERFLOW_LIMIT;
                                                        }
                                                    }
                                                    if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                    {
                                                        curnumC += 1;
                                                    }
                                                }
                                                if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                {
                                                    curnumC += 3;
                                                    byte[] temp5 = new byte[3];
                                                    MyCopy(data, temp5, 3, curnum + curnumC);
                                                    Inter3(temp5);
                                                    D1 = Inter3(temp5) / (Math.Pow(2, 8));
                                                }
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                {
                                                    byte sigmb = data[curnum + curnumC - 3];
                                                    byte sigma = (byte)(sigmb & 0x01);
                                                }
                                                MGNSSObsList[i - 1].S1 = SNR_A;
                                                MGNSSObsList[i - 1].L1 = L1;
                                                MGNSSObsList[i - 1].D1 = D1;
                                            }
                                            else if (constellatident == 1 && code == 2)
                                            {
                                                // Constellation 1, code 2: the same SNR gate and
                                                // layout as code 0, but the values go to the
                                                // fifth-frequency slots (P5, S5, L5, D5), and this
                                                // branch applies no overflow correction.
                                                curnumC += 2;
                                                MyCopy(data, temp4, 2, curnum + curnumC);
                                                double SNR_A = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                if (SNR_A < 30 || SNR_A > 60)
                                                {
                                                    curnumC += (sublen - 4);
                                                    continue;
                                                }

                                                if (j == 1)
                                                {
                                                    if (constellatident == 1)
                                                    {
                                                        curnumC += 4;
                                                        MyCopy(data, temp3, 4, curnum + curnumC);
                                                        double C_A = BitConverter.ToUInt32(temp3, 0) / (Math.Pow(2, 6));
                                                        MGNSSObsList[i - 1].P5 = C_A;//UInt32
                                                    }
                                                    else
                                                    {
                                                        curnumC += 4;
                                                    }
                                                }
                                                else
                                                {
                                                    if (constellatident == 0 || constellatident == 1 || constellatident == 2
                                                        || (constellatident == 7 || constellatident == 10) && emitt == 26)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P5 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }
                                                }

                                                curnumC += 6;//xN, yN, zN 48bits
                                                MyCopy(data, temp2, 6, curnum + curnumC);
                                                double L1 = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));
                                                double D1 = 0;
                                                if (constellatident == 7 && (signal - 160) <= 5)
                                                {
                                                    L1 += 0.5;
                                                }

                                                curnumC += 1;//sigma 16bits
                                                curnumC += 1;
                                                byte misc = data[curnum + curnumC];
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                {
                                                    curnumC += 1;
                                                    byte flgs1 = data[curnum + curnumC];
                                                    if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                    {
                                                        curnumC += 1;
                                                    }
                                                }
                                                if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                {
                                                    curnumC += 3;
                                                    byte[] temp5 = new byte[3];
                                                    MyCopy(data, temp5, 3, curnum + curnumC);
                                                    Inter3(temp5);
                                                    D1 = Inter3(temp5) / (Math.Pow(2, 8));
                                                }
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                {
                                                    byte sigmb = data[curnum + curnumC - 3];
                                                    byte sigma = (byte)(sigmb & 0x01);
                                                }
                                                MGNSSObsList[i - 1].S5 = SNR_A;
                                                MGNSSObsList[i - 1].L5 = L1;
                                                MGNSSObsList[i - 1].D5 = D1;
                                            }
                                            else if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && code == 1)
                                                || ((constellatident == 7 || constellatident == 10) && code == 3))
                                            {
                                                // Second-frequency block (constellations 0, 2 and 4
                                                // with code 1; 7/10 with code 3). It needs C1 from
                                                // an earlier block. Without C1 the cursor jumps
                                                // sublen − 3 to the block's last byte and the
                                                // closing +1 moves on.
                                                if (Math.Abs(MGNSSObsList[i - 1].C1) == 0)//no C1, skip obs
                                                {
                                                    curnumC += (sublen - 3);
                                                }
                                                else
                                                {
                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double SNR2 = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                    // emitt decides whether the 16-bit offset becomes
                                                    // P2; either way two bytes are consumed, so the
                                                    // layout stays aligned.
                                                    if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && emitt == 0)
                                                        || ((constellatident == 7 || constellatident == 10) && emitt == 28))
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);

                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P2 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                    }
                                                    else if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && emitt >= 1 && emitt <= 5)
                                                        || ((constellatident == 7 || constellatident == 10) && emitt == 28))
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);

                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P2 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }

                                                    // Phase, misc, flag and Doppler follow the primary
                                                    // block's layout; here the Doppler fills D2 and no
                                                    // overflow correction is applied.
                                                    curnumC += 6;//xN, yN, zN 48bits
                                                    MyCopy(data, temp2, 6, curnum + curnumC);
                                                    double L2 = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                    curnumC += 1;//sigma 16bits
                                                    curnumC += 1;
                                                    byte misc = data[curnum + curnumC];
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                    {
                                                        curnumC += 1;
                                                        byte flgs1 = data[curnum + curnumC];
                                                        if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                        {
                                                            curnumC += 1;
                                                        }
                                                    }
                                                    if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                    {
                                                        curnumC += 3;
                                                        byte[] temp5 = new byte[3];
                                                        MyCopy(data, temp5, 3, curnum + curnumC);
                                                        double D2 = Inter3(temp5) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].D2 = D2;
                                                    }
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                    {
                                                        byte sigmb = data[curnum + curnumC - 3];
                                                        byte sigma = (byte)(sigmb & 0x01);
                                                    }
                                                    MGNSSObsList[i - 1].S2 = SNR2;
                                                    MGNSSObsList[i - 1].L2 = L2;
                                                }
                                            }
                                            else if (((constellatident == 0 || constellatident == 4) && code == 2)
                                                || (constellatident == 2 && code == 9)
                                                || ((constellatident == 7 || constellatident == 10) && code == 7))
                                            {
                                                //SNR_B, C_B, DeltaP, L, D
                                                if (Math.Abs(MGNSSObsList[i - 1].C1) == 0)//no C1, skip obs
                                                {
                                                    // Third-frequency branch (constellations 0 and 4
                                                    // with code 2, 2 with code 9, 7/10 with code 7).
                                                    // Values land in the P5/S5/L5/D5 slots, and without
                                                    // C1 the block is skipped as in the second-frequency
                                                    // branch.
                                                    curnumC += (sublen - 3);
                                                }
                                                else
                                                {
                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double SNR2 = BitConverter.ToInt16(temp4, 0) / (10.0);

                                                    // Three emitt groups produce P5 from C1 plus the
                                                    // 16-bit offset; other emitt values only consume the
                                                    // two bytes.
                                                    if ((constellatident == 0 || constellatident == 1 || constellatident == 2) && emitt == 0
                                                        || (constellatident == 7 || constellatident == 10) && emitt == 29)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P5 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                    }
                                                    else if (((constellatident == 0 || constellatident == 2 || constellatident == 4) && emitt >= 6 && emitt <= 8)
                                                        || ((constellatident == 7 || constellatident == 10) && emitt == 29))
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P5 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                    }
                                                    else if (constellatident == 2 && emitt >= 32 && emitt <= 34)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P5 = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }

                                                    curnumC += 6;//xN, yN, zN 48bits
                                                    MyCopy(data, temp2, 6, curnum + curnumC);
                                                    double L2 = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                    curnumC += 1;//sigma 16bits
                                                    curnumC += 1;
                                                    byte misc = data[curnum + curnumC];
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                    {
                                                        curnumC += 1;
                                                        byte flgs1 = data[curnum + curnumC];
                                                        if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                        {
                                                            curnumC += 1;
                                                        }
                                                    }
                                                    if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                    {
                                                        curnumC += 3;
                                                        byte[] temp5 = new byte[3];
                                                        MyCopy(data, temp5, 3, curnum + curnumC);
                                                        double D2 = Inter3(temp5) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].D5 = D2;
                                                    }
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                    {
                                                        byte sigmb = data[curnum + curnumC - 3];
                                                        byte sigma = (byte)(sigmb & 0x01);
                                                    }
                                                    MGNSSObsList[i - 1].S5 = SNR2;
                                                    MGNSSObsList[i - 1].L5 = L2;
                                                }
                                            }
                                            else if ((constellatident == 7 || constellatident == 10) && code == 2)
                                            {
                                                // Constellations 7/10 with code 2 fill the *_Add
                                                // slots, which the final split stores as the Beidou
                                                // B2a fields.
                                                if (Math.Abs(MGNSSObsList[i - 1].C1) == 0)//no C1, skip obs
                                                {
                                                    curnumC += (sublen - 3);
                                                }
                                                else
                                                {
                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double SNR5 = BitConverter.ToInt16(temp4, 0) / (10.0);

                                                    if (emitt == 0)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P2_Add = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                    }
                                                    else if (emitt >= 6 && emitt <= 8)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].P2_Add = (MGNSSObsList[i - 1].C1 + dT_P2_P1);
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }

                                                    curnumC += 6;//xN, yN, zN 48bits
                                                    MyCopy(data, temp2, 6, curnum + curnumC);
                                                    double L5 = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                    curnumC += 1;//sigma 16bits
                                                    curnumC += 1;
                                                    byte misc = data[curnum + curnumC];
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                    {
                                                        curnumC += 1;
                                                        byte flgs1 = data[curnum + curnumC];
                                                        if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                        {
                                                            curnumC += 1;
                                                        }
                                                    }
                                                    if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                    {
                                                        curnumC += 3;
                                                        byte[] temp5 = new byte[3];
                                                        MyCopy(data, temp5, 3, curnum + curnumC);
                                                        double D5 = Inter3(temp5) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].D2_Add = D5;
                                                    }
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                    {
                                                        byte sigmb = data[curnum + curnumC - 3];
                                                        byte sigma = (byte)(sigmb & 0x01);
                                                    }
                                                    MGNSSObsList[i - 1].S2_Add = SNR5;
                                                    MGNSSObsList[i - 1].L2_Add = L5;
                                                }
                                            }
                                            else if ((constellatident == 7 || constellatident == 10) && emitt == 20 && code == 0)
                                            {
                                                // Constellations 7/10 with code 0 and emitt 20,
                                                // which the primary branch (code 6) does not take,
                                                // fill P1_Add, S1_Add, L1_Add and D1_Add. The final
                                                // split stores these as the Beidou B1C fields.
                                                if (Math.Abs(MGNSSObsList[i - 1].C1) == 0)//no C1, skip obs
                                                {
                                                    curnumC += (sublen - 3);
                                                }
                                                else
                                                {
                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double SNR2 = BitConverter.ToInt16(temp4, 0) / (10.0);

                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                    MGNSSObsList[i - 1].P1_Add = (MGNSSObsList[i - 1].C1 + dT_P2_P1);

                                                    curnumC += 6;//xN, yN, zN 48bits
                                                    MyCopy(data, temp2, 6, curnum + curnumC);
                                                    double L2 = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                    curnumC += 1;//sigma 16bits
                                                    curnumC += 1;
                                                    byte misc = data[curnum + curnumC];
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                    {
                                                        curnumC += 1;
                                                        byte flgs1 = data[curnum + curnumC];
                                                        if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                        {
                                                            curnumC += 1;
                                                        }
                                                    }
                                                    if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                    {
                                                        curnumC += 3;
                                                        byte[] temp5 = new byte[3];
                                                        MyCopy(data, temp5, 3, curnum + curnumC);
                                                        double D2 = Inter3(temp5) / (Math.Pow(2, 8));
                                                        MGNSSObsList[i - 1].D1_Add = D2;
                                                    }
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                    {
                                                        byte sigmb = data[curnum + curnumC - 3];
                                                        byte sigma = (byte)(sigmb & 0x01);
                                                    }
                                                    MGNSSObsList[i - 1].S1_Add = SNR2;
                                                    MGNSSObsList[i - 1].L1_Add = L2;
                                                }
                                            }
                                            else if (constellatident == 3 && code == 0)
                                            {
                                                // Constellation 3 writes into GalileoObs slot 0. The
                                                // first block reads a full 2^−7-scaled range into
                                                // P[0], later blocks add a 16-bit offset to it, and
                                                // code[0] gets a number chosen by emitt.
                                                curnumC += 2;
                                                MyCopy(data, temp4, 2, curnum + curnumC);
                                                double SNR1 = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                if (j == 1)
                                                {
                                                    if (emitt == 0 || emitt == 21 || emitt == 25)
                                                    {
                                                        curnumC += 4;
                                                        MyCopy(data, temp3, 4, curnum + curnumC);
                                                        double C_A = BitConverter.ToUInt32(temp3, 0) / (Math.Pow(2, 7));
                                                        GalileoObs[i - 1].P[0] = C_A;
                                                        GalileoObs[i - 1].code[0] = 1;
                                                    }
                                                    else if (emitt == 20 || emitt == 23)
                                                    {
                                                        curnumC += 4;
                                                        MyCopy(data, temp3, 4, curnum + curnumC);
                                                        double C_A = BitConverter.ToUInt32(temp3, 0) / (Math.Pow(2, 7));
                                                        GalileoObs[i - 1].P[0] = C_A;
                                                        GalileoObs[i - 1].code[0] = 12;
                                                    }
                                                    else if (emitt == 22 || emitt == 24)
                                                    {
                                                        curnumC += 4;
                                                        MyCopy(data, temp3, 4, curnum + curnumC);
                                                        double C_A = BitConverter.ToUInt32(temp3, 0) / (Math.Pow(2, 7));
                                                        GalileoObs[i - 1].P[0] = C_A;
                                                        GalileoObs[i - 1].code[0] = 11;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 4;
                                                    }
                                                }
                                                else
                                                {
                                                    if (emitt == 0 || emitt == 21 || emitt == 25)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[0] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[0] = 1;
                                                    }
                                                    else if (emitt == 20 || emitt == 23)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[0] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[0] = 12;
                                                    }
                                                    else if (emitt == 22 || emitt == 24)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[0] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[0] = 11;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }
                                                }

                                                curnumC += 6;//xN, yN, zN 48bits
                                                MyCopy(data, temp2, 6, curnum + curnumC);
                                                double L1 = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                curnumC += 1;//sigma 16bits
                                                curnumC += 1;
                                                // The flag byte is read at cursor + 1 for the
                                                // overflow bit before the shared code below advances
                                                // onto it, so the correction reaches P[0] without
                                                // changing the cursor path.
                                                byte misc = data[curnum + curnumC];
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)
                                                {
                                                    byte flgs1 = data[curnum + curnumC + 1];
                                                    if ((sbyte)((flgs1 & 0x02) >> 1) == 1)
                                                    {
                                                        GalileoObs[i - 1].P[0] += RANGE_OVERFLOW_LIMIT;
                                                    }
                                                }
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                {
                                                    curnumC += 1;
                                                    byte flgs1 = data[curnum + curnumC];
                                                    if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                    {
                                                        curnumC += 1;
                                                    }
                                                }
                                                if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                {
                                                    curnumC += 3;
                                                    byte[] temp5 = new byte[3];
                                                    MyCopy(data, temp5, 3, curnum + curnumC);
                                                    double D1 = Inter3(temp5) / (Math.Pow(2, 8));
                                                    GalileoObs[i - 1].D[0] = D1;
                                                }
                                                if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                {
                                                    byte sigmb = data[curnum + curnumC - 3];
                                                    byte sigma = (byte)(sigmb & 0x01);
                                                }
                                                GalileoObs[i - 1].S[0] = (float)SNR1;
                                                // The phase is written only while slot 0 is still
                                                // zero, so the first code-0 block of a satellite
                                                // supplies L[0].
                                                if (Math.Abs(GalileoObs[i - 1].L[0]) == 0)
                                                {
                                                    GalileoObs[i - 1].L[0] = L1;
                                                }
                                            }
                                            else if (constellatident == 3 && code == 2)
                                            {
                                                // Codes 2, 3, 4 and 5 of constellation 3 fill slots
                                                // 1–4 with the same layout. Each needs P[0] from an
                                                // earlier block, because its range is an offset from
                                                // it.
                                                if (Math.Abs(GalileoObs[i - 1].P[0]) == 0)//no C1, skip obs
                                                {
                                                    curnumC += (sublen - 3);
                                                }
                                                else
                                                {
                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double SNR = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                    if (emitt == 12)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[1] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[1] = 25;
                                                    }
                                                    else if (emitt == 11)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[1] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[1] = 26;
                                                    }
                                                    else if (emitt == 13)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[1] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[1] = 24;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }

                                                    curnumC += 6;//xN, yN, zN 48bits
                                                    MyCopy(data, temp2, 6, curnum + curnumC);
                                                    double L = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                    curnumC += 1;//sigma 16bits
                                                    curnumC += 1;
                                                    byte misc = data[curnum + curnumC];
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                    {
                                                        curnumC += 1;
                                                        byte flgs1 = data[curnum + curnumC];
                                                        if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                        {
                                                            curnumC += 1;
                                                        }
                                                    }
                                                    if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                    {
                                                        curnumC += 3;
                                                        byte[] temp5 = new byte[3];
                                                        MyCopy(data, temp5, 3, curnum + curnumC);
                                                        double D = Inter3(temp5) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].D[1] = D;
                                                    }
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                    {
                                                        byte sigmb = data[curnum + curnumC - 3];
                                                        byte sigma = (byte)(sigmb & 0x01);
                                                    }
                                                    GalileoObs[i - 1].S[1] = (float)SNR;
                                                    GalileoObs[i - 1].L[1] = L;
                                                }
                                            }
                                            else if (constellatident == 3 && code == 3)
                                            {
                                                // Slot 2 for code 3: the same layout as slot 1, with
                                                // different emitt values and code tags.
                                                if (Math.Abs(GalileoObs[i - 1].P[0]) == 0)//no C1, skip obs
                                                {
                                                    curnumC += (sublen - 3);
                                                }
                                                else
                                                {
                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double SNR = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                    if (emitt == 12)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[2] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[2] = 28;
                                                    }
                                                    else if (emitt == 11)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[2] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[2] = 29;
                                                    }
                                                    else if (emitt == 13)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[2] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[2] = 27;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }

                                                    curnumC += 6;//xN, yN, zN 48bits
                                                    MyCopy(data, temp2, 6, curnum + curnumC);
                                                    double L = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                    curnumC += 1;//sigma 16bits
                                                    curnumC += 1;
                                                    byte misc = data[curnum + curnumC];
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                    {
                                                        curnumC += 1;
                                                        byte flgs1 = data[curnum + curnumC];
                                                        if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                        {
                                                            curnumC += 1;
                                                        }
                                                    }
                                                    if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                    {
                                                        curnumC += 3;
                                                        byte[] temp5 = new byte[3];
                                                        MyCopy(data, temp5, 3, curnum + curnumC);
                                                        double D = Inter3(temp5) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].D[2] = D;
                                                    }
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                    {
                                                        byte sigmb = data[curnum + curnumC - 3];
                                                        byte sigma = (byte)(sigmb & 0x01);
                                                    }
                                                    GalileoObs[i - 1].S[2] = (float)SNR;
                                                    GalileoObs[i - 1].L[2] = L;
                                                }
                                            }
                                            else if (constellatident == 3 && code == 4)
                                            {
                                                // Slot 3 for code 4, again with its own emitt values
                                                // and code tags.
                                                if (Math.Abs(GalileoObs[i - 1].P[0]) == 0)//no C1, skip obs
                                                {
                                                    curnumC += (sublen - 3);
                                                }
                                                else
                                                {
                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double SNR = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                    if (emitt == 15)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[3] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[3] = 38;
                                                    }
                                                    else if (emitt == 14)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[3] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[3] = 39;
                                                    }
                                                    else if (emitt == 16)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[3] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[3] = 37;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }

                                                    curnumC += 6;//xN, yN, zN 48bits
                                                    MyCopy(data, temp2, 6, curnum + curnumC);
                                                    double L = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                    curnumC += 1;//sigma 16bits
                                                    curnumC += 1;
                                                    byte misc = data[curnum + curnumC];
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                    {
                                                        curnumC += 1;
                                                        byte flgs1 = data[curnum + curnumC];
                                                        if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                        {
                                                            curnumC += 1;
                                                        }
                                                    }
                                                    if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                    {
                                                        curnumC += 3;
                                                        byte[] temp5 = new byte[3];
                                                        MyCopy(data, temp5, 3, curnum + curnumC);
                                                        double D = Inter3(temp5) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].D[3] = D;
                                                    }
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                    {
                                                        byte sigmb = data[curnum + curnumC - 3];
                                                        byte sigma = (byte)(sigmb & 0x01);
                                                    }
                                                    GalileoObs[i - 1].S[3] = (float)SNR;
                                                    GalileoObs[i - 1].L[3] = L;
                                                }
                                            }
                                            else if (constellatident == 3 && code == 5)
                                            {
                                                // Slot 4 for code 5; here two emitt values map to
                                                // each code tag.
                                                if (Math.Abs(GalileoObs[i - 1].P[0]) == 0)//no C1, skip obs
                                                {
                                                    curnumC += (sublen - 3);
                                                }
                                                else
                                                {
                                                    curnumC += 2;
                                                    MyCopy(data, temp4, 2, curnum + curnumC);
                                                    double SNR = BitConverter.ToInt16(temp4, 0) / (10.0);
                                                    if (emitt == 15 || emitt == 37)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[4] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[4] = 32;
                                                    }
                                                    else if (emitt == 14 || emitt == 36)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[4] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[4] = 33;
                                                    }
                                                    else if (emitt == 16 || emitt == 38)
                                                    {
                                                        curnumC += 2;
                                                        MyCopy(data, temp4, 2, curnum + curnumC);
                                                        double dT_P2_P1 = BitConverter.ToInt16(temp4, 0) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].P[4] = GalileoObs[i - 1].P[0] + dT_P2_P1;
                                                        GalileoObs[i - 1].code[4] = 31;
                                                    }
                                                    else
                                                    {
                                                        curnumC += 2;
                                                    }

                                                    curnumC += 6;//xN, yN, zN 48bits
                                                    MyCopy(data, temp2, 6, curnum + curnumC);
                                                    double L = Inter6(temp2) / (-1.0 * Math.Pow(2, 15));

                                                    curnumC += 1;//sigma 16bits
                                                    curnumC += 1;
                                                    byte misc = data[curnum + curnumC];
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//pllrevpolarity used
                                                    {
                                                        curnumC += 1;
                                                        byte flgs1 = data[curnum + curnumC];
                                                        if ((sbyte)((flgs1 & 0x80) >> 7) == 1)
                                                        {
                                                            curnumC += 1;
                                                        }
                                                    }
                                                    if ((sbyte)((misc & 0x04) >> 2) == 1)//doppler used
                                                    {
                                                        curnumC += 3;
                                                        byte[] temp5 = new byte[3];
                                                        MyCopy(data, temp5, 3, curnum + curnumC);
                                                        double D = Inter3(temp5) / (Math.Pow(2, 8));
                                                        GalileoObs[i - 1].D[4] = D;
                                                    }
                                                    if ((sbyte)((misc & 0x80) >> 7) == 1)//sigma 1bit
                                                    {
                                                        byte sigmb = data[curnum + curnumC - 3];
                                                        byte sigma = (byte)(sigmb & 0x01);
                                                    }
                                                    GalileoObs[i - 1].S[4] = (float)SNR;
                                                    GalileoObs[i - 1].L[4] = L;
                                                }
                                            }
                                            else
                                            {
                                                // Unrecognised block: jump to its last byte so the
                                                // closing +1 lands on the next block.
                                                curnumC += (sublen - 3);
                                            }
                                            curnumC += 1;
                                        }
                                    }//end-for (i = 1; i <= prnCnt; i++) //for each prn

                                    int i1;
                                    // Slots whose remapped number is 0 or negative are removed.
                                    // Iterating from the end keeps RemoveAt from shifting entries
                                    // not yet visited.
                                    for (i1 = MGNSSObsList.Count - 1; i1 >= 0; i1--)
                                    {
                                        if (MGNSSObsList[i1].Prn <= 0)
                                        {
                                            MGNSSObsList.RemoveAt(i1);
                                        }
                                    }
                                    //----------------------------------------
                                    List<GpsObsev> GpsObsList = new List<GpsObsev>();
                                    List<QzsObsev> qzsObsList = new List<QzsObsev>();
                                    List<CmpObsev> cmpObsList = new List<CmpObsev>();
                                    List<GlonassObsev> gloObsList = new List<GlonassObsev>();
                                    List<GalileoObsev> galObsList = new List<GalileoObsev>();
                                    List<SbasObsev> sbasObsList = new List<SbasObsev>();

                                    // Splits the remaining slots by remapped range and removes
                                    // each one handled. Because the loop runs backwards, each
                                    // per-system list ends up in the reverse of the record's
                                    // satellite order. Every branch copies the fields and keeps
                                    // the observation only if at least one of them is non-zero.
                                    for (int i = MGNSSObsList.Count - 1; i >= 0; i--)
                                    {
                                        // 161–224 maps to Beidou PRN 1–64 (minus 160); the *_Add
                                        // values become the B2a and B1C fields.
                                        if (MGNSSObsList[i].Prn >= 161 && MGNSSObsList[i].Prn <= 224)//BDS 
                                        {
                                            CmpObsev obsCmp = new CmpObsev();
                                            obsCmp.Prn = (short)(MGNSSObsList[i].Prn - 160);
                                            obsCmp.S1 = MGNSSObsList[i].S1;
                                            obsCmp.S2 = MGNSSObsList[i].S2;
                                            obsCmp.S5 = MGNSSObsList[i].S5;
                                            obsCmp.C1 = MGNSSObsList[i].C1;
                                            obsCmp.P1 = MGNSSObsList[i].P1;
                                            obsCmp.P2 = MGNSSObsList[i].P2;
                                            obsCmp.P5 = MGNSSObsList[i].P5;
                                            obsCmp.L1 = MGNSSObsList[i].L1;
                                            obsCmp.L2 = MGNSSObsList[i].L2;
                                            obsCmp.L5 = MGNSSObsList[i].L5;
                                            obsCmp.D1 = MGNSSObsList[i].D1;
                                            obsCmp.D2 = MGNSSObsList[i].D2;
                                            obsCmp.D5 = MGNSSObsList[i].D5;
                                            obsCmp.S2_B2a = MGNSSObsList[i].S2_Add;
                                            obsCmp.P2_B2a = MGNSSObsList[i].P2_Add;
                                            obsCmp.L2_B2a = MGNSSObsList[i].L2_Add;
                                            obsCmp.D2_B2a = MGNSSObsList[i].D2_Add;
                                            obsCmp.S1_B1C = MGNSSObsList[i].S1_Add;
                                            obsCmp.P1_B1C = MGNSSObsList[i].P1_Add;
                                            obsCmp.L1_B1C = MGNSSObsList[i].L1_Add;
                                            obsCmp.D1_B1C = MGNSSObsList[i].D1_Add;

                                            if (obsCmp.S1 != 0 || obsCmp.S2 != 0 || obsCmp.S5 != 0 || obsCmp.S2_B2a != 0 || obsCmp.S1_B1C != 0
                                                || obsCmp.C1 != 0 || obsCmp.P1 != 0 || obsCmp.P2 != 0 || obsCmp.P5 != 0 || obsCmp.P2_B2a != 0 || obsCmp.P1_B1C != 0
                                                || obsCmp.L1 != 0 || obsCmp.L2 != 0 || obsCmp.L5 != 0 || obsCmp.L2_B2a != 0 || obsCmp.L1_B1C != 0
                                                || obsCmp.D1 != 0 || obsCmp.D2 != 0 || obsCmp.D5 != 0 || obsCmp.D2_B2a != 0 || obsCmp.D1_B1C != 0)
                                            {
                                                cmpObsList.Add(obsCmp);
                                            }
                                            MGNSSObsList.RemoveAt(i);
                                        }
                                        else if (MGNSSObsList[i].Prn >= 38 && MGNSSObsList[i].Prn <= 65)//GLO
                                        {
                                            // 38–65 maps to GLONASS PRN 1–28 (minus 37), but only
                                            // 1–27 are kept; the channel is fixed at −99.
                                            GlonassObsev obsGlo = new GlonassObsev();
                                            obsGlo.Prn = (short)(MGNSSObsList[i].Prn - 37);
                                            obsGlo.S1 = MGNSSObsList[i].S1;
                                            obsGlo.S1P = MGNSSObsList[i].S1P;
                                            obsGlo.S2 = MGNSSObsList[i].S2;
                                            obsGlo.S5 = MGNSSObsList[i].S5;
                                            obsGlo.L1 = MGNSSObsList[i].L1;
                                            obsGlo.L1P = MGNSSObsList[i].L1P;
                                            obsGlo.L2 = MGNSSObsList[i].L2;
                                            obsGlo.L5 = MGNSSObsList[i].L5;
                                            obsGlo.C1 = MGNSSObsList[i].C1;
                                            obsGlo.P1 = MGNSSObsList[i].P1;
                                            obsGlo.P2 = MGNSSObsList[i].P2;
                                            obsGlo.P5 = MGNSSObsList[i].P5;
                                            obsGlo.D1 = MGNSSObsList[i].D1;
                                            obsGlo.D1P = MGNSSObsList[i].D1P;
                                            obsGlo.D2 = MGNSSObsList[i].D2;
                                            obsGlo.D5 = MGNSSObsList[i].D5;
                                            obsGlo.channel = -99;
                                            if ((obsGlo.Prn > 0) && (obsGlo.Prn < 28))
                                            {
                                                if (obsGlo.S1 != 0 || obsGlo.S2 != 0 || obsGlo.S5 != 0 || obsGlo.C1 != 0 || obsGlo.P1 != 0
                                                    || obsGlo.P2 != 0 || obsGlo.P5 != 0 || obsGlo.L1 != 0 || obsGlo.L2 != 0 || obsGlo.L5 != 0
                                                    || obsGlo.D1 != 0 || obsGlo.D2 != 0 || obsGlo.D5 != 0 || obsGlo.S1P != 0 || obsGlo.L1P != 0 || obsGlo.D1P != 0)
                                                {
                                                    gloObsList.Add(obsGlo);
                                                }
                                            }
                                            MGNSSObsList.RemoveAt(i);
                                        }
                                        else if (MGNSSObsList[i].Prn < 33)
                                        {
                                            // Numbers below 33 (1–32 after the removal above) stay
                                            // unchanged as GPS PRNs.
                                            GpsObsev obs = new GpsObsev();
                                            obs.Prn = MGNSSObsList[i].Prn;
                                            obs.S1 = MGNSSObsList[i].S1;
                                            obs.S1P = MGNSSObsList[i].S1P;
                                            obs.S2 = MGNSSObsList[i].S2;
                                            obs.S5 = MGNSSObsList[i].S5;
                                            obs.C1 = MGNSSObsList[i].C1;
                                            obs.P1 = MGNSSObsList[i].P1;
                                            obs.P2 = MGNSSObsList[i].P2;
                                            obs.P5 = MGNSSObsList[i].P5;
                                            obs.L1 = MGNSSObsList[i].L1;
                                            obs.L1P = MGNSSObsList[i].L1P;
                                            obs.L2 = MGNSSObsList[i].L2;
                                            obs.L5 = MGNSSObsList[i].L5;
                                            obs.D1 = MGNSSObsList[i].D1;
                                            obs.D1P = MGNSSObsList[i].D1P;
                                            obs.D2 = MGNSSObsList[i].D2;
                                            obs.D5 = MGNSSObsList[i].D5;

                                            if (obs.S1 != 0 || obs.S2 != 0 || obs.S5 != 0 || obs.C1 != 0 || obs.P1 != 0 || obs.P2 != 0
                                                || obs.P5 != 0 || obs.L1 != 0 || obs.L2 != 0 || obs.L5 != 0 || obs.D1 != 0 || obs.D2 != 0
                                                || obs.D5 != 0 || obs.S1P != 0 || obs.D1P != 0 || obs.L1P != 0)
                                            {
                                                GpsObsList.Add(obs);
                                            }
                                            MGNSSObsList.RemoveAt(i);
                                        }
                                        else if (MGNSSObsList[i].Prn > 301 && MGNSSObsList[i].Prn < 312)
                                        {
                                            // 302–311 maps to QZS PRN 1–10 (minus 301).
                                            QzsObsev obs = new QzsObsev();
                                            obs.Prn = (short)(MGNSSObsList[i].Prn - 160 - 141);
                                            obs.S1 = MGNSSObsList[i].S1;
                                            obs.S1P = MGNSSObsList[i].S1P;
                                            obs.S2 = MGNSSObsList[i].S2;
                                            obs.S5 = MGNSSObsList[i].S5;
                                            obs.C1 = MGNSSObsList[i].C1;
                                            obs.P1 = MGNSSObsList[i].P1;
                                            obs.P2 = MGNSSObsList[i].P2;
                                            obs.P5 = MGNSSObsList[i].P5;
                                            obs.L1 = MGNSSObsList[i].L1;
                                            obs.L1P = MGNSSObsList[i].L1P;
                                            obs.L2 = MGNSSObsList[i].L2;
                                            obs.L5 = MGNSSObsList[i].L5;
                                            obs.D1 = MGNSSObsList[i].D1;
                                            obs.D1P = MGNSSObsList[i].D1P;
                                            obs.D2 = MGNSSObsList[i].D2;
                                            obs.D5 = MGNSSObsList[i].D5;

                                            if (obs.S1 != 0 || obs.S2 != 0 || obs.S5 != 0 || obs.C1 != 0 || obs.P1 != 0 || obs.P2 != 0
                                                || obs.P5 != 0 || obs.L1 != 0 || obs.L2 != 0 || obs.L5 != 0 || obs.D1 != 0 || obs.D2 != 0
                                                || obs.D5 != 0 || obs.S1P != 0 || obs.D1P != 0 || obs.L1P != 0)
                                            {
                                                qzsObsList.Add(obs);
                                            }
                                            MGNSSObsList.RemoveAt(i);
                                        }
                                        else if (MGNSSObsList[i].Prn > 261 && MGNSSObsList[i].Prn < 301)
                                        {
                                            // 262–300 maps to SBAS PRN 1–39 (minus 261); only the
                                            // L1- and L5-related fields count toward keeping it.
                                            SbasObsev obs = new SbasObsev();
                                            obs.Prn = (short)(MGNSSObsList[i].Prn - 160 - 37 - 64);
                                            obs.S1 = MGNSSObsList[i].S1;
                                            obs.S1P = MGNSSObsList[i].S1P;
                                            obs.S2 = MGNSSObsList[i].S2;
                                            obs.S5 = MGNSSObsList[i].S5;
                                            obs.C1 = MGNSSObsList[i].C1;
                                            obs.P1 = MGNSSObsList[i].P1;
                                            obs.P2 = MGNSSObsList[i].P2;
                                            obs.P5 = MGNSSObsList[i].P5;
                                            obs.L1 = MGNSSObsList[i].L1;
                                            obs.L1P = MGNSSObsList[i].L1P;
                                            obs.L2 = MGNSSObsList[i].L2;
                                            obs.L5 = MGNSSObsList[i].L5;
                                            obs.D1 = MGNSSObsList[i].D1;
                                            obs.D1P = MGNSSObsList[i].D1P;
                                            obs.D2 = MGNSSObsList[i].D2;
                                            obs.D5 = MGNSSObsList[i].D5;

                                            if (obs.S1 != 0 || obs.S5 != 0 || obs.C1 != 0 || obs.P5 != 0 || obs.L1 != 0
                                                || obs.L5 != 0 || obs.D1 != 0 || obs.D5 != 0)
                                            {
                                                sbasObsList.Add(obs);
                                            }
                                            MGNSSObsList.RemoveAt(i);
                                        }
                                    }
                                    //----------------------------------------
                                    for (int i = GalileoObs.Count - 1; i >= 0; i--)
                                    {
                                        // Galileo slots come from the parallel GalileoObs list,
                                        // with 225–261 mapping to PRN 1–37 (minus 224). The six
                                        // signal slots are copied, and the observation is kept if
                                        // any slot has a non-zero S, P, L or D. GalileoObs entries
                                        // for other systems stay in that list.
                                        if (GalileoObs[i].prn >= 225 && GalileoObs[i].prn <= 261)
                                        {
                                            GalileoObsev obsGal = new GalileoObsev();
                                            obsGal.prn = (short)(GalileoObs[i].prn - 160 - 64);
                                            for (int j = 0; j != 6; ++j)
                                            {
                                                obsGal.S[j] = GalileoObs[i].S[j];
                                                obsGal.P[j] = GalileoObs[i].P[j];
                                                obsGal.L[j] = GalileoObs[i].L[j];
                                                obsGal.D[j] = GalileoObs[i].D[j];
                                                obsGal.code[j] = GalileoObs[i].code[j];
                                            }
                                            bool valid = false;
                                            for (int j = 0; j != 6; ++j)
                                            {
                                                if (obsGal.S[j] != 0 || obsGal.P[j] != 0 || obsGal.L[j] != 0 || obsGal.D[j] != 0)
                                                {
                                                    valid = true;
                                                    break;
                                                }
                                            }
                                            if (valid)
                                            {
                                                galObsList.Add(obsGal);
                                            }
                                            GalileoObs.RemoveAt(i);
                                        }
                                    }
                                    // Every per-system container except GLONASS takes the header
                                    // week and time of week; GLONASS observations get no time of
                                    // their own.
                                    Observ obsGNSS = new Observ();
                                    GPStime topochrone = new GPStime();
                                    topochrone.Week = week;//GPS周
                                    topochrone.Second = tow;

                                    obsGNSS.Gpstime = topochrone;
                                    obsGNSS.GpsObsevN = GpsObsList.ToArray();
                                    obsGNSS.obsnum = obsGNSS.GpsObsevN.Length;
                                    QzsOneObserv obsQzss = new QzsOneObserv();
                                    obsQzss.Qzstime = topochrone;
                                    obsQzss.QzsObsevN = qzsObsList.ToArray();
                                    obsQzss.qzsobsnum = obsQzss.QzsObsevN.Length;

                                    GloOneObserv obsGLO = new GloOneObserv();
                                    obsGLO.GlonassObsevN = gloObsList.ToArray();
                                    obsGLO.obsnum = gloObsList.Count;

                                    CmpOneObserv obsCmpOne = new CmpOneObserv();
                                    obsCmpOne.CmpObsevN = cmpObsList.ToArray();
                                    obsCmpOne.obsnum = cmpObsList.Count;
                                    obsCmpOne.Gpstime = topochrone.Clone();

                                    GalileoOneObsev obsGalOne = new GalileoOneObsev();
                                    obsGalOne.GalileoObsevN = galObsList.ToArray();
                                    obsGalOne.obsnum = galObsList.Count;
                                    obsGalOne.Gpstime = topochrone.Clone();

                                    SbasOneObserv obsSbas = new SbasOneObserv();
                                    obsSbas.SbasObsevN = sbasObsList.ToArray();
                                    obsSbas.sbasobsnum = sbasObsList.Count;
                                    obsSbas.Sbastime = topochrone.Clone();

                                    // The epoch is queued only if at least one system has an
                                    // observation; its EpochTime is a clone of the header time.
                                    if ((obsGNSS.obsnum + obsGLO.obsnum + obsCmpOne.obsnum + obsGalOne.obsnum + obsSbas.sbasobsnum + obsQzss.qzsobsnum) > 0)
                                    {
                                        GnssEpoch = new EpochObserv();
                                        GnssEpoch.EpochTime = obsGNSS.Gpstime.Clone();//GPS时
                                        GnssEpoch.Gps = obsGNSS;
                                        GnssEpoch.Glo = obsGLO;
                                        GnssEpoch.Cmp = obsCmpOne;
                                        GnssEpoch.Gal = obsGalOne;
                                        GnssEpoch.Qzs = obsQzss;
                                        GnssEpoch.Sbas = obsSbas;
                                        GNSSObservs.Add(GnssEpoch);
                                        _bIs_1004Finished = true;
                                    }
                                    break;
                                }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Builds a signed 48-bit integer from six bytes with data6[0] least significant, the order
        /// MyCopy produces; only the top byte is read as signed. Example: FF FF FF FF FF FF gives
        /// −2^40 + (2^40 − 1) = −1, and 00 00 01 00 00 00 gives 65536.
        /// </summary>
        public double Inter6(byte[] data6)
        {
            byte byte_0 = data6[0];
            byte byte_1 = data6[1];
            byte byte_2 = data6[2];
            byte byte_3 = data6[3];
            byte byte_4 = data6[4];
            byte byte_5 = data6[5];
            return (sbyte)byte_5 * Math.Pow(2, 40) + byte_4 * Math.Pow(2, 32) + byte_3 * Math.Pow(2, 24)
                + byte_2 * Math.Pow(2, 16) + byte_1 * Math.Pow(2, 8) + byte_0;
        }

        /// <summary>
        /// The same for a signed 24-bit integer: {0x80, 0x01, 0x00} gives 384 and {0xFF, 0xFF,
        /// 0xFF} gives −1.
        /// </summary>
        public double Inter3(byte[] data3)
        {
            byte byte_0 = data3[0];
            byte byte_1 = data3[1];
            byte byte_2 = data3[2];
            return (sbyte)byte_2 * Math.Pow(2, 16) + byte_1 * Math.Pow(2, 8) + byte_0;
        }

        /// <summary>
        /// Decodes a single-page 0x55 packet whose first payload byte selects the subtype: 1 GPS
        /// ephemeris, 14 QZSS, 9 GLONASS, 3 ionosphere/UTC, 21 Beidou and 11 Galileo; other
        /// subtypes are ignored. The ephemeris classes receive the whole frame. Each decoded item
        /// is queued with its flag, and every system except GLONASS may advance CurNavTime.
        /// </summary>
        protected void OnTrimble0x55()
        {
            if (frame[0] == 1)//GPSC/A
            {
                BroadcastEphemeris eph = new BroadcastEphemeris(frame);
                NavData nav = new NavData();
                nav.ulPRN = (ulong)eph.prn;
                nav.dIdot = eph.iDot;
                nav.iIODE = eph.IODE;
                nav.lToc = eph.toc;
                nav.lWeek = eph.week;
                nav.dAf2 = eph.driftRate;
                nav.dAf1 = eph.clockDrift;
                nav.dAf0 = eph.clockBias;
                nav.dIODC = eph.IODC;
                nav.dCrs = eph.crs;
                nav.dDlta_N = eph.dn;
                nav.dM0 = eph.m0;
                nav.dCuc = eph.cuc;
                nav.dE = eph.eccentricity;
                nav.dCus = eph.cus;
                nav.dSqr_A = eph.sqrtA;
                nav.lToe = eph.toe;
                nav.dCic = eph.cic;
                nav.dOmega = eph.OMEGA;
                nav.dCis = eph.cis;
                nav.dI = eph.i0;
                nav.dCrc = eph.crc;
                nav.dW = eph.omega;
                nav.dOmegaDot = eph.OMEGADot;
                // ulRefWeek copies the ephemeris week, and referenceTime pairs it with toe.
                nav.ulRefWeek = (ulong)nav.lWeek;
                nav.dSatPrec = eph.URA;
                nav.Fit_Interval = (long)eph.fitInterval_h;
                nav.dTGD = eph.TGD;
                nav.referenceTime = new GPStime((int)nav.ulRefWeek, nav.lToe);
                nav.iL2 = eph.codesOnL2;
                nav.iSatHealth = eph.health;
                nav.tom = eph.tow;//子帧1起止时间
                // Ephemerides outside PRN 1–32 are built but dropped, and the flag is left
                // untouched.
                if (nav.ulPRN > 0 && nav.ulPRN < 33)
                {
                    _bIs_GPSNavFinished = true;
                    GPSNavs.Add(nav);
                    // Only a later week advances CurNavTime here, so a newer ephemeris within the
                    // same week leaves it unchanged.
                    if ((nav.referenceTime.Week - CurNavTime.Week) > 0)
                    {
                        CurNavTime = nav.referenceTime.Clone();
                    }
                }
            }
            else if (frame[0] == 14)//QZSS
            {
                // QZSS uses its own ephemeris class but fills the same NavData fields and the same
                // PRN 1–32 filter as GPS.
                BroadcastEphemerisQZSS eph = new BroadcastEphemerisQZSS(frame);
                NavData nav = new NavData();
                nav.ulPRN = (ulong)eph.prn;
                nav.dIdot = eph.iDot;
                nav.iIODE = eph.IODE;
                nav.lToc = eph.toc;
                nav.lWeek = eph.week;
                nav.dAf2 = eph.driftRate;
                nav.dAf1 = eph.clockDrift;
                nav.dAf0 = eph.clockBias;
                nav.dIODC = eph.IODC;
                nav.dCrs = eph.crs;
                nav.dDlta_N = eph.dn;
                nav.dM0 = eph.m0;
                nav.dCuc = eph.cuc;
                nav.dE = eph.eccentricity;
                nav.dCus = eph.cus;
                nav.dSqr_A = eph.sqrtA;
                nav.lToe = eph.toe;
                nav.dCic = eph.cic;
                nav.dOmega = eph.OMEGA;
                nav.dCis = eph.cis;
                nav.dI = eph.i0;
                nav.dCrc = eph.crc;
                nav.dW = eph.omega;
                nav.dOmegaDot = eph.OMEGADot;
                nav.ulRefWeek = (ulong)nav.lWeek;
                nav.dSatPrec = eph.URA;
                nav.Fit_Interval = (long)eph.fitInterval_h;
                nav.dTGD = eph.TGD;
                nav.referenceTime = new GPStime((int)nav.ulRefWeek, nav.lToe);
                nav.iL2 = eph.codesOnL2;
                nav.iSatHealth = eph.health;
                nav.tom = eph.tow;
                if (nav.ulPRN > 0 && nav.ulPRN < 33)
                {
                    _bIs_QZSNavFinished = true;
                    QZSNavs.Add(nav);
                    if ((nav.referenceTime.Week - CurNavTime.Week) > 0)
                    {
                        CurNavTime = nav.referenceTime.Clone();
                    }
                }
            }
            else if (frame[0] == 9)
            {
                // GLONASS ephemerides are queued for prn 1–27 and do not touch CurNavTime.
                GLONav eph = ParseGloNav(frame);

                if (eph.prn > 0 && eph.prn < 28)
                {
                    _bIs_GLONavFinished = true;
                    GLONavs.Add(eph);
                }
            }
            else if (frame[0] == 3)//GPS电文
            {
                // The ionosphere/UTC header is queued without any check on its values.
                NFileHeader iono = ParseION(frame);
                _bIs_ION_Finished = true;
                IONs.Add(iono);
            }
            else if (frame[0] == 21)//Beidou
            {
                // Beidou ephemerides are read with the GPS ephemeris class; toc, toe and tom are
                // then shifted back by 14 seconds.
                BroadcastEphemeris eph = new BroadcastEphemeris(frame);

                CMPNav nav = new CMPNav();
                nav.ulPRN = (ulong)eph.prn;
                nav.dIdot = eph.iDot;
                nav.iIODE = eph.IODE;
                nav.lToc = eph.toc - 14;
                nav.lWeek = eph.week;
                nav.dAf2 = eph.driftRate;
                nav.dAf1 = eph.clockDrift;
                nav.dAf0 = eph.clockBias;
                nav.dIODC = eph.IODC;
                nav.dCrs = eph.crs;
                nav.dDlta_N = eph.dn;
                nav.dM0 = eph.m0;
                nav.dCuc = eph.cuc;
                nav.dE = eph.eccentricity;
                nav.dCus = eph.cus;
                nav.dSqr_A = eph.sqrtA;
                nav.lToe = eph.toe - 14;
                nav.dCic = eph.cic;
                nav.dOmega = eph.OMEGA;
                nav.dCis = eph.cis;
                nav.dI = eph.i0;
                nav.dCrc = eph.crc;
                nav.dW = eph.omega;
                nav.dOmegaDot = eph.OMEGADot;
                nav.ulRefWeek = (ulong)nav.lWeek;
                nav.dTGD = eph.TGD;

                // The shift can make toe negative early in a week: toe 5 becomes −9, which wraps
                // to 604791 in the previous week. toc wraps the same way without changing the
                // week, and tom does not wrap.
                if (nav.lToe < 0)
                {
                    nav.ulRefWeek--;
                    nav.lToe = nav.lToe + 604800;
                }

                if (nav.lToc < 0)
                {
                    nav.lToc = nav.lToc + 604800;
                }
                nav.referenceTime = new GPStime((int)nav.ulRefWeek, nav.lToe);
                nav.iL2 = eph.codesOnL2;
                nav.tom = eph.tow - 14; //子帧1起止时间
                nav.iSatHealth = eph.health;
                nav.dSatPrec = eph.URA;
                nav.Fit_Interval = (long)eph.fitInterval_h;
                // PRN 1–63 is accepted.
                if (nav.ulPRN > 0 && nav.ulPRN < 64)
                {
                    _bIs_BDSNavFinished = true;
                    BeidouNavs.Add(nav);
                    // Here the full reference times are compared, so a later toe in the same week
                    // also advances CurNavTime.
                    if ((nav.referenceTime - CurNavTime) > 0)
                    {
                        CurNavTime = nav.referenceTime.Clone();
                    }
                }
            }
            else if (frame[0] == 11)
            {
                // Galileo ephemerides carry two TGD values and a URA index that is converted
                // below.
                GalBroadcastEphemeris eph = new GalBroadcastEphemeris(frame);
                GALNav nav = new GALNav();
                nav.ulPRN = (ulong)eph.prn;
                nav.dataSource = eph.dataSource;
                nav.dIdot = eph.iDot;
                nav.iIODE = eph.IODE;
                nav.lToc = eph.toc;
                nav.lWeek = eph.week;
                nav.dAf2 = eph.driftRate;
                nav.dAf1 = eph.clockDrift;
                nav.dAf0 = eph.clockBias;
                nav.dIODC = eph.IODC;
                nav.dCrs = eph.crs;
                nav.dDlta_N = eph.dn;
                nav.dM0 = eph.m0;
                nav.dCuc = eph.cuc;
                nav.dE = eph.eccentricity;
                nav.dCus = eph.cus;
                nav.dSqr_A = eph.sqrtA;
                nav.lToe = eph.toe;
                nav.dCic = eph.cic;
                nav.dOmega = eph.OMEGA;
                nav.dCis = eph.cis;
                nav.dI = eph.i0;
                nav.dCrc = eph.crc;
                nav.dW = eph.omega;
                nav.dOmegaDot = eph.OMEGADot;
                nav.ulRefWeek = (ulong)nav.lWeek;
                nav.dTGD[0] = eph.TGD[0];
                nav.dTGD[1] = eph.TGD[1];

                // The same week wrap as Beidou. No shift is applied here, so these branches act
                // only on negative times produced by the ephemeris class.
                if (nav.lToe < 0)//be next week
                {
                    nav.ulRefWeek--;
                    nav.lToe = nav.lToe + 604800;
                }

                if (nav.lToc < 0)//be next week
                {
                    nav.lToc = nav.lToc + 604800;
                }
                nav.referenceTime = new GPStime((int)nav.ulRefWeek, nav.lToe);
                nav.iL2 = eph.codesOnL2;
                // Brings tow within half a week of toe. Example: with toe 600000, tow 100 is below
                // 600000 − 302400 and becomes 604900; with toe 100, tow 604000 becomes −800.
                if (eph.tow < eph.toe - 604800 / 2)
                    eph.tow += 604800;
                else if (eph.tow > eph.toe + 604800 / 2)
                    eph.tow -= 604800;
                nav.tom = eph.tow;
                nav.iSatHealth = eph.health;
                // Converts the URA index to accuracy in four linear segments: 0–49 in steps of
                // 0.01, 50–74 from 0.5 in steps of 0.02, 75–99 from 1 in steps of 0.04 and 100–125
                // from 2 in steps of 0.16. For example 60 gives 0.7 and 110 gives 3.6; higher
                // indices give −1.
                if (eph.indexURA <= 49)
                {
                    nav.dSatPrec = eph.indexURA * 0.01;
                }
                else if (eph.indexURA <= 74)
                {
                    nav.dSatPrec = 0.5 + (eph.indexURA - 50) * 0.02;
                }
                else if (eph.indexURA <= 99)
                {
                    nav.dSatPrec = 1 + (eph.indexURA - 75) * 0.04;
                }
                else if (eph.indexURA <= 125)
                {
                    nav.dSatPrec = 2 + (eph.indexURA - 100) * 0.16;
                }
                else
                {
                    nav.dSatPrec = -1;
                }
                // PRN 1–36 is accepted, and CurNavTime is compared by full time as for Beidou.
                if (nav.ulPRN > 0 && nav.ulPRN < 37)
                {
                    _bIs_GALNavFinished = true;
                    GalNavs.Add(nav);
                    if ((nav.referenceTime - CurNavTime) > 0)
                    {
                        CurNavTime = nav.referenceTime.Clone();
                    }
                }
            }
        }

        /// <summary>
        /// Reads a GLONASS ephemeris from the frame with the same big-endian, end-index cursor as
        /// the record decoders. The layout is prn at 1, a 16-bit value at 2–3, a 32-bit time at
        /// 4–7, a leap-second byte at 17, a 32-bit time at 19–22, single bytes at 23–28, then
        /// thirteen 8-byte doubles from 29 to 132.
        /// </summary>
        public GLONav ParseGloNav(byte[] data)
        {
            byte[] temp1 = new byte[8];//8位
            byte[] temp2 = new byte[6];
            byte[] temp3 = new byte[4];	//4位
            byte[] temp4 = new byte[2];

            int curposN = 0;
            curposN++;
            int prn = data[curposN];
            curposN += 2;
            MyCopy(data, temp4, 2, curposN);
            UInt16 iyear = BitConverter.ToUInt16(temp4, 0);
            curposN += 4;
            MyCopy(data, temp3, 4, curposN);
            double tow = BitConverter.ToUInt32(temp3, 0);
            curposN += 2;
            curposN += 4;
            curposN += 2;
            curposN += 1;
            curposN += 1;
            int leapsecond = data[curposN];
            curposN++;
            curposN += 4;
            MyCopy(data, temp3, 4, curposN);
            double nft = BitConverter.ToUInt32(temp3, 0);
            // Three hours are subtracted from the second time value before it is aligned with the
            // reference day.
            nft -= 3600 * 3;
            curposN++;
            byte mode = data[curposN];
            curposN++;
            byte dty = data[curposN];
            curposN++;
            int chen = (sbyte)data[curposN];
            curposN++;
            int actstate = data[curposN];
            curposN++;
            byte svhlth = data[curposN];
            curposN++;
            byte location = data[curposN];
            curposN += 8;

            MyCopy(data, temp1, 8, curposN);
            double xv = BitConverter.ToDouble(temp1, 0);
            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double xyl = BitConverter.ToDouble(temp1, 0);
            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double xylS = BitConverter.ToDouble(temp1, 0);
            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double yv = BitConverter.ToDouble(temp1, 0);
            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double yyl = BitConverter.ToDouble(temp1, 0);
            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double yylS = BitConverter.ToDouble(temp1, 0);
            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double zv = BitConverter.ToDouble(temp1, 0);
            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double zyl = BitConverter.ToDouble(temp1, 0);

            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double zylS = BitConverter.ToDouble(temp1, 0);


            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double tk = BitConverter.ToDouble(temp1, 0);

            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double taon = BitConverter.ToDouble(temp1, 0);

            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double gamma = BitConverter.ToDouble(temp1, 0);

            curposN += 8;
            MyCopy(data, temp1, 8, curposN);
            double utcs = BitConverter.ToDouble(temp1, 0);

            // iyear is passed as GPStime's week argument and the 32-bit time as its seconds. The
            // leap-second byte is then subtracted to form referenceTime, from which Tb is derived.
            GPStime gpstime = new GPStime(iyear, tow);
            GLONav eph = new GLONav();

            eph.referenceTime = gpstime - leapsecond;
            eph.Tb = Constant.GetTKFromUTC(eph.referenceTime);

            eph.prn = prn;
            eph.leapseconds = leapsecond;
            eph.TauN = -taon;
            eph.GammaN = gamma;

            // daytime is the second of the day and dayweek the start of that day in week seconds.
            // nft moves by one day when it is more than 12 hours away, so Tk lands nearest the
            // reference time. Example: reference second 90000 gives daytime 3600 and dayweek
            // 86400; nft 85000 exceeds 3600 + 43200, becomes −1400, and Tk = 85000.
            double daytime = eph.referenceTime.Second % 86400;
            double dayweek = eph.referenceTime.Second - daytime;

            if (nft < daytime - 43200)
            {
                nft += 24 * 3600;
            }
            else if (nft > daytime + 43200)
            {
                nft -= 24 * 3600;
            }
            eph.Tk = nft + dayweek;

            // The nine vector components are divided by 1000, and TauN takes the negated clock
            // value.
            eph.x = xv / 1000.0; eph.u = xyl / 1000.0; eph.xls = xylS / 1000.0; eph.status = actstate;
            eph.y = yv / 1000.0; eph.v = yyl / 1000.0; eph.yls = yylS / 1000.0;
            eph.channel = chen;
            eph.z = zv / 1000.0; eph.w = zyl / 1000.0; eph.zls = zylS / 1000.0;
            eph.rundays = 0;

            return eph;
        }

        /// <summary>
        /// Reads fourteen big-endian doubles after two leading bytes (indices 2–113), then three
        /// single bytes at 114–116; the cursor again points at each field's last byte.
        /// </summary>
        public NFileHeader ParseION(byte[] data)
        {
            byte[] temp1 = new byte[8];//8位
            byte[] temp2 = new byte[6];
            byte[] temp3 = new byte[4];	//4位
            byte[] temp4 = new byte[2];
            int curPosN = 1;
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN);   //alpha0
            double alpha0 = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //alpha1
            double alpha1 = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //alpha2
            double alpha2 = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //alpha3
            double alpha3 = BitConverter.ToDouble(temp1, 0);

            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //beta0
            double beta0 = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //beta1
            double beta1 = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //beta2
            double beta2 = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //beta3
            double beta3 = BitConverter.ToDouble(temp1, 0);

            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //A0 UTC
            double utc_a0 = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //A1 UTC
            double utc_a1 = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //utc_t UTC
            double utc_t = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //utc_w UTC
            double utc_w = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //LeapSeconds
            double leapSeconds = BitConverter.ToDouble(temp1, 0);
            curPosN += 8;
            MyCopy(data, temp1, 8, curPosN); //LeapSeconds future
            double leapSeconds_future = BitConverter.ToDouble(temp1, 0);
            curPosN += 1;
            byte tid = data[curPosN];
            curPosN += 1;
            int wnlsf = data[curPosN];
            curPosN += 1;
            int dn = data[curPosN];
            // UTC_W keeps CurNavTime's week rounded down to a multiple of 256 and adds the single
            // byte tid; week 2300 with tid 30 gives 2048 + 30 = 2078. Before any ephemeris has
            // been decoded, the week part is 0.
            var head = new NFileHeader()
            {
                A0 = alpha0,
                A1 = alpha1,
                A2 = alpha2,
                A3 = alpha3,
                B0 = beta0,
                B1 = beta1,
                B2 = beta2,
                B3 = beta3,
                UTC_A0 = utc_a0,
                UTC_A1 = utc_a1,
                UTC_T = (ulong)utc_t,
                UTC_W = CurNavTime.Week / 256 * 256 + tid,
                LeapSeconds = (int)utc_w
            };
            return head;
        }
    }
}
