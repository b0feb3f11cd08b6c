/*
 * Holds one payment record: user id, pay time, an auth start and end time, a short channel code
 * and a decimal amount.
 */
using System;

namespace AgriAdmin.Model
{
    public class E_PaymentHis:GARVIVEX.Base.BaseModel<Int32>
    {
        public int? userid { get; set; }
        public DateTime? paytime { get; set; }
        public DateTime? authstarttime { get; set; }
        public DateTime? authendtime { get; set; }
        public short? paychannel { get; set; }
        public decimal? payvalue { get; set; }
    }
}
