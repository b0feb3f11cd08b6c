/*
 * Decodes an RTCM 2 character stream into GPS station coordinates and per-epoch carrier-phase and
 * pseudorange observations. ParseByte unpacks each 6-bit character, hunts for the preamble and
 * builds 30-bit words. Check_Word and Do_Parity check and correct each word before it is stored in
 * msgbuff. Once the two header words and the announced number of data words have arrived,
 * RTCM_Message decodes message types 3, 18 and 19. Decoded results wait in instance lists until
 * GetGNSSEpochdatas or GetStationPosList hands them over and clears them. All parse state lives in
 * fields, so a single instance must see its bytes strictly in stream order.
 */
namespace GNSSBase.Decode
{
    using GNSSBase.BaseCls;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// class RTCM2Decoder
    /// </summary>
    internal class CRTCM2Decoder
    {
        //
        // Constants for access non-standard C 'pi'
        //
        public const Int32 MAXSAT = 33;
        public const Int32 MAXCHAN = 12;
        public const Double C = 2.99792458e+8;
        public const Double PI = 3.1415926535898;
        // [rad/s] Earth angular velocity (IS-GPS)
        public const Double WE = 7.2921151467E-5;
        // [m] Equatorial radius (WGS84)
        public const Double a_84 = 6378137.0;
        // Flattening (WGS84)
        public const Double f_84 = (1.0 / 298.257223563);
        // First Eccentricity
        public const Double ee = 0.0818191908426215;
        public const Double SQRMU = 19964981.8432174;
        // -2 * sqrt(GM) / (C * C) 
        public const Double FCONST = -4.442807633e-10;
        //
        // Constants for scale factors for bit fields
        //
        public const Double TWOM5 = 0.03125;
        /// <summary>
        /// Each TWOMn holds 2 to the power -n and each TWOPn holds 2 to the power n, as the
        /// bit-field scale factors; each PITWOMn is the matching power of two multiplied by PI.
        /// </summary>
        public const Double TWOM11 = 0.00048828125;
        public const Double TWOM12 = 0.000244140625;
        public const Double TWOM19 = 1.9073486328125E-06;
        public const Double TWOM20 = 9.5367431640625E-07;
        public const Double TWOM21 = 4.76837158203125E-07;
        public const Double TWOM23 = 1.1920928955078125E-07;
        public const Double TWOM24 = 5.9604644775390625E-08;
        public const Double TWOM27 = 7.4505805969238281E-09;
        public const Double TWOM29 = 1.8626451492309570E-09;
        public const Double TWOM30 = 9.3132257461547851E-10;
        public const Double TWOM31 = 4.6566128730773926E-10;
        public const Double TWOM33 = 1.1641532182693481E-10;
        public const Double TWOM38 = 3.637978807091713E-12;
        public const Double TWOM43 = 1.1368683772161603E-13;
        public const Double TWOM50 = 8.8817841970012523E-16;
        public const Double TWOM55 = 2.7755575615628914E-17;
        public const Double TWOM3125 = 1.1641532182693481E-10;
        public const Double TWOP11 = 2048.0;
        public const Double TWOP12 = 4096.0;
        public const Double TWOP14 = 16384.0;
        public const Double TWOP16 = 65536.0;
        public const UInt64 TWOP12_INTEGER = 4096;
        public const UInt64 TWOP16_INTEGER = 65536;
        public const Double PITWOM19 = 5.9921124526782989E-06;
        public const Double PITWOM23 = 3.7450702829239367E-07;
        public const Double PITWOM31 = 1.4629180792671633E-09;
        public const Double PITWOM38 = 1.1429047494274715E-11;
        public const Double PITWOM43 = 3.5715773419608469E-13;
        public const Int32 MAX_TX_msgbuffER = 32;
        public const Int32 MAX_RX_msgbuffER = 4096;
        public const Int32 MAXCHN = 12;

        /// <summary>
        /// Header decoded from words 0 and 1 of the current message; RTCM_Message reads its type,
        /// length, health and z-count.
        /// </summary>
        private RTCM_HEADER h;
        /// <summary>
        /// One corrected 30-bit word per slot, indexed by word_cnt; ParseByte drops sync once
        /// word_cnt reaches MAXSAT, so no index above 32 is ever written.
        /// </summary>
        private UInt64[] msgbuff = new UInt64[MAXSAT];

