/*
 * Deep-copies an object by writing it with BinaryFormatter into a memory stream and reading it
 * back, so the copy shares no references with the original. Every type in the object graph must be
 * serializable, or Serialize throws.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;  
using System.IO;

namespace BriveLio
{
    class GeneralClone
    {
        /// <summary>
        /// 实现对象的深度拷贝，使用序列化的手法，要求对象必须是可序列化的。
        /// 这包含两个意思：
        /// 1、对象的类名必须加上[Serializable]属性。
        /// 2、对象的所有成员都是可序列化的。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="RealObject"></param>
        /// <returns></returns>
        public static T Clone<T>(T RealObject)
        {
            using (Stream objectStream = new MemoryStream())
            {
                //利用 System.Runtime.Serialization序列化与反序列化完成引用对象的复制  
                System.Runtime.Serialization.IFormatter formatter =
                    new BinaryFormatter();
                formatter.Serialize(objectStream, RealObject);
                // Rewinds to the start, since Deserialize reads from the current position, which
                // is the end after writing.
                objectStream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(objectStream);
            }
        }
    }
}
