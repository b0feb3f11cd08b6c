/*
 * Holds one machine's values as plain settable properties with no checks, so any field may be null
 * or default until assigned.
 */
using System;

namespace AgriProject.Logic {
    public class MachineDTO {
        public string id { get; set; }

        public string carno { get; set; }

        public string carbrand { get; set; }

        public string centerX { get; set; }

        public string centerY { get; set; }

        public string countyid { get; set; }

        public string boundaryview { get; set; }

        public short state { get; set; }

        /// <summary>
        /// Stays DateTime.MinValue until assigned.
        /// </summary>
        public DateTime lasttime { get; set; }
    }
}
