/*
 * Turns a string property into a dropdown limited to the channel strings in its static Values
 * list. StringListConverter supplies the dropdown and the pass-through string conversion; this
 * class only provides the list and closes it.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define radio frequency channel string converter class
    /// </summary>
    public class RadioFreqChannelStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////
        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public RadioFreqChannelStringConverter()
        {
            // Every instance refers to the same static list, so entries added to Values appear in
            // each editor that uses this converter.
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
        /// <returns>Return standard values exclusive
        /// </returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning true overrides the base false and makes the dropdown exclusive, while
            // ConvertFrom still returns typed strings as they are.
            return (true);
        }
        #endregion
    }
}
