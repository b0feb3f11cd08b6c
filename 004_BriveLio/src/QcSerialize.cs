/*
 * Saves and reads the files kept beside each checked observation file in the project folder:
 * the quality-check result (.qc), its database row (.qcsql) and the settings it was checked
 * with (.qs), all binary; and the receiver settings file (Recv.conf, XML).
 */
using System.IO;

namespace BriveLio
{
    public class QcSerialize
    {
        public static void SerializeQcResult(string filename, QCResultData qcresult)
        {
            GenericSerialize<QCResultData>.SerializeData(filename, qcresult);
        }

        public static void DeSerializeQcResult(string filename, ref QCResultData qcresult)
        {
            GenericSerialize<QCResultData>.DeSerializeData(filename, ref qcresult);
        }

        public static void SerializeQcSqlResult(string filename, SqlSoftwareResult sqlresult)
        {
            GenericSerialize<SqlSoftwareResult>.SerializeData(filename, sqlresult);
        }

        public static void DeSerializeQcSqlResult(string filename, ref SqlSoftwareResult sqlresult)
        {
            GenericSerialize<SqlSoftwareResult>.DeSerializeData(filename, ref sqlresult);
        }

        public static void SerializeQcSettings(string filename, QcSettingParm qcsetting)
        {
            GenericSerialize<QcSettingParm>.SerializeData(filename, qcsetting);
        }

        public static void DeSerializeQcSettings(string filename, ref QcSettingParm qcsetting)
        {
            GenericSerialize<QcSettingParm>.DeSerializeData(filename, ref qcsetting);
        }

        /// <summary>
        /// Writes the receiver settings (the serializable object the grid wraps) as XML; a bare
        /// file name lies in the program folder, like the project settings file.
        /// </summary>
        public static bool SerializeReceiverSettings(string filename, ReceiverSettingProperty recsetting)
        {
            return GenericSerialize<ReceiverSettingPropertySerializable>.SerializeDataByXML(InProgramFolder(filename), recsetting.RcvProperty);
        }

        /// <summary>
        /// Reads the receiver settings; a missing file leaves the defaults.
        /// </summary>
        public static bool DeSerializeReceiverSettings(string filename, ref ReceiverSettingProperty recsetting)
        {
            filename = InProgramFolder(filename);
            if (!File.Exists(filename))
                return false;
            ReceiverSettingPropertySerializable data = recsetting.RcvProperty;
            bool ok = GenericSerialize<ReceiverSettingPropertySerializable>.DeSerializeDataByXML(filename, ref data);
            if (ok)
                recsetting.RcvProperty = data;
            return ok;
        }

        private static string InProgramFolder(string filename)
        {
            return Path.IsPathRooted(filename) ? filename : MainForm.localAppDataPath + filename;
        }
    }
}
