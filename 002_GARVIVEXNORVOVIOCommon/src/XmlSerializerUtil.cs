/*
 * Reads and writes a settings object as an XML file through XmlUtil's serializer.
 */
using System;
using System.IO;
using System.Text;

namespace GARVIVEX.NORVOVIO.Common
{
    public static class XmlSerializerUtil
    {
        /// <summary>
        /// The object read from the file, or null when the file is missing or unreadable.
        /// </summary>
        public static object LoadFromXml(string path, Type type)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            return XmlUtil.Deserialize(type, File.ReadAllText(path));
        }

        /// <summary>
        /// Writes the object to the file; encoding null means UTF-8.
        /// </summary>
        public static bool SaveToXml(string path, object obj, Type type, Encoding encoding)
        {
            try
            {
                File.WriteAllText(path, XmlUtil.Serializer(type, obj), encoding ?? Encoding.UTF8);
                return true;
            }
            catch (Exception e)
            {
                AppBase.Log.Error("XmlSerializerUtil.SaveToXml():" + e.Message);
                return false;
            }
        }
    }
}
