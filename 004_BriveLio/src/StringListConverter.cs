/*
 * Base converter that turns a string property into a dropdown in a property grid.
 * GetStandardValues offers the strings in _values, and because GetStandardValuesExclusive returns
 * false here, the user may also type text that is not in the list. Subclasses point _values at a
 * list of their own and return true to make the list closed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace BriveLio
{

    /// <summary>
    /// Define string list converter class
    /// </summary>
    public class StringListConverter : StringConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Members
        /////////////////////////////////////////////////////////////////////////////

        #region Members

        /// <summary>
        /// Value list
        /// </summary>
        protected ArrayList _values;

        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // Methods overrides
        /////////////////////////////////////////////////////////////////////////////

        #region Methods overrides

        /// <summary>
        /// Get standard values
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Returns standard values 
        /// </returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // If a subclass never set _values, the dropdown is empty instead of throwing.
            if (_values == null)
                _values = new ArrayList();

            return new TypeConverter.StandardValuesCollection(_values);
        }

        /// <summary>
        /// Get standard values supported flag 
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Returns standard values supported flag</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Always true, so the editor shows a dropdown even while the list is empty.
            return (true);
        }

        /// <summary>
        /// Get standard values exclusive
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>Returns standard values exclusive</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // False lets typed text outside the list be accepted; every subclass in this set
            // overrides it to true.
            return (false);
        }

        /// <summary>
        /// Can convert from 
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="sourceType">Source type</param>
        /// <returns>Returns can convert flag</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted so that typed text reaches ConvertFrom; other source types go
            // to StringConverter.
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Convert from 
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="culture">Culture</param>
        /// <param name="value">Object value</param>
        /// <returns>Returns converted result</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A string is returned unchanged, and nothing here compares it against _values,
            // whatever the exclusive flag says.
            if (value is string)
                return value.ToString();

            return base.ConvertFrom(context, culture, value);
        }
        #endregion
    }
}
