/*
 * Plain per-satellite, per-epoch record of reference, relative and absolute ionosphere values, the
 * change between epochs with its slip flag, and two text fields preset to "0.000".
 */
using System;
using GNSSBase.BaseCls;

namespace BriveLio
{
    ///<summary>
    ///电离层数据
    ///</summary>
    public class IonData
    {
        public double referenceIon;	//参考电离层
        public double relativeIon;	//相对电离层
        public double iod;        //历元间电离层变化
        public Boolean iodSlip;   //IOD周跳标识
        public GPStime epochTime; //数据观测时间
        public double absoluteIon;	//绝对电离层
        public int prn;
        public String reIonStr = "0.000";
        public String iodStr = "0.000";

    }
}
