/*
 * Decodes one QZSS broadcast ephemeris record from a byte array into public fields, following the
 * same steps as BroadcastEphemeris. The difference is that every field after the satellite byte
 * sits one byte later in the record and prn is rebased. The constructor reads each field through
 * MyCopy and BitConverter, then aligns week and tow with toe's week and rewrites toc relative to
 * that week. It then builds referenceTime from week and toe and splits the flags word into its bit
 * fields. URA is computed from indexURA each time it is read.
 */
using System;
using GNSSBase.BaseCls;

namespace GNSSBase.Decode {
    public  class BroadcastEphemerisQZSS {
        public int prn;
        public GPStime referenceTime;
        public int index = 0;
        public double clockBias;
        public double clockDrift;
        public double driftRate;
        public int IODE = 0;
        public double crs = 0;
        public double dn = 0;
        public double m0 = 0;
        public double cuc = 0;
        public double eccentricity = 0;
        public double cus = 0;
        public double sqrtA = 0;
        public int toe = 0;
        public double cic = 0;
        public double OMEGA = 0;
        public double cis = 0;
        public double i0 = 0;
        public double crc = 0;
        public double omega = 0;
        public double OMEGADot = 0;
        public double iDot = 0;
        public int codesOnL2 = 0;
        public int week = 0;
        public int flagForP2 = 0;
        public int health = 0;
        public double TGD = 0;
        public int IODC = 0;
        public int tow = 0;
        public int fitInterval = 0;
        public double fitInterval_h = 0;
        public int toc = 0;
        public double indexURA = 0;
        public int flags = 0;
        public int satelliteType = 0;
        public bool isValid;
        /// <summary>
        /// Worked values: indexURA 2 gives 2^2 = 4.0 and 10 gives 2^8 = 256. An index of 15 or more
        /// returns -1.
        /// </summary>
        public double URA {
            get {
                if (indexURA < 7)
                    return Math.Round(Math.Pow(2, 1 + (indexURA / 2)), 1);
                else if (indexURA < 15)
                    return Math.Round(Math.Pow(2, indexURA - 2), 1);
                else return-1;
            }
        }


        /// <summary>
        /// По запись байт в байтовом потоке
        /// </summary>
        /// <param name="soure"></param>
        /// <param name="end"></param>
        public void MyCopy(byte[] soure, byte[] dest, int N, int end) {
            // Reverses the bytes end-N+1..end into dest[0..N-1], so soure[end] lands in dest[0]
            // and becomes the least significant byte for BitConverter on a little-endian host. An
            // end below N-1 or at or past soure.Length throws IndexOutOfRangeException.
            for (int i = 0; i < N; i++) {
                dest[i] = soure[end - i];
            }
        }

