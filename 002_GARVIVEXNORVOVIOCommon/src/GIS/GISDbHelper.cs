/*
 * Keeps one shared helper that stores a database file path and, on first use, copies a template
 * database to that path. Each read opens a new SQLite connection from the stored connection string
 * and passes it to a table helper: DbTrack supplies track names and ids, and GnssPoint supplies
 * track points. The read then closes the connection and returns the result. Any exception is
 * logged and turned into a null result. Init must run before any read, because the connection
 * string is set only there.
 */
using System;
using static System.AppBase;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class GISDbHelper
    {
        /// <summary>
        /// The only instance, since the constructor is private.
        /// </summary>
        public static readonly GISDbHelper Instance = new GISDbHelper();
        private string dbPath;
        /// <summary>
        /// Reassigned by every read method, so calls on the shared instance do not share one open
        /// connection.
        /// </summary>
        private SQLiteConnection connect;
        /// <summary>
        /// Built by Init, for example Init("gnss.db") stores "Data Source = gnss.db"; it stays null
        /// until Init runs.
        /// </summary>
        private string connectPath;
        GnssPoint gnssPoints = new GnssPoint();
        DbTrack track = new DbTrack();
        DbPoint dbPoint = new DbPoint();
        DbLine dbLine = new DbLine();
        DbPolygon dbGon = new DbPolygon();
        DbAndroidMetaData dbAndroidMeta = new DbAndroidMetaData();
        #region 属性
        /// <summary>
        /// Returns the plain file path given to Init, not the connection string.
        /// </summary>
        public string DbName
        {
            get { return dbPath; }
        } 
        #endregion
        private GISDbHelper() { }
        /// <summary>
        /// The path and connection string are stored before the copy, so they are set even when the
        /// copy throws. An existing file is left as it is, and errors are only logged, so the
        /// caller gets no failure signal.
        /// </summary>
        public void Init(string dbName)
        {
            try
            {
                this.dbPath = dbName;
                string constr = "Data Source = " + dbName;
                connectPath = constr;
                if (!File.Exists(dbName))
                {
                    File.Copy(ConstantPath.GnssInfoPath, dbName);
                }
                // Logged in both cases, whether the template was copied or the file already
                // existed.
                Log.Debug("创建GnssInfo数据库成功");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
        /// <summary>
        /// 设置已保存单一点的属性
        /// </summary>
        /// <param name="pointId">点编号</param>
        /// <param name="layerName">图层名称</param>
        /// <param name="pointInfo">采集信息</param>
        public void SetToPointTable(long pointId, string layerName, GnssInfo pointInfo)
        {

        }
        /// <summary>
        /// 设置已保存线的属性
        /// </summary>
        /// <param name="lineId">线编号</param>
        /// <param name="layerName">图层名称</param>
        /// <param name="pointList">采集点信息列表</param>
        public void SetToLineStringTable(long lineId, string layerName, List<GnssInfo> pointList)
        {


        }
        /// <summary>
        /// 设置已保存面的属性
        /// </summary>
        /// <param name="polygonId">面编号</param>
        /// <param name="layerName">图层名称</param>
        /// <param name="pointList">采集点信息列表</param>
        public void SetToPolygonTable(long polygonId, string layerName, List<GnssInfo> pointList)
        {

        }

        public long AddTrack(string trackName)
        {
            return -1;
        }

        public void AddTrackPoint(long trackId, GnssInfo gnssInfo)
        {

        }

        public GnssInfo GetPointByIndex(long pointId, string layerName)
        {
            return null;
        }

        public List<GnssInfo> GetPointListOfLineByIndex(long lineId, string layerName)
        {

            return null;
        }

        public List<GnssInfo> GetPointListOfPolygonByIndex(long polygonId, string layerName)
        {

            return null;
        }
        /// <summary>
        /// 获取轨迹名称列表
        /// </summary>
        public List<string> GetAllTrackNames()
        {
            // A null result means an error occurred, while an empty list means the track table has
            // no rows.
            try
            {
                connect = new SQLiteConnection(connectPath);
                connect.Open();
                List<string> trackList = track.GetTrackNames(connect);
                connect.Close();
                return trackList;
            }catch (Exception ex)
            {
                Log.Error("DbHelp.GetAllTrackNames():"+ex.Message);
                if (connect != null) connect.Close();
                return null;
            }            
        }

        /// <summary>
        /// Looks up the id on one connection and closes it, then delegates to the int overload,
        /// which opens its own connection. If no track has this name, the id lookup throws and null
        /// is returned.
        /// </summary>
        public List<GnssInfo> GetPointListofTrackByIndex(string name)
        {
            try
            {
                connect = new SQLiteConnection(connectPath);
                connect.Open();
                int id = track.GetTrackId(connect, name);
                // Closed before delegating, because the int overload overwrites the connect field
                // with a new connection.
                connect.Close();
                return GetPointListofTrackByIndex(id);
            }catch (Exception ex)
            {
                Log.Error("DbHelp.GetPointListofTrackByIndex():"+ex.Message);
                if (connect != null) connect.Close();
                return null;
            }            
        }
        /// <summary>
        /// 按轨迹ID获取GNSS列表
        /// </summary>
        public List<GnssInfo> GetPointListofTrackByIndex(int id)
        {
            try
            {
                // The id is passed unchanged to GnssPoint.GetTrackDataById, which reads the points
                // through the connection opened here.
                connect = new SQLiteConnection(connectPath);
                connect.Open();
                List<GnssInfo> gnssList = gnssPoints.GetTrackDataById(connect, id);
                connect.Close();
                return gnssList;
            }
            catch(Exception ex)
            {
                Log.Error("DbHelp.GetPointListofTrackByIndex():" + ex.Message);
                if (connect != null) connect.Close();
                return null;
            }
        }

        public void DeleteTrack(string name)
        {

        }

        public void DeletePoint(long pointId, string layerName)
        {

        }

        public void DeleteLineString(long lineId, string layerName)
        {

        }

        public void DeletePolygon(long polygonId, string layerName)
        {

        }
    }
}
