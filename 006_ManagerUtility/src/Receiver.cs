/*
 * Describes a receiver model whose descriptive setters silently ignore writes while ReadOnly is
 * true, so values must be assigned before that flag is set.
 */
using System;

namespace ManagerUtility
{
    [Serializable]
    public class Receiver
    {
        public string GAMIT_Code { get { return gamit_code; } set { if (!readOnly) { gamit_code = value; } } }
        public bool GAMIT_Supported { get { return gamit_supported; } set { if (!readOnly) { gamit_supported = value; } } }
        public string Type { get { return type; } set { if(!readOnly){type = value; }} }
        public string Manufacturer { get { return manufacturer; } set { if(!readOnly){manufacturer = value; }} }
        public char DCB_Treated { get { return dcb_treated; } set { if(!readOnly){dcb_treated = value; }} }
        public string Description { get { return description; } set { if( !readOnly){description = value;} } } 
        /// <summary>
        /// ReadOnly and Preset can always be written, so clearing ReadOnly re-enables the other
        /// setters.
        /// </summary>
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; } }
        public bool Preset { get { return preset; } set { preset = value; } }
        /// <summary>
        /// The string fields default to null, gamit_supported to false and dcb_treated to '\0'.
        /// </summary>
        string gamit_code = null;
        private bool gamit_supported=false;
        bool readOnly = false;
        bool preset = false;

        string type;
        string manufacturer;
        char dcb_treated;
        string description;
    }
}
