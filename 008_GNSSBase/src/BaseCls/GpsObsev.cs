/*
 * Holds one GPS satellite's observations for an epoch, including separate L1P carrier, Doppler and
 * signal-strength values, and serializes them by name. The seventeen values from Prn to S5 are
 * required when reading. The four LLI values go through CmpObsev.GetOptional and load as zero when
 * absent. CompareTo orders instances by Prn alone.
 */
namespace GNSSBase.BaseCls
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class GpsObsev : ISerializable, IComparable
    {
        //注：观测值的乘数为 Fum*C1*104/Fu,其中C1为光速的0.1倍，
        public short Prn;           //PRN号
        public double L1;           //L1载波#
        public double L1P;
        public double L2;
        public double L5;
#pragma warning disable CS1591 // 缺少对公共可见类型或成员的 XML 注释
        public double C1;           //载波到码之间的相对延迟（比例）
        public double P1;           //L1观测码码伪距#
        public double P2;
        public double P5;
        public double D1;           //L1观测码的多普勒#
        public double D1P;
        public double D2;
        public double D5;
        public double S1;           //L1观测的信噪比#
        public double S1P;
        public double S2;
        public double S5;

        #region 增加对比GNSS要求

        public double LLI1;
   
        public double LLI1P;

        public double LLI2;
       
        public double LLI5;
       

        #endregion
        /// <summary>
        /// Not serialized. Field initializers run in every constructor, the serialization one
        /// included, so a deserialized instance gets -99 again rather than the value it had when
        /// saved.
        /// </summary>
        public short channelno =-99;//非实体数据

        public GpsObsev()
        {

        }

       


        /// <summary>
        /// GetInt16 and GetDouble throw SerializationException on a missing name, so a stream
        /// lacking any of the seventeen required keys fails here.
        /// </summary>
        public GpsObsev(SerializationInfo info, StreamingContext context)
        {
            this.Prn = info.GetInt16("Prn");
            this.L1 = info.GetDouble("L1");
            this.L1P = info.GetDouble("L1P");
            this.L2 = info.GetDouble("L2");
            this.L5 = info.GetDouble("L5");
            this.C1 = info.GetDouble("C1");
            this.P1 = info.GetDouble("P1");
            this.P2 = info.GetDouble("P2");
            this.P5 = info.GetDouble("P5");
            this.D1 = info.GetDouble("D1");
            this.D1P = info.GetDouble("D1P");
            this.D2 = info.GetDouble("D2");
            this.D5 = info.GetDouble("D5");
            this.S1 = info.GetDouble("S1");
            this.S1P = info.GetDouble("S1P");
            this.S2 = info.GetDouble("S2");
            this.S5 = info.GetDouble("S5");
            // Optional, so streams without lock-indicator values still load, with these fields
            // left at 0.
            this.LLI1 = CmpObsev.GetOptional<double>(info, "LLI1");
            this.LLI1P = CmpObsev.GetOptional<double>(info, "LLI1P");
            this.LLI2 = CmpObsev.GetOptional<double>(info, "LLI2");
            this.LLI5 = CmpObsev.GetOptional<double>(info, "LLI5");
        }


        #region ISerializable 成员

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes twenty-one keys, everything except channelno; each name must match the
            // reader's spelling exactly.
            info.AddValue("Prn", this.Prn);
            info.AddValue("L1", this.L1);
            info.AddValue("L1P", this.L1P);
            info.AddValue("L2", this.L2);
            info.AddValue("L5", this.L5);
            info.AddValue("C1", this.C1);
            info.AddValue("P1", this.P1);
            info.AddValue("P2", this.P2);
            info.AddValue("P5", this.P5);
            info.AddValue("D1", this.D1);
            info.AddValue("D1P", this.D1P);
            info.AddValue("D2", this.D2);
            info.AddValue("D5", this.D5);
            info.AddValue("S1", this.S1);
            info.AddValue("S1P", this.S1P);
            info.AddValue("S2", this.S2);
            info.AddValue("S5", this.S5);
            info.AddValue("LLI1", this.LLI1);
            info.AddValue("LLI1P", this.LLI1P);
            info.AddValue("LLI2", this.LLI2);
            info.AddValue("LLI5", this.LLI5);
        }

        #endregion

        #region IComparable 成员

        /// <summary>
        /// Orders by Prn only. Any argument that is not a GpsObsev, null included, throws
        /// NotImplementedException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is GpsObsev)
            {
                return Prn.CompareTo(((GpsObsev)obj).Prn);
            }
            else
                throw new NotImplementedException();
        }

        #endregion
    }
}
