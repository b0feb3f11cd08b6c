using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// 連動 天線兩行 ，一行升高類型，一行為天線類型 rinex
    /// </summary>
    public class AntennaStringConverterRinex : StringListConverter
    {
        /// <summary>
        /// 『天線類型』的轉換塊，繼承 StringListConverter 內的 StandardValues
        /// </summary>
        public AntennaStringConverterRinex()
        {
            _values = Values;
        }

        /// <summary>
        /// 设置天线类型 『是否不能手动更改』 的属性
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// 天线类型的字符串列表
        /// </summary>
        public static ArrayList Values = new ArrayList();
    }
}
