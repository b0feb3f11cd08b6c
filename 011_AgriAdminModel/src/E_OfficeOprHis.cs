/*
 * Holds one entry linking a model id and a string file id to a short oprtype code and its creator.
 */
using System;

namespace AgriAdmin.Model
{
    public class E_OfficeOprHis:GARVIVEX.Base.BaseModel<int>
    {
        public int? modelid { get; set; }
        public string fileid { get; set; }
        public short? oprtype { get; set; }
        public string crtuser { get; set; }
        public int? crtuserid { get; set; }
        public DateTime? crttime { get; set; }
    }
}
