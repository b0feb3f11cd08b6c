/*
 * Plain data holders that describe GIS data for display. GISDataSet is a base with a name, a
 * description and media strings, and the point, line and polygon variants add their measures.
 * GISDataSetProperty is a per-dataset property record and GISDataSource is a data-source record.
 * Constructors only copy their arguments into settable properties and validate nothing. The
 * DataAnnotations Display attributes carry the label, group and order for any display code that
 * reads those attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// There is no explicit constructor, so a GISDataSet can be created empty and filled through
    /// setters. Each subclass defines only its full-argument constructor and so has no
    /// parameterless one.
    /// </summary>
    public class GISDataSet
    {
        /// <summary>
        /// 数据集名字
        /// </summary>
        [Display(Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Display(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// 照片
        /// </summary>
        [Display(Name = "Image")]
        public string Image { get; set; }

        /// <summary>
        /// 音频
        /// </summary>
        [Display(Name = "Audio")]
        public string Audio { get; set; }

        /// <summary>
        /// 视频
        /// </summary>
        [Display(Name = "Video")]
        public string Video { get; set; }
    }

    public class PointGISDataSet : GISDataSet
    {
        /// <summary>
        /// The media strings are stored exactly as given, and null is accepted for any of them.
        /// </summary>
        public PointGISDataSet(string name, string desp, string image, string audio, string video)
        {
            Name = name;
            Description = desp;
            Image = image;
            Audio = audio;
            Video = video;
        }
    }

    public class LineGISDataSet : GISDataSet
    {
        /// <summary>
        /// 长度
        /// </summary>
        [Display(Name = "Length")]
        public double Length { get; set; }

        /// <summary>
        /// Arguments run name, description, length, then the three media strings. Length is stored
        /// as given with no range check.
        /// </summary>
        public LineGISDataSet(string name, string desp, double length, string image, string audio, string video)
        {
            Name = name;
            Description = desp;
            Length = length;
            Image = image;
            Audio = audio;
            Video = video;
        }
    }

    public class PolygonGISDataSet : GISDataSet
    {
        /// <summary>
        /// 周长
        /// </summary>
        [Display(Name = "Perimeter")]
        public double Perimeter { get; set; }

        /// <summary>
        /// 面积
        /// </summary>
        [Display(Name = "Area")]
        public double Area { get; set; }
        /// <summary>
        /// per is stored in Perimeter and area in Area. Both measures come before the media strings
        /// in the argument list.
        /// </summary>
        public PolygonGISDataSet(string name, string desp, double per, double area, string image, string audio, string video)
        {
            Name = name;
            Description = desp;
            Perimeter = per;
            Area = area;
            Image = image;
            Audio = audio;
            Video = video;
        }
    }

    /// <summary>
    /// Display Order runs from 0 to 14 across three groups: Basic Info. (0–2), Projection (3–10)
    /// and Range (11–14). Adding a property means renumbering to keep this sequence.
    /// </summary>
    public class GISDataSetProperty
    {
        /// <summary>
        /// 名字
        /// </summary>
        [Display(Name = "Name", GroupName = "Basic Info.", Order = 0)]
        public string Name { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [Display(Name = "Type", GroupName = "Basic Info.", Order = 1)]
        public string Type { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [Display(Name = "Feature Count", GroupName = "Basic Info.", Order = 2)]
        public int Count { get; set; }

        /// <summary>
        /// 投影
        /// </summary>
        [Display(Name = "Projection Type", GroupName = "Projection", Order = 3)]
        public string ProjectionType { get; set; }

        /// <summary>
        /// 北偏移
        /// </summary>
        [Display(Name = "North Offset", GroupName = "Projection", Order = 4)]
        public double NorthOffset { get; set; }

        /// <summary>
        /// 东偏移
        /// </summary>
        [Display(Name = "East Offset", GroupName = "Projection", Order = 5)]
        public double EastOffset { get; set; }

        /// <summary>
        /// 投影高度
        /// </summary>
        [Display(Name = "Projection Height", GroupName = "Projection", Order = 6)]
        public double ProjectionHeight { get; set; }

        /// <summary>
        /// 投影原始纬度
        /// </summary>
        [Display(Name = "Origin Latitude", GroupName = "Projection", Order = 7)]
        public double OriginLatitude { get; set; }

        /// <summary>
        /// 投影中心经度
        /// </summary>
        [Display(Name = "Central Longitude", GroupName = "Projection", Order = 8)]
        public double CentralLongitude { get; set; }

        /// <summary>
        /// 投影方位角
        /// </summary>
        [Display(Name = "Azimuth", GroupName = "Projection", Order = 9)]
        public double Azimuth { get; set; }

        /// <summary>
        /// 投影缩放
        /// </summary>
        [Display(Name = "Scale", GroupName = "Projection", Order = 10)]
        public double Scale { get; set; }

        /// <summary>
        /// 空间范围-左边界
        /// </summary>
        [Display(Name = "Left", GroupName = "Range", Order = 11)]
        public double Left { get; set; }

        /// <summary>
        /// 空间范围-上边界
        /// </summary>
        [Display(Name = "Top", GroupName = "Range", Order = 12)]
        public double Top { get; set; }

        /// <summary>
        /// 空间范围-右边界
        /// </summary>
        [Display(Name = "Right", GroupName = "Range", Order = 13)]
        public double Right { get; set; }

        /// <summary>
        /// 空间范围-下边界
        /// </summary>
        [Display(Name = "Bottom", GroupName = "Range", Order = 14)]
        public double Bottom { get; set; }

        /// <summary>
        /// The extent arguments arrive as l, r, t, b and are assigned to Left, Right, Top and
        /// Bottom. This differs from the Display order Left, Top, Right, Bottom, so callers who
        /// pass extents in display order swap Top and Right.
        /// </summary>
        public GISDataSetProperty(string name, string type, int num, string prjType
            , double no, double eo, double prjH, double ol, double cl, double azimuth, double scale
            , double l, double r, double t, double b)
        {
            // num goes to Count, and no, eo and prjH go to NorthOffset, EastOffset and
            // ProjectionHeight. ol and cl go to OriginLatitude and CentralLongitude.
            Name = name;
            Type = type;
            Count = num;
            ProjectionType = prjType;
            NorthOffset = no;
            EastOffset = eo;
            ProjectionHeight = prjH;
            OriginLatitude = ol;
            CentralLongitude = cl;
            Azimuth = azimuth;
            Scale = scale;
            Left = l;
            Right = r;
            Top = t; ;
            Bottom = b;
        }
    }

    /// <summary>
    /// Repeats the projection fields of GISDataSetProperty with Order shifted down to 1–8, because
    /// there is no Type or Count. It holds only the number of point, line and polygon datasets, not
    /// the datasets themselves.
    /// </summary>
    public class GISDataSource
    {
        /// <summary>
        /// 名字
        /// </summary>
        [Display(Name = "Name", GroupName = "Basic Info.", Order = 0)]
        public string Name { get; set; }

        /// <summary>
        /// 投影
        /// </summary>
        [Display(Name = "Projection Type", GroupName = "Projection", Order = 1)]
        public string ProjectionType { get; set; }

        /// <summary>
        /// 北偏移
        /// </summary>
        [Display(Name = "North Offset", GroupName = "Projection", Order = 2)]
        public double NorthOffset { get; set; }

        /// <summary>
        /// 东偏移
        /// </summary>
        [Display(Name = "East Offset", GroupName = "Projection", Order = 3)]
        public double EastOffset { get; set; }

        /// <summary>
        /// 投影高度
        /// </summary>
        [Display(Name = "Projection Height", GroupName = "Projection", Order = 4)]
        public double ProjectionHeight { get; set; }

        /// <summary>
        /// 投影原始纬度
        /// </summary>
        [Display(Name = "Origin Latitude", GroupName = "Projection", Order = 5)]
        public double OriginLatitude { get; set; }

        /// <summary>
        /// 投影中心经度
        /// </summary>
        [Display(Name = "Central Longitude", GroupName = "Projection", Order = 6)]
        public double CentralLongitude { get; set; }

        /// <summary>
        /// 投影方位角
        /// </summary>
        [Display(Name = "Azimuth", GroupName = "Projection", Order = 7)]
        public double Azimuth { get; set; }

        /// <summary>
        /// 投影缩放
        /// </summary>
        [Display(Name = "Scale", GroupName = "Projection", Order = 8)]
        public double Scale { get; set; }

        /// <summary>
        /// 点数据集数量
        /// </summary>
        [Display(Name = "Point Data Set", GroupName = "Data Set", Order = 9)]
        public int PtDataSetNum { get; set; }

        /// <summary>
        /// 线数据集
        /// </summary>
        [Display(Name = "Line Data Set", GroupName = "Data Set", Order = 10)]
        public int LineDataSetNum { get; set; }

        /// <summary>
        /// 多边形数据集
        /// </summary>
        [Display(Name = "Polygon Data Set", GroupName = "Data Set", Order = 11)]
        public int PolygonDataSetNum { get; set; }

        /// <summary>
        /// ptNum, lineNum and polygonMun are copied into PtDataSetNum, LineDataSetNum and
        /// PolygonDataSetNum without checks.
        /// </summary>
        public GISDataSource(string name, string prjType, double no, double eo, double prjH, double ol, double cl, double azimuth, double scale, int ptNum, int lineNum, int polygonMun)
        {
            Name = name;
            ProjectionType = prjType;
            NorthOffset = no;
            EastOffset = eo;
            ProjectionHeight = prjH;
            OriginLatitude = ol;
            CentralLongitude = cl;
            Azimuth = azimuth;
            Scale = scale;
            PtDataSetNum = ptNum;
            LineDataSetNum = lineNum;
            PolygonDataSetNum = polygonMun;
        }
    }
}
