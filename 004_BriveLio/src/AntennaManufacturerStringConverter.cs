/*
 * Dropdown converter whose only choices are the strings in its static Values list, built on
 * StringListConverter.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define antenna manufacturer string converter class
    /// </summary>
    public class AntennaManufacturerStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////
        #region Construction

        /// <summary>
        /// 构造函数
        /// </summary>
        public AntennaManufacturerStringConverter()
        {
            // Every instance points at the same static Values, so items added to that list show in
            // each editor using this converter.
            _values = Values;
        }

        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // Members
        /////////////////////////////////////////////////////////////////////////////

        #region Members

        public static ArrayList Values = new ArrayList();

        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // Methods overrides
        /////////////////////////////////////////////////////////////////////////////
        #region Methods overrides

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // True makes the editor offer a closed list; ConvertFrom still passes typed strings
            // through unchanged.
            return (true);
        }
        #endregion
    }
}
