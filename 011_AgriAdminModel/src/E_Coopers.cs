namespace AgriAdmin.Model
{
    /// <summary>
    /// 合作社: 组织(T_Orgs, 类型 Cooper)及其扩展信息 E_Org_Cooperative 的社员数
    /// </summary>
    public class E_Coopers : T_Orgs
    {
        /// <summary>
        /// 社员数
        /// </summary>
        public int? usercounts { get; set; }
    }
}
