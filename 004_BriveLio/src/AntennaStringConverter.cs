/*
 * Converter that presents the strings in its static Values list as a fixed dropdown through
 * StringListConverter.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define antenna string converter class
    /// </summary>
    public class AntennaStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////

        #region Construction

        /// <summary>
        /// 构造函数
        /// </summary>
        public AntennaStringConverter()
        {
            // Points _values at the shared static list, so every instance offers whatever Values
            // holds when the editor asks.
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
            // Overrides the base false, so the choices are limited to the listed strings.
            return (true);
        }
        #endregion
    }
}
