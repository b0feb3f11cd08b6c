/*
 * The widest of these data classes, deriving from BaseModel<Int32> with only auto-properties. It
 * combines descriptive text, nullable numeric and date fields, several id-style integers for other
 * records, and a group of last* fields. No code here links the ids to the records they name or
 * updates any field, so each value is set by whatever code fills the object.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_Machines : BaseModel<Int32>
    {
        public Nullable<Int16> mtype { get; set; }
        public String terminalid { get; set; }
        public String carno { get; set; }
        public String carbrand { get; set; }
        public String horsepower { get; set; }
        public String model { get; set; }
        public String engineid { get; set; }
        public Nullable<Int32> ownerid { get; set; }
        /// <summary>
        /// ownername and ownerrelation are stored beside ownerid rather than derived from it, so
        /// they can differ from the record that ownerid names.
        /// </summary>
        public String ownername { get; set; }
        public String ownerrelation { get; set; }
        public Nullable<DateTime> buydate { get; set; }
        public Nullable<Int32> orgid { get; set; }
        public Nullable<Int32> provid { get; set; }
        public Nullable<Int32> cityid { get; set; }
        public Nullable<Int32> countyid { get; set; }
        public Nullable<Int32> townid { get; set; }
        public String ownplace { get; set; }
        public Nullable<Int16> hasnav { get; set; }
        public Nullable<Decimal> workwidth { get; set; }
        public Nullable<DateTime> crttime { get; set; }
        public Nullable<Int32> crtuserid { get; set; }
        public Nullable<Int16> source { get; set; }
        /// <summary>
        /// dbserverid and trajserverid are plain nullable integers; this class does no lookup with
        /// them.
        /// </summary>
        public Nullable<Int32> dbserverid { get; set; }
        public Nullable<Int32> trajserverid { get; set; }
        public Nullable<Int16> worktype { get; set; }
        /// <summary>
        /// lastpointid, lastpoint, lasttime and the last* place strings can each be set on its own;
        /// nothing here keeps them in step.
        /// </summary>
        public Nullable<Int32> lastpointid { get; set; }
        public String lastpoint { get; set; }
        public Nullable<DateTime> lasttime { get; set; }
        public String lastprov { get; set; }
        public String lastcity { get; set; }
        public String lastcounty { get; set; }
        public String laststreet { get; set; }
    }
}
