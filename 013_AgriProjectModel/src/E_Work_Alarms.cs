/*
 * A data-only class with one nullable integer and two string properties, deriving from
 * BaseModel<Int32>.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class E_Work_Alarms : BaseModel<Int32>
    {
        public Nullable<Int32> workid { get; set; }
        public String alarmline { get; set; }
        public String discription { get; set; }
    }
}
