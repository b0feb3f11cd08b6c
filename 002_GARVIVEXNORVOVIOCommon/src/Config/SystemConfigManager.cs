/*
 * Load always returns false and Save does nothing; no configuration is read or written.
 */
namespace GARVIVEX.NORVOVIO.Common.Config
{
    /// <summary>
    ///系统配置管理类
    /// </summary>
    public class SystemConfigManager
    {
        public bool Load()
        {
            return false;
        }

        public void Save()
        {}
    }   
}
