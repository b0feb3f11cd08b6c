/*
 * Defines serializable structs for the results of a CORS network test and a radio test; each
 * records a position state, the differential data accepted and a baseline.
 */
using System;
using GNSSBase.BaseCls;

namespace BriveLio
{
    #region CORSTest
    /// <summary>
    /// CORS网络测试结果
    /// </summary>
    [Serializable()]
    public struct CORSTest
    {
        public string name;
        public string ip;
        public string port;
        public double login;
        /// <summary>
        /// Reads as SPP until assigned, because PosSate.SPP is 0.
        /// </summary>
        public PosSate posState;
        public int acceptDiffData;
        public double baseline;
    } 
    #endregion

    #region RadioTest
    /// <summary>
    /// 电台测试结果
    /// </summary>
    [Serializable()]
    public struct RadioTest
    {
        public bool isOK;
        public double freq;
        public PosSate posState;
        public int acceptDiffData;
        public double baseline;
    }
    #endregion
}
