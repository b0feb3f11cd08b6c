using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    ///<summary>
    ///连动 天线类型 ，一行升高类型，一行为量取点位置 rinex
    ///</summary>
    public class AntMeasureToStringConverterRinex : StringListConverter
    {
        /// <summary>
        /// 『天线类型与高度关系』的转换块，转换块内的 StandardValues  是 Values
        /// </summary>
        public AntMeasureToStringConverterRinex()
        {
            _values = Values;
        }

        /// <summary>
        /// 设置天线量取点位置是否可以手动更改
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// 天线类型与高度关系
        /// </summary>
        public static ArrayList Values = new ArrayList();
    }
}
