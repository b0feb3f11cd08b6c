/*
 * StringListConverter subclass that shows the strings in its static Values list as a fixed
 * dropdown.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define rinex version string converter class
    /// </summary>
    public class RINEXVersionStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////
        #region Construction

        public RINEXVersionStringConverter()
        {
            // Points _values at the shared static list, so all instances offer the same entries.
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
            // Overrides the base false; the editor then offers only the listed entries.
            return (true);
        }
        #endregion
    }
}
