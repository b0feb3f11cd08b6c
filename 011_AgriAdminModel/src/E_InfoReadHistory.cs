/*
 * Pairs an info id, a user id and a creation time, each nullable.
 */
using System;

namespace AgriAdmin.Model
{
    public class E_InfoReadHistory : GARVIVEX.Base.BaseModel<int>
    {
        public int? infoid { get; set; }
        public int? userid { get; set; }
        public DateTime? crttime { get; set; }
    }
}
