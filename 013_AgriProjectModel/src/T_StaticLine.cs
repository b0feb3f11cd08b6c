/*
 * A data-only class deriving from BaseModel<Int32>; it holds geometry-style fields as strings and
 * decimals without interpreting them.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_StaticLine : BaseModel<Int32>
    {
        public Nullable<Int32> machineid { get; set; }
        public Nullable<Int16> type { get; set; }
        public String name { get; set; }
        public String fieldname { get; set; }
        public Nullable<Decimal> workwidth { get; set; }
        public String startpoint { get; set; }
        public String endpoint { get; set; }
        /// <summary>
        /// startpoint, endpoint and points are plain strings; this class neither parses nor
        /// validates their format.
        /// </summary>
        public String points { get; set; }
        /// <summary>
        /// radius and workwidth are nullable decimals with no range enforced here.
        /// </summary>
        public Nullable<Decimal> radius { get; set; }
        public Nullable<DateTime> uploaddate { get; set; }
        public Nullable<Int32> crtuserid { get; set; }
    }
}
