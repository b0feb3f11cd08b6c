/*
 * Static helpers that save an object of type T to a file and load it back. One pair uses
 * DataContractSerializer and the other uses XmlSerializer. Both load methods assign through a ref
 * parameter and need a non-null incoming value, and that value is replaced only when reading
 * succeeds.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization;

namespace ManagerUtility
{
    public class GenericSerialize<T>
    {
        /// <summary>
        /// Overwrites any existing file. An empty path or null data returns without writing, while
        /// I/O or serialization errors are rethrown.
        /// </summary>
        public static void SerializeData(string strfile, T data)
        {
            if (strfile == "" || data == null) return;

            try
            {
                using (FileStream fs = new FileStream(strfile, System.IO.FileMode.Create))
                {
                    DataContractSerializer formatter = new DataContractSerializer(typeof(T));
                    formatter.WriteObject(fs, data);
                }
            }
            catch (Exception e) { throw; }
        }

        /// <summary>
        /// A missing file or any read error leaves data unchanged and gives the caller no signal.
        /// </summary>
        public static void DeSerializeData(string strfile, ref T data)
        {
            if (strfile == "" || data == null) return;

            if (!File.Exists(strfile)) return;

            try
            {
                using (FileStream fs = new FileStream(strfile, System.IO.FileMode.Open))
                {
                    DataContractSerializer formatter = new DataContractSerializer(typeof(T));
                    data = (T)formatter.ReadObject(fs);
                }
            }
            catch (Exception e) { };
        }

        /// <summary>
        /// Returns true only when XmlSerializer finishes writing. The stream is opened outside the
        /// try block, so an error opening the file propagates instead of returning false.
        /// </summary>
        public static bool SerializeDataByXML(string fileName, T data)
        {
            if (fileName == null || data == null)
                return false;

            bool ret = false;


            File.Delete(fileName);  //委托先删除需要序列化保存的文件（文件可能已经被其他线程所占用）
            FileStream writer = new FileStream(fileName, System.IO.FileMode.Create);
            XmlSerializer serializer = null;
            try
            {
                serializer = new XmlSerializer(typeof(T));

                serializer.Serialize(writer, data);

                ret = true;
            }
            catch (Exception e)
            {
                // Deleting the partly written file means a failed save leaves no truncated XML
                // behind.
                writer.Close();
                File.Delete(fileName);
                ret = false;
            }
            finally
            {
                writer.Close();
            }
            return ret;

        }

        public static bool DeSerializeDataByXML(string fileName, ref T data)
        {
            // Returns false without touching data when the file is missing or data is null.
            if (fileName == null || File.Exists(fileName) == false || data == null)
                return false;

            bool ret = false;
            FileStream reader = new FileStream(fileName, System.IO.FileMode.Open);
            XmlSerializer serializer = null;

            try
            {
                serializer = new XmlSerializer(typeof(T)); //初始化序列化器
                data = (T)serializer.Deserialize(reader);  //反序列化

                ret = true;
            }
            catch (Exception e)
            {
                reader.Close();
                ret = false;
            }
            finally
            {
                reader.Close();
            }
            return ret;
        }
    }
}
