/*
 * A data-only class deriving from BaseModel<Int32>; it stores the descriptive, ownership and audit
 * fields for a record, with no behaviour.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_Tools : BaseModel<Int32>
    {
        public String rfid { get; set; }
        public Nullable<Int16> worktype { get; set; }
        public String toolbrand { get; set; }
        public Nullable<Decimal> toolwidth { get; set; }
        public Nullable<Int32> ownerid { get; set; }
        /// <summary>
        /// ownername and ownerrelation are copies kept beside ownerid, not looked up from it.
        /// </summary>
        public String ownername { get; set; }
        public String ownerrelation { get; set; }
        public Nullable<Int32> orgid { get; set; }
        public Nullable<DateTime> buydate { get; set; }
        /// <summary>
        /// qamoni and speedmoni are nullable Int16 values; this class places no limit on the range
        /// stored in them.
        /// </summary>
        public Nullable<Int16> qamoni { get; set; }
        public Nullable<Int16> speedmoni { get; set; }
        public Nullable<DateTime> crttime { get; set; }
        public Nullable<Int32> crtuserid { get; set; }
    }
}
