using System;
using System.Collections.Generic;

namespace RinexProcess
{
    /// <summary>
    /// Phase shift for a GNSS
    /// </summary>
    public class PhaseShiftGNSS
    {
        public List<PhaseShift> phshfts = new List<PhaseShift>(); //List of phase shifts for this GNSS

        /// <summary>
        /// Obtains the phase shift asociated to prn and observation type
        /// </summary>
        /// <param name="prn">Satellite</param>
        /// <param name="obstype">Observation type</param>
        /// <returns>Phase shift expressed as fraction of cycle</returns>
        public double GetPhaseShift(int prn, string obstype)
        {
            double pshft = 0.0;
            for (int i = 0; i < this.phshfts.Count; i++)
            {
                PhaseShift phs = this.phshfts[i];
                if (phs.obstype == obstype) //Coinciding observation type
                {
                    if (phs.prns.Count == 0 || phs.prns.Contains(prn)) //Coinciding PRN
                    {
                        pshft = phs.dphi;
                        break;
                    }
                }
            }
            return pshft;
        }
    } 
}
