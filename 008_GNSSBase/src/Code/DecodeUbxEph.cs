/*
 * Turns the payload of a u-blox GPS ephemeris message into a NavData record. The nested Bits
 * helpers treat a bool array as a big-endian bit string, with index 0 as the most significant bit,
 * and convert it to and from integers, bytes and text. decode lays each block of eight
 * little-endian 32-bit words out as such a bit string. It then cuts fixed-position fields from it
 * with subset and concat, converts them with bitsToUInt or bitsTwoComplement, and multiplies them
 * by the power-of-two scale factors in the static fields. The same 256-bit buffer is refilled for
 * each of the three blocks, so a block's fields must be read before the next block is loaded.
 */
using System;
using GNSSBase.BaseCls;
namespace Code
{
    public class DecodeUbxEph
    {
        /// <summary>
        /// Scale factors named by their power of two: TWO_P_4 is 2^4 and each TWO_P_Mn is 2^-n,
        /// e.g. TWO_P_M5 is 0.03125. Raw ephemeris integers are multiplied by these to get physical
        /// values.
        /// </summary>
        private static double TWO_P_4 = 16, TWO_P_M5 = 0.03125, TWO_P_M19 = 1.9073486328125E-06, TWO_P_M29 = 1.862645149230957E-09, TWO_P_M31 = 4.656612873077393E-10, TWO_P_M33 = 1.1641532182693481E-10, TWO_P_M43 = 1.1368683772161603E-13, TWO_P_M55 = 2.7755575615628914E-17, PI = Math.PI;
        /// <summary>
        /// Bit-string helpers in which bool[] index 0 is always the most significant bit.
        /// </summary>
        public class Bits
        {
            /// <summary>
            /// Reads the array as an unsigned binary number, walking from the last element
            /// backwards while doubling the place value p; {true, false, true} gives 5, and an
            /// empty array gives 0.
            /// </summary>
            public static long bitsToUInt(bool[] bits)
            {
                long rslt = 0;
                long p = 1;
                for (int i = bits.Length - 1; i >= 0; i--)
                {
                    if (bits[i]) rslt += p;
                    p *= 2;
                }
                return rslt;
            }
            /// <summary>
            /// Same computation as bitsToUInt; both accumulate in a long, so inputs of up to 63
            /// bits stay positive.
            /// </summary>
            public static long bitsToULong(bool[] bits)
            {
                long rslt = 0;
                long p = 1;
                for (int i = bits.Length - 1; i >= 0; i--)
                {
                    if (bits[i]) rslt += p;
                    p *= 2;
                }
                return rslt;
            }
            /// <summary>
            /// Renders the bits as a string of '0' and '1' in array order, so the most significant
            /// bit comes first.
            /// </summary>
            public static String bitsToStr(bool[] b)
            {
                String rslt = "";
                for (int i = 0; i < b.Length; i++)
                {
                    if (b[i])
                        rslt += "1";
                    else
                        rslt += "0";
                }
                return rslt;
            }
            /// <summary>
            /// Treats bits[0] as the sign bit of a two's-complement number as wide as the array. A
            /// negative value is found by inverting every bit, reading the result as unsigned,
            /// adding one and negating: 11111110 inverts to 00000001, giving -(1 + 1) = -2. The
            /// array must not be empty, since bits[0] is read first.
            /// </summary>
            public static long bitsTwoComplement(bool[] bits)
            {
                long rslt;
                if (!bits[0])
                {
                    rslt = bitsToUInt(bits);
                }
                else
                {
                    bool[] newBits = new bool[bits.Length];
                    for (int i = 0; i < bits.Length; i++)
                    {
                        newBits[i] = !bits[i];
                    }
                    rslt = -1 * (bitsToUInt(newBits) + 1);
                }
                return rslt;
            }
            /// <summary>
            /// byteToStr(5) gives "00000101".
            /// </summary>
            public static String byteToStr(int b)
            {
                return bitsToStr(rollByteToBits(b));
            }
            /// <summary>
            /// The loop body is empty: the increment clause stores whether the current pair
            /// matches, and the condition stops at the first mismatch. Empty arrays or arrays of
            /// different lengths return false.
            /// </summary>
            public static bool compare(bool[] b1, bool[] b2)
            {
                bool rslt = b1.Length != 0 && b1.Length == b2.Length;
                for (int i = 0; rslt && i < b1.Length; rslt = b1[i] == b2[i], i++)
                {
                }
                return rslt;
            }
            /// <summary>
            /// Returns a new array holding b1 followed by b2; decode uses it to join a field split
            /// across two words, with b1 supplying the high bits.
            /// </summary>
            public static bool[] concat(bool[] b1, bool[] b2)
            {
                bool[] rslt = new bool[b1.Length + b2.Length];
                for (int i = 0; i < b1.Length; i++)
                {
                    rslt[i] = b1[i];
                }
                for (int i = 0; i < b2.Length; i++)
                {
                    rslt[i + b1.Length] = b2[i];
                }
                return rslt;
            }
            /// <summary>
            /// 复制一个bool数组
            /// </summary>
            /// <param name="b"></param>
            /// <returns></returns>
            public static bool[] copy(bool[] b)
            {
                return subset(b, 0, b.Length);
            }
            /// <summary>
            /// 把一个字节转换为 0 和 1 表示的数组
            /// </summary>
            /// <param name="b"></param>
            /// <param name="length"></param>
            /// <returns></returns>
            public static bool[] byteToBits(byte b, int length)
            {
                int ii = getUInt(b);
                bool[] rslt = new bool[length];
                // Fills from the right, so only the low length bits of the byte are kept:
                // byteToBits(5, 4) gives 0101.
                for (int i = 0; i < length; i++)
                {
                    rslt[length - 1 - i] = ii % 2 == 1;
                    ii /= 2;
                }
                return rslt;
            }
            /// <summary>
            /// Same right-to-left fill as byteToBits, applied to an int; bits above length are
            /// dropped, so a non-negative value with length 8 yields its low byte, most significant
            /// bit first.
            /// </summary>
            public static bool[] intToBits(int ii, int length)
            {
                
                bool[] rslt = new bool[length];
                for (int i = 0; i < length; i++)
                {
                    rslt[length - 1 - i] = ii % 2 == 1;
                    ii /= 2;
                }
                return rslt;
            }
            /// <summary>
            /// Always returns the eight low bits of ii, most significant first, e.g. 0xB5 becomes
            /// 10110101.
            /// </summary>
            public static bool[] rollByteToBits(int ii)
            {
                bool[] rslt = new bool[8];
                for (int i = 7; i > -1; i--)
                {
                    rslt[i] = ii % 2 == 1;
                    ii /= 2;
                }
                return rslt;
            }
            public static bool[] subset(bool[] b, int start, int length)
            {
                bool[] rslt;
                // Returns null instead of throwing when the range runs past the end, and also when
                // start equals the array length, even for a zero-length request.
                if (start >= b.Length || start + length > b.Length)
                    rslt = null;
                else
                {
                    rslt = new bool[length];
                    for (int i = 0; i < length; i++)
                    {
                        rslt[i] = b[start + i];
                    }
                }
                return rslt;
            }
            public static byte[] tobytes(bool[] bits)
            {
                // Packs each full group of eight bits into one byte, with the first bit most
                // significant; trailing bits beyond a multiple of eight are dropped, so 12 bits
                // yield one byte.
                byte[] rslt = new byte[bits.Length / 8];
                int index = 0;
                for (int i = 0; i < bits.Length / 8; i++)
                {
                    rslt[i] = (byte)bitsToUInt(subset(bits, index, 8));
                    index += 8;
                }
                return rslt;
            }
            /// <summary>
            /// 把一个字节转换为 0～256 范围的整型
            /// </summary>
            /// <param name="b"></param>
            /// <returns></returns>
            public static int getUInt(byte b)
            {
                if (b < 0)
                {
                    return 0x100 + b;
                }
                // byte is unsigned in C#, so this returns its value in the range 0 to 255.
                return (int)b;
            }
            /// <summary>
            /// Reads the bytes as a little-endian number: the last byte is shifted in first and
            /// ends up most significant, so {0x01, 0x02} gives 0x0201 = 513.
            /// </summary>
            public static long byteToLong(byte[] l)
            {
                long rslt = 0;
                for (int i = l.Length - 1; i >= 0; i--)
                {
                    rslt <<= 8;
                    rslt |= getUInt(l[i]);
                }
                return rslt;
            }
            /// <summary>
            /// Same little-endian assembly into an int; with more than four bytes, the high bytes
            /// shifted in first are pushed out.
            /// </summary>
            public static int byteToInt(byte[] l)
            {
                int rslt = 0;
                for (int i = l.Length - 1; i >= 0; i--)
                {
                    rslt <<= 8;
                    rslt |= getUInt(l[i]);
                }
                return rslt;
            }
        }
        /// <summary>
        /// @brief  decode UBLOX raw ephemeris
        /// </summary>
        /// <param name="dat"></param>
        /// <returns></returns>
        public static NavData decode(byte[] dat)
        {
            // dat is the ephemeris payload: a 4-byte little-endian satellite number, then three
            // blocks of eight 32-bit little-endian words at offsets 8, 40 and 72. It must
            // therefore be at least 104 bytes long.
            NavData rslt = new NavData();

            uint PRN = BitConverter.ToUInt32(dat, 0);
            byte[] wordBytes = new byte[4];
            Array.Copy(dat, 0, wordBytes, 0, wordBytes.Length);
            // The satellite number is rebuilt by shifting in bytes 3 down to 0, which gives the
            // little-endian value on any machine byte order.
            long satNumber = 0;
            for (int i = 3; i >= 0; i--)
            {
                satNumber <<= 8;
                satNumber |= Bits.getUInt(wordBytes[i]);
            }
            PRN = (uint)satNumber;


            int[] sfid = new int[8];
            wordBytes = new byte[sfid.Length * 4];
            Array.Copy(dat, 8, wordBytes, 0, 8 * 4);
            // 256 bits, one 32-bit slot per word; the same array is reused for all three blocks.
            bool[] bits = new bool[wordBytes.Length * 8];
            for (int j = 0; j < sfid.Length; j++)
            {
                // Byte 3 of each little-endian word is written first (3 - i = 0), so word j lands
                // big-endian in bits j*32 to j*32+31.
                for (int i = 3; i >= 0; i--)
                {
                    bool[] byteBits = Bits.intToBits(Bits.getUInt(wordBytes[j * 4 + i]), 8);
                    sfid[j] = (int)Bits.bitsToUInt(byteBits);
                    for (int k = 0; k < 8; k++)
                    {
                        bits[(j * 8 * 4) + ((3 - i) * 8) + k] = byteBits[k];
                    }
                }
            }
            // Every field starts at offset 8 or later within its 32-bit slot, so only the low 24
            // bits of each word carry data; bit 40, for example, is bit 8 of word 1. The 10-bit
            // week gets 2048 added, so a raw value of 200 becomes week 2248.
            int week = (int)Bits.bitsToUInt(Bits.subset(bits, 8, 10)) + 2048;
            int L2_code = (int)Bits.bitsToUInt(Bits.subset(bits, 18, 2));
            int sat_prec = (int)Bits.bitsToUInt(Bits.subset(bits, 20, 4));
            int health = (int)Bits.bitsToUInt(Bits.subset(bits, 24, 6));
            // IODC is split: its two high bits end word 0 (bits 30 and 31) and its eight low bits
            // start word 5 (bit 168); concat joins them into a 10-bit number.
            int IODC = (int)Bits.bitsToUInt(Bits.concat(Bits.subset(bits, 30, 2), Bits.subset(bits, 168, 8)));
            int L2_data_flag = (int)Bits.bitsToUInt(Bits.subset(bits, 40, 1));
            // Signed fields go through bitsTwoComplement, with the field's own width setting the
            // sign position; e.g. a TGD byte of 11111110 gives -2 × 2^-31.
            double TGD = Bits.bitsTwoComplement(Bits.subset(bits, 152, 8)) * TWO_P_M31;
            // Unsigned with a scale of 16, so a raw 450 gives 7200.
            double Toc = Bits.bitsToUInt(Bits.subset(bits, 176, 16)) * TWO_P_4;
            double af2 = Bits.bitsTwoComplement(Bits.subset(bits, 200, 8)) * TWO_P_M55;
            double af1 = Bits.bitsTwoComplement(Bits.subset(bits, 208, 16)) * TWO_P_M43;
            // A 22-bit signed field starting at bit 232, the ninth bit of word 7.
            double af0 = Bits.bitsTwoComplement(Bits.subset(bits, 232, 22)) * TWO_P_M31;

            int[] words = new int[8];
            wordBytes = new byte[words.Length * 4];
            // The second block overwrites all 256 bits, so the first block's fields can no longer
            // be read from bits.
            Array.Copy(dat, 40, wordBytes, 0, 8 * 4);
            for (int j = 0; j < words.Length; j++)
            {
                for (int i = 3; i >= 0; i--)
                {
                    bool[] byteBits = Bits.intToBits(Bits.getUInt(wordBytes[j * 4 + i]), 8);
                    words[j] = (int)Bits.bitsToUInt(byteBits);
                    for (int k = 0; k < 8; k++)
                    {
                        bits[(j * 8 * 4) + ((3 - i) * 8) + k] = byteBits[k];
                    }
                }
            }
            int IODE2 = (int)Bits.bitsToUInt(Bits.subset(bits, 8, 8));
            double Crs = Bits.bitsTwoComplement(Bits.subset(bits, 16, 16)) * TWO_P_M5;
            // Angle fields are scaled by a power of two and then by PI, which turns semicircles
            // into radians.
            double deltan = Bits.bitsTwoComplement(Bits.subset(bits, 40, 16)) * PI * TWO_P_M43;
            // M0 has 32 bits: the eight high bits end word 1 (bits 56 to 63) and the 24 low bits
            // fill word 2 (bits 72 to 95); the joined value is read as signed.
            double M0 = Bits.bitsTwoComplement(Bits.concat(Bits.subset(bits, 56, 8), Bits.subset(bits, 72, 24))) * PI * TWO_P_M31;
            double Cuc = Bits.bitsTwoComplement(Bits.subset(bits, 104, 16)) * TWO_P_M29;
            // Eccentricity, and sqrtA below, are unsigned 32-bit values built the same way and
            // read with bitsToULong, so a set top bit stays positive.
            double e = Bits.bitsToULong(Bits.concat(Bits.subset(bits, 120, 8), Bits.subset(bits, 136, 24))) * TWO_P_M33;
            double Cus = Bits.bitsTwoComplement(Bits.subset(bits, 168, 16)) * TWO_P_M29;
            double sqrtA = Bits.bitsToULong(Bits.concat(Bits.subset(bits, 184, 8), Bits.subset(bits, 200, 24))) * TWO_P_M19;
            double toe = Bits.bitsToUInt(Bits.subset(bits, 232, 16)) * TWO_P_4;
            // The single bit at 248, directly after the 16-bit toe.
            double FitIntFlg = Bits.bitsToUInt(Bits.subset(bits, 248, 1));

            int[] words2 = new int[8];
            wordBytes = new byte[words2.Length * 4];
            // The third block again overwrites bits and covers bytes 72 to 103, the end of the
            // required payload.
            Array.Copy(dat, 72, wordBytes, 0, 8 * 4);
            for (int j = 0; j < words2.Length; j++)
            {
                for (int i = 3; i >= 0; i--)
                {
                    bool[] byteBits = Bits.intToBits(Bits.getUInt(wordBytes[j * 4 + i]), 8);
                    words2[j] = (int)Bits.bitsToUInt(byteBits);
                    for (int k = 0; k < 8; k++)
                    {
                        bits[(j * 8 * 4) + ((3 - i) * 8) + k] = byteBits[k];
                    }
                }
            }
            double Cic = Bits.bitsTwoComplement(Bits.subset(bits, 8, 16)) * TWO_P_M29;
            double OMG0 = Bits.bitsTwoComplement(Bits.concat(Bits.subset(bits, 24, 8), Bits.subset(bits, 40, 24))) * PI * TWO_P_M31;
            double Cis = Bits.bitsTwoComplement(Bits.subset(bits, 72, 16)) * TWO_P_M29;
            double i0 = Bits.bitsTwoComplement(Bits.concat(Bits.subset(bits, 88, 8), Bits.subset(bits, 104, 24))) * PI * TWO_P_M31;
            double Crc = Bits.bitsTwoComplement(Bits.subset(bits, 136, 16)) * TWO_P_M5;
            double omg = Bits.bitsTwoComplement(Bits.concat(Bits.subset(bits, 152, 8), Bits.subset(bits, 168, 24))) * PI * TWO_P_M31;
            // OMGd fits in one word as a 24-bit signed field, so it needs no concat.
            double OMGd = Bits.bitsTwoComplement(Bits.subset(bits, 200, 24)) * TWO_P_M43 * Math.PI;

            // IODE3 and idot share word 7: eight bits at 232, then a 14-bit signed field at 240.
            int IODE3 = (int)Bits.bitsToUInt(Bits.subset(bits, 232, 8));
            double idot = Bits.bitsTwoComplement(Bits.subset(bits, 240, 14)) * TWO_P_M43 * Math.PI;

            rslt.ulPRN = PRN;
            rslt.lWeek = week;
            rslt.iSatHealth = health;
            rslt.dSatPrec = sat_prec;
            rslt.dIODC = IODC;
            rslt.dTGD = TGD;
            rslt.lToc = Toc;
            rslt.dAf0 = af0;
            rslt.dAf1 = af1;
            rslt.dAf2 = af2;

            rslt.iIODE = IODE2;
            rslt.dCrs = Crs;
            rslt.dDlta_N = deltan;
            rslt.dM0 = M0;
            rslt.dCuc = Cuc;
            rslt.dE = e;
            rslt.dCus = Cus;
            rslt.dSqr_A = sqrtA;
            rslt.lToe = toe;
            rslt.Fit_Interval = (long)FitIntFlg;

            rslt.dCic = Cic;
            rslt.dW = omg;
            rslt.dCis = Cis;
            rslt.dI = i0;
            rslt.dCrc = Crc;
            rslt.dOmega = OMG0;
            rslt.dOmegaDot = OMGd;
            rslt.iIODE = IODE3;
            rslt.dIdot = idot;

            return rslt;
        }
    }
}
