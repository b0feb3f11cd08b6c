/*
 * A data-only class deriving from BaseModel<Int32>, with three strings and one nullable count.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_MachineDBServer : BaseModel<Int32>
    {
        public String name { get; set; }
        public String dbname { get; set; }
        public String ctnstring { get; set; }
        /// <summary>
        /// machinecount is a stored value; nothing in this class computes or updates it.
        /// </summary>
        public Nullable<Int32> machinecount { get; set; }
    }
}
