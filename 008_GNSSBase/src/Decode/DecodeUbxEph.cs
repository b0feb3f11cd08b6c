/*
 * Turns a packed ephemeris buffer into a NavData record. The buffer holds a little-endian
 * satellite ID in bytes 0–3, then three blocks of eight little-endian 32-bit words at byte offsets
 * 8, 40 and 72, carrying the three GPS ephemeris subframes. decode unpacks each block into one
 * 256-entry bit array, most significant bit first, and reads fixed-position fields from it with
 * the nested Bits helpers. Each raw integer is scaled by a power of two, and angles also by pi to
 * turn semicircles into radians. The same bit array is refilled for each block, so every field of
 * a block must be read before the next block is unpacked, and the buffer must hold at least 104
 * bytes.
 */
using System;
using GNSSBase.BaseCls;
namespace GNSSBase.Decode
{
    public class DecodeUbxEph
    {
        /// <summary>
        /// Scale factors for the raw fields, e.g. TWO_P_4 = 16 for the clock and ephemeris
        /// reference times and TWO_P_M31 for af0, tgd and the angle terms.
        /// </summary>
        private static double TWO_P_4 = Math.Pow(2.0, 4.0);
        private static double TWO_P_M5 = Math.Pow(2.0, -5.0);
        private static double TWO_P_M19 = Math.Pow(2.0, -19.0);
        private static double TWO_P_M29 = Math.Pow(2.0, -29.0);
        private static double TWO_P_M31 = Math.Pow(2.0, -31.0);
        private static double TWO_P_M33 = Math.Pow(2.0, -33.0);
        private static double TWO_P_M43 = Math.Pow(2.0, -43.0);
        private static double TWO_P_M55 = Math.Pow(2.0, -55.0);
        private static double PI = Math.PI;
        /// <summary>
        /// Bit offsets below count from the start of the 256-entry array. Each 32-bit word takes 32
        /// positions, and every offset used skips that word's first 8 positions, so only the low 24
        /// bits of each word are read; e.g. offset 40 is bit 8 of word 1.
        /// </summary>
        public static NavData decode(byte[] dat)
        {
            NavData eph = new NavData();

            UInt32 prn = BitConverter.ToUInt32(dat, 0);

            byte[] submessage = new byte[4];
            System.Array.Copy(dat, 0, submessage, 0, submessage.Length);

            // Assembles bytes 3 down to 0 so byte 0 ends up least significant: bytes 05 00 00 00
            // give SVID 5.
            long value = (long)0;
            for (int i = submessage.Length - 1; i >= 0; i--)
            {
                value <<= 8;
                value |= Bits.getUInt(submessage[i]);
            }
            prn = (UInt32)value; /* SVID */
            int[] subframe1_words = new int[8];
            submessage = new byte[subframe1_words.Length * 4];
            // Subframe 1 is bytes 8–39; bytes 4–7 are not read.
            System.Array.Copy(dat, 8, submessage, 0, 8 * 4);
            bool[] subframe1_bits = new bool[submessage.Length * 8];
            for (int i = 0; i < subframe1_words.Length; i++)
            {
                // 传入的数据是小端的，这里需要转换成大端的
                for (int j = 3; j >= 0; j--)
                {
                    // Byte j = 3 is the word's most significant byte and goes into positions 0–7
                    // of the word's slot, byte 0 into 24–31, so a word stored as 34 12 00 00 reads
                    // as 0x00001234 in the bit array.
                    bool[] bits = Bits.intToBits(Bits.getUInt(submessage[i * 4 + j]), 8);
                    subframe1_words[i] = (int)Bits.bitsToUInt(bits);
                    for (int l = 0; l < 8; l++)
                        subframe1_bits[i * 8 * 4 + (3 - j) * 8 + l] = bits[l];
                }
            }

            // The 10-bit week only spans 0–1023; adding 2048 places it in 2048–3071, e.g. raw 200
            // becomes week 2248.
            int week = (int)Bits.bitsToUInt(Bits.subset(subframe1_bits, 8, 10)) + 2048;/* 10 bits */

            long code_on_l2 = Bits.bitsToUInt(Bits.subset(subframe1_bits, 18, 2));

            long ura = Bits.bitsToUInt(Bits.subset(subframe1_bits, 20, 4));

            int health = (int)Bits.bitsToUInt(Bits.subset(subframe1_bits, 24, 6));/* 6 bits */
            // IODC joins two bits from word 0 (positions 30–31) with eight from word 5 (168–175):
            // high bits 01 and low byte 0x2A give 0x12A = 298.
            int iodc = (int)Bits.bitsToUInt(Bits.concat(Bits.subset(subframe1_bits, 30, 2),
                    Bits.subset(subframe1_bits, 168, 8))); /* 10 bits */
            long l2p_data_flag = Bits.bitsToUInt(Bits.subset(subframe1_bits, 40, 1));

            // Signed 8-bit value; raw 0xF6 decodes to -10 via bitsTwoComplement, giving -10 ×
            // 2^-31 s.
            double tgd = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 152, 8))
                    * TWO_P_M31;
            // Unsigned 16-bit count of 16 s units, so raw 22500 gives 360000 s; the maximum 65535
            // gives 1048560 s, which fits the Int32 cast when stored.
            double toc = (Bits.bitsToUInt(Bits.subset(subframe1_bits, 176, 16))) * TWO_P_4;

