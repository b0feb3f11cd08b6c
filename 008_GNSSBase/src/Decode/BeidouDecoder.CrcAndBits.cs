/*
 * Holds shared helpers and state for the Beidou decoder: a byte-wise CRC-32 (reflected polynomial,
 * zero start, no final inversion) that computes each table entry on the fly, big-endian bit-field
 * extraction with optional sign extension, and rollover of a truncated GPS week. Below these sit
 * the decoder's per-system result lists, the raw input buffer, and scale-factor constants for
 * turning integer message fields into physical units.
 */
using GNSSBase.BaseCls;
using System;
using System.Collections.Generic;

namespace GNSSBase.Decode
{
    public partial class BeidouDecoder
    {
        /// <summary>
        /// Sign-extends the low byte into the upper byte: when bit 7 is set, the top eight bits
        /// become ones, so 0x0085 turns into 0xFF85 (-123 read as short); otherwise the word is
        /// left as it is.
        /// </summary>
        public static void MACRO_SET_UPPER(ref ushort word_to_set)
        {
            if ((word_to_set & 0x0080) != 0x00)
                word_to_set = (ushort)(word_to_set | 0xFF00);
        }

        /// <summary>
        /// Joins two bytes of the ephemeris table big-endian: the byte at [w1,b1] becomes the high
        /// byte and the byte at [w2,b2] the low byte.
        /// </summary>
        public static void MACRO_MAKE_EPH_WORD(ref ushort e_wd, int w1, int b1, int w2, int b2, byte[,] hex_ephemeris)
        {
            e_wd = (ushort)((hex_ephemeris[w1, b1] << 8) | hex_ephemeris[w2, b2]);
        }

        /// <summary>
        /// Gives the CRC table entry for one byte value by running eight reflected shift-and-XOR
        /// steps, so no lookup table is kept.
        /// </summary>
        public static ulong CRC32Value_2(int i)
        {
            ulong dwPolynomial = 0xedb88320L;    //多项式

            const int j = 8;
            ulong ulCRC = (ulong)i;
            for (int count = j; count > 0; count--)
            {
                if ((ulCRC & 0x00000001) == 0x00000001)
                {
                    ulCRC = (ulCRC >> 1) ^ dwPolynomial;
                }
                else
                {
                    ulCRC = ulCRC >> 1;
                }
            }

            return ulCRC;
        }

        /// <summary>
        /// Starts from zero and, for each of the first ulCount bytes, shifts the CRC right eight
        /// bits and XORs it with the entry for the low CRC byte XOR the data byte; a count of zero
        /// returns 0.
        /// </summary>
        public static uint CalculateBlockCRC32_2(byte[] uBuffer, ulong ulCount)
        {
            ulong crc = 0x00;

            int i = 0;
            while (ulCount-- != 0x00)
            {
                ulong shiftedCrc = (crc >> 8) & 0x00ffffff;
                ulong tableValue = CRC32Value_2(((int)crc ^ uBuffer[i++]) & 0xff);

                crc = shiftedCrc ^ tableValue;

            }

            return (uint)crc;
        }

        /// <summary>
        /// Copies len bytes from start into a new array and hashes that copy, so buf must hold
        /// start + len bytes.
        /// </summary>
        public static uint CalculateBlockCRC32_2(uint start, uint len, byte[] buf)
        {
            byte[] uBuffer = new byte[len];
            Array.Copy(buf, start, uBuffer, 0, len);

            return CalculateBlockCRC32_2(uBuffer, len);
        }

        /// <summary>
        /// Same per-byte table computation as CRC32Value_2, for the instance CRC below.
        /// </summary>
        private ulong CRC32Value(ulong i)
        {
            const ulong dwPolynomial = 0xedb88320;    //多项式

            const int j = 8;
            ulong ulCRC = i;
            for (int count = j; count > 0; count--)
            {
                if ((ulCRC & 0x00000001) != 0x00000000)
                {
                    ulCRC = (ulCRC >> 1) ^ dwPolynomial;
                }
                else
                {
                    ulCRC = ulCRC >> 1;
                }
            }

            return ulCRC;
        }

