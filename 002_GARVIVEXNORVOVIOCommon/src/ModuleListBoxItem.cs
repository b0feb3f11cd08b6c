/*
 * One entry of the module list: the module's name, whether the licence registers it, whether the
 * user chose it, and the status text shown beside it. ModulesConfig.xml stores a list of these.
 */
namespace GARVIVEX.NORVOVIO.Common
{
    public class ModuleListBoxItem
    {
        public string Name { get; set; }

        public bool IsRegistered { get; set; }

        public bool IsChoosed { get; set; }

        public string Message { get; set; }
    }
}
