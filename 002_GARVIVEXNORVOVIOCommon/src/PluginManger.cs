/*
 * Keeps one shared instance, created eagerly and returned by Instance, holding a replaceable list
 * of plugin entries.
 */
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common
{
    public class PluginManger
    {
        private static PluginManger _instance = new PluginManger();

        public static PluginManger Instance {
            get {
                if(_instance==null)
                {
                    _instance = new PluginManger();
                }
                return _instance;
            }

        }

        /// <summary>
        /// Starts null until a caller assigns a list.
        /// </summary>
        public List<PluginInfo> PluginInfoList { get; set; }

        public void Load()
        {

        }
        public void UnLoad()
        {

        }
    }
}