        /// <summary>
        /// Same algorithm as CalculateBlockCRC32_2, but reads bts directly from stindex without
        /// copying; the result matches for the same bytes.
        /// </summary>
        public uint CalculateBlockCRC32(byte[] bts, int stindex, int length)
        {
            ulong crc = 0x00;

            var ulCount = length;
            int i = 0;
            while (ulCount-- != 0x00)
            {
                ulong shiftedCrc = (crc >> 8) & 0x00ffffff;
                ulong tableValue = CRC32Value((crc ^ bts[stindex + i]) & 0xff);
                i++;

                crc = shiftedCrc ^ tableValue;
            }

            return (uint)crc;
        }

        /// <summary>
        /// Reads a big-endian field of bitsLength bits starting bitStart bits into data, counting
        /// from the top bit of the first byte. Example: bitStart 3, length 5 gives start 0, bitoff
        /// 3, one byte; shifting left 59 then right 59 keeps that byte's low five bits. The field,
        /// with its offset, has to fit within eight bytes for the shifts to hold it.
        /// </summary>
        public ulong GetBitUInt64(byte[] data, int bitStart, int bitsLength)
        {
            int start = bitStart / 8;
            int bitoff = bitStart % 8;
            int byteslen = (bitoff + bitsLength + 7) / 8;

            // A field running past the end returns 0, which cannot be told apart from a real zero.
            if (start + byteslen > data.Length)
                return 0;

            ulong ulData = 0;
            for (int i = 0; i < byteslen; i++)
            {
                ulData = (ulData << 8) | data[start + i];
            }

            ulData = (ulData << (64 - byteslen * 8 + bitoff)) >> (64 - bitsLength);
            return ulData;
        }

        /// <summary>
        /// Extracts the field like GetBitUInt64 and then reads it as two's complement of width
        /// bitsLength.
        /// </summary>
        public Int64 GetBitInt64(byte[] data, int bitStart, int bitsLength)
        {
            int start = bitStart / 8;
            int bitoff = bitStart % 8;
            int byteslen = (bitoff + bitsLength + 7) / 8;

            if (start + byteslen > data.Length)
                return 0;

            ulong ulData = 0;
            for (int i = 0; i < byteslen; i++)
            {
                ulData = (ulData << 8) | data[start + i];
            }

            ulData = (ulData << (64 - byteslen * 8 + bitoff)) >> (64 - bitsLength);

            ulong ullSign = 1; ;
            ullSign = ullSign << (bitsLength - 1);
            ullSign = ulData & ullSign;
            // When the field's top bit is set, fills every bit above it with ones; a 4-bit field
            // 1010 becomes -6.
            if (ullSign >= 1)
            {
                ullSign = ulong.MaxValue << (bitsLength);
                ulData = ulData | ullSign;
            }

            return (long)ulData;
        }

        /// <summary>
        /// Expands a truncated week number to the full week nearest the current GPS week, rounding
        /// to a multiple of 1024. Example: week 10 with current week 2300 gives (2300 - 10 + 512) /
        /// 1024 = 2, so 10 + 2048 = 2058.
        /// </summary>
        private uint adjgpsweek(uint week)
        {
            var w = (uint)new GPStime(DateTime.UtcNow).Week;
            // Keeps the reference week from falling below 1560 when the system clock is behind.
            if (w < 1560)
                w = 1560; //use 2009/12/1 if time is earlier than 2009/12/1
            return week + (w - week + 512) / 1024 * 1024;
        }



        /// <summary>
        /// Decoded results collect here, one list per data kind and satellite system.
        /// </summary>
        List<EpochObserv> GNSSObservs = new List<EpochObserv>();//GNSS观测值
        List<NavData> GPSNavs = new List<NavData>();//GPS广播星历
        List<CMPNav> BeidouNavs = new List<CMPNav>();  //BDS广播星历
        List<GLONav> GLONavs = new List<GLONav>();  //GLONASS广播星历
        List<GALNav> GALNavs = new List<GALNav>();  //Galileo卫星的广播星历
        List<NavData> QZSNavs = new List<NavData>();  //QZSN卫星的广播星历
        List<ImuData> IMUData = new List<ImuData>();    //INS/IMU 传感器数据
        List<GNSSNavData> GnssNavData = new List<GNSSNavData>();   //混合节点数据  
        List<EventData> EventData = new List<EventData>();
        List<ConfigUav> UavData = new List<ConfigUav>();
        List<ConfigCmos> CmosData = new List<ConfigCmos>();

