using System;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    ///保存文件筛选条目的类
    /// </summary>
    [Serializable]
    public class FileFilter
    {
        /// <summary>
        /// 文件筛选条目坐标的文本编号
        /// </summary>
        public int selectindex;

        /// <summary>
        /// 筛选条目的空构造
        /// </summary>
        public FileFilter()
        {
        }

        /// <summary>
        /// 根据索引号 构建筛选条目
        /// </summary>
        /// <param name="index"></param>
        public FileFilter(int index)
        {
            selectindex = index;
        }
    }

    /// <summary>
    /// 时区
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(EnumConverter))]
    public enum TimeZone
    {
        /// <summary>
        /// UTC0时区
        /// </summary>
        [Description("UTC")]
        UTC0,

        /// <summary>
        /// UTC+1时区
        /// </summary>
        [Description("UTC+1")]
        UTC1,

        /// <summary>
        /// UTC+2时区
        /// </summary>
        [Description("UTC+2")]
        UTC2,

        /// <summary>
        /// UTC+3时区
        /// </summary>
        [Description("UTC+3")]
        UTC3,

        /// <summary>
        /// UTC+4时区
        /// </summary>
        [Description("UTC+4")]
        UTC4,

        /// <summary>
        /// UTC+5时区
        /// </summary>
        [Description("UTC+5")]
        UTC5,

        /// <summary>
        /// UTC+6时区
        /// </summary>
        [Description("UTC+6")]
        UTC6,

        /// <summary>
        /// UTC+7时区
        /// </summary>
        [Description("UTC+7")]
        UTC7,

        /// <summary>
        /// UTC+8时区
        /// </summary>
        [Description("UTC+8")]
        UTC8,

        /// <summary>
        /// UTC+9时区
        /// </summary>
        [Description("UTC+9")]
        UTC9,

        /// <summary>
        /// UTC+10时区
        /// </summary>
        [Description("UTC+10")]
        UTC10,

        /// <summary>
        /// UTC+11时区
        /// </summary>
        [Description("UTC+11")]
        UTC11,

        /// <summary>
        /// UTC+12时区
        /// </summary>
        [Description("UTC+12")]
        UTC12,

        /// <summary>
        /// UTC-11时区
        /// </summary>
        [Description("UTC-11")]
        UTC13,

        /// <summary>
        /// UTC-10时区
        /// </summary>
        [Description("UTC-10")]
        UTC14,

        /// <summary>
        /// UTC-9时区
        /// </summary>
        [Description("UTC-9")]
        UTC15,

        /// <summary>
        /// UTC-8时区
        /// </summary>
        [Description("UTC-8")]
        UTC16,

        /// <summary>
        /// UTC-7时区
        /// </summary>
        [Description("UTC-7")]
        UTC17,

        /// <summary>
        /// UTC-6时区
        /// </summary>
        [Description("UTC-6")]
        UTC18,

        /// <summary>
        /// UTC-5時区
        /// </summary>
        [Description("UTC-5")]
        UTC19,

        /// <summary>
        /// UTC-4时区
        /// </summary>
        [Description("UTC-4")]
        UTC20,

        /// <summary>
        ///  UTC-3时区
        /// </summary>
        [Description("UTC-3")]
        UTC21,

        /// <summary>
        /// UTC-2时区
        /// </summary>
        [Description("UTC-2")]
        UTC22,

        /// <summary>
        /// UTC-1时区
        /// </summary>
        [Description("UTC-1")]
        UTC23,
    }
}
