/*
 * Stores a timed, named record holding one float, two integer triples and two float triples, and
 * serializes it through ISerializable. GetObjectData flattens every triple into _x, _y and _z
 * keys. The restore constructor reads those keys back into the arrays that the field initializers
 * allocated.
 */
using System;
using System.Runtime.Serialization;

namespace GNSSBase.BaseCls {
    [Serializable]
    public class ConfigUav : ISerializable {
        public GPStime Time;
        public string name;
        public float install_yaw2ant;
        /// <summary>
        /// The shift arrays are restored with GetInt32 and the level arrays with GetSingle, so each
        /// key's Get call must match that field's element type.
        /// </summary>
        public int[] imu_shift = new int[3];
        public int[] ref_shift = new int[3];
        public float[] level_imu2gnss = new float[3];
        public float[] level_gnss2ref = new float[3];

        public ConfigUav() {
        }
        public ConfigUav(SerializationInfo info, StreamingContext context) {
            Time = (GPStime)info.GetValue("Time", typeof(GPStime));
            name = info.GetString("name");
            install_yaw2ant = info.GetSingle("install_yaw2ant");
            imu_shift[0] = info.GetInt32("imu_shift_x");
            imu_shift[1] = info.GetInt32("imu_shift_y");
            imu_shift[2] = info.GetInt32("imu_shift_z");
            ref_shift[0] = info.GetInt32("ref_shift_x");
            ref_shift[1] = info.GetInt32("ref_shift_y");
            ref_shift[2] = info.GetInt32("ref_shift_z");
            level_imu2gnss[0] = info.GetSingle("level_imu2gnss_x");
            level_imu2gnss[1] = info.GetSingle("level_imu2gnss_y");
            level_imu2gnss[2] = info.GetSingle("level_imu2gnss_z");
            level_gnss2ref[0] = info.GetSingle("level_gnss2ref_x");
            level_gnss2ref[1] = info.GetSingle("level_gnss2ref_y");
            level_gnss2ref[2] = info.GetSingle("level_gnss2ref_z");
        }
        /// <summary>
        /// Key names here must match the constructor's reads exactly, and each array must still
        /// hold at least three elements when this runs.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("Time", Time);
            info.AddValue("name", name);
            info.AddValue("install_yaw2ant", install_yaw2ant);
            info.AddValue("imu_shift_x", imu_shift[0]);
            info.AddValue("imu_shift_y", imu_shift[1]);
            info.AddValue("imu_shift_z", imu_shift[2]);
            info.AddValue("ref_shift_x", ref_shift[0]);
            info.AddValue("ref_shift_y", ref_shift[1]);
            info.AddValue("ref_shift_z", ref_shift[2]);
            info.AddValue("level_imu2gnss_x", level_imu2gnss[0]);
            info.AddValue("level_imu2gnss_y", level_imu2gnss[1]);
            info.AddValue("level_imu2gnss_z", level_imu2gnss[2]);
            info.AddValue("level_gnss2ref_x", level_gnss2ref[0]);
            info.AddValue("level_gnss2ref_y", level_gnss2ref[1]);
            info.AddValue("level_gnss2ref_z", level_gnss2ref[2]);
        }
    }
}
