/*
 * A data-only class deriving from BaseModel<Int32>, holding a string serverip and a nullable
 * serverport, with no validation.
 */
using System;
using GARVIVEX.Base;

namespace AgriProject.Model
{
    public class T_TrajectoryServer : BaseModel<Int32>
    {
        public String serverip { get; set; }
        public Nullable<Int32> serverport { get; set; }
    }
}
