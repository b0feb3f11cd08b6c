/*
 * Keeps one process-wide list of StationInfo records keyed by StationId, with copy-in and copy-out
 * helpers and XML save and load through GenericSerialize. Every lookup compares StationId exactly
 * and stops at the first match, so with duplicate ids only the first entry is read or updated.
 */
using System.Collections.Generic;

namespace BriveLio
{
    class StationManager
    {
        public StationManager()
        { }

        #region 属性
        /// <summary>
        /// 得到或设置站点（点信息）队列
        /// </summary>
        public static List<StationInfo> StationList
        {
            // Returns the list itself, not a copy; the setter replaces it for every caller.
            get { return stationList; }
            set { stationList = value; }
        }
        #endregion
        #region 方法
        /// <summary>
        /// 根据站点名（唯一标识）恢复站点信息
        /// </summary>
        /// <param name="stationId">由站名、线路和牵引点组成的唯一标识</param>
        /// <returns></returns>
        public static bool RestoreStationInfo(string stationId,ref StationInfo stationinfo)
        {
            // Fails on a null or empty id or on an empty list. On a match, it copies the stored
            // record into the caller's object through Set, creating one if the caller passed null,
            // so the stored instance itself is never handed out.
            if (stationId == null || stationId.Length == 0 || stationList.Count == 0)
                return false;

            for (int i = 0; i < stationList.Count; i++)
            {
                if (stationList[i].StationId == stationId)
                {
                    if (stationinfo == null)
                        stationinfo = new StationInfo();
                    stationinfo.Set(stationList[i]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 将站点信息保存到站点队列中
        /// </summary>
        /// <param name="stationinfo"></param>
        /// <param name="autoSave"></param>
        public static bool SaveStationInfoToList(StationInfo stationinfo,bool autoSave)
        {
            if (stationinfo == null)
                return false;
            bool bfind = false;
            // Created before the search but used only when no match is found, so the list stores a
            // copy and not the caller's instance.
            StationInfo statoinInfo = new StationInfo();
            //从存储的队列中查询，如果站名存储一致则赋值后返回，否则新增
            for (int i = 0; i < stationList.Count; i++)
            {
                if (stationList[i].StationId == stationinfo.StationId)
                {
                    // With autoSave set, an existing entry is kept as it is and only an explicit
                    // save overwrites it; the method returns true in either case.
                    if (!autoSave)
                        stationList[i].Set(stationinfo);

                    bfind = true;
                    break;
                }
            }
            if (!bfind)
            {
                statoinInfo.Set(stationinfo);
                stationList.Add(statoinInfo);
            }

            return true;
        }

        /// <summary>
        /// 序列化站点信息队列
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool Serialize(string fileName)
        {
            // An empty list is not written: the call returns false and no file is produced.
            if (fileName == null || fileName.Length == 0 || stationList.Count == 0)
                return false;

            return GenericSerialize<List<StationInfo>>.SerializeDataByXML(fileName, stationList);
        }

        /// <summary>
        /// 反序列化站点信息队列
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool DeSerialize(string fileName)
        {
            if (fileName == null || fileName.Length == 0)
                return false;

            // The list is cleared before reading, so its earlier contents are gone whatever the
            // outcome.
            stationList.Clear();
            return GenericSerialize<List<StationInfo>>.DeSerializeDataByXML(fileName, ref stationList);
        }
        #endregion

        //用于存储站点信息的队列
        private static List<StationInfo> stationList = new List<StationInfo>();
    }
}
