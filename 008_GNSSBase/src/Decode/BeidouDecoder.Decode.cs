/*
 * Scans a raw receiver byte stream for frames that start with AA 44 12 (header length taken from
 * byte 3) or AA 44 B5 (fixed 24-byte header). It dispatches on the message id to decoders for GPS,
 * QZSS, BeiDou, Galileo and GLONASS ephemerides, ionosphere/UTC parameters, observation epochs,
 * IMU samples, fused solutions, events and configuration records. Each decoder checks the CRC
 * stored after the body, builds the program's record types, appends them to the class's shared
 * lists and raises the matching _bIs_… flag. GLONASS ephemerides fill GLOChannelDic, which later
 * observation messages read to pick wavelengths. In the B5 form, GPS and BeiDou ionosphere and UTC
 * halves are merged through shared fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GNSSBase.BaseCls;
using GNSSBase.Sate;

namespace GNSSBase.Decode
{
    public partial class BeidouDecoder
    {
        /// <summary>
        /// Walks Buffer one byte at a time looking for either sync pattern. When a complete message
        /// sits at that position, it parses the message and leaves i on the last byte it consumed,
        /// so the loop's own i++ resumes right after that message's fields. The return value is the
        /// nDecoded set by the last message branch that ran, which is Math.Max(0, i - 6) after that
        /// step back, or 0 if no branch ran. A frame cut off at the buffer end fails its length
        /// guard and is left unparsed. A null Buffer throws at Buffer.Length.
        /// </summary>
        public int Decode(byte[] Buffer)
        {
            // nDecoded changes only inside a message branch. A buffer without any recognised,
            // fully present message therefore returns 0, even if sync bytes were found in it.
            int nDecoded = 0;
            // The bound keeps at least 28 bytes after i, which covers the three sync bytes and the
            // farthest fixed header read below (the 2-byte field at i + 24). A buffer of 28 bytes
            // or fewer is never scanned at all. Body reads are not covered by this bound and are
            // guarded separately in each message branch.
            for (int i = 0; i < (Buffer.Length - 28); i++)
            {
                // First sync form. The header size is read from byte 3 instead of being fixed, and
                // the message id and body length sit at offsets 4 and 8. This differs from the B5
                // form further down, where the body length is at offset 6.
                if (Buffer[i] == 0xAA && Buffer[i + 1] == 0x44 && Buffer[i + 2] == 0x12)
                {
                    // decodeState is set to 1 for every sync found, whether or not the message is
                    // later decoded. Nothing in this method sets it back.
                    decodeState = 1;
                    // numpackages counts sync patterns found, not messages stored. CRC failures,
                    // unknown ids and truncated frames are all counted.
                    numpackages++;

                    // The counter restarts at 0 once it passes 2147483642, which keeps the later
                    // increment from overflowing int. It is therefore a wrapping tally rather than
                    // a running total.
                    if (numpackages > 2147483642)   // 小于int型最大值，防止报错
                        numpackages = 0;

                    // headerLong is added to i below to reach the body. A wrong value here
                    // therefore moves every body read and the CRC position, and the CRC compare
                    // then decides whether anything is stored.
                    uint headerLong = Buffer[i + 3];        // 偏移3，字节数，单字节
                    // Every multi-byte field in this method is read with BitConverter, which uses
                    // the host's byte order. The id alone selects which body layout is applied
                    // below.
                    ushort msgid = System.BitConverter.ToUInt16(Buffer, i + 4);     // 偏移4，消息Id，2字节
                    ushort datalen = System.BitConverter.ToUInt16(Buffer, i + 8);    // 偏移8，消息体的长度，为有效数据长度。2字节

                    // A header claiming a body over 10000 bytes is ignored without moving i, so
                    // scanning resumes at the byte after the first sync byte. The limit also keeps
                    // datalen from placing the CRC read far outside the buffer.
                    if (datalen <= 10000)
                    {
                        // port_addr comes from header byte 13. Most storage steps below drop
                        // records whose port_addr is 20, even though those records are still
                        // parsed and CRC-checked. The ionosphere, IMU, solution, event,
                        // configuration and time-tag branches do not test it.
                        uint port_addr = Buffer[i + 13];
                        // week and milliseconds are the header's time tag. Several ephemeris
                        // branches shift week by one while aligning times, and the observation
                        // branches use both values as the epoch time. Both are locals, so a change
                        // affects only this message.
                        uint week = System.BitConverter.ToUInt16(Buffer, i + 14);
                        uint milliseconds = System.BitConverter.ToUInt32(Buffer, i + 16);
                        uint reserve = System.BitConverter.ToUInt16(Buffer, i + 24);

                        // From here on, i points at the first body byte. The CRC is read at i +
                        // datalen and is checked over headerLong + datalen bytes starting at i -
                        // headerLong, which is header plus body. If no branch below matches the
                        // id, i stays here and the loop's i++ resumes scanning one byte into the
                        // body.
                        i += (int)headerLong;   // 开始消息体的解析 

                        // Each branch needs datalen + 4 bytes, so that the trailing 4-byte CRC
                        // lies inside the buffer. It also needs a fixed minimum (224 here)
                        // covering the fixed-size field reads. If either test fails, nothing is
                        // parsed, nDecoded is not updated and the loop moves on.
                        if (msgid == 1047 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 224)	//北斗星历
                        {
                            // The CRC is the 4 bytes immediately after the body. It is widened to
                            // UInt64 only for the compare with the uint computed over header and
                            // body.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            // Both CRC helpers are given the header start as the offset and header
                            // plus body as the length, so the stored CRC itself is excluded. The
                            // ephemeris and ionosphere branches compare against
                            // CalculateBlockCRC32_2. The observation, tagged and time-tag branches
                            // compare against CalculateBlockCRC32.
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                // Fields are read strictly in order, with i moved past each one.
                                // The body layout is therefore defined entirely by this sequence
                                // of reads and increments, and inserting or removing a read shifts
                                // every later field.
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                // toe is the first time field in the body. ref_toe, read after the
                                // week and two 4-byte words, is the one the stored record uses as
                                // lToe and for referenceTime.
                                double toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint health = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint age = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ref_week = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint top_second = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double ref_toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double squared_A = System.BitConverter.ToDouble(Buffer, i);			// 长半轴平方
                                i += 8;
                                double delta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                // Moves toe by one week (604800 s) so that it lies within half a
                                // week (302400 s) of ref_toe, and moves week the opposite way.
                                // Example: ref_toe 600000 and toe 1000 differ by 599000, so week
                                // drops by one and toe becomes 605800. In this branch the adjusted
                                // toe feeds only tom; the record's week fields come from ref_week.
                                if (ref_toe - toe > 302400)
                                {
                                    week -= 1;
                                    toe += 604800;
                                }
                                else if (toe - ref_toe > 302400)
                                {
                                    week += 1;
                                    toe -= 604800;
                                }

                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cuc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cus = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double c_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double crs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cis = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, i);    // i的变化率，
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                // IODC arrives as a 4-byte unsigned integer and is kept as a
                                // double.
                                double iodc = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double toc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                // tgd2 stays 0.0 unless the body is exactly 232 bytes long, so
                                // shorter bodies produce records with a zero second delay.
                                double tgd2 = 0.0;
                                // The 232-byte layout carries one extra 8-byte delay term ahead of
                                // f0. Any other length reads f0 straight after tgd, so every later
                                // field sits 8 bytes earlier than in the 232-byte layout.
                                if (datalen == 232)		//北斗.
                                {
                                    tgd2 = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                }

                                double f0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                // Only 2 bytes are read here, but i advances 4, stepping over the
                                // 2 bytes that follow the value.
                                uint user_rang_age = System.BitConverter.ToUInt16(Buffer, i);
                                i += 4;
                                double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double reserve2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                // The CMPNav is created before the PRN test. If the test fails,
                                // the object is simply discarded and nothing is added.
                                CMPNav cmpNav = new CMPNav();
                                // PRNs below 64 are kept as they are, and PRNs above 160 have 160
                                // subtracted (161 becomes 1). PRNs from 64 to 160 produce no
                                // record, although i has already moved past the body.
                                if (prn < 64 || prn > 160)
                                {
                                    if (prn < 64)
                                        cmpNav.ulPRN = prn;
                                    else
                                        cmpNav.ulPRN = prn - 160;
                                    cmpNav.lToc = toc;
                                    cmpNav.lWeek = ref_week;
                                    cmpNav.dAf0 = f0;
                                    cmpNav.dAf1 = f1;
                                    cmpNav.dAf2 = f2;
                                    cmpNav.iIODE = (int)iode;
                                    cmpNav.dCrs = crs;
                                    cmpNav.dDlta_N = delta_n;
                                    cmpNav.dM0 = m0;
                                    cmpNav.dCuc = cuc;
                                    cmpNav.dE = e;
                                    cmpNav.dCus = cus;
                                    // The message carries the square of the semi-major axis, per
                                    // the field comment, while dSqr_A holds its square root. A
                                    // negative received value therefore yields NaN.
                                    cmpNav.dSqr_A = Math.Sqrt(squared_A);
                                    // lToe takes the receiver's reference toe, not the first toe
                                    // field that the week alignment above may have changed.
                                    cmpNav.lToe = ref_toe;
                                    cmpNav.dCic = cic;
                                    cmpNav.dOmega = omega;
                                    cmpNav.dCis = cis;
                                    cmpNav.dI = i0;
                                    cmpNav.dCrc = c_rc;
                                    cmpNav.dW = w;
                                    cmpNav.dOmegaDot = odot;
                                    cmpNav.dIdot = idot;
                                    cmpNav.ulRefWeek = ref_week;
                                    cmpNav.iSatHealth = (int)health;
                                    cmpNav.dTGD = tgd;
                                    cmpNav.dTGD2 = tgd2;
                                    cmpNav.dIODC = iodc;

                                    // tom is built from ref_week and the aligned toe, then moved
                                    // 14 seconds earlier with GPStime's minus operator. Only the
                                    // Second part is kept, so tom carries no week.
                                    GPStime gpstime = new GPStime((int)ref_week, toe);
                                    gpstime -= 14.0;
                                    cmpNav.tom = gpstime.Second;

                                    GPStime time = new GPStime((int)cmpNav.ulRefWeek, ref_toe);
                                    cmpNav.referenceTime = time;
                                    // A record counts as a duplicate when PRN, lToe, dAf0, dM0 and
                                    // dIdot all match exactly, with floating-point equality. The
                                    // scan is linear over every BeiDou record stored so far, so
                                    // its cost grows with the list.
                                    bool isContain = false;
                                    for (int k = 0; k < BeidouNavs.Count; k++)
                                    {
                                        if (BeidouNavs[k].ulPRN == cmpNav.ulPRN && BeidouNavs[k].lToe == cmpNav.lToe
                                            && BeidouNavs[k].dAf0 == cmpNav.dAf0 && BeidouNavs[k].dM0 == cmpNav.dM0 && BeidouNavs[k].dIdot == cmpNav.dIdot)
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }

                                    // Duplicates and records from port 20 are dropped.
                                    // _bIs_BDSNavFinished is raised only when a new record is
                                    // actually appended.
                                    if (!isContain && port_addr != 20)
                                    {
                                        BeidouNavs.Add(cmpNav);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }
                            }
                            // Stepping back one byte offsets the for-loop's i++, so scanning
                            // resumes at the first byte after the fields just read; the CRC bytes
                            // are then scanned like ordinary data. After a CRC failure, i still
                            // sits at the body start, so scanning resumes there.
                            i = i - 1;
                            // Example: a header starting at offset 0 with headerLong 28 and a
                            // failed CRC leaves i at 28. It is stepped back to 27, which gives
                            // nDecoded 21.
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 1122 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 224)	//伽利略星历
                        {
                            // The Galileo layout (id 1122) puts the CRC in the same place, right
                            // after datalen body bytes, and checks it with the same helper as the
                            // other ephemerides.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                // PRN is a 4-byte field here. Each of the two following 4-byte
                                // validity words becomes true for any nonzero value.
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                bool E5aVaildFlag = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, i));
                                i += 4;
                                bool E1BNDataValid = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, i));
                                i += 4;
                                // The three health bytes feed iSatHealth below. The E5a byte is
                                // used alone when the E5a flag is set; otherwise the E1B and E5b
                                // bytes are combined with a bitwise AND.
                                byte E1BSVHealth = Buffer[i];
                                i++;
                                byte E5aSVHealth = Buffer[i];
                                i++;
                                byte E5bSVHealth = Buffer[i];
                                i++;

                                byte SourceOfIonDataUsed = Buffer[i];
                                i++;
                                byte DataValidStatus = Buffer[i];
                                i++;
                                byte spare = Buffer[i];
                                i++;
                                byte TOAUsedInDataCalc = Buffer[i];
                                i++;
                                byte SISMA = Buffer[i];
                                i++;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;
                                uint toe = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                // This alignment runs the other way from the BeiDou case. toe
                                // stays as received, and the header time is moved so that week
                                // ends within half a week of toe. Example: a header time of 600000
                                // s against toe 1000 s differs by 599000 s, so week rises by one.
                                if (toe - milliseconds / 1000.0 > 302400)
                                {
                                    week -= 1;
                                    milliseconds += 604800000;
                                }
                                else if (milliseconds / 1000.0 - toe > 302400)
                                {
                                    week += 1;
                                    milliseconds -= 604800000;
                                }

                                // Unlike the GPS and BeiDou layouts, this field already holds the
                                // square root of the semi-major axis. It is stored as received,
                                // with no Math.Sqrt.
                                double sqr_a = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double delta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_uc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_us = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_rs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_ic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_is = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0dot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                // Two clock sets follow, each with its own reference time:
                                // ref_time with af0–af2, then ref_time2 with F0–F2. The validity
                                // flags decide which set is stored.
                                uint ref_time = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double af0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double af1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double af2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint ref_time2 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double F0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double F1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double F2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double BGD_E1E5a = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double BGD_E1E5b = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint reserve1 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;

                                // Galileo PRNs 1 to 37 are accepted here. The B5 Galileo branches
                                // accept only 1 to 36.
                                if (prn > 0 && prn <= 37)
                                {
                                    GALNav galNav = new GALNav();
                                    galNav.ulPRN = prn;
                                    // lWeek and ulRefWeek take the header week after the half-week
                                    // correction above. The body carries no week of its own.
                                    galNav.lWeek = week;
                                    galNav.ulRefWeek = week;
                                    galNav.iIODE = (int)iode;
                                    galNav.dTGD[0] = BGD_E1E5a;
                                    galNav.dTGD[1] = BGD_E1E5b;
                                    galNav.dCrs = C_rs;
                                    galNav.dDlta_N = delta_n;
                                    galNav.dM0 = m0;
                                    galNav.dCuc = C_uc;
                                    galNav.dE = e;
                                    galNav.dCus = C_us;
                                    galNav.dSqr_A = sqr_a;
                                    galNav.lToe = toe;
                                    galNav.dCic = C_ic;
                                    galNav.dOmega = omega;
                                    galNav.dCis = C_is;
                                    galNav.dI = i0;
                                    galNav.dCrc = C_rc;
                                    galNav.dW = w;
                                    galNav.dOmegaDot = odot;
                                    galNav.dIdot = i0dot;

                                    // dataSource records which data set the record came from. It
                                    // is 0x0102 when the E5a flag is set. Otherwise, when E1B data
                                    // is valid, it is 0x0200 plus 0x0001 for healthy E1B and plus
                                    // 0x0004 for healthy E5b. Example: E1B valid with both health
                                    // bytes 0 gives 0x0205. With neither flag set, dataSource
                                    // keeps its default.
                                    if (E5aVaildFlag)
                                    {
                                        galNav.dataSource = 0x0102;
                                    }
                                    else if (E1BNDataValid)
                                    {
                                        galNav.dataSource = 0x0200;
                                        if (E1BSVHealth == 0)
                                        {
                                            galNav.dataSource |= 0x0001;
                                        }

                                        if (E5bSVHealth == 0)
                                        {
                                            galNav.dataSource |= 0x0004;
                                        }
                                    }

                                    // referenceTime pairs the corrected header week with the
                                    // body's toe, converted from uint to the time's seconds.
                                    GPStime time = new GPStime((int)galNav.ulRefWeek, toe);
                                    galNav.referenceTime = time;//参考时刻
                                    // E5a data takes precedence over E1B. When neither flag is
                                    // set, the clock terms, health and lToc keep their defaults,
                                    // but the record is still stored.
                                    if (E5aVaildFlag)
                                    {
                                        galNav.dAf0 = af0;
                                        galNav.dAf1 = af1;
                                        galNav.dAf2 = af2;
                                        galNav.iSatHealth = Convert.ToInt32(E5aSVHealth);//  该位表示导航数据中所含的卫星健康状况
                                        galNav.lToc = ref_time;// 时钟修正参数的参考时刻
                                    }
                                    else if (E1BNDataValid)
                                    {
                                        galNav.dAf0 = F0;
                                        galNav.dAf1 = F1;
                                        galNav.dAf2 = F2;
                                        // Health here is the bitwise AND of the E1B and E5b bytes.
                                        // It is nonzero only if both bytes share a set bit: 1 and
                                        // 2 give 0, while 3 and 2 give 2.
                                        galNav.iSatHealth = Convert.ToInt32(E1BSVHealth & E5bSVHealth);// 该位表示导航数据中所含的卫星健康状况
                                        galNav.lToc = ref_time2;// 时钟修正参数的参考时刻
                                    }

                                    // The duplicate test mirrors the BeiDou one, matching PRN,
                                    // lToe, dAf0, dM0 and dIdot exactly, so a re-broadcast
                                    // identical set is stored only once.
                                    bool isContain = false;
                                    for (int k = 0; k < GALNavs.Count; k++)
                                    {
                                        if (GALNavs[k].ulPRN == galNav.ulPRN && GALNavs[k].lToe == galNav.lToe
                                            && GALNavs[k].dAf0 == galNav.dAf0 && GALNavs[k].dM0 == galNav.dM0 && GALNavs[k].dIdot == galNav.dIdot) 
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }

                                    if (!isContain && port_addr != 20)
                                    {
                                        GALNavs.Add(galNav);
                                        _bIs_GALNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if ((msgid == 7 || msgid == 14) && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 224)	// GPS/QZS/北斗广播星历
                        {
                            // Ids 7 and 14 share this layout. The PRN range tested further down
                            // decides whether the result becomes a GPS, QZSS or BeiDou record.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                double toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint health = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint age = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ref_week = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint top_second = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double ref_toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                // This is the same half-week alignment as in the BeiDou branch.
                                // Here the shifted week also feeds the 1024-week rollover check
                                // that follows.
                                if (ref_toe - toe > 302400)
                                {
                                    week -= 1;
                                    toe += 604800;
                                }
                                else if (toe - ref_toe > 302400)
                                {
                                    week += 1;
                                    toe -= 604800;
                                }

                                // If the header week exceeds ref_week by an exact multiple of
                                // 1024, ref_week is replaced by the header week. Example: week
                                // 2300 against ref_week 252 differs by 2048, so ref_week becomes
                                // 2300. Week 2300 against ref_week 2299 leaves it unchanged.
                                if (week > ref_week && (week - ref_week) % 1024 == 0)
                                {
                                    ref_week = week;
                                }

                                double squared_A = System.BitConverter.ToDouble(Buffer, i);			// 长半轴平方
                                i += 8;
                                double deta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cuc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cus = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double c_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double crs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cis = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double iodc = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double toc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint user_rang_age = System.BitConverter.ToUInt16(Buffer, i);
                                i += 4;
                                double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                // The last 8-byte field is stored in dSatPrec after taking its
                                // square root, for both GPS and QZSS records.
                                double adot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                // PRNs up to 160 become NavData (GPS or QZSS), and higher PRNs
                                // become BeiDou records with 160 subtracted. A PRN of 0 falls into
                                // the NavData path.
                                if (prn <= 160)	//GPS/QZS星历
                                {
                                    NavData m_SatCur = new NavData();
                                    m_SatCur.ulPRN = prn;
                                    m_SatCur.lToc = toc;
                                    m_SatCur.lWeek = ref_week;
                                    m_SatCur.dAf0 = f0;
                                    m_SatCur.dAf1 = f1;
                                    m_SatCur.dAf2 = f2;
                                    m_SatCur.iIODE = (int)iode;
                                    m_SatCur.dCrs = crs;
                                    m_SatCur.dDlta_N = deta_n;
                                    m_SatCur.dM0 = m0;
                                    m_SatCur.dCuc = cuc;
                                    m_SatCur.dE = e;
                                    m_SatCur.dCus = cus;
                                    m_SatCur.dSqr_A = Math.Sqrt(squared_A);
                                    m_SatCur.lToe = ref_toe;
                                    m_SatCur.dCic = cic;
                                    m_SatCur.dOmega = omega;
                                    m_SatCur.dCis = cis;
                                    m_SatCur.dI = i0;
                                    m_SatCur.dCrc = c_rc;
                                    m_SatCur.dW = w;
                                    m_SatCur.dOmegaDot = odot;
                                    m_SatCur.ulRefWeek = ref_week;
                                    m_SatCur.dIdot = idot;
                                    m_SatCur.iSatHealth = (int)health;
                                    m_SatCur.dTGD = tgd;
                                    m_SatCur.dIODC = iodc;

                                    GPStime time = new GPStime((int)m_SatCur.ulRefWeek, ref_toe);
                                    m_SatCur.referenceTime = time;
                                    m_SatCur.dSatPrec = Math.Sqrt(adot);

                                    bool isExit = false;
                                    // PRNs up to 32 go to GPSNavs, and 33 to 160 are treated as
                                    // QZSS.
                                    if (prn <= 32)
                                    {
                                        for (int k = 0; k < GPSNavs.Count; k++)
                                        {
                                            if (GPSNavs[k].ulPRN == m_SatCur.ulPRN && GPSNavs[k].lToe == m_SatCur.lToe 
                                                && GPSNavs[k].dAf0 == m_SatCur.dAf0 && GPSNavs[k].dM0 == m_SatCur.dM0 && GPSNavs[k].dIdot == m_SatCur.dIdot) 
                                            {
                                                isExit = true;
                                                break;
                                            }
                                        }

                                        if (!isExit && port_addr != 20)
                                        {
                                            GPSNavs.Add(m_SatCur);
                                            _bIs_GPSNavFinished = true;
                                        }
                                    }
                                    else
                                    {
                                        // QZSS PRNs are renumbered by subtracting 32 and passing
                                        // the result through Constant.GetSatPrn_I before the
                                        // duplicate check. QZSNavs entries are therefore stored
                                        // and compared by that converted number.
                                        m_SatCur.ulPRN = (uint)Constant.GetSatPrn_I((int)(m_SatCur.ulPRN - 32));
                                        for (int k = 0; k < QZSNavs.Count; k++)
                                        {
                                            if (QZSNavs[k].ulPRN == m_SatCur.ulPRN && QZSNavs[k].lToe == m_SatCur.lToe 
                                                && QZSNavs[k].dAf0 == m_SatCur.dAf0 && QZSNavs[k].dM0 == m_SatCur.dM0 && QZSNavs[k].dIdot == m_SatCur.dIdot)
                                            {
                                                isExit = true;
                                                break;
                                            }
                                        }

                                        if (!isExit && port_addr != 20)
                                        {
                                            QZSNavs.Add(m_SatCur);
                                            _bIs_QZSNavFinished = true;
                                        }

                                    }
                                }
                                else
                                {
                                    // BeiDou records from this layout get no dTGD2 and no
                                    // dSatPrec, because only the GPS/QZSS path sets dSatPrec.
                                    CMPNav cmpNav = new CMPNav();
                                    cmpNav.lToc = toc;
                                    cmpNav.lWeek = ref_week;
                                    cmpNav.ulPRN = prn - 160;
                                    cmpNav.dAf0 = f0;
                                    cmpNav.dAf1 = f1;
                                    cmpNav.dAf2 = f2;
                                    cmpNav.iIODE = (int)iode;
                                    cmpNav.dCrs = crs;
                                    cmpNav.dDlta_N = deta_n;
                                    cmpNav.dM0 = m0;
                                    cmpNav.dCuc = cuc;
                                    cmpNav.dE = e;
                                    cmpNav.dCus = cus;
                                    cmpNav.dSqr_A = Math.Sqrt(squared_A);
                                    cmpNav.lToe = ref_toe;
                                    cmpNav.dCic = cic;
                                    cmpNav.dOmega = omega;
                                    cmpNav.dCis = cis;
                                    cmpNav.dI = i0;
                                    cmpNav.dCrc = c_rc;
                                    cmpNav.dW = w;
                                    cmpNav.dOmegaDot = odot;
                                    cmpNav.dIdot = idot;
                                    cmpNav.ulRefWeek = ref_week;
                                    cmpNav.iSatHealth = (int)health;
                                    cmpNav.dTGD = tgd;
                                    cmpNav.dIODC = iodc;

                                    GPStime time = new GPStime((int)cmpNav.ulRefWeek, ref_toe);
                                    cmpNav.referenceTime = time;
                                    bool isContain = false;
                                    for (int k = 0; k < BeidouNavs.Count; k++)
                                    {
                                        if (BeidouNavs[k].ulPRN == cmpNav.ulPRN && BeidouNavs[k].lToe == cmpNav.lToe 
                                            && BeidouNavs[k].dAf0 == cmpNav.dAf0 && BeidouNavs[k].dM0 == cmpNav.dM0 && BeidouNavs[k].dIdot == cmpNav.dIdot) 
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }
                                    if (!isContain && port_addr != 20)
                                    {
                                        BeidouNavs.Add(cmpNav);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }

                        // This if starts a second dispatch chain after the ephemeris chain above.
                        // The ids differ, so at most one branch of either chain runs for a given
                        // header. Raw subframes need at least 102 bytes: a 12-byte prefix plus
                        // three 30-byte subframes.
                        if (msgid == 41 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 102)	//GPS-LNAV 原始子帧
                        {
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                // The 12-byte prefix holds PRN, reference week and status. They
                                // are read at fixed offsets from i, and i moves past the prefix
                                // only afterwards.
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);
                                uint reference_GPS_WN = System.BitConverter.ToUInt32(Buffer, i + 4);
                                // This is the same 1024-week rollover repair as in the
                                // broadcast-ephemeris branch. It is applied to the week later
                                // stored as GpsWeek and used for TOC.
                                if (week > reference_GPS_WN && (week - reference_GPS_WN) % 1024 == 0)
                                {
                                    reference_GPS_WN = week;
                                }
                                uint status = System.BitConverter.ToUInt32(Buffer, i + 8);
                                int npage;
                                // page collects 24 three-byte words: 8 kept words from each of the
                                // three subframes, filled by the word loop below.
                                byte[,] page = new byte[24, 3];
                                i = i + 12;
                                byte[] page1 = new byte[30];
                                byte[] page2 = new byte[30];
                                byte[] page3 = new byte[30];
                                // The three subframes are copied out for bit extraction. The word
                                // loop below reads the same bytes again straight from Buffer,
                                // starting at the same i.
                                Array.Copy(Buffer, i, page1, 0, 30);
                                Array.Copy(Buffer, i + 30, page2, 0, 30);
                                Array.Copy(Buffer, i + 60, page3, 0, 30);
                                List<byte[]> pageBuffer = new List<byte[]>();
                                pageBuffer.Add(page1);
                                pageBuffer.Add(page2);
                                pageBuffer.Add(page3);
                                int IODE = 0;
                                int IODC = 0;
                                uint URA = 0;
                                double TGD = 0.0;
                                // Each subframe is classified by the 3-bit field at bit 43, held
                                // in TLM. Type 2 supplies IODE, and type 1 supplies TGD, IODC and
                                // URA. If no subframe has a given type, the matching values stay
                                // 0. If two do, the later one wins.
                                for (int j = 0; j < pageBuffer.Count; j++)
                                {
                                    int TLM = (int)GetBitUInt64(pageBuffer[j], 43, 3);

                                    if (TLM == 2)
                                    {
                                        IODE = (int)GetBitUInt64(pageBuffer[j], 48, 8);
                                    }
                                    if (TLM == 1)
                                    {
                                        // TGD is the signed field at bit position DBS_PRN_PLUS, 8
                                        // bits wide, scaled by TWOM31.
                                        TGD = GetBitInt64(pageBuffer[j], DBS_PRN_PLUS, 8) * TWOM31;
                                        // IODC joins 2 high bits from bit 70 with 8 low bits from
                                        // bit 168. Example: high bits 3 and a low byte of 0x12
                                        // give 3 × 256 + 18 = 786.
                                        IODC = (int)((GetBitUInt64(pageBuffer[j], 70, 2) << 8) + GetBitUInt64(pageBuffer[j], 168, 8));
                                        // URA is the 4-bit field at bit 60. It is later converted
                                        // into SateN by Constant.uravalue.
                                        URA = (uint)GetBitUInt64(pageBuffer[j], 60, 4);
                                    }
                                }
                                // Walks the 30 three-byte words of the three subframes in order
                                // and skips the first two words of each group of ten. Page row r
                                // then holds word (r mod 8) + 2 of subframe r / 8, counting from
                                // zero. Example: m = 12 lands in row 8, the first kept word of the
                                // second subframe. Afterwards i sits 90 bytes past the prefix.
                                npage = 0;
                                for (int m = 0; m < 30; m++)
                                {
                                    if ((m % 10) < 2)
                                    {
                                        i = i + 3;
                                        continue;
                                    }
                                    for (int j = 0; j < 3; j++)
                                    {
                                        page[npage, j] = Buffer[i];
                                        i++;
                                    }
                                    npage++;
                                }
                                ushort key = 0;
                                ushort savekey = 0;

                                // Each MACRO_MAKE_EPH_WORD call takes two row/column positions in
                                // page and fills key or savekey by reference. The scale constants
                                // then turn the raw integers into ephemeris values. TOE is simply
                                // the raw value times 16.
                                MACRO_MAKE_EPH_WORD(ref key, 15, 0, 15, 1, page);
                                double TOE = (uint)(key * 16);

                                MACRO_MAKE_EPH_WORD(ref key, 9, 2, 10, 0, page);
                                MACRO_MAKE_EPH_WORD(ref savekey, 10, 1, 10, 2, page);
                                // key << 16 promotes the ushort to int, so the combined 32-bit
                                // value is signed and its top bit gives the sign. E, sqrtA and i0
                                // below cast to ulong first and are therefore read as unsigned.
                                double M0 = ((key << 16) | savekey) * PITWOM31;

                                MACRO_MAKE_EPH_WORD(ref key, 9, 0, 9, 1, page);
                                // The (short) cast reads the 16-bit word as signed. For example,
                                // 0xFFFF becomes −1, so deltan is −PITWOM43.
                                double deltan = (short)key * PITWOM43;

                                MACRO_MAKE_EPH_WORD(ref key, 11, 2, 12, 0, page);
                                MACRO_MAKE_EPH_WORD(ref savekey, 12, 1, 12, 2, page);
                                // E is unsigned because key is widened to ulong before the shift,
                                // so a set top bit adds magnitude instead of making the value
                                // negative.
                                double E = (((ulong)key << 16) | savekey) * TWOM33;

                                MACRO_MAKE_EPH_WORD(ref key, 13, 2, 14, 0, page);
                                MACRO_MAKE_EPH_WORD(ref savekey, 14, 1, 14, 2, page);
                                double sqrtA = (((ulong)key << 16) | savekey) * TWOM19;

                                // key is filled twice from row 0, and only the second fill feeds
                                // the health bits.
                                MACRO_MAKE_EPH_WORD(ref key, 0, 0, 0, 1, page);
                                MACRO_MAKE_EPH_WORD(ref key, 0, 1, 0, 2, page);
                                // Health is the 6 bits above the lowest two bits of key. The value
                                // 32 is stored as −1.
                                int Health1 = (key >> 2) & 0x3F;
                                if (Health1 == 32)
                                {
                                    Health1 = -1;
                                }

                                MACRO_MAKE_EPH_WORD(ref key, 16, 2, 17, 0, page);
                                MACRO_MAKE_EPH_WORD(ref savekey, 17, 1, 17, 2, page);
                                double omega0 = ((key << 16) | savekey) * PITWOM31;

                                MACRO_MAKE_EPH_WORD(ref key, 18, 2, 19, 0, page);
                                MACRO_MAKE_EPH_WORD(ref savekey, 19, 1, 19, 2, page);
                                double i0 = (((ulong)key << 16) | savekey) * PITWOM31;

                                MACRO_MAKE_EPH_WORD(ref key, 20, 2, 21, 0, page);
                                MACRO_MAKE_EPH_WORD(ref savekey, 21, 1, 21, 2, page);
                                double omega = ((key << 16) | savekey) * PITWOM31;

                                // odot takes its high part from page[22,0] after MACRO_SET_UPPER.
                                // It then combines that part with savekey as a signed 32-bit
                                // value, as M0 does, scaled by PITWOM43.
                                key = page[22, 0];
                                MACRO_SET_UPPER(ref key);
                                MACRO_MAKE_EPH_WORD(ref savekey, 22, 1, 22, 2, page);
                                double odot = ((key << 16) | savekey) * PITWOM43;

                                // This builds a 14-bit signed value: key is shifted right by 2,
                                // and if bit 13 is then set, the top two bits are filled. Example:
                                // 0xFFFC becomes 0x3FFF and then 0xFFFF, which is −1, so EDOT is
                                // −PITWOM43. EDOT is stored as Idot.
                                MACRO_MAKE_EPH_WORD(ref key, 23, 1, 23, 2, page);
                                key = (ushort)(key >> 2);
                                if ((key & 0x2000) != 0)
                                {
                                    key |= 0xC000;
                                }
                                double EDOT = (short)key * PITWOM43;

                                // The harmonic correction terms are 16-bit signed words. Cuc, Cus,
                                // Cic and Cis are scaled by TWOM29, and Crc and Crs by TWOM5.
                                MACRO_MAKE_EPH_WORD(ref key, 11, 0, 11, 1, page);
                                double Cuc = (short)key * TWOM29;

                                MACRO_MAKE_EPH_WORD(ref key, 13, 0, 13, 1, page);
                                double Cus = (short)key * TWOM29;

                                MACRO_MAKE_EPH_WORD(ref key, 20, 0, 20, 1, page);
                                double Crc = (short)key * TWOM5;

                                MACRO_MAKE_EPH_WORD(ref key, 8, 1, 8, 2, page);
                                double Crs = (short)key * TWOM5;

                                MACRO_MAKE_EPH_WORD(ref key, 16, 0, 16, 1, page);
                                double Cic = (short)key * TWOM29;

                                MACRO_MAKE_EPH_WORD(ref key, 18, 0, 18, 1, page);
                                double Cis = (short)key * TWOM29;

                                // toc is the raw word times 16 seconds, mirroring the TOE scaling
                                // above.
                                MACRO_MAKE_EPH_WORD(ref key, 5, 1, 5, 2, page);
                                double bitToS = 16;
                                double toc = key * bitToS;

                                // af2 takes its 16 bits from page[6,0] after MACRO_SET_UPPER, read
                                // as signed and scaled by TWOM55.
                                key = page[6, 0];
                                MACRO_SET_UPPER(ref key);
                                double af2 = (short)key * TWOM55;

                                MACRO_MAKE_EPH_WORD(ref key, 6, 1, 6, 2, page);
                                double af1 = (short)key * TWOM43;

                                key = page[7, 0];
                                MACRO_SET_UPPER(ref key);
                                MACRO_MAKE_EPH_WORD(ref savekey, 7, 1, 7, 2, page);
                                // The two lowest bits of savekey are cleared before it forms the
                                // low half of the signed af0 value scaled by TWOM3125.
                                savekey = (ushort)(savekey & 0xFFFC);
                                double af0 = ((key << 16) | savekey) * TWOM3125;

                                // GpsSat gathers the decoded set, and GetNavData converts it into
                                // the NavData stored in GPSNavs. Crc is assigned twice with the
                                // same value.
                                GpsSat oGPSSat = new GpsSat();
                                oGPSSat.Prn = (Int16)prn;
                                oGPSSat.Clockd = af0;
                                oGPSSat.Clockv = af1;
                                oGPSSat.Clocka = af2;
                                oGPSSat.IODE = IODE;
                                oGPSSat.Crs = Crs;
                                oGPSSat.deltan = deltan;
                                oGPSSat.M0 = M0;
                                oGPSSat.Cuc = Cuc;
                                oGPSSat.E = E;
                                oGPSSat.Cus = Cus;
                                oGPSSat.sA = sqrtA;
                                oGPSSat.TOE = TOE;
                                oGPSSat.Cic = Cic;
                                oGPSSat.Omega = omega0;
                                oGPSSat.Cis = Cis;
                                oGPSSat.I0 = i0;
                                oGPSSat.Crc = Crc;
                                oGPSSat.W = omega;
                                oGPSSat.Omegadot = odot;
                                oGPSSat.Idot = EDOT;
                                oGPSSat.GpsWeek = reference_GPS_WN;
                                oGPSSat.Crc = Crc;
                                oGPSSat.SateHealth = Health1;
                                oGPSSat.SateN = Constant.uravalue((int)URA);
                                oGPSSat.TGD = TGD;
                                oGPSSat.IODC = IODC;
                                // TOC becomes a calendar value through GPStime.datetime, built
                                // from the rollover-corrected week and toc.
                                GPStime gpstime = new GPStime();
                                gpstime.Week = (int)reference_GPS_WN;
                                gpstime.Second = toc;
                                oGPSSat.TOC = gpstime.datetime;

                                // Unlike the message-based GPS branch, duplicates here are matched
                                // only on PRN and on lToe against TOE.
                                bool isExit = false;
                                for (int k = 0; k < GPSNavs.Count; k++)
                                {
                                    if ((int)GPSNavs[k].ulPRN == oGPSSat.Prn && GPSNavs[k].lToe == oGPSSat.TOE)
                                    {
                                        isExit = true;
                                        break;
                                    }
                                }
                                // Only PRNs whose absolute value is at most 32 are stored, and
                                // port 20 records are dropped.
                                if (!isExit && Math.Abs(oGPSSat.Prn) <= 32 && port_addr != 20)
                                {
                                    GPSNavs.Add(oGPSSat.GetNavData());
                                    _bIs_GPSNavFinished = true;
                                }
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 723 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 144)	//GLO Nav
                        {
                            // The GLONASS ephemeris (id 723) needs at least 144 bytes. The reads
                            // below walk fixed offsets, with single-byte skips for fields that are
                            // not kept.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                // nslot has 37 subtracted to form the stored prn, and chn has 7
                                // subtracted to form the frequency channel.
                                Int16 nslot = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;
                                Int16 chn = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;

                                byte flags = Buffer[i];
                                i = i + 1;

                                i++;

                                Int16 nbweek = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;
                                // The body's time of week arrives in milliseconds and is converted
                                // to seconds here.
                                double dtime = System.BitConverter.ToUInt32(Buffer, i) / 1000.0;
                                i = i + 4;
                                ulong leapseconds = System.BitConverter.ToUInt32(Buffer, i);     // leapseconds
                                i = i + 4;

                                // leapseconds becomes 10800 minus the received leap count. For
                                // example, 18 gives 10782, and referenceTime below is moved back
                                // by that many seconds from the body's week and time.
                                leapseconds = 10800 - leapseconds;        // 3小时时差减去跳秒
                                // Four bytes are skipped here (i + 2, then two single increments)
                                // before the combined N4/NT word is read.
                                i = i + 2;
                                i++;
                                i++;
                                uint n4AndNt = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                uint status = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                double x = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double y = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double z = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double u = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double v = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double xls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double yls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double zls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double TauN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double deltaTauN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double GammaN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                ulong Tk = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                uint FT = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;
                                uint E = System.BitConverter.ToUInt32(Buffer, i);   // 预测误差
                                i = i + 4;

                                ulong P3andF6 = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                uint N = System.BitConverter.ToUInt32(Buffer, i);

                                // The record is built before the prn test. Only prn above 0 (nslot
                                // 38 or more) from a port other than 20 is stored.
                                GLONav temp_gloNav = new GLONav();
                                temp_gloNav.referenceTime = new GPStime(nbweek, dtime) - leapseconds;		// 卫星参考时差同步
                                temp_gloNav.prn = nslot - 37;
                                // Tb is derived from the shifted referenceTime through
                                // Constant.GetTKFromUTC.
                                temp_gloNav.Tb = Constant.GetTKFromUTC(temp_gloNav.referenceTime);
                                if (temp_gloNav.prn > 0 && port_addr != 20)
                                {
                                    temp_gloNav.leapseconds = (int)leapseconds;
                                    // TauN is stored with its sign flipped. GammaN and Tk are
                                    // stored as received.
                                    temp_gloNav.TauN = -TauN;
                                    temp_gloNav.GammaN = GammaN;
                                    temp_gloNav.Tk = Tk;
                                    // Positions, velocities and the lunisolar terms are all
                                    // divided by 1000 when stored.
                                    temp_gloNav.x = x / 1000.0;
                                    temp_gloNav.u = u / 1000.0;
                                    temp_gloNav.xls = xls / 1000.0;
                                    temp_gloNav.status = (int)status;
                                    temp_gloNav.y = y / 1000.0;
                                    temp_gloNav.v = v / 1000.0;
                                    temp_gloNav.yls = yls / 1000.0;
                                    temp_gloNav.channel = chn - 7;
                                    temp_gloNav.z = z / 1000.0;
                                    temp_gloNav.w = w / 1000.0;
                                    temp_gloNav.zls = zls / 1000.0;
                                    temp_gloNav.rundays = (int)P3andF6;
                                    // Records the frequency channel for this prn so the
                                    // observation branches can pick a wavelength, and a later
                                    // ephemeris for the same prn overwrites it. This branch has no
                                    // duplicate check, so repeated ephemerides are appended again.
                                    GLOChannelDic[temp_gloNav.prn] = temp_gloNav.channel;
                                    GLONavs.Add(temp_gloNav);
                                    _bIs_GLONavFinished = true;
                                }
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 8 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 112)  // GPS电离层与UTC参数
                        {
                            // GPS ionosphere and UTC parameters (id 8) are fully parsed before the
                            // CRC compare. A new NFileHeader is appended to IONs only when the CRC
                            // matches.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);

                            // A0–A3 and B0–B3 are the eight ionosphere coefficients. Among the UTC
                            // fields, only UTC_A0, UTC_A1 and LeapSeconds are copied into the
                            // record.
                            double A0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A2 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A3 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B2 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B3 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            uint utc_wn = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            uint tot = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            double UTC_A0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double UTC_A1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            uint WLSFN = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            uint DN = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            int LeapSeconds = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;
                            int LeapSecondsFuture = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;
                            double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;

                            NFileHeader ion = new NFileHeader();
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
                            // No port_addr test applies here. Every CRC-valid message adds an
                            // entry, so repeated broadcasts accumulate in IONs.
                            if (crc == crc32)
                            {
                                _bIs_ION_Finished = true;
                                IONs.Add(ion);
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 2010 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 112)  // 北斗电离层与UTC参数
                        {
                            // BeiDou ionosphere and UTC (id 2010) use the same layout and handling
                            // as id 8, but the entry goes to IONs_BDS with its own flag.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);

                            double A0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A2 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A3 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B2 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B3 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            uint utc_wn = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            uint tot = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            double UTC_A0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double UTC_A1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            uint WLSFN = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            uint DN = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            int LeapSeconds = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;
                            int LeapSecondsFuture = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;
                            double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;

                            NFileHeader bdion = new NFileHeader();
                            bdion.A0 = A0;
                            bdion.A1 = A1;
                            bdion.A2 = A2;
                            bdion.A3 = A3;
                            bdion.B0 = B0;
                            bdion.B1 = B1;
                            bdion.B2 = B2;
                            bdion.B3 = B3;
                            bdion.UTC_A0 = UTC_A0;
                            bdion.UTC_A1 = UTC_A1;
                            bdion.LeapSeconds = LeapSeconds;
                            if (crc == crc32)
                            {
                                _bIs_ION_BDS_Finished = true;
                                IONs_BDS.Add(bdion);
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 140 && Buffer.Length - i >= (datalen + 4))  // 压缩观测值
                        {
                            // Compressed observations (id 140) have no fixed minimum size, because
                            // the record loop checks the remaining length itself. The stored-data
                            // test uses crc_Cal from CalculateBlockCRC32, called with buffer,
                            // start and length.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                // obsList is a fixed table of 213 slots indexed by satNo − 1, so
                                // all signals of one satellite merge into a single entry during
                                // this epoch.
                                List<MGNSSObsev> obsList = new List<MGNSSObsev>();
                                obsList.Clear();
                                for (int k = 0; k < 213; k++)        // 初始化观测值实体
                                {
                                    MGNSSObsev item = new MGNSSObsev();
                                    obsList.Add(item);
                                }

                                // The record count is read as 16 bits from a 4-byte field. A count
                                // above 852 discards the whole epoch without reading any record.
                                int dataLength = System.BitConverter.ToInt16(Buffer, i);
                                if (dataLength <= 852)
                                {
                                    i += 4;

                                    int j = 0;
                                    // Each record is 24 bytes. The loop ends at the count or when
                                    // fewer than 24 bytes remain, so a short buffer yields a
                                    // partial epoch rather than an exception.
                                    while (Buffer.Length - i >= 24 && j < dataLength)
                                    {
                                        int tracking = System.BitConverter.ToInt32(Buffer, i);            // 跟踪状态
                                        int prn = Buffer[i + 17];

                                        // Doppler is a 28-bit two's-complement value in 1/256
                                        // units. The top nibble is masked off and refilled with
                                        // ones when bit 27 is set. Example: 0x0FFFFF00 becomes
                                        // 0xFFFFFF00, which is −256, giving −1.0.
                                        uint dopRaw = System.BitConverter.ToUInt32(Buffer, i + 4);
                                        dopRaw &= 0x0FFFFFFF;
                                        if (dopRaw >> 27 == 1)
                                        {
                                            dopRaw |= 0xF0000000;
                                        }
                                        double doppler = (int)dopRaw / 256.0;                             // 多普勒

                                        // The pseudorange has 4 extra low bits in the upper nibble
                                        // of byte i + 7. The 32-bit word at i + 8 is multiplied by
                                        // 16, the nibble is added and the sum is divided by 128.
                                        // Example: a word of 1000 with nibble 8 gives 16008 / 128
                                        // = 125.0625.
                                        uint prLow = System.BitConverter.ToUInt32(Buffer, i + 7);
                                        prLow = (prLow >> 4) & 0x0F;
                                        double pr = System.BitConverter.ToUInt32(Buffer, i + 8) * 16.0 + prLow;   // 伪距
                                        pr /= 128.0;
                                        // Carrier phase is a signed 32-bit value in 1/256 units,
                                        // before the wrap correction below.
                                        double carr = System.BitConverter.ToInt32(Buffer, i + 12) / 256.0;        // 载波
                                        // C/N0 is bits 5–9 of the 16-bit word at i + 20, plus 20,
                                        // so it ranges from 20 to 51. For example, 0x03E0 gives 31
                                        // + 20 = 51.
                                        double cn0 = ((System.BitConverter.ToUInt16(Buffer, i + 20) & 0x3FF) >> 5) + 20;  // 信噪比

                                        // Bits 16–18 of the tracking word give the system code and
                                        // bits 21–25 the signal type. Together they choose the
                                        // field slot and the value placed in lambda.
                                        int sys = (byte)((tracking & (7 << 16)) >> 16);
                                        int chan = (byte)((tracking & (31 << 21)) >> 21);
                                        int satNo = changeUBPrn2SatNo(sys, prn);
                                        // lIndex selects the target field group: 1 for L1/C1, 2
                                        // for L2/P2, 5 for L5/P5, and 6 and 7 for the _Add groups.
                                        // −1 means the record is skipped.
                                        double lambda = 0.0;
                                        int lIndex = -1;
                                        // For system code 0, type 0 goes to slot 1, types 5, 9 or
                                        // 17 to slot 2, and type 14 to slot 5, each with its own
                                        // lambda value.
                                        if (sys == 0)
                                        {
                                            if (chan == 0)
                                            {
                                                lIndex = 1;
                                                lambda = 0.19029367279836487;
                                            }
                                            else if (chan == 5 || chan == 9 || chan == 17)
                                            {
                                                lIndex = 2;
                                                lambda = 0.24421021342456825;
                                            }
                                            else if (chan == 14)
                                            {
                                                lIndex = 5;
                                                lambda = 0.25482804879085386;
                                            }
                                            // When VER is 16, system 0 signal type 6 also goes to
                                            // slot 5, after the checks above.
                                            if (VER == 16 && chan == 6)
                                            {
                                                lIndex = 5;
                                            }
                                        }
                                        else if (sys == 1)
                                        {
                                            // The GLONASS wavelength depends on the frequency
                                            // channel. GLOChannelDic, which this method's GLONASS
                                            // ephemeris branches fill, is tried first, then
                                            // GloSatellite.GetChannel. −99 marks an unknown
                                            // channel, so lIndex stays −1 and the record is
                                            // skipped.
                                            int gloChannel = -99;
                                            if (GLOChannelDic.ContainsKey(Constant.GetSatPrn_I(satNo)))
                                                gloChannel = GLOChannelDic[Constant.GetSatPrn_I(satNo)];
                                            else
                                                gloChannel = GloSatellite.GetChannel(Constant.GetSatPrn_I(satNo));
                                            if (gloChannel != -99)
                                            {
                                                if (chan == 0)
                                                {
                                                    lIndex = 1;
                                                    lambda = Constant.GetGloL1B1(gloChannel);
                                                }
                                                else if (chan == 1 || chan == 5)
                                                {
                                                    lIndex = 2;
                                                    lambda = Constant.GetGloL2B2(gloChannel);
                                                }
                                            }
                                        }
                                        else if (sys == 2)
                                        {
                                            // For system code 2, type 0 goes to slot 1 and type 6
                                            // to slot 5.
                                            if (chan == 0)
                                            {
                                                lIndex = 1;
                                                lambda = 0.19029367279836487;
                                            }
                                            else if (chan == 6)
                                            {
                                                lIndex = 5;
                                                lambda = 0.25482804879085386;
                                            }
                                        }
                                        else if (sys == 3)
                                        {
                                            // For system code 3, types 1 or 2 go to slot 1, 6 or
                                            // 12 to slot 2, and 16 or 17 to slot 5.
                                            if (chan == 1 || chan == 2)
                                            {
                                                lIndex = 1;
                                                lambda = 0.19029367279836487;
                                            }
                                            else if (chan == 6 || chan == 12)
                                            {
                                                lIndex = 2;
                                                lambda = 0.25482804879085386;
                                            }
                                            else if (chan == 16 || chan == 17)
                                            {
                                                lIndex = 5;
                                                lambda = 0.2483493695843067;
                                            }
                                        }
                                        else if (sys == 4)
                                        {
                                            // For system code 4, types 0, 17 and 21 go to slots 1,
                                            // 2 and 5. The VER 16 block that follows can override
                                            // these choices.
                                            if (chan == 0)
                                            {
                                                lIndex = 1;
                                                lambda = 0.19203948631027648;
                                            }
                                            else if (chan == 17)
                                            {
                                                lIndex = 2;
                                                lambda = 0.2483493695843067;
                                            }
                                            else if (chan == 21)
                                            {
                                                lIndex = 5;
                                                lambda = 0.2363324646044209;
                                            }
                                            // When VER is 16, system 4 types 4, 5, 6, 8 and 12 are
                                            // mapped as well. Types 8 and 12 go to slots 6 and 7,
                                            // which feed the B1C and B2a fields.
                                            if (VER == 16)
                                            {
                                                if (chan == 4)
                                                {
                                                    lIndex = 1;
                                                    lambda = 0.19203948631027648;
                                                }
                                                else if (chan == 5)
                                                {
                                                    lIndex = 2;
                                                    lambda = 0.2483493695843067;
                                                }
                                                else if (chan == 6)
                                                {
                                                    lIndex = 5;
                                                    lambda = 0.2363324646044209;
                                                }
                                                else if (chan == 8)
                                                {
                                                    lIndex = 6;
                                                    lambda = 0.19029367279836487;
                                                }
                                                else if (chan == 12)
                                                {
                                                    lIndex = 7;
                                                    lambda = 0.25482804879085386;
                                                }
                                            }
                                        }
                                        else if (sys == 5)
                                        {
                                            // For system code 5, type 0 goes to slot 1, types 9,
                                            // 17 or 27 to slot 2, and 6 or 14 to slot 5.
                                            if (chan == 0)
                                            {
                                                lIndex = 1;
                                                lambda = 0.19029367279836487;
                                            }
                                            else if (chan == 9 || chan == 17 || chan == 27)
                                            {
                                                lIndex = 2;
                                                lambda = 0.24421021342456825;
                                            }
                                            else if (chan == 6 || chan == 14)
                                            {
                                                lIndex = 5;
                                                lambda = 0.25482804879085386;
                                            }
                                        }

                                        // satNo must fall inside the 213-slot table. A value of 0
                                        // or below, or above 213, rejects the record.
                                        bool useFlag = true;
                                        if (satNo <= 0 || satNo > obsList.Count)
                                            useFlag = false;

                                        // Skipped records still advance i by a full 24 bytes and
                                        // still count toward j, so the count limit covers rejected
                                        // records too.
                                        if (!useFlag || lIndex == -1)
                                        {
                                            i += 24;
                                            j++;
                                            continue;
                                        }

                                        // The raw carrier is reduced by a whole number of
                                        // 8388608-cycle wraps, chosen by comparing it with
                                        // pseudorange divided by lambda. Example: pr / lambda +
                                        // carr = 12,000,000 gives 1.43 wraps, which rounds to 1,
                                        // so 8388608 is subtracted from carr.
                                        double wrap = 8388608.0;
                                        double ambiguity = (pr / lambda + carr) / wrap;
                                        if (ambiguity <= 0)
                                            ambiguity -= 0.5;
                                        else
                                            ambiguity += 0.5;
                                        ambiguity = Math.Floor(ambiguity);
                                        carr -= wrap * ambiguity;

                                        // Bit 10 of the tracking word must be set to keep the
                                        // carrier and bit 12 to keep the pseudorange. Otherwise
                                        // the value is stored as 0, after the wrap step has used
                                        // it.
                                        if ((byte)((tracking & (1 << 10)) >> 10) == 0)
                                        {
                                            carr = 0;
                                        }
                                        if ((byte)((tracking & (1 << 12)) >> 12) == 0)
                                        {
                                            pr = 0;
                                        }

                                        // The slot is read, updated and written back. A later
                                        // record for the same satellite and slot group overwrites
                                        // the earlier values in this epoch.
                                        MGNSSObsev observ = obsList[satNo - 1];
                                        observ.Prn = (short)satNo;
                                        observ.sysFlag = (short)sys;

                                        if (lIndex == 1)
                                        {
                                            // Carrier phase is stored with its sign flipped in
                                            // every slot group.
                                            observ.L1 = -carr;
                                            observ.C1 = pr;
                                            observ.S1 = cn0;
                                            observ.D1 = doppler;
                                        }
                                        else if (lIndex == 2)
                                        {
                                            observ.L2 = -carr;
                                            observ.P2 = pr;
                                            observ.S2 = cn0;
                                            observ.D2 = doppler;
                                        }
                                        else if (lIndex == 5)
                                        {
                                            observ.L5 = -carr;
                                            observ.P5 = pr;
                                            observ.S5 = cn0;
                                            observ.D5 = doppler;
                                        }
                                        else if (lIndex == 6)
                                        {
                                            observ.L1_Add = -carr;
                                            observ.P1_Add = pr;
                                            observ.S1_Add = cn0;
                                            observ.D1_Add = doppler;
                                        }
                                        else if (lIndex == 7)
                                        {
                                            observ.L2_Add = -carr;
                                            observ.P2_Add = pr;
                                            observ.S2_Add = cn0;
                                            observ.D2_Add = doppler;
                                        }

                                        obsList[satNo - 1] = observ;
                                        i += 24;
                                        j++;
                                    }
                                    // Walking backwards lets RemoveAt run without skipping
                                    // entries. Every written slot has Prn = satNo ≥ 1, so this
                                    // pass removes the slots whose Prn is zero or below.
                                    for (int k = obsList.Count - 1; k >= 0; k--)  // 删除无效点
                                    {
                                        if (obsList[k].Prn <= 0)
                                            obsList.RemoveAt(k);
                                    }
                                    List<GlonassObsev> gloObs = new List<GlonassObsev>();
                                    List<CmpObsev> bdObs = new List<CmpObsev>();
                                    List<GpsObsev> gpsObs = new List<GpsObsev>();
                                    List<GalileoObsev> galObs = new List<GalileoObsev>();
                                    List<QzsObsev> qzsObs = new List<QzsObsev>();
                                    List<SbasObsev> sbasObs = new List<SbasObsev>();

                                    // Entries are split by the raw system code: 0 to GPS, 1 to
                                    // GLONASS, 2 to SBAS, 3 to Galileo, 4 to BeiDou and 5 to QZSS.
                                    // Prn is turned back into a system number with
                                    // Constant.GetSatPrn_I.
                                    for (int k = 0; k < obsList.Count; k++)
                                    {
                                        if (obsList[k].sysFlag == 0)
                                        {
                                            GpsObsev gpsObsev = new GpsObsev();
                                            gpsObsev.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            gpsObsev.S1 = obsList[k].S1;
                                            gpsObsev.S2 = obsList[k].S2;
                                            gpsObsev.S5 = obsList[k].S5;
                                            gpsObsev.L1 = obsList[k].L1;
                                            gpsObsev.L2 = obsList[k].L2;
                                            gpsObsev.L5 = obsList[k].L5;
                                            gpsObsev.C1 = obsList[k].C1;
                                            gpsObsev.P2 = obsList[k].P2;
                                            gpsObsev.P5 = obsList[k].P5;
                                            gpsObsev.D1 = obsList[k].D1;
                                            gpsObsev.D2 = obsList[k].D2;
                                            gpsObsev.D5 = obsList[k].D5;
                                            gpsObsev.channelno = obsList[k].channelno;
                                            gpsObs.Add(gpsObsev);
                                        }
                                        if (obsList[k].sysFlag == 1)
                                        {
                                            GlonassObsev gloObj = new GlonassObsev();
                                            gloObj.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            gloObj.S1 = obsList[k].S1;
                                            gloObj.S2 = obsList[k].S2;
                                            gloObj.S5 = obsList[k].S5;
                                            gloObj.D1 = obsList[k].D1;
                                            gloObj.D2 = obsList[k].D2;
                                            gloObj.D5 = obsList[k].D5;
                                            gloObj.L1 = obsList[k].L1;
                                            gloObj.L2 = obsList[k].L2;
                                            gloObj.L5 = obsList[k].L5;
                                            gloObj.C1 = obsList[k].C1;
                                            gloObj.P1 = obsList[k].P1;
                                            gloObj.P2 = obsList[k].P2;
                                            gloObj.P5 = obsList[k].P5;
                                            // Compressed observations carry no channel number
                                            // here, so GLONASS entries get −99.
                                            gloObj.channel = -99;
                                            gloObs.Add(gloObj);
                                        }
                                        if (obsList[k].sysFlag == 2)
                                        {
                                            SbasObsev sbObj = new SbasObsev();
                                            sbObj.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            sbObj.S1 = obsList[k].S1;
                                            sbObj.S2 = obsList[k].S2;
                                            sbObj.S5 = obsList[k].S5;
                                            sbObj.L1 = obsList[k].L1;
                                            sbObj.L2 = obsList[k].L2;
                                            sbObj.L5 = obsList[k].L5;
                                            sbObj.C1 = obsList[k].C1;
                                            sbObj.P2 = obsList[k].P2;
                                            sbObj.P5 = obsList[k].P5;
                                            sbObj.D1 = obsList[k].D1;
                                            sbObj.D2 = obsList[k].D2;
                                            sbObj.D5 = obsList[k].D5;
                                            sbasObs.Add(sbObj);
                                        }
                                        else if (obsList[k].sysFlag == 4)
                                        {
                                            CmpObsev cmObj = new CmpObsev();
                                            cmObj.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            cmObj.S1 = obsList[k].S1;
                                            cmObj.S2 = obsList[k].S2;
                                            cmObj.S5 = obsList[k].S5;
                                            cmObj.D1 = obsList[k].D1;
                                            cmObj.D2 = obsList[k].D2;
                                            cmObj.D5 = obsList[k].D5;
                                            cmObj.L1 = obsList[k].L1;
                                            cmObj.L2 = obsList[k].L2;
                                            cmObj.L5 = obsList[k].L5;
                                            cmObj.C1 = obsList[k].C1;
                                            cmObj.P1 = obsList[k].P1;
                                            cmObj.P2 = obsList[k].P2;
                                            cmObj.P5 = obsList[k].P5;
                                            // The _Add slots, filled only when VER is 16, feed the
                                            // BeiDou B1C and B2a fields.
                                            cmObj.S1_B1C = obsList[k].S1_Add;
                                            cmObj.S2_B2a = obsList[k].S2_Add;
                                            cmObj.D1_B1C = obsList[k].D1_Add;
                                            cmObj.D2_B2a = obsList[k].D2_Add;
                                            cmObj.L1_B1C = obsList[k].L1_Add;
                                            cmObj.L2_B2a = obsList[k].L2_Add;
                                            cmObj.P1_B1C = obsList[k].P1_Add;
                                            cmObj.P2_B2a = obsList[k].P2_Add;
                                            bdObs.Add(cmObj);
                                        }
                                        else if (obsList[k].sysFlag == 3)
                                        {
                                            GalileoObsev galObj = new GalileoObsev();
                                            galObj.prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            galObj.S[0] = (float)obsList[k].S1;
                                            galObj.S[1] = (float)obsList[k].S2;
                                            galObj.S[2] = (float)obsList[k].S5;
                                            galObj.L[0] = obsList[k].L1;
                                            galObj.L[1] = obsList[k].L2;
                                            galObj.L[2] = obsList[k].L5;
                                            galObj.P[0] = obsList[k].C1;
                                            galObj.P[1] = obsList[k].P2;
                                            galObj.P[2] = obsList[k].P5;
                                            galObj.D[0] = obsList[k].D1;
                                            galObj.D[1] = obsList[k].D2;
                                            galObj.D[2] = obsList[k].D5;
                                            galObs.Add(galObj);
                                        }
                                        else if (obsList[k].sysFlag == 5)
                                        {
                                            QzsObsev qzObj = new QzsObsev();
                                            qzObj.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            qzObj.S1 = obsList[k].S1;
                                            qzObj.S2 = obsList[k].S2;
                                            qzObj.S5 = obsList[k].S5;
                                            qzObj.L1 = obsList[k].L1;
                                            qzObj.L2 = obsList[k].L2;
                                            qzObj.L5 = obsList[k].L5;
                                            qzObj.C1 = obsList[k].C1;
                                            qzObj.P2 = obsList[k].P2;
                                            qzObj.P5 = obsList[k].P5;
                                            qzObj.D1 = obsList[k].D1;
                                            qzObj.D2 = obsList[k].D2;
                                            qzObj.D5 = obsList[k].D5;
                                            qzsObs.Add(qzObj);
                                        }
                                    }

                                    // All groups use the header week and milliseconds / 1000 as
                                    // their time. The GPS group gets the instance itself, the
                                    // BeiDou, Galileo, SBAS and QZSS groups get clones, and the
                                    // GLONASS group gets no time.
                                    Observ m_ObsGps = new Observ();
                                    GPStime m_tp = new GPStime();
                                    m_tp.Week = (int)week;
                                    // Example: 345600500 ms gives 345600.5 seconds of week.
                                    m_tp.Second = milliseconds / 1000.0;
                                    m_ObsGps.Gpstime = m_tp;
                                    m_ObsGps.GpsObsevN = gpsObs.ToArray();
                                    m_ObsGps.obsnum = m_ObsGps.GpsObsevN.Length;

                                    GloOneObserv m_GloObs = new GloOneObserv();
                                    m_GloObs.GlonassObsevN = gloObs.ToArray();
                                    m_GloObs.obsnum = gloObs.Count;

                                    CmpOneObserv m_obj_CP = new CmpOneObserv();
                                    m_obj_CP.CmpObsevN = bdObs.ToArray();
                                    m_obj_CP.obsnum = bdObs.Count;
                                    m_obj_CP.Gpstime = m_tp.Clone();

                                    GalileoOneObsev m_ObsObj = new GalileoOneObsev();
                                    m_ObsObj.GalileoObsevN = galObs.ToArray();
                                    m_ObsObj.obsnum = galObs.Count;
                                    m_ObsObj.Gpstime = m_tp.Clone();

                                    SbasOneObserv m_obj_SP = new SbasOneObserv();
                                    m_obj_SP.SbasObsevN = sbasObs.ToArray();
                                    m_obj_SP.sbasobsnum = sbasObs.Count;
                                    m_obj_SP.Sbastime = m_tp.Clone();

                                    QzsOneObserv m_QzsObs = new QzsOneObserv();
                                    m_QzsObs.QzsObsevN = qzsObs.ToArray();
                                    m_QzsObs.qzsobsnum = qzsObs.Count;
                                    m_QzsObs.Qzstime = m_tp.Clone();

                                    // An epoch is stored only if at least one observation survived
                                    // and the port is not 20. GnssEpoch is replaced by the new
                                    // object, which is also appended to GNSSObservs.
                                    if ((m_ObsGps.obsnum + m_GloObs.obsnum + m_obj_CP.obsnum + m_ObsObj.obsnum + m_QzsObs.qzsobsnum + m_obj_SP.sbasobsnum) > 0 && port_addr != 20)
                                    {
                                        GnssEpoch = new EpochObserv();
                                        GnssEpoch.EpochTime = m_ObsGps.Gpstime.Clone();
                                        GnssEpoch.Gps = m_ObsGps;
                                        GnssEpoch.Glo = m_GloObs;
                                        GnssEpoch.Cmp = m_obj_CP;
                                        GnssEpoch.Gal = m_ObsObj;
                                        GnssEpoch.Qzs = m_QzsObs;
                                        GnssEpoch.Sbas = m_obj_SP;
                                        GNSSObservs.Add(GnssEpoch);
                                        _bIs_1004Finished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if ((msgid == 43 || msgid == 6005) && Buffer.Length - i >= (datalen + 4))  // 观测值
                        {
                            // Full observations (ids 43 and 6005) use 44-byte records with doubles
                            // for range and carrier. Like id 140, they are checked against
                            // crc_Cal.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                List<MGNSSObsev> obsList = new List<MGNSSObsev>();
                                obsList.Clear();
                                for (int k = 0; k < 213; k++)        // 初始化观测值实体
                                {
                                    MGNSSObsev item = new MGNSSObsev();
                                    obsList.Add(item);
                                }

                                // Here the count is a full 32-bit value, and i moves past it
                                // before the 852 limit is tested.
                                int dataLength = System.BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                if (dataLength <= 852)
                                {
                                    int j = 0;
                                    while (Buffer.Length - i >= 44 && j < dataLength)    // 不够一个观测值 退出
                                    {
                                        int prn = System.BitConverter.ToUInt16(Buffer, i);
                                        i += 2;
                                        int ch_index = System.BitConverter.ToUInt16(Buffer, i);   // 通道号
                                        i += 2;
                                        double pr = System.BitConverter.ToDouble(Buffer, i);               // 伪距
                                        i += 8;
                                        // Four bytes after the pseudorange and four after the
                                        // carrier are skipped.
                                        i += 4;
                                        double carr = System.BitConverter.ToDouble(Buffer, i);             // 载波
                                        i += 8;
                                        // Carrier values beyond ±999999999 are brought back by
                                        // that amount once. For example, 1000000005 becomes 6.
                                        if (carr > 999999999.0)               // 圈数 超过最大值约束
                                        {
                                            carr -= 999999999.0;
                                        }
                                        else if (carr < -999999999.0)
                                        {
                                            carr += 999999999.0;
                                        }
                                        i += 4;
                                        float doppler = System.BitConverter.ToSingle(Buffer, i);              // 多普勒频率
                                        i += 4;
                                        float cn0 = System.BitConverter.ToSingle(Buffer, i);              // 信噪比
                                        i += 4;
                                        float locktime = System.BitConverter.ToSingle(Buffer, i);
                                        i += 4;
                                        int tracking = System.BitConverter.ToInt32(Buffer, i);            // 跟踪状态
                                        i += 4;

                                        // The same tracking bits 10 and 12 gate carrier and
                                        // pseudorange, and here they are applied before the signal
                                        // is classified.
                                        if ((byte)((tracking & (1 << 10)) >> 10) == 0)
                                        {
                                            carr = 0;
                                        }
                                        if ((byte)((tracking & (1 << 12)) >> 12) == 0)
                                        {
                                            pr = 0;
                                        }

                                        // Classification matches the compressed branch but needs
                                        // no wavelength. GLONASS therefore uses only types 0 and 5
                                        // and needs no channel lookup, and VER 16 adds system 4
                                        // type 13 to slot 8.
                                        int sys = (byte)((tracking & (7 << 16)) >> 16);
                                        int chan = (byte)((tracking & (31 << 21)) >> 21);
                                        int satNo = changeUBPrn2SatNo(sys, prn);
                                        int lIndex = -1;
                                        if (sys == 0)
                                        {
                                            if (chan == 0)
                                                lIndex = 1;
                                            else if (chan == 5 || chan == 9 || chan == 17)
                                                lIndex = 2;
                                            else if (chan == 14)
                                                lIndex = 5;
                                            if (VER == 16 && chan == 6)
                                                lIndex = 5;
                                        }
                                        else if (sys == 1)
                                        {
                                            if (chan == 0)
                                                lIndex = 1;
                                            else if (chan == 5)
                                                lIndex = 2;
                                        }
                                        else if (sys == 2)
                                        {
                                            if (chan == 0)
                                                lIndex = 1;
                                            else if (chan == 6)
                                                lIndex = 5;
                                        }
                                        else if (sys == 3)
                                        {
                                            if (chan == 1 || chan == 2)
                                                lIndex = 1;
                                            else if (chan == 6 || chan == 12)
                                                lIndex = 2;
                                            else if (chan == 16 || chan == 17)
                                                lIndex = 5;
                                        }
                                        else if (sys == 4)
                                        {
                                            if (chan == 0)
                                                lIndex = 1;
                                            else if (chan == 17)
                                                lIndex = 2;
                                            else if (chan == 21)
                                                lIndex = 5;
                                            if (VER == 16)
                                            {
                                                if (chan == 4)
                                                    lIndex = 1;
                                                else if (chan == 5)
                                                    lIndex = 2;
                                                else if (chan == 6)
                                                    lIndex = 5;
                                                else if (chan == 8)
                                                    lIndex = 6;
                                                else if (chan == 12)
                                                    lIndex = 7;
                                                else if (chan == 13)
                                                    lIndex = 8;
                                            }
                                        }
                                        else if (sys == 5)
                                        {
                                            if (chan == 0)
                                                lIndex = 1;
                                            else if (chan == 9 || chan == 17 || chan == 27)
                                                lIndex = 2;
                                            else if (chan == 6 || chan == 14)
                                                lIndex = 5;
                                        }

                                        bool useFlag = true;
                                        if (satNo <= 0 || satNo > obsList.Count)
                                            useFlag = false;

                                        // i has already moved past the whole 44-byte record, so
                                        // skipping a record only needs j++.
                                        if (!useFlag || lIndex == -1)
                                        {
                                            j++;
                                            continue;
                                        }

                                        MGNSSObsev observ = obsList[satNo - 1];
                                        observ.Prn = (short)satNo;
                                        observ.sysFlag = (short)sys;
                                        // The receiver channel number is stored minus 7, and it is
                                        // later passed on as the GLONASS channel.
                                        observ.channelno = (short)(ch_index - 7);

                                        if (lIndex == 1)
                                        {
                                            observ.L1 = -carr;
                                            observ.C1 = pr;
                                            observ.S1 = cn0;
                                            observ.D1 = doppler;
                                        }
                                        else if (lIndex == 2)
                                        {
                                            // For system 0 type 9, L2 is written only while all
                                            // four L2 fields are still 0, while types 5 and 17
                                            // always write. A type-5 or type-17 value therefore
                                            // wins over type 9 whichever arrives first.
                                            if (sys != 0 || chan != 9
                                                || (observ.L2 == 0 && observ.P2 == 0 && observ.S2 == 0 && observ.D2 == 0))
                                            {
                                                observ.L2 = -carr;
                                                observ.P2 = pr;
                                                observ.S2 = cn0;
                                                observ.D2 = doppler;
                                            }
                                        }
                                        else if (lIndex == 5)
                                        {
                                            observ.L5 = -carr;
                                            observ.P5 = pr;
                                            observ.S5 = cn0;
                                            observ.D5 = doppler;
                                        }
                                        else if (lIndex == 6)
                                        {
                                            observ.L1_Add = -carr;
                                            observ.P1_Add = pr;
                                            observ.S1_Add = cn0;
                                            observ.D1_Add = doppler;
                                        }
                                        else if (lIndex == 7)
                                        {
                                            observ.L2_Add = -carr;
                                            observ.P2_Add = pr;
                                            observ.S2_Add = cn0;
                                            observ.D2_Add = doppler;
                                        }
                                        else if (lIndex == 8)
                                        {
                                            observ.L4_Add = -carr;
                                            observ.P4_Add = pr;
                                            observ.S4_Add = cn0;
                                            observ.D4_Add = doppler;
                                        }

                                        obsList[satNo - 1] = observ;
                                        j++;
                                    }
                                    // This is the same removal of unwritten slots as in the
                                    // compressed branch, done back to front.
                                    for (int k = obsList.Count - 1; k >= 0; k--)  // 删除无效点
                                    {
                                        if (obsList[k].Prn <= 0)
                                            obsList.RemoveAt(k);
                                    }
                                    List<GlonassObsev> gloObs = new List<GlonassObsev>();
                                    List<CmpObsev> bdObs = new List<CmpObsev>();
                                    List<GpsObsev> gpsObs = new List<GpsObsev>();
                                    List<GalileoObsev> galObs = new List<GalileoObsev>();
                                    List<QzsObsev> qzsObs = new List<QzsObsev>();
                                    List<SbasObsev> sbasObs = new List<SbasObsev>();

                                    for (int k = 0; k < obsList.Count; k++)
                                    {
                                        if (obsList[k].sysFlag == 0)
                                        {
                                            GpsObsev gpsObsev = new GpsObsev();
                                            gpsObsev.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            gpsObsev.S1 = obsList[k].S1;
                                            gpsObsev.S2 = obsList[k].S2;
                                            gpsObsev.S5 = obsList[k].S5;
                                            gpsObsev.L1 = obsList[k].L1;
                                            gpsObsev.L2 = obsList[k].L2;
                                            gpsObsev.L5 = obsList[k].L5;
                                            gpsObsev.C1 = obsList[k].C1;
                                            gpsObsev.P2 = obsList[k].P2;
                                            gpsObsev.P5 = obsList[k].P5;
                                            gpsObsev.D1 = obsList[k].D1;
                                            gpsObsev.D2 = obsList[k].D2;
                                            gpsObsev.D5 = obsList[k].D5;
                                            gpsObsev.channelno = obsList[k].channelno;
                                            gpsObs.Add(gpsObsev);
                                        }
                                        if (obsList[k].sysFlag == 1)
                                        {
                                            GlonassObsev gloObj = new GlonassObsev();
                                            gloObj.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            gloObj.S1 = obsList[k].S1;
                                            gloObj.S2 = obsList[k].S2;
                                            gloObj.S5 = obsList[k].S5;
                                            gloObj.L1 = obsList[k].L1;
                                            gloObj.L2 = obsList[k].L2;
                                            gloObj.L5 = obsList[k].L5;
                                            gloObj.C1 = obsList[k].C1;
                                            gloObj.P2 = obsList[k].P2;
                                            gloObj.P5 = obsList[k].P5;
                                            gloObj.D1 = obsList[k].D1;
                                            gloObj.D2 = obsList[k].D2;
                                            gloObj.D5 = obsList[k].D5;
                                            // Unlike the compressed branch, GLONASS entries keep
                                            // the channelno taken from the record.
                                            gloObj.channel = obsList[k].channelno;
                                            gloObs.Add(gloObj);
                                        }
                                        if (obsList[k].sysFlag == 2)
                                        {
                                            SbasObsev sbObj = new SbasObsev();
                                            sbObj.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            sbObj.S1 = obsList[k].S1;
                                            sbObj.S2 = obsList[k].S2;
                                            sbObj.S5 = obsList[k].S5;
                                            sbObj.L1 = obsList[k].L1;
                                            sbObj.L2 = obsList[k].L2;
                                            sbObj.L5 = obsList[k].L5;
                                            sbObj.C1 = obsList[k].C1;
                                            sbObj.P2 = obsList[k].P2;
                                            sbObj.P5 = obsList[k].P5;
                                            sbObj.D1 = obsList[k].D1;
                                            sbObj.D2 = obsList[k].D2;
                                            sbObj.D5 = obsList[k].D5;
                                            sbasObs.Add(sbObj);
                                        }
                                        else if (obsList[k].sysFlag == 4)
                                        {
                                            CmpObsev cmObj = new CmpObsev();
                                            cmObj.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            cmObj.S1 = obsList[k].S1;
                                            cmObj.S2 = obsList[k].S2;
                                            cmObj.S5 = obsList[k].S5;
                                            cmObj.L1 = obsList[k].L1;
                                            cmObj.L2 = obsList[k].L2;
                                            cmObj.L5 = obsList[k].L5;
                                            cmObj.C1 = obsList[k].C1;
                                            cmObj.P2 = obsList[k].P2;
                                            cmObj.P5 = obsList[k].P5;
                                            cmObj.D1 = obsList[k].D1;
                                            cmObj.D2 = obsList[k].D2;
                                            cmObj.D5 = obsList[k].D5;
                                            // BeiDou also receives the B2b fields from the L4_Add
                                            // slot, which only VER 16 type 13 fills.
                                            cmObj.P1_B1C = obsList[k].P1_Add;
                                            cmObj.P2_B2a = obsList[k].P2_Add;
                                            cmObj.P2_B2b = obsList[k].P4_Add;
                                            cmObj.L1_B1C = obsList[k].L1_Add;
                                            cmObj.L2_B2a = obsList[k].L2_Add;
                                            cmObj.L2_B2b = obsList[k].L4_Add;
                                            cmObj.D1_B1C = obsList[k].D1_Add;
                                            cmObj.D2_B2a = obsList[k].D2_Add;
                                            cmObj.D2_B2b = obsList[k].D4_Add;
                                            cmObj.S1_B1C = obsList[k].S1_Add;
                                            cmObj.S2_B2a = obsList[k].S2_Add;
                                            cmObj.S2_B2b = obsList[k].S4_Add;
                                            bdObs.Add(cmObj);
                                        }
                                        else if (obsList[k].sysFlag == 3)
                                        {
                                            GalileoObsev galObj = new GalileoObsev();
                                            galObj.prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            galObj.S[0] = (float)obsList[k].S1;
                                            galObj.S[1] = (float)obsList[k].S2;
                                            galObj.S[2] = (float)obsList[k].S5;
                                            galObj.L[0] = obsList[k].L1;
                                            galObj.L[1] = obsList[k].L2;
                                            galObj.L[2] = obsList[k].L5;
                                            galObj.P[0] = obsList[k].C1;
                                            galObj.P[1] = obsList[k].P2;
                                            galObj.P[2] = obsList[k].P5;
                                            galObj.D[0] = obsList[k].D1;
                                            galObj.D[1] = obsList[k].D2;
                                            galObj.D[2] = obsList[k].D5;
                                            galObs.Add(galObj);
                                        }
                                        else if (obsList[k].sysFlag == 5)
                                        {
                                            QzsObsev qzObj = new QzsObsev();
                                            qzObj.Prn = (short)Constant.GetSatPrn_I(obsList[k].Prn);
                                            qzObj.S1 = obsList[k].S1;
                                            qzObj.S2 = obsList[k].S2;
                                            qzObj.S5 = obsList[k].S5;
                                            qzObj.L1 = obsList[k].L1;
                                            qzObj.L2 = obsList[k].L2;
                                            qzObj.L5 = obsList[k].L5;
                                            qzObj.C1 = obsList[k].C1;
                                            qzObj.P2 = obsList[k].P2;
                                            qzObj.P5 = obsList[k].P5;
                                            qzObj.D1 = obsList[k].D1;
                                            qzObj.D2 = obsList[k].D2;
                                            qzObj.D5 = obsList[k].D5;
                                            qzsObs.Add(qzObj);
                                        }
                                    }

                                    // The epoch time and grouping follow the compressed branch
                                    // exactly.
                                    Observ m_ObsGps = new Observ();
                                    GPStime m_tp = new GPStime();
                                    m_tp.Week = (int)week;
                                    m_tp.Second = milliseconds / 1000.0;
                                    m_ObsGps.Gpstime = m_tp;
                                    m_ObsGps.GpsObsevN = gpsObs.ToArray();
                                    m_ObsGps.obsnum = m_ObsGps.GpsObsevN.Length;

                                    GloOneObserv m_GloObs = new GloOneObserv();
                                    m_GloObs.GlonassObsevN = gloObs.ToArray();
                                    m_GloObs.obsnum = gloObs.Count;

                                    CmpOneObserv m_obj_CP = new CmpOneObserv();
                                    m_obj_CP.CmpObsevN = bdObs.ToArray();
                                    m_obj_CP.obsnum = bdObs.Count;
                                    m_obj_CP.Gpstime = m_tp.Clone();

                                    GalileoOneObsev m_ObsObj = new GalileoOneObsev();
                                    m_ObsObj.GalileoObsevN = galObs.ToArray();
                                    m_ObsObj.obsnum = galObs.Count;
                                    m_ObsObj.Gpstime = m_tp.Clone();

                                    SbasOneObserv m_obj_SP = new SbasOneObserv();
                                    m_obj_SP.SbasObsevN = sbasObs.ToArray();
                                    m_obj_SP.sbasobsnum = sbasObs.Count;
                                    m_obj_SP.Sbastime = m_tp.Clone();

                                    QzsOneObserv m_QzsObs = new QzsOneObserv();
                                    m_QzsObs.QzsObsevN = qzsObs.ToArray();
                                    m_QzsObs.qzsobsnum = qzsObs.Count;
                                    m_QzsObs.Qzstime = m_tp.Clone();

                                    // The same storage rule applies: at least one observation, and
                                    // a port other than 20.
                                    if ((m_ObsGps.obsnum + m_GloObs.obsnum + m_obj_CP.obsnum + m_ObsObj.obsnum + m_QzsObs.qzsobsnum + m_obj_SP.sbasobsnum) > 0 && port_addr != 20)
                                    {
                                        GnssEpoch = new EpochObserv();
                                        GnssEpoch.EpochTime = m_ObsGps.Gpstime.Clone();
                                        GnssEpoch.Gps = m_ObsGps;
                                        GnssEpoch.Glo = m_GloObs;
                                        GnssEpoch.Cmp = m_obj_CP;
                                        GnssEpoch.Gal = m_ObsObj;
                                        GnssEpoch.Qzs = m_QzsObs;
                                        GnssEpoch.Sbas = m_obj_SP;
                                        GNSSObservs.Add(GnssEpoch);
                                        _bIs_1004Finished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }

                        // A third dispatch chain starts here. BeiDou CNAV ephemeris (id 3000)
                        // begins with single-byte PRN, health and satellite type, then 16-bit
                        // IODE, IODC and week.
                        if (msgid == 3000 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 228)	//北斗CNAV星历
                        {
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = Buffer[i];
                                i += 1;
                                uint health = Buffer[i];
                                i += 1;
                                byte sat_type = Buffer[i];
                                i += 1;
                                i += 1;
                                uint iode = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                uint iodc = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                uint wn = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                uint spare = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                double toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double ref_toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double delta_A = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                // The low two bits of sat_type choose the reference semi-major
                                // axis added to delta_A: 1 or 2 per the GEO/IGSO comment, 3 per
                                // the MEO comment. For type 0, refA stays 0.0 and nothing further
                                // is parsed or stored.
                                uint orbitType = sat_type & 0x03u;
                                double refA = 0.0;
                                if (orbitType == 1 || orbitType == 2)       // GEO/IGSO参考长半轴
                                    refA = 42162200.0;
                                else if (orbitType == 3)                    // MEO参考长半轴
                                    refA = 27906100.0;

                                if (refA != 0.0)
                                {
                                    // squared_A is delta_A plus the reference value, and dSqr_A
                                    // below is its square root. Example: delta_A 100 with type 3
                                    // gives sqrt(27906200) ≈ 5282.6.
                                    double squared_A = delta_A + refA;
                                    double adot = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double delta_n = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double ddn = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double m0 = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double e = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;

                                    // This is the same half-week alignment of toe against ref_toe;
                                    // the stored lToe is still ref_toe.
                                    if (ref_toe - toe > 302400)
                                    {
                                        week -= 1;
                                        toe += 604800;
                                    }
                                    else if (toe - ref_toe > 302400)
                                    {
                                        week += 1;
                                        toe -= 604800;
                                    }

                                    double w = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double cuc = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double cus = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double c_rc = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double crs = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double cic = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double cis = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double i0 = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double idot = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double omega = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double odot = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double toc = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double tgd = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double tgd2 = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    // Two 8-byte fields after tgd2 are skipped.
                                    i += 8;
                                    i += 8;
                                    double f0 = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double f1 = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;
                                    double f2 = System.BitConverter.ToDouble(Buffer, i);
                                    i += 8;

                                    CMPNav cmpNav = new CMPNav();
                                    if (prn < 64 || prn > 160)
                                    {
                                        if (prn < 64)
                                            cmpNav.ulPRN = prn;
                                        else
                                            cmpNav.ulPRN = prn - 160;
                                        cmpNav.lToc = toc;
                                        // The week fields come from the body's wn, not from the
                                        // header week.
                                        cmpNav.lWeek = wn;
                                        cmpNav.dAf0 = f0;
                                        cmpNav.dAf1 = f1;
                                        cmpNav.dAf2 = f2;
                                        cmpNav.iIODE = (int)iode;
                                        cmpNav.dCrs = crs;
                                        cmpNav.dDlta_N = delta_n;
                                        cmpNav.dM0 = m0;
                                        cmpNav.dCuc = cuc;
                                        cmpNav.dE = e;
                                        cmpNav.dCus = cus;
                                        cmpNav.dSqr_A = Math.Sqrt(squared_A);
                                        cmpNav.lToe = ref_toe;
                                        cmpNav.dCic = cic;
                                        cmpNav.dOmega = omega;
                                        cmpNav.dCis = cis;
                                        cmpNav.dI = i0;
                                        cmpNav.dCrc = c_rc;
                                        cmpNav.dW = w;
                                        cmpNav.dOmegaDot = odot;
                                        cmpNav.dIdot = idot;
                                        cmpNav.ulRefWeek = wn;
                                        cmpNav.iSatHealth = (int)health;
                                        cmpNav.dTGD = tgd;
                                        cmpNav.dIODC = iodc;
                                        cmpNav.dTGD2 = tgd2;
                                        // iL2 = 1 tags CNAV records, and the duplicate test
                                        // includes iL2. A CNAV record can therefore coexist with
                                        // one from another message for the same PRN and toe.
                                        cmpNav.iL2 = 1;

                                        GPStime time = new GPStime((int)cmpNav.ulRefWeek, ref_toe);
                                        cmpNav.referenceTime = time;
                                        bool isContain = false;
                                        for (int k = 0; k < BeidouNavs.Count; k++)
                                        {
                                            if (BeidouNavs[k].ulPRN == cmpNav.ulPRN && BeidouNavs[k].lToe == cmpNav.lToe
                                                && BeidouNavs[k].dAf0 == cmpNav.dAf0 && BeidouNavs[k].dM0 == cmpNav.dM0 && BeidouNavs[k].dIdot == cmpNav.dIdot
                                                && BeidouNavs[k].iL2 == cmpNav.iL2)
                                            {
                                                isContain = true;
                                                break;
                                            }
                                        }

                                        if (!isContain && port_addr != 20)
                                        {
                                            BeidouNavs.Add(cmpNav);
                                            _bIs_BDSNavFinished = true;
                                        }
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 10001 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 81 && Encoding.ASCII.GetString(Buffer, i, 3).Equals("IMU"))	//IMU原始数据
                        {
                            // IMU samples (id 10001) must start with the ASCII tag IMU. The tag
                            // and one more byte are skipped before the time fields.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                i += 4;
                                double tow = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint gnss_week = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double gyroX = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double gyroY = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double gyroZ = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double accX = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double accY = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double accZ = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double utc_tod = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double ts = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint exttype = Buffer[i];
                                i += 1;

                                // Each CRC-valid sample is appended without a port or duplicate
                                // check.
                                ImuData imuData = new ImuData();
                                GPStime time = new GPStime((int)gnss_week, tow);
                                imuData.Time = time;
                                imuData.T = ts;
                                imuData.lWeek = (int)gnss_week;
                                imuData.utc_tod = utc_tod;
                                // The last byte of the sample is kept as PPSflag.
                                imuData.PPSflag = (byte)exttype;
                                imuData.Gyro[0] = gyroX;
                                imuData.Gyro[1] = gyroY;
                                imuData.Gyro[2] = gyroZ;
                                imuData.Acc[0] = accX;
                                imuData.Acc[1] = accY;
                                imuData.Acc[2] = accZ;
                                IMUData.Add(imuData);
                                _bIs_IMUDataFinished = true;
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 10002 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 260 && Encoding.ASCII.GetString(Buffer, i, 4) == "GNSS")	//新组合结果数据
                        {
                            // The fused solution (id 10002) starts with the ASCII tag GNSS plus
                            // one byte, and records from this layout get mode 0.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                i += 5;
                                // GPSTime is seconds of week and is paired with Nweek to build the
                                // record's time.
                                double GPSTime = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint Nweek = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double latit = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double longit = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double hight = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double VE = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double VN = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double VU = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double sig_lat = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double sig_lon = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double sig_hgt = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double sig_ve = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double sig_vn = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double sig_vu = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double speed = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double head = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint nStatus = Buffer[i];       // 融合结果的状态
                                i += 1;
                                double diffAge = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double hdop = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double pdop = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double vdop = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tdop = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double gdop = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint ns = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ns_used = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint leapsec = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ns2 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ns_used2 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double baseLine = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double heading2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double heading2_std = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double pitch2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double pitch2_std = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint postype = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint postype2 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint sol_stat = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ext_sol_stat = Buffer[i];
                                i += 1;
                                uint timestat = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint sysflag = Buffer[i];
                                i += 1;
                                // delay is a 32-bit count scaled by 0.001.
                                double delay = System.BitConverter.ToUInt32(Buffer, i) * 0.001;
                                i += 4;

                                // Latitude, longitude and height go to pos, and east, north and up
                                // velocity to vel. Their sigmas go to pos_std and vel_std in the
                                // same order.
                                GNSSNavData gnssnav = new GNSSNavData();
                                gnssnav.mode = 0;
                                gnssnav.stat = nStatus;
                                GPStime time = new GPStime((int)Nweek, GPSTime);
                                gnssnav.Time = time;
                                gnssnav.pos[0] = latit;
                                gnssnav.pos[1] = longit;
                                gnssnav.pos[2] = hight;
                                gnssnav.pos_std[0] = sig_lat;
                                gnssnav.pos_std[1] = sig_lon;
                                gnssnav.pos_std[2] = sig_hgt;
                                gnssnav.vel[0] = VE;
                                gnssnav.vel[1] = VN;
                                gnssnav.vel[2] = VU;
                                gnssnav.vel_std[0] = sig_ve;
                                gnssnav.vel_std[1] = sig_vn;
                                gnssnav.vel_std[2] = sig_vu;
                                gnssnav.postype = postype;
                                gnssnav.postype2 = postype2;
                                gnssnav.sol_stat = sol_stat;
                                gnssnav.ext_sol_stat = ext_sol_stat;
                                gnssnav.timestat = timestat;
                                gnssnav.sysflag = sysflag;
                                gnssnav.age = diffAge;
                                gnssnav.baseline = baseLine;
                                gnssnav.delay = delay;
                                gnssnav.ext_sol_stat = ext_sol_stat;
                                gnssnav.Gdop = gdop;
                                gnssnav.Hdop = hdop;
                                gnssnav.Pdop = pdop;
                                gnssnav.Vdop = vdop;
                                gnssnav.Tdop = tdop;
                                gnssnav.speed = speed;
                                gnssnav.heading = head;
                                gnssnav.heading2 = heading2;
                                gnssnav.heading2_std = heading2_std;
                                gnssnav.pitch2 = pitch2;
                                gnssnav.pitch2_std = pitch2_std;
                                gnssnav.leapsec = leapsec;
                                gnssnav.ns = ns;
                                gnssnav.ns2 = ns2;
                                gnssnav.ns_used = ns_used;
                                gnssnav.ns_used2 = ns_used2;
                                GnssNavData.Add(gnssnav);
                                _bIs_GNSSDataFinished = true;
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 10003 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 99 && Encoding.ASCII.GetString(Buffer, i, 4) == "GNSS")
                        {
                            // The compact solution (id 10003) shares the GNSS tag but uses floats
                            // and fewer fields. It is stored with mode 1 in the same GnssNavData
                            // list.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                i += 5;
                                uint gpsWeek = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double tow = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double lat = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double lon = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double hgt = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                float ve = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float vn = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float vu = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float sig_lat = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float sig_lon = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float sig_hei = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float sig_ve = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float sig_vn = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float sig_vu = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                uint stat = Buffer[i];     // 解的状态字
                                i += 1;
                                float diffAge = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float pdop = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                ushort nsv1 = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                ushort nsv2 = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                float heading = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float sig_h = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                uint postype2 = Buffer[i];
                                i += 1;
                                // The 16 trailing bytes are skipped.
                                i += 16;

                                GNSSNavData gnssnav = new GNSSNavData();
                                gnssnav.mode = 1;
                                gnssnav.stat = stat;
                                GPStime time = new GPStime((int)gpsWeek, tow);
                                gnssnav.Time = time;
                                gnssnav.pos[0] = lat;
                                gnssnav.pos[1] = lon;
                                gnssnav.pos[2] = hgt;
                                gnssnav.pos_std[0] = sig_lat;
                                gnssnav.pos_std[1] = sig_lon;
                                gnssnav.pos_std[2] = sig_hei;
                                gnssnav.vel[0] = ve;
                                gnssnav.vel[1] = vn;
                                gnssnav.vel[2] = vu;
                                gnssnav.vel_std[0] = sig_ve;
                                gnssnav.vel_std[1] = sig_vn;
                                gnssnav.vel_std[2] = sig_vu;
                                gnssnav.age = diffAge;
                                gnssnav.Pdop = pdop;
                                gnssnav.heading2 = heading;
                                gnssnav.heading2_std = sig_h;
                                gnssnav.ns = nsv1;
                                gnssnav.ns2 = nsv2;
                                gnssnav.postype2 = postype2;
                                GnssNavData.Add(gnssnav);
                                _bIs_GNSSDataFinished = true;
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 10004 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 34 && Encoding.ASCII.GetString(Buffer, i, 5) == "EVENT")
                        {
                            // Event records (id 10004) start with the 5-byte tag EVENT and one
                            // more byte.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                i += 6;
                                uint Count = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint PreCount = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint gpsTime = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double GpsTime_sec = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double ImuTime_sec = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                EventData evt = new EventData();
                                // Both times pair their seconds with the same body week, gpsTime.
                                GPStime time_sec = new GPStime((int)gpsTime, GpsTime_sec);
                                GPStime imusec = new GPStime((int)gpsTime, ImuTime_sec);
                                evt.GnssTime = time_sec;
                                evt.ImuTime = imusec;
                                evt.EventCount = Count;
                                evt.EventCountpre = PreCount;
                                EventData.Add(evt);
                                _bIs_EVENTDataFinished = true;
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 10005 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 104 && (Encoding.ASCII.GetString(Buffer, i, 7)== "CFG_UAV"))
                        {
                            // The configuration record (id 10005) starts with the 7-byte tag
                            // CFG_UAV plus one byte.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                i += 8;
                                double TOW = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint GPSweek = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                // name keeps all 32 bytes, including any trailing zero bytes,
                                // because no trimming is done.
                                string name = Encoding.ASCII.GetString(Buffer, i, 32);
                                i += 32;
                                int x0 = System.BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                int y0 = System.BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                int z0 = System.BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                float leveX = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveY = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveZ = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float firstYaw = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float lastYaw = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveYaw = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float Yaw = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                int X1 = System.BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                int Y1 = System.BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                int Z1 = System.BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                i += 16;

                                ConfigUav m_Config = new ConfigUav();
                                GPStime time = new GPStime((int)GPSweek, TOW);
                                m_Config.Time = time;
                                m_Config.name = name;
                                m_Config.imu_shift[0] = x0;
                                m_Config.imu_shift[1] = y0;
                                m_Config.imu_shift[2] = z0;
                                m_Config.ref_shift[0] = X1;
                                m_Config.ref_shift[1] = Y1;
                                m_Config.ref_shift[2] = Z1;
                                // firstYaw, lastYaw and leveYaw go to level_gnss2ref, leveX–Z to
                                // level_imu2gnss, and Yaw to install_yaw2ant.
                                m_Config.install_yaw2ant = Yaw;
                                m_Config.level_gnss2ref[0] = firstYaw;
                                m_Config.level_gnss2ref[1] = lastYaw;
                                m_Config.level_gnss2ref[2] = leveYaw;
                                m_Config.level_imu2gnss[0] = leveX;
                                m_Config.level_imu2gnss[1] = leveY;
                                m_Config.level_imu2gnss[2] = leveZ;
                                UavData.Add(m_Config);
                                _bIs_UAVDataFinished = true;
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 10006 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 151 && (Encoding.ASCII.GetString(Buffer, i, 8) == "CFG_CMOS"))
                        {
                            // The camera configuration (id 10006) starts with the 8-byte tag
                            // CFG_CMOS plus one byte and carries five sets of three angles.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                i += 9;
                                double TOW = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint GPSweek = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                // cmosName, like name, keeps all 32 bytes without trimming.
                                string name = Encoding.ASCII.GetString(Buffer, i, 32);
                                i += 32;
                                string cmosName = Encoding.ASCII.GetString(Buffer, i, 32);
                                i += 32;
                                float dly_state = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                uint data_flag = Buffer[i];
                                i += 1;
                                uint count_cmos = Buffer[i];
                                i += 1;
                                float leveX1 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveY1 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveZ1 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;

                                float leveX2 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveY2 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveZ2 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;

                                float leveX3 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveY3 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveZ3 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;

                                float leveX4 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveY4 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveZ4 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;

                                float leveX5 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveY5 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                float leveZ5 = System.BitConverter.ToSingle(Buffer, i);
                                i += 4;
                                // The 60 trailing bytes are skipped.
                                i += 60;
                                ConfigCmos m_Config = new ConfigCmos();
                                GPStime time = new GPStime((int)GPSweek, TOW);
                                m_Config.Time = time;
                                m_Config.name = name;
                                m_Config.cmos_name = cmosName;
                                m_Config.cmos_delay = dly_state;
                                m_Config.cmos_flag = data_flag;
                                m_Config.cmos_num = count_cmos;
                                m_Config.level_ref2cmos1[0] = leveX1;
                                m_Config.level_ref2cmos1[1] = leveY1;
                                m_Config.level_ref2cmos1[2] = leveZ1;
                                m_Config.level_ref2cmos2[0] = leveX2;
                                m_Config.level_ref2cmos2[1] = leveY2;
                                m_Config.level_ref2cmos2[2] = leveZ2;
                                m_Config.level_ref2cmos3[0] = leveX3;
                                m_Config.level_ref2cmos3[1] = leveY3;
                                m_Config.level_ref2cmos3[2] = leveZ3;
                                m_Config.level_ref2cmos4[0] = leveX4;
                                m_Config.level_ref2cmos4[1] = leveY4;
                                m_Config.level_ref2cmos4[2] = leveZ4;
                                m_Config.level_ref2cmos5[0] = leveX5;
                                m_Config.level_ref2cmos5[1] = leveY5;
                                m_Config.level_ref2cmos5[2] = leveZ5;
                                CmosData.Add(m_Config);
                                _bIs_CMOSDataFinished = true;
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 309 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 28)
                        {
                            // The event time tag (id 309) parses its fields before the CRC compare
                            // and stores a time only when the CRC matches.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            uint trig = System.BitConverter.ToUInt32(Buffer, i);
                            i += 1;
                            uint pol = System.BitConverter.ToUInt32(Buffer, i);
                            i += 1;
                            i += 2;
                            uint clockoffset = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            uint timeOfStrobeTowMs = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            uint timeOfStrobeTowNs = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            i += 4;
                            uint wn = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;
                            uint year = System.BitConverter.ToUInt32(Buffer, i);
                            i += 4;

                            if (crc == crc_Cal)
                            {
                                _bIs_ExEventTimeTag_Finished = true;
                                // total2 counts the accepted time tags.
                                total2++;
                                // The time of week is milliseconds × 1e-3 plus nanoseconds × 1e-9,
                                // paired with the header week. For example, 1000 ms and 500000 ns
                                // give 1.0005 s.
                                exEventTimeTag.Add(new GPStime((int)week, (double)(timeOfStrobeTowMs * 1E-3 + timeOfStrobeTowNs * 1E-9)));
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                    }
                }
                else if (Buffer[i] == 0xAA && Buffer[i + 1] == 0x44 && Buffer[i + 2] == 0xB5)
                {
                    // Second sync form, with a fixed 24-byte header. datalen sits at offset 6
                    // instead of 8, and port, week and milliseconds sit at 9, 10 and 12.
                    decodeState = 1;
                    numpackages++;
                    if (numpackages > 2147483642)   // 小于int型最大值，防止报错
                        numpackages = 0;

                    uint headerLong = 24;
                    ushort msgid = System.BitConverter.ToUInt16(Buffer, i + 4);     // 偏移4，消息Id，2字节
                    ushort datalen = System.BitConverter.ToUInt16(Buffer, i + 6);    // 偏移6，消息体的长度，为有效数据长度。2字节

                    uint reserved = Buffer[i + 8];

                    if (datalen <= 10000)
                    {
                        uint port_addr = Buffer[i + 9];
                        // week and milliseconds are the header time tag, used as the epoch time by
                        // id 12 and corrected by the Galileo branches.
                        uint week = System.BitConverter.ToUInt16(Buffer, i + 10);
                        ulong milliseconds = System.BitConverter.ToUInt32(Buffer, i + 12);
                        uint reserve = Buffer[i + 21];

                        // Resume behaviour matches the 0x12 form: i now points at the body, and an
                        // unmatched id resumes scanning one byte into it.
                        i += (int)headerLong;   // 开始消息体的解析 

                        // B5 observations (id 12) have no fixed minimum size, because the record
                        // loop guards its own reads.
                        if (msgid == 12 && Buffer.Length - i >= (datalen + 4))	//观测值
                        {
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            uint crc_Cal = CalculateBlockCRC32(Buffer, i - (int)headerLong, (int)(headerLong + datalen));
                            if (crc == crc_Cal)
                            {
                                // This table has 207 slots, and each slot index comes from
                                // Constant.Prn2SatIdx instead of satNo − 1.
                                List<MGNSSObsev> obsList = new List<MGNSSObsev>();
                                obsList.Clear();
                                for (int k = 0; k < 207; k++)        // 初始化一个观测值实体
                                {
                                    MGNSSObsev item = new MGNSSObsev();
                                    obsList.Add(item);
                                }

                                // The count is read as 16 bits from a 4-byte field, and a count
                                // above 828 drops the epoch.
                                int dataLength = System.BitConverter.ToInt16(Buffer, i);
                                if(dataLength <=828)
                                {
                                    i += 4;

                                    int j = 0;
                                    while (Buffer.Length - i >= 44 && j < dataLength)    // 不够一个观测值 退出
                                    {
                                        // Each record takes 40 bytes: channel, PRN, two doubles, 4
                                        // skipped bytes, a float kept as Doppler, C/N0 in
                                        // hundredths, 2 skipped bytes, lock time and tracking
                                        // word.
                                        int ch_index = System.BitConverter.ToUInt16(Buffer, i);// 通道号
                                        i += 2;
                                        ushort PRN = System.BitConverter.ToUInt16(Buffer, i); // 对应的Prn                  
                                        i += 2;
                                        double pr = System.BitConverter.ToDouble(Buffer, i);               // 伪距
                                        i += 8;
                                        double carr = System.BitConverter.ToDouble(Buffer, i);             // 载波
                                        i += 8;
                                        if (carr > 999999999.0)               // 圈数 超过最大值约束
                                        {
                                            carr -= 999999999.0;
                                        }
                                        else if (carr < -999999999.0)
                                        {
                                            carr += 999999999.0;
                                        }
                                        i += 4;
                                        Single PSR = System.BitConverter.ToSingle(Buffer, i);              // 多普勒频率
                                        i += 4;
                                        // C/N0 is stored in hundredths. For example, 4550 gives
                                        // 45.5.
                                        float cn0 = System.BitConverter.ToUInt16(Buffer, i) / 100.0f;          // 信噪比
                                        i += 2;
                                        i += 2;
                                        Single locktime = System.BitConverter.ToSingle(Buffer, i);
                                        i += 4;
                                        int tracking = System.BitConverter.ToInt32(Buffer, i);            // 卫星状态
                                        i += 4;

                                        // Bits 10 and 12 gate carrier and pseudorange as in the
                                        // 0x12 observation branches.
                                        if ((byte)((tracking & (1 << 10)) >> 10) == 0)
                                        {
                                            carr = 0;
                                        }
                                        if ((byte)((tracking & (1 << 12)) >> 12) == 0)
                                        {
                                            pr = 0;
                                        }

                                        int sys = (byte)((tracking & (7 << 16)) >> 16);
                                        int chan = (byte)((tracking & (31 << 21)) >> 21);
                                        // prnIdx starts as the received PRN and is shifted per
                                        // system to a system-local number: −37 for system 1, −119
                                        // for system 2 and −192 for system 5. Example: PRN 193 on
                                        // system 5 becomes 1.
                                        int prnIdx = PRN;
                                        int lIndex = -1;
                                        double lambda = 0.0;
                                        if (sys == 0)
                                        {
                                            if (chan == 0)
                                            {
                                                lIndex = 1;
                                            }
                                            else if (chan == 9 || chan == 17)
                                            {
                                                lIndex = 2;
                                            }
                                            else if (chan == 14)
                                            {
                                                lIndex = 5;
                                            }
                                        }
                                        else if (sys == 1)
                                        {
                                            // The GLONASS channel lookup mirrors the id 140
                                            // branch, and −99 again leaves lIndex at −1.
                                            int gloChannel = -99;
                                            prnIdx -= 37;
                                            if (GLOChannelDic.ContainsKey(prnIdx))
                                                gloChannel = GLOChannelDic[prnIdx];
                                            else
                                                gloChannel = GloSatellite.GetChannel(prnIdx);
                                            if (gloChannel != -99)
                                            {
                                                if (chan == 0)
                                                {
                                                    lIndex = 1;
                                                    lambda = Constant.GetGloL1B1(gloChannel);
                                                }
                                                else if (chan == 5)
                                                {
                                                    lIndex = 2;
                                                    lambda = Constant.GetGloL2B2(gloChannel);
                                                }
                                            }
                                        }
                                        else if (sys == 2)
                                        {
                                            // System 2 PRNs lose 119, so PRN 120 becomes local
                                            // number 1.
                                            prnIdx -= 119;
                                            if (chan == 0)
                                            {
                                                lIndex = 1;
                                            }
                                            else if (chan == 6)
                                            {
                                                lIndex = 5;
                                            }
                                        }
                                        else if (sys == 3)
                                        {
                                            if (chan == 1 || chan == 2)
                                            {
                                                lIndex = 1;
                                            }
                                            else if (chan == 12)
                                            {
                                                lIndex = 2;
                                            }
                                            else if (chan == 17)
                                            {
                                                lIndex = 5;
                                            }
                                        }
                                        else if (sys == 4)
                                        {
                                            // The system 4 mapping here needs no VER test: types 0
                                            // or 4 go to slot 1, 5, 13 or 17 to slot 2, 12 to slot
                                            // 7, 6 or 21 to slot 5, and 8 to slot 6.
                                            if (chan == 0 || chan == 4)
                                            {
                                                lIndex = 1;
                                            }
                                            else if (chan == 5 || chan == 17 || chan == 13)
                                            {
                                                lIndex = 2;
                                            }
                                            else if (chan == 12)
                                            {
                                                lIndex = 7;
                                            }
                                            else if (chan == 6 || chan == 21)
                                            {
                                                lIndex = 5;
                                            }
                                            else if (chan == 8)
                                            {
                                                lIndex = 6;
                                            }
                                        }
                                        else if (sys == 5)
                                        {
                                            prnIdx -= 192;
                                            if (chan == 0)
                                            {
                                                lIndex = 1;
                                            }
                                            else if (chan == 17 || chan == 27)
                                            {
                                                lIndex = 2;
                                            }
                                            else if (chan == 6 || chan == 14)
                                            {
                                                lIndex = 5;
                                            }
                                        }

                                        // Local numbers must be at least 1 and within the
                                        // per-system limit: 32, 27, 39, 36, 63 and 10 for system
                                        // codes 0 to 5. Any other system code is rejected.
                                        bool useFlag = true;
                                        if (prnIdx <= 0)
                                            useFlag = false;
                                        else
                                        {
                                            if (sys == 0)
                                            {
                                                if (prnIdx > 32)
                                                    useFlag = false;
                                            }
                                            else if (sys == 1)
                                            {
                                                if (prnIdx > 27)
                                                    useFlag = false;
                                            }
                                            else if (sys == 2)
                                            {
                                                if (prnIdx > 39)
                                                    useFlag = false;
                                            }
                                            else if (sys == 3)
                                            {
                                                if (prnIdx > 36)
                                                    useFlag = false;
                                            }
                                            else if (sys == 4)
                                            {
                                                if (prnIdx > 63)
                                                    useFlag = false;
                                            }
                                            else if (sys == 5)
                                            {
                                                if (prnIdx > 10)
                                                    useFlag = false;
                                            }
                                            else
                                            {
                                                useFlag = false;
                                            }
                                        }

                                        if (!useFlag || lIndex == -1)
                                        {
                                            j++;
                                            continue;
                                        }

                                        // Prn2SatIdx is called with a remapped system code (raw 2
                                        // becomes 4, raw 4 becomes 2). observ.sysFlag keeps the
                                        // raw code, which the grouping below uses.
                                        int sysFlag = -1;
                                        if (sys == 0) sysFlag = 0;          // GPS
                                        else if (sys == 1) sysFlag = 1;     // GLONASS
                                        else if (sys == 2) sysFlag = 4;     // SBAS
                                        else if (sys == 3) sysFlag = 3;     // Galileo
                                        else if (sys == 4) sysFlag = 2;     // 北斗
                                        else if (sys == 5) sysFlag = 5;     // QZSS
                                        MGNSSObsev observ = obsList[Constant.Prn2SatIdx(sysFlag, prnIdx)];

                                        // Prn holds the system-local number, so the grouping below
                                        // copies it directly instead of calling GetSatPrn_I.
                                        observ.Prn = (short)prnIdx;
                                        observ.sysFlag = (short)sys;
                                        observ.channelno = (short)(ch_index - 7);

                                        if (lIndex == 1)
                                        {
                                            observ.L1 = -carr;
                                            observ.C1 = pr;
                                            observ.S1 = cn0;
                                            // The float read into PSR is stored in the Doppler
                                            // fields.
                                            observ.D1 = PSR;
                                        }
                                        else if (lIndex == 2)
                                        {
                                            observ.L2 = -carr;
                                            observ.P2 = pr;
                                            observ.S2 = cn0;
                                            observ.D2 = PSR;
                                        }
                                        else if (lIndex == 5)
                                        {
                                            observ.L5 = -carr;
                                            observ.P5 = pr;
                                            observ.S5 = cn0;
                                            observ.D5 = PSR;
                                        }
                                        else if (lIndex == 6)
                                        {
                                            observ.L1_Add = -carr;
                                            observ.P1_Add = pr;
                                            observ.S1_Add = cn0;
                                            observ.D1_Add = PSR;
                                        }
                                        else if (lIndex == 7)
                                        {
                                            observ.L2_Add = -carr;
                                            observ.P2_Add = pr;
                                            observ.S2_Add = cn0;
                                            observ.D2_Add = PSR;
                                        }
                                        else if (lIndex == 8)
                                        {
                                            observ.L4_Add = -carr;
                                            observ.P4_Add = pr;
                                            observ.S4_Add = cn0;
                                            observ.D4_Add = PSR;
                                        }

                                        obsList[Constant.Prn2SatIdx(sysFlag, prnIdx)] = observ;
                                        j++;
                                    }
                                    // Written slots carry prnIdx ≥ 1, so this pass removes the
                                    // other slots, whose Prn is zero or below.
                                    for (int k = obsList.Count - 1; k >= 0; k--)  // 删除无效点
                                    {
                                        if (obsList[k].Prn <= 0)
                                            obsList.RemoveAt(k);
                                    }
                                    List<GlonassObsev> gloObs = new List<GlonassObsev>();
                                    List<CmpObsev> bdObs = new List<CmpObsev>();

                                    List<GpsObsev> gpsObs = new List<GpsObsev>();
                                    List<GalileoObsev> galObs = new List<GalileoObsev>();
                                    List<QzsObsev> qzsObs = new List<QzsObsev>();
                                    List<SbasObsev> sbasObs = new List<SbasObsev>();

                                    for (int k = 0; k < obsList.Count; k++)
                                    {
                                        if (obsList[k].sysFlag == 0)
                                        {
                                            GpsObsev gpsObsev = new GpsObsev();
                                            gpsObsev.Prn = obsList[k].Prn;
                                            gpsObsev.S1 = obsList[k].S1;
                                            gpsObsev.S2 = obsList[k].S2;
                                            gpsObsev.S5 = obsList[k].S5;
                                            gpsObsev.L1 = obsList[k].L1;
                                            gpsObsev.L2 = obsList[k].L2;
                                            gpsObsev.L5 = obsList[k].L5;
                                            gpsObsev.C1 = obsList[k].C1;
                                            gpsObsev.P2 = obsList[k].P2;
                                            gpsObsev.P5 = obsList[k].P5;
                                            gpsObsev.D1 = obsList[k].D1;
                                            gpsObsev.D2 = obsList[k].D2;
                                            gpsObsev.D5 = obsList[k].D5;
                                            gpsObsev.channelno = obsList[k].channelno;
                                            gpsObs.Add(gpsObsev);
                                        }
                                        if (obsList[k].sysFlag == 1)
                                        {
                                            GlonassObsev gloObj = new GlonassObsev();                     // 开始赋值
                                            gloObj.Prn = obsList[k].Prn;
                                            gloObj.S1 = obsList[k].S1;
                                            gloObj.S2 = obsList[k].S2;
                                            gloObj.S5 = obsList[k].S5;
                                            gloObj.D1 = obsList[k].D1;
                                            gloObj.D2 = obsList[k].D2;
                                            gloObj.D5 = obsList[k].D5;
                                            gloObj.L1 = obsList[k].L1;
                                            gloObj.L2 = obsList[k].L2;
                                            gloObj.L5 = obsList[k].L5;
                                            gloObj.C1 = obsList[k].C1;
                                            gloObj.P1 = obsList[k].P1;
                                            gloObj.P2 = obsList[k].P2;
                                            gloObj.P5 = obsList[k].P5;
                                            // B5 observations also leave the GLONASS channel at
                                            // −99, even though channelno was set.
                                            gloObj.channel = -99;
                                            gloObs.Add(gloObj);
                                        }
                                        if (obsList[k].sysFlag == 2)
                                        {
                                            SbasObsev sbObj = new SbasObsev();                     // 开始赋值
                                            sbObj.Prn = obsList[k].Prn;
                                            sbObj.S1 = obsList[k].S1;
                                            sbObj.S2 = obsList[k].S2;
                                            sbObj.S5 = obsList[k].S5;
                                            sbObj.L1 = obsList[k].L1;
                                            sbObj.L2 = obsList[k].L2;
                                            sbObj.L5 = obsList[k].L5;
                                            sbObj.C1 = obsList[k].C1;
                                            sbObj.P2 = obsList[k].P2;
                                            sbObj.P5 = obsList[k].P5;
                                            sbObj.D1 = obsList[k].D1;
                                            sbObj.D2 = obsList[k].D2;
                                            sbObj.D5 = obsList[k].D5;
                                            sbasObs.Add(sbObj);
                                        }
                                        else if (obsList[k].sysFlag == 4)
                                        {
                                            CmpObsev cmObj = new CmpObsev();                              // 开始赋值
                                            cmObj.Prn = obsList[k].Prn;
                                            cmObj.S1 = obsList[k].S1;
                                            cmObj.S2 = obsList[k].S2;
                                            cmObj.S5 = obsList[k].S5;
                                            cmObj.D1 = obsList[k].D1;
                                            cmObj.D2 = obsList[k].D2;
                                            cmObj.D5 = obsList[k].D5;
                                            cmObj.L1 = obsList[k].L1;
                                            cmObj.L2 = obsList[k].L2;
                                            cmObj.L5 = obsList[k].L5;
                                            cmObj.C1 = obsList[k].C1;
                                            cmObj.P1 = obsList[k].P1;
                                            cmObj.P2 = obsList[k].P2;
                                            cmObj.P5 = obsList[k].P5;

                                            cmObj.S1_B1C = obsList[k].S1_Add;
                                            cmObj.S2_B2a = obsList[k].S2_Add;
                                            cmObj.S2_B2b = obsList[k].S4_Add;
                                            cmObj.D1_B1C = obsList[k].D1_Add;
                                            cmObj.D2_B2a = obsList[k].D2_Add;
                                            cmObj.D2_B2b = obsList[k].D4_Add;
                                            cmObj.L1_B1C = obsList[k].L1_Add;
                                            cmObj.L2_B2a = obsList[k].L2_Add;
                                            cmObj.L2_B2b = obsList[k].L4_Add;
                                            cmObj.P1_B1C = obsList[k].P1_Add;
                                            cmObj.P2_B2a = obsList[k].P2_Add;
                                            cmObj.P2_B2b = obsList[k].P4_Add;
                                            bdObs.Add(cmObj);
                                        }
                                        else if (obsList[k].sysFlag == 3)
                                        {
                                            GalileoObsev galObj = new GalileoObsev();                     // 开始赋值
                                            galObj.prn = obsList[k].Prn;
                                            galObj.S[0] = (float)obsList[k].S1;
                                            galObj.S[1] = (float)obsList[k].S2;
                                            galObj.S[2] = (float)obsList[k].S5;

                                            galObj.L[0] = obsList[k].L1;
                                            galObj.L[1] = obsList[k].L2;
                                            galObj.L[2] = obsList[k].L5;

                                            galObj.P[0] = obsList[k].C1;
                                            galObj.P[1] = obsList[k].P2;
                                            galObj.P[2] = obsList[k].P5;

                                            galObj.D[0] = obsList[k].D1;
                                            galObj.D[1] = obsList[k].D2;
                                            galObj.D[2] = obsList[k].D5;

                                            galObs.Add(galObj);
                                        }
                                        else if (obsList[k].sysFlag == 5)
                                        {
                                            QzsObsev qzObj = new QzsObsev();                              // 开始赋值
                                            qzObj.Prn = obsList[k].Prn;
                                            qzObj.S1 = obsList[k].S1;
                                            qzObj.S2 = obsList[k].S2;
                                            qzObj.S5 = obsList[k].S5;
                                            qzObj.L1 = obsList[k].L1;
                                            qzObj.L2 = obsList[k].L2;
                                            qzObj.L5 = obsList[k].L5;
                                            qzObj.C1 = obsList[k].C1;
                                            qzObj.P2 = obsList[k].P2;
                                            qzObj.P5 = obsList[k].P5;
                                            qzObj.D1 = obsList[k].D1;
                                            qzObj.D2 = obsList[k].D2;
                                            qzObj.D5 = obsList[k].D5;
                                            qzsObs.Add(qzObj);
                                        }
                                    }

                                    // The epoch time is the header week and milliseconds / 1000,
                                    // as in the 0x12 observation branches.
                                    Observ m_ObsGps = new Observ();
                                    GPStime m_tp = new GPStime();
                                    m_tp.Week = (int)week;
                                    m_tp.Second = milliseconds / 1000.0;
                                    m_ObsGps.Gpstime = m_tp;
                                    m_ObsGps.GpsObsevN = gpsObs.ToArray();
                                    m_ObsGps.obsnum = m_ObsGps.GpsObsevN.Length;


                                    GloOneObserv m_GloObs = new GloOneObserv();
                                    m_GloObs.GlonassObsevN = gloObs.ToArray();
                                    m_GloObs.obsnum = gloObs.Count;

                                    CmpOneObserv m_obj_CP = new CmpOneObserv();
                                    m_obj_CP.CmpObsevN = bdObs.ToArray();
                                    m_obj_CP.obsnum = bdObs.Count;
                                    m_obj_CP.Gpstime = m_tp.Clone();

                                    GalileoOneObsev m_ObsObj = new GalileoOneObsev();
                                    m_ObsObj.GalileoObsevN = galObs.ToArray();
                                    m_ObsObj.obsnum = galObs.Count;
                                    m_ObsObj.Gpstime = m_tp.Clone();

                                    SbasOneObserv m_obj_SP = new SbasOneObserv();
                                    m_obj_SP.SbasObsevN = sbasObs.ToArray();
                                    m_obj_SP.sbasobsnum = sbasObs.Count;
                                    m_obj_SP.Sbastime = m_tp.Clone();

                                    QzsOneObserv m_QzsObs = new QzsOneObserv();
                                    m_QzsObs.QzsObsevN = qzsObs.ToArray();
                                    m_QzsObs.qzsobsnum = qzsObs.Count;
                                    m_QzsObs.Qzstime = m_tp.Clone();

                                    // The storage rule is unchanged: at least one observation, and
                                    // a port other than 20.
                                    if ((m_ObsGps.obsnum + m_GloObs.obsnum + m_obj_CP.obsnum + m_ObsObj.obsnum + m_obj_SP.sbasobsnum + m_QzsObs.qzsobsnum) > 0 && port_addr != 20)
                                    {
                                        GnssEpoch = new EpochObserv();
                                        GnssEpoch.EpochTime = m_ObsGps.Gpstime.Clone();
                                        GnssEpoch.Gps = m_ObsGps;
                                        GnssEpoch.Glo = m_GloObs;
                                        GnssEpoch.Cmp = m_obj_CP;
                                        GnssEpoch.Gal = m_ObsObj;
                                        GnssEpoch.Qzs = m_QzsObs;
                                        GnssEpoch.Sbas = m_obj_SP;
                                        GNSSObservs.Add(GnssEpoch);
                                        _bIs_1004Finished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 15 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 232)	//北斗星历
                        {
                            // BeiDou ephemeris (id 15) always carries tgd2, with a 232-byte
                            // minimum, but tgd2 is not copied onto the record.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                double toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint health = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint age = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ref_week = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint top_second = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double ref_toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double squared_A = System.BitConverter.ToDouble(Buffer, i);			// 长半轴平方
                                i += 8;
                                double delta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                // This is the same half-week alignment of toe against ref_toe as
                                // in the 0x12 BeiDou branch.
                                if (ref_toe - toe > 302400)
                                {
                                    week -= 1;
                                    toe += 604800;
                                }
                                else if (toe - ref_toe > 302400)
                                {
                                    week += 1;
                                    toe -= 604800;
                                }

                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cuc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cus = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double c_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double crs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cis = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double iodc = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double toc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint user_rang_age = System.BitConverter.ToUInt16(Buffer, i);
                                i += 4;
                                double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double reserve2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                CMPNav cmpNav = new CMPNav();
                                // PRN handling is the same: below 64 kept as is, above 160 reduced
                                // by 160, and the range between ignored.
                                if (prn < 64 || prn > 160)
                                {
                                    if (prn < 64)
                                        cmpNav.ulPRN = prn;
                                    else
                                        cmpNav.ulPRN = prn - 160;
                                    cmpNav.lToc = toc;
                                    cmpNav.lWeek = ref_week;
                                    cmpNav.dAf0 = f0;
                                    cmpNav.dAf1 = f1;
                                    cmpNav.dAf2 = f2;
                                    cmpNav.iIODE = (int)iode;
                                    cmpNav.dCrs = crs;
                                    cmpNav.dDlta_N = delta_n;
                                    cmpNav.dM0 = m0;
                                    cmpNav.dCuc = cuc;
                                    cmpNav.dE = e;
                                    cmpNav.dCus = cus;
                                    cmpNav.dSqr_A = Math.Sqrt(squared_A);
                                    cmpNav.lToe = ref_toe;
                                    cmpNav.dCic = cic;
                                    cmpNav.dOmega = omega;
                                    cmpNav.dCis = cis;
                                    cmpNav.dI = i0;
                                    cmpNav.dCrc = c_rc;
                                    cmpNav.dW = w;
                                    cmpNav.dOmegaDot = odot;
                                    cmpNav.dIdot = idot;
                                    cmpNav.ulRefWeek = ref_week;
                                    cmpNav.iSatHealth = (int)health;
                                    cmpNav.dTGD = tgd;
                                    cmpNav.dIODC = iodc;

                                    GPStime time = new GPStime((int)cmpNav.ulRefWeek, ref_toe);
                                    cmpNav.referenceTime = time;
                                    bool isContain = false;
                                    for (int k = 0; k < BeidouNavs.Count; k++)
                                    {
                                        // Only PRN and lToe decide duplicates here, so a changed
                                        // clock or orbit with the same toe is not stored.
                                        if (BeidouNavs[k].ulPRN == cmpNav.ulPRN && BeidouNavs[k].lToe == cmpNav.lToe)
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }
                                    if (!isContain && port_addr != 20)
                                    {
                                        BeidouNavs.Add(cmpNav);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 16 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 224)	//伽利略星历
                        {
                            // Galileo (id 16) shares the id 1122 layout but accepts PRNs 1–36 and
                            // sets no dataSource.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                bool E5aVaildFlag = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, i));
                                i += 4;
                                bool E1BNDataValid = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, i));
                                i += 4;
                                byte E1BSVHealth = Buffer[i];
                                i++;
                                byte E5aSVHealth = Buffer[i];
                                i++;
                                byte E5bSVHealth = Buffer[i];
                                i++;

                                byte SourceOfIonDataUsed = Buffer[i];
                                i++;
                                byte DataValidStatus = Buffer[i];
                                i++;
                                byte spare = Buffer[i];
                                i++;
                                byte TOAUsedInDataCalc = Buffer[i];
                                i++;
                                byte SISMA = Buffer[i];
                                i++;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;
                                uint toe = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                // The week is corrected against the header time in the same way as
                                // in id 1122.
                                if (toe - milliseconds / 1000.0 > 302400)
                                {
                                    week -= 1;
                                    milliseconds += 604800000;
                                }
                                else if (milliseconds / 1000.0 - toe > 302400)
                                {
                                    week += 1;
                                    milliseconds -= 604800000;
                                }

                                double sqr_a = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double delta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_uc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_us = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_rs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_ic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_is = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0dot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint ref_time = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double af0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double af1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double af2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint ref_time2 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double F0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double F1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double F2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double BGD_E1E5a = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double BGD_E1E5b = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint reserve1 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;

                                // PRN 37, accepted by id 1122, is excluded here.
                                if (prn > 0 && prn < 37)
                                {
                                    GALNav galNav = new GALNav();
                                    galNav.ulPRN = prn;
                                    galNav.lWeek = week;
                                    galNav.ulRefWeek = week;
                                    galNav.iIODE = (int)iode;
                                    galNav.dTGD[0] = BGD_E1E5a;
                                    galNav.dTGD[1] = BGD_E1E5b;
                                    galNav.dCrs = C_rs;
                                    galNav.dDlta_N = delta_n;
                                    galNav.dM0 = m0;
                                    galNav.dCuc = C_uc;
                                    galNav.dE = e;
                                    galNav.dCus = C_us;
                                    galNav.dSqr_A = sqr_a;
                                    galNav.lToe = toe;
                                    galNav.dCic = C_ic;
                                    galNav.dOmega = omega;
                                    galNav.dCis = C_is;
                                    galNav.dI = i0;
                                    galNav.dCrc = C_rc;
                                    galNav.dW = w;
                                    galNav.dOmegaDot = odot;
                                    galNav.dIdot = i0dot;

                                    GPStime time = new GPStime((int)galNav.ulRefWeek, toe);
                                    galNav.referenceTime = time;//参考时刻
                                    if (E5aVaildFlag)
                                    {
                                        galNav.dAf0 = af0;
                                        galNav.dAf1 = af1;
                                        galNav.dAf2 = af2;
                                        galNav.iSatHealth = Convert.ToInt32(E5aSVHealth);//  该位表示导航数据中所含的卫星健康状况
                                        galNav.lToc = ref_time;// 时钟修正参数的参考时刻
                                    }
                                    else if (E1BNDataValid)
                                    {
                                        galNav.dAf0 = F0;
                                        galNav.dAf1 = F1;
                                        galNav.dAf2 = F2;
                                        galNav.iSatHealth = Convert.ToInt32(E1BSVHealth & E5bSVHealth);// 该位表示导航数据中所含的卫星健康状况
                                        galNav.lToc = ref_time2;// 时钟修正参数的参考时刻
                                    }

                                    bool isContain = false;
                                    for (int k = 0; k < GALNavs.Count; k++)
                                    {
                                        if (GALNavs[k].ulPRN == galNav.ulPRN && GALNavs[k].lToe == galNav.lToe) 
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }

                                    if (!isContain && port_addr != 20)
                                    {
                                        GALNavs.Add(galNav);
                                        _bIs_GALNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 14 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 224)	// GPS/北斗广播星历
                        {
                            // B5 id 14 splits only on PRN: up to 160 is GPS and above 160 is
                            // BeiDou. Duplicates match on PRN and lToe, and dSatPrec is not set.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                double toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint health = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint age = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ref_week = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint top_second = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double ref_toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                if (ref_toe - toe > 302400)
                                {
                                    week -= 1;
                                    toe += 604800;
                                }
                                else if (toe - ref_toe > 302400)
                                {
                                    week += 1;
                                    toe -= 604800;
                                }

                                // The 1024-week rollover repair is the same as in the 0x12
                                // broadcast branch.
                                if (week > ref_week && (week - ref_week) % 1024 == 0)
                                {
                                    ref_week = week;
                                }

                                double squared_A = System.BitConverter.ToDouble(Buffer, i);			// 长半轴平方
                                i += 8;
                                double deta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cuc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cus = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double c_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double crs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cis = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double iodc = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double toc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint user_rang_age = System.BitConverter.ToUInt16(Buffer, i);
                                i += 4;
                                double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double reserve2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                // Every PRN up to 160, including 33 and above, goes to GPSNavs.
                                if (prn <= 160)	//GPS星历
                                {
                                    NavData m_SatCur = new NavData();
                                    m_SatCur.ulPRN = prn;
                                    m_SatCur.lToc = toc;
                                    m_SatCur.lWeek = ref_week;
                                    m_SatCur.dAf0 = f0;
                                    m_SatCur.dAf1 = f1;
                                    m_SatCur.dAf2 = f2;
                                    m_SatCur.iIODE = (int)iode;
                                    m_SatCur.dCrs = crs;
                                    m_SatCur.dDlta_N = deta_n;
                                    m_SatCur.dM0 = m0;
                                    m_SatCur.dCuc = cuc;
                                    m_SatCur.dE = e;
                                    m_SatCur.dCus = cus;
                                    m_SatCur.dSqr_A = Math.Sqrt(squared_A);
                                    m_SatCur.lToe = ref_toe;
                                    m_SatCur.dCic = cic;
                                    m_SatCur.dOmega = omega;
                                    m_SatCur.dCis = cis;
                                    m_SatCur.dI = i0;
                                    m_SatCur.dCrc = c_rc;
                                    m_SatCur.dW = w;
                                    m_SatCur.dOmegaDot = odot;
                                    m_SatCur.ulRefWeek = ref_week;
                                    m_SatCur.dIdot = idot;
                                    m_SatCur.iSatHealth = (int)health;
                                    m_SatCur.dTGD = tgd;
                                    m_SatCur.dIODC = iodc;

                                    GPStime time = new GPStime((int)m_SatCur.ulRefWeek, ref_toe);
                                    m_SatCur.referenceTime = time;

                                    bool isExit = false;
                                    for (int k = 0; k < GPSNavs.Count; k++)
                                    {
                                        // GPS duplicates in this branch are matched on PRN and
                                        // lToe only.
                                        if (GPSNavs[k].ulPRN == m_SatCur.ulPRN && GPSNavs[k].lToe == m_SatCur.lToe) 
                                        {
                                            isExit = true;
                                            break;
                                        }
                                    }

                                    if (!isExit && port_addr != 20)
                                    {
                                        GPSNavs.Add(m_SatCur);
                                        _bIs_GPSNavFinished = true;
                                    }
                                }
                                else
                                {
                                    CMPNav cmpNav = new CMPNav();

                                    cmpNav.lToc = toc;
                                    cmpNav.lWeek = ref_week;
                                    cmpNav.ulPRN = prn - 160;
                                    cmpNav.dAf0 = f0;
                                    cmpNav.dAf1 = f1;
                                    cmpNav.dAf2 = f2;
                                    cmpNav.iIODE = (int)iode;
                                    cmpNav.dCrs = crs;
                                    cmpNav.dDlta_N = deta_n;
                                    cmpNav.dM0 = m0;
                                    cmpNav.dCuc = cuc;
                                    cmpNav.dE = e;
                                    cmpNav.dCus = cus;
                                    cmpNav.dSqr_A = Math.Sqrt(squared_A);
                                    cmpNav.lToe = ref_toe;
                                    cmpNav.dCic = cic;
                                    cmpNav.dOmega = omega;
                                    cmpNav.dCis = cis;
                                    cmpNav.dI = i0;
                                    cmpNav.dCrc = c_rc;
                                    cmpNav.dW = w;
                                    cmpNav.dOmegaDot = odot;
                                    cmpNav.dIdot = idot;
                                    cmpNav.ulRefWeek = ref_week;
                                    cmpNav.iSatHealth = (int)health;
                                    cmpNav.dTGD = tgd;
                                    cmpNav.dIODC = iodc;

                                    GPStime time = new GPStime((int)cmpNav.ulRefWeek, ref_toe);
                                    cmpNav.referenceTime = time;
                                    bool isContain = false;
                                    for (int k = 0; k < BeidouNavs.Count; k++)
                                    {
                                        if (BeidouNavs[k].ulPRN == cmpNav.ulPRN && BeidouNavs[k].lToe == cmpNav.lToe)
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }

                                    if (!isContain && port_addr != 20)
                                    {
                                        BeidouNavs.Add(cmpNav);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 17 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 144)	//GLO Nav
                        {
                            // The GLONASS ephemeris (id 17) uses the same layout and handling as
                            // id 723.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                Int16 nslot = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;
                                Int16 chn = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;

                                byte flags = Buffer[i];
                                i = i + 1;

                                i++;

                                Int16 nbweek = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;
                                double dtime = System.BitConverter.ToUInt32(Buffer, i) / 1000.0;
                                i = i + 4;
                                ulong leapseconds = System.BitConverter.ToUInt32(Buffer, i);     // leapseconds
                                i = i + 4;

                                leapseconds = 10800 - leapseconds;        // 3小时时差减去跳秒
                                i = i + 2;
                                i++;
                                i++;
                                uint n4AndNt = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;
                                uint status = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                double x = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double y = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double z = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double u = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double v = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double xls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double yls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double zls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double TauN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double deltaTauN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double GammaN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                ulong Tk = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                uint FT = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;
                                uint E = System.BitConverter.ToUInt32(Buffer, i);   // 预测误差
                                i = i + 4;

                                ulong P3andF6 = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                uint N = System.BitConverter.ToUInt32(Buffer, i);

                                GLONav temp_gloNav = new GLONav();
                                temp_gloNav.referenceTime = new GPStime(nbweek, dtime) - leapseconds;		// 卫星参考时差同步
                                temp_gloNav.prn = nslot - 37;
                                temp_gloNav.Tb = Constant.GetTKFromUTC(temp_gloNav.referenceTime);
                                // The same prn and port test gates storage and the GLOChannelDic
                                // update.
                                if (temp_gloNav.prn > 0 && port_addr != 20)
                                {
                                    temp_gloNav.leapseconds = (int)leapseconds;
                                    temp_gloNav.TauN = -TauN;
                                    temp_gloNav.GammaN = GammaN;
                                    temp_gloNav.Tk = Tk;
                                    temp_gloNav.x = x / 1000.0;
                                    temp_gloNav.u = u / 1000.0;
                                    temp_gloNav.xls = xls / 1000.0;
                                    temp_gloNav.status = (int)status;
                                    temp_gloNav.y = y / 1000.0;
                                    temp_gloNav.v = v / 1000.0;
                                    temp_gloNav.yls = yls / 1000.0;
                                    temp_gloNav.channel = chn - 7;
                                    temp_gloNav.z = z / 1000.0;
                                    temp_gloNav.w = w / 1000.0;
                                    temp_gloNav.zls = zls / 1000.0;
                                    temp_gloNav.rundays = (int)P3andF6;
                                    GLOChannelDic[temp_gloNav.prn] = temp_gloNav.channel;
                                    GLONavs.Add(temp_gloNav);
                                    _bIs_GLONavFinished = true;
                                }
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 8 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 64)	//GPS电离层参数
                        {
                            // The B5 form splits GPS ionosphere (id 8) and UTC (id 19) into
                            // separate messages that are merged through the ion_temp field. Each
                            // half raises its own flag and appends ion_temp once the other half's
                            // flag is set.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);

                            double A0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A2 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A3 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B2 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B3 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;

                            // Only the eight coefficients go into ion_temp; the UTC half fills the
                            // rest.
                            if (crc == crc32)
                            {
                                ion_temp.A0 = A0;
                                ion_temp.A1 = A1;
                                ion_temp.A2 = A2;
                                ion_temp.A3 = A3;
                                ion_temp.B0 = B0;
                                ion_temp.B1 = B1;
                                ion_temp.B2 = B2;
                                ion_temp.B3 = B3;

                                _bIs_GPSSubION_Finished = true;
                                // The flags are never cleared in this method. Once both halves
                                // have arrived, every further ionosphere or UTC message appends
                                // ion_temp again.
                                if (_bIs_GPSSubUTC_Finished)
                                {
                                    _bIs_ION_Finished = true;
                                    IONs.Add(ion_temp);
                                }
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 19 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 44)	// GPS UTC参数
                        {
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);

                            // The first two 4-byte words are read as A0 and A1, but only UTC_A0,
                            // UTC_A1 and LeapSeconds reach ion_temp.
                            uint A0 = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            uint A1 = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            double UTC_A0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double UTC_A1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            uint tot = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            uint WNt = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            int LeapSeconds = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;
                            int WLSFN = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;
                            int DN = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;

                            if (crc == crc32)
                            {
                                ion_temp.UTC_A0 = UTC_A0;
                                ion_temp.UTC_A1 = UTC_A1;
                                ion_temp.LeapSeconds = LeapSeconds;

                                _bIs_GPSSubUTC_Finished = true;
                                // The UTC half completes the pair in the same way from the other
                                // side.
                                if (_bIs_GPSSubION_Finished)
                                {
                                    _bIs_ION_Finished = true;
                                    IONs.Add(ion_temp);
                                }
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 4 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 64)  // 北斗电离层参数
                        {
                            // BeiDou ionosphere (id 4) and UTC (id 2012) are merged the same way
                            // through bdion_temp into IONs_BDS.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);

                            double A0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A2 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double A3 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B2 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double B3 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;

                            if (crc == crc32)
                            {
                                bdion_temp.A0 = A0;
                                bdion_temp.A1 = A1;
                                bdion_temp.A2 = A2;
                                bdion_temp.A3 = A3;
                                bdion_temp.B0 = B0;
                                bdion_temp.B1 = B1;
                                bdion_temp.B2 = B2;
                                bdion_temp.B3 = B3;

                                _bIs_CMPSubION_Finished = true;
                                if (_bIs_CMPSubUTC_Finished)
                                {
                                    _bIs_ION_BDS_Finished = true;
                                    IONs_BDS.Add(bdion_temp);
                                }
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 2012 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 44)  // 北斗UTC参数
                        {
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);

                            uint A0 = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            uint A1 = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            double UTC_A0 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            double UTC_A1 = System.BitConverter.ToDouble(Buffer, i);
                            i = i + 8;
                            uint tot = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            uint WNt = System.BitConverter.ToUInt32(Buffer, i);
                            i = i + 4;
                            int LeapSeconds = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;
                            int WLSFN = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;
                            int DN = System.BitConverter.ToInt32(Buffer, i);
                            i = i + 4;

                            if (crc == crc32)
                            {
                                bdion_temp.UTC_A0 = UTC_A0;
                                bdion_temp.UTC_A1 = UTC_A1;
                                bdion_temp.LeapSeconds = LeapSeconds;

                                _bIs_CMPSubUTC_Finished = true;
                                if (_bIs_CMPSubION_Finished)
                                {
                                    _bIs_ION_BDS_Finished = true;
                                    IONs_BDS.Add(bdion_temp);
                                }
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 108 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 232)	//北斗星历
                        {
                            // BeiDou ephemeris (id 108) matches id 15 except that its last field
                            // is an accuracy value used for dSatPrec.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                double toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint health = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint age = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ref_week = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint top_second = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double ref_toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double squared_A = System.BitConverter.ToDouble(Buffer, i);			// 长半轴平方
                                i += 8;
                                double delta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                if (ref_toe - toe > 302400)
                                {
                                    week -= 1;
                                    toe += 604800;
                                }
                                else if (toe - ref_toe > 302400)
                                {
                                    week += 1;
                                    toe -= 604800;
                                }

                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cuc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cus = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double c_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double crs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cis = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, i);    // i的变化率，
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double iodc = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double toc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint user_rang_age = System.BitConverter.ToUInt16(Buffer, i);
                                i += 4;
                                double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double accuracy = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                CMPNav cmpNav = new CMPNav();
                                if (prn < 64 || prn > 160)
                                {
                                    if (prn < 64)
                                        cmpNav.ulPRN = prn;
                                    else
                                        cmpNav.ulPRN = prn - 160;
                                    cmpNav.lToc = toc;
                                    cmpNav.lWeek = ref_week;
                                    cmpNav.dAf0 = f0;
                                    cmpNav.dAf1 = f1;
                                    cmpNav.dAf2 = f2;
                                    cmpNav.iIODE = (int)iode;
                                    cmpNav.dCrs = crs;
                                    cmpNav.dDlta_N = delta_n;
                                    cmpNav.dM0 = m0;
                                    cmpNav.dCuc = cuc;
                                    cmpNav.dE = e;
                                    cmpNav.dCus = cus;
                                    cmpNav.dSqr_A = Math.Sqrt(squared_A);
                                    cmpNav.lToe = ref_toe;
                                    cmpNav.dCic = cic;
                                    cmpNav.dOmega = omega;
                                    cmpNav.dCis = cis;
                                    cmpNav.dI = i0;
                                    cmpNav.dCrc = c_rc;
                                    cmpNav.dW = w;
                                    cmpNav.dOmegaDot = odot;
                                    cmpNav.dIdot = idot;
                                    cmpNav.ulRefWeek = ref_week;
                                    cmpNav.iSatHealth = (int)health;
                                    cmpNav.dTGD = tgd;
                                    cmpNav.dTGD2 = tgd2;
                                    cmpNav.dIODC = iodc;
                                    // dSatPrec is the square root of the received accuracy field.
                                    cmpNav.dSatPrec = Math.Sqrt(accuracy);

                                    GPStime time = new GPStime((int)cmpNav.ulRefWeek, ref_toe);
                                    cmpNav.referenceTime = time;
                                    bool isContain = false;
                                    for (int k = 0; k < BeidouNavs.Count; k++)
                                    {
                                        if (BeidouNavs[k].ulPRN == cmpNav.ulPRN && BeidouNavs[k].lToe == cmpNav.lToe)
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }

                                    if (!isContain && port_addr != 20)
                                    {
                                        BeidouNavs.Add(cmpNav);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 2999 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 260)	//北斗CNAV星历
                        {
                            // B5 CNAV ephemeris (id 2999) compares the whole sat_type byte with 1,
                            // 2 and 3 instead of its low two bits. For any other type, squared_A
                            // stays 0 and dSqr_A becomes 0.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = Buffer[i];
                                i += 1;
                                uint health = Buffer[i];
                                i += 1;
                                uint sat_type = Buffer[i];
                                i += 1;
                                uint spare = Buffer[i];
                                i += 1;

                                uint iode = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                uint iodc = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                uint wn = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;
                                uint resevre1 = System.BitConverter.ToUInt16(Buffer, i);
                                i += 2;

                                double toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double ref_toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double delta_A = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double adot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double deltaN = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double ddn = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double M0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double W0 = System.BitConverter.ToDouble(Buffer, i);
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
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double toc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double ISC2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double ISC1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double reserve2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                // T_op and the four SISAI bytes are stored as integers on the
                                // record.
                                int T_op = System.BitConverter.ToInt32(Buffer, i);
                                i += 4;
                                uint SISAI_oe = Buffer[i];
                                i += 1;
                                uint SISAI_ocb = Buffer[i];
                                i += 1;
                                uint SISAI_oc1 = Buffer[i];
                                i += 1;
                                uint SISAI_oc2 = Buffer[i];
                                i += 1;

                                i += 4;     // 往后移动4个字节

                                uint NAV_Data_Type = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;

                                if (ref_toe - toe > 302400)
                                {
                                    week -= 1;
                                    toe += 604800;
                                }
                                else if (toe - ref_toe > 302400)
                                {
                                    week += 1;
                                    toe -= 604800;
                                }

                                double squared_A = 0.0;

                                // The reference values come from the same constants as id 3000,
                                // and they are added to delta_A before the square root.
                                if (sat_type == 1 || sat_type == 2)		// GEO/IGSO参考长半轴
                                    squared_A = delta_A + 42162200.0;
                                else if (sat_type == 3)		// MEO参考长半轴
                                    squared_A = delta_A + 27906100.0;

                                CMPNav cmpNav = new CMPNav();
                                // Only PRNs below 64 are accepted; this layout has no minus-160
                                // mapping.
                                if (prn < 64)
                                {
                                    cmpNav.ulPRN = prn;
                                    cmpNav.lToc = toc;
                                    cmpNav.lWeek = wn;
                                    cmpNav.dAf0 = f0;
                                    cmpNav.dAf1 = f1;
                                    cmpNav.dAf2 = f2;
                                    cmpNav.iIODE = (int)iode;
                                    cmpNav.dCrs = Crs;
                                    cmpNav.dDlta_N = deltaN;
                                    // This layout also keeps the rate terms deltnDot and Adot,
                                    // both ISC terms, the SISAI indices and T_op.
                                    cmpNav.deltnDot = ddn;
                                    cmpNav.dM0 = M0;
                                    cmpNav.dCuc = Cuc;
                                    cmpNav.dE = e;
                                    cmpNav.dCus = Cus;
                                    cmpNav.dSqr_A = Math.Sqrt(squared_A);
                                    cmpNav.Adot = adot;
                                    cmpNav.lToe = ref_toe;
                                    cmpNav.dCic = Cic;
                                    cmpNav.dOmega = omega;
                                    cmpNav.dCis = Cis;
                                    cmpNav.dI = i0;
                                    cmpNav.dCrc = Crc;
                                    cmpNav.dW = W0;
                                    cmpNav.dOmegaDot = odot;
                                    cmpNav.dIdot = idot;
                                    cmpNav.ulRefWeek = wn;
                                    cmpNav.iSatHealth = (int)health;
                                    cmpNav.dTGD = tgd;
                                    cmpNav.dTGD2 = tgd2;
                                    cmpNav.dIODC = iodc;
                                    cmpNav.ISC1 = ISC1;
                                    cmpNav.ISC2 = ISC2;
                                    cmpNav.SISAI_oe = (int)SISAI_oe;
                                    cmpNav.SISAI_oc1 = (int)SISAI_oc1;
                                    cmpNav.SISAI_oc2 = (int)SISAI_oc2;
                                    cmpNav.SISAI_ocb = (int)SISAI_ocb;
                                    cmpNav.T_op = T_op;
                                    // NavType is set from the first clear bit among bits 0–2 of
                                    // NAV_Data_Type: bit 0 clear gives 3, else bit 1 clear gives
                                    // 4, else bit 2 clear gives 5. If all three bits are set,
                                    // NavType keeps its default. Example: 0x0003 gives 5.
                                    if ((NAV_Data_Type & 0x0001) == 0)
                                        cmpNav.NavType = 3;
                                    else if (((NAV_Data_Type >> 1) & 0x0001) == 0)
                                        cmpNav.NavType = 4;
                                    else if (((NAV_Data_Type >> 2) & 0x0001) == 0)
                                        cmpNav.NavType = 5;

                                    GPStime time = new GPStime((int)cmpNav.ulRefWeek, ref_toe);
                                    cmpNav.referenceTime = time;
                                    bool isContain = false;
                                    for (int k = 0; k < BeidouNavs.Count; k++)
                                    {
                                        if (BeidouNavs[k].ulPRN == cmpNav.ulPRN && BeidouNavs[k].lToe == cmpNav.lToe)
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }

                                    if (!isContain && port_addr != 20)
                                    {
                                        BeidouNavs.Add(cmpNav);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 109 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 224)	//伽利略星历
                        {
                            // Galileo (id 109) reads a user range accuracy index byte and sets
                            // dataSource, which id 16 does not do.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                bool E5aVaildFlag = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, i));
                                i += 4;
                                bool E1BNDataValid = Convert.ToBoolean(System.BitConverter.ToUInt32(Buffer, i));
                                i += 4;
                                byte E1BSVHealth = Buffer[i];
                                i++;
                                byte E5aSVHealth = Buffer[i];
                                i++;
                                byte E5bSVHealth = Buffer[i];
                                i++;

                                byte SourceOfIonDataUsed = Buffer[i];
                                i++;
                                byte DataValidStatus = Buffer[i];
                                i++;
                                byte spare = Buffer[i];
                                i++;
                                byte User_range_accuracy_index = Buffer[i];
                                i++;
                                byte TOAUsedInDataCalc = Buffer[i];
                                i++;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;
                                uint toe = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                if (toe - milliseconds / 1000.0 > 302400)
                                {
                                    week -= 1;
                                    milliseconds += 604800000;
                                }
                                else if (milliseconds / 1000.0 - toe > 302400)
                                {
                                    week += 1;
                                    milliseconds -= 604800000;
                                }

                                double sqr_a = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double delta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_uc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_us = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_rs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_ic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double C_is = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0dot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint ref_time = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double af0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double af1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double af2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint ref_time2 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double F0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double F1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double F2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double BGD_E1E5a = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double BGD_E1E5b = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint reserve1 = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;

                                if (prn > 0 && prn < 37)
                                {
                                    GALNav galNav = new GALNav();
                                    galNav.ulPRN = prn;
                                    galNav.lWeek = week;
                                    galNav.ulRefWeek = week;
                                    galNav.iIODE = (int)iode;
                                    galNav.dTGD[0] = BGD_E1E5a;
                                    galNav.dTGD[1] = BGD_E1E5b;
                                    galNav.dCrs = C_rs;
                                    galNav.dDlta_N = delta_n;
                                    galNav.dM0 = m0;
                                    galNav.dCuc = C_uc;
                                    galNav.dE = e;
                                    galNav.dCus = C_us;
                                    galNav.dSqr_A = sqr_a;
                                    galNav.lToe = toe;
                                    galNav.dCic = C_ic;
                                    galNav.dOmega = omega;
                                    galNav.dCis = C_is;
                                    galNav.dI = i0;
                                    galNav.dCrc = C_rc;
                                    galNav.dW = w;
                                    galNav.dOmegaDot = odot;
                                    galNav.dIdot = i0dot;


                                    // The index maps piecewise: 0–49 in steps of 0.01, 50–74 from
                                    // 0.5 in steps of 0.02, 75–99 from 1.0 in steps of 0.04, and
                                    // 100–125 from 2.0 in steps of 0.16. Larger indices give −1.
                                    // Example: 60 gives 0.5 + 10 × 0.02 = 0.7.
                                    if (User_range_accuracy_index <= 49)
                                    {
                                        galNav.dSatPrec = User_range_accuracy_index * 0.01;
                                    }
                                    else if (User_range_accuracy_index <= 74)
                                    {
                                        galNav.dSatPrec = 0.5 + (User_range_accuracy_index - 50) * 0.02;
                                    }
                                    else if (User_range_accuracy_index <= 99)
                                    {
                                        galNav.dSatPrec = 1.00 + (User_range_accuracy_index - 75) * 0.04;
                                    }
                                    else if (User_range_accuracy_index <= 125)
                                    {
                                        galNav.dSatPrec = 2.00 + (User_range_accuracy_index - 100) * 0.16;
                                    }
                                    else
                                        galNav.dSatPrec = -1;


                                    // dataSource follows the same bit scheme as id 1122.
                                    if (E5aVaildFlag)
                                    {
                                        galNav.dataSource = 0x0102;
                                    }
                                    else if (E1BNDataValid)
                                    {
                                        galNav.dataSource = 0x0200;
                                        if (E1BSVHealth == 0)
                                        {
                                            galNav.dataSource |= 0x0001;
                                        }

                                        if (E5bSVHealth == 0)
                                        {
                                            galNav.dataSource |= 0x0004;
                                        }
                                    }

                                    GPStime time = new GPStime((int)galNav.ulRefWeek, toe);
                                    galNav.referenceTime = time;//参考时刻
                                    if (E5aVaildFlag)
                                    {
                                        galNav.dAf0 = af0;
                                        galNav.dAf1 = af1;
                                        galNav.dAf2 = af2;
                                        galNav.iSatHealth = Convert.ToInt32(E5aSVHealth);//  该位表示导航数据中所含的卫星健康状况
                                        galNav.lToc = ref_time;// 时钟修正参数的参考时刻
                                    }
                                    else if (E1BNDataValid)
                                    {
                                        galNav.dAf0 = F0;
                                        galNav.dAf1 = F1;
                                        galNav.dAf2 = F2;
                                        galNav.iSatHealth = Convert.ToInt32(E1BSVHealth & E5bSVHealth);// 该位表示导航数据中所含的卫星健康状况
                                        galNav.lToc = ref_time2;// 时钟修正参数的参考时刻
                                    }

                                    bool isContain = false;
                                    for (int k = 0; k < GALNavs.Count; k++)
                                    {
                                        if (GALNavs[k].ulPRN == galNav.ulPRN && GALNavs[k].lToe == galNav.lToe) 
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }

                                    if (!isContain && port_addr != 20)
                                    {
                                        GALNavs.Add(galNav);
                                        _bIs_GALNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 106 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 224)	// GPS/QZS/北斗广播星历
                        {
                            // GPS/QZSS/BeiDou ephemeris (id 106) follows 0x12 ids 7/14. It splits
                            // out QZSS, applies the five-field duplicate test to GPS and QZSS, and
                            // sets dSatPrec from the last field.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                uint prn = System.BitConverter.ToUInt32(Buffer, i);	// PRN
                                i += 4;
                                double toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint health = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint iode = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint age = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint ref_week = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                uint top_second = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double ref_toe = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                if (ref_toe - toe > 302400)
                                {
                                    week -= 1;
                                    toe += 604800;
                                }
                                else if (toe - ref_toe > 302400)
                                {
                                    week += 1;
                                    toe -= 604800;
                                }

                                // The 1024-week rollover repair is the same as in the other
                                // broadcast branches.
                                if (week > ref_week && (week - ref_week) % 1024 == 0)
                                {
                                    ref_week = week;
                                }

                                double squared_A = System.BitConverter.ToDouble(Buffer, i);			// 长半轴平方
                                i += 8;
                                double deta_n = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double m0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double e = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cuc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cus = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double c_rc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double crs = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cic = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double cis = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double i0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double idot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double omega = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double odot = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double iodc = System.BitConverter.ToUInt32(Buffer, i);
                                i += 4;
                                double toc = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double tgd = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f0 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double f2 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                uint user_rang_age = System.BitConverter.ToUInt16(Buffer, i);
                                i += 4;
                                double reserve1 = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;
                                double accuracy = System.BitConverter.ToDouble(Buffer, i);
                                i += 8;

                                if (prn <= 160)	//GPS/QZS星历
                                {
                                    NavData m_SatCur = new NavData();
                                    m_SatCur.ulPRN = prn;
                                    m_SatCur.lToc = toc;
                                    m_SatCur.lWeek = ref_week;
                                    m_SatCur.dAf0 = f0;
                                    m_SatCur.dAf1 = f1;
                                    m_SatCur.dAf2 = f2;
                                    m_SatCur.iIODE = (int)iode;
                                    m_SatCur.dCrs = crs;
                                    m_SatCur.dDlta_N = deta_n;
                                    m_SatCur.dM0 = m0;
                                    m_SatCur.dCuc = cuc;
                                    m_SatCur.dE = e;
                                    m_SatCur.dCus = cus;
                                    m_SatCur.dSqr_A = Math.Sqrt(squared_A);
                                    m_SatCur.lToe = ref_toe;
                                    m_SatCur.dCic = cic;
                                    m_SatCur.dOmega = omega;
                                    m_SatCur.dCis = cis;
                                    m_SatCur.dI = i0;
                                    m_SatCur.dCrc = c_rc;
                                    m_SatCur.dW = w;
                                    m_SatCur.dOmegaDot = odot;
                                    m_SatCur.ulRefWeek = ref_week;
                                    m_SatCur.dIdot = idot;
                                    m_SatCur.iSatHealth = (int)health;
                                    m_SatCur.dTGD = tgd;
                                    m_SatCur.dIODC = iodc;
                                    // dSatPrec is the square root of the received accuracy, as in
                                    // id 108.
                                    m_SatCur.dSatPrec = Math.Sqrt(accuracy);

                                    GPStime time = new GPStime((int)m_SatCur.ulRefWeek, ref_toe);
                                    m_SatCur.referenceTime = time;

                                    bool isExit = false;
                                    // PRNs 1–32 go to GPSNavs, and 33–160 are renumbered and go to
                                    // QZSNavs.
                                    if (prn <= 32)
                                    {
                                        for (int k = 0; k < GPSNavs.Count; k++)
                                        {
                                            if (GPSNavs[k].ulPRN == m_SatCur.ulPRN && GPSNavs[k].lToe == m_SatCur.lToe 
                                                && GPSNavs[k].dAf0 == m_SatCur.dAf0 && GPSNavs[k].dM0 == m_SatCur.dM0 && GPSNavs[k].dIdot == m_SatCur.dIdot) 
                                            {
                                                isExit = true;
                                                break;
                                            }
                                        }

                                        if (!isExit && port_addr != 20)
                                        {
                                            GPSNavs.Add(m_SatCur);
                                            _bIs_GPSNavFinished = true;
                                        }
                                    }
                                    else
                                    {
                                        m_SatCur.ulPRN = (uint)Constant.GetSatPrn_I((int)(m_SatCur.ulPRN - 32));
                                        // QZSS records from this id get iL2 = 2.
                                        m_SatCur.iL2 = 2;
                                        for (int k = 0; k < QZSNavs.Count; k++)
                                        {
                                            if (QZSNavs[k].ulPRN == m_SatCur.ulPRN && QZSNavs[k].lToe == m_SatCur.lToe 
                                                && QZSNavs[k].dAf0 == m_SatCur.dAf0 && QZSNavs[k].dM0 == m_SatCur.dM0 && QZSNavs[k].dIdot == m_SatCur.dIdot)
                                            {
                                                isExit = true;
                                                break;
                                            }
                                        }

                                        if (!isExit && port_addr != 20)
                                        {
                                            QZSNavs.Add(m_SatCur);
                                            _bIs_QZSNavFinished = true;
                                        }
                                    }
                                }
                                else
                                {
                                    CMPNav cmpNav = new CMPNav();
                                    cmpNav.lToc = toc;
                                    cmpNav.lWeek = ref_week;
                                    cmpNav.ulPRN = prn - 160;
                                    cmpNav.dAf0 = f0;
                                    cmpNav.dAf1 = f1;
                                    cmpNav.dAf2 = f2;
                                    cmpNav.iIODE = (int)iode;
                                    cmpNav.dCrs = crs;
                                    cmpNav.dDlta_N = deta_n;
                                    cmpNav.dM0 = m0;
                                    cmpNav.dCuc = cuc;
                                    cmpNav.dE = e;
                                    cmpNav.dCus = cus;
                                    cmpNav.dSqr_A = Math.Sqrt(squared_A);
                                    cmpNav.lToe = ref_toe;
                                    cmpNav.dCic = cic;
                                    cmpNav.dOmega = omega;
                                    cmpNav.dCis = cis;
                                    cmpNav.dI = i0;
                                    cmpNav.dCrc = c_rc;
                                    cmpNav.dW = w;
                                    cmpNav.dOmegaDot = odot;
                                    cmpNav.dIdot = idot;
                                    cmpNav.ulRefWeek = ref_week;
                                    cmpNav.iSatHealth = (int)health;
                                    cmpNav.dTGD = tgd;
                                    cmpNav.dIODC = iodc;

                                    GPStime time = new GPStime((int)cmpNav.ulRefWeek, ref_toe);
                                    cmpNav.referenceTime = time;
                                    bool isContain = false;
                                    // BeiDou records in this branch are matched on PRN and lToe
                                    // only.
                                    for (int k = 0; k < BeidouNavs.Count; k++)
                                    {
                                        if (BeidouNavs[k].ulPRN == cmpNav.ulPRN && BeidouNavs[k].lToe == cmpNav.lToe)
                                        {
                                            isContain = true;
                                            break;
                                        }
                                    }
                                    if (!isContain && port_addr != 20)
                                    {
                                        BeidouNavs.Add(cmpNav);
                                        _bIs_BDSNavFinished = true;
                                    }
                                }
                            }
                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                        else if (msgid == 107 && Buffer.Length - i >= (datalen + 4) && Buffer.Length - i >= 144)	//GLONASS星历
                        {
                            // The GLONASS ephemeris (id 107) differs from ids 723 and 17 only in
                            // how Tk and status are derived.
                            UInt64 crc = System.BitConverter.ToUInt32(Buffer, (i + datalen));
                            uint crc32 = CalculateBlockCRC32_2((uint)(i - headerLong), headerLong + datalen, Buffer);
                            if (crc == crc32)
                            {
                                Int16 nslot = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;
                                Int16 chn = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;

                                byte flags = Buffer[i];
                                i = i + 1;

                                i++;

                                Int16 nbweek = System.BitConverter.ToInt16(Buffer, i);
                                i = i + 2;
                                double dtime = System.BitConverter.ToUInt32(Buffer, i) / 1000.0;
                                i = i + 4;
                                // leapRaw is kept separately because both Tk and leapseconds are
                                // derived from it.
                                ulong leapRaw = System.BitConverter.ToUInt32(Buffer, i);     // leapseconds
                                i = i + 4;

                                ulong leapseconds = 10800 - leapRaw;      // 3小时时差减去跳秒
                                i = i + 2;
                                i++;
                                i++;
                                uint N4AndNt = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;
                                uint status = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                double x = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double y = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double z = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double u = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double v = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double w = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double xls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double yls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;
                                double zls = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double TauN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double deltaTauN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                double GammaN = System.BitConverter.ToDouble(Buffer, i);
                                i = i + 8;

                                // Tk starts as the received value minus the raw leap count, and
                                // the start of the day is added below.
                                double Tk = (double)System.BitConverter.ToUInt32(Buffer, i) - leapRaw;
                                i = i + 4;

                                uint FT = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;
                                uint E = System.BitConverter.ToUInt32(Buffer, i);   // 预测误差
                                i = i + 4;

                                ulong P3andF6 = System.BitConverter.ToUInt32(Buffer, i);
                                i = i + 4;

                                uint N = System.BitConverter.ToUInt32(Buffer, i);

                                GLONav temp_gloNav = new GLONav();
                                temp_gloNav.referenceTime = new GPStime(nbweek, dtime) - leapseconds;		// 卫星参考时差同步
                                temp_gloNav.prn = nslot - 37;
                                temp_gloNav.Tb = Constant.GetTKFromUTC(temp_gloNav.referenceTime);
                                if (temp_gloNav.prn > 0 && port_addr != 20)
                                {
                                    temp_gloNav.leapseconds = (int)leapseconds;
                                    temp_gloNav.TauN = -TauN;
                                    temp_gloNav.GammaN = GammaN;
                                    // Adds the start of the current day (whole days in dtime) and
                                    // subtracts the shifted leapseconds. Example: Tk 3600, leap 18
                                    // and dtime 200000 s give 3582 + 172800 − 10782 = 165600.
                                    Tk += Math.Floor(dtime / 86400) * 86400 - leapseconds;
                                    temp_gloNav.Tk = Tk;
                                    temp_gloNav.x = x / 1000.0;
                                    temp_gloNav.u = u / 1000.0;
                                    temp_gloNav.xls = xls / 1000.0;
                                    // status is reduced to 1 when the received value exceeds 4,
                                    // and to 0 otherwise.
                                    temp_gloNav.status = status > 4 ? 1 : 0;
                                    temp_gloNav.y = y / 1000.0;
                                    temp_gloNav.v = v / 1000.0;
                                    temp_gloNav.yls = yls / 1000.0;
                                    temp_gloNav.channel = chn - 7;
                                    temp_gloNav.z = z / 1000.0;
                                    temp_gloNav.w = w / 1000.0;
                                    temp_gloNav.zls = zls / 1000.0;
                                    temp_gloNav.rundays = (int)P3andF6;
                                    // The channel map is updated here as well, so later
                                    // observations can use this prn's channel.
                                    GLOChannelDic[temp_gloNav.prn] = temp_gloNav.channel;
                                    GLONavs.Add(temp_gloNav);
                                    _bIs_GLONavFinished = true;
                                }
                            }

                            i = i - 1;
                            nDecoded = Math.Max(0, i - 6);
                        }
                    }
                }
            }

            // Returns the offset left by the last message branch that ran in this buffer, or 0 if
            // none ran.
            return nDecoded;
        }
    }
}
