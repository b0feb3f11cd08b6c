namespace GARVIVEX.Web
{
    /// <summary>
    /// 组织节点类型(T_Orgs.type),值为树中的层级
    /// </summary>
    public enum OrgNodeType
    {
        Home = 1,
        City = 2,
        County = 3,
        Town = 4,
        Group = 5,
        // other names the pages compare T_Orgs.type with
        Cooper = 101,
        Team,
        Generic
    }

    /// <summary>
    /// 组织权限树的层级
    /// </summary>
    public enum OrgAuthNodeType
    {
        /// <summary>
        /// 行政区划(省、市、县、乡镇)
        /// </summary>
        Province = 4,
        /// <summary>
        /// 组织机构(合作社及其下级)
        /// </summary>
        Organization = 6
    }

    /// <summary>
    /// 入口节点类型(T_Entrys.type),值为树中的层级
    /// </summary>
    public enum EntryNodeType
    {
        System = 1,
        Module = 2,
        Page = 3
    }
}
