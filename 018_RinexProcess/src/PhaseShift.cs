using System.Collections.Generic;

namespace RinexProcess
{
    /// <summary>
    /// Shift values from RINEX file
    /// </summary>
    public class PhaseShift
    {
        public string obstype = "";
        public List<int> prns = new List<int>(); //Affected satellites
        public double dphi; //Shift size
    }
}
