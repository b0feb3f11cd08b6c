/*
 * Builds RTCM 3 test frames. BitWriter packs fields most significant bit first, and Frame adds the
 * preamble, the length and a 24-bit CRC.
 */
using System;
using System.Collections.Generic;

namespace GNSSBase.Tests
{
    /// <summary>MSB-first bit writer for building RTCM 3 payloads; negative values are written in two's complement.</summary>
    internal class BitWriter
    {
        private readonly List<bool> bits = new List<bool>();

        public BitWriter Put(long value, int len)
        {
            // Only the low len bits of value are written, so -1 with len 4 becomes 1111.
            for (int i = len - 1; i >= 0; i--) bits.Add(((value >> i) & 1) != 0);
            return this;
        }

        public byte[] ToBytes()
        {
            // Rounds up to whole bytes; unused bits at the end stay zero.
            byte[] b = new byte[(bits.Count + 7) / 8];
            for (int i = 0; i < bits.Count; i++)
            {
                if (bits[i]) b[i / 8] |= (byte)(0x80 >> (i % 8));
            }
            return b;
        }
    }

    internal static class Rtcm3Frames
    {
        /// <summary>D3, 6 zero bits, 10-bit length, payload, CRC-24Q over all of it.</summary>
        public static byte[] Frame(byte[] payload)
        {
            byte[] f = new byte[payload.Length + 6];
            f[0] = 0xD3;
            // The 10-bit length puts its top two bits in byte 1, so payloads up to 1023 bytes fit.
            f[1] = (byte)(payload.Length >> 8);
            f[2] = (byte)payload.Length;
            Array.Copy(payload, 0, f, 3, payload.Length);
            uint crc = 0;
            // Bitwise CRC over the header and payload. Each byte is XORed into the top of a 24-bit
            // register, which is shifted and reduced whenever a bit reaches bit 24.
            for (int i = 0; i < payload.Length + 3; i++)
            {
                crc ^= (uint)f[i] << 16;
                for (int j = 0; j < 8; j++)
                {
                    crc <<= 1;
                    if ((crc & 0x1000000) != 0) crc ^= 0x1864CFB;
                }
            }
            f[payload.Length + 3] = (byte)(crc >> 16);
            f[payload.Length + 4] = (byte)(crc >> 8);
            f[payload.Length + 5] = (byte)crc;
            return f;
        }
    }
}