        /// <summary>
        /// Decoding of QZSS broadcast ephemeris
        /// </summary>
        /// <param name="data"></param>
        public BroadcastEphemerisQZSS(byte[] data) {
            int weektoe = 0;
            int weekAndtow = 0;
            // Scratch buffers are shared by all fields of the same width; MyCopy refills the whole
            // buffer each time.
            byte[] tempDouble8Byte = new byte[8];
            byte[] tempInt4Byte = new byte[4];
            byte[] tempInt2Byte = new byte[2];
            // Rebases the satellite byte so that 193 maps to 1 and 199 to 7; a byte of 192 or less
            // gives zero or a negative prn. data must hold at least 177 bytes, because flags is
            // read from bytes 173..176.
            prn = data[1] - 193 + 1;
            //Собираем номер недели первый тип
            MyCopy(data, tempInt2Byte, 2, 4);
            week = BitConverter.ToInt16(tempInt2Byte, 0);
            //собираем time of ephemeris
            MyCopy(data, tempInt4Byte, 4, 20);
            toe = BitConverter.ToInt32(tempInt4Byte, 0);
            // Two-hour slot of toe within its day, wrapped into 0..11: toe 7199 gives 0.9999 → 1
            // and toe 0 gives 0; a value rounding to 12 wraps back to 0.
            index = (int)Math.Round((toe % 86400) / 7200d, 0) % 12;
            //собираем IODC второй тип
            MyCopy(data, tempInt2Byte, 2, 6);
            IODC = BitConverter.ToInt16(tempInt2Byte, 0);
            //собираем IODE
            IODE = data[8];
            //собираем время прихода из измерений
            MyCopy(data, tempInt4Byte, 4, 12);
            tow = BitConverter.ToInt32(tempInt4Byte, 0);
            //собираем время эпохи измерений
            MyCopy(data, tempInt4Byte, 4, 16);
            toc = BitConverter.ToInt32(tempInt4Byte, 0);
            //собираем TGD
            MyCopy(data, tempDouble8Byte, 8, 28);
            TGD = BitConverter.ToDouble(tempDouble8Byte, 0);
            //собираем второй сдвиг
            MyCopy(data, tempDouble8Byte, 8, 36);
            driftRate = BitConverter.ToDouble(tempDouble8Byte, 0);

            //собираем сдиг и первый сдвид
            MyCopy(data, tempDouble8Byte, 8, 44);
            clockDrift = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 52);
            clockBias = BitConverter.ToDouble(tempDouble8Byte, 0);

            //собираем параметры necessary to compute the earth-fixed of a satellite:
            MyCopy(data, tempDouble8Byte, 8, 60);
            crs = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 68);
            // dn and the later angular terms are multiplied by π once read; crs, crc, eccentricity
            // and sqrtA are not.
            dn = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 76);
            m0 = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 84);
            cuc = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 92);
            eccentricity = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 100);
            cus = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 108);
            sqrtA = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 116);
            cic = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI; ;
            MyCopy(data, tempDouble8Byte, 8, 124);
            OMEGA = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 132);
            cis = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 140);
            i0 = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 148);
            crc = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 156);
            omega = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 164);
            OMEGADot = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 172);
            iDot = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            //собираем флаги
            MyCopy(data, tempInt4Byte, 4, 176);
            flags = BitConverter.ToInt32(tempInt4Byte, 0);
            // Bits 11..14 of flags give indexURA in 0..15.
            indexURA = (flags & 0b0111100000000000) >> 11;

            // The received week and tow are saved before the correction below changes them,
            // because toc is tested against these unadjusted values.
            weekAndtow = week;
            weektoe = tow;
            //соберем гггг неделя
            if (toe < tow - 302400) {
                week++; tow -= 604800;
            } else if (toe > tow + 302400) {
                week--; tow += 604800;
            }
            // Finds toc's week with the same half-week test, then shifts toc by whole weeks so it
            // counts from the adjusted week. In the example above, toc 604000 exceeds 303400, so
            // weekAndtow becomes 1499 like week, and toc stays 604000.
            if (toc < weektoe-302400)
                weekAndtow++;
            else if (toc>weektoe+302400)
                weekAndtow--;
            toc += (weekAndtow-week)*604800;
            //собираем время время эпохи
            referenceTime = new GPStime(week, toe);
            //расшифровываем флаги
            health = (flags & 0b1111110000) >> 4;
            codesOnL2 = (flags & 0b0000000110) >> 1; //Собираем группу кодов
            fitInterval  = (flags & 0b0000010000000000) >> 10; // собираем тип интервала
            fitInterval_h = 0;
            // fitInterval_h becomes 4 only when the fit-interval bit is 0; otherwise it remains 0.
            if (fitInterval == 0)
                fitInterval_h = 4;
            
            //собираем тип спутника
            satelliteType = (flags & 0b01110000000000000000) >> 16;
            flagForP2 = (flags & 0b0000000000000001);  //собираем  признак Р на второй частоте
            // Set after all fields are decoded; no path in the constructor leaves it false.
            isValid = true;
        }
    }
}
