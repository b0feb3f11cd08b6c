/*
 * Keeps the FTP address list and last local folder in one shared instance, stored as an XML string
 * under the "FtpFileDownloadConfig" appSettings key of the executable's configuration file. Load
 * deserializes that string into a new shared instance, and Save serializes the shared instance
 * back. Both helpers round-trip through UTF-8 bytes in memory.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace GARVIVEX.NORVOVIO.Tools.ViewModel
{
    public class FtpFileDownloadConfig
    {
        private static FtpFileDownloadConfig _instance = new FtpFileDownloadConfig();
        public static FtpFileDownloadConfig Instance
        {
            get
            {
                // If the setter was given null, an empty instance is created here, so this getter
                // never returns null.
                if (_instance == null)
                {
                    _instance = new FtpFileDownloadConfig();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// FTP 地址列表
        /// </summary>
        public List<FtpAddressItem> FtpAddress { get; set; }

        public string LastLocalAddress { get; set; }

        /// <summary>
        /// 读取数据
        /// </summary>
        public void Load()
        {
            var cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The key must exist in appSettings. An empty value leaves the current instance
            // untouched.
            var savedXml = cfa.AppSettings.Settings["FtpFileDownloadConfig"].Value;
            if (savedXml != string.Empty)
            {
                // The shared instance is replaced rather than filled, so references to Instance
                // taken before Load keep the old data.
                FtpFileDownloadConfig.Instance = XmlDeserialize<FtpFileDownloadConfig>(savedXml);
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void Save()
        {
            // Save always writes Instance rather than this object, so edits must be made on
            // Instance.
            var xml = XmlSerialize(Instance);
            var cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            cfa.AppSettings.Settings["FtpFileDownloadConfig"].Value = xml;
            cfa.Save(ConfigurationSaveMode.Modified);
            // Without this refresh, later ConfigurationManager reads in this process would still
            // return the cached old section.
            ConfigurationManager.RefreshSection("appSettings");
        } 
        #region 序列化工具
        /// <summary>
        /// XML序列化
        /// </summary>
        public static string XmlSerialize<T>(T obj)
        {
            string xmlString = string.Empty;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (MemoryStream ms = new MemoryStream())
            {
                xmlSerializer.Serialize(ms, obj);
                xmlString = Encoding.UTF8.GetString(ms.ToArray());
            }

            return xmlString;
        }

        /// <summary>
        /// XML反序列化
        /// </summary>
        public static T XmlDeserialize<T>(string xmlString)
        {
            T obj = default(T);

            XmlSerializer formatter = new XmlSerializer(typeof(T));
            using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    obj = (T)formatter.Deserialize(reader);
                }
            }

            return obj;
        } 
        #endregion

    }
}
