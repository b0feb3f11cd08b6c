using System.Drawing;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 面信息结构体
    /// </summary>
    public class RegionSymol
    {
        /// <summary>
        /// 填充背景色
        /// </summary>
        public Color FillBackColor
        {
            get;
            set;
        }

        /// <summary>
        /// 填充前景色
        /// </summary>
        public Color FillForeColor
        {
            get;
            set;
        }

        /// <summary>
        /// 填充样式
        /// </summary>
        public int FillStyle
        {
            get;
            set;
        }
    }
}
