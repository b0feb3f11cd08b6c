/*
 * A property bag deriving from BaseModel<Int32>, with no methods, validation or derived values;
 * nullable fields hold null when unset.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class E_PublishedWorks : BaseModel<Int32>
    {
        public String fieldname { get; set; }
        public String position { get; set; }
        public String phoneno { get; set; }
        public Nullable<Decimal> workarea { get; set; }
        public Nullable<Int16> worktype { get; set; }
        public Nullable<DateTime> worktime { get; set; }
        public Nullable<Decimal> workfee { get; set; }
        public Nullable<DateTime> crttime { get; set; }
        /// <summary>
        /// crtuser is stored as text beside the numeric crtuserid, and this class does not keep the
        /// two consistent.
        /// </summary>
        public String crtuser { get; set; }
        public Nullable<Int32> crtuserid { get; set; }
        public String province { get; set; }
        public String city { get; set; }
        public String county { get; set; }
    }
}
