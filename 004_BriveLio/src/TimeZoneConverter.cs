using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// 连动辅助属性 和 连动辅助属性值
    /// 选择其他 键位更改时间
    /// </summary>
    public class TimeZoneConverter : StringListConverter
    {
        /// <summary>
        /// 『时区』的转换块，繼承 StringListConverter 內的 StandardValues
        /// </summary>
        public TimeZoneConverter()
        {
            _values = Values;
        }

        /// <summary>
        /// 时区的属性值不能被更改，只能从列表中选择
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// 转换格式的列表
        /// </summary>
        public static ArrayList Values = new ArrayList();
    }
}
