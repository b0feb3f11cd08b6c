/*
 * Keeps one shared replay state: it lists the stored track names and loads one chosen track's
 * points, in time order, into GnssInfos. The drawing methods then read only the first count points
 * of that list. MakeGeoLine draws the track so far as a line, and MarkGeoPoint adds a marker at
 * the last of those points. Both add their item to the map's tracking layer under a caller-given
 * tag. DeleteGeoLineByTag later removes the items by prefixed tags. InitGnssInfo must run before
 * drawing, or the drawing methods work on an empty or stale list.
 */
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 轨迹回放管理类
    /// </summary>
    public class TrackManager
    {
        #region 全局变量
        private static TrackManager _instance = new TrackManager();

        /// <summary>
        /// 获取单实例
        /// </summary>
        public static TrackManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TrackManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 轨迹数据(按时间排序）
        /// </summary>
        private List<GnssInfo> _gnssInfos = new List<GnssInfo>();

        /// <summary>
        /// 轨迹数据(按时间排序）
        /// </summary>
        public List<GnssInfo> GnssInfos
        {
            get
            {
                // Returns the live list itself, not a copy. InitGnssInfo swaps in a new list, so a
                // caller holding an earlier reference keeps the old track.
                return _gnssInfos;
            }
        }

        /// <summary>
        /// 初始化轨迹名
        /// </summary>
        private List<string> _trackNames = new List<string>();

        /// <summary>
        /// 初始化轨迹名
        /// </summary>
        public List<string> GetAllTrackName
        {
            get
            {
                var currentProject = GARVIVEX.NORVOVIO.Common.ProjectMangerBase.Instance.CurrentProject;
                // Names are reloaded from the database only when a project with a GIS project is
                // open. Otherwise the names from the last successful load are returned, or an
                // empty list if none was loaded.
                if (currentProject != null && (currentProject as NORVOVIOProject).GISProject != null)
                {
                    _trackNames = GISDbHelper.Instance.GetAllTrackNames();
                }

                return _trackNames;
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 初始化轨迹数据
        /// </summary>
        /// <param name="trackName">轨迹名称</param>
        public void InitGnssInfo(string trackName )
        {
            // Replaces the whole list rather than adding to it.
            _gnssInfos = GetTrackDataByName(trackName);
        }

        /// <summary>
        /// 根据轨迹名读取轨迹数据
        /// </summary>
        /// <param name="name">轨迹名称</param>
        /// <returns>轨迹数据</returns>
        private List<GnssInfo> GetTrackDataByName(string name)
        {
            var currentProject = GARVIVEX.NORVOVIO.Common.ProjectMangerBase.Instance.CurrentProject;
            if (currentProject != null && (currentProject as NORVOVIOProject).GISProject != null)
            {
                return GISDbHelper.Instance.GetPointListofTrackByIndex(name);
            }
            // With no GIS project the list is empty, so the drawing methods then draw nothing.
            return new List<GnssInfo>();
        }

        /// <summary>
        /// 绘制当前最新点
        /// </summary>
        public Garvivex.Gis.Point2D MarkGeoPoint(int count,string tagName)
        {
            Garvivex.Gis.Point2D geoPointLatLon = new Garvivex.Gis.Point2D();
            Garvivex.Gis.Point2D geoPointEN = new Garvivex.Gis.Point2D();
            // Each pass overwrites both points, so the loop ends on index min(count, Count) - 1.
            // For example, count 3 with 10 points leaves index 2. If count is 0 or less, or the
            // list is empty, both points keep their default value.
            for (int i = 0; i < GnssInfos.Count; i++)
            {
                if (i + 1 > count)
                {
                    break;
                }
                geoPointEN = new Garvivex.Gis.Point2D(GnssInfos[i].East, GnssInfos[i].North);
                geoPointLatLon = new Garvivex.Gis.Point2D(GnssInfos[i].Longitude, GnssInfos[i].Latitude);
            }
            if (count <= 0 || GnssInfos.Count == 0)
            {
                return geoPointLatLon;
            }
            var map = Garvivex.Gis.MapViewModel.Instance;
            // The marker is placed by east/north, but the caller gets back longitude/latitude for
            // the same point.
            var point = Garvivex.Gis.GeoPoint.Make(geoPointEN);
            map.TrackingLayer.Add(point, tagName);
            map.Refresh();
            return geoPointLatLon;
        }

        /// <summary>
        /// 绘制geoline
        /// </summary>
        public void MakeGeoLine(int count,string tagName)
        {
            List<Garvivex.Gis.Point2D> pl = new List<Garvivex.Gis.Point2D>();
            for (int i = 0; i < GnssInfos.Count; i++)
            {
                if (i + 1 > count)
                {
                    break;
                }
                pl.Add(new Garvivex.Gis.Point2D(GnssInfos[i].East, GnssInfos[i].North));
            }
            // A line needs at least two points, so a count of 1 adds nothing to the map.
            if (pl.Count > 1)
            {
                var map = Garvivex.Gis.MapViewModel.Instance;
                var line = Garvivex.Gis.GeoLine.Make(pl);
                map.TrackingLayer.Add(line, tagName);
                map.Refresh();
            }
        }

        /// <summary>
        /// 删除一列图层
        /// </summary>
        public void DeleteGeoLineByTag(string tagName)
        {
            var tracking = Garvivex.Gis.MapViewModel.Instance.TrackingLayer;
            // Items are only found if they were added with tags of the form "ShowTrack_",
            // "PlayTrackLine_" or "PlayTrackPoint_" followed by tagName.
            tracking.Remove("ShowTrack_" + tagName);
            tracking.Remove("PlayTrackLine_" + tagName);
            tracking.Remove("PlayTrackPoint_" + tagName);
            if (tracking.ItemCount > 0)
            {
                tracking.Remove("ShowTrack_" + tagName);
                tracking.Remove("PlayTrackLine_" + tagName);
                tracking.Remove("PlayTrackPoint_" + tagName);
            }
        }
        #endregion
    }
}