        //
        //  The basic algorithm for a parsing an RTCM byte stream is as
        //  follows: The parser shifts a word into a 'scratch' area. When
        //  a complete word is assembled, the parity is check. If the
        //  parity is OK, then the scratch word is check for a valid sync
        //  pattern. If the sync is correct, then the data in the scratch
        //  word is transfered into the message buffer as word 0. The
        //  parser then continues shift data into the scratch area. When
        //  the next word is put together, the parity is checked. If the
        //  parity is OK, then the scratch word is stored in the message
        //  buffer as word 1. This continues until a complete message is
        //  received. Once a full message is received, then the message
        //  can be acted upon.
        //
        //  If at any point in the processing a bad parity value on
        //  received, then the sync is considered lost, the data shifted
        //  to the left by 1 bit, and the process updates until a full
        //  message is received.
        private short bytein;
        /// <summary>
        /// Set to 1 only after a parity-valid first word with the preamble has been stored,
        /// switching ParseByte from sync hunting to word collection.
        /// </summary>
        private byte have_sync;
        /// <summary>
        /// Set to 1 when the preamble has been seen in the character stream but the rest of the
        /// first word is still being gathered.
        /// </summary>
        private byte first_sync;

        /// <summary>
        /// Characters gathered toward the current word; five characters of 6 bits make one 30-bit
        /// word.
        /// </summary>
        private short byte_cnt;
        /// <summary>
        /// Index of the next msgbuff slot, which is also the count of words already stored for this
        /// message.
        /// </summary>
        private UInt16 word_cnt;
        /// <summary>
        /// Shift register that receives 6 bits per character; data sits in bits 6..29 and parity in
        /// bits 0..5 once a word is complete.
        /// </summary>
        private UInt64 ulWord;

        private Double lastZcount;
        /// <summary>
        /// D29* and D30* of the previous word; Do_Parity needs them to check and un-invert the next
        /// word, so Check_Word updates them after every word, good or bad.
        /// </summary>
        private Byte old_29;
        private Byte old_30;

        /// <summary>
        /// Completed epochs waiting for GetGNSSEpochdatas to drain them.
        /// </summary>
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        /// <summary>
        /// Reference coordinates in metres from type 3 messages, waiting for GetStationPosList.
        /// </summary>
        private List<Double[]> PosXYZList = new List<Double[]>();
        /// <summary>
        /// Set when an epoch is appended to GNSSObservs and cleared when the caller drains it, so
        /// callers can poll it.
        /// </summary>
        public Boolean _bIs_1004Finished;
        public Boolean _bIs_1005Finished;
        /// <summary>
        /// Time of the epoch currently being collected in gpsobsdic.
        /// </summary>
        private GPStime tempEpochtime = new GPStime();
        /// <summary>
        /// False until the first type 18 message sets an epoch; until then any collected entries
        /// are discarded.
        /// </summary>
        private Boolean bHaveEpoch;
        /// <summary>
        /// Satellites of the current epoch keyed by the raw 5-bit PRN field; types 18 and 19 fill
        /// different members of the same entry.
        /// </summary>
        private Dictionary<UInt64, GpsObsev> gpsobsdic = new Dictionary<UInt64, GpsObsev>();
        /// <summary>
        /// The entry chosen by the most recent odd data word; the following even word writes its
        /// value into this entry.
        /// </summary>
        private GpsObsev onegpsobs = new  GpsObsev();
        public Int32 decodeState;

        public CRTCM2Decoder()
        {
        }

        /// <summary>
        /// 获取同一个历元的GPS观测值
        /// </summary>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            // The array is a snapshot; clearing the list and the flag afterwards means each epoch
            // is returned once only.
            EpochObserv[] allobs = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return allobs;
        }

        /// <summary>
        /// 获取基站坐标
        /// </summary>
        /// <returns>基站坐标</returns>
        public List<Double[]> GetStationPosList()
        {
            // Copies the list before clearing it, so the caller owns the returned list and later
            // decoding cannot change it.
            List<Double[]> retlist = new List<Double[]>(PosXYZList);
            PosXYZList.Clear();
            _bIs_1005Finished = false;
            return retlist;
        }

