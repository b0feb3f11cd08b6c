/*
 * A plain data class with auto-properties and no behaviour; every non-string field is Nullable, so
 * an unset value reads as null rather than zero.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class E_ConfigModify : BaseModel<Int32>
    {
        public Nullable<Int32> machineid { get; set; }
        public String oldtermiid { get; set; }
        public String newtermiid { get; set; }
        public String ip { get; set; }
        public Nullable<Int32> port { get; set; }
        public Nullable<DateTime> crttime { get; set; }
        public Nullable<Int32> crtuserid { get; set; }
        public Nullable<Int16> state { get; set; }
    }
}
