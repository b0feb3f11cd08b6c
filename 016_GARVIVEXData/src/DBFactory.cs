/*
 * Hands out one shared IDbAccess per connection string by caching MySqlDbAccess instances in a
 * concurrent dictionary, so repeated reads of a database property reuse the same object. Each
 * named property looks up a connection string through Config.GetConnectionString with a DBName
 * constant and passes it to GetDbAccess. DefaultSequence wraps the admin database in a new
 * DbSquence on every read.
 */
using System.Collections.Concurrent;
using GARVIVEX.Base;

namespace GARVIVEX.Data
{
    /// <summary>
    /// 数据访问对象工厂
    /// </summary>
    public static class DBFactory
    {
        private static readonly ConcurrentDictionary<string, IDbAccess> accesses = new ConcurrentDictionary<string, IDbAccess>();

        /// <summary>
        /// 默认数据库（系统管理库）
        /// </summary>
        public static IDbAccess DefaultDbAccess { get { return AdminDbAccess; } }

        public static IDbAccess AdminDbAccess { get { return GetDbAccess(Config.GetConnectionString(DBName.AdminConnectString)); } }

        public static IDbAccess ProjectDbAccess { get { return GetDbAccess(Config.GetConnectionString(DBName.ProjectConnectString)); } }

        /// <summary>
        /// 文件存储库
        /// </summary>
        public static IDbAccess FileStoreDbAccess { get { return GetDbAccess(Config.GetConnectionString(DBName.FileStoreConnectString)); } }

        /// <summary>
        /// 序列（系统管理库的 T_Sequence）
        /// </summary>
        public static ISquence DefaultSequence { get { return new DbSquence(DefaultDbAccess); } }

        /// <summary>
        /// 按连接字符串取数据访问对象
        /// </summary>
        public static IDbAccess GetDbAccess(string connectionString)
        {
            // The key is the whole connection string, so two names that resolve to the same string
            // share one instance. If two threads race, the factory may run twice, but only one
            // result is stored.
            return accesses.GetOrAdd(connectionString, s => new MySqlDbAccess(s));
        }
    }
}
