using System;
using System.Collections.Generic;

namespace BriveLio
{
    #region SatelliteVisibility
    /// <summary>
    /// 时刻可见卫星个数
    /// </summary>
    [Serializable]
    public struct SatelliteVisibility// 结构体：历元+GPS可见星+GLONASS可见星+BDS可见星
    {
        public GNSSBase.BaseCls.GPStime epoch;
        public byte nGPS;
        public byte nGLO;
        public byte nBDS;
        public byte nQZS;
        public byte nGAL;
        public byte nWAAS;
        public byte nSBS;
    }
    #endregion

    /// <summary>
    /// 卫星方位角仰角序列
    /// </summary>
    [Serializable]
    public struct Azel// 结构体：历元+方位角+高度角+Value
    {
        public GNSSBase.BaseCls.GPStime epoch;
        /// <summary>
        /// Azimuth is in [0,360).
        /// </summary>
        public float azimuth;//[0,360)
        public float elevation;
        /// <summary>
        /// S/N Ratio or Multipath Values. [0, 99]
        /// </summary>
        public float value;
    }

    #region SatAzel
    /// <summary>
    /// 一颗GNSS卫星的方位角仰角序列
    /// </summary>
    [Serializable]
    public struct SatAzel
    {
        /// <summary>
        /// PRN ranges overlap between systems, so satSys is needed to tell a satellite apart.
        /// </summary>
        public short prn;//卫星号（GPS 1-32，GLO 33-58，BDS 1-35, QZS 193-197, GAL 101-136）
        public short satSys;//卫星系统
        public List<Azel> azels;//卫星的{GPS时间,方位角,高度角,Value}列表
    }
    #endregion
}
