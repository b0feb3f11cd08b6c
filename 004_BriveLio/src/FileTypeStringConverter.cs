/*
 * Dropdown converter for CombineToTypeStr; its static Values list is cleared and filled with five
 * file format names by ProjectSettingsProperty.InitializeFileTypeList.
 */
using System.Collections;
using System.ComponentModel;

namespace BriveLio
{
    /// <summary>
    /// Define file type string converter class
    /// </summary>
    public class FileTypeStringConverter : StringListConverter
    {
        /////////////////////////////////////////////////////////////////////////////
        // Construction
        /////////////////////////////////////////////////////////////////////////////
        #region Construction

        public FileTypeStringConverter()
        {
            // Instances share the static list, so a refill by a new ProjectSettingsProperty is
            // seen by every editor.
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
            // True keeps the choices to the five names, each of which CombineToTypeStr maps to a
            // FileType.
            return (true);
        }
        #endregion
    }
}
