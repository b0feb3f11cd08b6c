/*
 * Decoded receiver data is collected into per-kind collections, each paired with a public flag,
 * and the Get methods hand it out. DecodeStream appends incoming bytes to a rolling buffer, passes
 * the whole buffer to Decode and drops the bytes Decode reports as consumed. Each Get method
 * copies its collection to an array, empties the collection and resets the matching flag, so every
 * decoded item is returned once. The version set through SetDecoderVer only changes how
 * changeUBPrn2SatNo adjusts the PRN for receiver system 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GNSSBase.BaseCls;
using Bit32 = System.UInt32;
using Byte = System.Byte;
namespace GNSSBase.Decode
{
    public partial class BeidouDecoder
    {
        /// <summary>
        /// 传入UBX中的NumSvsObsInEpoch
        /// </summary>
        public int numpackages;
        /// <summary>
        /// Defaults to 3 and changes only through SetDecoderVer; here it is read only in
        /// changeUBPrn2SatNo, where 3 turns on the BDS PRN offset.
        /// </summary>
        int VER=3;
        /// <summary>
        /// Subtracted only when the receiver system index is 4 and VER is 3, e.g. PRN 161 becomes
        /// 1.
        /// </summary>
        const int DBS_PRN_PLUS = 160;// BDS出来的PRN比实际的PRN大160
        const int GAL_PRN_PLUS = 80;// GALIELE出来的PRN比实际的PRN大80
        const int SBS_PRN_PLUS = 120;// GPS和Glonass卫星中的SBAS出来的PRN比实际的PRN大120
        const int QZS_PRN_PLUS = 120;// GPS和Glonass卫星中的QZSS出来的PRN比实际的PRN大120
        /// <summary>
        /// The Get methods below reset these flags to false after taking the data; none of them
        /// sets a flag to true.
        /// </summary>
        public bool _bIs_1004Finished;
        public bool _bIs_GPSNavFinished;
        public bool _bIs_GLONavFinished;
        public bool _bIs_BDSNavFinished;
        public bool _bIs_GALNavFinished;
        public bool _bIs_QZSNavFinished;
        /// <summary>
        /// IMU数据解码包是否解码完成
        /// </summary>
        public bool _bIs_IMUDataFinished;

        /// <summary>
        /// GNSS/INS组合，其它接收机等提供的GNSS信息是否解码完成
        /// </summary>
        public bool _bIs_GNSSDataFinished;

        /// <summary>
        /// 事件标识文件是否解码完成
        /// </summary>
        public bool _bIs_EVENTDataFinished;

        /// <summary>
        /// UAV配置数据是否解码完成
        /// </summary>
        public bool _bIs_UAVDataFinished;

        /// <summary>
        /// CMOS配置数据是否解码完成
        /// </summary>
        public bool _bIs_CMOSDataFinished;
       
        GNSSBase.BaseCls.NFileHeader ion_temp;
        GNSSBase.BaseCls.NFileHeader bdion_temp;
        public bool _bIs_1005Finished;
        public bool _bIs_ION_Finished;
        public bool _bIs_GPSSubION_Finished;
        public bool _bIs_GPSSubUTC_Finished;
        public bool _bIs_GLOSubION_Finished;
        public bool _bIs_GLOSubUTC_Finished;
        public bool _bIs_GALSubION_Finished;
        public bool _bIs_GALSubUTC_Finished;
        public bool _bIs_CMPSubION_Finished;
        public bool _bIs_CMPSubUTC_Finished;

        public bool _bIs_ION_GLO_Finished;
        public bool _bIs_ION_BDS_Finished;
        public bool _bIs_ION_GAL_Finished;
        public bool _bIs_ION_QZS_Finished;
        public bool _bIs_ExEventTimeTag_Finished;
        
        public int decodeState = 0;//0初始状态  3 GPS   7 GLONASS  13 Beidou  8 Galileo 2 ERROR -100 STOP
        /// <summary>
        /// 设置解码器 的版本
        /// 当前支持的版本 2 3
        /// </summary>
        /// <param name="ver"></param>
        public void SetDecoderVer(int ver)
        {
            // Any integer is accepted with no check; only the value 3 enables the PRN shift in
            // changeUBPrn2SatNo, so any other value leaves system 4 PRNs unchanged.
            VER = ver;
        }
        #region 各种接收解码的方法
        public GNSSBase.BaseCls.NFileHeader[] GetIONdatas()
        {
            // Takes a snapshot, then clears the source and the flag, so a second call before new
            // data arrives returns an empty array rather than the same items again.
            GNSSBase.BaseCls.NFileHeader[] temp = IONs.ToArray();
            IONs.Clear();
            _bIs_ION_Finished = false;
            return temp;
        }
        public GNSSBase.BaseCls.NFileHeader[] GetION_GLOdatas()
        {
            GNSSBase.BaseCls.NFileHeader[] temp = IONs_GLO.ToArray();
            IONs_GLO.Clear();
            _bIs_ION_GLO_Finished = false;
            return temp;
        }
        public GNSSBase.BaseCls.NFileHeader[] GetION_BDSdatas()
        {
            GNSSBase.BaseCls.NFileHeader[] temp = IONs_BDS.ToArray();
            IONs_BDS.Clear();
            _bIs_ION_BDS_Finished = false;
            return temp;
        }
        public GNSSBase.BaseCls.NFileHeader[] GetION_GALdatas()
        {
            GNSSBase.BaseCls.NFileHeader[] temp = IONs_GAL.ToArray();
            IONs_GAL.Clear();
            _bIs_ION_GAL_Finished = false;
            return temp;
        }
        public GNSSBase.BaseCls.NFileHeader[] GetION_QZSdatas()
        {
            GNSSBase.BaseCls.NFileHeader[] temp = IONs_QZS.ToArray();
            IONs_QZS.Clear();
            _bIs_ION_QZS_Finished = false;
            return temp;
        }
        public GNSSBase.BaseCls.EpochObserv[] GetGNSSEpochdatas()
        {
            // Epoch observations are taken the same way, and _bIs_1004Finished is the flag reset
            // here, not an epoch-named one.
            GNSSBase.BaseCls.EpochObserv[] temp = GNSSObservs.ToArray();
            GNSSObservs.Clear();
            _bIs_1004Finished = false;
            return temp;
        }
        /// <summary>
        /// 取GPS星历数据
        /// </summary>
        /// <returns>NavData[]</returns>
        public GNSSBase.BaseCls.NavData[] GetGPSNdatas()
        {
            GNSSBase.BaseCls.NavData[] temp = GPSNavs.ToArray();
            GPSNavs.Clear();
            _bIs_GPSNavFinished = false;
            return temp;
        }
        /// <summary>
        /// 取北斗星历数据
        /// </summary>
        /// <returns>CMPNav[]</returns>
        public GNSSBase.BaseCls.CMPNav[] GetCMPNdatas()
        {
            GNSSBase.BaseCls.CMPNav[] temp = BeidouNavs.ToArray();
            BeidouNavs.Clear();
            _bIs_BDSNavFinished = false;
            return temp;
        }
        /// <summary>
        /// 取GALILEO星历数据
        /// </summary>
        /// <returns>GALNav[]</returns>
        public GNSSBase.BaseCls.GALNav[] GetGALNdatas()
        {
            GNSSBase.BaseCls.GALNav[] temp = GALNavs.ToArray();
            GALNavs.Clear();
            _bIs_GALNavFinished = false;
            return temp;
        }
        /// <summary>
        /// 取GLONASS星历
        /// </summary>
        /// <returns>GLONav[]</returns>
        public GNSSBase.BaseCls.GLONav[] GetGLONdatas()
        {
            GNSSBase.BaseCls.GLONav[] temp = GLONavs.ToArray();
            GLONavs.Clear();
            _bIs_GLONavFinished = false;
            return temp;
        }
        /// <summary>
        /// 取QZSNavData类型数据到QZSNavs数组中
        /// </summary>
        /// <returns>NavData[]</returns>
        public GNSSBase.BaseCls.NavData[] GetQZSNdatas()
        {
            GNSSBase.BaseCls.NavData[] temp = QZSNavs.ToArray();
            QZSNavs.Clear();
            _bIs_QZSNavFinished = false;
            return temp;
        }
        /// <summary>
        /// 取站坐标
        /// </summary>
        /// <returns>double[]</returns>
        public List<double[]> GetStationPosList()
        {
            // The flag is reset before the copy, in the reverse order of the other getters; the
            // result is the same because nothing runs in between.
            _bIs_1005Finished = false;
            // The new list copies only the references, so the returned double[] entries are the
            // same arrays that were in PosXYZlist; clearing PosXYZlist does not clear them.
            var temp = new List<double[]>(PosXYZlist);
            PosXYZlist.Clear();
            return temp;
        }
        public GNSSBase.BaseCls.GPStime[] GetExEventTimeTag()
        {
            GNSSBase.BaseCls.GPStime[] temp = exEventTimeTag.ToArray();
            // Keeps a running count of all event time tags handed out across calls, growing by the
            // length of each returned batch.
            total += temp.Length;
            exEventTimeTag.Clear();
            _bIs_ExEventTimeTag_Finished = false;
            return temp;
        }
        /// <summary>
        /// 取IMU类型数据
        /// </summary>
        /// <returns>ImuData[]</returns>
        public GNSSBase.BaseCls.ImuData[] GetIMUNdatas()
        {
            GNSSBase.BaseCls.ImuData[] temp = IMUData.ToArray();
            IMUData.Clear();
            _bIs_IMUDataFinished = false;
            return temp;
        }
        /// <summary>
        /// 取GNSSDATA类型数据
        /// </summary>
        /// <returns>GNSSNavData[]</returns>
        public GNSSBase.BaseCls.GNSSNavData[] GetGNSSNdatas()
        {
            GNSSBase.BaseCls.GNSSNavData[] temp = GnssNavData.ToArray();
            GnssNavData.Clear();
            _bIs_GNSSDataFinished = false;
            return temp;
        }
        /// <summary>
        /// 取事件标识数据
        /// </summary>
        /// <returns>EventData[]</returns>
        public GNSSBase.BaseCls.EventData[] GetEVENTNdatas()
        {
            GNSSBase.BaseCls.EventData[] temp = EventData.ToArray();
            EventData.Clear();
            _bIs_EVENTDataFinished = false;
            return temp;
        }
        /// <summary>
        /// 取UAV配置数据
        /// </summary>
        /// <returns>ConfigUav[]</returns>
        public GNSSBase.BaseCls.ConfigUav[] GetUAVNdatas()
        {
            GNSSBase.BaseCls.ConfigUav[] temp = UavData.ToArray();
            UavData.Clear();
            _bIs_UAVDataFinished = false;
            return temp;
        }
        /// <summary>
        /// 取CMOS配置数据
        /// </summary>
        /// <returns>ConfigCmos[]</returns>
        public GNSSBase.BaseCls.ConfigCmos[] GetCMOSNdatas()
        {
            GNSSBase.BaseCls.ConfigCmos[] temp = CmosData.ToArray();
            CmosData.Clear();
            _bIs_CMOSDataFinished = false;
            return temp;
        }
        #endregion
        public void DecodeStream(byte[] ReadByts, int start, int length)
        {
           
            // Array.Copy throws if start plus length runs past the end of ReadByts, so callers
            // must pass a range that fits.
            byte[] temp = new byte[length];
            Array.Copy(ReadByts, start, temp, 0, length);
            listBuffer.AddRange(temp);
            // Decode sees the whole buffer from its first byte and returns how many leading bytes
            // it used; removing exactly that many keeps an incomplete trailing frame for the next
            // call.
            int decodelen = Decode(listBuffer.ToArray());
            listBuffer.RemoveRange(0, decodelen);
            // A limit on growth when bytes keep piling up undecoded: with 12000 bytes left over,
            // the oldest 8000 are dropped and 4000 remain, and any frame spanning that cut is
            // lost.
            if (listBuffer.Count > 11000)
            {
                //当缓存大小大于11000字节并且解码成功后超出的就自动截去8000字节
                listBuffer.RemoveRange(0, 8000);
            }
        }
        public void DecodeStream(byte[] read)
        {
            // Convenience overload that feeds the entire array as one chunk.
            DecodeStream(read, 0, read.Length);
        }
        private int changeUBPrn2SatNo(int sys, int prn)
        {
            // The shift is applied before the switch, so case 4 receives the reduced number; with
            // VER 2, PRN 161 would reach Sat2No unchanged.
            if (sys == 4&&VER==3) prn -= DBS_PRN_PLUS;
            // The receiver's system index is not passed through as is: 0, 1, 3 and 5 keep their
            // code, 2 maps to 4 and 4 maps to 2. Any other index returns 0 without calling Sat2No.
            switch (sys)
            {
                case 0: return GNSSBase.BaseCls.Constant.Sat2No(0, prn);
                // Example: system 1 with PRN 38 calls Sat2No(1, 1).
                case 1: return GNSSBase.BaseCls.Constant.Sat2No(1, prn - 37);

                // Example: system 2 with PRN 120 calls Sat2No(4, 1).
                case 2: return GNSSBase.BaseCls.Constant.Sat2No(4, prn - 119);
                case 3: return GNSSBase.BaseCls.Constant.Sat2No(3, prn);
                case 4: return GNSSBase.BaseCls.Constant.Sat2No(2, prn);
                // Example: system 5 with PRN 193 calls Sat2No(5, 1); a smaller PRN passes zero or
                // a negative number on to Sat2No.
                case 5: return GNSSBase.BaseCls.Constant.Sat2No(5, prn - 192);
                default:
                    return 0;
            }
        }
    }
}
