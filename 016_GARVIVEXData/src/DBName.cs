/*
 * Holds the connection names that DBFactory passes to Config.GetConnectionString to find each
 * database's connection string.
 */
namespace GARVIVEX.Data
{
    /// <summary>
    /// 数据库连接名（配置文件 connectionStrings 中的 name）
    /// </summary>
    public static class DBName
    {
        public const string AdminConnectString = "AgriAdmin";
        public const string ProjectConnectString = "AgriProject";
        public const string AgriDataConnectString = "AgriData";
        public const string FileStoreConnectString = "AgriFileStore";
    }
}
