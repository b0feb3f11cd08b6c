/*
 * Rebuilds binary frames from a byte stream that can arrive in pieces, and turns each checked
 * frame into a dictionary of sensor readings. Each chunk is added to the inherited byteBuffer.
 * decode then scans for the 0xAA 0x44 0x18 header, reads a 4-byte length and cuts out the whole
 * frame. Frames that pass the byte-sum check are split into GPS week, seconds, a message id and
 * ASCII text. That text is parsed by message id into PR, TD and HR values, which are added to
 * MDataDictionary with hasValue set. The header flags, length counter, buffer length and resume
 * index persist between calls, so one frame may span several chunks.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GNSSBase.MDataDecode
{
    public class WUSHMDDecode : BaseDecodeMData
    {
        /// <summary>
        /// Holds the four length bytes that follow the header; they are read into a length once all
        /// four have arrived.
        /// </summary>
        private byte[] leng = new byte[4];
        /// <summary>
        /// True once the full three-byte header has been matched; bytes are then read as length
        /// bytes and frame body instead of being fed to the header matcher.
        /// </summary>
        bool isHead = false;
        bool isH1 = false;
        bool isH2 = false;
        /// <summary>
        /// Number of length bytes collected so far (0–4); it is also used briefly as the write
        /// index when the buffer is compacted.
        /// </summary>
        int m = 0; // 比较长度计数器;
        /// <summary>
        /// Number of valid bytes at the front of byteBuffer.
        /// </summary>
        int datalength = 0;
        /// <summary>
        /// Index where the next decode pass resumes, so bytes already scanned are not fed to the
        /// header matcher again.
        /// </summary>
        int stindex = 0;
        /// <summary>
        /// While the length is being read this is the index of the last header or length byte; the
        /// frame's start and end are computed from it.
        /// </summary>
        int currentIndex = 0; //当前位置
        public override void DecordByteArray(byte[] byts, int startIndex, int length)
        {
            //多数据处理
            if (datalength + length > byteBuffer.Length)
            {
                // If the new chunk would not fit, all buffered bytes are dropped and the chunk is
                // written from the start of the buffer.
                datalength = 0;
                stindex = 0;
            }
            for (int i = 0; i < length; i++)
            {
                byteBuffer[datalength++] = byts[startIndex + i];
            }
            //进行解码
            decode();
        }
        private void decode()
        {
            // The loop index can be reset to -1 inside the loop after a frame is taken out, which
            // restarts the scan from the compacted front of the buffer.
            for (int i = stindex; i < datalength; i++)
            {
                if (!isHead)
                {
                    OnRxCharPretreat(byteBuffer[i]);
                    currentIndex = i;
                    
                }
                else
                {
                    // The four bytes after the header are stored in leng. Any byte after that
                    // leaves the loop waiting until the whole frame is buffered.
                    if (m < 4)
                    {
                        leng[m++] = byteBuffer[i];
                        currentIndex = i;
                    }
                    else
                    {//提取出有效数据并处理数据

                        // BitConverter reads the length in the platform's byte order. It counts
                        // the bytes after the length field except the final checksum byte.
                        int frameLength = BitConverter.ToInt32(leng, 0);
                        // A negative or oversized length means a false header, so the matcher
                        // restarts.
                        if (frameLength < 0 || frameLength > byteBuffer.Length)
                        {
                            isHead = false;
                            m = 0;
                        }
                        else if (currentIndex + 2 + frameLength <= datalength)
                        {
                            // The frame is 3 header bytes, 4 length bytes, frameLength body bytes
                            // and 1 checksum byte. For example, frameLength 20 gives a 28-byte
                            // array.
                            byte[] wushData = new byte[8 + frameLength];
                            int k = 0;

                            int q = 0;
                            // currentIndex is the last length byte, so going back 6 reaches the
                            // 0xAA byte that starts the frame.
                            q = currentIndex - 6;
                            for (; q < currentIndex + 2 + frameLength; q++)
                            {
                                wushData[k++] = byteBuffer[q];
                            }
                            OnRxChar(wushData);
                            m = 0;
                            // currentIndex now equals q, the first index after the frame.
                            currentIndex = currentIndex + frameLength + 2;
                            // Moves the bytes after the frame to the front of the buffer so that
                            // any following frame is scanned from index 0.
                            for (int n = q; n < datalength; n++)
                            {
                                byteBuffer[m++] = byteBuffer[n];
                            }
                            // With currentIndex equal to q, this leaves the count of bytes that
                            // remain after the frame.
                            datalength = datalength - currentIndex;
                            isHead = false;
                            // Both are set to -1 so that the increments at the end of this pass
                            // bring them to 0.
                            stindex = -1;
                            i = -1;
                            m = 0;
                        }
                    }
                }
                // Keeps stindex one past the last scanned byte, so the next call resumes scanning
                // there.
                stindex++;
            }
            //超长度处理，防止出现数据较多，找不到结束标志导致 溢出或无限增长问题
            if (datalength > 3000)
            {
                // Once more than 3000 bytes are buffered without a frame being completed, only the
                // last 100 bytes are kept and the frame state is cleared. The isH1 and isH2 header
                // flags are not reset.
                for (int i = 0; i < 100; i++)
                {
                    byteBuffer[i] = byteBuffer[datalength - 100 + i];
                }
                datalength = 100;
                stindex = 0;
                isHead = false;
                m = 0;
            }

        }

        #region 预处理
        private bool OnRxCharPretreat(byte ch)
        {
            // Convert.ToString with base 16 gives lowercase hex without padding, so ToUpper is
            // applied before each comparison with a two-digit constant.
            string bs = Convert.ToString(ch, 16);
            if (!isH1)
            {
                if (bs.ToUpper() == "AA")
                {
                    isH1 = true;
                }
                return false;
            }
            else
            {
                if (!isH2)
                {
                    if (bs.ToUpper() == "44")
                    {
                        isH2 = true;
                    }
                    else
                    {
                        // If the byte after 0xAA is not 0x44, the match only stays alive when that
                        // byte is itself 0xAA and could start a new header.
                        isH1 = bs.ToUpper() == "AA";
                    }
                    return false;
                }
                else
                {
                    // A third byte of 0x18 completes the header. Both partial flags are cleared
                    // for the next frame.
                    if (bs.ToUpper() == "18")
                    {
                        isHead = true;
                        isH1 = false;
                        isH2 = false;
                        return true;
                    }
                    else
                    {
                        if (bs.ToUpper() == "AA")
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
            }
        }
        #endregion
        #region 接收到信息头串后解析
        private bool OnRxChar(byte[] chs)
        {
            try
            {
                if (CRC(chs))
                {
                    MDataStruct mDS;

                    // Offset 7 is the first byte after the 3-byte header and the 4-byte length.
                    // The week uses 2 bytes, the millisecond count 4 bytes from offset 9, and the
                    // id 2 bytes from offset 13.
                    mDS.gpsWeek = BitConverter.ToUInt16(chs, 7);
                    // The millisecond count is divided by 1000 and rounded to whole seconds. For
                    // example, 345678900 becomes 345678.9, which rounds to 345679.
                    mDS.gpsSecond = Convert.ToUInt32(BitConverter.ToUInt32(chs, 9) / 1000.0);
                    // The id is written as lowercase hex padded to four digits. For example, 3
                    // becomes "0x0003".
                    mDS.msgId = "0x"+Convert.ToString(BitConverter.ToInt16(chs,13),16).PadLeft(4,'0');
                    // The text runs from offset 15 up to, but not including, the final checksum
                    // byte, which gives length-16 characters.
                    mDS.mDataString = System.Text.Encoding.ASCII.GetString(chs, 15, chs.Length - 16);
                    if ("0x0003" == mDS.msgId)
                    {
                        // Message 0x0003 must also pass the XOR check carried inside its text.
                        if (!CRCD(chs))
                        {
                            return false;
                        }
                    }
                    decordData(mDS);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception from parsing the frame or its text, such as a Substring index out
                // of range, makes the frame count as rejected.
                return false;
            }
        }

        
        #endregion

        #region 数据解析
        private void decordData(MDataStruct mDS)
        {
            string data = "";
            BaseTypeMData baseMessage = new BaseTypeMData();
            Dictionary<string, SenseData> dic = new Dictionary<string, SenseData>();
            SenseData sd = new SenseData();

            baseMessage.gpsWeek = mDS.gpsWeek;
            baseMessage.gpsSecond = mDS.gpsSecond;
            baseMessage.msgId = mDS.msgId;
            // Every result dictionary starts with the gpsWeek, gpsSecond and msgId entries. The
            // PR, TD and HR entries are added only when the text parses for a known id.
            sd.dataType = "gpsWeek"; sd.data = baseMessage.gpsWeek; dic.Add("gpsWeek", sd);
            sd = new SenseData(); sd.dataType = "gpsSecond"; sd.data = baseMessage.gpsSecond; dic.Add("gpsSecond", sd);
            sd = new SenseData(); sd.dataType = "msgId"; sd.msgId = baseMessage.msgId; dic.Add("msgId", sd);

            data = mDS.mDataString;
            #region 测试数据
            if ("0x0001" == mDS.msgId)
            {
                // Comma-separated text. At least 14 fields are required. Values come from fields
                // 3, 7 and 11 and their IDs from fields 5, 9 and 13. PR is multiplied by 1000 when
                // it parses.
                string[] strs = data.Split(',');
                if (strs.Length > 13)
                {
                    if (!double.TryParse(strs[3], out baseMessage.PR))
                    {
                        baseMessage.PR = 0;
                    }
                    else
                    {
                        baseMessage.PR = baseMessage.PR * 1000;
                    }
                    baseMessage.PRID = strs[5];
                    if (!double.TryParse(strs[7], out baseMessage.TD))
                    {
                        baseMessage.TD = 0;
                    }
                    baseMessage.TDID = strs[9];

                    if (!double.TryParse(strs[11], out baseMessage.HR))
                    {
                        baseMessage.HR = 0;
                    }
                    baseMessage.HRID = strs[13].Trim();
                    sd = new SenseData(); sd.dataType = "PR"; sd.data = baseMessage.PR; sd.senseID = baseMessage.PRID; dic.Add("PR", sd);
                    sd = new SenseData(); sd.dataType = "TD"; sd.data = baseMessage.TD; sd.senseID = baseMessage.TDID; dic.Add("TD", sd);
                    sd = new SenseData(); sd.dataType = "HR"; sd.data = baseMessage.HR; sd.senseID = baseMessage.HRID; dic.Add("HR", sd);
                    MDataDictionary.Add(dic);
                    hasValue = true;
                }
            }
            #endregion
            #region 作业数据
            if ("0x0002" == mDS.msgId)
            {
                string[] strs = data.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                if (strs.Length > 3)
                {
                    // Text split on '='. The last 7, 5 and 2 characters of pieces 1, 2 and 3 are
                    // removed before parsing. For example, "12.5abcdefg" becomes 12.5.
                    if (!double.TryParse(strs[1].Substring(0, strs[1].Length - 7), out baseMessage.PR))
                    {
                        baseMessage.PR = 0;
                    }
                    baseMessage.PRID = null;

                    if (!double.TryParse(strs[2].Substring(0, strs[2].Length - 5), out baseMessage.TD))
                    {
                        baseMessage.TD = 0;
                    }
                    baseMessage.TDID = null;

                    if (!double.TryParse(strs[3].Substring(0, strs[3].Length - 2), out baseMessage.HR))
                    {
                        baseMessage.HR = 0;
                    }
                    baseMessage.HRID = null;
                    sd = new SenseData(); sd.dataType = "PR"; sd.data = baseMessage.PR; sd.senseID = baseMessage.PRID; dic.Add("PR", sd);
                    sd = new SenseData(); sd.dataType = "TD"; sd.data = baseMessage.TD; sd.senseID = baseMessage.TDID; dic.Add("TD", sd);
                    sd = new SenseData(); sd.dataType = "HR"; sd.data = baseMessage.HR; sd.senseID = baseMessage.HRID; dic.Add("HR", sd);
                    MDataDictionary.Add(dic);
                    hasValue = true;
                }
            }
            #endregion
            #region 作业数据，坐标解析 ，只解析坐标
            if ("0x0003" == mDS.msgId)
            {
                string[] strs = data.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (strs.Length > 20)
                {
                    string valueStr = strs[12].Trim();
                    // A decimal point is placed before the last digit of token 12. For example,
                    // "1234" becomes 123.4.
                    if (!double.TryParse(valueStr.Substring(0, valueStr.Length - 1) + "." + valueStr.Substring(valueStr.Length - 1, 1), out baseMessage.PR))
                    {
                        baseMessage.PR = 0;
                    }
                    baseMessage.PRID = null;

                    valueStr = strs[4].Trim();
                    // Token 4 is read as a sign digit followed by three digits, with a point
                    // before the last one. For example, "1253" gives -25.3 and "0253" gives 25.3.
                    if (double.TryParse(valueStr.Substring(1, 2) + "." + valueStr.Substring(3, 1), out baseMessage.TD))
                    {
                        if ("1" == valueStr.Substring(0, 1))
                        {
                            baseMessage.TD = -baseMessage.TD;
                        }
                    }
                    else
                    {
                        baseMessage.TD = 0;
                    }
                    baseMessage.TDID = null;

                    valueStr = strs[9].Trim();
                    if (!double.TryParse(valueStr, out baseMessage.HR))
                    {
                        baseMessage.HR = 0;
                    }
                    baseMessage.HRID = null;
                    sd = new SenseData(); sd.dataType = "PR"; sd.data = baseMessage.PR; sd.senseID = baseMessage.PRID; dic.Add("PR", sd);
                    sd = new SenseData(); sd.dataType = "TD"; sd.data = baseMessage.TD; sd.senseID = baseMessage.TDID; dic.Add("TD", sd);
                    sd = new SenseData(); sd.dataType = "HR"; sd.data = baseMessage.HR; sd.senseID = baseMessage.HRID; dic.Add("HR", sd);
                    MDataDictionary.Add(dic);
                    hasValue = true;
                }
            }
            #endregion
      
        }
        #endregion
       
        #region 校验
        //CRC
        private bool CRC(byte[] msgData)
        {
            //计算
            int sum = 0;
            // The last byte must equal the sum of all the bytes before it, modulo 256.
            int crcValue = Convert.ToInt32(msgData[msgData.Length - 1]);
            for (int i = 0; i < msgData.Length - 1; i++)
            {
                sum += msgData[i];
            }

            if (sum % 256 != crcValue)
            {
                return false;
            }
            return true;
        }

        private bool CRCD(byte[] msgMData)
        {
            // Starting at 0xFF and XORing with 0xFF at the end cancel out, so the result is the
            // XOR of bytes 15 through length-5. It is compared with the byte at length-4. For
            // example, text bytes 0x31 and 0x32 give 0x03.
            byte sum = 0xFF;
            int i = 15;
            for (; i < msgMData.Length - 4; i++)
            {
                sum ^= msgMData[i];
            }
            sum ^= 0xFF;
            if (sum == msgMData[i])
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
       
    }
}
