/*
 * Holds one named enum item with display text, a short code, sort order and description.
 */
using System;

namespace AgriAdmin.Model
{
    public class T_Enums : GARVIVEX.Base.BaseModel<int>
    {
        public string enumname { get; set; }
        public string text { get; set; }
        /// <summary>
        /// Int16 limits codes to the range -32768 to 32767.
        /// </summary>
        public Int16? value { get; set; }
        public int? sortindex { get; set; }
        public string discription { get; set; }
        /// <summary>
        /// 是否可见
        /// </summary>
        public int isview { get; set; }
    }
}
