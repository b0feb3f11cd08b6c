using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.Road.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// 这个类是路缘石坡度线数值的模型
    /// </summary>
    public class SlopeItem
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [Display(Name = "Type")]
        public SlopeItemType Type { get; set; }

        /// <summary>
        /// 填挖方高程
        /// </summary>
        [Display(Name = "Slope Elevation")]
        public double Elevation { get; set; }

        /// <summary>
        /// 边坡比例
        /// </summary>
        [Display(Name = "Slope Ratio")]
        public string Ratio { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Display(Name = "Platform Width")]
        public double Width { get; set; }

        /// <summary>
        /// 坡度
        /// </summary>
        [Display(Name = "Slope(%)")]
        public double Slope { get; set; }

        /// <summary>
        /// 挡墙高度
        /// </summary>
        [Display(Name = "Height")]
        public double Height { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="elev"></param>
        /// <param name="ratio"></param>
        /// <param name="width"></param>
        /// <param name="slope"></param>
        /// <param name="height"></param>
        public SlopeItem(string name, SlopeItemType type, double elev, string ratio, double width,
            double slope, double height)
        {
            this.Name = name;
            this.Type = type;
            this.Elevation = elev;
            this.Ratio = ratio;
            this.Width = width;
            this.Slope = slope;
            this.Height = height;
        }
    }
}
