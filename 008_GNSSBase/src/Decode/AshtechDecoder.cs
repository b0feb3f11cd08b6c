/*
 * Decodes a byte stream of "$PASHR," binary messages into GPS broadcast ephemerides and
 * observation epochs. Callers feed raw bytes to ParseByteArray, which appends them to listBuffer,
 * scans the whole buffer with DecodeBody and then trims the bytes before the returned index.
 * DecodeBody turns each SNV message into a NavData and collects each MPC message's
 * single-satellite observation in listobs. On a PBN message it packs the collected observations
 * into an EpochObserv timed with the week from the last SNV. Results wait in lists with matching
 * _bIs_ flags set true, and each Get method hands back the contents, empties the list and clears
 * the flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GNSSBase.BaseCls;

namespace GNSSBase.Decode
{
    /// <summary>
    /// Partial bytes, pending observations, the week and the previous count byte all carry over
    /// from one call to the next, so an instance holds the state of a single byte stream.
    /// </summary>
    public class AshtechDecoder
    {
        /// <summary>
        /// Speed of light in m/s; MPC code ranges are multiplied by it, so a raw 0.07 becomes about
        /// 20,985,472 m.
        /// </summary>
        private const double CLight = 2.99792458e8;

        /// <summary>
        /// A fresh object is created for each epoch a PBN completes, before it is added to
        /// GNSSObservs, so epochs already queued are not changed by later ones.
        /// </summary>
        private EpochObserv GnssEpoch = new EpochObserv();
        /// <summary>
        /// Holds observations from MPC messages since the last PBN; a PBN turns them into one epoch
        /// and clears them, and a rise in the MPC count byte also clears them.
        /// </summary>
        private List<GpsObsev> listobs = new List<GpsObsev>();
        /// <summary>
        /// Week number from the most recent SNV message; it stays 0 until one arrives, and no PBN
        /// epoch is built while it is 0.
        /// </summary>
        public int week;
        private int epochFinishStep = 2;
        /// <summary>上一历元的datapack</summary>
        private int PreNum;

        private List<double[]> PosXYZlist = new List<double[]>();

        private List<NFileHeader> IONs = new List<NFileHeader>();
        private List<EpochObserv> GNSSObservs = new List<EpochObserv>();
        private List<NavData> GPSNavs = new List<NavData>();
        private List<GLONav> GLONavs = new List<GLONav>();
        private List<CMPNav> BeidouNavs = new List<CMPNav>();

        /// <summary>
        /// Set when a PBN completes an epoch and cleared by GetGNSSEpochdatas, so a caller can poll
        /// it before draining.
        /// </summary>
        public bool _bIs_1004Finished = false;
        /// <summary>
        /// Set when a new SNV ephemeris is queued and cleared by GetGPSNdatas.
        /// </summary>
        public bool _bIs_GPSNavFinished = false;
        public bool _bIs_GLONavFinished = false;
        public bool _bIs_BDSNavFinished = false;
        public bool _bIs_1005Finished = false;
        public bool _bIs_ION_Finished = false;

        /// <summary>
        ///判断解码状态。1表示已找到电文头，正在解码。
        /// </summary>
        public int decodeState;

        #region 获取方法
        /// <summary>
        /// Like the other getters, returns a snapshot array, empties the source list and resets the
        /// matching flag, so each item is handed out once.
        /// </summary>
        public NFileHeader[] GetIONdatas()
        {
            NFileHeader[] temp = IONs.ToArray();
            IONs.Clear();

            _bIs_ION_Finished = false;
            return temp;
        }

        /// <summary>
        /// 获取历元算，已经包含了卫星数目
        /// </summary>
        /// <returns></returns>
        public EpochObserv[] GetGNSSEpochdatas()
        {
            EpochObserv[] temp = GNSSObservs.ToArray();
            GNSSObservs.Clear();

            _bIs_1004Finished = false;
            return temp;
        }

        public NavData[] GetGPSNdatas()
        {
            NavData[] temp = GPSNavs.ToArray();
            GPSNavs.Clear();

            _bIs_GPSNavFinished = false;
            return temp;
        }

        public GLONav[] GetGLONdatas()
        {
            GLONav[] temp = GLONavs.ToArray();
            GLONavs.Clear();

            _bIs_GLONavFinished = false;
            return temp;
        }

        public CMPNav[] GetCMPNdatas()
        {
            CMPNav[] temp = BeidouNavs.ToArray();
            BeidouNavs.Clear();

            _bIs_BDSNavFinished = false;
            return temp;
        }

        /// <summary>
        /// Returns a new list rather than an array; it is separate from PosXYZlist, which is then
        /// emptied.
        /// </summary>
        public List<double[]> GetStationPosList()
        {
            List<double[]> temp = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            _bIs_1005Finished = false;
            return temp;
        }
        #endregion

        public List<byte> listBuffer = new List<byte>();
        /// <summary>
        /// Copies length bytes from start in ReadByts onto listBuffer, so a message split across
        /// two reads can be completed on the next call; the whole buffer is rescanned from its
        /// start each time.
        /// </summary>
        public void ParseByteArray(byte[] ReadByts, int start, int length)
        {
            byte[] Buffers = new byte[length];
            Array.Copy(ReadByts, start, Buffers, 0, length);
            listBuffer.AddRange(Buffers);
            // When nothing was decoded the index is 0 and every byte stays for the next call.
            int headIndex = DecodeBody(listBuffer.ToArray());
            listBuffer.RemoveRange(0, headIndex);//千万别放在最后，而应放在进解码的下一个循环的开始;

            #region 主要是为了防止已经取出的数据因为没有可读的电文，而没有清除，导致占用内存过多
            // Past 11000 bytes the oldest 8000 are dropped, leaving at least 3001, even if that
            // cuts a message in half.
            if (listBuffer.Count > 11000)
            {
                listBuffer.RemoveRange(0, 8000);
            }
            #endregion

        }

        /// <summary>
        /// Dispatches on the three letters after each "$PASHR," header and returns the trim index
        /// from the last message decoded, or 0 if none. Multi-byte fields are big-endian and are
        /// read through InverBye.
        /// </summary>
        public int DecodeBody(byte[] Buffer)
        {
            int HeadIndex = 0;
            // Stopping 28 bytes short keeps the header bytes and the four subtype bytes in range;
            // each subtype then checks its own minimum length before reading fields.
            for (int i = 0; i < Buffer.Length - 28; i++)
            {
                #region 寻找电文头
                if (Buffer[i] == '$' && Buffer[i + 1] == 'P' && Buffer[i + 2] == 'A' && Buffer[i + 3] == 'S' && Buffer[i + 4] == 'H' && Buffer[i + 5] == 'R' && Buffer[i + 6] == ',')
                {
                    //这时有可能找到了完整的电文头，电文体占量可能也是已够，但必须找到完整的电文体核完整有效才行
                    decodeState = 1;
                    // i now points at the comma that ends the header, so the subtype letters are
                    // at i+1 to i+3 and each length check counts from that comma.
                    i += 6;
                    if (Buffer[i + 1] == 'S' && Buffer[i + 2] == 'N' && Buffer[i + 3] == 'V' && Buffer[i + 4] == ',' && Buffer.Length - i >= 135)
                    {
                        // i is now on the first SNV payload byte; the field offsets below are
                        // relative to it and reach i+128, the PRN byte.
                        i += 5;

                        short gpsweek = BitConverter.ToInt16(this.InverBye(Buffer, i, 2), 0);
                        week = gpsweek;
                        Int32 t_oe = BitConverter.ToInt32(this.InverBye(Buffer, i + 2, 4), 0);
                        Single Tgd = BitConverter.ToSingle(this.InverBye(Buffer, i + 6, 4), 0);
                        Int32 IODC1 = BitConverter.ToInt32(this.InverBye(Buffer, i + 10, 4), 0);
                        Int32 t_oc = BitConverter.ToInt32(this.InverBye(Buffer, i + 14, 4), 0);
                        Single clocka = BitConverter.ToSingle(this.InverBye(Buffer, i + 18, 4), 0);
                        Single clockv = BitConverter.ToSingle(this.InverBye(Buffer, i + 22, 4), 0);
                        Single clockd = BitConverter.ToSingle(this.InverBye(Buffer, i + 26, 4), 0);
                        Int32 IODE = BitConverter.ToInt32(this.InverBye(Buffer, i + 30, 4), 0);
                        // Angle and angle-rate fields are multiplied by PI, converting semicircles
                        // to radians.
                        double deltan = BitConverter.ToSingle(this.InverBye(Buffer, i + 34, 4), 0) * Math.PI;
                        double m0 = BitConverter.ToDouble(this.InverBye(Buffer, i + 38, 8), 0) * Math.PI;
                        double e = BitConverter.ToDouble(this.InverBye(Buffer, i + 46, 8), 0);
                        double sqrtsa = BitConverter.ToDouble(this.InverBye(Buffer, i + 54, 8), 0);
                        Int32 t_oe2 = BitConverter.ToInt32(this.InverBye(Buffer, i + 62, 4), 0);
                        Single Cic = BitConverter.ToSingle(this.InverBye(Buffer, i + 66, 4), 0);
                        Single Crc = BitConverter.ToSingle(this.InverBye(Buffer, i + 70, 4), 0);
                        Single Cis = BitConverter.ToSingle(this.InverBye(Buffer, i + 74, 4), 0);
                        Single Crs = BitConverter.ToSingle(this.InverBye(Buffer, i + 78, 4), 0);
                        Single Cuc = BitConverter.ToSingle(this.InverBye(Buffer, i + 82, 4), 0);
                        Single Cus = BitConverter.ToSingle(this.InverBye(Buffer, i + 86, 4), 0);
                        double Omega0 = BitConverter.ToDouble(this.InverBye(Buffer, i + 90, 8), 0) * Math.PI;
                        double w = BitConverter.ToDouble(this.InverBye(Buffer, i + 98, 8), 0) * Math.PI;
                        double i0 = BitConverter.ToDouble(this.InverBye(Buffer, i + 106, 8), 0) * Math.PI;
                        double Omegadot = BitConverter.ToSingle(this.InverBye(Buffer, i + 114, 4), 0) * Math.PI;
                        double idot = BitConverter.ToSingle(this.InverBye(Buffer, i + 118, 4), 0) * Math.PI;
                        Int16 Degree1 = BitConverter.ToInt16(this.InverBye(Buffer, i + 122, 2), 0);
                        Int16 minute1 = BitConverter.ToInt16(this.InverBye(Buffer, i + 124, 2), 0);
                        Int16 degree2 = BitConverter.ToInt16(this.InverBye(Buffer, i + 126, 2), 0);
                        // Adding 1 to the PRN byte makes a wire value of 0 become PRN 1.
                        int prn = Buffer[i + 128] + 1;
                        i += 128;
                        GpsSat GpsSat = new GpsSat();
                        GpsSat.Prn = (short)prn;
                        GpsSat.Clockd = clockd;
                        GpsSat.Clockv = clockv;
                        GpsSat.Clocka = clocka;
                        GpsSat.Crs = Crs;
                        GpsSat.deltan = deltan;
                        GpsSat.M0 = (m0);
                        GpsSat.Cuc = Cuc;
                        GpsSat.E = e;
                        GpsSat.Cus = Cus;
                        GpsSat.sA = (sqrtsa);
                        GpsSat.TOE = t_oe2;
                        GpsSat.Cic = Cic;
                        GpsSat.Omega = (Omega0);
                        GpsSat.Cis = Cis;
                        GpsSat.I0 = (i0);
                        GpsSat.Crc = Crc;
                        GpsSat.W = (w);
                        GpsSat.Omegadot = Omegadot;
                        GpsSat.Idot = idot;
                        GpsSat.GpsWeek = gpsweek;
                        GpsSat.Crc = Crc;
                        GpsSat.TGD = Tgd;
                        // t_oc is combined with the week into a date for TOC, while TOE keeps the
                        // raw seconds from the second toe field at offset 62.
                        GPStime gpstime = new GPStime(gpsweek, t_oc);
                        GpsSat.TOC = gpstime.datetime;

                        bool isexist = false;
                        // An ephemeris already queued with the same PRN and TOE is not added
                        // again, so repeated broadcasts give one NavData until the list is
                        // drained; PRNs above 32 are dropped.
                        for (int s = 0; s < GPSNavs.Count; s++)
                        {
                            if ((long)GPSNavs[s].ulPRN == GpsSat.Prn && GPSNavs[s].lToe == GpsSat.TOE)
                            {
                                isexist = true;
                                break;
                            }
                        }
                        if (!isexist && GpsSat.Prn <= 32)
                        {
                            GPSNavs.Add(GpsSat.GetNavData());
                            _bIs_GPSNavFinished = true;
                        }

                        // The step back makes the loop's i++ resume at the PRN byte. Example: a
                        // header at 0 gives i = 6, then 11, then 139 on the PRN byte, 138 after
                        // the decrement, and HeadIndex 132.
                        i--;
                        //已经找到电文头，正在解码，应该把Head给移除出去
                        HeadIndex = Math.Max(0, i - 6);
                        
                    }
                    else if (Buffer[i + 1] == 'M' && Buffer[i + 2] == 'P' && Buffer[i + 3] == 'C' && Buffer[i + 4] == ',' && Buffer.Length - i >= 108)
                    {
                        // Skips the subtype letters and comma, then two more bytes, so i lands on
                        // the count byte.
                        i += 5;
                        i += 2;
                        int spacenum = Buffer[i];
                        // A count larger than the previous message's discards the observations
                        // collected so far, starting a new set.
                        if (spacenum > PreNum)
                        {
                            listobs.Clear();
                        }
                        PreNum = spacenum;
                        // Counts above 50 are mapped to 255 minus the count, so 253 becomes 2; 51
                        // to 204 still exceed 50, and that message is passed over without reading
                        // a satellite.
                        if (spacenum > 50)
                        {
                            spacenum = 255 - spacenum;
                        }
                        if (spacenum <= 50)
                        {
                            // Each frequency block is 29 bytes: SNR at +8, carrier phase double at
                            // +10, code range double at +18 and Doppler int32 at +26 in units of
                            // 1/10000. The L2 block starts 58 bytes after the L1 block, passing
                            // over the block between them.
                            int prn = Buffer[i + 1];
                            GpsObsev GpsObserv1 = new GpsObsev();
                            GpsObserv1.Prn = (short)prn;
                            int snr1 = Buffer[i + 8];
                            double L1 = BitConverter.ToDouble(this.InverBye(Buffer, i + 10, 8), 0);
                            double P1 = BitConverter.ToDouble(this.InverBye(Buffer, i + 10 + 8, 8), 0);
                            double D1 = BitConverter.ToInt32(this.InverBye(Buffer, i + 10 + 8 + 8, 4), 0) / 10000.0;
                            int satStatus = BitConverter.ToInt32(this.InverBye(Buffer, i + 10 + 8 + 4, 4), 0);
                            GpsObserv1.L1 = L1;
                            GpsObserv1.C1 = P1 * CLight;
                            GpsObserv1.D1 = D1;
                            GpsObserv1.S1 = snr1;
                            i = i + 29;
                            i = i + 29;
                            int snr2 = Buffer[i + 8];
                            double L2 = BitConverter.ToDouble(this.InverBye(Buffer, i + 10, 8), 0);
                            double P2 = BitConverter.ToDouble(this.InverBye(Buffer, i + 10 + 8, 8), 0);
                            double D2 = BitConverter.ToInt32(this.InverBye(Buffer, i + 10 + 8 + 8, 4), 0) / 10000.0;
                            int satstatus2 = BitConverter.ToInt32(this.InverBye(Buffer, i + 10 + 8 + 4, 4), 0);
                            GpsObserv1.L2 = L2;
                            GpsObserv1.P2 = P2 * CLight;
                            GpsObserv1.D2 = D2;
                            GpsObserv1.S2 = snr2;
                            // L2 values are zeroed when the L1 code range is essentially zero or
                            // an L2 value is infinite; the next check also zeroes them when P2 and
                            // C1 differ by more than 10 km. Example: C1 = 20,000,000 m and P2 =
                            // 20,015,000 m differ by 15,000, so L2 is cleared.
                            if (Math.Abs(GpsObserv1.C1) < 1E-10 || double.IsInfinity(GpsObserv1.L2) || double.IsInfinity(GpsObserv1.P2))
                            {
                                GpsObserv1.P2 = 0;
                                GpsObserv1.L2 = 0;
                                GpsObserv1.D2 = 0;
                                GpsObserv1.S2 = 0;
                            }
                            if (Math.Abs(GpsObserv1.P2 - GpsObserv1.C1) > 10000)
                            {
                                GpsObserv1.P2 = 0;
                                GpsObserv1.L2 = 0;
                                GpsObserv1.D2 = 0;
                                GpsObserv1.S2 = 0;
                            }
                            i = i + 29;
                            if (prn <= 32)
                            {
                                listobs.Add(GpsObserv1);
                            }
                        }
                        i--;
                        // HeadIndex is set even when the count byte was out of range, so that
                        // message's header is still trimmed on the next ParseByteArray.
                        HeadIndex = Math.Max(0, i - 6);
                        
                    }
                    else if (Buffer[i + 1] == 'P' && Buffer[i + 2] == 'B' && Buffer[i + 3] == 'N' && Buffer[i + 4] == ',' && Buffer.Length - i >= 60)
                    {
                        i += 5;
                        // The first PBN field is the time of week in milliseconds; 345600000
                        // becomes 345600.0 s.
                        double time = BitConverter.ToInt32(this.InverBye(Buffer, i, 4), 0) / 1000.0;
                        i = i + 56;
                        // An epoch is built only when observations are pending and an SNV has
                        // supplied the week; otherwise the PBN is passed over and observations
                        // keep accumulating.
                        if (listobs.Count > 0 && week > 0)
                        {
                            Observ EpochObev = new Observ();
                            GPStime gpstime = new GPStime(week, time);
                            EpochObev.Gpstime = gpstime;
                            EpochObev.Gpstime.datetime = gpstime.datetime;
                            EpochObev.GpsObsevN = listobs.ToArray();

                            EpochObev.obsnum = EpochObev.GpsObsevN.Length;
                            listobs.Clear();
                            GnssEpoch = new EpochObserv();
                            GnssEpoch.Gps = EpochObev;
                            GnssEpoch.EpochTime = GnssEpoch.Gps.Gpstime.Clone();
                            
                            GNSSObservs.Add(GnssEpoch);
                            // Signals that GNSSObservs holds a new epoch for GetGNSSEpochdatas.
                            _bIs_1004Finished = true;
                        }
                        i--;
                        HeadIndex = Math.Max(0, i - 6);
                    }
                    else if (Buffer[i + 1] == 'S' && Buffer[i + 2] == 'N' && Buffer[i + 3] == 'G' && Buffer[i + 4] == ',')
                    {
                        int lenght = Buffer.Length - i;
                    }
                }

                #endregion

            }
            // Only the last decoded message's position counts; bytes after it stay in listBuffer
            // for the next call.
            return HeadIndex;
        }

        /// <summary>
        /// Returns leng bytes from start in reverse order, so BitConverter on a little-endian host
        /// reads big-endian fields: bytes 01 02 become 02 01, which read as 0x0102 = 258.
        /// </summary>
        private byte[] InverBye(byte[] source, int start, int leng)
        {
            byte[] re = new byte[leng];
            for (int i = 0; i < leng; i++)
            {
                re[i] = source[start + leng - i - 1];
            }
            return re;
        }

    }
}
