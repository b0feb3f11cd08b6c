/*
 * Collects one satellite's phase observations, identified by prn and satSys, in a separate list
 * per frequency band; it is marked Serializable.
 */
using System;
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    [Serializable]
    public class SatObsPhase
    {
        /// <summary>
        /// Creates all six lists empty, so callers can add observations without null checks.
        /// </summary>
        public SatObsPhase()
        {
            this.L1s = new List<ObsPhase>();
            this.L2s = new List<ObsPhase>();
            this.L5s = new List<ObsPhase>();
            this.L7s = new List<ObsPhase>();
            this.L8s = new List<ObsPhase>();
            this.L6s = new List<ObsPhase>();
        }
        public short prn = 0;
        public short satSys = 0;
        public List<ObsPhase> L1s;
        public List<ObsPhase> L2s;
        public List<ObsPhase> L5s;
        public List<ObsPhase> L7s;
        public List<ObsPhase> L8s;
        public List<ObsPhase> L6s;
    }
}