        /// <summary>
        /// No bounds check is made; start + length must lie within ReadByts or indexing throws.
        /// </summary>
        public void ParseByteArray(Byte[] ReadByts, Int32 start, Int32 length)
        {
            for (Int32 i = 0; i < length; i++)
            {
                ParseByte(ReadByts[start + i]);
            }
        }

        public void ParseByte(Byte ReadByt)
        {
            bytein = ReadByt;

            //
            //   Only deal with '@' through DEL bytes...
            //
            if (bytein >= 64 && bytein <= 127)
            {
                // Each character carries 6 data bits; older bits move up so five characters fill
                // bits 0..29.
                ulWord <<= 6;

                // Bit order is reversed: bit i of the byte lands at bit 5 - i. For example 'A'
                // (0x41) has low six bits 000001 and contributes 100000 (32). Bit 6 is not read.
                for (Int16 i = 0; i < 6; i++)
                {
                    ulWord |= (UInt64)(((bytein >> i) & 1) << (5 - i));
                }

                byte_cnt++;

                if (have_sync != 1)
                {
                    //
                    //        Haven't got a complete sync yet, so looking.
                    //
                    if (first_sync != 1)
                    {
                        //
                        //          First bit in!
                        //
                        byte preamble = (Byte)((ulWord >> 4) & 0xff);

                        // Bits 4..11 are tested against the preamble 0x66 and its bitwise
                        // complement 0x99; the complement appears when the previous word's D30*
                        // was 1 and the data bits were sent inverted.
                        if (preamble == 0x66 || preamble == 0x99)
                        {
                            first_sync = 1;
                            // The two characters just read already form the top 12 bits of the
                            // first word, so only three more are needed to reach five.
                            byte_cnt = 2;
                            word_cnt = 0;
                            // Keeps only those 12 bits so earlier characters cannot leak into the
                            // first word.
                            ulWord &= 0xfffUL;

                            return;
                        }

                        // ulWord keeps its history, so the next character tests a window moved on
                        // by 6 bits.
                        byte_cnt = 0;
                    }
                    else
                    {
                        //
                        //          Have sync so processing word needs to be parity checked.
                        //
                        if (byte_cnt == 5)
                        {
                            // Check_Word with is_firstword guesses the unknown previous parity
                            // bits. On success the header bits give the message type (bits 16..21)
                            // and the station ID (bits 6..15).
                            if (Check_Word(ref ulWord, true))
                            {
                                //
                                //            Now have sync and a word...
                                //
                                h.iType = (ulWord >> 16) & 0x3fUL;
                                h.iStationID = (ulWord >> 6) & 0x3ffUL;
                                // The corrected first word becomes word 0; word_cnt 1 and
                                // have_sync switch later characters to the collection branch.
                                msgbuff[0] = ulWord;
                                ulWord = 0;
                                byte_cnt = 0;
                                word_cnt = 1;
                                have_sync = 1;
                                first_sync = 0;
                            }
                            else
                            {
                                // A bad first word restarts the preamble hunt from the current
                                // contents of ulWord.
                                have_sync = 0;
                                first_sync = 0;
                                word_cnt = 0;
                                byte_cnt = 0;
                            }
                        }
                    }
                }
                else
                {
                    //
                    //        If parity is good on word, then add it to the message buffer.
                    //
                    //        If a bad parity is found, the sync is considered lost
                    //
                    if (byte_cnt == 5)
                    {
                        // Reset before the parity test so a failed word also starts counting
                        // afresh.
                        byte_cnt = 0;

                        // Later words are checked against the parity bits carried over from the
                        // previous word in old_29 and old_30.
                        if (Check_Word(ref ulWord, false))
                        {
                            msgbuff[word_cnt] = ulWord;
                            word_cnt++;
                            ulWord = 0;
                        }
                        else
                        {
                            // One bad word discards the whole partial message and forces a new
                            // sync.
                            word_cnt = 0;
                            have_sync = 0;
                            first_sync = 0;

                            for (Int32 i = 0; i < msgbuff.Length; i++)
                            {
                                msgbuff[i] = 0;
                            }

                            return;
                        }

                        if (word_cnt == 2)
                        {
                            // Word 1 holds a 13-bit z-count at bits 17..29, a 3-bit sequence, a
                            // 5-bit count of data words following the two header words, and a
                            // 3-bit health field.
                            h.fZCount = msgbuff[1] >> 17 & 0x1fff;
                            h.iSequence = (msgbuff[1] >> 14) & 0x7UL;
                            h.iMsgLength = (msgbuff[1] >> 9 & 0x1fUL);
                            h.iHealth = (msgbuff[1] >> 6) & 0x7UL;

                            // A message with no data words is dropped without reaching
                            // RTCM_Message, because the method returns before the completion test.
                            if (h.iMsgLength == 0)
                            {
                                have_sync = 0;
                                first_sync = 0;
                            }

                            return;
                        }
                        else if (word_cnt == h.iMsgLength + 2)
                        {
                            //
                            //          Message complete - send off for processing
                            //
                            RTCM_Message();

                            // For example, a length of 4 completes when word_cnt reaches 6 (2
                            // header words plus 4 data words); all state is then reset for the
                            // next preamble.
                            word_cnt = 0;
                            have_sync = 0;
                            first_sync = 0;

                            for (Int32 i = 0; i < msgbuff.Length; i++)
                            {
                                msgbuff[i] = 0;
                            }
                        }

                        // Stops collection before a store could pass the end of msgbuff; the next
                        // successful first word sets word_cnt again.
                        if (word_cnt >= MAXSAT)
                        {
                            have_sync = 0;
                            first_sync = 0;

                            for (Int32 i = 0; i < msgbuff.Length; i++)
                            {
                                msgbuff[i] = 0;
                            }

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Process completed RTCM message buffer.
        /// </summary>
        /// <returns>FALSE if the station health marks the message as unusable</returns>
        private Boolean RTCM_Message()
        {
            // UInt64 so that it compares directly with h.iMsgLength; data word i is stored at
            // msgbuff[i + 2].
            UInt64 i = 0;

            // A health value of 7 discards the message; ParseByte ignores the returned flag.
            if (h.iHealth >= 7)
            {
                return false;
            }

            switch (h.iType)
            {
                case 3:
                    {
                        // Each coordinate is a signed 32-bit count of 0.01 m split across data
                        // words: x is 24 + 8 bits, y is 16 + 16 bits and z is 8 + 24 bits. Parts
                        // from missing words stay 0.
                        Int32 x = 0, y = 0, z = 0;
                        for (i = 0; i < h.iMsgLength; i++)
                        {
                            if (i == 0)
                            {
                                x = (Int32)((msgbuff[i + 2] >> 6) & 0xffffff);
                            }

                            if (i == 1)
                            {
                                // The shift into bit 31 of Int32 supplies the sign. For example x
                                // parts 0xFFFFFF and 0x80 give 0xFFFFFF80, which is -128, or -1.28
                                // m.
                                x = (x << 8) | (Int32)((msgbuff[i + 2] >> 22) & 0xff);
                                y = (Int32)((msgbuff[i + 2] >> 6) & 0xffff);
                            }

                            if (i == 2)
                            {
                                y = (y << 16) | (Int32)((msgbuff[i + 2] >> 14) & 0xffff);
                                z = (Int32)((msgbuff[i + 2] >> 6) & 0xff);
                            }

                            if (i == 3)
                            {
                                z = (z << 24) | (Int32)((msgbuff[i + 2] >> 6) & 0xffffff);
                            }
                        }

                        // Converts centimetres to metres.
                        Double[] xyz = new Double[] { x * 0.01, y * 0.01, z * 0.01 };
                        PosXYZList.Add(xyz);
                        _bIs_1005Finished = true;

                        break;
                    }

                case 18: //GPS Uncorrected L1 and L2 Carrier Phase
                    {
                        Double seconds;
                        // The z-count counts 0.6-second steps within the hour, so seconds is the
                        // rounded second of the hour.
                        seconds = Math.Round(h.fZCount * 0.6);

                        // Week and hour are not in the message; they come from the current system
                        // clock.
                        GPStime timenow = new GPStime(DateTime.UtcNow);
                        Int32 week = timenow.Week;

                        Double secondsofweek;
                        // diffsec compares the clock's second of the hour with the message's;
                        // epochsec places the message second inside the clock's current hour.
                        Double diffsec = timenow.Second % 3600 - seconds;
                        Double epochsec = (Int32)(timenow.Second / 3600) * 3600 + seconds;

                        // Over half an hour apart means the message lies in a neighbouring hour.
                        // For example, clock second of week 7190 and message second 5 give diffsec
                        // 3585 and epochsec 3605, so the result is 7205, rolling into the next
                        // week if it passes 604800.
                        if (diffsec > 1800)
                        {
                            secondsofweek = epochsec + 3600;
                            if (secondsofweek > 604800)
                            {
                                secondsofweek -= 604800;
                                week++;
                            }
                        }
                        else if (diffsec < -1800)
                        {
                            secondsofweek = epochsec - 3600;
                            if (secondsofweek < 0)
                            {
                                secondsofweek += 604800;
                                week--;
                            }
                        }
                        else
                        {
                            secondsofweek = epochsec;
                        }

                        GPStime epochtime = new GPStime(week, secondsofweek);

                        // Type 18 drives epoch changes. A later time closes the current epoch, an
                        // equal time keeps collecting, and an earlier time or no epoch yet
                        // restarts collection. A finished epoch is therefore emitted only when a
                        // later type 18 message arrives.
                        Double tdiff = epochtime - tempEpochtime;

                        if (tdiff > 0 && bHaveEpoch)
                        {
                            EpochObserv epochobs = new EpochObserv();
                            epochobs.EpochTime = tempEpochtime;
                            epochobs.Gps.Gpstime = epochobs.EpochTime;
                            // Copies the dictionary values out before the dictionary is cleared
                            // for the new epoch.
                            epochobs.Gps.GpsObsevN = new GpsObsev[gpsobsdic.Count];
                            gpsobsdic.Values.CopyTo(epochobs.Gps.GpsObsevN, 0);
                            epochobs.Gps.obsnum = epochobs.Gps.GpsObsevN.Length;
                            GNSSObservs.Add(epochobs);
                            _bIs_1004Finished = true;

                            tempEpochtime = epochtime;
                            gpsobsdic.Clear();
                        }
                        else if (tdiff < 0 || !bHaveEpoch)
                        {
                            // Drops anything collected so far, including type 19 data received
                            // before the first type 18.
                            tempEpochtime = epochtime;
                            gpsobsdic.Clear();
                            bHaveEpoch = true;
                        }

                        // Holds the high 8 bits from an odd word until the following even word
                        // supplies the low 24 bits.
                        Int32 L1 = 0;
                        Byte hc;
                        UInt64 prn;
                        hc = 0;

                        // Data word 0 carries header bits of the block; after it each satellite
                        // takes a pair of words, an odd word with the PRN and the high phase bits,
                        // then an even word with the low phase bits.
                        for (i = 0; i < h.iMsgLength; i++)
                        {
                            if (i == 0)
                            {
                                // hc selects the target member: 0 writes L1, 2 writes L2, and any
                                // other value stores nothing.
                                hc = (Byte)((msgbuff[i + 2] >> 28) & 0x3);
                            }

                            if (i % 2 == 1)
                            {
                                // The PRN is a 5-bit field; a stored Prn of 32 is written as 0,
                                // and this line maps it back to 32.
                                prn = (msgbuff[i + 2] >> 22) & 0x1f;

                                if (gpsobsdic.ContainsKey(prn))
                                {
                                    onegpsobs = gpsobsdic[prn];
                                }
                                else
                                {
                                    onegpsobs = new GpsObsev();
                                    onegpsobs.Prn = (Int16)(prn == 0 ? 32 : prn);

                                    gpsobsdic.Add(prn, onegpsobs);
                                }

                                L1 = (Int32)((msgbuff[i + 2] >> 6) & 0xff);
                            }

                            if (i > 0 && i % 2 == 0)
                            {
                                // Bits 31..24 come from the odd word, so the cast to Int32 gives
                                // the sign. The phase is in 1/256 units and negated; for example
                                // low bits 0x000200 with high bits 0 give -2.0.
                                L1 = (L1 << 24) | (Int32)((msgbuff[i + 2] >> 6) & 0xffffff);

                                if (hc == 0)
                                {
                                    onegpsobs.L1 = -(Double)L1 / 256;
                                }
                                else if (hc == 2)
                                {
                                    onegpsobs.L2 = -(Double)L1 / 256;
                                }
                            }
                        }

                        break;
                    }

                case 19: //GPS Uncorrected L1 and L2 Code Phase
                    {
                        Byte hc = 0;
                        UInt64 prn;
                        // Unsigned here, so the 32-bit code value is never negative. It is scaled
                        // by 0.02; for example high bits 0x01 and low bits 0 give 16777216 × 0.02
                        // = 335544.32.
                        UInt64 P1 = 0;

                        for (i = 0; i < h.iMsgLength; i++)
                        {
                            if (i == 0)
                            {
                                hc = (Byte)((msgbuff[i + 2] >> 28) & 0x3);
                            }

                            if (i % 2 == 1)
                            {
                                prn = (msgbuff[i + 2] >> 22) & 0x1f;

                                if (gpsobsdic.ContainsKey(prn))
                                {
                                    onegpsobs = gpsobsdic[prn];
                                }
                                else
                                {
                                    onegpsobs = new GpsObsev();
                                    onegpsobs.Prn = (Int16)(prn == 0 ? 32 : prn);
                                    gpsobsdic.Add(prn, onegpsobs);
                                }

                                // Same word-pair layout as type 18. Type 19 does not change
                                // epochs; it adds to whichever entries the current epoch already
                                // holds.
                                P1 = (msgbuff[i + 2] >> 6) & 0xff;
                            }

                            if (i > 0 && i % 2 == 0)
                            {
                                P1 = (P1 << 24) | ((msgbuff[i + 2] >> 6) & 0xffffff);

                                if (hc == 0)
                                {
                                    onegpsobs.C1 = P1 * 0.02;
                                }
                                else if (hc == 2)
                                {
                                    onegpsobs.P2 = P1 * 0.02;
                                }
                            }
                        }

                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// Test and remove parity on 30 bit word.
        /// </summary>
        /// <param name="word">word including parity</param>
        /// <returns>TRUE for good parity (word already corrected)</returns>
        private Boolean Check_Word(ref UInt64 word, Boolean is_firstword)
        {
            Byte D29Star, D30Star;

            // D29* and D30* are read before Do_Parity runs, because a successful check changes
            // word in place.
            D29Star = (Byte)(((word) & 0x02) >> 1 & 0x1UL);
            D30Star = (Byte)(((word) & 0x01) & 0x1UL);

            // The first word has no known predecessor. Its preamble tells D30*: 0x66 means data
            // not inverted (D30* = 0) and otherwise it is taken as 1. D29* is then tried as 0 and
            // then as 1.
            if (is_firstword)
            {
                if ((Byte)(((word) & 0x3FC00000) >> 22) == 0x66)
                {
                    if (Do_Parity(ref word, 0, 0))
                    {
                        old_29 = D29Star;
                        old_30 = D30Star;

                        return true;
                    }
                    else if (Do_Parity(ref word, 1, 0))
                    {
                        old_29 = D29Star;
                        old_30 = D30Star;

                        return true;
                    }
                    else
                    {
                        old_29 = D29Star;
                        old_30 = D30Star;

                        return false;
                    }
                }
                else
                {
                    if (Do_Parity(ref word, 0, 1))
                    {
                        old_29 = D29Star;
                        old_30 = D30Star;

                        return true;
                    }
                    else if (Do_Parity(ref word, 1, 1))
                    {
                        old_29 = D29Star;
                        old_30 = D30Star;

                        return true;
                    }
                    else
                    {
                        old_29 = D29Star;
                        old_30 = D30Star;

                        return false;
                    }
                }
            }

            // old_29 and old_30 are replaced after the check, so the next word always uses this
            // word's raw last two bits.
            if (Do_Parity(ref word, old_29, old_30))
            {
                old_29 = D29Star;
                old_30 = D30Star;

                return true;
            }

            old_29 = D29Star;
            old_30 = D30Star;

            return false;
        }

        /// <summary>
        /// Test and remove parity on 30 bit word.
        /// </summary>
        /// <param name="word">word including parity</param>
        /// <param name="old_29">final bit from word (d29*)</param>
        /// <param name="old_30">final bit from word (d30*) XOR test_40BPS</param>
        /// <returns>TRUE for good parity (word already corrected)</returns>
        private Boolean Do_Parity(ref UInt64 word, Byte old_29, Byte old_30)
        {
            Byte test, D1, D2, D3, D;
            UInt64 save;
            D1 = 0;
            D2 = 0;
            D3 = 0;

            //
            //   Save the original data to allow testing parity multiple times
            //   The 0x3fUL removes the parity bits.
            //
            test = (Byte)((word) & 0x3FUL);

            // Kept so a failed attempt can restore the word and Check_Word can retry with other
            // parity bits.
            save = word;

            // When the previous D30* is 1 the 24 data bits arrived inverted; the XOR mask flips
            // bits 6..29 only.
            if (old_30 == 1)
            {
                word = word ^ 0x3FFFFFC0UL;
            }

            // Clears the parity bits so that a corrected word carries only data.
            word = word & 0xFFFFFFFFFFFFFFc0UL;

            // D1, D2 and D3 hold data bits 22..29, 14..21 and 6..13, the first, second and third
            // byte of the 24 data bits.
            D1 = (Byte)(((word) >> 22) & 0xffUL);
            D2 = (Byte)(((word) >> 14) & 0xffUL);
            D3 = (Byte)(((word) >> 6) & 0xffUL);

            // Each of the six statements builds one parity bit, from bit 5 down to bit 0, as the
            // XOR of D29* or D30* with a fixed set of data bits. Shifts bring each chosen bit to
            // position 0 and & 0x1 keeps the combined result.
            D = (byte)((((old_29) ^ (D1) >> 7 ^ (D1) >> 6 ^ (D1) >> 5 ^ (D1) >> 3 ^ (D1) >> 2 ^ (D2) >> 6 ^
                (D2) >> 5 ^ (D2) >> 4 ^ (D2) >> 3 ^ (D2) >> 2 ^ (D3) >> 7 ^ (D3) >> 6 ^ (D3) >> 4 ^ (D3) >> 1) & 0x1) << 5);
            D |= (byte)(((((old_30) ^ (D1) >> 6 ^ (D1) >> 5 ^ (D1) >> 4 ^ (D1) >> 2 ^ (D1) >> 1 ^ (D2) >> 5 ^
                (D2) >> 4 ^ (D2) >> 3 ^ (D2) >> 2 ^ (D2) >> 1 ^ (D3) >> 6 ^ (D3) >> 5 ^ (D3) >> 3 ^ (D3) >> 0) & 0x1) << 4));
            D |= (byte)(((((old_29) ^ (D1) >> 7 ^ (D1) >> 5 ^ (D1) >> 4 ^ (D1) >> 3 ^ (D1) >> 1 ^ (D1) >> 0 ^ (D2) >> 4 ^
                (D2) >> 3 ^ (D2) >> 2 ^ (D2) >> 1 ^ (D2) >> 0 ^ (D3) >> 5 ^ (D3) >> 4 ^ (D3) >> 2) & 0x1) << 3));
            D |= (byte)(((((old_30) ^ (D1) >> 6 ^ (D1) >> 4 ^ (D1) >> 3 ^ (D1) >> 2 ^ (D1) >> 0 ^ (D2) >> 7 ^ (D2) >> 3 ^
                (D2) >> 2 ^ (D2) >> 1 ^ (D2) >> 0 ^ (D3) >> 7 ^ (D3) >> 4 ^ (D3) >> 3 ^ (D3) >> 1) & 0x1) << 2));
            D |= (byte)(((((old_30) ^ (D1) >> 7 ^ (D1) >> 5 ^ (D1) >> 3 ^ (D1) >> 2 ^ (D1) >> 1 ^ (D2) >> 7 ^ (D2) >> 6 ^ (D2) >> 2 ^
                (D2) >> 1 ^ (D2) >> 0 ^ (D3) >> 7 ^ (D3) >> 6 ^ (D3) >> 3 ^ (D3) >> 2 ^ (D3) >> 0) & 0x1) << 1));
            D |= (byte)(((old_29 ^ (D1) >> 5 ^ (D1) >> 3 ^ (D1) >> 2 ^ (D1) >> 0 ^ (D2) >> 7 ^ (D2) >> 6 ^ (D2) >> 5 ^
                (D2) >> 3 ^ (D2) >> 1 ^ (D3) >> 5 ^ (D3) >> 2 ^ (D3) >> 1 ^ (D3) >> 0) & 0x1));

            // On a match the caller gets the corrected word with its parity field zeroed.
            if (test == D)
            {
                return true;
            }
            else
            {
                // On a mismatch the word is returned exactly as received, ready for another
                // attempt.
                word = save;

                return false;
            }
        }
    }
}
