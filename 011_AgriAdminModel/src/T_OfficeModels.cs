/*
 * Holds one office template: name, modelkey, a type code, a string file id, and creation and
 * modification stamps.
 */
using System;

namespace AgriAdmin.Model
{
    public class T_OfficeModels : GARVIVEX.Base.BaseModel<int>
    {
        public string name { get; set; }
        public string modelkey { get; set; }
        /// <summary>
        /// 1--docx  2--xlsx 3--pptx  4--图片
        /// </summary>
        public int? type { get; set; }
        public string fileid { get; set; }
        public DateTime? crttime { get; set; }
        public string crtuser { get; set; }
        public int? crtuserid { get; set; }
        /// <summary>
        /// Modification keeps only a user id and time; no name field mirrors crtuser.
        /// </summary>
        public DateTime? modtime { get; set; }
        public int? moduserid { get; set; }
    }
}
