/*
 * Holds one satellite's observation values for a single epoch as public fields and makes them
 * round-trip through ISerializable. GetObjectData writes every field under its own name. The
 * serialization constructor reads the first fourteen names (Prn to S5) as required and everything
 * from P1_B1C onward through GetOptional, so a stream that lacks those later names still loads,
 * with them left at zero. CompareTo orders instances by Prn alone. GetOptional is internal so
 * GpsObsev can reuse it for its own optional fields.
 */
namespace GNSSBase.BaseCls
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class CmpObsev : ISerializable, IComparable
    {
#pragma warning restore CS1591 // 缺少对公共可见类型或成员的 XML 注释
        #region B1/B3/B2

        /// <summary>
        /// Satellite number and the only field CompareTo looks at; it is written and read as a
        /// 16-bit integer, so the key type must stay Int16 on both sides.
        /// </summary>
        public short Prn;
        public double L1;
        public double L2;
        public double L5;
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
        /// From here down to B3_code every field is read through GetOptional, so a stream without
        /// one of these names loads it as zero instead of failing.
        /// </summary>
        public double P1_B1C;
        public double P2_B2a;
        public double P2_B2b;
        public double P2_B2;
        public double L1_B1C;
        public double L2_B2a;
        public double L2_B2b;
        public double L2_B2;
        public double D1_B1C;
        public double D2_B2a;
        public double D2_B2b;
        public double D2_B2;
        public double S1_B1C;
        public double S2_B2a;
        public double S2_B2b;
        public double S2_B2;

        /// <summary>
        ///  对应2017年12.rnx观测文件三个Lock Flag
        /// </summary>
        public double LLI1;
       
        public double LLI2;
        
        public double LLI5;
        
        public double LLI1_B1C;
        
        public double LLI2_B2a;
        
        public double LLI2_B2b;
        
        public double LLI2_B2;
        //0 - OK, tracking
        //1 - Lock loss between previous and current observation: cycle slip possible
        //2 - harf cycle ambiguity
        //4 - Very weak signal, very low C/W
        //8 - Internal cycle slip, status changes from OK(0) to storeon(8)
        //16 - weak cycle n lock, low C/W
        //32 - weak cycle n lock, low C/W
        //40 - weak cycle n lock, low C/W
        //48 - weak cycle n lock, low C/W

        #endregion
        public int B1_code;
#pragma warning disable CS1591 // 缺少对公共可见类型或成员的 XML 注释
        /// <summary>
        /// Serialized as an int like B1_code and read back as 0 when the stream does not contain
        /// it.
        /// </summary>
        public int B3_code;
#pragma warning restore CS1591 // 缺少对公共可见类型或成员的 XML 注释

        /// <summary>
        /// Leaves every field at its default of zero; callers fill in whichever values they have.
        /// </summary>
        public CmpObsev()
        {

        }

        /// <summary>
        /// GetInt16 and GetDouble throw SerializationException when a name is missing, so the
        /// fourteen keys read this way must be present in any stream this type loads.
        /// </summary>
        public CmpObsev(SerializationInfo info, StreamingContext context)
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
            // Optional keys: each value missing from the stream becomes 0 rather than stopping
            // deserialization.
            this.P1_B1C = GetOptional<double>(info, "P1_B1C");
            this.P2_B2a = GetOptional<double>(info, "P2_B2a");
            this.P2_B2b = GetOptional<double>(info, "P2_B2b");
            this.P2_B2 = GetOptional<double>(info, "P2_B2");
            this.L1_B1C = GetOptional<double>(info, "L1_B1C");
            this.L2_B2a = GetOptional<double>(info, "L2_B2a");
            this.L2_B2b = GetOptional<double>(info, "L2_B2b");
            this.L2_B2 = GetOptional<double>(info, "L2_B2");
            this.D1_B1C = GetOptional<double>(info, "D1_B1C");
            this.D2_B2a = GetOptional<double>(info, "D2_B2a");
            this.D2_B2b = GetOptional<double>(info, "D2_B2b");
            this.D2_B2 = GetOptional<double>(info, "D2_B2");
            this.S1_B1C = GetOptional<double>(info, "S1_B1C");
            this.S2_B2a = GetOptional<double>(info, "S2_B2a");
            this.S2_B2b = GetOptional<double>(info, "S2_B2b");
            this.S2_B2 = GetOptional<double>(info, "S2_B2");
            this.LLI1 = GetOptional<double>(info, "LLI1");
            this.LLI2 = GetOptional<double>(info, "LLI2");
            this.LLI5 = GetOptional<double>(info, "LLI5");
            this.LLI1_B1C = GetOptional<double>(info, "LLI1_B1C");
            this.LLI2_B2a = GetOptional<double>(info, "LLI2_B2a");
            this.LLI2_B2b = GetOptional<double>(info, "LLI2_B2b");
            this.LLI2_B2 = GetOptional<double>(info, "LLI2_B2");
            this.B1_code = GetOptional<int>(info, "B1_code");
            this.B3_code = GetOptional<int>(info, "B3_code");
        }

        /// <summary>
        /// Scans every entry of info for an exact, case-sensitive name match and converts the
        /// stored value to T through GetValue. When nothing matches, including an empty info, it
        /// returns default(T), which is 0 for the double and int fields used here. The scan is
        /// linear, so each optional key costs one full pass over the entries.
        /// </summary>
        internal static T GetOptional<T>(SerializationInfo info, string name)
        {
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == name)
                    return (T)info.GetValue(name, typeof(T));
            }
            return default(T);
        }


        #region ISerializable 成员

        /// <summary>
        /// Writes all fields, including the ones read as optional, so an object saved here always
        /// restores with every value set. The key strings must match the serialization
        /// constructor's exactly, or the value is silently lost (optional) or reading fails
        /// (required).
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
            info.AddValue("P1_B1C", this.P1_B1C);
            info.AddValue("P2_B2a", this.P2_B2a);
            info.AddValue("P2_B2b", this.P2_B2b);
            info.AddValue("P2_B2", this.P2_B2);
            info.AddValue("L1_B1C", this.L1_B1C);
            info.AddValue("L2_B2a", this.L2_B2a);
            info.AddValue("L2_B2b", this.L2_B2b);
            info.AddValue("L2_B2", this.L2_B2);
            info.AddValue("D1_B1C", this.D1_B1C);
            info.AddValue("D2_B2a", this.D2_B2a);
            info.AddValue("D2_B2b", this.D2_B2b);
            info.AddValue("D2_B2", this.D2_B2);
            info.AddValue("S1_B1C", this.S1_B1C);
            info.AddValue("S2_B2a", this.S2_B2a);
            info.AddValue("S2_B2b", this.S2_B2b);
            info.AddValue("S2_B2", this.S2_B2);
            info.AddValue("LLI1", this.LLI1);
            info.AddValue("LLI2", this.LLI2);
            info.AddValue("LLI5", this.LLI5);
            info.AddValue("LLI1_B1C", this.LLI1_B1C);
            info.AddValue("LLI2_B2a", this.LLI2_B2a);
            info.AddValue("LLI2_B2b", this.LLI2_B2b);
            info.AddValue("LLI2_B2", this.LLI2_B2);
            info.AddValue("B1_code", this.B1_code);
            info.AddValue("B3_code", this.B3_code);
        }

        #endregion

        #region IComparable 成员

        /// <summary>
        /// Orders by Prn only, so two observations of the same satellite compare equal whatever
        /// their measured values. Any argument that is not a CmpObsev, null included, throws
        /// NotImplementedException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is CmpObsev)
            {
                return Prn.CompareTo(((CmpObsev)obj).Prn);
            }
            else
                throw new NotImplementedException();
        }

        #endregion
    }

}
