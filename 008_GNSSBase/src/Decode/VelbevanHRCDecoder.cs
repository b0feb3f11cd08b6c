/*
 * Splits a buffered RTCM3 byte stream into CRC-checked frames and passes to the base RTCM3 decoder
 * only frames whose station id equals staidfiler, plus frames that carry no station id.
 * ParseByteArray appends each chunk to hrcBuffer and calls NextFrame on a snapshot array until it
 * returns false. It then drops every byte NextFrame has moved past, so a frame split across two
 * calls is completed on the next call. NextFrame reads a station id only for the message types
 * HasStationId lists.
 */
using System;
using System.Collections.Generic;

namespace GNSSBase.Decode
{
    /// <summary>
    /// HRC文件解码：HRC数据是RTCM3电文流，可含多个测站号（板卡）的数据。
    /// 只把测站号等于staidfiler的电文交给RTCM3解码；不带测站号的电文（星历）都交给解码。
    /// </summary>
    public class VelbevanHRCDecoder : CRTCM3Decode
    {
        /// <summary>
        /// 要保留的测站号，小于0时不过滤
        /// </summary>
        public int staidfiler = -1;

        /// <summary>
        /// Carries bytes between calls; after each call it is either empty or starts at a 0xD3
        /// whose frame has not fully arrived yet.
        /// </summary>
        private List<byte> hrcBuffer = new List<byte>();

        /// <summary>
        /// 解码流字节数组，按测站号过滤后交给RTCM3解码
        /// </summary>
        public new void ParseByteArray(byte[] redata, int stidx, int recount)
        {
            for (int i = 0; i < recount; i++)
            {
                hrcBuffer.Add(redata[stidx + i]);
            }
            byte[] buf = hrcBuffer.ToArray();
            int pos = 0;
            int start, length, stationId;
            // pos advances past each frame or skipped byte and ends where data still needed
            // begins.
            while (NextFrame(buf, ref pos, out start, out length, out stationId))
            {
                // A negative filter passes everything; frames without a station id report -1 and
                // so always pass.
                if (staidfiler < 0 || stationId < 0 || stationId == staidfiler)
                {
                    base.ParseByteArray(buf, start, length);
                }
            }
            // Dropping only up to pos keeps an incomplete frame at the buffer front for the next
            // call.
            hrcBuffer.RemoveRange(0, pos);
        }

        /// <summary>
        /// 从pos起找下一个CRC正确的完整RTCM3帧（0xD3，6位保留，10位长度，电文，CRC-24Q）。
        /// 找到时返回帧的起点、长度和测站号（电文不带测站号时为-1），pos移到帧后；
        /// 找不到完整帧时返回false，pos停在还需保留的数据起点。
        /// </summary>
        public static bool NextFrame(byte[] buf, ref int pos, out int start, out int length, out int stationId)
        {
            start = 0;
            length = 0;
            stationId = -1;
            while (pos < buf.Length)
            {
                if (buf[pos] != 0xD3)
                {
                    pos++;
                    continue;
                }
                // Six bytes is the smallest frame (3 header, empty payload, 3 CRC); returning
                // false leaves pos on this 0xD3 so it is retried later.
                if (buf.Length - pos < 6)
                {
                    return false;
                }
                // Example: header D3 00 13 gives msgLength 0x013 = 19, so the whole frame is 19 +
                // 6 = 25 bytes.
                int msgLength = ((buf[pos + 1] & 0x03) << 8) | buf[pos + 2];
                // Reserved bits must be zero; otherwise this 0xD3 is taken as ordinary data and
                // the scan moves one byte on.
                if ((buf[pos + 1] & 0xFC) != 0)
                {
                    pos++;
                    continue;
                }
                if (buf.Length - pos < msgLength + 6)
                {
                    return false;
                }
                byte[] frame = new byte[msgLength + 3];
                Array.Copy(buf, pos, frame, 0, msgLength + 3);
                // CRC covers header plus payload (msgLength + 3 bytes) and is stored big-endian in
                // the three bytes after the payload.
                uint crc = (uint)((buf[pos + msgLength + 3] << 16) | (buf[pos + msgLength + 4] << 8) | buf[pos + msgLength + 5]);
                // On mismatch step only one byte, so a real frame starting inside the false one is
                // still found.
                if (AshTechOptMessDecoder.CRC24(msgLength + 3, frame) != crc)
                {
                    pos++;
                    continue;
                }
                // Three payload bytes hold the 12-bit type and the 12-bit station id.
                if (msgLength >= 3)
                {
                    // Example: payload bytes 3E D0 give (0x3E << 4) | (0xD0 >> 4) = 992 + 13 =
                    // 1005.
                    int msgType = (buf[pos + 3] << 4) | (buf[pos + 4] >> 4);
                    if (HasStationId(msgType))
                    {
                        // Station id is the low nibble of the second payload byte followed by the
                        // third byte.
                        stationId = ((buf[pos + 4] & 0x0F) << 8) | buf[pos + 5];
                    }
                }
                start = pos;
                length = msgLength + 6;
                pos += length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 电文类型号后紧跟12位测站号的电文：观测值、MSM、测站坐标与天线/接收机描述
        /// </summary>
        private static bool HasStationId(int msgType)
        {
            return (msgType >= 1001 && msgType <= 1013)
                || (msgType >= 1029 && msgType <= 1033)
                || (msgType >= 1071 && msgType <= 1137)
                || msgType == 1230;
        }
    }
}
