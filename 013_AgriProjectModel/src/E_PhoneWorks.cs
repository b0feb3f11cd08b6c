/*
 * A data-only class deriving from BaseModel<Int32>; it holds a work record's numbers, times and
 * text with no logic of its own.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class E_PhoneWorks : BaseModel<Int32>
    {
        public Nullable<Int32> machineid { get; set; }
        public Nullable<Int16> worktype { get; set; }
        public Nullable<Int16> worktool { get; set; }
        /// <summary>
        /// starttime and endtime are independent nullable values, and nothing here requires endtime
        /// to follow starttime.
        /// </summary>
        public Nullable<DateTime> starttime { get; set; }
        public Nullable<DateTime> endtime { get; set; }
        public String workaddress { get; set; }
        public String workpoint { get; set; }
        public Nullable<Decimal> workarea { get; set; }
        public Nullable<Decimal> workfee { get; set; }
    }
}
