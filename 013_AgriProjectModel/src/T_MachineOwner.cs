/*
 * A data-only class deriving from BaseModel<Int32>, with text fields, a nullable orgid and a
 * nullable crttime, and no logic.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_MachineOwner : BaseModel<Int32>
    {
        public String name { get; set; }
        public String relation { get; set; }
        public String homeaddress { get; set; }
        public Nullable<Int32> orgid { get; set; }
        public Nullable<DateTime> crttime { get; set; }
    }
}
