/*
 * Holds one boolean per module, each labelled by a DisplayName; RegisterModuleManager turns every
 * property into a list entry named by its label, with registration read from Register.RegModels.
 */
using System.ComponentModel;

namespace GARVIVEX.NORVOVIO.Common
{
    public class RegisteredModels
    {
        [DisplayName("GNSS PostProcess")]
        public bool GNSS_PostProcess { get; set; }
        [DisplayName("GNSS PPK")]
        public bool GNSS_PPK { get; set; }
        [DisplayName("GNSS PPP")]
        public bool GNSS_PPP { get; set; }
        [DisplayName("GNSS LongBaseline")]
        public bool GNSS_LongBaseline { get; set; }
        [DisplayName("GIS")]
        public bool GIS { get; set; }
        [DisplayName("RTK")]
        public bool RTK { get; set; }
        [DisplayName("Power")]
        public bool Power { get; set; }
        [DisplayName("Road")]
        public bool Road { get; set; }
    }
}
