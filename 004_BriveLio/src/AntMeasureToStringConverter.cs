/*
 * Dropdown converter whose choices come from the static Values list, using the machinery of
 * StringListConverter.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define antenna measure type string converter class
    /// </summary>
    public class AntMeasureToStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////
        #region Construction

        public AntMeasureToStringConverter()
        {
            // Every instance refers to the same static list, so the dropdown shows what Values
            // holds at the moment the editor asks.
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
            // Overrides the base false so that only listed entries are offered as choices.
            return (true);
        }
        #endregion
    }
}
