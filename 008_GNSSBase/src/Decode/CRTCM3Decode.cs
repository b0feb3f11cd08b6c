/// <summary>
/// CRTCM3 有关差分的信息解码
/// accept message 1006,station's xyz position
/// 1074,1075(gps) 1077 msm4 rtk observation and smooth
/// 1084,1085(glonass) 1087 msm4 rtk observation and smooth
/// accept ssr message from rtcm3
/// </summary>

using System;
using System.Text;
using GNSSBase.BaseCls;
using GNSSBase.Sate;
using static GNSSBase.BaseCls.Constant;
using System.Collections.Generic;

namespace GNSSBase.Decode
{
    public partial class CRTCM3Decode
    {
        /// <summary>
        /// Decodes one RTCM 3 frame that starts at byte this.index of this._data and whose payload
        /// length is already in this._MsgLength. It checks the 24-bit CRC, then dispatches on the
        /// 12-bit message number. MSM observation messages share one bit walker and are merged into
        /// this.GnssEpoch; legacy observations, ephemerides, station data, descriptors, SSR and the
        /// 4095/4063 messages each have their own case. Results are added to the instance lists,
        /// and the matching _bIs_*Finished flag is raised. Returns false on a CRC mismatch or at
        /// the 4095 leap-second guard, and true otherwise, including for unsupported numbers.
        /// </summary>
        private bool ParseBody()
        {
            // Every field read below takes a bit position, so the frame's byte offset is turned
            // into bits, and all field offsets in this method count from this value. Example:
            // index 5 gives bit 40, so the message number sits at bits 64..75.
            int curindex = this.index * 8;
            // The 24-bit frame header (8-bit preamble, 6 reserved bits, 10-bit length) comes
            // before the payload, so the 12-bit message number is read as the first payload field
            // at +24.
            ulong msgtype = GetBitUInt64(this._data, curindex + 24, 12);
			// The CRC is the 24 bits right after the payload, at the 24-bit header plus _MsgLength
			// bytes. With _MsgLength 100 it starts 24 + 800 = 824 bits past the frame start.
			ulong crc = GetBitUInt64(this._data, curindex + 24 + this._MsgLength * 8, 24);
			// Holds header plus payload, _MsgLength + 3 bytes, which is exactly the span the CRC
			// covers; the three CRC bytes themselves are not included.
			byte[] CRCdata = new byte[this._MsgLength + 3];
			Array.Copy(this._data, curindex/8, CRCdata, 0, this._MsgLength + 3);
            // The same header-plus-payload bytes are copied into _data_ssr, so the SSR decoders
            // further down get a buffer whose byte 0 is this frame's first byte. The copy happens
            // before the CRC verdict, so _data_ssr holds this frame even when the check fails.
            // Only _MsgLength + 3 bytes are written; any bytes after them keep what earlier frames
            // left there.
            Array.Copy(this._data, curindex / 8, this._data_ssr, 0, this._MsgLength + 3);
			// CRC24 runs over the same _MsgLength + 3 bytes, and its result is compared with the
			// 24-bit field read above.
			uint result = this.CRC24(this._MsgLength + 3, CRCdata);
            // A mismatch rejects the frame before any field is decoded. No shared state is
            // touched: the epoch counter, the epoch buffer and the result lists stay as they were.
            if (crc != result)
            {
                DecodeLog.writeLine(LOG_LEVEL.ERROR, "crc check failed");
                return false;
            }
            DecodeLog.writeLine(LOG_LEVEL.INFO, "pass crc & find Msg " + msgtype);
            // Seven MSM blocks are accepted here, each covering message numbers x1..x7 of its
            // block; every other number goes to the switch further down. The tens digit of msgtype
            // % 100 then selects the constellation index in the chain that follows.
            if ((msgtype >= 1071 && msgtype <= 1077)
                || (msgtype >= 1081 && msgtype <= 1087)
                || (msgtype >= 1121 && msgtype <= 1127)
                || (msgtype >= 1091 && msgtype <= 1097) 
                || (msgtype >= 1101 && msgtype <= 1107) 
                || (msgtype >= 1111 && msgtype <= 1117) 
                || (msgtype >= 1131 && msgtype <= 1137)
                )
            {
                //msm messages of gps, glonass, beidou, galileo, sbas, qzss
                int sys = 0;
                // Mapping of the tens digit to sys: 107x gives 0, 108x gives 1, 112x gives 2, 109x
                // gives 3, 110x gives 4 and 111x gives 5. The 113x block accepted above has tens
                // digit 3 and gets -1. Example: 1127 % 100 = 27, and 27 / 10 = 2, so sys is 2. The
                // merge branches below choose the observation class from this index.
                if (msgtype % 100 / 10 == 7)
                {
                    sys = 0;
                }
                else if (msgtype % 100 / 10 == 8)
                {
                    sys = 1;
                }
                else if (msgtype % 100 / 10 == 2)
                {
                    sys = 2;
                }
                else if (msgtype % 100 / 10 == 9)
                {
                    sys = 3;
                }
                else if (msgtype % 100 / 10 == 0)
                {
                    sys = 4;
                }
                else if (msgtype % 100 / 10 == 1)
                {
                    sys = 5;
                }
                else
                {
                    sys = -1;
                }
                // The last digit is the MSM level 1..7, which decides which satellite and signal
                // fields exist further down. Example: 1074 gives 4 and 1087 gives 7.
                ulong msm = msgtype % 10;
                int extRange10 = 0;
                // MSM6 and MSM7 use wider fields: fine pseudorange 20 instead of 15 bits, fine
                // phase 24 instead of 22, lock time 10 instead of 4 and CNR 10 instead of 6.
                // extRange10 carries that choice into every width selection below and into the
                // conversion call.
                if (msm == 7 || msm == 6)
                {
                    extRange10 = 1;
                }
                // From here on, offsets count from the start of the message number, so the 12-bit
                // station id follows at +12 and the 30-bit epoch time at +24.
                curindex += 24;
                ulong StationID = GetBitUInt64(this._data, curindex + 12, 12);
                // The 30-bit time field is in milliseconds, which the division by 1000 below turns
                // into seconds of week for the GPS-style systems; 345600000 becomes 345600.0 s.
                ulong gpsTimeOfWeek = GetBitUInt64(this._data, curindex + 24, 30);
                ulong glotime = 0;
                ulong glotimeSec = 0;
                // For GLONASS the same 30 bits are split: the top 3 bits are the day of week and
                // the low 27 bits the milliseconds of day. Both parts are passed on, glotimeSec to
                // the conversion and glotime to adjday_glot_msm, because the combined 30-bit value
                // is not a time of week for this system.
                if (sys == 1)
                {
                    glotime = GetBitUInt64(this._data, curindex + 24, 3);
                    glotimeSec = GetBitUInt64(this._data, curindex + 27, 27);
                    DecodeLog.writeLine(LOG_LEVEL.INFO, "Glonass Time : day of week " + glotime + " second " + glotimeSec / 1000.0);
                }
                else
                {
                    DecodeLog.writeLine(LOG_LEVEL.INFO, "Time of week " + gpsTimeOfWeek / 1000.0);
                }
                // Week stays 0, since the message only gives seconds within the week. This time
                // object is built for every system, GLONASS included; the GLONASS merge later
                // derives its own time from tk.
                GPStime gpstime = new GPStime(0, gpsTimeOfWeek / 1000.0);
                // numpackages counts distinct epochs by comparing the raw time field with the last
                // one seen. lastRecGpsTime is shared with the 1004 and 1104 cases, so consecutive
                // messages of one epoch, of any of these types, are counted once.
                if (gpsTimeOfWeek != this.lastRecGpsTime)
                {
                    this.numpackages += 1;
                    this.lastRecGpsTime = gpsTimeOfWeek;
                    // The counter is reset to zero once it passes 2147483642 and then counts up
                    // again.
                    if (this.numpackages > 2147483642)
                    {
                        this.numpackages = 0;
                    }
                }
                // Bit 54 is the multiple-message flag. A 1 means more messages for the same epoch
                // follow, and a 0 marks the last one. Further down it decides whether the decoded
                // satellites are only buffered, or whether the epoch is closed and published.
                ulong multiplemessageindex = GetBitUInt64(this._data, curindex + 54, 1);
                ulong clockIndicator = GetBitUInt64(this._data, curindex + 55, 3);
                ulong extClockIndicator = GetBitUInt64(this._data, curindex + 65, 2);
                ulong smoothingInterval = GetBitUInt64(this._data, curindex + 67, 2);
                ulong divergenceIndicator = GetBitUInt64(this._data, curindex + 69, 1);
                ulong externalSmoothIndicator = GetBitUInt64(this._data, curindex + 70, 3);

                // The 64-bit satellite mask is fetched as two 32-bit reads at +73 and +105 and
                // joined with the first read in the upper half, so bit 63 of prnMask is the first
                // mask bit on the wire.
                ulong highSatmask = GetBitUInt64(this._data, curindex + 73, 32);
                ulong lowSatmask = GetBitUInt64(this._data, curindex + 105, 32);
                ulong prnMask = (highSatmask << 32) | lowSatmask;
                ulong SigMask = GetBitUInt64(this._data, curindex + 137, 32);
                List <int> Prnlist = new List<int>();
                // Walks the mask from its most significant bit: a set bit at position i from the
                // top means satellite i+1 is present. Example: a mask whose first and third bits
                // are set gives Prnlist {1, 3}. The list is ascending, which is the order the
                // satellite fields follow in the body.
                for (int i = 0; i < 64; i++)
                {
                    if (((prnMask >> (64-i-1)) & 1u) > 0u)
                    {
                        Prnlist.Add(i + 1);
                    }
                }
                DecodeLog.writeArray(LOG_LEVEL.INFO, "Prnlist ", Prnlist);
                List<int> signallist = new List<int>();
                // The 32-bit signal mask at +137 is decoded the same way into signal ids 1..32, in
                // ascending order.
                for (int i = 0; i < 32; i++)
                {
                    if (((SigMask >> (32 - i - 1)) & 1u) > 0u)
                    {
                        signallist.Add(i + 1);
                    }
                }
                DecodeLog.writeArray(LOG_LEVEL.INFO, "signallist ", signallist);
                // satnum and signum are the counts of set bits in the two masks. An empty mask
                // gives zero cells, and every cell loop below then does nothing.
                int satnum = Prnlist.Count;
                int signum = signallist.Count;
                ulong cellmask = 0;
                // The cell mask has one bit per satellite and signal pair, so its length is satnum
                // * signum; 3 satellites with 2 signals give 6 bits.
                int cellnum = signum * satnum;
                // A product above 64 only writes a log entry; decoding continues with the same
                // count.
                if (cellnum > 64)
                {
                    DecodeLog.writeLine(LOG_LEVEL.ERROR, "cellnum overflow " + cellnum);
                }
                // Masks of up to 55 bits are fetched in one read at +169. Longer masks are read as
                // 32 bits plus the remaining cellnum - 32 bits, and reassembled with the first
                // read in the upper part. Example: cellnum 60 reads 32 and then 28 bits, shifts
                // the first read left by 28 and ORs in the second, giving the 60 mask bits in wire
                // order.
                if (cellnum < 56)
                {
                    cellmask = GetBitUInt64(this._data, curindex + 169, signallist.Count * Prnlist.Count);
                }
                else
                {
                    ulong lowCellmask = GetBitUInt64(this._data, curindex + 169, 32);
                    ulong highCellmask = GetBitUInt64(this._data, curindex + 201, cellnum-32);
                    cellmask = (lowCellmask << (cellnum - 32)) | highCellmask;
                }

                DecodeLog.writeLine(LOG_LEVEL.INFO,"cellnum " + cellnum);
                // Only the low 32 bits of the mask are written to the log in binary, because of
                // the int cast.
                DecodeLog.writeLine(LOG_LEVEL.INFO, Convert.ToString((int)cellmask,2));
                // Builds a grid of satnum entries with signum signals each, with every cell marked
                // absent (sigmark 0). Cell number i of the mask maps to satellite i / signum and
                // signal i % signum; with signum 2, cell 3 is satellite 1, signal 1. The signal
                // loops below depend on this row-major layout.
                List<MSMOneObs> MSMObs = new List<MSMOneObs>();
                for (int i = 0; i < satnum; i++)
                {
                    MSMOneObs m = new MSMOneObs();
                    m.Prn = Prnlist[i];
                    m.Sigals = new List<ObsSignal>();
                    for (int j = 0; j < signum; j++)
                    {
                        ObsSignal s = new ObsSignal();
                        s.type = signallist[j];
                        s.sigmark = 0;
                        m.Sigals.Add(s);
                    }
                    MSMObs.Add(m);
                }

                // Steps over the 169-bit header and the cell mask, so curindex now points at the
                // first satellite field.
                curindex += 169 + cellnum;
                // MSM4..7 carry an 8-bit integer-millisecond range for each satellite, stored in
                // intMillsec; lower levels have none, so nothing is consumed for them.
                if (msm > 3)
                {
                    for (int i = 0; i < satnum; i++)
                    {
                        // The values are packed back to back, so satellite i sits at 8 * i; 10
                        // satellites take 80 bits before curindex moves on.
                        MSMObs[i].intMillsec = (uint)GetBitUInt64(this._data, curindex + 8 * i, 8);
                    }
                    curindex += 8 * satnum;
                }
                // MSM5 and MSM7 add a 4-bit field for each satellite at this point. It is stepped
                // over without being read, so the rough ranges after it line up.
                if (msm == 5 || msm == 7)
                {
                    curindex += 4 * satnum;
                }

                // Every MSM level has the 10-bit rough range for each satellite, read into
                // roughRange in satellite order at 10 * i from the start of the block.
                for (int i = 0; i < satnum; i++)
                {
                    MSMObs[i].roughRange = (uint)GetBitUInt64(this._data, curindex + 10 * i, 10);
                }
                curindex += 10 * satnum;
                // MSM5 and MSM7 also carry a 14-bit signed rough phase-range rate for each
                // satellite, after all the rough ranges.
                if (msm == 5 || msm == 7)
                {
                    for (int i = 0; i < satnum; i++)
                    {
                        MSMObs[i].roughphaseRangRate = (int)GetBitInt64(this._data, curindex + 14 * i, 14);
                    }
                    curindex += 14 * satnum;
                }
                // Marks the cells present in the cell mask, most significant bit first, and counts
                // them in signalids. Each field loop below repeats the same mask walk, so every
                // value lands on the same cell in the same order.
                int signalids = 0;
                for (int i = 0; i < cellnum; i++)
                {
                    if (((cellmask >> (cellnum - i - 1)) & 1u) > 0u)
                    {
                        MSMObs[i / signum].Sigals[i % signum].sigmark = 1;
                        signalids++;
                    }
                }
                // Signal data are stored field by field: first all fine pseudoranges, then all
                // phases, lock times, half-cycle flags, CNRs and phase-range rates, each only for
                // cells whose mask bit is set. curindex therefore advances by the field width once
                // for each active cell. Only MSM2 lacks the fine pseudorange.
                if (msm != 2)
                {
                    // 15 bits, or 20 bits in MSM6/7, read as signed for each active cell.
                    int psize = (extRange10 == 0) ? 15 : 20;
			        for (int i = 0; i < cellnum; i++){
                        if (((cellmask >> (cellnum - i - 1)) & 1u) > 0u)
                        {
                            MSMObs[i / signum].Sigals[i % signum].finePs = (int)GetBitInt64(this._data, curindex, psize);
                            curindex += psize;
                        }
			        }
		        }
                // Fine phase ranges exist in MSM2..7: 22 bits signed, or 24 bits in MSM6/7.
                // Example: 5 active cells in MSM4 consume 5 * 22 = 110 bits here.
                if (msm > 1)
                {
                    int rbsize = (extRange10 == 0) ? 22 : 24;
			        for (int i = 0; i < cellnum; i++){
                        if (((cellmask >> (cellnum - i - 1)) & 1u) > 0u)
                        {
                            MSMObs[i / signum].Sigals[i % signum].finePhase = (int)GetBitInt64(this._data, curindex, rbsize);
                            curindex += rbsize;
                        }
			        }
                }
                // Lock-time indicators come with the phase fields in MSM2..7 and are read as
                // unsigned.
                if (msm > 1)
                {
                    int lockTimeSize = (extRange10 == 0) ? 4 : 10;//L1:4   L2:10
                    for (int i = 0; i < cellnum; i++)
                    {
                        if (((cellmask >> (cellnum - i - 1)) & 1u) > 0u)
                        {
                            MSMObs[i / signum].Sigals[i % signum].Phaselocktime = (uint)GetBitUInt64(this._data, curindex, lockTimeSize);
                            curindex += lockTimeSize;
                        }
                    }
                }
                // One half-cycle bit for each active cell, MSM2..7.
                if (msm > 1)
                {
                    for (int i = 0; i < cellnum; i++)
                    {
                        if (((cellmask >> (cellnum - i - 1)) & 1u) > 0u)
                        {
                            MSMObs[i / signum].Sigals[i % signum].halfcycleflag = (int)GetBitUInt64(this._data, curindex, 1);
                            curindex += 1;
                        }
                    }
                }
                // CNR for each active cell exists only from MSM4 upward, 6 bits wide, or 10 bits
                // in MSM6/7.
                if (msm > 3)
                {
                    int snrsize = (extRange10 == 0) ? 6 : 10;
			        for (int i = 0; i < cellnum; i++){
                        if (((cellmask >> (cellnum - i - 1)) & 1u) > 0u)
                        {
                            MSMObs[i / signum].Sigals[i % signum].snr = (uint)GetBitUInt64(this._data, curindex, snrsize);
                            curindex += snrsize;
                        }
			        }
                }
                // Fine phase-range rate, 15 bits signed for each active cell, only in MSM5 and
                // MSM7. After this loop curindex points past the whole signal block.
                if (msm == 5 || msm == 7)
                {
                    for (int i = 0; i < cellnum; i++)
                    {
                        if (((cellmask >> (cellnum - i - 1)) & 1u) > 0u)
                        {
                            MSMObs[i / signum].Sigals[i % signum].finephaserate = (int)GetBitInt64(this._data, curindex, 15);
                            curindex += 15;//finephaserate
                        }
                    }
                }
                DecodeLog.writeLine(LOG_LEVEL.INFO, "finish decode sys "+((sys == 0) ? "GPS" : ((sys == 1) ? "GLO" : ((sys == 2) ? "BDS" : ((sys == 3) ? "GAL" : ((sys == 4) ? "SBS" : "QZS"))))) + " obs Count : " + MSMObs.Count);
                object rgnss;
                // The raw satellite and cell fields are turned into one observation object for the
                // system. The branches below cast rgnss to the class matching sys: Observ,
                // GloOneObserv, CmpOneObserv, GalileoOneObsev, SbasOneObserv or QzsOneObserv. The
                // MSM level, extRange10 and both time forms are passed along.
                ConvertMSMOneObsToEpochData(gpstime, glotimeSec, MSMObs, sys, extRange10, out rgnss, (int)msm);

                // Flag 1: the satellites are merged into the epoch buffer this.GnssEpoch and
                // nothing is published yet. Messages of one epoch, from any of the systems,
                // collect there until a message arrives with the flag at 0.
                if (multiplemessageindex == 1)
                {
                    //暂存
                    DecodeLog.writeLine(LOG_LEVEL.INFO, "not the end message");
                    // Each system branch repeats the same four steps: cast rgnss, drop the buffer
                    // if its time differs, merge the satellites through addObsevN, then store the
                    // merged array, the count and the time.
                    if (sys == 0)
                    {
                        Observ tempobs = rgnss as Observ;
                        // If the buffer holds a different epoch (a difference over 1e-9 s), it is
                        // cleared before merging. The error is only logged when the buffered time
                        // was non-zero, so the first message after a reset clears without a log
                        // entry.
                        if (Math.Abs(GnssEpoch.EpochTime.Second - tempobs.Gpstime.Second) > 1e-9)
                        {
                            if (GnssEpoch.EpochTime.Second != 0)
                            {
                                DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time GPS Epoch time = " + GnssEpoch.EpochTime.Second
                                    + " msg time = " + tempobs.Gpstime.Second);
                            }
                            this.GnssEpoch.Clear();
                        }
                        //temporary add gps 
                        List<GpsObsev> lstgps = new List<GpsObsev>(this.GnssEpoch.Gps.GpsObsevN);
                        // addObsevN merges each new satellite into a list seeded with the buffered
                        // array. curindex is reused as the loop counter because all bit fields
                        // have already been read.
                        for (curindex = 0; curindex < tempobs.obsnum; curindex++)
                        {
                            addObsevN(lstgps, tempobs.GpsObsevN[curindex]);
                        }
                        // The count is taken from the merged list so it matches the array written
                        // back on the next line.
                        this.GnssEpoch.Gps.obsnum = lstgps.Count;
                        this.GnssEpoch.Gps.GpsObsevN = lstgps.ToArray();
                        this.GnssEpoch.Gps.Gpstime = tempobs.Gpstime.Clone();
                        // GPS always overwrites the epoch time with its own time, whereas the
                        // other systems set it only while it is still zero.
                        this.GnssEpoch.EpochTime = this.GnssEpoch.Gps.Gpstime.Clone();
                    }
                    else if (sys == 1)
                    {
                        // tempgpstime starts empty and is filled only by adjday_glot_msm, so the
                        // comparison below uses the converted GLONASS time.
                        GPStime tempgpstime = new GPStime();
                        GloOneObserv tempobs = rgnss as GloOneObserv;
                        // GLONASS satellites are merged only when tk is below one day (86400 s);
                        // otherwise this message adds nothing to the buffer.
                        if (tempobs.tk < 86400.0)
                        {
                            // adjday_glot_msm fills tempgpstime from the millisecond-of-day value
                            // tk and the day-of-week bits; the epoch check then uses that
                            // converted second of week.
                            RTKLIB_TOOLS.adjday_glot_msm(ref tempgpstime, tempobs.tk, glotime);
                            
                            if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempgpstime.Second) > 1e-9)
                            {
                                if (this.GnssEpoch.EpochTime.Second != 0)
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time GLO Epoch time = " + this.GnssEpoch.EpochTime.Second
                                        + " msg time = " + tempgpstime.Second);
                                }
                                this.GnssEpoch.Clear();
                            }
                            //temporary add glonass
                            List<GlonassObsev> lstglo = new List<GlonassObsev>(this.GnssEpoch.Glo.GlonassObsevN);
                            for (curindex = 0; curindex < tempobs.obsnum; curindex++)
                            {
                                addObsevN(lstglo, tempobs.GlonassObsevN[curindex]);
                            }
                            this.GnssEpoch.Glo.obsnum = lstglo.Count;
                            this.GnssEpoch.Glo.GlonassObsevN = lstglo.ToArray();
                            // Glo.tk is overwritten with the latest message's value each time.
                            this.GnssEpoch.Glo.tk = tempobs.tk;
                            // Only the Second field is set, and only when the buffer has no time
                            // yet; the other systems assign a whole cloned time instead.
                            if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                            {
                                this.GnssEpoch.EpochTime.Second = tempgpstime.Second;
                            }

                        }
                    }
                    else if (sys == 2)
                    {
                        // Same merge as GPS, but EpochTime is taken from BDS only when the buffer
                        // is empty (TotalSecond 0), so an epoch already started by another system
                        // keeps its time.
                        CmpOneObserv tempobs = rgnss as CmpOneObserv;
                        if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Gpstime.Second) > 1e-9)
                        {
                            if (this.GnssEpoch.EpochTime.Second != 0)
                            {
                                DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time BDS Epoch time = " + this.GnssEpoch.EpochTime.Second
                                    + " msg time = " + tempobs.Gpstime.Second);
                            }
                            this.GnssEpoch.Clear();
                        }
                        // The merged array is rebuilt from the buffered BDS satellites plus the
                        // new ones.
                        List<CmpObsev> templstcmp = new List<CmpObsev>(this.GnssEpoch.Cmp.CmpObsevN);
                        for (curindex = 0; curindex < tempobs.obsnum; curindex++)
                        {
                            addObsevN(templstcmp, tempobs.CmpObsevN[curindex]);
                        }
                        this.GnssEpoch.Cmp.obsnum = templstcmp.Count;
                        this.GnssEpoch.Cmp.CmpObsevN = templstcmp.ToArray();
                        this.GnssEpoch.Cmp.Gpstime = tempobs.Gpstime.Clone();
                        if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                        {
                            this.GnssEpoch.EpochTime = this.GnssEpoch.Cmp.Gpstime.Clone();
                        }
                    }
                    else if (sys == 3)//galileo
                    {
                        // Galileo is merged the same way, keyed on its Gpstime.
                        GalileoOneObsev tempobs = rgnss as GalileoOneObsev;
                        if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Gpstime.Second) > 1e-9)
                        {
                            if (this.GnssEpoch.EpochTime.Second != 0)
                            {
                                DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time GAL Epoch time = " + this.GnssEpoch.EpochTime.Second
                                    + " msg time = " + tempobs.Gpstime.Second);
                            }
                            this.GnssEpoch.Clear();
                        }
                        List<GalileoObsev> templstgal = new List<GalileoObsev>(this.GnssEpoch.Gal.GalileoObsevN);
                        for (curindex = 0; curindex < tempobs.obsnum; curindex++)
                        {
                            addObsevN(templstgal, tempobs.GalileoObsevN[curindex]);
                        }
                        this.GnssEpoch.Gal.obsnum = templstgal.Count;
                        this.GnssEpoch.Gal.GalileoObsevN = templstgal.ToArray();
                        this.GnssEpoch.Gal.Gpstime = tempobs.Gpstime.Clone();
                        if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                        {
                            this.GnssEpoch.EpochTime = this.GnssEpoch.Gal.Gpstime.Clone();
                        }
                    }
                    else if (sys == 4)//sbs
                    {
                        // SBAS uses Sbastime and the sbasobsnum count in place of Gpstime and
                        // obsnum.
                        SbasOneObserv tempobs = rgnss as SbasOneObserv;
                        if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Sbastime.Second) > 1e-9)
                        {
                            if (this.GnssEpoch.EpochTime.Second != 0)
                            {
                                DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time SBS Epoch time = " + this.GnssEpoch.EpochTime.Second
                                    + " msg time = " + tempobs.Sbastime.Second);
                            }
                            this.GnssEpoch.Clear();
                        }
                        List<SbasObsev> templstobs = new List<SbasObsev>(this.GnssEpoch.Sbas.SbasObsevN);
                        for (curindex = 0; curindex < tempobs.sbasobsnum; curindex++)
                        {
                            addObsevN(templstobs, tempobs.SbasObsevN[curindex]);
                        }
                        this.GnssEpoch.Sbas.sbasobsnum = templstobs.Count;
                        this.GnssEpoch.Sbas.SbasObsevN = templstobs.ToArray();
                        this.GnssEpoch.Sbas.Sbastime = tempobs.Sbastime.Clone();
                        if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                        {
                            this.GnssEpoch.EpochTime = this.GnssEpoch.Sbas.Sbastime.Clone();
                        }
                    }
                    else if (sys == 5)//qzs
                    {
                        // QZSS likewise uses Qzstime and the qzsobsnum count.
                        QzsOneObserv tempobs = rgnss as QzsOneObserv;
                        if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Qzstime.Second) > 1e-9)
                        {
                            if (this.GnssEpoch.EpochTime.Second != 0)
                            {
                                DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time QZS Epoch time = " + this.GnssEpoch.EpochTime.Second
                                    + " msg time = " + tempobs.Qzstime.Second);
                            }
                            this.GnssEpoch.Clear();
                        }
                        List<QzsObsev> templstobs = new List<QzsObsev>(this.GnssEpoch.Qzs.QzsObsevN);
                        for (curindex = 0; curindex < tempobs.qzsobsnum; curindex++)
                        {
                            addObsevN(templstobs, tempobs.QzsObsevN[curindex]);
                        }
                        this.GnssEpoch.Qzs.qzsobsnum = templstobs.Count;
                        this.GnssEpoch.Qzs.QzsObsevN = templstobs.ToArray();
                        this.GnssEpoch.Qzs.Qzstime = tempobs.Qzstime.Clone();
                        if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                        {
                            this.GnssEpoch.EpochTime = this.GnssEpoch.Qzs.Qzstime.Clone();
                        }
                    }
                }
                else
                {
                    // Flag 0 closes the epoch. The same per-system merge runs first, and then the
                    // buffer is published.
                    if (multiplemessageindex == 0)
                    {
                        DecodeLog.writeLine(LOG_LEVEL.INFO, "the end message");
                        //保存进缓冲
                        if (sys == 0)
                        {
                            // Same GPS merge as in the flag-1 branch; only the publication after
                            // the chain differs.
                            Observ tempobs = rgnss as Observ;
                            if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Gpstime.Second) > 1e-9)
                            {
                                if (this.GnssEpoch.EpochTime.Second != 0)
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time GPS Epoch time = " + this.GnssEpoch.EpochTime.Second
                                        + " msg time = " + tempobs.Gpstime.Second);
                                }
                                this.GnssEpoch.Clear();
                            }
                            //temporary add gps 
                            List<GpsObsev> lstgps = new List<GpsObsev>(this.GnssEpoch.Gps.GpsObsevN);
                            for (curindex = 0; curindex < tempobs.obsnum; curindex++)
                            {
                                addObsevN(lstgps, tempobs.GpsObsevN[curindex]);
                            }
                            this.GnssEpoch.Gps.obsnum = lstgps.Count;
                            this.GnssEpoch.Gps.GpsObsevN = lstgps.ToArray();
                            this.GnssEpoch.Gps.Gpstime = tempobs.Gpstime.Clone();
                            this.GnssEpoch.EpochTime = this.GnssEpoch.Gps.Gpstime.Clone();
                        }
                        else if (sys == 1)//glonass
                        {
                            // Same GLONASS merge as above, with the same tk limit of 86400 s.
                            GPStime tempgpstime = new GPStime();
                            GloOneObserv tempobs = rgnss as GloOneObserv;
                            if (tempobs.tk < 86400.0)
                            {
                                RTKLIB_TOOLS.adjday_glot_msm(ref tempgpstime, tempobs.tk, glotime);
                                
                                if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempgpstime.Second) > 1e-9)
                                {
                                    if (this.GnssEpoch.EpochTime.Second != 0)
                                    {
                                        DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time GLO Epoch time = " + this.GnssEpoch.EpochTime.Second
                                            + " msg time = " + tempgpstime.Second);
                                    }
                                    this.GnssEpoch.Clear();
                                }
                                //temporary add glonass
                                List<GlonassObsev> lstglo = new List<GlonassObsev>(this.GnssEpoch.Glo.GlonassObsevN);
                                for (curindex = 0; curindex < tempobs.obsnum; curindex++)
                                {
                                    addObsevN(lstglo, tempobs.GlonassObsevN[curindex]);
                                }
                                this.GnssEpoch.Glo.obsnum = lstglo.Count;
                                this.GnssEpoch.Glo.GlonassObsevN = lstglo.ToArray();
                                this.GnssEpoch.Glo.tk = tempobs.tk;
                                if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                                {
                                    this.GnssEpoch.EpochTime.Second = tempgpstime.Second;
                                }

                            }
                        }
                        else if (sys == 2)
                        {
                            // Same BDS merge as above.
                            CmpOneObserv tempobs = rgnss as CmpOneObserv;
                            if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Gpstime.Second) > 1e-9)
                            {
                                if (this.GnssEpoch.EpochTime.Second != 0)
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time BDS Epoch time = " + this.GnssEpoch.EpochTime.Second
                                        + " msg time = " + tempobs.Gpstime.Second);
                                }
                                this.GnssEpoch.Clear();
                            }
                            List<CmpObsev> templstcmp = new List<CmpObsev>(this.GnssEpoch.Cmp.CmpObsevN);
                            for (curindex = 0; curindex < tempobs.obsnum; curindex++)
                            {
                                addObsevN(templstcmp, tempobs.CmpObsevN[curindex]);
                            }
                            this.GnssEpoch.Cmp.obsnum = templstcmp.Count;
                            this.GnssEpoch.Cmp.CmpObsevN = templstcmp.ToArray();
                            this.GnssEpoch.Cmp.Gpstime = tempobs.Gpstime.Clone();
                            if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                            {
                                this.GnssEpoch.EpochTime = this.GnssEpoch.Cmp.Gpstime.Clone();
                            }
                        }
                        else if (sys == 3)//galileo
                        {
                            // Same Galileo merge as above.
                            GalileoOneObsev tempobs = rgnss as GalileoOneObsev;
                            if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Gpstime.Second) > 1e-9)
                            {
                                if (this.GnssEpoch.EpochTime.Second != 0)
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time GAL Epoch time = " + this.GnssEpoch.EpochTime.Second
                                        + " msg time = " + tempobs.Gpstime.Second);
                                }
                                this.GnssEpoch.Clear();
                            }
                            List<GalileoObsev> templstgal = new List<GalileoObsev>(this.GnssEpoch.Gal.GalileoObsevN);
                            for (curindex = 0; curindex < tempobs.obsnum; curindex++)
                            {
                                addObsevN(templstgal, tempobs.GalileoObsevN[curindex]);
                            }
                            this.GnssEpoch.Gal.obsnum = templstgal.Count;
                            this.GnssEpoch.Gal.GalileoObsevN = templstgal.ToArray();
                            this.GnssEpoch.Gal.Gpstime = tempobs.Gpstime.Clone();
                            if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                            {
                                this.GnssEpoch.EpochTime = this.GnssEpoch.Gal.Gpstime.Clone();
                            }
                        }
                        else if (sys == 4)//sbs
                        {
                            // Same SBAS merge as above.
                            SbasOneObserv tempobs = rgnss as SbasOneObserv;
                            if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Sbastime.Second) > 1e-9)
                            {
                                if (this.GnssEpoch.EpochTime.Second != 0)
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time SBS Epoch time = " + this.GnssEpoch.EpochTime.Second
                                        + " msg time = " + tempobs.Sbastime.Second);
                                }
                                this.GnssEpoch.Clear();
                            }
                            List<SbasObsev> templstobs = new List<SbasObsev>(this.GnssEpoch.Sbas.SbasObsevN);
                            for (curindex = 0; curindex < tempobs.sbasobsnum; curindex++)
                            {
                                addObsevN(templstobs, tempobs.SbasObsevN[curindex]);
                            }
                            this.GnssEpoch.Sbas.sbasobsnum = templstobs.Count;
                            this.GnssEpoch.Sbas.SbasObsevN = templstobs.ToArray();
                            this.GnssEpoch.Sbas.Sbastime = tempobs.Sbastime.Clone();
                            if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                            {
                                this.GnssEpoch.EpochTime = this.GnssEpoch.Sbas.Sbastime.Clone();
                            }
                        }
                        else if (sys == 5)//qzs
                        {
                            // Same QZSS merge as above.
                            QzsOneObserv tempobs = rgnss as QzsOneObserv;
                            if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Qzstime.Second) > 1e-9)
                            {
                                if (this.GnssEpoch.EpochTime.Second != 0)
                                {
                                    DecodeLog.writeLine(LOG_LEVEL.ERROR, "wrong time QZS Epoch time = " + this.GnssEpoch.EpochTime.Second
                                        + " msg time = " + tempobs.Qzstime.Second);
                                }
                                this.GnssEpoch.Clear();
                            }
                            List<QzsObsev> templstobs = new List<QzsObsev>(this.GnssEpoch.Qzs.QzsObsevN);
                            for (curindex = 0; curindex < tempobs.qzsobsnum; curindex++)
                            {
                                addObsevN(templstobs, tempobs.QzsObsevN[curindex]);
                            }
                            this.GnssEpoch.Qzs.qzsobsnum = templstobs.Count;
                            this.GnssEpoch.Qzs.QzsObsevN = templstobs.ToArray();
                            this.GnssEpoch.Qzs.Qzstime = tempobs.Qzstime.Clone();
                            if (this.GnssEpoch.EpochTime.TotalSecond == 0)
                            {
                                this.GnssEpoch.EpochTime = this.GnssEpoch.Qzs.Qzstime.Clone();
                            }
                        }
                        // The finished epoch goes to GNSSObservs, and a fresh EpochObserv replaces
                        // the buffer, so the next message starts a new epoch. The flag named
                        // _bIs_1004Finished is raised for MSM epochs as well. This publication
                        // runs whatever the sys value was.
                        GNSSObservs.Add(this.GnssEpoch);
                        _bIs_1004Finished = true;
                        this.GnssEpoch = new EpochObserv();
                    }
                }
            }
            else
            {
                switch (msgtype)
                {
                    // Legacy GPS L1/L2 observations. After the message number come a 12-bit
                    // station id, a 30-bit time of week in ms, the multiple-message bit at +54, a
                    // 5-bit satellite count at +55, and two more fields, 64 bits in all.
                    case 1004://gps obs of epoch
                    {
                        curindex += 24;
                        ulong StationID = GetBitUInt64(this._data, curindex + 12, 12);
                        ulong gpsTimeOfWeek = GetBitUInt64(this._data, curindex + 24, 30);
                        // Same epoch counter update as in the MSM path, sharing lastRecGpsTime.
                        if (gpsTimeOfWeek != this.lastRecGpsTime)
                        {
                            this.numpackages += 1;
                            this.lastRecGpsTime = gpsTimeOfWeek;
                            if (this.numpackages > 2147483642)
                            {
                                this.numpackages = 0;
                            }
                        }
                        ulong multiplemessageindex = GetBitUInt64(this._data, curindex + 54, 1);
                        ulong svnumbers = GetBitUInt64(this._data, curindex + 55, 5);
                        ulong steeringindicator = GetBitUInt64(this._data, curindex + 60, 1);
                        ulong clockindicator = GetBitUInt64(this._data, curindex + 61, 3);
                        List<GpsObsev> gobslist = new List<GpsObsev>();
                        gobslist.Clear();
                        //每个卫星的观测值长度125bits
                        curindex += 64;
                        // The 5-bit count allows up to 31 satellite blocks. Each block is read at
                        // fixed offsets from curindex, and curindex then jumps 125 bits.
                        for (uint i = 0; i < svnumbers; i++)
                        {
                            // Block layout: a 6-bit PRN, then for L1 a 1-bit code indicator,
                            // 24-bit range, 20-bit phase difference, 7-bit lock, 8-bit ambiguity
                            // and 8-bit CNR (74 bits in all). L2 then adds a 2-bit code indicator,
                            // 14-bit code difference, 20-bit phase difference, 7-bit lock and
                            // 8-bit CNR (51 bits).
                            ulong prn = GetBitUInt64(this._data, curindex, 6);
                            ulong codeindicator = GetBitUInt64(this._data, curindex + 6, 1);
                            ulong rangl1 = GetBitUInt64(this._data, curindex + 7, 24);
                            long phaserangl1 = GetBitInt64(this._data, curindex + 31, 20);
                            ulong lockindicator1 = GetBitUInt64(this._data, curindex + 51, 7);
                            ulong ambiguityindicator = GetBitUInt64(this._data, curindex + 58, 8);
                            // Pseudorange is the 24-bit modulo part in 0.02 m units plus the
                            // integer ambiguity, counted in steps of 299792.458 m, the distance
                            // light travels in one millisecond. Example: rangl1 1000000 and
                            // ambiguity 70 give 20000 + 20985472.06 = 21005472.06 m.
                            double psudorange = rangl1 * 0.02 + ambiguityindicator * 299792.458;
                            // Phase is built on the same range base: the 20-bit signed
                            // phase-minus-range value in 0.0005 m units is added, and the total is
                            // divided by the L1 wavelength to give cycles.
                            double phaserange = rangl1 * 0.02 + phaserangl1 * 0.0005 + ambiguityindicator * 299792.458;

                            phaserange = phaserange / GPS_WaveLength_L1;
                            // CNR arrives in 0.25 dB-Hz steps, so a raw value of 180 becomes 45.0.
                            double cnr = GetBitUInt64(this._data, curindex + 66, 8) * 0.25;
                            ulong codeindicator2 = GetBitUInt64(this._data, curindex + 74, 2);
                            long psudorange2 = GetBitInt64(this._data, curindex + 76, 14);
                            long phaserangl2 = GetBitInt64(this._data, curindex + 90, 20);
                            // L2 is stored relative to L1. The 14-bit signed code difference (0.02
                            // m) and the 20-bit phase difference (0.0005 m) are each added to the
                            // same L1 base and ambiguity, and the L2 phase is divided by the L2
                            // wavelength.
                            double psudorange2f = rangl1 * 0.02 + psudorange2 * 0.02 + ambiguityindicator * 299792.458;
                            double phaserangel2f = rangl1 * 0.02 + phaserangl2 * 0.0005 + ambiguityindicator * 299792.458;
                            phaserangel2f = phaserangel2f / GPS_WaveLength_L2;
                            ulong lockindicator2 = GetBitUInt64(this._data, curindex + 110, 7);
                            double cnr2 = GetBitUInt64(this._data, curindex + 117, 8) * 0.25;
                            curindex += 125;
                            // This check runs after the arithmetic. When a field holds its marker
                            // value, code and phase of that frequency are both zeroed. The marker
                            // values are 524288 for the L1 range, -524288 (-2^19) for a 20-bit
                            // phase, and -8192 (-2^13) for the 14-bit L2 difference.
                            if (rangl1 == 524288 || phaserangl1 == -524288)
                            {
                                psudorange = 0;
                                phaserange = 0;
                            }
                            if (psudorange2 == -8192 || phaserangl2 == -524288)
                            {
                                psudorange2f = 0;
                                phaserangel2f = 0;
                            }
                            GpsObsev gobs = new GpsObsev();

                            gobs.Prn = (Int16)prn;
                            gobs.S1 = cnr;
                            gobs.S2 = cnr2;
                            gobs.L1 = phaserange;
                            gobs.L2 = phaserangel2f;
                            // Code indicator 1 stores the L1 range in P1, and also in C1 while C1
                            // is still zero; indicator 0 stores it only in C1.
                            if (codeindicator == 1)
                            {
                                gobs.P1 = psudorange;
                                if (gobs.C1 == 0)
                                {
                                    gobs.C1 = psudorange;
                                }
                            }
                            else
                            {
                                gobs.C1 = psudorange;
                            }
                            if (codeindicator2 == 1)
                            {
                                gobs.P2 = psudorange2f;
                            }
                            else
                            {
                                gobs.P2 = psudorange2f;
                            }
                            //仅获取gps1-32卫星的观测值
                            if (prn <= 32)
                                gobslist.Add(gobs);

                        }
                        // The result for this message carries week 0 and the time of week in
                        // seconds.
                        Observ tempobs = new Observ();
                        GPStime Gpstime = new GPStime();
                        Gpstime.Week = 0;
                        Gpstime.Second = gpsTimeOfWeek / 1000.0;
                        tempobs.Gpstime = Gpstime;
                        tempobs.GpsObsevN = gobslist.ToArray();
                        tempobs.obsnum = tempobs.GpsObsevN.Length;

                        // A changed time clears the buffer. Unlike the MSM path, the GPS part of
                        // the buffer is replaced by this message rather than merged, so a second
                        // 1004 for the same epoch overwrites the first.
                        if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempobs.Gpstime.Second) > 1e-9)
                        {
                            this.GnssEpoch.Clear();
                        }
                        if (multiplemessageindex == 1)
                        {
                            GnssEpoch.EpochTime = tempobs.Gpstime.Clone();
                            GnssEpoch.Gps = tempobs;
                        }
                        else if (multiplemessageindex == 0)
                        {
                            GnssEpoch.EpochTime = tempobs.Gpstime.Clone();
                            GnssEpoch.Gps = tempobs;
                            // The last message publishes the epoch, keeps a reference in
                            // this.gnssobserv and starts a new buffer.
                            GNSSObservs.Add(GnssEpoch);
                            _bIs_1004Finished = true;
                            this.gnssobserv = GnssEpoch;
                            this.GnssEpoch = new EpochObserv();
                        }
                        break;
                    }
                    // Observation message handled like 1004, but with up to three frequencies for
                    // each satellite, which are stored as BDS observations. The header has an
                    // extra 3-bit field at +64, so the satellite blocks start 67 bits after the
                    // message number.
                    case 1104://compass obs of epoch
                    {
                        curindex += 24;
                        ulong StationID1 = GetBitUInt64(this._data, curindex + 12, 12);
                        ulong gpsTimeOfWeek1 = GetBitUInt64(this._data, curindex + 24, 30);
                        if (gpsTimeOfWeek1 != this.lastRecGpsTime)
                        {
                            this.numpackages += 1;
                            this.lastRecGpsTime = gpsTimeOfWeek1;
                            if (this.numpackages > 2147483642)
                            {
                                this.numpackages = 0;
                            }
                        }
                        ulong multiplemessageindex1 = GetBitUInt64(this._data, curindex + 54, 1);
                        ulong svnumbers1 = GetBitUInt64(this._data, curindex + 55, 5);
                        ulong steeringindicator1 = GetBitUInt64(this._data, curindex + 60, 1);
                        ulong clockindicator1 = GetBitUInt64(this._data, curindex + 61, 3);

                        ulong smoothingType = GetBitUInt64(this._data, curindex + 64, 3);
                        List<CmpObsev> cmpobslist = new List<CmpObsev>();
                        cmpobslist.Clear();

                        curindex += 67;
                        // Satellite block stride: 144 bits for two frequencies when smoothingType
                        // is 6, and 213 bits (144 + 69) when it is 7 and a third frequency block
                        // follows. Any other value leaves extsize at 0.
                        int extsize = 0;
                        if (smoothingType == 6)
                        {
                            extsize = 144;
                        }
                        else if (smoothingType == 7)
                        {
                            extsize = 144 + 69;
                        }
                        for (uint i = 0; i < svnumbers1; i++)
                        {
                            // Per satellite: 6-bit PRN, 2-bit code indicator, 24-bit range, 20-bit
                            // phase difference, 7-bit lock, 8-bit ambiguity and 8-bit CNR, 75
                            // bits; the second frequency block adds 69 bits.
                            ulong prn = GetBitUInt64(this._data, curindex, 6);
                            ulong codeindicator = GetBitUInt64(this._data, curindex + 6, 2);
                            ulong rangl1 = GetBitUInt64(this._data, curindex + 8, 24);
                            long phaserangl1 = GetBitInt64(this._data, curindex + 32, 20);
                            ulong lockindicator1 = GetBitUInt64(this._data, curindex + 52, 7);
                            ulong ambiguityindicator = GetBitUInt64(this._data, curindex + 59, 8);
                            // Range and phase are built as in 1004, here with B1_CMP as the phase
                            // divisor.
                            double psudorange = rangl1 * 0.02 + ambiguityindicator * 299792.458;
                            double phaserange = rangl1 * 0.02 + phaserangl1 * 0.0005 + ambiguityindicator * 299792.458;

                            phaserange = phaserange / B1_CMP;
                            double cnr = GetBitUInt64(this._data, curindex + 67, 8) * 0.25;
                            if (rangl1 == 524288 || phaserangl1 == -524288)
                            {
                                psudorange = 0;
                                phaserange = 0;
                            }
                            ulong codeindicator2 = GetBitUInt64(this._data, curindex + 75, 2);
                            // Unlike 1004, the second frequency has its own full 24-bit range and
                            // 8-bit ambiguity rather than a difference to the first, so it does
                            // not depend on rangl1.
                            ulong psudorange2 = GetBitUInt64(this._data, curindex + 77, 24);
                            long phaserangl2 = GetBitInt64(this._data, curindex + 101, 20);
                            ulong lockindicator2 = GetBitUInt64(this._data, curindex + 121, 7);
                            ulong ambiguityindicator2 = GetBitUInt64(this._data, curindex + 128, 8);
                            double psudorange2f = psudorange2 * 0.02 + ambiguityindicator2 * 299792.458;
                            double phaserangel2f = psudorange2 * 0.02 + phaserangl2 * 0.0005 + ambiguityindicator2 * 299792.458;
                            phaserangel2f = phaserangel2f / B2_CMP;
                            double cnr2 = GetBitUInt64(this._data, curindex + 136, 8) * 0.25;
                            if (psudorange2 == 524288 || phaserangl2 == -524288)
                            {
                                psudorange2f = 0;
                                phaserangel2f = 0;
                            }
                            double psudorange3f = 0.0;
                            double phaserange3f = 0.0;
                            double cnr3 = 0.0;
                            if (smoothingType == 7)
                            {
                                // The third frequency block sits at +144..+212 and is read only
                                // when smoothingType is 7; otherwise P5, L5 and S5 stay 0.
                                ulong codeindicator3 = GetBitUInt64(this._data, curindex + 144, 2);
                                ulong psudorange3 = GetBitUInt64(this._data, curindex + 146, 24);
                                long phaserangl3 = GetBitInt64(this._data, curindex + 170, 20);
                                ulong lockindicator3 = GetBitUInt64(this._data, curindex + 190, 7);
                                ulong ambiguityindicator3 = GetBitUInt64(this._data, curindex + 197, 8);
                                psudorange3f = psudorange3 * 0.02 + ambiguityindicator3 * 299792.458;
                                phaserange3f = psudorange3 * 0.02 + phaserangl3 * 0.0005 + ambiguityindicator3 * 299792.458;
                                phaserange3f = phaserange3f / B5_CMP;
                                cnr3 = GetBitUInt64(this._data, curindex + 205, 8) * 0.25;
                                if (psudorange3 == 524288 || phaserangl3 == -524288)
                                {
                                    psudorange3f = 0;
                                    phaserange3f = 0;
                                }
                            }
                            // Moves to the next satellite by the stride chosen before the loop.
                            curindex = curindex + extsize;
                            CmpObsev cmpobs = new CmpObsev();

                            cmpobs.Prn = (Int16)prn;
                            cmpobs.S1 = cnr;
                            cmpobs.S2 = cnr2;
                            cmpobs.L1 = phaserange;
                            cmpobs.L2 = phaserangel2f;
                            cmpobs.P5 = psudorange3f;
                            cmpobs.L5 = phaserange3f;
                            cmpobs.S5 = cnr3;

                            // Code indicator 1 fills P1; any other value fills C1.
                            if (codeindicator == 1)
                                cmpobs.P1 = psudorange;
                            else
                                cmpobs.C1 = psudorange;
                            if (codeindicator2 == 1)
                            {
                                cmpobs.P2 = psudorange2f;
                            }
                            else
                            {
                                cmpobs.P2 = psudorange2f;
                            }
                            cmpobslist.Add(cmpobs);
                        }
                        CmpOneObserv tempcmpobs = new CmpOneObserv();
                        GPStime CmpGpstime = new GPStime();
                        CmpGpstime.Week = 0;
                        // Fourteen seconds are added to the time tag, the fixed offset between
                        // BeiDou time and GPS time, before it becomes the epoch time.
                        CmpGpstime.Second = gpsTimeOfWeek1 / 1000.0 + 14;
                        tempcmpobs.Gpstime = CmpGpstime;
                        tempcmpobs.CmpObsevN = cmpobslist.ToArray();
                        tempcmpobs.obsnum = tempcmpobs.CmpObsevN.Length;

                        // Same replace-or-publish handling as 1004, applied to the Cmp part of the
                        // buffer.
                        if (Math.Abs(this.GnssEpoch.EpochTime.Second - tempcmpobs.Gpstime.Second) > 1e-9)
                        {
                            this.GnssEpoch.Clear();
                        }
                        if (multiplemessageindex1 == 1)
                        {
                            GnssEpoch.EpochTime = tempcmpobs.Gpstime.Clone();
                            GnssEpoch.Cmp = tempcmpobs;
                        }
                        else if (multiplemessageindex1 == 0)
                        {
                            GnssEpoch.EpochTime = tempcmpobs.Gpstime.Clone();
                            GnssEpoch.Cmp = tempcmpobs;
                            GNSSObservs.Add(GnssEpoch);
                            _bIs_1004Finished = true;
                            this.gnssobserv = GnssEpoch;
                            this.GnssEpoch = new EpochObserv();
                        }
                        break;
                    }
                    // Legacy GLONASS L1/L2 observations. After the frame header and message number
                    // come a 12-bit station id, a 27-bit millisecond-of-day time, the
                    // multiple-message bit, a 5-bit satellite count and 4 more bits, each consumed
                    // with its own curindex step.
                    case 1012://glonass obs of epoch
                    {
                        curindex = curindex + 24 + 12;
                        ulong skipID = GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        ulong glominute = GetBitUInt64(this._data, curindex, 27);
                        curindex += 27;
                        ulong glomultipleindex = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong svnumbers = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        ulong steeringindex = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong clocksteeringindex = GetBitUInt64(this._data, curindex, 3);
                        curindex += 3;
                        List<GlonassObsev> gloobslist = new List<GlonassObsev>();
                        gloobslist.Clear();

                        for (uint i = 0; i < svnumbers; i++)
                        {
                            // Each satellite block is 130 bits: a 6-bit slot number and 124 bits
                            // of data. Slot numbers 28 and above skip the 124 data bits so the
                            // next satellite stays aligned; for example, a block with prn 30 adds
                            // nothing to the list.
                            ulong prn = GetBitUInt64(this._data, curindex, 6);
                            curindex += 6;
                            if (prn < 28)
                            {
                                ulong codeindex1 = GetBitUInt64(this._data, curindex, 1);
                                curindex += 1;
                                // The 5-bit channel is sent with an offset of 7, so raw values
                                // 0..31 map to -7..24, and raw 8 means channel +1. That signed
                                // channel selects the wavelength used below.
                                ulong glochannel = GetBitUInt64(this._data, curindex, 5);
                                curindex += 5;
                                ulong psuedorange1 = GetBitUInt64(this._data, curindex, 25);
                                curindex += 25;
                                long phaserange1 = GetBitInt64(this._data, curindex, 20);
                                curindex += 20;
                                ulong lockindex1 = GetBitUInt64(this._data, curindex, 7);
                                curindex = curindex + 7;
                                ulong ambiguity = GetBitUInt64(this._data, curindex, 7);
                                curindex = curindex + 7;
                                // The GLONASS ambiguity unit is 599584.916 m, twice the 1004 unit.
                                // The L1 phase is the range plus the 20-bit phase difference,
                                // divided by the L1 wavelength of this channel.
                                double gropsuedorange1 = psuedorange1 * 0.02 + ambiguity * 599584.916;
                                double gropseudorange1 = psuedorange1 * 0.02 + ambiguity * 599584.916 + phaserange1 * 0.0005;
                                gropseudorange1 = gropseudorange1 / GetGloL1Wavelenth((int)glochannel - 7);
                                ulong cnr1 = GetBitUInt64(this._data, curindex, 8);
                                curindex = curindex + 8;
                                double cnrf1 = cnr1 * 0.25;
                                ulong codeingo2 = GetBitUInt64(this._data, curindex, 2);
                                curindex = curindex + 2;
                                long phaserange2 = GetBitInt64(this._data, curindex, 14);
                                curindex = curindex + 14;
                                long phaserangef2 = GetBitInt64(this._data, curindex, 20);
                                curindex = curindex + 20;
                                // L2 is built on the L1 base: the 14-bit code difference (0.02 m)
                                // gives the L2 code, and the 20-bit phase difference (0.0005 m),
                                // divided by the channel's L2 wavelength, gives the L2 phase.
                                double gropsuedorange2 = psuedorange1 * 0.02 + phaserange2 * 0.02 + ambiguity * 599584.916;
                                double gropseudorange2 = psuedorange1 * 0.02 + phaserangef2 * 0.0005 + ambiguity * 599584.916;
                                gropseudorange2 = gropseudorange2 / GetGloL2Wavelenth((int)glochannel - 7);
                                ulong lockindex2 = GetBitUInt64(this._data, curindex, 7);
                                curindex = curindex + 7;
                                ulong cnr2 = GetBitUInt64(this._data, curindex, 8);
                                curindex = curindex + 8;
                                double cnrf2 = cnr2 * 0.25;
                                // Marker values zero the affected frequency, as in 1004.
                                if (psuedorange1 == 524288 || phaserange1 == -524288)
                                {
                                    gropsuedorange1 = 0;
                                    gropseudorange1 = 0;
                                }
                                if (phaserange2 == -8192 || phaserangef2 == -524288)
                                {
                                    gropsuedorange2 = 0;
                                    gropseudorange2 = 0;
                                }
                                GlonassObsev gloobs = new GlonassObsev();

                                gloobs.Prn = (Int16)prn;
                                gloobs.channel = (Int16)((int)glochannel - 7);

                                gloobs.S1 = cnrf1;
                                gloobs.S2 = cnrf2;
                                gloobs.L1 = gropseudorange1;
                                gloobs.L2 = gropseudorange2;
                                gloobs.C1 = gropsuedorange1;
                                gloobs.P2 = gropsuedorange2;
                                gloobslist.Add(gloobs);
                            }
                            else
                            {
                                curindex += 124;
                            }
                        }
                        GloOneObserv tempgloobs = new GloOneObserv();
                        // tk is the 27-bit millisecond of day converted to seconds; 3600500
                        // becomes 3600.5.
                        tempgloobs.tk = glominute / 1000.0;

                        tempgloobs.GlonassObsevN = gloobslist.ToArray();
                        tempgloobs.obsnum = tempgloobs.GlonassObsevN.Length;
                        // The epoch time is estimated from CurrTime: adjday_glot adjusts that
                        // second of week using tk, and the week is then set to 0, as in the other
                        // observation times built here.
                        GPStime gpst = new GPStime();
                        gpst.Week = CurrTime.Week;
                        gpst.Second = CurrTime.Second;

                        RTKLIB_TOOLS.adjday_glot(ref gpst, tempgloobs.tk);
                        gpst.Week = 0;


                        if (Math.Abs(this.GnssEpoch.EpochTime.Second - gpst.Second) > 1e-9)
                        {
                            this.GnssEpoch.Clear();
                        }
                        // Flag 1 stores the GLONASS part in the buffer; flag 0 stores it and
                        // publishes the epoch. The buffer's EpochTime is not set in this case.
                        if (glomultipleindex == 1)
                        {
                            this.GnssEpoch.Glo = tempgloobs;
                        }
                        else if (glomultipleindex == 0)
                        {
                            this.GnssEpoch.Glo = tempgloobs;
                            GNSSObservs.Add(GnssEpoch);
                            _bIs_1004Finished = true;
                            this.gnssobserv = GnssEpoch;
                            this.GnssEpoch = new EpochObserv();
                        }
                        break;
                    }
                    // GPS ephemeris read at fixed bit offsets; curindex is first moved past the
                    // frame header and the 12-bit message number.
                    case 1019://GPS星历
                    {
                        curindex += 24;
                        curindex += 12;
                        ulong prn1 = GetBitUInt64(this._data, curindex, 6);
                        // adjgpsweek turns the 10-bit week field into the week that is used, and
                        // the result is also written to the shared GPSWeek.
                        ulong wn = adjgpsweek(GetBitUInt64(this._data, curindex + 6, 10));//周计数
                        GPSWeek = (int)wn;
                        ulong URA = GetBitUInt64(this._data, curindex + 16, 4);//卫星精度
                        ulong codeOnL2 = GetBitUInt64(this._data, curindex + 20, 2);//L2码
                        // Angles are sent in semicircles, so each one is multiplied by PI to give
                        // radians; the divisors are the power-of-two scale factors of each field.
                        double Idot = GetBitInt64(this._data, curindex + 22, 14) / Math.Pow(2, 43) * Math.PI;//轨道倾角变化率
                        ulong IODE = GetBitUInt64(this._data, curindex + 36, 8);//星历数据期数
                        // toc and toe are sent in 16-second units; a raw value of 2700 becomes
                        // 43200 s.
                        double toc = GetBitUInt64(this._data, curindex + 44, 16) * Math.Pow(2, 4);//钟差参考时间
                        double af2 = GetBitInt64(this._data, curindex + 60, 8) / Math.Pow(2, 55);//钟差二阶项
                        double af1 = GetBitInt64(this._data, curindex + 68, 16) / Math.Pow(2, 43);//钟差一阶项
                        double af0 = GetBitInt64(this._data, curindex + 84, 22) / Math.Pow(2, 31);//钟差零阶项
                        ulong iodc = GetBitUInt64(this._data, curindex + 106, 10);//时钟数据期数
                        double crs = GetBitInt64(this._data, curindex + 116, 16) / Math.Pow(2, 5);//轨道半径正弦调和
                        double n = GetBitInt64(this._data, curindex + 132, 16) / Math.Pow(2, 43) * Math.PI;//卫星星历平均角速度
                        double m0 = GetBitInt64(this._data, curindex + 148, 32) / Math.Pow(2, 31) * Math.PI;//初始平近点角
                        double cuc = GetBitInt64(this._data, curindex + 180, 16) / Math.Pow(2, 29);//昇交距角余弦调和
                        double e = GetBitUInt64(this._data, curindex + 196, 32) / Math.Pow(2, 33);//轨道偏心率
                        double cus = GetBitInt64(this._data, curindex + 228, 16) / Math.Pow(2, 29);//昇交距角正弦调和
                        double sqra = GetBitUInt64(this._data, curindex + 244, 32) / Math.Pow(2, 19);//长半轴的平方根
                        double toe = GetBitUInt64(this._data, curindex + 276, 16) * Math.Pow(2, 4);//星历参考时间
                        double cic = GetBitInt64(this._data, curindex + 292, 16) / Math.Pow(2, 29);//轨道倾角余弦调和
                        double omega0 = GetBitInt64(this._data, curindex + 308, 32) / Math.Pow(2, 31) * Math.PI;//周内整秒时的升交点经度
                        double cis = GetBitInt64(this._data, curindex + 340, 16) / Math.Pow(2, 29);//轨道倾角正弦调和
                        double i0 = GetBitInt64(this._data, curindex + 356, 32) / Math.Pow(2, 31) * Math.PI;//初始轨道倾角
                        double crcorbit = GetBitInt64(this._data, curindex + 388, 16) / Math.Pow(2, 5);//轨道半径余弦调和
                        double omega = GetBitInt64(this._data, curindex + 404, 32) / Math.Pow(2, 31) * Math.PI;//近地点幅角
                        double omegadot = GetBitInt64(this._data, curindex + 436, 24) / Math.Pow(2, 43) * Math.PI;//升交点赤经变化率
                        double tgd = GetBitInt64(this._data, curindex + 460, 8) / Math.Pow(2, 31);//群波延
                        ulong svhealth = GetBitUInt64(this._data, curindex + 468, 6);//卫星健康状态
                        ulong isL2codOnP = GetBitUInt64(this._data, curindex + 474, 1);//L2频道码
                        ulong fitInterval = GetBitUInt64(this._data, curindex + 475, 1);//拟合间隔

                        // Moves curindex 476 bits on, to the end of the 488-bit block measured
                        // from the start of the message number.
                        curindex = curindex + 488 - 12;
                        NavData temps = new NavData();
                        temps.ulPRN = prn1;
                        temps.dIdot = Idot;
                        temps.iIODE = (int)IODE;
                        temps.lToc = toc;
                        temps.lWeek = (long)wn;
                        temps.iL2 = (int)codeOnL2;
                        temps.dAf2 = af2;
                        temps.dAf1 = af1;
                        temps.dAf0 = af0;
                        temps.dIODC = iodc;
                        temps.dCrs = crs;
                        temps.dDlta_N = n;
                        temps.dM0 = m0;
                        temps.dCuc = cuc;
                        temps.dE = e;
                        temps.dCus = cus;
                        temps.dSqr_A = sqra;
                        temps.lToe = toe;
                        temps.dCic = cic;
                        temps.dOmega = omega0;
                        temps.dCis = cis;
                        temps.dI = i0;
                        temps.dCrc = crcorbit;
                        temps.dW = omega;
                        temps.dOmegaDot = omegadot;
                        temps.ulRefWeek = (ulong)temps.lWeek;
                        temps.dTGD = tgd;
                        // URA index to metres: indices 0..6 use 2^(1 + URA/2) and larger ones
                        // 2^(URA - 2), both rounded to 0.1. Examples: URA 0 gives 2.0, URA 3 gives
                        // 5.7 (2^2.5 = 5.657), URA 6 gives 16 and URA 7 gives 32.
                        if (URA <= 6)
                        {
                            temps.dSatPrec = Math.Round(Math.Pow(2, 1 + URA / 2.0) * 10) / 10.0;
                        }
                        else
                        {
                            temps.dSatPrec = Math.Round(Math.Pow(2, URA - 2.0) * 10) / 10.0;
                        }
                        temps.iSatHealth = (int)svhealth;
                        temps.iL2p = (int)isL2codOnP;
                        // The reference time combines the decoded week with toe.
                        temps.referenceTime = new GPStime((int)temps.ulRefWeek, temps.lToe);
                        // Fit interval flag 0 becomes 4, and flag 1 becomes 0.
                        if (fitInterval == 0)
                        {
                            temps.Fit_Interval = 4;
                        }
                        else if (fitInterval == 1)
                        {
                            temps.Fit_Interval = 0;
                        }
                        // Only records whose PRN field is below 33 are kept; the 6-bit field
                        // allows values up to 63.
                        if (temps.ulPRN < 33)
                        {
                            _bIs_GPSNavFinished = true;
                            GPSNavs.Add(temps);
                        }
                        break;
                    }
                    // GLONASS ephemeris. After the 12-bit message number come a 6-bit satellite
                    // slot, a 5-bit channel field and single-bit and 2-bit flags, followed by the
                    // frame time tk.
                    case 1020://GLONASS星历
                    {
                        curindex += 24;
                        curindex += 12;
                        ulong ff = GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        ulong currf = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        ulong lhealthFlag = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong lpfhealthFlag = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong lpfinterval = GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        // tk is sent as 5-bit hours, 6-bit minutes and a 1-bit half minute; 10 h,
                        // 15 min and the bit set give 36000 + 900 + 30 = 36930 s.
                        ulong cnt = (GetBitUInt64(this._data, curindex, 5) * 3600) + (GetBitUInt64(this._data, curindex + 5, 6) * 60) + (GetBitUInt64(this._data, curindex + 11, 1) * 30);
                        curindex += 12;
                        ulong bnFlag = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong p2Flag = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        // tb is a 7-bit count of 15-minute intervals of 900 s each; a raw 40 gives
                        // 36000 s.
                        ulong gamaTN = GetBitUInt64(this._data, curindex, 7) * 15 * 60;
                        curindex += 7;
                        // Each axis is read in wire order as a 24-bit field scaled by 2^-20, a
                        // 27-bit field scaled by 2^-11 and a 5-bit field scaled by 2^-30, all
                        // through GetSignBitInt64. They are stored as u/x/xls, v/y/yls and w/z/zls
                        // for the three axes.
                        double nxpos = GetSignBitInt64(this._data, curindex, 24) * Math.Pow(2, -20);
                        curindex += 24;
                        double nxvel = GetSignBitInt64(this._data, curindex, 27) * Math.Pow(2, -11);
                        curindex += 27;
                        double nxacc = GetSignBitInt64(this._data, curindex, 5) * Math.Pow(2, -30);
                        curindex += 5;

                        double nypos = GetSignBitInt64(this._data, curindex, 24) * Math.Pow(2, -20);
                        curindex += 24;
                        double nyvel = GetSignBitInt64(this._data, curindex, 27) * Math.Pow(2, -11);
                        curindex += 27;
                        double nyacc = GetSignBitInt64(this._data, curindex, 5) * Math.Pow(2, -30);
                        curindex += 5;
                        double nzpos = GetSignBitInt64(this._data, curindex, 24) * Math.Pow(2, -20);
                        curindex += 24;
                        double nzvel = GetSignBitInt64(this._data, curindex, 27) * Math.Pow(2, -11);
                        curindex += 27;
                        double nzacc = GetSignBitInt64(this._data, curindex, 5) * Math.Pow(2, -30);
                        curindex += 5;
                        // Fields that are not stored are still stepped over one by one, because
                        // every following offset depends on curindex.
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        // This 11-bit field scaled by 2^-40 is stored as GammaN; the 22-bit field
                        // further down, scaled by 2^-30, is stored as TauN with its sign flipped.
                        double Taun = GetSignBitInt64(this._data, curindex, 11) * Math.Pow(2, -40);
                        curindex += 11;
                        GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        double deltaTauN = GetSignBitInt64(this._data, curindex, 22) * Math.Pow(2, -30);
                        curindex += 22;
                        GetSignBitInt64(this._data, curindex, 5);
                        curindex += 5;
                        ulong RunDay = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        GetBitUInt64(this._data, curindex, 4);
                        curindex += 4;
                        ulong n4 = GetBitUInt64(this._data, curindex, 11);
                        curindex += 11;
                        GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        GetBitUInt64(this._data, curindex, 11);
                        curindex += 11;
                        GetSignBitInt64(this._data, curindex, 32);
                        curindex += 32;
                        // nt (5 bits) and n4 (11 bits, read above) set the reference date below.
                        // An nt of 0 leaves referenceTime at week 0, second 0.
                        long nt = GetBitInt64(this._data, curindex, 5);
                        curindex += 5;

                        double dt = GetSignBitInt64(this._data, curindex, 22);
                        curindex += 22;
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        GLONav gtemps = new GLONav();
                        gtemps.prn = (int)ff;
                        gtemps.Tb = gamaTN;
                        gtemps.TauN = -deltaTauN;
                        gtemps.GammaN = Taun;
                        gtemps.Tk = cnt;
                        gtemps.x = nxvel;
                        gtemps.u = nxpos;
                        gtemps.xls = nxacc;
                        gtemps.status = (int)bnFlag;
                        gtemps.y = nyvel;
                        gtemps.v = nypos;
                        gtemps.yls = nyacc;
                        // The channel gets the same -7 offset as in 1012 and is recorded for this
                        // slot in Channeldic, replacing any earlier entry for the slot.
                        gtemps.channel = (int)currf - 7;
                        Channeldic[gtemps.prn] = gtemps.channel;
                        gtemps.z = nzvel;
                        gtemps.w = nzpos;
                        gtemps.zls = nzacc;
                        gtemps.rundays = (int)RunDay;
                        gtemps.referenceTime = new GPStime(0, 0);
                        // Reference date: the base year is 1996 + 4 * (nt - 1). An n4 above 366
                        // moves one year on after taking off 366 days, and then each further 365
                        // days moves another year. Example: n4 800 gives 434 days and one year,
                        // then 69 days and a second year, so day 69 of the base year plus two. A
                        // remaining day count of 0 leaves referenceTime unset.
                        if (nt > 0)
                        {
                            int tyear = 1996 + (int)((nt - 1) * 4);
                            int ndays = (int)n4 > 366 ? (int)n4 - 366 : (int)n4;
                            if (n4 > 366)
                            {
                                tyear += 1;
                            }
                            if (ndays > 0)
                            {
                                while (ndays > 365)
                                {
                                    tyear += 1;
                                    ndays = ndays - 365;
                                }
                                DateTime dt1 = new DateTime(tyear, 1, 1, 0, 0, 0) + (new TimeSpan((ndays - 1), 0, 0, 0));
                                // The date is turned into a GPStime and shifted by tb minus 10800
                                // s; GLONASS time runs three hours ahead of UTC, and this offset
                                // removes those hours.
                                double diffsec = gtemps.Tb - 10800;
                                GPStime dt2 = new GPStime(dt1);
                                dt2 = dt2 + diffsec;
                                gtemps.referenceTime = dt2;
                            }
                        }
                        // Leap seconds come from GloSatellite.LeapSeconds, which the 1013 case
                        // sets, so the value depends on whether a 1013 was decoded earlier.
                        gtemps.leapseconds = (int)GloSatellite.LeapSeconds;
                        GLONavs.Add(gtemps);
                        _bIs_GLONavFinished = true;
                        break;
                    }
                    // Station reference point. After the 12-bit station id come a 6-bit field and
                    // four single bits, then three 38-bit signed coordinates in 0.0001 m units.
                    // The first coordinate is followed by two single bits and the second by two
                    // more bits.
                    case 1005://Stationd ARP
                    {
                        curindex = curindex + 24 + 12;
                        ulong StationD = GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        ulong ITRF = GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        ulong ReservedforITRF1 = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong ReservedforITRF2 = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong ReservedforITRF3 = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong ReservedforITRF4 = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        // 0.0001 m units; a raw value of 12345678 becomes 1234.5678.
                        double lon = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        curindex += 38;
                        ulong SingleReceiverOsci = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        curindex += 1;
                        double lat = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        curindex += 38;
                        GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        double height = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        // The three coordinates are appended as one triple to PosXYZList, in wire
                        // order.
                        PosXYZList.Add(new double[] { lon, lat, height });

                        _bIs_1005Finished = true;
                        break;
                    }
                    // Reads the same fields as 1005 up to the third coordinate and appends the
                    // same kind of triple to PosXYZList.
                    case 1006://Stationd ARP+haigth
                    {
                        curindex = curindex + 24 + 12;
                        ulong StationD = GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        ulong ITRF = GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        ulong ReservedforITRF1 = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong ReservedforITRF2 = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong ReservedforITRF3 = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong ReservedforITRF4 = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        double lon = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        curindex += 38;
                        ulong SingleReceiverOsci = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        curindex += 1;
                        double lat = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        curindex += 38;
                        curindex += 2;
                        double height = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        curindex += 38;
                        PosXYZList.Add(new double[] { lon, lat, height });

                        _bIs_1005Finished = true;
                        break;
                    }
                    // Reads two 12-bit station ids, a 6-bit field and three 38-bit coordinates at
                    // the 0.0001 m scale.
                    case 1032://physical reference station position
                    {
                        curindex = curindex + 24 + 12;
                        ulong nonPhysicalID = GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        ulong physicalID = GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        ulong ITRF = GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        double posx = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        curindex += 38;
                        double posy = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        curindex += 38;
                        double posz = GetBitInt64(this._data, curindex, 38) * 0.0001;
                        break;
                    }
                    // After the 12-bit id come a 1-bit alignment indicator, 3 reserved bits and a
                    // 4-bit mask of the bias values that follow.
                    case 1230://glonass code-phase bias
                    {
                        curindex = curindex + 24 + 12;
                        ulong idlen1230 = GetBitUInt64(this._data, curindex, 12);//基站的ID
                        curindex += 12;
                        ulong aligmentmode = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        curindex += 3;  //reserved bit
                        ulong isSigMask = GetBitUInt64(this._data, curindex, 4);
                        curindex += 4;
                        RTCMGloCodePhaseBias glocodephasebias = new RTCMGloCodePhaseBias();
                        glocodephasebias.RefID = (int)idlen1230;
                        glocodephasebias.Indicator = (int)aligmentmode;
                        
                        // Mask bits are tested from bit 0 upward, and each set bit consumes the
                        // next 16-bit signed bias, stored unscaled in the matching slot. Example:
                        // mask 0b0101 reads two biases into slots 0 and 2, while slots 1 and 3
                        // keep their defaults.
                        if ((isSigMask & 0x01) == 0x01)
                        {
                            long CPBias = GetBitInt64(this._data, curindex, 16);
                            curindex += 16;
                            glocodephasebias.SigMask[0] = 1;
                            glocodephasebias.CPBias[0] = CPBias;

                        }
                        if (((isSigMask & 0x02) >>1) == 0x01)
                        {
                            long CPBias = GetBitInt64(this._data, curindex, 16);
                            curindex += 16;
                            glocodephasebias.SigMask[1] = 1;
                            glocodephasebias.CPBias[1] = CPBias;

                        }
                        if (((isSigMask & 0x04) >> 2) == 0x01)
                        {
                            long CPBias = GetBitInt64(this._data, curindex, 16);
                            curindex += 16;
                            glocodephasebias.SigMask[2] = 1;
                            glocodephasebias.CPBias[2] = CPBias;

                        }
                        if (((isSigMask & 0x08) >> 3) == 0x01)
                        {
                            long CPBias = GetBitInt64(this._data, curindex, 16);
                            curindex += 16;
                            glocodephasebias.SigMask[3] = 1;
                            glocodephasebias.CPBias[3] = CPBias;

                        }
                        // The list is kept short: once a fourth entry is added, the two oldest are
                        // removed, leaving two. The descriptor and system parameter lists below
                        // are trimmed the same way.
                        GloCPBiasList.Add(glocodephasebias);
                        if (GloCPBiasList.Count > 3)
                        {
                            GloCPBiasList.RemoveRange(0, 2);
                        }

                        _bIs_1230Finished = true;
                        break;
                    }
                    // Five length-prefixed ASCII strings: the antenna descriptor, an 8-bit setup
                    // id, the antenna serial and three receiver strings. Each length is 8 bits, so
                    // at most 255 characters, which fits the 255-byte buffer.
                    case 1033://receiver descriptor
                    {
                        curindex = curindex + 24 + 12;
                        ulong idlen1033 = GetBitUInt64(this._data, curindex, 12);//基站的ID
                        curindex += 12;
                        // The buffer is reused for every string, and each string is cut at its own
                        // length, so bytes left from a longer earlier string are not included.
                        int idcont1033 = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        byte[] iddata1033 = new byte[255];
                        for (int count = 0; count < idcont1033; count++)
                        {
                            iddata1033[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string antennaDes1033 = Encoding.ASCII.GetString(iddata1033, 0, idcont1033);
                        ulong antennaSetupId = GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        int antennaSerialM = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        for (int count = 0; count < antennaSerialM; count++)
                        {
                            iddata1033[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string antennaSerialNumberStr = Encoding.ASCII.GetString(iddata1033, 0, antennaSerialM);
                        int CntNI = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        for (int count = 0; count < CntNI; count++)
                        {
                            iddata1033[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string CntNIstr = Encoding.ASCII.GetString(iddata1033, 0, CntNI);
                        int CntNJ = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        for (int count = 0; count < CntNJ; count++)
                        {
                            iddata1033[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string CntNJstr = Encoding.ASCII.GetString(iddata1033, 0, CntNJ);
                        int CntNK = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        for (int count = 0; count < CntNK; count++)
                        {
                            iddata1033[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string CntNKstr = Encoding.ASCII.GetString(iddata1033, 0, CntNK);
                        RTCMReceiverDescriptor temp1033 = new RTCMReceiverDescriptor();
                        temp1033.RefID = (int)idlen1033;
                        temp1033.AntDescriptorCntN = idcont1033;
                        temp1033.AntDescriptorStr = antennaDes1033;
                        temp1033.AntSetupId = (int)antennaSetupId;
                        temp1033.AntSerialM = antennaSerialM;
                        temp1033.AntSerialNumberStr = antennaSerialNumberStr;
                        temp1033.RecDescriptorCntNI = CntNI;
                        temp1033.RecTypeDescriptorStr = CntNIstr;
                        temp1033.RecDescriptorCntNJ = CntNJ;
                        temp1033.RecFirewareDescriptorStr = CntNJstr;
                        temp1033.RecDescriptorCntNK = CntNK;
                        temp1033.RecSerialNumstr = CntNKstr;
                        ReciverDescriptorList.Add(temp1033);
                        if (ReciverDescriptorList.Count > 3)
                        {
                            ReciverDescriptorList.RemoveRange(0, 2);
                        }
                        _bIs_1033Finished = true;
                        break;
                    }
                    // Antenna descriptor string and setup id only; the records go to
                    // AntennaDescriptor1007List with the same trimming.
                    case 1007://antenna descriptor
                    {
                        curindex = curindex + 24 + 12;
                        ulong idlen1007 = GetBitUInt64(this._data, curindex, 12);//基站的ID
                        curindex += 12;
                        int idcont1007 = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        byte[] iddata1007 = new byte[255];
                        for (int count = 0; count < idcont1007; count++)
                        {
                            iddata1007[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string antennaDes1007 = Encoding.ASCII.GetString(iddata1007, 0, idcont1007);
                        ulong antennaSetupId = GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        RTCMAntennaDescriptor temp1007 = new RTCMAntennaDescriptor();
                        temp1007.RefID = (int)idlen1007;
                        temp1007.AntDescriptorCntN = idcont1007;
                        temp1007.AntDescriptorStr = antennaDes1007;
                        temp1007.AntSetupId = (int)antennaSetupId;
                        AntennaDescriptor1007List.Add(temp1007);
                        if (AntennaDescriptor1007List.Count > 3)
                        {
                            AntennaDescriptor1007List.RemoveRange(0, 2);
                        }
                        _bIs_1007Finished = true;
                        break;
                    }
                    // Like 1007, plus the antenna serial string, whose count and text go into
                    // AntSerialM and AntSerialNumberStr; the record joins AntennaDescriptorList.
                    case 1008://antenna descriptor and serial number
                    {
                        curindex = curindex + 24 + 12;
                        ulong idlen1008 = GetBitUInt64(this._data, curindex, 12);//基站的ID
                        curindex += 12;
                        int idcont1008 = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        byte[] iddata1008 = new byte[255];
                        for (int count = 0; count < idcont1008; count++)
                        {
                            iddata1008[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string antennaDes1008 = Encoding.ASCII.GetString(iddata1008, 0, idcont1008);
                        ulong antennaSetupId = GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        int CntNI = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        for (int count = 0; count < CntNI; count++)
                        {
                            iddata1008[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string CntNIstr = Encoding.ASCII.GetString(iddata1008, 0, CntNI);
                        RTCMAntennaDescriptor temp1008 = new RTCMAntennaDescriptor();
                        temp1008.RefID = (int)idlen1008;
                        temp1008.AntDescriptorCntN = idcont1008;
                        temp1008.AntDescriptorStr = antennaDes1008;
                        temp1008.AntSetupId = (int)antennaSetupId;
                        temp1008.AntSerialM = CntNI;
                        temp1008.AntSerialNumberStr = CntNIstr;
                        AntennaDescriptorList.Add(temp1008);
                        if (AntennaDescriptorList.Count > 3)
                        {
                            AntennaDescriptorList.RemoveRange(0, 2);
                        }
                        _bIs_1008Finished = true;
                        break;
                    }
                    // After the id come a 16-bit MJD, 17-bit seconds of day, a 5-bit count of
                    // extra records and 8-bit leap seconds.
                    case 1013://system parameters
                    {
                        curindex = curindex + 24 + 12;
                        ulong idlen1013 = GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        ulong mjd = GetBitUInt64(this._data, curindex, 16);
                        curindex += 16;
                        ulong secondofday = GetBitUInt64(this._data, curindex, 17);
                        curindex += 17;
                        int extrecordcnt = (int)GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        ulong leapseconds = GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        // The leap seconds are written to the shared GloSatellite.LeapSeconds,
                        // which the 1020 reference time and the 4095 GLONASS time tag later read.
                        GloSatellite.LeapSeconds = leapseconds;
                        // Each extra record is 29 bits (12 + 1 + 16) and is stepped over field by
                        // field.
                        for (int count = 0; count < extrecordcnt; count++)
                        {
                            GetBitUInt64(this._data, curindex, 12);
                            curindex += 12;
                            GetBitUInt64(this._data, curindex, 1);
                            curindex += 1;
                            GetBitUInt64(this._data, curindex, 16);
                            curindex += 16;
                        }
                        RTCMSystemParam stemp1013 = new RTCMSystemParam();
                        stemp1013.RefID = (int)idlen1013;
                        stemp1013.MJD = (int)mjd;
                        stemp1013.SecOfDayUtc = (int)secondofday;
                        stemp1013.LeapSeconds = (int)leapseconds;
                        RTCMSystemParamList.Add(stemp1013);
                        if (RTCMSystemParamList.Count > 3)
                        {
                            RTCMSystemParamList.RemoveRange(0, 2);
                        }
                        _bIs_1013Finished = true;
                        break;
                    }
                    // Two names come first, each a 5-bit length (0..31) followed by that many
                    // bytes, decoded with Encoding.Default; the fixed-width parameters after them
                    // are walked in wire order.
                    case 1021://helmert transformation parameters
                    {
                        curindex = curindex + 24 + 12;
                        ulong sourceNameCount = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        // The array is sized from the 5-bit count, so an empty name gives a
                        // zero-length array and an empty string.
                        byte[] namedata = new byte[sourceNameCount];
                        for (ulong count = 0; count < sourceNameCount; count++)
                        {
                            namedata[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string sourceName = Encoding.Default.GetString(namedata);
                        ulong targetNameCount = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        namedata = new byte[targetNameCount];
                        for (ulong count = 0; count < targetNameCount; count++)
                        {
                            namedata[count] = (byte)GetBitUInt64(this._data, curindex, 8);
                            curindex += 8;
                        }
                        string targetName = Encoding.Default.GetString(namedata);
                        GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        GetBitUInt64(this._data, curindex, 10);
                        curindex += 10;
                        GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        GetBitUInt64(this._data, curindex, 4);
                        curindex += 4;
                        GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        GetBitInt64(this._data, curindex, 19);
                        curindex += 19;
                        GetBitInt64(this._data, curindex, 20);
                        curindex += 20;
                        GetBitUInt64(this._data, curindex, 14);
                        curindex += 14;
                        GetBitUInt64(this._data, curindex, 14);
                        curindex += 14;
                        GetBitInt64(this._data, curindex, 23);
                        curindex += 23;
                        GetBitInt64(this._data, curindex, 23);
                        curindex += 23;
                        GetBitInt64(this._data, curindex, 23);
                        curindex += 23;
                        GetBitInt64(this._data, curindex, 32);
                        curindex += 32;
                        GetBitInt64(this._data, curindex, 32);
                        curindex += 32;
                        GetBitInt64(this._data, curindex, 32);
                        curindex += 32;
                        GetBitInt64(this._data, curindex, 25);
                        curindex += 25;
                        GetBitUInt64(this._data, curindex, 24);
                        curindex += 24;
                        GetBitUInt64(this._data, curindex, 25);
                        curindex += 25;
                        GetBitUInt64(this._data, curindex, 24);
                        curindex += 24;
                        GetBitUInt64(this._data, curindex, 25);
                        curindex += 25;
                        GetBitUInt64(this._data, curindex, 3);
                        curindex += 3;
                        GetBitUInt64(this._data, curindex, 3);
                        curindex += 3;
                        break;
                    }
                    // After the header part, the body holds 16 groups of three 9-bit signed
                    // values, walked in the loop below.
                    case 1023://residuals, ellipsoidal grid
                    {
                        curindex = curindex + 24 + 12;
                        GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        GetBitInt64(this._data, curindex, 21);
                        curindex += 21;
                        GetBitInt64(this._data, curindex, 22);
                        curindex += 22;
                        GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        GetBitInt64(this._data, curindex, 8);
                        curindex += 8;
                        GetBitInt64(this._data, curindex, 8);
                        curindex += 8;
                        GetBitInt64(this._data, curindex, 15);
                        curindex += 15;
                        // 16 groups of 27 bits each, 432 bits in all.
                        for (int count = 0; count < 16; count++)
                        {
                            GetBitInt64(this._data, curindex, 9);
                            curindex += 9;
                            GetBitInt64(this._data, curindex, 9);
                            curindex += 9;
                            GetBitInt64(this._data, curindex, 9);
                            curindex += 9;
                        }
                        GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        GetBitUInt64(this._data, curindex, 3);
                        curindex += 3;
                        GetBitUInt64(this._data, curindex, 3);
                        curindex += 3;
                        GetBitUInt64(this._data, curindex, 16);
                        curindex += 16;
                        break;
                    }
                    // Same shape as 1023, with 25/26-bit and 10-bit fields in the header part.
                    case 1024://residuals, plane grid
                    {
                        curindex = curindex + 24 + 12;
                        GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        GetBitInt64(this._data, curindex, 25);
                        curindex += 25;
                        GetBitUInt64(this._data, curindex, 26);
                        curindex += 26;
                        GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;
                        GetBitInt64(this._data, curindex, 10);
                        curindex += 10;
                        GetBitInt64(this._data, curindex, 10);
                        curindex += 10;
                        GetBitInt64(this._data, curindex, 15);
                        curindex += 15;
                        for (int count = 0; count < 16; count++)
                        {
                            GetBitInt64(this._data, curindex, 9);
                            curindex += 9;
                            GetBitInt64(this._data, curindex, 9);
                            curindex += 9;
                            GetBitInt64(this._data, curindex, 9);
                            curindex += 9;
                        }
                        GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        GetBitUInt64(this._data, curindex, 3);
                        curindex += 3;
                        GetBitUInt64(this._data, curindex, 3);
                        curindex += 3;
                        GetBitUInt64(this._data, curindex, 16);
                        curindex += 16;
                        break;
                    }
                    case 1025://projection parameters
                    {
                        curindex = curindex + 24 + 12;
                        GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        GetBitUInt64(this._data, curindex, 34);
                        curindex += 34;
                        GetBitUInt64(this._data, curindex, 35);
                        curindex += 35;
                        GetBitUInt64(this._data, curindex, 30);
                        GetBitUInt64(this._data, curindex, 30);
                        curindex += 30;
                        GetBitUInt64(this._data, curindex, 36);
                        curindex += 36;
                        GetBitInt64(this._data, curindex, 35);
                        curindex += 35;
                        break;
                    }
                    // Galileo F/NAV ephemeris. 1024 is added to the 12-bit week to place it on the
                    // GPS week count, and the result is also written to the GPSWeek of
                    // VelbevanHRCDecoder.
                    case 1045://galileo F/NAV 星历
                    {
                        curindex = curindex + 24 + 12;
                        ulong prn = GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        ulong wnGal = GetBitUInt64(this._data, curindex, 12) + 1024;
                        curindex += 12;
                        VelbevanHRCDecoder.GPSWeek = (int)wnGal;
                        ulong iode = GetBitUInt64(this._data, curindex, 10);
                        curindex += 10;
                        ulong sisa = GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        double Idot = GetBitInt64(this._data, curindex, 14) / Math.Pow(2, 43) * Math.PI;
                        curindex += 14;
                        // toc and toe come in 60-second units; a raw 720 gives 43200 s.
                        double toc1045 = GetBitUInt64(this._data, curindex, 14) * 60.0;
                        curindex += 14;
                        double af2gal = GetBitInt64(this._data, curindex, 6) / Math.Pow(2, 59);
                        curindex += 6;
                        double af1gal = GetBitInt64(this._data, curindex, 21) / Math.Pow(2, 46);
                        curindex += 21;
                        double af0gal = GetBitInt64(this._data, curindex, 31) / Math.Pow(2, 34);
                        curindex += 31;
                        double crs = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 5);
                        curindex += 16;
                        double n = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 43) * Math.PI;
                        curindex += 16;
                        double m0 = GetBitInt64(this._data, curindex, 32) / Math.Pow(2, 31) * Math.PI;
                        curindex += 32;
                        double cuc = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 29);
                        curindex += 16;
                        double e = GetBitUInt64(this._data, curindex, 32) / Math.Pow(2, 33);
                        curindex += 32;
                        double cus = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 29);
                        curindex += 16;
                        double sqra = GetBitUInt64(this._data, curindex, 32) / Math.Pow(2, 19);
                        curindex += 32;
                        double toe1045 = GetBitUInt64(this._data, curindex, 14) * 60.0;
                        curindex += 14;
                        double cic = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 29);
                        curindex += 16;
                        double omega = GetBitInt64(this._data, curindex, 32) / Math.Pow(2, 31) * Math.PI;
                        curindex += 32;
                        double cis = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 29);
                        curindex += 16;
                        double i0 = GetBitInt64(this._data, curindex, 32) / Math.Pow(2, 31) * Math.PI;
                        curindex += 32;
                        double crcorbit = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 5);
                        curindex += 16;
                        double w = GetBitInt64(this._data, curindex, 32) / Math.Pow(2, 31) * Math.PI;
                        curindex += 32;
                        double OmegaDot = GetBitInt64(this._data, curindex, 24) / Math.Pow(2, 43) * Math.PI;
                        curindex += 24;
                        double bgdinfo = GetBitInt64(this._data, curindex, 10) / Math.Pow(2, 32);
                        curindex += 10;
                        // Packs the 2-bit field into bits 4..5 and the 1-bit field into bit 3;
                        // values 2 and 1 give 32 + 8 = 40. The packed value becomes iSatHealth.
                        ulong datasource = (GetBitUInt64(this._data, curindex, 2) << 4) + (GetBitUInt64(this._data, curindex + 2, 1) << 3);
                        curindex += 3;
                        GALNav gatemp = new GALNav();
                        gatemp.ulPRN = prn;
                        // SISA index to metres in four linear bands: 0..49 in 0.01 m steps (30
                        // gives 0.30), 50..74 from 0.5 m in 0.02 m steps (60 gives 0.70), 75..99
                        // from 1 m in 0.04 m steps (80 gives 1.20), and 100..125 from 2 m in 0.16
                        // m steps (110 gives 3.60). Anything above 125 gives -1.
                        if (sisa <= 49)
                        {
                            gatemp.dSatPrec = sisa * 0.01;
                        }
                        else if (sisa <= 74)
                        {
                            gatemp.dSatPrec = 0.5 + (sisa - 50) * 0.02;
                        }
                        else if (sisa <= 99)
                        {
                            gatemp.dSatPrec = 1 + (sisa - 75) * 0.04;
                        }
                        else if (sisa <= 125)
                        {
                            gatemp.dSatPrec = 2 + (sisa - 100) * 0.16;
                        }
                        else
                        {
                            gatemp.dSatPrec = -1;
                        }
                        gatemp.iSatHealth = (int)datasource;
                        gatemp.dIdot = Idot;
                        gatemp.iIODE = (int)iode;
                        gatemp.lToc = toc1045;
                        gatemp.lWeek = (long)wnGal;
                        gatemp.dAf2 = af2gal;
                        gatemp.dAf1 = af1gal;
                        gatemp.dAf0 = af0gal;
                        gatemp.dCrs = crs;
                        gatemp.dDlta_N = n;
                        gatemp.dM0 = m0;
                        gatemp.dCuc = cuc;
                        gatemp.dE = e;
                        gatemp.dCus = cus;
                        gatemp.dSqr_A = sqra;
                        gatemp.lToe = toe1045;
                        gatemp.dCic = cic;
                        gatemp.dOmega = omega;
                        gatemp.dCis = cis;
                        gatemp.dI = i0;
                        gatemp.dCrc = crcorbit;
                        gatemp.dW = w;
                        gatemp.dOmegaDot = OmegaDot;
                        // dataSource is set to 0x102 only when the packed value is 0; otherwise it
                        // keeps the GALNav default.
                        if (datasource == 0)
                        {
                            gatemp.dataSource = 0x102;
                        }
                        gatemp.ulRefWeek = (ulong)gatemp.lWeek;
                        gatemp.dTGD[0] = bgdinfo;
                        gatemp.referenceTime = new GPStime((int)gatemp.ulRefWeek, gatemp.lToe);
                        _bIs_GALNavFinished = true;
                        GALNavs.Add(gatemp);
                        break;
                    }
                    // Galileo I/NAV ephemeris, with the same field sequence and scales as 1045 up
                    // to the first 10-bit group delay, followed by a second delay and two 3-bit
                    // status groups.
                    case 1046://galileo I/NAV 星历
                    {
                        curindex = curindex + 24 + 12;
                        ulong prn = GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        ulong wnGal = GetBitUInt64(this._data, curindex, 12) + 1024;
                        curindex += 12;
                        VelbevanHRCDecoder.GPSWeek = (int)wnGal;
                        ulong iode = GetBitUInt64(this._data, curindex, 10);
                        curindex += 10;
                        ulong sisa = GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        double Idot = GetBitInt64(this._data, curindex, 14) / Math.Pow(2, 43) * Math.PI;
                        curindex += 14;
                        double toc1046 = GetBitUInt64(this._data, curindex, 14) * 60.0;
                        curindex += 14;
                        double af2gal = GetBitInt64(this._data, curindex, 6) / Math.Pow(2, 59);
                        curindex += 6;
                        double af1gal = GetBitInt64(this._data, curindex, 21) / Math.Pow(2, 46);
                        curindex += 21;
                        double af0gal = GetBitInt64(this._data, curindex, 31) / Math.Pow(2, 34);
                        curindex += 31;
                        double crs = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 5);
                        curindex += 16;
                        double n = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 43) * Math.PI;
                        curindex += 16;
                        double m0 = GetBitInt64(this._data, curindex, 32) / Math.Pow(2, 31) * Math.PI;
                        curindex += 32;
                        double cuc = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 29);
                        curindex += 16;
                        double e = GetBitUInt64(this._data, curindex, 32) / Math.Pow(2, 33);
                        curindex += 32;
                        double cus = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 29);
                        curindex += 16;
                        double sqra = GetBitUInt64(this._data, curindex, 32) / Math.Pow(2, 19);
                        curindex += 32;
                        double toe1046 = GetBitUInt64(this._data, curindex, 14) * 60.0;
                        curindex += 14;
                        double cic = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 29);
                        curindex += 16;
                        double omega = GetBitInt64(this._data, curindex, 32) / Math.Pow(2, 31) * Math.PI;
                        curindex += 32;
                        double cis = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 29);
                        curindex += 16;
                        double i0 = GetBitInt64(this._data, curindex, 32) / Math.Pow(2, 31) * Math.PI;
                        curindex += 32;
                        double crcorbit = GetBitInt64(this._data, curindex, 16) / Math.Pow(2, 5);
                        curindex += 16;
                        double w = GetBitInt64(this._data, curindex, 32) / Math.Pow(2, 31) * Math.PI;
                        curindex += 32;
                        double OmegaDot = GetBitInt64(this._data, curindex, 24) / Math.Pow(2, 43) * Math.PI;
                        curindex += 24;
                        double bgdinfo = GetBitInt64(this._data, curindex, 10) / Math.Pow(2, 32);
                        curindex += 10;
                        double e5aInfo = GetBitInt64(this._data, curindex, 10) / Math.Pow(2, 32);
                        curindex += 10;
                        // Each status group combines a 2-bit field shifted left by one with a
                        // 1-bit field, giving 0..7; values 2 and 1 give 5.
                        ulong e1health = (GetBitUInt64(this._data, curindex, 2) << 1) + GetBitUInt64(this._data, curindex + 2, 1);
                        curindex += 3;
                        ulong e5b = (GetBitUInt64(this._data, curindex, 2) << 1) + GetBitUInt64(this._data, curindex + 2, 1);
                        curindex += 3;
                        GALNav gatemp = new GALNav();
                        gatemp.ulPRN = prn;
                        if (sisa <= 49)
                        {
                            gatemp.dSatPrec = sisa * 0.01;
                        }
                        else if (sisa <= 74)
                        {
                            gatemp.dSatPrec = 0.5 + (sisa - 50) * 0.02;
                        }
                        else if (sisa <= 99)
                        {
                            gatemp.dSatPrec = 1 + (sisa - 75) * 0.04;
                        }
                        else if (sisa <= 125)
                        {
                            gatemp.dSatPrec = 2 + (sisa - 100) * 0.16;
                        }
                        else
                        {
                            gatemp.dSatPrec = -1;
                        }
                        // iSatHealth is 0 when either group is 0, and otherwise takes the first
                        // group's value.
                        if (e1health == 0 || e5b == 0)
                        {
                            gatemp.iSatHealth = 0;
                        }
                        else
                        {
                            gatemp.iSatHealth = (int)e1health;
                        }
                        gatemp.dIdot = Idot;
                        gatemp.iIODE = (int)iode;
                        gatemp.lToc = toc1046;
                        gatemp.lWeek = (long)wnGal;
                        gatemp.dAf2 = af2gal;
                        gatemp.dAf1 = af1gal;
                        gatemp.dAf0 = af0gal;
                        gatemp.dCrs = crs;
                        gatemp.dDlta_N = n;
                        gatemp.dM0 = m0;
                        gatemp.dCuc = cuc;
                        gatemp.dE = e;
                        gatemp.dCus = cus;
                        gatemp.dSqr_A = sqra;
                        gatemp.lToe = toe1046;
                        gatemp.dCic = cic;
                        gatemp.dOmega = omega;
                        gatemp.dCis = cis;
                        gatemp.dI = i0;
                        gatemp.dCrc = crcorbit;
                        gatemp.dW = w;
                        gatemp.dOmegaDot = OmegaDot;
                        gatemp.ulRefWeek = (ulong)gatemp.lWeek;
                        gatemp.dTGD[0] = bgdinfo;
                        gatemp.dTGD[1] = e5aInfo;
                        // dataSource is chosen by which groups are zero: 0x205 when both are,
                        // 0x204 when only the first is, and 0x201 when only the second is. When
                        // neither is zero, the default stays.
                        if (e1health == 0 && e5b == 0)
                        {
                            gatemp.dataSource = 0x205;
                        }
                        else if (e1health == 0)
                        {
                            gatemp.dataSource = 0x204;
                        }
                        else if (e5b == 0)
                        {
                            gatemp.dataSource = 0x201;
                        }
                        gatemp.referenceTime = new GPStime((int)gatemp.ulRefWeek, gatemp.lToe);
                        _bIs_GALNavFinished = true;
                        GALNavs.Add(gatemp);
                        break;
                    }
                    // BeiDou ephemeris read at the same offsets and scales as 1019. 1356 is added
                    // to the 10-bit week to place it on the GPS week count, and the result is
                    // stored in GPSWeek.
                    case 1047://beidou星历
                    {
                        curindex = curindex + 24 + 12;
                        ulong cmpprn = GetBitUInt64(this._data, curindex, 6);
                        ulong cmpwn = GetBitUInt64(this._data, curindex + 6, 10) + 1356;//周计数
                        GPSWeek = (int)cmpwn;
                        double cmpidot = GetBitInt64(this._data, curindex + 22, 14) / Math.Pow(2, 43) * Math.PI;//轨道倾角变化率
                        ulong cmpiode = GetBitUInt64(this._data, curindex + 36, 8);
                        double cmptoc = GetBitUInt64(this._data, curindex + 44, 16) * Math.Pow(2, 4);//钟差参考时间
                        double cmpaf2 = GetBitInt64(this._data, curindex + 60, 8) / Math.Pow(2, 55);//钟差二阶项
                        double cmpaf1 = GetBitInt64(this._data, curindex + 68, 16) / Math.Pow(2, 43);//钟差一阶项
                        double cmpaf0 = GetBitInt64(this._data, curindex + 84, 22) / Math.Pow(2, 31);//钟差零阶项
                        ulong cmpiodc = GetBitUInt64(this._data, curindex + 106, 10);
                        double cmprs = GetBitInt64(this._data, curindex + 116, 16) / Math.Pow(2, 5);//轨道半径正弦调和
                        double cmpdeltan = GetBitInt64(this._data, curindex + 132, 16) / Math.Pow(2, 43) * Math.PI;//卫星星历平均角速度
                        double cmpM0 = GetBitInt64(this._data, curindex + 148, 32) / Math.Pow(2, 31) * Math.PI;//初始平近点角
                        double cmpCuc = GetBitInt64(this._data, curindex + 180, 16) / Math.Pow(2, 29);//昇交距角余弦调和
                        double cmpe = GetBitUInt64(this._data, curindex + 196, 32) / Math.Pow(2, 33);//轨道偏心率
                        double cmpCus = GetBitInt64(this._data, curindex + 228, 16) / Math.Pow(2, 29);//昇交距角正弦调和
                        double cmpsqra = GetBitUInt64(this._data, curindex + 244, 32) / Math.Pow(2, 19);//长半轴的平方根
                        double cmptoe = GetBitUInt64(this._data, curindex + 276, 16) * Math.Pow(2, 4);//星历参考时间
                        double cmpCic = GetBitInt64(this._data, curindex + 292, 16) / Math.Pow(2, 29);//轨道倾角余弦调和
                        double cmpOmega = GetBitInt64(this._data, curindex + 308, 32) / Math.Pow(2, 31) * Math.PI;//周内整秒时的升交点经度
                        double cmpCis = GetBitInt64(this._data, curindex + 340, 16) / Math.Pow(2, 29);//轨道倾角正弦调和
                        double cmpi0 = GetBitInt64(this._data, curindex + 356, 32) / Math.Pow(2, 31) * Math.PI;//初始轨道倾角
                        double cmpCrc = GetBitInt64(this._data, curindex + 388, 16) / Math.Pow(2, 5);//轨道半径余弦调和
                        double cmpw = GetBitInt64(this._data, curindex + 404, 32) / Math.Pow(2, 31) * Math.PI;//近地点幅角
                        double cmpomegadot = GetBitInt64(this._data, curindex + 436, 24) / Math.Pow(2, 43) * Math.PI;//升交点赤经变化率
                        double cmpTGD1 = GetBitInt64(this._data, curindex + 460, 8) / Math.Pow(2, 31);
                        ulong cmpsatelliteh1 = GetBitUInt64(this._data, curindex + 468, 6);//卫星健康状态
                        // Moves curindex to the end of the 488-bit block, as in 1019.
                        curindex = curindex + 488 - 12;
                        CMPNav ctemps = new CMPNav();
                        ctemps.ulPRN = cmpprn;
                        ctemps.iSatHealth = (int)cmpsatelliteh1;//卫星健康
                        ctemps.dIdot = cmpidot;
                        ctemps.iIODE = (int)cmpiode;
                        ctemps.lToc = cmptoc;
                        ctemps.lWeek = (long)cmpwn;
                        ctemps.dAf2 = cmpaf2;
                        ctemps.dAf1 = cmpaf1;
                        ctemps.dAf0 = cmpaf0;
                        ctemps.dIODC = cmpiodc;
                        ctemps.dCrs = cmprs;
                        ctemps.dDlta_N = cmpdeltan;
                        ctemps.dM0 = cmpM0;
                        ctemps.dCuc = cmpCuc;
                        ctemps.dE = cmpe;
                        ctemps.dCus = cmpCus;
                        ctemps.dSqr_A = cmpsqra;
                        ctemps.lToe = cmptoe;
                        ctemps.dCic = cmpCic;
                        ctemps.dOmega = cmpOmega;
                        ctemps.dCis = cmpCis;
                        ctemps.dI = cmpi0;
                        ctemps.dCrc = cmpCrc;
                        ctemps.dW = cmpw;
                        ctemps.dOmegaDot = cmpomegadot;
                        ctemps.ulRefWeek = (ulong)ctemps.lWeek;
                        ctemps.dTGD = cmpTGD1;
                        ctemps.referenceTime = new GPStime((int)ctemps.ulRefWeek, ctemps.lToe);
                        _bIs_BDSNavFinished = true;
                        CMPNavs.Add(ctemps);
                        break;
                    }
                    // QZSS ephemeris. Its field order differs from 1019: a 4-bit PRN comes first,
                    // toc comes before the orbit terms, and the week and health come near the end,
                    // so every offset here is specific to this layout.
                    case 1044://qzss星历
                    {
                        curindex = curindex + 24 + 12;
                        ulong qzsprn = GetBitUInt64(this._data, curindex, 4);
                        double toc = GetBitUInt64(this._data, curindex + 4, 16) * Math.Pow(2, 4);//钟差参考时间
                        double af2 = GetBitInt64(this._data, curindex + 20, 8) / Math.Pow(2, 55);//钟差二阶项
                        double af1 = GetBitInt64(this._data, curindex + 28, 16) / Math.Pow(2, 43);//钟差一阶项
                        double af0 = GetBitInt64(this._data, curindex + 44, 22) / Math.Pow(2, 31);//钟差零阶项
                        ulong iode = GetBitUInt64(this._data, curindex + 66, 8);
                        double crs = GetBitInt64(this._data, curindex + 74, 16) / Math.Pow(2, 5);//轨道半径正弦调和
                        double n = GetBitInt64(this._data, curindex + 90, 16) / Math.Pow(2, 43) * Math.PI;//卫星星历平均角速度
                        double m0 = GetBitInt64(this._data, curindex + 106, 32) / Math.Pow(2, 31) * Math.PI;//初始平近点角
                        double cuc = GetBitInt64(this._data, curindex + 138, 16) / Math.Pow(2, 29);//昇交距角余弦调和
                        double e = GetBitUInt64(this._data, curindex + 154, 32) / Math.Pow(2, 33);//轨道偏心率
                        double cus = GetBitInt64(this._data, curindex + 186, 16) / Math.Pow(2, 29);//昇交距角正弦调和
                        double sqra = GetBitUInt64(this._data, curindex + 202, 32) / Math.Pow(2, 19);//长半轴的平方根
                        double toe = GetBitUInt64(this._data, curindex + 234, 16) * Math.Pow(2, 4);//星历参考时间
                        double cic = GetBitInt64(this._data, curindex + 250, 16) / Math.Pow(2, 29);//轨道倾角余弦调和
                        double omega0 = GetBitInt64(this._data, curindex + 266, 32) / Math.Pow(2, 31) * Math.PI;//周内整秒时的升交点经度
                        double cis = GetBitInt64(this._data, curindex + 298, 16) / Math.Pow(2, 29);//轨道倾角正弦调和
                        double i0 = GetBitInt64(this._data, curindex + 314, 32) / Math.Pow(2, 31) * Math.PI;//初始轨道倾角
                        double crcorbit = GetBitInt64(this._data, curindex + 346, 16) / Math.Pow(2, 5);//轨道半径余弦调和
                        double omega = GetBitInt64(this._data, curindex + 362, 32) / Math.Pow(2, 31) * Math.PI;//近地点幅角
                        double omegadot = GetBitInt64(this._data, curindex + 394, 24) / Math.Pow(2, 43) * Math.PI;//升交点赤经变化率
                        double Idot = GetBitInt64(this._data, curindex + 418, 14) / Math.Pow(2, 43) * Math.PI;//轨道倾角变化率
                        ulong codeOnL2 = GetBitUInt64(this._data, curindex + 432, 2);
                        ulong wn = adjgpsweek(GetBitUInt64(this._data, curindex + 434, 10));//周计数
                        GPSWeek = (int)wn;
                        ulong svhealth = GetBitUInt64(this._data, curindex + 448, 6);//卫星健康状态
                        double tgd = GetBitInt64(this._data, curindex + 454, 8) / Math.Pow(2, 31);//群波延
                        ulong iodc = GetBitUInt64(this._data, curindex + 462, 10);
                        ulong fitInterval = GetBitUInt64(this._data, curindex + 472, 1);//拟合间隔
                        curindex = curindex + 485 - 12;
                        NavData qtemps = new NavData();
                        qtemps.ulPRN = qzsprn;
                        qtemps.dIdot = Idot;
                        qtemps.iIODE = (int)iode;
                        qtemps.lToc = toc;
                        qtemps.lWeek = (long)wn;
                        qtemps.dAf2 = af2;
                        qtemps.dAf1 = af1;
                        qtemps.dAf0 = af0;
                        qtemps.dIODC = iodc;
                        qtemps.dCrs = crs;
                        qtemps.dDlta_N = n;
                        qtemps.dM0 = m0;
                        qtemps.dCuc = cuc;
                        qtemps.dE = e;
                        qtemps.dCus = cus;
                        qtemps.dSqr_A = sqra;
                        qtemps.lToe = toe;
                        qtemps.dCic = cic;
                        qtemps.dOmega = omega0;
                        qtemps.dCis = cis;
                        qtemps.dI = i0;
                        qtemps.dCrc = crcorbit;
                        qtemps.dW = omega;
                        qtemps.dOmegaDot = omegadot;
                        qtemps.ulRefWeek = (ulong)qtemps.lWeek;
                        qtemps.dTGD = tgd;
                        qtemps.iSatHealth = (int)svhealth;
                        qtemps.referenceTime = new GPStime((int)qtemps.ulRefWeek, qtemps.lToe);
                        _bIs_QZSNavFinished = true;
                        // The stored PRN is the 4-bit field plus 202, so 1 becomes 203; this is
                        // applied after all other fields are set, just before the record is added.
                        qtemps.ulPRN += 202;
                        QZSNavs.Add(qtemps);
                        break;
                    }
                    // IGS SSR message
                    case 1057://orbit
                        // The SSR decoders read from _data_ssr, whose byte 0 is this frame's first
                        // byte. 1057..1062 pass 1 and 1063..1068 pass 4 as the second argument,
                        // and all of them receive this.SSR_Epoch by reference. Only a return value
                        // of 10 moves the epoch to SSREpoch_List and starts a new EpochSSR_T.
                        if (decode_ssr1(this._data_ssr, 1, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1058://clockcorrection
                        if (decode_ssr2(this._data_ssr, 1, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1059://codebias
                        if (decode_ssr3(this._data_ssr, 1, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1060://ura
                        if (decode_ssr4(this._data_ssr, 1, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1061://highrate clock
                        if (decode_ssr5(this._data_ssr, 1, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1062://phase bias
                        if (decode_ssr6(this._data_ssr, 1, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1063://orbit
                        // The same six decoders as for 1057..1062, called with 4 instead of 1.
                        if (decode_ssr1(this._data_ssr, 4, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1064://clockcorrection
                        if (decode_ssr2(this._data_ssr, 4, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1065://codebias
                        if (decode_ssr3(this._data_ssr, 4, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1066://ura
                        if (decode_ssr4(this._data_ssr, 4, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1067://highrate clock
                        if (decode_ssr5(this._data_ssr, 4, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    case 1068://phase bias
                        if (decode_ssr6(this._data_ssr, 4, ref this.SSR_Epoch) == 10)
                        {
                            SSREpoch_List.Add(SSR_Epoch);
                            SSR_Epoch = new EpochSSR_T();
                            _bIs_SSRFinished = true;
                        }
                        break;
                    // BeiDou ephemeris in a sequential layout: each field is read at curindex,
                    // curindex then advances by its width, and values are scaled with the
                    // ZENLELIXDecode constants. 1356 is again added to the week, which here is 13
                    // bits, and GPSWeek is not updated.
                    case 4011://beidou星历
                    {
                        curindex = curindex + 24 + 12;
                        bool newneph = false;
                        GPStime reftime1 = new GPStime();
                        GPStime reftime2 = new GPStime();
                        GPStime reftime3 = new GPStime();
                        ulong cmpprn = GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        ulong cmpwn = GetBitUInt64(this._data, curindex, 13) + 1356;//周计数
                        curindex += 13;
                        ulong cmphealth = GetBitUInt64(this._data, curindex, 1);
                        curindex += 1;
                        ulong cmpura = GetBitUInt64(this._data, curindex, 4);
                        curindex += 4;
                        double cmpidot = ZENLELIXDecode.TWOM43 * Math.PI * GetBitInt64(this._data, curindex, 14);
                        curindex += 14;
                        ulong cmpiode = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        // toe and toc are 17-bit values in 8-second units; a raw 5400 gives 43200
                        // s.
                        double cmptoe = 8.0 * GetBitUInt64(this._data, curindex, 17);
                        curindex += 17;
                        double cmpaf2 = ZENLELIXDecode.TWOM66 * GetBitInt64(this._data, curindex, 11);
                        curindex += 11;
                        double cmpiodc = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        double cmpaf1 = ZENLELIXDecode.TWOM50 * GetBitInt64(this._data, curindex, 22);
                        curindex += 22;
                        double cmprs = ZENLELIXDecode.TWOM6 * GetBitInt64(this._data, curindex, 18);
                        curindex += 18;
                        double cmpaf0 = ZENLELIXDecode.TWOM33 * GetBitInt64(this._data, curindex, 24);
                        curindex += 24;
                        double cmpdeltan = ZENLELIXDecode.TWOM43 * Math.PI * GetBitInt64(this._data, curindex, 16);
                        curindex += 16;
                        double cmpM0 = ZENLELIXDecode.TWOM31 * Math.PI * GetBitInt64(this._data, curindex, 32);
                        curindex += 32;
                        double cmpomegadot = ZENLELIXDecode.TWOM43 * Math.PI * GetBitInt64(this._data, curindex, 24);
                        curindex += 24;
                        double cmpe = ZENLELIXDecode.TWOM33 * GetBitUInt64(this._data, curindex, 32);
                        curindex += 32;
                        double cmpsqra = ZENLELIXDecode.TWOM19 * GetBitUInt64(this._data, curindex, 32);
                        curindex += 32;
                        double cmpOmega = ZENLELIXDecode.TWOM31 * Math.PI * GetBitInt64(this._data, curindex, 32);
                        curindex += 32;
                        double cmpi0 = ZENLELIXDecode.TWOM31 * Math.PI * GetBitInt64(this._data, curindex, 32);
                        curindex += 32;
                        double cmpw = ZENLELIXDecode.TWOM31 * Math.PI * GetBitInt64(this._data, curindex, 32);
                        curindex += 32;
                        double cmpCuc = ZENLELIXDecode.TWOM31 * GetBitInt64(this._data, curindex, 18);
                        curindex += 18;
                        double cmpCus = ZENLELIXDecode.TWOM31 * GetBitInt64(this._data, curindex, 18);
                        curindex += 18;
                        double cmptoc = 8.0 * GetBitUInt64(this._data, curindex, 17);
                        curindex += 17;
                        double cmpCic = ZENLELIXDecode.TWOM31 * GetBitInt64(this._data, curindex, 18);
                        curindex += 18;
                        double cmpCis = ZENLELIXDecode.TWOM31 * GetBitInt64(this._data, curindex, 18);
                        curindex += 18;
                        double cmpCrc = ZENLELIXDecode.TWOM6 * GetBitInt64(this._data, curindex, 18);
                        curindex += 18;
                        // Both group delays are 10-bit signed values scaled by
                        // ZENLELIXDecode.TENM9 times 0.1; in this case only the first is stored.
                        double cmpTGD1 = ZENLELIXDecode.TENM9 * 0.1 * GetBitInt64(this._data, curindex, 10);
                        curindex += 10;
                        double cmpTGD2 = ZENLELIXDecode.TENM9 * 0.1 * GetBitInt64(this._data, curindex, 10);
                        curindex += 10;
                        CMPNav ctemps = new CMPNav();
                        if ((int)cmpprn < 0)
                        {
                            break;
                        }
                        ctemps.ulPRN = cmpprn;
                        ctemps.lWeek = (long)cmpwn;
                        ctemps.iSatHealth = (int)cmphealth;//卫星健康
                        // The raw 4-bit URA index is stored as dSatPrec without the conversion
                        // used in 1019 and 1042.
                        ctemps.dSatPrec = cmpura;
                        ctemps.dIdot = cmpidot;
                        ctemps.iIODE = (int)cmpiode;
                        ctemps.lToe = cmptoe;
                        ctemps.dAf2 = cmpaf2;
                        ctemps.dIODC = cmpiodc;
                        ctemps.dAf1 = cmpaf1;
                        ctemps.dCrs = cmprs;
                        ctemps.dAf0 = cmpaf0;
                        ctemps.dDlta_N = cmpdeltan;
                        ctemps.dM0 = cmpM0;
                        ctemps.dOmegaDot = cmpomegadot;
                        ctemps.dE = cmpe;
                        ctemps.dSqr_A = cmpsqra;
                        ctemps.dOmega = cmpOmega;
                        ctemps.dI = cmpi0;
                        ctemps.dW = cmpw;
                        ctemps.dCuc = cmpCuc;
                        ctemps.dCus = cmpCus;
                        ctemps.lToc = cmptoc;
                        ctemps.dCic = cmpCic;
                        ctemps.dCis = cmpCis;
                        ctemps.dCrc = cmpCrc;
                        ctemps.dTGD = cmpTGD1;
                        ctemps.referenceTime = new GPStime((int)ctemps.lWeek, ctemps.lToe);
                        ctemps.ulRefWeek = (ulong)ctemps.lWeek;
                        newneph = false;
                        // Looks for a stored record with the same PRN whose toe is within 0.05 s
                        // of this one, with this record's toe and toc times non-zero. A match sets
                        // newneph, and the new record is dropped, so a repeated ephemeris is
                        // stored once. curindex is reused as the loop index.
                        for (curindex = 0; curindex < CMPNavs.Count; curindex++)
                        {
                            CMPNav tempcmp = CMPNavs[curindex];
                            if (tempcmp == null) continue;
                            reftime1.Week = (int)ctemps.lWeek;
                            reftime1.Second = ctemps.lToe;
                            reftime2.Week = (int)tempcmp.lWeek;
                            reftime2.Second = tempcmp.lToe;
                            reftime3.Week = (int)ctemps.lWeek;
                            reftime3.Second = ctemps.lToc;
                            if (ctemps.ulPRN == tempcmp.ulPRN && reftime1.TotalSecond > 0 && Math.Abs(reftime1 - reftime2) < 0.05
                                && reftime3.TotalSecond > 0 && Math.Abs(reftime1 - reftime2) < 0.05
                                )
                            {
                                newneph = true;
                                break;
                            }
                        }
                        // This break leaves the switch, skipping both the add and the finished
                        // flag.
                        if (newneph)
                            break;
                        CMPNavs.Add(ctemps);
                        _bIs_BDSNavFinished = true;
                        break;
                    }
                    // BeiDou ephemeris in the same sequential style as 4011, but with a different
                    // field order: URA follows the week, toc comes before the clock terms, and the
                    // 1-bit health is last.
                    case 1042://beidou星历
                    {
                        curindex = curindex + 24 + 12;
                        bool newneph = false;
                        GPStime reftime1 = new GPStime();
                        GPStime reftime2 = new GPStime();
                        GPStime reftime3 = new GPStime();
                        ulong cmpprn = GetBitUInt64(this._data, curindex, 6);
                        curindex += 6;
                        ulong cmpwn = GetBitUInt64(this._data, curindex, 13) + 1356;//周计数
                        curindex += 13;
                        ulong cmpura = GetBitUInt64(this._data, curindex, 4);//卫星精度
                        curindex += 4;
                        double cmpidot = ZENLELIXDecode.TWOM43 * Math.PI * GetBitInt64(this._data, curindex, 14);//轨道倾角变化率
                        curindex += 14;
                        ulong cmpiode = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        double cmptoc = 8.0 * GetBitUInt64(this._data, curindex, 17);//钟差参考时间
                        curindex += 17;
                        double cmpaf2 = ZENLELIXDecode.TWOM66 * GetBitInt64(this._data, curindex, 11);//钟差二阶项
                        curindex += 11;
                        double cmpaf1 = ZENLELIXDecode.TWOM50 * GetBitInt64(this._data, curindex, 22);//钟差一阶项
                        curindex += 22;
                        double cmpaf0 = ZENLELIXDecode.TWOM33 * GetBitInt64(this._data, curindex, 24);//钟差零阶项
                        curindex += 24;
                        double cmpiodc = GetBitUInt64(this._data, curindex, 5);
                        curindex += 5;
                        double cmprs = ZENLELIXDecode.TWOM6 * GetBitInt64(this._data, curindex, 18);//轨道半径正弦调和
                        curindex += 18;
                        double cmpdeltan = ZENLELIXDecode.TWOM43 * Math.PI * GetBitInt64(this._data, curindex, 16);//卫星星历平均角速度
                        curindex += 16;
                        double cmpM0 = ZENLELIXDecode.TWOM31 * Math.PI * GetBitInt64(this._data, curindex, 32);//初始平近点角
                        curindex += 32;
                        double cmpCuc = ZENLELIXDecode.TWOM31 * GetBitInt64(this._data, curindex, 18);//昇交距角余弦调和
                        curindex += 18;
                        double cmpe = ZENLELIXDecode.TWOM33 * GetBitUInt64(this._data, curindex, 32);//轨道偏心率
                        curindex += 32;
                        double cmpCus = ZENLELIXDecode.TWOM31 * GetBitInt64(this._data, curindex, 18);//昇交距角正弦调和
                        curindex += 18;
                        double cmpsqra = ZENLELIXDecode.TWOM19 * GetBitUInt64(this._data, curindex, 32);//长半轴的平方根
                        curindex += 32;
                        double cmptoe = 8.0 * GetBitUInt64(this._data, curindex, 17);//星历参考时间
                        curindex += 17;
                        double cmpCic = ZENLELIXDecode.TWOM31 * GetBitInt64(this._data, curindex, 18);//轨道倾角余弦调和
                        curindex += 18;
                        double cmpOmega = ZENLELIXDecode.TWOM31 * Math.PI * GetBitInt64(this._data, curindex, 32);//周内整秒时的升交点经度
                        curindex += 32;
                        double cmpCis = ZENLELIXDecode.TWOM31 * GetBitInt64(this._data, curindex, 18);//轨道倾角正弦调和
                        curindex += 18;
                        double cmpi0 = ZENLELIXDecode.TWOM31 * Math.PI * GetBitInt64(this._data, curindex, 32);//初始轨道倾角
                        curindex += 32;
                        double cmpCrc = ZENLELIXDecode.TWOM6 * GetBitInt64(this._data, curindex, 18);//轨道半径余弦调和
                        curindex += 18;
                        double cmpw = ZENLELIXDecode.TWOM31 * Math.PI * GetBitInt64(this._data, curindex, 32);//近地点幅角
                        curindex += 32;
                        double cmpomegadot = ZENLELIXDecode.TWOM43 * Math.PI * GetBitInt64(this._data, curindex, 24);//升交点赤经变化率
                        curindex += 24;
                        double cmpTGD1 = ZENLELIXDecode.TENM9 * 0.1 * GetBitInt64(this._data, curindex, 10);
                        curindex += 10;
                        double cmpTGD2 = ZENLELIXDecode.TENM9 * 0.1 * GetBitInt64(this._data, curindex, 10);
                        curindex += 10;
                        ulong cmpsatelliteh1 = GetBitUInt64(this._data, curindex, 1);//卫星健康状态
                        curindex += 1;
                        CMPNav ctemps = new CMPNav();
                        if ((int)cmpprn < 0)
                        {
                            break;
                        }
                        ctemps.ulPRN = cmpprn;
                        ctemps.lWeek = (long)cmpwn;
                        // URA index converted as in 1019: 2 gives 4.0 and 7 gives 32.
                        if (cmpura <= 6)
                        {
                            ctemps.dSatPrec = Math.Round(Math.Pow(2, 1 + cmpura / 2.0) * 10) / 10.0;
                        }
                        else
                        {
                            ctemps.dSatPrec = Math.Round(Math.Pow(2, cmpura - 2) * 10) / 10.0;
                        }
                        ctemps.iSatHealth = (int)cmpsatelliteh1;//卫星健康
                        ctemps.dIdot = cmpidot;
                        ctemps.iIODE = (int)cmpiode;
                        ctemps.lToe = cmptoe;
                        ctemps.dAf2 = cmpaf2;
                        ctemps.dIODC = cmpiodc;
                        ctemps.dAf1 = cmpaf1;
                        ctemps.dCrs = cmprs;
                        ctemps.dAf0 = cmpaf0;
                        ctemps.dDlta_N = cmpdeltan;
                        ctemps.dM0 = cmpM0;
                        ctemps.dOmegaDot = cmpomegadot;
                        ctemps.dE = cmpe;
                        ctemps.dSqr_A = cmpsqra;
                        ctemps.dOmega = cmpOmega;
                        ctemps.dI = cmpi0;
                        ctemps.dW = cmpw;
                        ctemps.dCuc = cmpCuc;
                        ctemps.dCus = cmpCus;
                        ctemps.lToc = cmptoc;
                        ctemps.dCic = cmpCic;
                        ctemps.dCis = cmpCis;
                        ctemps.dCrc = cmpCrc;
                        ctemps.dTGD = cmpTGD1;
                        // Unlike 4011, the second group delay is kept in dTGD2.
                        ctemps.dTGD2 = cmpTGD2;
                        ctemps.referenceTime = new GPStime((int)ctemps.lWeek, ctemps.lToe);
                        ctemps.ulRefWeek = (ulong)ctemps.lWeek;
                        newneph = false;
                        // Same duplicate test as in 4011; a match drops the new record.
                        for (curindex = 0; curindex < CMPNavs.Count; curindex++)
                        {
                            CMPNav tempcmp = CMPNavs[curindex];
                            if (tempcmp == null) continue;
                            reftime1.Week = (int)ctemps.lWeek;
                            reftime1.Second = ctemps.lToe;
                            reftime2.Week = (int)tempcmp.lWeek;
                            reftime2.Second = tempcmp.lToe;
                            reftime3.Week = (int)ctemps.lWeek;
                            reftime3.Second = ctemps.lToc;
                            if (ctemps.ulPRN == tempcmp.ulPRN && reftime1.TotalSecond>0 && Math.Abs(reftime1-reftime2)<0.05
                                && reftime3.TotalSecond > 0 && Math.Abs(reftime1 - reftime2) < 0.05
                                )
                            {
                                newneph = true;
                                break;
                            }
                        }
                        if (newneph)
                            break;
                        CMPNavs.Add(ctemps);
                        _bIs_BDSNavFinished = true;
                        break;
                    }
                    // 4094 is accepted and ignored without a warning.
                    case 4094:
                        break;
                    case 4095://external event time tag, subtype 14
                    {
                        // Only subtype 14 is decoded. The 4-bit subtype sits right after the
                        // 12-bit message number, and any other subtype ends the case without
                        // reading further.
                        if (GetBitUInt64(this._data, curindex + 24 + 12, 4) != 14)
                        {
                            break;
                        }
                        curindex += 24 + 12 
                            + 4;//subtype 
                        ulong tobase = GetBitUInt64(this._data, curindex, 3);
                        curindex += 3;

                        ulong StationD = GetBitUInt64(this._data, curindex, 12);
                        curindex += 12;

                        // The time tag is read only when this 9-bit field equals 1; any other
                        // value ends the case with nothing recorded.
                        ulong IndSBas = GetBitUInt64(this._data, curindex, 9);
                        curindex += 9;

                        if (IndSBas == 1)
                        {
                            ulong day = GetBitUInt64(this._data, curindex, 3);
                            curindex += 3;
                            ulong hour = GetBitUInt64(this._data, curindex, 5);
                            curindex += 5;
                            ulong minute = GetBitUInt64(this._data, curindex, 6);
                            curindex += 6;
                            ulong second = GetBitUInt64(this._data, curindex, 6);
                            curindex += 6;
                            ulong nanosecond = GetBitUInt64(this._data, curindex, 30);
                            curindex += 30;
                            ulong time_indication = GetBitUInt64(this._data, curindex, 2);
                            curindex += 2;
                            ulong Zero1 = GetBitUInt64(this._data, curindex, 4);
                            curindex += 4;

                            // Seconds of week are assembled from a 3-bit day counted from 1, the
                            // hour, minute and second, and a 30-bit nanosecond part, each
                            // multiplied by its Constant unit factor.
                            double timesec = (day - 1) * Constant.SEC_DAY + hour * Constant.SEC_HOUR +
                                minute * Constant.SEC_MINUTE + second + nanosecond * Constant.SEC_NANOSEC;
                            // Indication 1 treats the time as GLONASS time: it is shifted back
                            // three hours and forward by the leap seconds from 1013. Until a
                            // leap-second value of at least 5 is known, the whole frame returns
                            // false. Indication 2 adds 14 s, the same BeiDou offset as in 1104;
                            // other values are used unchanged.
                            if (time_indication == 1)
                            {
                                if (GloSatellite.LeapSeconds < 5.0)
                                {
                                    return false;
                                }
                                timesec = timesec - 10800.0 + GloSatellite.LeapSeconds;
                            }
                            else if (time_indication == 2)
                            {
                                timesec += 14;
                            }
                            GPStime gpst = new GPStime(0, timesec);
                            
                            // Tags are appended until the list holds 10000; later tags are not
                            // stored, but the finished flag is still raised.
                            if (this.exEventTimeTag.Count < 10000)
                            {
                                this.exEventTimeTag.Add(gpst);
                            }
                            _bIs_ExEventTimeTag_Finished = true;
                        }
                        break;
                    }
                    // curindex skips 36 bits, the 24-bit frame header plus the 12-bit message
                    // number. Then come an 8-bit version, a 1-bit field, a 7-bit battery value and
                    // a 2-bit battery field.
                    case 4063:
                    {
                        curindex += 36;
                        int VersionSupersedingFlag = 0;
                        float accX = 0;
                        float accY = 0;
                        float accZ = 0;
                        float angX = 0;
                        float angY = 0;
                        float angZ = 0;

                        int ver = (int)GetBitUInt64(this._data, curindex, 8);
                        curindex += 8;
                        int shiftemp = (int)GetBitUInt64(this._data, curindex, 1);
                        curindex++;
                        int bat = (int)GetBitUInt64(this._data, curindex, 7);
                        curindex += 7;
                        int batinfo = (int)GetBitUInt64(this._data, curindex, 2);
                        curindex += 2;
                        // Version 1 adds one skipped bit, a 1-bit flag and six 32-bit floats. The
                        // floats are read with BitConverter at curindex / 8, so they come from
                        // whole bytes in the machine's byte order. The first float starts 56 bits
                        // after the frame start, a byte boundary, and each following one 4 bytes
                        // later.
                        if (ver == 1)
                        {
                            curindex++;
                            VersionSupersedingFlag = (int)GetBitUInt64(this._data, curindex, 1);
                            curindex++;
                            accX = BitConverter.ToSingle(this._data, curindex / 8);
                            curindex = curindex + 32;
                            accY = BitConverter.ToSingle(this._data, curindex / 8);
                            curindex = curindex + 32;
                            accZ = BitConverter.ToSingle(this._data, curindex / 8);
                            curindex = curindex + 32;

                            angX = BitConverter.ToSingle(this._data, curindex / 8);
                            curindex = curindex + 32;
                            angY = BitConverter.ToSingle(this._data, curindex / 8);
                            curindex = curindex + 32;
                            angZ = BitConverter.ToSingle(this._data, curindex / 8);
                            curindex = curindex + 32;
                        }
                        // For other versions the six floats and the flag stay 0. Every message
                        // appends a new record to rtcm4063info.
                        RTCM4063info RTCM4063info1 = new RTCM4063info();
                        RTCM4063info1.ver = ver;
                        RTCM4063info1.shift = shiftemp;
                        RTCM4063info1.battery = bat;
                        RTCM4063info1.batinfo = batinfo;
                        RTCM4063info1.memsFlag = VersionSupersedingFlag;
                        RTCM4063info1.xacc = accX;
                        RTCM4063info1.yacc = accY;
                        RTCM4063info1.zacc = accZ;
                        RTCM4063info1.xang = angX;
                        RTCM4063info1.yang = angY;
                        RTCM4063info1.zang = angZ;
                        this.rtcm4063info.Add(RTCM4063info1);
                        _bIs_4063Finished = true;
                        break;
                    }
                    // Unknown numbers are logged as warnings; the frame still counts as parsed,
                    // and true is returned.
                    default:
                        DecodeLog.writeLine(LOG_LEVEL.WARNING, "unsupport msgid " + msgtype);
                        break;
                }
            }
            // Reached for every handled or ignored message once the CRC has passed; only the CRC
            // mismatch and the 4095 leap-second guard return false.
            return true;
        }
    }
}
