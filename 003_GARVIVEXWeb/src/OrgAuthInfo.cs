/*
 * Holds one organization of the logged-in user, as RefreshCache reads it from T_Orgs.
 */
namespace GARVIVEX.Web
{
    /// <summary>
    /// 用户所属组织
    /// </summary>
    public class OrgAuthInfo
    {
        public int ID { get; set; }
        public string Type { get; set; }
        public string OrgName { get; set; }
        public string FullID { get; set; }
    }
}
