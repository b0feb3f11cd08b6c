/*
 * Plain record for one epoch of multipath values: absolute and relative MP on two frequencies,
 * each with its own slip flag and the observation time.
 */
using System;
using GNSSBase.BaseCls;

namespace BriveLio
{
    ///<summary>
    ///Float MP日志数据
    ///</summary>
    public class FloatMp
    {

        public double absoluteMp1;
        public double absoluteMp2;
        public double relativeMp1;
        public double relativeMp2;
        public GPStime epochTime;
        public Boolean mp1Slip;
        public Boolean mp2Slip;
    }
}
