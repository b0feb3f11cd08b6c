using Garvivex.Gis;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 文字位置信息
    /// </summary>
    public class ThematicTextAlignInfo
    {
        /// <summary>
        /// 显示文本
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// 对其方式
        /// </summary>
        public TextAlign Value
        {
            get;
            set;
        }
    }
}
