/*
 * StringListConverter subclass that offers the contents of its static Values list as the only
 * choices for a property.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define receiver string converter class
    /// </summary>
    public class ReceiverStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////

        #region Construction

        /// <summary>
        /// 构造函数
        /// </summary>
        public ReceiverStringConverter()
        {
            // Shares the one static list among all instances, so changes to Values are seen by
            // every editor using this converter.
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
            // True replaces the base false, making the editor treat the list as closed.
            return (true);
        }
        #endregion
    }
}
