namespace GARVIVEX.NORVOVIO.Common
{
    public class PluginBase
    {
        public PluginBase()
        {
        }
    }
    /// <summary>
    /// 插件信息
    /// </summary>
    public class PluginInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
