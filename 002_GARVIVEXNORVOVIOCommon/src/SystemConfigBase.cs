/*
 * Base of the configuration objects that are read from and written to their own file.
 */
namespace GARVIVEX.NORVOVIO.Common
{
    public abstract class SystemConfigBase
    {
        public abstract bool Load();

        public abstract bool Save();
    }
}