            double af2 = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 200, 8))
                    * TWO_P_M55;
            double af1 = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 208, 16))
                    * TWO_P_M43;
            // 22-bit signed af0 ending at position 253; positions 254–255 of the last word are not
            // read.
            double af0 = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 232, 22))
                    * TWO_P_M31;

            int[] subframe2_words = new int[8];
            submessage = new byte[subframe2_words.Length * 4];
            // Subframe 2 is bytes 40–71.
            System.Array.Copy(dat, 5 * 8, submessage, 0, 32);
            for (int i = 0; i < subframe2_words.Length; i++)
            {
                // 传入的数据是小端的，这里需要转换成大端的
                for (int j = 3; j >= 0; j--)
                {
                    bool[] bits = Bits.intToBits(Bits.getUInt(submessage[i * 4 + j]), 8);
                    subframe2_words[i] = (int)Bits.bitsToUInt(bits);
                    // Writes into subframe1_bits, overwriting subframe 1, which is why every
                    // subframe 1 field was extracted above first.
                    for (int l = 0; l < 8; l++)
                        subframe1_bits[i * 8 * 4 + (3 - j) * 8 + l] = bits[l];
                }
            }
            int iode1 = (int)Bits.bitsToUInt(Bits.subset(subframe1_bits, 8, 8));

            double crs = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 16, 16))
                    * TWO_P_M5;
            double delta_n = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 40, 16))
                    * PI * TWO_P_M43;
            // Mean anomaly is 32 bits split across two words, 8 high bits from word 1 and 24 low
            // bits from word 2. It is concatenated before sign decoding so the sign comes from the
            // high part.
            double m0 = Bits.bitsTwoComplement(Bits.concat(Bits.subset(subframe1_bits, 56, 8),
                    Bits.subset(subframe1_bits, 72, 24))) * PI * TWO_P_M31;
            double cuc = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 104, 16))
                    * TWO_P_M29;
            // Eccentricity and sqrt(A) are unsigned 32-bit values built the same way, so
            // bitsToULong is used instead of two's complement; the largest eccentricity, (2^32 −
            // 1) × 2^-33, is just under 0.5.
            double ecc = Bits.bitsToULong(Bits.concat(Bits.subset(subframe1_bits, 120, 8),
                    Bits.subset(subframe1_bits, 136, 24))) * TWO_P_M33;
            double cus = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 168, 16))
                    * TWO_P_M29;
            // A raw value of 2^31 gives 2^31 × 2^-19 = 4096.
            double sqrta = Bits.bitsToULong(Bits.concat(Bits.subset(subframe1_bits, 184, 8),
                    Bits.subset(subframe1_bits, 200, 24))) * TWO_P_M19;
            double toe = (Bits.bitsToUInt(Bits.subset(subframe1_bits, 232, 16))) * TWO_P_4;
            // Single bit right after the 16-bit toe in the last word.
            long fitInt = Bits.bitsToUInt(Bits.subset(subframe1_bits, 232 + 16, 1));

            int[] subframe3_words = new int[8];
            submessage = new byte[subframe3_words.Length * 4];
            // Subframe 3 is bytes 72–103, so a dat shorter than 104 bytes makes Array.Copy throw.
            System.Array.Copy(dat, 9 * 8, submessage, 0, 32);
            for (int i = 0; i < subframe3_words.Length; i++)
            {
                // 传入的数据是小端的，这里需要转换成大端的
                for (int j = 3; j >= 0; j--)
                {
                    bool[] bits = Bits.intToBits(Bits.getUInt(submessage[i * 4 + j]), 8);
                    subframe3_words[i] = (int)Bits.bitsToUInt(bits);
                    for (int l = 0; l < 8; l++)
                        subframe1_bits[i * 8 * 4 + (3 - j) * 8 + l] = bits[l];
                }
            }
            double cic = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 8, 16)) * TWO_P_M29;
            double omega0 = Bits.bitsTwoComplement(Bits.concat(Bits.subset(subframe1_bits, 24, 8),
                    Bits.subset(subframe1_bits, 40, 24))) * PI * TWO_P_M31;
            double cis = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 72, 16))
                    * TWO_P_M29;
            double i0 = Bits.bitsTwoComplement(Bits.concat(Bits.subset(subframe1_bits, 88, 8),
                    Bits.subset(subframe1_bits, 104, 24))) * PI * TWO_P_M31;
            double crc = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 136, 16))
                    * TWO_P_M5;
            double w = Bits.bitsTwoComplement(Bits.concat(Bits.subset(subframe1_bits, 152, 8),
                    Bits.subset(subframe1_bits, 168, 24))) * PI * TWO_P_M31;
            // Rate of right ascension is 24-bit signed, scaled by 2^-43 semicircles and by pi into
            // radians per second.
            double omega_dot = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 200, 24))
                    * TWO_P_M43 * Math.PI;
            int iode2 = (int)(Bits.bitsToUInt(Bits.subset(subframe1_bits, 232, 8)));
            // Inclination rate is 14 bits signed, at positions 240–253.
            double idot = Bits.bitsTwoComplement(Bits.subset(subframe1_bits, 240, 14)) * TWO_P_M43 * Math.PI;

            eph.ulPRN = (UInt32)prn;
            eph.lWeek = week;
            eph.iSatHealth = health;
            eph.dSatPrec = ura;
            eph.dIODC = iodc;
            eph.dTGD = tgd;
            // toc and toe are multiples of 16 s well inside the Int32 range, so the casts lose
            // nothing.
            eph.lToc = ((Int32)toc);
            eph.dAf0 = af0;
            eph.dAf1 = af1;
            eph.dAf2 = af2;
            eph.iIODE = iode1;
            eph.dCrs = crs;
            eph.dDlta_N = delta_n;
            eph.dM0 = m0;
            eph.dCuc = cuc;
            eph.dE = (ecc);
            eph.dCus = cus;
            eph.dSqr_A = (sqrta);
            eph.lToe = ((Int32)toe);
            eph.Fit_Interval = fitInt;
            eph.dCic = (cic);
            eph.dW = w;
            eph.dCis = (cis);
            eph.dI = i0;
            eph.dCrc = crc;
            eph.dOmega = omega0;
            eph.dOmegaDot = omega_dot;
            eph.iIODE = iode2;
            eph.dIdot = idot;

            return eph;
        }
        /// <summary>
        /// Bit-array helpers in which index 0 is the most significant bit; values are built and
        /// split in that order, and subset returns null instead of throwing when a range runs past
        /// the end.
        /// </summary>
        public class Bits
        {
            /**
             * Converts a bit buffer into a long value.
             *
             * @param bits
             *            an array of bits (in boolean type)
             * @return the final value in long type
             */
            public static long bitsToUInt(bool[] bits)
            {
                // Reads from the last bit upward, doubling the place value each step: [1,0,1]
                // gives 1 + 4 = 5, and an empty array gives 0.
                long value = 0;
                long accum = 1;
                for (int i = bits.Length - 1; i >= 0; i--)
                {
                    if (bits[i])
                    {
                        value += accum;
                    }

                    accum *= 2;
                }
                return value;
            }
            /// <summary>
            /// Same algorithm as bitsToUInt, so the same bits give the same result.
            /// </summary>
            public static long bitsToULong(bool[] bits)
            {
                long value = 0;
                long accum = 1;
                for (int i = bits.Length - 1; i >= 0; i--)
                {
                    if (bits[i])
                    {
                        value += accum;
                    }

                    accum *= 2;
                }
                return value;
            }

            /**
             * Converts a bit buffer into a binary string.
             *
             * @param b
             *            an array of bits (in boolean type)
             * @return the final value in binary type
             */
            public static String bitsToStr(bool[] b)
            {
                // Characters follow array order, so index 0 appears first; an empty array gives an
                // empty string.
                String s = "";
                for (int i = 0; i < b.Length; i++)
                {
                    if (b[i])
                        s += '1';
                    else
                        s += '0';
                }
                return s;
            }
            /**
             * Converts a bit array to the corresponding two's complement - an array of
             * bits whose first bit is bits[0]
             *
             * @param bits
             *            an array of bits
             * @return the final value
             */
            public static long bitsTwoComplement(bool[] bits)
            {
                long val;
                // A clear leading bit means the value is non-negative and is read directly.
                if (!bits[0])
                {
                    val = bitsToUInt(bits);
                }
                else
                {
                    bool[] bits_delta = new bool[bits.Length];
                    for (int i = 0; i < bits.Length; i++)
                        bits_delta[i] = !bits[i];

                    // Negative case: invert every bit, add one, then negate. For [1,1,0] the
                    // inverse is 001 = 1, so the result is -(1 + 1) = -2.
                    val = -1 * (bitsToUInt(bits_delta) + 1);
                }
                return val;
            }

            /// <summary>
            /// Renders the low 8 bits of b as an eight-character string, most significant bit
            /// first: 5 gives 00000101.
            /// </summary>
            public static String byteToStr(int b)
            {
                bool[] bits = rollByteToBits(b);
                return bitsToStr(bits);
            }

            /**
             * Compares the contents of two boolean arrays.
             *
             * @param b1 buffer 1
             * @param b2 buffer 2
             * @return true if they match false if not
             */
            public static bool compare(bool[] b1, bool[] b2)
            {
                // Starts false for an empty b1 or a length mismatch, so two empty arrays do not
                // compare equal; the loop then stops at the first differing position.
                bool res = ((b1.Length > 0) && (b1.Length == b2.Length)) ? true : false;

                for (int i = 0; res && (i < b1.Length); i++)
                {
                    res = (b1[i] == b2[i]);
                }
                return res;
            }

            /**
             * Concatenates two bit buffers.
             *
             * @param b1 buffer 1
             * @param b2 buffer 2
             * @return bitbuffer containing bits from both buffers
             */
            public static bool[] concat(bool[] b1, bool[] b2)
            {
                bool[] res;

                // b1's bits come first, so concat(high, low) puts b1 in the most significant
                // positions.
                res = new bool[b1.Length + b2.Length];
                for (int i = 0; i < b1.Length; i++)
                {
                    res[i] = b1[i];
                }
                for (int i = 0; i < b2.Length; i++)
                {
                    res[i + b1.Length] = b2[i];
                }
                return res;
            }

            /// <summary>
            /// Returns null for an empty array, because subset rejects start 0 when the length is
            /// 0.
            /// </summary>
            public static bool[] copy(bool[] b)
            {
                return subset(b, 0, b.Length);
            }

            /**
             * Converts a byte to an array of bits.
             *
             * @param b
             *            the byte to encode.
             * @param length
             *            the number of bits to encode.
             * @return an array of bits, most significant bit first.
             */
            public static bool[] byteToBits(byte b, int length)
            {
                // Bits are filled from the end, with each remainder of division by 2 becoming the
                // next more significant bit, so only the low length bits are kept.
                int value = getUInt(b);
                bool[] bits = new bool[length];
                for (int i = 0; i < length; i++)
                {
                    bits[length - 1 - i] = (value % 2 == 1);
                    value = value / 2;
                }
                return bits;
            }

            /// <summary>
            /// Same end-first filling as byteToBits, applied to an int: intToBits(0xA5, 8) gives
            /// 10100101.
            /// </summary>
            public static bool[] intToBits(int ii, int length)
            {
                bool[] bits = new bool[length];
                for (int i = 0; i < length; i++)
                {
                    bits[length - 1 - i] = (ii % 2 == 1);
                    ii = ii / 2;
                }
                return bits;
            }
            /// <summary>
            /// Fixed eight-bit form of intToBits with the same bit order.
            /// </summary>
            public static bool[] rollByteToBits(int ii)
            {
                bool[] bits = new bool[8];
                for (int i = 7; i > -1; i--)
                {
                    bits[i] = (ii % 2 == 1);
                    ii = ii / 2;
                }
                return bits;
            }


            /**
             * This method generates an copy of a subset of the bit buffer.
             *
             * @param b
             *            the original bit buffer
             * @param start
             *            the start index
             * @param length
             *            the number of bits to copy
             * @return an bit buffer
             */
            public static bool[] subset(bool[] b, int start, int length)
            {
                bool[] res;

                // Null comes back when start is at or past the end, or when start + length exceeds
                // the array length, including a zero-length request at the very end.
                if ((start >= b.Length) || ((start + length) > b.Length))
                {
                    res = null;
                }
                else
                {
                    res = new bool[length];
                    for (int i = 0; i < length; i++)
                    {
                        res[i] = b[start + i];
                    }
                }
                return res;
            }
            public static byte[] tobytes(bool[] bits)
            {
                // Only whole bytes are produced, and trailing bits beyond a multiple of 8 are
                // ignored; each group of 8 is read most significant bit first.
                byte[] buf = new byte[bits.Length / 8];

                int offset = 0;

                for (int i = 0; i < bits.Length / 8; i++)
                {
                    buf[i] = (byte)(bitsToUInt(subset(bits, offset, 8)));
                    offset += 8;
                }

                return buf;
            }

            /// <summary>
            /// Returns the byte's value as an int in 0–255.
            /// </summary>
            public static int getUInt(byte b)
            {
                if (b < 0)
                {
                    return ((256) + b);
                }
                return b;
            }
            /// <summary>
            /// Little-endian: the last element is shifted in first, so l[0] ends up least
            /// significant; {0x01, 0x02} gives 0x0201 = 513.
            /// </summary>
            public static long byteToLong(byte[] l)
            {
                Int64 bw = 0;
                for (int i = l.Length - 1; i >= 0; i--)
                {
                    bw <<= 8;
                    bw |= getUInt(l[i]);
                }
                return bw;
            }
            /// <summary>
            /// Same little-endian assembly into 32 bits; bytes past the first four are shifted in
            /// first and pushed out of the result.
            /// </summary>
            public static int byteToInt(byte[] l)
            {
                int bw = 0;
                for (int i = l.Length - 1; i >= 0; i--)
                {
                    bw <<= 8;
                    bw |= getUInt(l[i]);
                }
                return bw;
            }
        }

    }
}
