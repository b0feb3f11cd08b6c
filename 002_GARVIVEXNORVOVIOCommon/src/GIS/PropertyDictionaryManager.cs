/*
 * Provides one shared instance through Instance; the private constructor prevents creating others.
 * It tracks the current PropertyDictionary and Template, and both stay null until assigned.
 */
namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class PropertyDictionaryManager
    {
        private PropertyDictionaryManager() { }
        public static readonly PropertyDictionaryManager Instance = new PropertyDictionaryManager();

        /// <summary>
        /// 当前属性库
        /// </summary>
        public PropertyDictionary Current { get; set; }
        /// <summary>
        /// 当前模板
        /// </summary>
        public PropertyDictionary.Template Template { get; set; }
    }
}
