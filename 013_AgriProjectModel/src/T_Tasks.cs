/*
 * A data-only class deriving from BaseModel<Int32>, holding two org ids, an org name, an area, a
 * time span and flags.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_Tasks : BaseModel<Int32>
    {
        public Nullable<Int32> curorgid { get; set; }
        public Nullable<Int32> orgid { get; set; }
        public String orgname { get; set; }
        public Nullable<Decimal> areas { get; set; }
        public Nullable<DateTime> starttime { get; set; }
        public Nullable<DateTime> endtime { get; set; }
        /// <summary>
        /// isenabled is a nullable Int16 rather than a bool, so any Int16 value or null can be
        /// stored.
        /// </summary>
        public Nullable<Int16> isenabled { get; set; }
        public Nullable<Int16> worktype { get; set; }
    }
}
