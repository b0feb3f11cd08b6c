/*
 * A data-only class deriving from BaseModel<Int32>; it pairs a named parameter and condition text
 * with a nullable decimal value.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_Policys : BaseModel<Int32>
    {
        public Nullable<Int16> worktype { get; set; }
        public String paramname { get; set; }
        public String conditions { get; set; }
        /// <summary>
        /// paramvalue is stored as given; conditions is plain text and is not parsed or applied
        /// here.
        /// </summary>
        public Nullable<Decimal> paramvalue { get; set; }
        public Nullable<Int32> orgid { get; set; }
        public Nullable<DateTime> crttime { get; set; }
        public Nullable<Int32> crtuserid { get; set; }
    }
}
