namespace GARVIVEX.Base
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum SQLType
    {
        SqlServer,
        Oracle,
        MySql
    }
}
