/*
 * A minimal data class deriving from BaseModel<Int32>, holding two strings.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_MachineStatus : BaseModel<Int32>
    {
        public String terminalid { get; set; }
        public String machineinfo { get; set; }
    }
}
