/*
 * Saves an object of type T to a file and reads it back, either as binary through BinaryFormatter
 * or as XML through XmlSerializer. The binary pair shows errors in a message box and returns
 * nothing, while the XML pair returns false on failure. Both readers require the ref argument to
 * be non-null beforehand and replace it only when loading succeeds.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace BriveLio
{
    /// <summary>
    /// Holds only static methods; T must be serializable for the binary pair, and public with a
    /// parameterless constructor for XmlSerializer.
    /// </summary>
    public class GenericSerialize<T>
    {
        /// <summary>
        /// 序列化目标对象
        /// </summary>
        /// <param name="strfile">文件名</param>
        /// <param name="data">目标对象</param>
        public static void SerializeData(string strfile, T data)
        {
            //判断是否为空
            if (strfile == "" || data == null) return;

            try
            {
                using (FileStream fs = new FileStream(strfile, FileMode.Create))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(fs, data);
                }
            }
            catch (Exception e)
            {
                // The error is shown to the user instead of being thrown, so callers cannot tell
                // whether the save succeeded.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 反序列化目标对象
        /// </summary>
        /// <param name="strfile">文件名</param>
        /// <param name="data">目标对象</param>
        public static void DeSerializeData(string strfile, ref T data)
        {
            //判断是否为空
            if (strfile == "" || data == null) return;

            //判断文件是否存在
            if (!File.Exists(strfile)) return;

            try
            {
                // Existence was checked above, so failures that still reach the catch come from
                // locking, reading or an unreadable format.
                using (FileStream fs = new FileStream(strfile, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // If the file holds another type the cast throws, and data is assigned only
                    // after both the read and the cast succeed.
                    data = (T)formatter.Deserialize(fs);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 将对象序列化到文件（xml格式）
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="data">对象</param>
        /// <returns>序列化成功返回true，否则返回false</returns>
        public static bool SerializeDataByXML(
            string fileName,
            T data)
        {
            // An empty name passes this check, and the ArgumentException that follows is raised
            // outside the try, so it reaches the caller.
            if ((fileName == null) || (data == null))
                return false;

            File.Delete(fileName);
            FileStream fs = new FileStream(fileName, FileMode.Create);

            XmlSerializer xmlser = null;
            try
            {
                xmlser = new XmlSerializer(typeof(T));
                xmlser.Serialize(fs, data);
            }
            catch (System.Exception)
            {
                // Closing before deleting lets the file be removed, so a failed save leaves no
                // file, since any old one was deleted above.
                fs.Close();
                File.Delete(fileName);
                return false;
            }
            finally
            {
                fs.Close();
            }
            return true;
        }

        /// <summary>
        /// 从xml文件中反序列化对象
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="data">返回的对象</param>
        /// <returns>成功返回true 否则返回false</returns>
        public static bool DeSerializeDataByXML(
            string fileName,
            ref T data)
        {
            // data must already hold an instance; with null the method returns false without
            // reading.
            if ((fileName == null) || (!File.Exists(fileName)) || (data == null))
            {
                return false;
            }
            FileStream fs = new FileStream(fileName, FileMode.Open);

            XmlSerializer serializer = null;
            try
            {
                serializer = new XmlSerializer(typeof(T));
                XmlReaderSettings settings = new XmlReaderSettings();
                // Input containing a DTD throws and no external resources are fetched; either
                // failure ends in the catch and returns false.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                data = (T)serializer.Deserialize(XmlReader.Create(fs, settings));
            }
            catch (Exception)
            {
                fs.Close();
                // The finally block still runs after this return, and data keeps its previous
                // value.
                return false;
            }
            finally
            {
                fs.Close();
            }
            return true;
        }
    }
}
