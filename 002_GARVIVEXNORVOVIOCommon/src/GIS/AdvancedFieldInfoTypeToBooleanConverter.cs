/*
 * Lets a WPF binding treat an AdvancedFieldInfoType as a set of booleans, one per candidate value.
 * Convert gives true when the bound value equals the value named by the converter parameter.
 * ConvertBack turns true back into that value. Both directions use GetCompareTarget to read the
 * parameter.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class AdvancedFieldInfoTypeToBooleanConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        /// <summary>
        /// With parameter "CascadeMenu", a bound CascadeMenu gives true and History gives false. A
        /// parameter that does not parse becomes None, so Convert then returns true only for a
        /// bound None.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            //值类型必须要为AdvancedFieldInfoType
            if (value is Enums.AdvancedFieldInfoType)
            {
                //转成AdvancedFieldInfoType
                Enums.AdvancedFieldInfoType _type = (Enums.AdvancedFieldInfoType)value;
                //返回转换参数是否为类型，如果是，返回true，否则false
                return _type == GetCompareTarget(parameter);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// True maps back to the parameter's value, and false yields null rather than any enum
        /// value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            //如果只是是bool类型
            if (value is bool)
            {
                //如果为真
                if ((bool)value)
                {
                    //返回要比较的类型
                    return GetCompareTarget(parameter);
                }
                //返回空
                else
                    return null;
            }

            throw new NotImplementedException();
        }

        //将参数转换成AdvancedFieldInfoType类型
        private Enums.AdvancedFieldInfoType GetCompareTarget(object parameter)
        {
            Enums.AdvancedFieldInfoType _result = Enums.AdvancedFieldInfoType.None;

            // TryParse matches member names case-sensitively and also accepts numeric text. "2"
            // gives CascadeMenu, while "history" fails and falls back to None. A null parameter
            // returns None without calling ToString.
            if (parameter != null && Enum.TryParse<Enums.AdvancedFieldInfoType>(parameter.ToString(), out _result))
                return _result;
            else
                return Enums.AdvancedFieldInfoType.None;
        }

        #endregion
    }

}