        List<GPStime> exEventTimeTag = new List<GPStime>();
        EpochObserv GnssEpoch = new EpochObserv();   //GNSS观测值


        List<double[]> PosXYZlist = new List<double[]>();//单点位置XYZ，参考站位置XYZ ，传递到外部

        List<NFileHeader> IONs = new List<NFileHeader>();
        List<NFileHeader> IONs_GLO = new List<NFileHeader>();
        List<NFileHeader> IONs_BDS = new List<NFileHeader>();
        List<NFileHeader> IONs_GAL = new List<NFileHeader>();
        List<NFileHeader> IONs_QZS = new List<NFileHeader>();

        /// <summary>
        /// Raw incoming bytes wait here before decoding; 12000 is only the starting capacity.
        /// </summary>
        public List<byte> listBuffer = new List<byte>(12000);

        Dictionary<int, int> GLOChannelDic = new Dictionary<int, int>();

        public BeidouDecoder()
        {
        }



        static int total2 = 0;
        static int total = 0;


        /// <summary>
        /// Relativistic clock correction factor applied with eccentricity and the square root of
        /// the semi-major axis.
        /// </summary>
        public static double FCONST = -4.442807633E-10;//broadcast relativistic term : -2*sqrt(gm)/(c*c)

        /// <summary>
        /// Powers of two used as scale factors for integer message fields, each built from a
        /// smaller one.
        /// </summary>
        public static double TWOM5 = 0.03125;				/* 2^-5 */
        public static double TWOM11 = (TWOM5 / 64.0);			/* 2^-11 */
        public static double TWOM19 = (TWOM11 / 256.0);		/* 2^-19 */
        public static double TWOM20 = (TWOM19 / 2.0);			/* 2^-20 */
        public static double TWOM21 = (TWOM20 / 2.0);			/* 2^-21 */
        public static double TWOM23 = (TWOM21 / 4.0);			/* 2^-23 */
        public static double TWOM24 = (TWOM23 / 2.0);			/* 2^-24 */
        public static double TWOM27 = (TWOM24 / 8.0);			/* 2^-27 */
        public static double TWOM29 = (TWOM23 / 64.0);			/* 2^-29 */
        public static double TWOM30 = (TWOM29 / 2.0);			/* 2^-30 */
        public static double TWOM31 = (TWOM30 / 2.0);			/* 2^-31 */
        public static double TWOM33 = (TWOM31 / 4.0);			/* 2^-33 */
        public static double TWOM38 = (TWOM33 / 32.0);			/* 2^-38 */
        public static double TWOM43 = (TWOM38 / 32.0);			/* 2^-43 */
        public static double TWOM50 = (TWOM43 / 128.0);		/* 2^-50 */
        public static double TWOM55 = (TWOM50 / 32.0);			/* 2^-55 */
        /// <summary>
        /// Equal to 2^-33 despite its name, since 0.25 * 2^-31 = 2^-33.
        /// </summary>
        public static double TWOM3125 = (0.25 * TWOM31);		/* 2^-33 */

        public static double TWOP11 = (2048.0);			/* 2^11 */
        public static double TWOP12 = (2.0 * TWOP11);			/* 2^12 */
        public static double TWOP14 = (4.0 * TWOP12);			/* 2^14 */
        public static double TWOP16 = (4.0 * TWOP14);			/* 2^16 */
        public static double TWOP12_INTEGER = (4096.0);			/* 2^12  :Integer twelve bit two's complement Integer */
        public static double TWOP16_INTEGER = (65536.0);			/* 2^16  :Integer sixteen bit two's complement Integer */

        /// <summary>
        /// Scale factors for angles that the messages carry in semicircles.
        /// </summary>
        public static double PITWOM31 = (Math.PI * TWOM31);    // Quazi constant
        public static double PITWOM43 = (Math.PI * TWOM43);    // Quazi constant



        /// <summary>
        /// Square root of the Earth's gravitational constant, paired with OMEGA for orbit
        /// computation.
        /// </summary>
        public static double RootGM = 19964980.54094; //sqrt(3.986004418e14);
        public static double OMEGA = 7.2921151467E-005;//Earth's rotation rate used in DoD GPS 
    }
}
