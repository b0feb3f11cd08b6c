/*
 * Tree node adding a url and an entrytype whose numeric codes are kept as strings.
 */
namespace AgriAdmin.Model
{
    public class T_Entrys:GARVIVEX.Base.TreeBaseModel
    {
        public string url { get; set; }
        
        /// <summary>
        /// 1--菜单入口  2--树入口
        /// </summary>
        public string entrytype { get; set; }
    }
}
