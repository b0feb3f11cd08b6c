/*
 * Turns a string property into a closed dropdown of the names held in the static Values list.
 * StringListConverter supplies the dropdown and the string conversion; this class only selects the
 * list and closes it.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define receiver manufacturer string converter class
    /// </summary>
    public class ReceiverManufacturerStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////

        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public ReceiverManufacturerStringConverter()
        {
            // All instances share one static list, so filling Values once serves every property
            // that uses this converter.
            _values = Values;
        }

        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // Members
        /////////////////////////////////////////////////////////////////////////////
        #region Members
        /// <summary>
        /// Values
        /// </summary>
        public static ArrayList Values = new ArrayList();

        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // Methods overrides
        /////////////////////////////////////////////////////////////////////////////

        #region Methods overrides

        /// <summary>
        /// Get standard values exclusive
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Returns standard values exclusive</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning true instead of the base false makes the dropdown exclusive; typed text is
            // still returned unchanged by ConvertFrom.
            return (true);
        }
        #endregion
    }
}
