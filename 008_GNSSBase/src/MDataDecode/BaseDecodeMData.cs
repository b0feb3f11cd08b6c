/*
 * Reads recorded data files and live byte streams, finds frames that start with the byte sequence
 * AA 44 18, checks them, and turns their text payloads into PR, TD and HR records.
 * CHCMDataDecode.DecordMData scans the file for the first marker and parses the ASCII text before
 * it into an MDataHeader. It then feeds the rest of the file in 200-byte chunks to a
 * VAISALAMDDecode. That decoder keeps its scan state and a 5000-byte buffer between calls, so a
 * frame split across chunks is finished on a later call. Each accepted frame adds one dictionary,
 * keyed by value name, to the list that GetMData returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using GNSSBase.BaseCls;

namespace GNSSBase.MDataDecode
{
    public class BaseDecodeMData
    {
        /// <summary>
        /// Working buffer for subclasses; VAISALAMDDecode appends incoming bytes here and compacts
        /// or trims it so that it holds at most 5000 bytes.
        /// </summary>
        protected byte[] byteBuffer = new byte[5000];

        /// <summary>
        /// Decoded records in arrival order; each dictionary holds gpsWeek, gpsSecond and msgId
        /// entries plus PR, TD and HR entries from one frame.
        /// </summary>
        protected List<Dictionary<string, SenseData>> MDataDictionary = new List<Dictionary<string, SenseData>>();
        /// <summary>
        /// Set to true whenever decordData adds a record; ClearMData sets it back to false.
        /// </summary>
        public bool hasValue = false;

        /// <summary>
        /// The base version ignores the bytes; a subclass appends byt[startIndex ..
        /// startIndex+length) to its own state and decodes any complete frames that result.
        /// </summary>
        public virtual void DecordByteArray(byte[] byt, int startIndex, int length)
        { }

        /// <summary>
        /// Returns the field itself, so a later ClearMData or further decoding changes the list the
        /// caller holds.
        /// </summary>
        public List<Dictionary<string, SenseData>> GetMData()
        {
            return MDataDictionary;
        }

        public void ClearMData()
        {
            MDataDictionary.Clear();
            hasValue = false;
        }
    }

    /// <summary>
    /// Filled by DecorderMDataHeader from the text lines before the first frame; each string field
    /// holds the text after the first colon of its line.
    /// </summary>
    public class MDataHeader
    {
        public string formatFlag;
        public string ver;
        public string ID;
        public string obsDate;
        public string markerName;
        public string markerNum;

        /// <summary>
        /// obsType of each sensor block in header order, parallel to SenseDataHeaderL.
        /// </summary>
        public List<string> DataTypeL = new List<string>();

        public List<SenseDataHeader> SenseDataHeaderL = new List<SenseDataHeader>();
    }

    public class CHCMDataDecode
    {
        /// <summary>
        /// Returns false when no marker is found or the marker sits at offset 0, and in that case
        /// neither ref argument is touched. On true, MDataDictionary is replaced by the decoder's
        /// list, even when no frame passed the checks. A file that can't be opened throws before
        /// the try block, and exceptions from header parsing propagate after the stream is closed.
        /// </summary>
        public static bool DecordMData(string filePath, ref List<Dictionary<string, SenseData>> MDataDictionary, ref MDataHeader bm)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open);
            try
            {
            BinaryReader br = new BinaryReader(fs);
            long length = br.BaseStream.Length;
            // isH1 records that the last byte was AA and isH2 that AA 44 has been seen, so the
            // next byte decides whether the marker is complete.
            bool isH1 = false;
            bool isH2 = false;
            int headerPos = 0;

            while (br.BaseStream.Position < length)
            {
                // Convert.ToString with base 16 gives lowercase hex such as "aa", which is why
                // each comparison upper-cases it first.
                string byt = Convert.ToString(br.ReadByte(), 16);

                if (!isH1)
                {
                    if (byt.ToUpper() == "AA")
                    {
                        isH1 = true;
                    }
                }
                else if (!isH2)
                {
                    if (byt.ToUpper() == "44")
                    {
                        isH2 = true;
                    }
                    else
                    {
                        // An AA that breaks an AA 44 pair may itself start a new marker, so it
                        // re-arms isH1 instead of clearing it.
                        isH1 = byt.ToUpper() == "AA";
                    }
                }
                else
                {
                    if (byt.ToUpper()=="18")
                    {
                        isH1 = false;
                        isH2 = false;
                        // Position is one past the 18 byte, so subtracting 3 gives the offset of
                        // the AA. For a 120-byte text header the marker is read at offsets
                        // 120–122, Position becomes 123, and headerPos is 120.
                        headerPos = (int)br.BaseStream.Position-3;
                        // Rewinding lets ReadBytes take exactly the header and leaves the stream
                        // at the marker, so the first frame is decoded as well.
                        br.BaseStream.Position = 0;
                        break;
                    }
                    else if (byt.ToUpper()=="AA")
                    {
                        isH1 = true;
                    }
                    else
                    {
                        isH1 = false;
                    }
                }
            }

            // A marker at offset 0 means there is no header, and the file is treated like one with
            // no marker.
            if (headerPos>0)
            {
                DecorderMDataHeader(br.ReadBytes(headerPos), ref bm);
                BaseDecodeMData bd = new VAISALAMDDecode();

                if ("ptu300" == bm.ID)//ASCII方式不在此处解码，解码在接收客户端
                {
                    bd = new VAISALAMDDecode();
                }

                // Fixed 200-byte reads feed the decoder like a stream; count is passed so the
                // last, shorter read doesn't feed stale bytes.
                byte[] byt = new byte[200];

                while (br.BaseStream.Position < length)
                {
                    int count = br.Read(byt, 0, 200);
                    bd.DecordByteArray(byt, 0, count);
                }

                // The caller's list is replaced by the decoder's own list rather than filled from
                // it.
                MDataDictionary = bd.GetMData();
                fs.Close();
                return true;
            }
            else
            {
                fs.Close();
                return false;
            }
            }
            finally
            {
                fs.Close();
            }
    }

        private static bool DecorderMDataHeader(byte[] byt, ref MDataHeader bm)
        {
            List<string> l = new List<string>();
            string[] headers = Encoding.ASCII.GetString(byt).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            bm.formatFlag = headers[0];

            for (int i = 0; i < headers.Length; i++)
            {
                if (!headers[i].Contains("END"))
                {
                    if (headers[i].Contains("ver"))
                    {
                        bm.ver = headers[i].Split(':')[1];
                    }
                    else if (headers[i].Contains("METEOROGRAPHID"))
                    {
                        bm.ID = headers[i].Split(':')[1];
                    }
                    else if (headers[i].Contains("Date"))
                    {
                        bm.obsDate = headers[i].Split(':')[1];
                    }
                    else if (headers[i].Contains("MARKER NAME"))
                    {
                        bm.markerName = headers[i].Split(':')[1];
                    }
                    else if (headers[i].Contains("MARKER NUMBER"))
                    {
                        bm.markerNum = headers[i].Split(':')[1];
                    }
                    else if (headers[i].Contains("OBSTYPE"))
                    {
                        // From the OBSTYPE line to the last header line, every eight consecutive
                        // lines form one sensor block in fixed order: obsType, vender, senseType,
                        // accuracy, X, Y, Z, H. Lines containing END in this range are consumed
                        // too, and a trailing group of fewer than eight lines is discarded.
                        for (; i < headers.Length; i++)
                        {
                            l.Add(headers[i]);
                            if (l.Count >= 8)
                            {
                                SenseDataHeader sdh= new SenseDataHeader();
                                sdh.obsType = l[0].Split(':')[1];
                                sdh.vender = l[1].Split(':')[1];
                                sdh.senseType = l[2].Split(':')[1];
                                // Numbers parse with the current culture; a value that doesn't
                                // parse is stored as 0.
                                if (!double.TryParse(l[3].Split(':')[1],out sdh.accuracy))
                                {
                                    sdh.accuracy = 0;
                                }
                                if (!double.TryParse(l[4].Split(':')[1], out sdh.X))
                                {
                                    sdh.X = 0;
                                }
                                if (!double.TryParse(l[5].Split(':')[1], out sdh.Y))
                                {
                                    sdh.Y = 0;
                                }
                                if (!double.TryParse(l[6].Split(':')[1], out sdh.Z))
                                {
                                    sdh.Z = 0;
                                }
                                if (!double.TryParse(l[7].Split(':')[1], out sdh.H))
                                {
                                    sdh.H = 0;
                                }
                                bm.DataTypeL.Add(sdh.obsType);
                                bm.SenseDataHeaderL.Add(sdh);
                                l.Clear();
                            }
                        }
                        l.Clear();
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            } 
            return false;
        }
    }

    /// <summary>
    /// Decodes frames made of the three marker bytes, a 4-byte length N, and N+1 further bytes, 8+N
    /// in all, whose last byte is an additive checksum.
    /// </summary>
    public class VAISALAMDDecode : BaseDecodeMData
    {
        /// <summary>
        /// True once the marker has been seen, while the four length bytes are collected and the
        /// frame body is awaited.
        /// </summary>
        bool isHead = false;

        bool isH1 = false;

        bool isH2 = false;

        /// <summary>
        /// Number of length bytes stored so far in leng, from 0 to 4.
        /// </summary>
        int m = 0;
        /// <summary>
        /// Number of valid bytes in byteBuffer.
        /// </summary>
        int datalength = 0;

        /// <summary>
        /// Index where the next decode call resumes. It advances in step with the loop index, so an
        /// incomplete frame resumes at the byte after its length field.
        /// </summary>
        int stindex = 0;

        /// <summary>
        /// Index of the last header byte examined; once the length is complete it points at the
        /// fourth length byte, six bytes after the frame's AA.
        /// </summary>
        int currentIndex = 0;

        /// <summary>
        /// If the new bytes would overflow the 5000-byte buffer, everything buffered is discarded
        /// first; length itself must not exceed 5000.
        /// </summary>
        public override void DecordByteArray(byte[] byts, int startIndex, int length)
        {
            if ((datalength + length) > byteBuffer.Length)
            {
                datalength = 0;
                stindex = 0;
            }
            for (int i = 0; i < length; i++)
            {
                byteBuffer[datalength++] = byts[startIndex+i];
            }
            decode();
        }

        /// <summary>
        /// Walks byteBuffer from stindex. Bytes go through the marker matcher until a marker is
        /// found, the next four fill leng, and on the following byte the length is checked and the
        /// frame is extracted once it has fully arrived.
        /// </summary>
        private void decode()
        {
            int i = stindex;

            while (i < datalength)
            {
                if (!isHead)
                {
                    OnRxCharPretreat(byteBuffer[i]);
                    currentIndex = i;
                }
                else
                {
                    if (m < 4)
                    {
                        leng[m++] = byteBuffer[i];
                        currentIndex = i;
                    }
                    else
                    {
                        // BitConverter uses machine byte order; on little-endian machines the
                        // length bytes 10 00 00 00 give 16.
                        int frameLength = BitConverter.ToInt32(leng, 0);

                        // A length that can't fit in the buffer with the 8 framing bytes is
                        // rejected. continue skips the index increment, so the same byte is
                        // rescanned as a possible marker start.
                        if (frameLength < 0 || frameLength > byteBuffer.Length - 8)
                        {
                            isHead = false;
                            m = 0;
                            continue;
                        }

                        // Needs datalength ≥ currentIndex+2+N. With the marker at 0–2, the length
                        // at 3–6 (currentIndex 6) and N = 10, the frame ends at index 17, so 18
                        // bytes must be buffered; otherwise the loop stops and the next call
                        // resumes here.
                        if ((currentIndex + 2 + frameLength) > datalength) //2+frameLength  8+（frameLength+2）-6
                        {
                            break;
                        }

                        byte[] frame = new byte[8 + frameLength];
                        int frameIndex = 0;

                        int ii;
                        // Copies from the AA at currentIndex-6 through the checksum byte, 8+N
                        // bytes.
                        for (ii = currentIndex-6; ii < currentIndex + 2 + frameLength; ii++)
                        {
                            frame[frameIndex++] = byteBuffer[ii];
                        }

                       OnRxChar(frame);//调用方法

                        m = 0;
                        // currentIndex becomes the index just past the frame, which equals ii and
                        // the number of bytes consumed.
                        currentIndex = currentIndex + frameLength + 2;//指向新内容

                        // Moves the unread bytes after the frame to the front; i and stindex set
                        // to -1 become 0 after the increments below, so scanning restarts at the
                        // front.
                        for (int k = ii; k < datalength; k++)
                        {
                            byteBuffer[m++] = byteBuffer[k];
                        }

                        datalength -= currentIndex;
                        isHead = false;
                        stindex = -1;
                        i = -1;
                        m = 0;
                    }
                }

                i++;
                stindex++;
            }

            // Bytes scanned without completing a frame stay buffered, so above 3000 bytes only the
            // last 100 are kept. For example, with 3150 bytes, indexes 3050–3149 move to 0–99 and
            // scanning restarts at 0 with the length state cleared.
            if (datalength > 3000)
            {
                for (int i1 = 0; i1 < 100; i1++)
                {
                    byteBuffer[i1] = byteBuffer[(datalength - 100) + i1];
                }

                datalength = 100;
                stindex = 0;
                isHead = false;
                m = 0;
            }
        }

        private byte[] leng=new byte[4];

        /// <summary>
        /// The same three-byte marker matcher as the file scan, fed one byte at a time; it sets
        /// isHead when 18 follows AA 44.
        /// </summary>
        private bool OnRxCharPretreat(byte ch)//判别帧头
        {
            string Ch = Convert.ToString(ch,16);
            if (!isH1)
            {
                if (Ch.ToUpper() == "AA")
                {
                    isH1 = true;
                }

                return false;
            }
            else if (!isH2)
            {
                if (Ch.ToUpper() == "44")
                {
                    isH2 = true;
                }
                else
                {
                    isH1 = Ch.ToUpper() == "AA";
                }

                return false;
            }
            else
            {
                if(Ch.ToUpper()=="18")
                {
                    isHead = true;
                    isH1 = false;
                    isH2 = false;
                    return true;
                }
                else if (Ch.ToUpper() == "AA")
                {
                    isH1 = true;			
                }
                else
                {
                    isH1 = false;
                }

                return false;
            }
        }

        /// <summary>
        /// Decodes a frame that passes the additive checksum: gpsWeek as UInt16 at offset 7,
        /// milliseconds as UInt32 at offset 9, msgId as Int16 at offset 13, and ASCII text from
        /// offset 15 that stops 7 bytes before the end. Any exception, such as a frame under 22
        /// bytes giving a negative text length, makes it return false.
        /// </summary>
        private bool OnRxChar(byte[] chs)//存储满足CRC校验的数据
        {
            try
            {
                if (CRC(chs))
                {
                    MDataStruct mds = new MDataStruct();

                    mds.gpsWeek = BitConverter.ToUInt16(chs,7);
                    // Convert.ToUInt32 rounds to the nearest second; for example, 345678901 ms
                    // becomes 345678.901 and then 345679.
                    mds.gpsSecond = Convert.ToUInt32(BitConverter.ToUInt32(chs, 9)/1000.0);//0到604800秒，毫秒
                    // Lowercase hex padded to four digits, so 1 gives "0x0001"; the string
                    // comparisons in decordData depend on this form.
                    mds.msgId = "0x"+Convert.ToString(BitConverter.ToInt16(chs, 13),16).PadLeft(4,'0');
                    mds.mDataString = Encoding.ASCII.GetString(chs, 15, chs.Length - 22);

                   // Message 0x0003 must also pass the XOR check over its text before it is
                   // decoded.
                   if ("0x0003" == mds.msgId)
                    {
                       if(!CRCD(chs))
                        {
                            return false;
                        }
                    }

                    decordData(mds);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region 数据解码
        /// <summary>
        /// Builds one record with gpsWeek, gpsSecond and msgId, then parses PR, TD and HR by
        /// message type. The record is added only when the id is 0x0001, 0x0002 or 0x0003 and the
        /// text has enough fields; otherwise it is dropped.
        /// </summary>
        private void decordData(MDataStruct mDS)
        {
            string mDString = "";
            BaseTypeMData btm = new BaseTypeMData();
            Dictionary<string, SenseData> data = new Dictionary<string, SenseData>();
            SenseData sData = new SenseData();

            btm.gpsWeek = mDS.gpsWeek;
            btm.gpsSecond = mDS.gpsSecond;
            btm.msgId = mDS.msgId;

            sData.dataType = "gpsWeek";
            sData.data = btm.gpsWeek;
            data.Add("gpsWeek", sData);

            sData = new SenseData();
            sData.dataType = "gpsSecond";
            sData.data = btm.gpsSecond;
            data.Add("gpsSecond", sData);

            sData = new SenseData();
            sData.dataType = "msgId";
            sData.msgId = btm.msgId;
            data.Add("msgId", sData);
            mDString = mDS.mDataString;
            if ("0x0001" == mDS.msgId)
            {
                // Comma-separated: values at fields 3, 7 and 11 and their sensor ids at fields 5,
                // 9 and 13, so at least 14 fields are required.
                string[] fields = mDString.Split(',');

                if (fields.Length > 13)
                {
                    if (!double.TryParse(fields[3], out btm.PR))
                    {
                        btm.PR = 0;
                    }
                    else
                    {
                        // Only a PR that parsed is scaled; a failed parse stays 0.
                        btm.PR *= 1000;//单位换算，与传感器库里的单位保持一致
                    }

                    btm.PRID = fields[5];

                    if (!double.TryParse(fields[7], out btm.TD))
                    {
                        btm.TD = 0;
                    }

                    btm.TDID = fields[9];
                    if (!double.TryParse(fields[11], out btm.HR))
                    {
                        btm.HR = 0;
                    }
                    btm.HRID = fields[13].Trim();

                    sData = new SenseData();
                    sData.dataType = "PR";
                    sData.data = btm.PR;
                    sData.senseID = btm.PRID;
                    data.Add("PR", sData);
                    sData = new SenseData();
                    sData.dataType = "TD";
                    sData.data = btm.TD;
                    sData.senseID = btm.TDID;
                    data.Add("TD", sData);
                    sData = new SenseData();
                    sData.dataType = "HR";
                    sData.data = btm.HR;
                    sData.senseID = btm.HRID;
                    data.Add("HR", sData);
                    MDataDictionary.Add(data);
                    hasValue = true;
                }
            }

            if ("0x0002" == mDS.msgId)
            {
                // Pieces 1 to 3 end in fixed-length suffixes of 7, 5 and 2 characters, which are
                // cut before parsing; a 13-character first piece keeps its first 6. A piece
                // shorter than its suffix makes Substring throw, and OnRxChar catches that.
                string[] fields = mDString.Split(new string[]{"="}, StringSplitOptions.RemoveEmptyEntries);

                if (fields.Length > 3)
                {
                    if (!double.TryParse(fields[1].Substring(0, (fields[1].Length) - 7), out btm.PR))
                    {
                        btm.PR = 0;
                    }

                    btm.PRID = null;

                    if (!double.TryParse(fields[2].Substring(0, (fields[2].Length) - 5), out btm.TD))
                    {
                        btm.TD = 0;
                    }
                    btm.TDID = null;

                    if (!double.TryParse(fields[3].Substring(0, (fields[3].Length) - 2), out btm.HR))
                    {
                        btm.HR = 0;
                    }

                    btm.HRID = null;

                    sData = new SenseData();
                    sData.dataType = "PR";
                    sData.data = btm.PR;
                    sData.senseID = btm.PRID;
                    data.Add("PR", sData);
                    sData = new SenseData();
                    sData.dataType = "TD";
                    sData.data = btm.TD;
                    sData.senseID = btm.TDID;
                    data.Add("TD", sData);
                    sData = new SenseData();
                    sData.dataType = "HR";
                    sData.data = btm.HR;
                    sData.senseID = btm.HRID;
                    data.Add("HR", sData);
                    MDataDictionary.Add(data);
                    hasValue = true;
                }
            }

            if ("0x0003" == mDS.msgId)
            {
                // Needs at least 21 space-separated tokens; values are fixed-width digit strings
                // with an implied last decimal place.
                string[] fields = mDString.Split(new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);

                if (fields.Length > 20)
                {
                    string s = fields[12].Trim();
                    // Inserts a decimal point before the last digit, so "10132" becomes "1013.2".
                    if (!double.TryParse(s.Substring(0, s.Length - 1) + "." + s.Substring(s.Length - 1, 1), out btm.PR))
                    {
                        btm.PR = 0;
                    }

                    btm.PRID = null;

                    s = fields[4].Trim();
                    // The first character is a sign flag, the next two digits are the whole part
                    // and the fourth is the tenths: "1235" gives -23.5 and "0235" gives 23.5.
                    if (double.TryParse(s.Substring(1, 2) + "." + s.Substring(3, 1), out btm.TD))
                    {
                        if ("1" == s.Substring(0, 1))
                        {
                            btm.TD = -btm.TD;
                        }
                    }
                    else
                    {
                        btm.TD = 0;
                    }

                    btm.TDID = null;

                    s = fields[9].Trim();
                    if (!double.TryParse(s, out btm.HR))
                    {
                        btm.HR = 0;
                    }

                    btm.HRID = null;

                    sData = new SenseData();
                    sData.dataType = "PR";
                    sData.data = btm.PR;
                    sData.senseID = btm.PRID;
                    data.Add("PR", sData);
                    sData = new SenseData();
                    sData.dataType = "TD";
                    sData.data = btm.TD;
                    sData.senseID = btm.TDID;
                    data.Add("TD", sData);
                    sData = new SenseData();
                    sData.dataType = "HR";
                    sData.data = btm.HR;
                    sData.senseID = btm.HRID;
                    data.Add("HR", sData);
                    MDataDictionary.Add(data);
                    hasValue = true;
                }
            }
        }
        #endregion

        #region CRC校验
        /// <summary>
        /// The sum of every byte but the last, modulo 256, must equal the last byte; for example,
        /// 0x80 + 0xA0 = 0x120, so the last byte must be 0x20.
        /// </summary>
        private bool CRC(byte[] msgData)
        {
            int crc = 0;
            int CRC = Convert.ToInt32(msgData[msgData.Length - 1]);

            for (int i = 0; i < msgData.Length - 1; i++)
            {
                crc += msgData[i];
            }

            if ((crc % 256) != CRC)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// XORs the text bytes from offset 15 to Length-8, starting from 0xFF, and compares the
        /// result with the byte at Length-7, which follows the text.
        /// </summary>
        private bool CRCD(byte[] msgMData)
        {
            byte checksum = 0xff;
            int i;

            for (i = 15; i < msgMData.Length - 7; i++)
            {
                checksum = (byte)(checksum ^ msgMData[i]);
            }

            return (checksum == msgMData[i]);
        }
        #endregion
    }
}
