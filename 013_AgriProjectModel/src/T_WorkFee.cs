/*
 * A data-only class deriving from BaseModel<Int32>; it holds per-org, per-worktype decimal amounts
 * and a date.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_WorkFee : BaseModel<Int32>
    {
        public Nullable<Int32> orgid { get; set; }
        public Nullable<Int16> worktype { get; set; }
        public String tag { get; set; }
        /// <summary>
        /// subsidy, workfee and workvalue are separate stored decimals; no value here is computed
        /// from another.
        /// </summary>
        public Nullable<Decimal> subsidy { get; set; }
        public Nullable<Decimal> workfee { get; set; }
        public Nullable<Decimal> workvalue { get; set; }
        public Nullable<DateTime> subusedate { get; set; }
    }
}
