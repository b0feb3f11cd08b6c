using System.Drawing;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 面边界结构体
    /// </summary>
    public class RegionLineSymol
    {
        /// <summary>
        /// 面边界宽度
        /// </summary>
        public int LineSize
        {
            get;
            set;
        }

        /// <summary>
        /// 面边界颜色
        /// </summary>
        public Color LineColor
        {
            get;
            set;
        }

        /// <summary>
        /// 面边界类型
        /// </summary>
        public int LineStyle
        {
            get;
            set;
        }
    }
}
