/*
 * Per-satellite, per-epoch multipath record: two MP values, a slip flag for each plus a separate
 * Mslip flag, epoch time and the satellite elevation at arc start.
 */
using System;
using GNSSBase.BaseCls;

namespace BriveLio
{
    ///<summary>
    ///Float MP
    ///</summary>
    public class MpData
    {
        //prn、mp1、mp2、mp1Slip、mp2Slip、m-slip、历元时间、弧段开始时卫星高度角
        public int prn;
        public double mp1;
        public double mp2;
        public Boolean mp1Slip;
        public Boolean mp2Slip;
        public Boolean Mslip;
        public GPStime epochTime;
        public double arcEle;	//弧段开始时卫星高度角
        

    }
}
