/*
 * Declares enumerations nested in the partial class Enums, naming choices for coordinates, moving
 * features, angle units, media, field kinds, adding data to maps, layer and track formats, data
 * exchange results, CAD versions and pane kinds. Members carry implicit values from 0 upward in
 * declaration order.
 */
namespace GARVIVEX.NORVOVIO.Common
{
    public partial class Enums
    {
        /// <summary>
        /// Longitude, Latitude and Azimuth cast to 0, 1 and 2, so reordering them changes each
        /// name's integer.
        /// </summary>
        public enum CoordinateType
        {
            //WGS84坐标,经纬度
            Longitude,           //WGS_1984坐标
            Latitude,
            //以下为坐标投影角度
            Azimuth             //方位角 
        }



        /// <summary>
        /// NotMoving is 0, so default(MoveFeatureMethod) means no move is in progress.
        /// </summary>
        public enum MoveFeatureMethod
        {
            //回到数据采集状态
            NotMoving,
            //拖动点
            ByPoint,
            //坐标投影
            ByAzimuth,
            //坐标偏移
            ByOffset,
        }

        public enum AngleType
        {
            Radian,
            Degree,
            Angle
        }

        /// <summary>
        /// 多媒体情况
        /// </summary>
        public enum MediaType
        {
            /// <summary>
            /// None is 0, the default; MultiMediaType below has no such member, so its default is
            /// Photo.
            /// </summary>
            None,
            Photo,
            Audio,
            Video,
        }

        public enum AdvancedFieldInfoType
        {
            None,
            //自动编号
            AutoNaming,
            //级联属性
            CascadeMenu,
            //复合信息
            CompoundMenu,
            //历史记录
            History
        }

        /// <summary>
        /// Order differs from AddToMap: AddtoNew is 1 while AddToMap.NewMap is 2, so an integer
        /// cast between the two types does not match names.
        /// </summary>
        public enum DataSetAddtoMapType
        {
            //不添加到地图
            Not,
            //添加到新建地图
            AddtoNew,
            //添加到当前地图
            AddtoCurrent
        }

        /// <summary>
        /// 图层类型
        /// </summary>
        public enum LayerType
        {
            Point,
            Polyline,
            Polygon,
            Raster,
            /// <summary>
            /// Unknown is 4; default(LayerType) is Point, not Unknown.
            /// </summary>
            Unknown
        }

        /// <summary>
        /// 轨迹数据格式
        /// </summary>
        public enum TrackType
        {
            KML,
            KMZ,
            GPX
        }

        public enum AddToMap
        {
            None,
            Current,
            NewMap
        }

        /// <summary>
        /// 数据交换后，获得的结果
        /// </summary>
        public enum DataExchangeStatus
        {
            /// <summary>
            /// None is 0, so a fresh status reads as neither success nor failure.
            /// </summary>
            None,
            Succeeded,
            Failed
        }

        public enum CadVersion
        {
            CadR12,
            Cad2004,
            Cad2007
        }

        /// <summary>
        /// 多媒体类型
        /// </summary>
        public enum MultiMediaType
        {


            /// <summary>
            /// 照片
            /// </summary>
            Photo,
            /// <summary>
            /// 音频
            /// </summary>
            Audio,
            /// <summary>
            /// 视频
            /// </summary>
            Video
        }

        /// <summary>
        /// 栈面板类型定义
        /// </summary>
        public enum PaneType
        {
            /// <summary>
            /// 常规普通面板，可在任何界面显示，允许与其他此类别面板同时显示
            /// </summary>
            Normal,

            /// <summary>
            /// 受限面板，不可在非所属界面显示，允许与没有从属关系的其他界面(识别标志为ParentViewName，不为空，则进行互斥)
            /// 例如，房地产里面的搜索条件面板与其他界面互斥共存。
            /// </summary>
            Restricted
        }
    }
}
