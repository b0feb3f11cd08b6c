/*
 * Decodes a fixed-layout binary ephemeris record into public fields that hold one satellite's
 * broadcast orbit and clock parameters. The constructor does all the work. For each field it
 * copies the bytes in reverse order into a scratch buffer with MyCopy, then converts them with
 * BitConverter, so every value depends on its fixed byte offset. Once the time fields are read,
 * week and tow are corrected for a week crossing, and then referenceTime and the two-hour index
 * are derived from toe. Several orbital values are scaled by π as they are read, and URA is
 * computed on demand from indexURA.
 */
using System;
using GNSSBase.BaseCls;

namespace GNSSBase.Decode {
    public class GalBroadcastEphemeris {
        public int prn;
        public GPStime referenceTime;
        /// <summary>
        /// Two-hour slot of the day derived from toe in the constructor, always in the range 0 to
        /// 11.
        /// </summary>
        public int index = 0;
        public int dataSource;
        public double clockBias;
        public double clockDrift;
        public double driftRate;
        public int IODE = 0;
        public double crs = 0;
        public double dn = 0;
        public double m0 = 0;
        public double cuc = 0;
        public double eccentricity =0;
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
        public int health =0;
        public double[] TGD = new double[2];
        public int IODC = 0;
        public int tow = 0;
        public int fitInterval = 0;
        public int toc = 0;
        public double indexURA = 0;
        public int flags = 0;
        /// <summary>
        /// Maps indexURA in two ranges. Below 7 it gives 2^(1+index/2), so index 3 gives 2^2.5 ≈
        /// 5.657, rounded to 5.7. From 7 up to 15 it gives 2^(index−2), so index 10 gives 256. Any
        /// index of 15 or more returns -1.
        /// </summary>
        public double URA {
            get {
             if(indexURA<7)
                    return Math.Round(Math.Pow(2, 1 + (indexURA / 2)),1);
             else if(indexURA<15)
                    return Math.Round(Math.Pow(2,  indexURA- 2 ),1);
                else return -1;
            }
        }
        public int satelliteType = 0;
        public bool isValid;


        /// <summary>
        /// По запись байт в байтовом потоке
        /// </summary>
        /// <param name="soure"></param>
        /// <param name="end"></param>
        public void MyCopy(byte[] soure, byte[] dest, int N, int end) {
            // Because dest[i] = soure[end−i], the field stored at soure[end−N+1..end] lands
            // reversed. For example, N=2 and end=4 give dest = {soure[4], soure[3]}. On a
            // little-endian host this lets BitConverter read a big-endian field from the stream.
            // The caller must keep end−N+1 at 0 or above and dest at least N bytes long.
            for (int i = 0; i < N; i++) {
                dest[i] = soure[end - i];}
        }


        /// <summary>
        /// data must hold at least 182 bytes, because the highest offset read is 181; a shorter
        /// array throws IndexOutOfRangeException. The three scratch buffers are reused, and each
        /// read overwrites all N bytes, so no value carries over into the next field.
        /// </summary>
        public GalBroadcastEphemeris(byte[] data) {
            byte[] tempDouble8Byte = new byte[8];
            byte[] tempInt4Byte = new byte[4];
            byte[] tempInt2Byte = new byte[2];
            prn = data[1];
            //Собираем номер недели первый тип
            MyCopy(data, tempInt2Byte, 2, 4);
            //Собираем week First type,  page 1
            week = BitConverter.ToInt16(tempInt2Byte, 0);
            //собираем time of ephemeris 
            MyCopy(data, tempInt4Byte, 4, 14);
            toe = BitConverter.ToInt32(tempInt4Byte, 0);
            //собираем IODC second type, page 1
            MyCopy(data, tempInt2Byte, 2, 10);
            IODC=BitConverter.ToInt16(tempInt2Byte, 0);
            //собираем IODE
            IODE = IODC;
            //собираем время прихода из измерений
            MyCopy(data, tempInt4Byte, 4, 8);
            tow = BitConverter.ToInt32(tempInt4Byte, 0);
            //собираем время эпохи измерений
            MyCopy(data, tempInt4Byte, 4, 141);
            toc = BitConverter.ToInt32(tempInt4Byte, 0);

            // Corrects a gap of more than half a week between toe and tow. For example, toe=600000
            // and tow=1000 differ by 599000, so week drops by one and tow becomes 605800.
            if (toe - tow > 302400) {
                week--;
                tow += 604800;
            }
            else if (tow - toe > 302400) {
                week++;
                tow -= 604800;    // 604800  секунд в неделе
            }
            //собираем время время эпохи
            referenceTime = new GPStime(week, toe);
            // Math.Round uses banker's rounding here. toe=3600 gives 0.5, which rounds to 0.
            // toe=84600 gives 11.75, which rounds to 12 and wraps through % 12 to 0.
            index = (int)Math.Round((toe % 86400) / 7200d, 0) % 12;

            //Собираем задержки
            MyCopy(data, tempDouble8Byte, 8, 173);
            TGD[0] = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 181);
            TGD[1] = BitConverter.ToDouble(tempDouble8Byte, 0);
            //Собираем первый сдвиг
             MyCopy(data, tempDouble8Byte, 8, 165);
            driftRate = BitConverter.ToDouble(tempDouble8Byte, 0);
            //собираем второй сдвиг
            MyCopy(data, tempDouble8Byte, 8, 157);
            clockDrift = BitConverter.ToDouble(tempDouble8Byte, 0);
            //собираем сдиг и первый сдвид
            MyCopy(data, tempDouble8Byte, 8, 149);
            clockBias = BitConverter.ToDouble(tempDouble8Byte, 0);
            //собираем параметры necessary to compute the earth-fixed of a satellite:
            MyCopy(data, tempDouble8Byte, 8, 22);
            crs = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 30);
            // This value and the other fields multiplied by Math.PI are scaled by π as they are
            // read, while crs, crc, eccentricity and sqrtA are stored as read.
            dn = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 38);
            m0 = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 46);
            cuc = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 54);
            eccentricity = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 62);
            cus = BitConverter.ToDouble(tempDouble8Byte, 0)*Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 70);
            sqrtA = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 78);
            cic = BitConverter.ToDouble(tempDouble8Byte, 0)*Math.PI; ;
            MyCopy(data, tempDouble8Byte, 8, 86);
            OMEGA = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 94);
            cis = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 102);
            i0 = BitConverter.ToDouble(tempDouble8Byte, 0)*Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 110);
            crc = BitConverter.ToDouble(tempDouble8Byte, 0);
            MyCopy(data, tempDouble8Byte, 8, 118);
            omega = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 126);
            OMEGADot = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;
            MyCopy(data, tempDouble8Byte, 8, 134);
            iDot = BitConverter.ToDouble(tempDouble8Byte, 0) * Math.PI;


            //собираем флаги
            MyCopy(data, tempInt2Byte, 2, 137);
            // Read as an unsigned 16-bit value from data[136..137]; health then takes the whole
            // value.
            flags = BitConverter.ToUInt16(tempInt2Byte, 0);
            // A single byte, so indexURA lies between 0 and 255.
            indexURA = data[135];
            //расшифровываем флаги
            health = flags;
            // Set only once every read has succeeded; a failed read throws first, so no object is
            // created.
            isValid = true;
        }
    }
}
