/*
 * Holds one timed, named configuration record and lets .NET serialization save and restore it
 * through ISerializable. GetObjectData writes every field under a fixed string key and splits each
 * three-element array into separate _x, _y and _z entries. The special constructor reads the same
 * keys back in the same shape. The two key lists must stay identical, because restoring throws
 * when a key that the constructor asks for was never written.
 */
using System;
using System.Runtime.Serialization;

namespace GNSSBase.BaseCls {

    [Serializable]
    public class ConfigCmos : ISerializable {
        public GPStime Time;
        public string name;
        public string cmos_name;
        public float cmos_delay;
        public uint cmos_flag;
        public uint cmos_num;
        /// <summary>
        /// Each array starts as three zeros, and the serializer reads and writes exactly indexes 0,
        /// 1 and 2. Assigning a shorter or null array to one of these public fields makes
        /// GetObjectData throw.
        /// </summary>
        public float[] level_ref2cmos1 = new float[3];
        public float[] level_ref2cmos2 = new float[3];
        public float[] level_ref2cmos3 = new float[3];
        public float[] level_ref2cmos4 = new float[3];
        public float[] level_ref2cmos5 = new float[3];

        public ConfigCmos() {
        }
        /// <summary>
        /// The formatter calls this constructor on restore. Field initializers have already
        /// allocated the arrays before this body runs, so values can be stored by index. Time comes
        /// back through GetValue and a cast, so the stored entry must be a GPStime.
        /// </summary>
        public ConfigCmos(SerializationInfo info, StreamingContext context) {
            Time = (GPStime)info.GetValue("Time", typeof(GPStime));
            name = info.GetString("name");
            cmos_name = info.GetString("cmos_name");
            cmos_delay = info.GetSingle("cmos_delay");
            cmos_flag = info.GetUInt32("cmos_flag");
            cmos_num = info.GetUInt32("cmos_num");
            level_ref2cmos1[0] = info.GetSingle("level_ref2cmos1_x");
            level_ref2cmos1[1] = info.GetSingle("level_ref2cmos1_y");
            level_ref2cmos1[2] = info.GetSingle("level_ref2cmos1_z");
            level_ref2cmos2[0] = info.GetSingle("level_ref2cmos2_x");
            level_ref2cmos2[1] = info.GetSingle("level_ref2cmos2_y");
            level_ref2cmos2[2] = info.GetSingle("level_ref2cmos2_z");
            level_ref2cmos3[0] = info.GetSingle("level_ref2cmos3_x");
            level_ref2cmos3[1] = info.GetSingle("level_ref2cmos3_y");
            level_ref2cmos3[2] = info.GetSingle("level_ref2cmos3_z");
            level_ref2cmos4[0] = info.GetSingle("level_ref2cmos4_x");
            level_ref2cmos4[1] = info.GetSingle("level_ref2cmos4_y");
            level_ref2cmos4[2] = info.GetSingle("level_ref2cmos4_z");
            level_ref2cmos5[0] = info.GetSingle("level_ref2cmos5_x");
            level_ref2cmos5[1] = info.GetSingle("level_ref2cmos5_y");
            level_ref2cmos5[2] = info.GetSingle("level_ref2cmos5_z");
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("Time", Time);
            info.AddValue("name", name);
            info.AddValue("cmos_name", cmos_name);
            info.AddValue("cmos_delay", cmos_delay);
            info.AddValue("cmos_flag", cmos_flag);
            info.AddValue("cmos_num", cmos_num);
            info.AddValue("level_ref2cmos1_x", level_ref2cmos1[0]);
            info.AddValue("level_ref2cmos1_y", level_ref2cmos1[1]);
            info.AddValue("level_ref2cmos1_z", level_ref2cmos1[2]);
            info.AddValue("level_ref2cmos2_x", level_ref2cmos2[0]);
            info.AddValue("level_ref2cmos2_y", level_ref2cmos2[1]);
            info.AddValue("level_ref2cmos2_z", level_ref2cmos2[2]);
            info.AddValue("level_ref2cmos3_x", level_ref2cmos3[0]);
            info.AddValue("level_ref2cmos3_y", level_ref2cmos3[1]);
            info.AddValue("level_ref2cmos3_z", level_ref2cmos3[2]);
            info.AddValue("level_ref2cmos4_x", level_ref2cmos4[0]);
            info.AddValue("level_ref2cmos4_y", level_ref2cmos4[1]);
            info.AddValue("level_ref2cmos4_z", level_ref2cmos4[2]);
            info.AddValue("level_ref2cmos5_x", level_ref2cmos5[0]);
            info.AddValue("level_ref2cmos5_y", level_ref2cmos5[1]);
            info.AddValue("level_ref2cmos5_z", level_ref2cmos5[2]);
        }
    }
}
