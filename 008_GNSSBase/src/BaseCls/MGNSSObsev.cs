/*
 * Holds one satellite's observations for an epoch across several frequencies, with sysFlag beside
 * Prn. It also has four generic _Add slots per kind of measurement and L6, L8 and L1P values.
 * Every field, channelno included, is required when deserializing, so GetObjectData and the
 * serialization constructor must list the same 43 names. Reset zeroes all fields so an instance
 * can be refilled, and CompareTo orders by Prn alone.
 */
namespace GNSSBase.BaseCls
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class MGNSSObsev : ISerializable, IComparable
    {
        /// <summary>
        /// Stored as Int16. CompareTo ignores it, so equal Prn values carrying different sysFlag
        /// values compare equal.
        /// </summary>
        public short sysFlag ;
        public short Prn;
        public double L1;
        public double L2;
        public double L5;
#pragma warning disable CS1591 // 缺少对公共可见类型或成员的 XML 注释
        public double C1;
        public double P1;
        public double P2;
        public double P5;
        public double D1;
        public double D2;
        public double D5;
        public double S1;
        public double S2;
        public double S5;
        /// <summary>
        /// Starts at -99 in every constructor through this initializer. It is serialized here, so a
        /// deserialized instance keeps its stored value, and Reset sets it to 0 rather than -99.
        /// </summary>
        public short channelno=-99;

        /// <summary>
        /// Four extra slots each for P, L, D and S values, each serialized under its own name.
        /// </summary>
        public double P1_Add;
        public double P2_Add;
        public double P3_Add;
        public double P4_Add;

        public double L1_Add;
        public double L2_Add;
        public double L3_Add;
        public double L4_Add;

        public double D1_Add;
        public double D2_Add;
        public double D3_Add;
        public double D4_Add;

        public double S1_Add;
        public double S2_Add;
        public double S3_Add;
        public double S4_Add;

        /// <summary>
        /// Leaves every field at zero except channelno, which the initializer sets to -99.
        /// </summary>
        public MGNSSObsev()
        {

        }

        /// <summary>
        /// 特征参数
        /// </summary>
        public double L8; //L8载波
        public double P8; //L8伪距
        public double D8; //L8多普勒
        public double S8; //L8信噪比
        public double L6; //L6载波
        public double P6; //L6伪距
        public double D6; //L6多普勒
        public double S6; //L6信噪比
        public double L1P; //L1P载波
        public double D1P; //L1P多普勒
        public double S1P; //L1P信噪比

        /// <summary>
        /// Every key is read with GetInt16 or GetDouble, which throw SerializationException when a
        /// name is missing, so a stream lacking any one of the 43 names fails to load.
        /// </summary>
        public MGNSSObsev(SerializationInfo info, StreamingContext context)
        {
            this.Prn = info.GetInt16("Prn");
            this.L1 = info.GetDouble("L1");
            this.L2 = info.GetDouble("L2");
            this.L5 = info.GetDouble("L5");
            this.C1 = info.GetDouble("C1");
            this.P1 = info.GetDouble("P1");
            this.P2 = info.GetDouble("P2");
            this.P5 = info.GetDouble("P5");
            this.D1 = info.GetDouble("D1");
            this.D2 = info.GetDouble("D2");
            this.D5 = info.GetDouble("D5");
            this.S1 = info.GetDouble("S1");
            this.S2 = info.GetDouble("S2");
            this.S5 = info.GetDouble("S5");
            // These two are read as Int16 and must stay short fields on the writing side as well.
            this.sysFlag = info.GetInt16("sysFlag");
            this.channelno = info.GetInt16("channelno");
            this.P1_Add = info.GetDouble("P1_Add");
            this.P2_Add = info.GetDouble("P2_Add");
            this.P3_Add = info.GetDouble("P3_Add");
            this.P4_Add = info.GetDouble("P4_Add");
            this.L1_Add = info.GetDouble("L1_Add");
            this.L2_Add = info.GetDouble("L2_Add");
            this.L3_Add = info.GetDouble("L3_Add");
            this.L4_Add = info.GetDouble("L4_Add");
            this.D1_Add = info.GetDouble("D1_Add");
            this.D2_Add = info.GetDouble("D2_Add");
            this.D3_Add = info.GetDouble("D3_Add");
            this.D4_Add = info.GetDouble("D4_Add");
            this.S1_Add = info.GetDouble("S1_Add");
            this.S2_Add = info.GetDouble("S2_Add");
            this.S3_Add = info.GetDouble("S3_Add");
            this.S4_Add = info.GetDouble("S4_Add");
            this.L8 = info.GetDouble("L8");
            this.P8 = info.GetDouble("P8");
            this.D8 = info.GetDouble("D8");
            this.S8 = info.GetDouble("S8");
            this.L6 = info.GetDouble("L6");
            this.P6 = info.GetDouble("P6");
            this.D6 = info.GetDouble("D6");
            this.S6 = info.GetDouble("S6");
            this.L1P = info.GetDouble("L1P");
            this.D1P = info.GetDouble("D1P");
            this.S1P = info.GetDouble("S1P");
        }


        #region ISerializable 成员

        /// <summary>
        /// Writes the same 43 names the serialization constructor requires. A name written here but
        /// never read is ignored, while a name the reader requires that is not written here breaks
        /// deserialization.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Prn", this.Prn);
            info.AddValue("L1", this.L1);
            info.AddValue("L2", this.L2);
            info.AddValue("L5", this.L5);
            info.AddValue("C1", this.C1);
            info.AddValue("P1", this.P1);
            info.AddValue("P2", this.P2);
            info.AddValue("P5", this.P5);
            info.AddValue("D1", this.D1);
            info.AddValue("D2", this.D2);
            info.AddValue("D5", this.D5);
            info.AddValue("S1", this.S1);
            info.AddValue("S2", this.S2);
            info.AddValue("S5", this.S5);
            info.AddValue("sysFlag", this.sysFlag);
            info.AddValue("channelno", this.channelno);
            info.AddValue("P1_Add", this.P1_Add);
            info.AddValue("P2_Add", this.P2_Add);
            info.AddValue("P3_Add", this.P3_Add);
            info.AddValue("P4_Add", this.P4_Add);
            info.AddValue("L1_Add", this.L1_Add);
            info.AddValue("L2_Add", this.L2_Add);
            info.AddValue("L3_Add", this.L3_Add);
            info.AddValue("L4_Add", this.L4_Add);
            info.AddValue("D1_Add", this.D1_Add);
            info.AddValue("D2_Add", this.D2_Add);
            info.AddValue("D3_Add", this.D3_Add);
            info.AddValue("D4_Add", this.D4_Add);
            info.AddValue("S1_Add", this.S1_Add);
            info.AddValue("S2_Add", this.S2_Add);
            info.AddValue("S3_Add", this.S3_Add);
            info.AddValue("S4_Add", this.S4_Add);
            info.AddValue("L8", this.L8);
            info.AddValue("P8", this.P8);
            info.AddValue("D8", this.D8);
            info.AddValue("S8", this.S8);
            info.AddValue("L6", this.L6);
            info.AddValue("P6", this.P6);
            info.AddValue("D6", this.D6);
            info.AddValue("S6", this.S6);
            info.AddValue("L1P", this.L1P);
            info.AddValue("D1P", this.D1P);
            info.AddValue("S1P", this.S1P);
        }

        #endregion

        #region IComparable 成员

        /// <summary>
        /// Orders by Prn only. Any argument that is not an MGNSSObsev, null included, throws
        /// NotImplementedException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is MGNSSObsev)
            {
                return Prn.CompareTo(((MGNSSObsev)obj).Prn);
            }
            else
                throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Returns the instance to an all-zero state, the same as a fresh object except channelno,
        /// which becomes 0 instead of -99. A new field needs a line here too, or it keeps its old
        /// value across reuse.
        /// </summary>
        public void Reset()
        {
            this.sysFlag = 0;
            this.Prn = 0;
            this.L1 = 0;
            this.L2 = 0;
            this.L5 = 0;
            this.C1 = 0;
            this.P1 = 0;
            this.P2 = 0;
            this.P5 = 0;
            this.D1 = 0;
            this.D2 = 0;
            this.D5 = 0;
            this.S1 = 0;
            this.S2 = 0;
            this.S5 = 0;
            this.channelno = 0;  //非实体数据

            this.P1_Add = 0;
            this.P2_Add = 0;
            this.P3_Add = 0;
            this.P4_Add = 0;

            this.L1_Add = 0;
            this.L2_Add = 0;
            this.L3_Add = 0;
            this.L4_Add = 0;

            this.D1_Add = 0;
            this.D2_Add = 0;
            this.D3_Add = 0;
            this.D4_Add = 0;

            this.S1_Add = 0;
            this.S2_Add = 0;
            this.S3_Add = 0;
            this.S4_Add = 0;

            this.L8 = 0; //L8载波
            this.P8 = 0; //L8伪距
            this.D8 = 0; //L8多普勒
            this.S8 = 0; //L8信噪比
            this.L6 = 0; //L6载波
            this.P6 = 0; //L6伪距
            this.D6 = 0; //L6多普勒
            this.S6 = 0; //L6信噪比
            this.L1P = 0; //L1P载波
            this.D1P = 0; //L1P多普勒
            this.S1P = 0; //L1P信噪比
        }
    }

}
