/*
 * Parses the receiver section of a GAMIT-style receiver/antenna text file into the static
 * ReceiverList, where each inner list holds one manufacturer's receivers. It also saves and
 * restores that structure as XML through GenericSerialize. LoadGAMITRcvAntFile either clears the
 * list or merges into it, reusing an existing manufacturer's list through ManufacturerExists and
 * dropping duplicate types through ReceiverExists. Every load attempt that gets past the path
 * check then adds an Unknown manufacturer with an Unknown type, unless one already exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ManagerUtility
{
    public class ReceiverManager
    {
        /// <summary>
        /// Loading, merging, serialising and deserialising all act on this one shared object.
        /// </summary>
        static List<List<Receiver>> receiverList = new List<List<Receiver>>();
        public static List<List<Receiver>> ReceiverList 
        { 
            get { return ReceiverManager.receiverList; } 
            set { ReceiverManager.receiverList = value; } 
        }
        private const string sec_receiver = "RECEIVERS";
        private const string sec_end = "END";
        private const string tag_receiver = "receivers";
        private const string unknown = "Unknown";
        /// <summary>
        /// With toMerge false the list is cleared before the path is checked. A bad path therefore
        /// leaves the list empty and returns false without adding Unknown.
        /// </summary>
        public static bool LoadGAMITRcvAntFile(string fileName, bool toMerge)
        {
            StreamReader sr = null;
            Receiver recv = null;
            List<Receiver> recvList = null;
            bool b = false;
            bool bStartRead = false;
            char[] spliter = new char[] { '|' };
            string str = "";
            string[] cols = null;
            string manufacturer = "";
            int pos = 0;
            if (!toMerge) receiverList.Clear();
            if (fileName == null || fileName.Length == 0 || File.Exists(fileName) == false) return false;
            try
            {
                sr = new StreamReader(fileName, Encoding.Default);
                bStartRead = false;
                while (!sr.EndOfStream)
                {
                    //读取一条记录
                    str = sr.ReadLine();
                    //数据是否太短
                    if (str.Trim().Length < 2) continue;
                    // Before the RECEIVERS line, any line that does not start with a space is
                    // skipped, so that section line must itself be indented.
                    if (str[0] != ' ' && !bStartRead) continue;
                    if (str.Trim() == sec_receiver)
                    {
                        bStartRead = true;
                    }
                    else if (str.Trim() == sec_end)
                    {
                        if (recvList != null && recvList.Count > 0)
                        {
                            // Contains compares references, so a list fetched from ReceiverList by
                            // ManufacturerExists is not added a second time. END also stops
                            // reading.
                            if (!receiverList.Contains(recvList)) receiverList.Add(recvList);
                        }
                        break;
                    }
                    else if ((pos = str.ToLower().IndexOf(tag_receiver)) >= 0 && pos < str.Length && str[0] != ' ')
                    {
                        if (recvList != null && recvList.Count > 0)
                        {
                            if (!receiverList.Contains(recvList)) receiverList.Add(recvList);
                        }
                        recvList = new List<Receiver>();
                        manufacturer = str.Substring(1, pos - 1).Trim();
                        // If the manufacturer is already known, recvList is switched to its stored
                        // list, so new receivers merge into it. Otherwise the new empty list is
                        // kept and added at the next heading or at END.
                        ManufacturerExists(manufacturer, ref recvList);
                    }
                    else if (pos < 0 && str[0] != ' ')//manufacturer
                    {
                        // Any other line at column 0 changes the manufacturer name. If the current
                        // list has entries, this line also starts a fresh list; otherwise the
                        // receivers that follow go into the current list under the new name.
                        manufacturer = str.Substring(1).Trim();
                        if (recvList != null && recvList.Count > 0)
                        {
                            if (!receiverList.Contains(recvList)) receiverList.Add(recvList);
                            recvList = new List<Receiver>();
                        }
                    }
                    else if ((pos = str.IndexOf(' ', 1)) >= 0)//receiver
                    {
                        // Receiver lines are ignored until a heading has created a list and a
                        // manufacturer name is set.
                        if (recvList == null || manufacturer == "") continue;
                        cols = str.Split(spliter);
                        recv = new Receiver();
                        recv.Manufacturer = manufacturer;
                        // Fixed columns: the code runs from column 1 up to the next space, column
                        // 14 holds '*' when the receiver is supported, columns 15 to 34 hold the
                        // type and column 36 the DCB mark. A line shorter than 37 characters
                        // throws and ends the load with false. The description is the text after
                        // the first '|', or the whole line if there is none.
                        recv.GAMIT_Code = str.Substring(1, pos - 1).Trim();
                        recv.GAMIT_Supported = (str[14] == '*' ? true : false);
                        recv.Type = str.Substring(15, 20).Trim();
                        recv.DCB_Treated = str[36];
                        pos = (cols.Length > 1 ? 1 : 0);
                        recv.Description = cols[pos].Trim();
                        recv.Preset = true;
                        recv.ReadOnly = true;
                        // Types are compared without case, so when a type repeats within one
                        // manufacturer, the first entry is kept.
                        if (!ReceiverExists(recvList, recv.Type))
                        {
                            recvList.Add(recv);
                        }
                    }

                }//end of while
                b = true;
            }
            catch (Exception ex)
            {
                b = false;
            }
            if (sr != null) sr.Close();
            // This runs after the catch, so Unknown is also added when reading failed part-way.
            AddUnknownReceiver();
            return b;
        }
        /// <summary>
        /// 增加一个“未知”接收机类型
        /// </summary>
        private static void AddUnknownReceiver()
        {
            Receiver recv = null;
            List<Receiver> recvlist = null;
            if(ManufacturerExists(unknown, ref recvlist)) return;
            recv = new Receiver();
            recv.Manufacturer = unknown;
            recv.Type = unknown;
            recv.Preset = true;
            recv.ReadOnly = true;
            recvlist = new List<Receiver>();
            recvlist.Add(recv);
            receiverList.Add(recvlist);
        }
        /// <summary>
        /// 某一接收机厂商是否已存在
        /// </summary>
        public static bool ManufacturerExists(string manufacturer, ref List<Receiver> recvlist)
        {
            // The caller's list is cleared first. On a match the ref is pointed at the stored
            // list, compared without case by its first receiver's manufacturer, so later adds go
            // straight into ReceiverList. Without a match the caller keeps its list, now empty.
            if (recvlist != null) recvlist.Clear();
            for (int i = 0; i < receiverList.Count; i++)
            {
                List<Receiver> list = receiverList[i];
                if (list == null || list.Count < 1) continue;
                if (list[0].Manufacturer.ToUpper() == manufacturer.ToUpper())
                {
                    recvlist = list; return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 某一接收机类型是否已存在
        /// </summary>
        public static bool ReceiverExists(List<Receiver> recvlist, string recvtype)
        {
            for (int i = 0; i < recvlist.Count; i++)
            {
                if (recvlist[i].Type.ToUpper() == recvtype.ToUpper()) return true;
            }
            return false;
        }
        /// <summary>
        /// 数据序列化
        /// </summary>
        public static bool Serialize(string fileName)
        {
            // Refuses a null or empty file name and an empty ReceiverList; otherwise the result is
            // whatever GenericSerialize returns.
            if (fileName == null || fileName.Length == 0 || receiverList.Count == 0) return false;
            return GenericSerialize<List<List<Receiver>>>.SerializeDataByXML(fileName, receiverList);
        }
        /// <summary>
        /// 数据反序列化
        /// </summary>
        public static bool DeSerialize(string fileName)
        {
            if (fileName == null || fileName.Length == 0) return false;
            // The current data is cleared before reading, so the previous receivers are gone
            // whatever the read returns.
            receiverList.Clear();
            return GenericSerialize<List<List<Receiver>>>.DeSerializeDataByXML(fileName, ref receiverList);
        }
    }
}
