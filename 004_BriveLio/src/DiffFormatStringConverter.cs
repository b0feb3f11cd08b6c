/*
 * Converter that offers the strings held in its static Values list as a closed dropdown through
 * StringListConverter.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define diff format string converter class
    /// </summary>
    public class DiffFormatStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////

        #region Construction

        public DiffFormatStringConverter()
        {
            // The static list is shared by every instance, so one fill of Values serves every
            // editor using it.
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
            // True in place of the base false limits the editor to the listed entries.
            return (true);
        }
        #endregion
    }
}
