namespace GARVIVEX.Web
{
    /// <summary>
    /// 账号类型(T_Users.accounttype)
    /// </summary>
    public enum AccountType
    {
        /// <summary>
        /// 管理账号
        /// </summary>
        AccountAdmin = 1,
        /// <summary>
        /// 用户账号(机主)
        /// </summary>
        AccountUser = 2
    }
}
