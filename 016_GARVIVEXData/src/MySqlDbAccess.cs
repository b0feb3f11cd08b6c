/*
 * Implements IDbAccess for MySQL/MariaDB on top of Dapper. Each call opens its own connection and
 * disposes it before returning, except the reader from ExecuteReader, which closes its connection
 * itself. Typed operations take the table name from the entity type and quote names with
 * backticks. They read each table's columns and geometry columns from information_schema once per
 * connection string and table, and cache them in a static dictionary. SqlExpression turns lambda
 * filters and updaters into SQL plus DynamicParameters, while raw-SQL methods convert PreParam
 * arrays through ToParameters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using Dapper;
using GARVIVEX.Base;
using GARVIVEX.Data.Condition;
using MySqlConnector;

namespace GARVIVEX.Data
{
    /// <summary>
    /// IDbAccess 的 MariaDB/MySQL 实现（Dapper）。
    /// 表名默认为实体类型名，主键 id 自增；geometry 类列以 WKT 文本读写（ASTEXT / GEOMFROMTEXT）。
    /// </summary>
    public class MySqlDbAccess : IDbAccess
    {
        private readonly string connectionString;

        public MySqlDbAccess(string connectionString)
        {
            // AllowUserVariables lets SQL text use @var session variables without the connector
            // treating them as missing parameters. ConvertZeroDateTime returns zero dates as
            // DateTime.MinValue instead of failing. The normalised string also prefixes the cache
            // keys in GetTable.
            var builder = new MySqlConnectionStringBuilder(connectionString);
            builder.AllowUserVariables = true;
            builder.ConvertZeroDateTime = true;
            this.connectionString = builder.ConnectionString;
        }

        public string ConnectionString { get { return connectionString; } }

        #region 内部

        /// <summary>
        /// Column metadata for one table. Columns keeps information_schema order, and Geometry
        /// holds the columns whose DATA_TYPE is spatial. Lookups through Has and Geometry ignore
        /// case.
        /// </summary>
        private class TableInfo
        {
            public List<string> Columns = new List<string>();
            public HashSet<string> Geometry = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            public bool Has(string column)
            {
                return Columns.Contains(column, StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Dapper maps COLUMN_NAME and DATA_TYPE into this class through the aliases name and type.
        /// </summary>
        private class ColumnRow
        {
            public string name { get; set; }
            public string type { get; set; }
        }

        /// <summary>
        /// DATA_TYPE values treated as geometry. Columns of these types are read with ASTEXT and
        /// written with GEOMFROMTEXT.
        /// </summary>
        private static readonly string[] geometryTypes = { "geometry", "point", "linestring", "polygon", "multipoint", "multilinestring", "multipolygon", "geometrycollection" };
        /// <summary>
        /// The cache is static, so every instance shares it. Entries are never removed here, so a
        /// column added while the process runs is not seen.
        /// </summary>
        private static readonly ConcurrentDictionary<string, TableInfo> tables = new ConcurrentDictionary<string, TableInfo>();

        private IDbConnection Open()
        {
            var conn = new MySqlConnection(connectionString);
            conn.Open();
            return conn;
        }

        internal static string Quote(string name)
        {
            // Strips any backtick inside the name before wrapping it, so a`b becomes `ab`.
            return "`" + name.Replace("`", "") + "`";
        }

        /// <summary>
        /// 表名：单个名称加引号，其它（如多表、子查询）原样使用
        /// </summary>
        private static string Table(string table)
        {
            // Only a single-word name such as T_Files is quoted. Text containing spaces, dots or
            // parentheses, such as a join or a subquery, is used as given.
            return Regex.IsMatch(table, @"^\w+$") ? Quote(table) : table;
        }

        private static string TableName<T>(string tablename = "")
        {
            // A blank value falls back to the CLR type name, so typeof(T_Files) maps to table
            // T_Files.
            return string.IsNullOrWhiteSpace(tablename) ? typeof(T).Name : tablename;
        }

        /// <summary>
        /// 表的列与 geometry 列（information_schema）
        /// </summary>
        private TableInfo GetTable(string table)
        {
            // Names that are not a single word (joins, subqueries, schema.table) get an empty
            // TableInfo that is not cached. Fields then leaves the field list untouched for them.
            if (!Regex.IsMatch(table, @"^\w+$"))
                return new TableInfo();
            // The key joins the connection string and the table name, so same-named tables in two
            // databases stay separate. If the table does not exist, the query returns no rows and
            // an empty TableInfo is cached.
            return tables.GetOrAdd(connectionString + "|" + table, key =>
            {
                var info = new TableInfo();
                using (var conn = Open())
                {
                    // DATABASE() limits the lookup to the schema the connection is using.
                    var rows = conn.Query<ColumnRow>("select COLUMN_NAME name,DATA_TYPE type from information_schema.COLUMNS where TABLE_SCHEMA=DATABASE() and TABLE_NAME=@table order by ORDINAL_POSITION", new { table });
                    foreach (var row in rows)
                    {
                        info.Columns.Add(row.name);
                        if (geometryTypes.Contains(row.type.ToLower()))
                            info.Geometry.Add(row.name);
                    }
                }
                return info;
            });
        }

        /// <summary>
        /// 查询字段：* 展开为列名，geometry 列改为 ASTEXT(列)
        /// </summary>
        private string Fields(string table, string field)
        {
            // A blank field list means every column.
            if (string.IsNullOrWhiteSpace(field))
                field = "*";
            var info = GetTable(table);
            // Without geometry columns the list is returned as given, including a plain *.
            if (info.Geometry.Count == 0)
                return field;
            if (field.Trim() == "*")
                return string.Join(",", info.Columns.Select(c => info.Geometry.Contains(c) ? "ASTEXT(" + Quote(c) + ") " + Quote(c) : Quote(c)));
            // An explicit list is split on commas, and only items that are bare geometry column
            // names are rewritten. With geometry column shape, "id, `shape`" becomes
            // "id,ASTEXT(`shape`) `shape`".
            return string.Join(",", field.Split(',').Select(f =>
            {
                var name = f.Trim().Trim('`');
                return info.Geometry.Contains(name) ? "ASTEXT(" + Quote(name) + ") " + Quote(name) : f;
            }));
        }

        private static PropertyInfo[] Properties(Type type)
        {
            // Only public instance properties that have both a getter and a setter and no index
            // parameters are treated as columns for insert and update.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0).ToArray();
        }

        private static DynamicParameters ToParameters(PreParam[] parameters)
        {
            var dyn = new DynamicParameters();
            if (parameters != null)
                foreach (var p in parameters)
                    dyn.Add(p.Name.TrimStart('@', ':', '?'), p.Value);
            return dyn;
        }

        private string Where<T>(Expression<Func<T, bool>> filters, DynamicParameters dyn)
        {
            // Filter parameters use the prefix w (w0, w1, ...). The updater in Update uses u, so
            // both can share one DynamicParameters without name clashes.
            return new SqlExpression(dyn, "w").Where(filters);
        }

        private static string Order(string orderString)
        {
            return string.IsNullOrWhiteSpace(orderString) ? "" : " order by " + orderString;
        }

        /// <summary>
        /// 分页的排序：sort 只接受列名，order 只接受 asc/desc
        /// </summary>
        private static string Order(TableQuery query)
        {
            // sort must consist of word characters and dots, or no ordering is added. Sort
            // "t.name" with order "DESC" gives " order by `t`.`name` desc". Any order value other
            // than desc means asc.
            if (query == null || string.IsNullOrWhiteSpace(query.sort) || !Regex.IsMatch(query.sort, @"^[\w\.]+$"))
                return "";
            var order = string.Equals(query.order, "desc", StringComparison.OrdinalIgnoreCase) ? " desc" : " asc";
            return " order by " + string.Join(".", query.sort.Split('.').Select(Quote)) + order;
        }

        private static string Limit(TableQuery query)
        {
            if (query == null || query.limit == null || query.limit <= 0)
                return "";
            // A missing limit, or a limit of 0 or less, returns all rows. A negative or missing
            // offset becomes 0. Offset 20 with limit 10 gives " limit 20,10".
            return " limit " + Math.Max(0, query.offset ?? 0) + "," + query.limit.Value;
        }

        /// <summary>
        /// 分页查询：sql 作为子查询，返回当前页与总数
        /// </summary>
        private TableResult<T> Page<T>(TableQuery query, string sql, object parameters)
        {
            using (var conn = Open())
            {
                // The count wraps the unpaged query as a derived table, so total covers all pages,
                // not only the current one.
                var total = conn.ExecuteScalar<int>("select count(1) from (" + sql + ") _t", parameters);
                var order = Order(query);
                // With a sort, the query is wrapped again so the order by applies to its outer
                // result. Without one, only the limit is appended to the raw sql.
                var pageSql = order == "" ? sql + Limit(query) : "select * from (" + sql + ") _t" + order + Limit(query);
                var data = conn.Query<T>(pageSql, parameters).ToList();
                return new TableResult<T> { data = data, total = total };
            }
        }

        private static string WhereClause(string where)
        {
            // Accepts a condition with or without a leading keyword. "where a=1" is kept, "and
            // a=1" becomes " where 1=1 and a=1", "a=1" becomes " where a=1", and blank input adds
            // no clause.
            if (string.IsNullOrWhiteSpace(where))
                return "";
            where = where.Trim();
            if (where.StartsWith("where ", StringComparison.OrdinalIgnoreCase))
                return " " + where;
            if (where.StartsWith("and ", StringComparison.OrdinalIgnoreCase) || where.StartsWith("or ", StringComparison.OrdinalIgnoreCase))
                return " where 1=1 " + where;
            return " where " + where;
        }

        private string InsertSql(Type type, string table, bool withId)
        {
            var info = GetTable(table);
            if (info.Columns.Count == 0)
                throw new InvalidOperationException("表不存在：" + table);
            // Only properties that match an existing column are inserted. id is left out unless
            // withId is set, so the database assigns the auto-increment value.
            var props = Properties(type).Where(p => info.Has(p.Name) && (withId || p.Name != "id")).ToList();
            // For a table t with a text column name and a geometry column shape, this builds
            // insert into `t`(`name`,`shape`) values(@name,GEOMFROMTEXT(@shape)). Dapper binds the
            // parameters from the model's properties.
            return "insert into " + Quote(table) + "(" + string.Join(",", props.Select(p => Quote(p.Name))) + ") values("
                + string.Join(",", props.Select(p => info.Geometry.Contains(p.Name) ? "GEOMFROMTEXT(@" + p.Name + ")" : "@" + p.Name)) + ")";
        }

        private int Insert(IDbConnection conn, IDbTransaction trans, object model, string table, bool withId)
        {
            conn.Execute(InsertSql(model.GetType(), table, withId), model, trans);
            // With withId, the model's own id is returned. Otherwise LAST_INSERT_ID is read on the
            // same connection, and MySQL tracks it per connection, so it belongs to this insert.
            return withId ? Convert.ToInt32(model.GetType().GetProperty("id").GetValue(model))
                : conn.ExecuteScalar<int>("select LAST_INSERT_ID()", null, trans);
        }

        /// <summary>
        /// 按主键更新实体中不为 null 的属性
        /// </summary>
        private void UpdateModel(IDbConnection conn, IDbTransaction trans, object model, string table)
        {
            var info = GetTable(table);
            if (info.Columns.Count == 0)
                throw new InvalidOperationException("表不存在：" + table);
            var dyn = new DynamicParameters();
            var sets = new List<string>();
            foreach (var p in Properties(model.GetType()).Where(p => p.Name != "id" && info.Has(p.Name)))
            {
                var value = p.GetValue(model);
                // Null properties are skipped, so this path cannot set a column to NULL.
                // Non-nullable value types such as int are always written.
                if (value == null)
                    continue;
                dyn.Add(p.Name, value);
                sets.Add(Quote(p.Name) + "=" + (info.Geometry.Contains(p.Name) ? "GEOMFROMTEXT(@" + p.Name + ")" : "@" + p.Name));
            }
            // When nothing is left to set, no statement is sent, which avoids an empty SET clause.
            if (sets.Count == 0)
                return;
            // The key is read by reflection from a property that must be named id.
            dyn.Add("id", model.GetType().GetProperty("id").GetValue(model));
            conn.Execute("update " + Quote(table) + " set " + string.Join(",", sets) + " where id=@id", dyn, trans);
        }

        private void Batch(bool isWithTrans, Action<IDbConnection, IDbTransaction> action)
        {
            using (var conn = Open())
            {
                // Without a transaction, each statement commits on its own. With one, an exception
                // skips Commit, and disposing the uncommitted transaction rolls it back.
                if (!isWithTrans)
                {
                    action(conn, null);
                    return;
                }
                using (var trans = conn.BeginTransaction())
                {
                    action(conn, trans);
                    trans.Commit();
                }
            }
        }

        #endregion

        #region 基本操作

        /// <summary>
        /// Inserts without id and returns the new auto-increment id.
        /// </summary>
        public int Add<T>(T model) where T : BaseModel<int>
        {
            using (var conn = Open())
                return Insert(conn, null, model, typeof(T).Name, false);
        }

        /// <summary>
        /// Inserts with the model's own id and returns that id.
        /// </summary>
        public int AddExtension<T>(T model) where T : BaseModel<int>
        {
            using (var conn = Open())
                return Insert(conn, null, model, typeof(T).Name, true);
        }

        public long Add<T>(T[] modelList, bool isWithTrans = false) where T : BaseModel<int>
        {
            // Returns only the id of the last row inserted, or 0 for an empty array.
            long last = 0;
            Batch(isWithTrans, (conn, trans) =>
            {
                foreach (var model in modelList)
                    last = Insert(conn, trans, model, typeof(T).Name, false);
            });
            return last;
        }

        public bool Delete<T>(T model) where T : BaseModel<int>
        {
            using (var conn = Open())
                return conn.Execute("delete from " + Quote(typeof(T).Name) + " where id=@id", new { model.id }) > 0;
        }

        public bool Delete<TModel>(int id) where TModel : BaseModel<int>, new()
        {
            using (var conn = Open())
                return conn.Execute("delete from " + Quote(typeof(TModel).Name) + " where id=@id", new { id }) > 0;
        }

        public bool Delete<TModel>(int[] ids, bool isWithTrans = false) where TModel : BaseModel<int>, new()
        {
            // A null or empty array returns false without opening a connection. Dapper expands "in
            // @ids" into one parameter per element.
            if (ids == null || ids.Length == 0)
                return false;
            var count = 0;
            Batch(isWithTrans, (conn, trans) =>
                count = conn.Execute("delete from " + Quote(typeof(TModel).Name) + " where id in @ids", new { ids }, trans));
            return count > 0;
        }

        public bool Delete<T>(T[] modelList, bool isWithTrans = false) where T : BaseModel<int>
        {
            var count = 0;
            Batch(isWithTrans, (conn, trans) =>
            {
                foreach (var model in modelList)
                    count += conn.Execute("delete from " + Quote(typeof(T).Name) + " where id=@id", new { model.id }, trans);
            });
            // True when at least one row was deleted across all models.
            return count > 0;
        }

        public int Delete<T>(Expression<Func<T, bool>> filters) where T : BaseModel<int>, new()
        {
            var dyn = new DynamicParameters();
            // A null filter becomes 1=1 in SqlExpression, so every row of the table is deleted.
            // The return value is the number of rows affected.
            var where = Where(filters, dyn);
            using (var conn = Open())
                return conn.Execute("delete from " + Quote(typeof(T).Name) + " where " + where, dyn);
        }

        /// <summary>
        /// 修改实体（只写不为 null 的属性）
        /// </summary>
        public void Update<T>(T model) where T : BaseModel<int>
        {
            using (var conn = Open())
                UpdateModel(conn, null, model, typeof(T).Name);
        }

        public void Update<T>(Expression<Func<T, T>> updater, Expression<Func<T, bool>> filters) where T : BaseModel<int>
        {
            var table = typeof(T).Name;
            var dyn = new DynamicParameters();
            // Set runs before Where, so updater values become u0, u1 and filter values w0, w1 in
            // the same DynamicParameters. For example, s => new T { name = "a" } with s => s.id ==
            // 5 sends update `T` set `name`=@u0 where (`id`=@w0).
            var set = new SqlExpression(dyn, "u").Set(updater, GetTable(table).Geometry);
            var where = Where(filters, dyn);
            using (var conn = Open())
                conn.Execute("update " + Quote(table) + " set " + set + " where " + where, dyn);
        }

        public void Update<T>(Expression<Func<T, T>> updater, int id) where T : BaseModel<int>
        {
            // id is a captured variable, not a reference to s, so SqlExpression evaluates it and
            // binds it as a parameter.
            Update(updater, s => s.id == id);
        }

        public void Update<T>(T[] modelList, bool isWithTrans = false) where T : BaseModel<int>
        {
            Batch(isWithTrans, (conn, trans) =>
            {
                foreach (var model in modelList)
                    UpdateModel(conn, trans, model, typeof(T).Name);
            });
        }

        public T Get<T>(int id) where T : BaseModel<int>
        {
            var table = typeof(T).Name;
            using (var conn = Open())
                return conn.QueryFirstOrDefault<T>("select " + Fields(table, "*") + " from " + Table(table) + " where id=@id limit 1", new { id });
        }

        public T Get<T>(Expression<Func<T, bool>> filters, string field = "*") where T : BaseModel<int>
        {
            var table = typeof(T).Name;
            var dyn = new DynamicParameters();
            var where = Where(filters, dyn);
            using (var conn = Open())
                return conn.QueryFirstOrDefault<T>("select " + Fields(table, field) + " from " + Table(table) + " where " + where + " limit 1", dyn);
        }

        public bool Exist<T>(Expression<Func<T, bool>> filters)
        {
            var dyn = new DynamicParameters();
            var where = Where(filters, dyn);
            using (var conn = Open())
                return conn.ExecuteScalar<int?>("select 1 from " + Quote(typeof(T).Name) + " where " + where + " limit 1", dyn) != null;
        }

        public int Count<T>(Expression<Func<T, bool>> filters)
        {
            var dyn = new DynamicParameters();
            var where = Where(filters, dyn);
            using (var conn = Open())
                return conn.ExecuteScalar<int>("select count(1) from " + Quote(typeof(T).Name) + " where " + where, dyn);
        }

        private TReturn Aggregate<T, TReturn>(string function, string column, Expression<Func<T, bool>> filters)
        {
            var dyn = new DynamicParameters();
            var where = Where(filters, dyn);
            using (var conn = Open())
                return conn.ExecuteScalar<TReturn>("select " + function + "(" + Quote(column) + ") from " + Quote(typeof(T).Name) + " where " + where, dyn);
        }

        public TReturn Sum<T, TReturn>(string column, Expression<Func<T, bool>> filters)
        {
            return Aggregate<T, TReturn>("sum", column, filters);
        }

        public TReturn Max<T, TReturn>(string column, Expression<Func<T, bool>> filters)
        {
            return Aggregate<T, TReturn>("max", column, filters);
        }

        public TReturn Min<T, TReturn>(string column, Expression<Func<T, bool>> filters)
        {
            return Aggregate<T, TReturn>("min", column, filters);
        }

        public TableResult<T> Query<T>(TableQuery query, string sql, params PreParam[] parameters)
        {
            // sql is used as a derived table by Page, so it must be a single select statement.
            return Page<T>(query, sql, ToParameters(parameters));
        }

        public TableResult<T> Query<T>(TableQuery query, string where, string field = "*", string tablename = "", params PreParam[] parameters)
        {
            var table = TableName<T>(tablename);
            return Page<T>(query, "select " + Fields(table, field) + " from " + Table(table) + WhereClause(where), ToParameters(parameters));
        }

        public TableResult<T> Query<T>(Expression<Func<T, bool>> filters, string field = "*", string orderString = "", string tablename = "")
        {
            // Not paged: total is simply the number of rows returned.
            var data = QueryIEnumerable(filters, field, orderString, tablename).ToList();
            return new TableResult<T> { data = data, total = data.Count };
        }

        public TableResult<T> Query<T>(TableQuery query, Expression<Func<T, bool>> filters, string field = "*", string tablename = "")
        {
            var table = TableName<T>(tablename);
            var dyn = new DynamicParameters();
            var where = Where(filters, dyn);
            return Page<T>(query, "select " + Fields(table, field) + " from " + Table(table) + " where " + where, dyn);
        }

        public IEnumerable<T> QueryIEnumerable<T>(Expression<Func<T, bool>> filters, string field = "*", string orderString = "", string tablename = "")
        {
            var table = TableName<T>(tablename);
            var dyn = new DynamicParameters();
            var where = Where(filters, dyn);
            using (var conn = Open())
                return conn.Query<T>("select " + Fields(table, field) + " from " + Table(table) + " where " + where + Order(orderString), dyn).ToList();
        }

        public DataTable QueryDataTable(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
            using (var reader = conn.ExecuteReader(sql, ToParameters(parameters)))
            {
                var dt = new DataTable();
                // Load reads the whole result into memory before the connection is disposed.
                dt.Load(reader);
                return dt;
            }
        }

        public DataTable QueryDataTable<T>(string where, string field = "*", string order = "", string tablename = "", params PreParam[] parameters)
        {
            var table = TableName<T>(tablename);
            return QueryDataTable("select " + Fields(table, field) + " from " + Table(table) + WhereClause(where) + Order(order), parameters);
        }

        public IEnumerable<T> GetAll<T>() where T : class
        {
            var table = typeof(T).Name;
            using (var conn = Open())
                return conn.Query<T>("select " + Fields(table, "*") + " from " + Table(table)).ToList();
        }

        public int Excute(string sql, params PreParam[] parameters)
        {
            // Blank SQL returns 0 without opening a connection.
            if (string.IsNullOrWhiteSpace(sql))
                return 0;
            using (var conn = Open())
                return conn.Execute(sql, ToParameters(parameters));
        }

        /// <summary>
        /// 返回的 reader 关闭时关闭连接
        /// </summary>
        public IDataReader ExecuteReader(string sql, params PreParam[] parameters)
        {
            var conn = Open();
            try
            {
                // CommandBehavior.CloseConnection ties the connection's life to the reader, so the
                // caller must dispose the reader. If the command fails, the connection is disposed
                // here before the exception is rethrown.
                return conn.ExecuteReader(new CommandDefinition(sql, ToParameters(parameters)), CommandBehavior.CloseConnection);
            }
            catch
            {
                conn.Dispose();
                throw;
            }
        }

        public object ExecuteScalar(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
                return conn.ExecuteScalar(sql, ToParameters(parameters));
        }

        public T ExecuteScalar<T>(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
                return conn.ExecuteScalar<T>(sql, ToParameters(parameters));
        }

        private TResult InTransaction<TResult>(Func<IDbConnection, IDbTransaction, TResult> action)
        {
            using (var conn = Open())
            using (var trans = conn.BeginTransaction())
            {
                // Commit happens only after the action returns. An exception leaves the
                // transaction uncommitted, and disposing it rolls back.
                var result = action(conn, trans);
                trans.Commit();
                return result;
            }
        }

        public int TransExcute(string sql, params PreParam[] parameters)
        {
            if (string.IsNullOrWhiteSpace(sql))
                return 0;
            return InTransaction((conn, trans) => conn.Execute(sql, ToParameters(parameters), trans));
        }

        /// <summary>
        /// 在事务中读取：读入内存后提交，返回内存中的 reader
        /// </summary>
        public IDataReader TransExecuteReader(string sql, params PreParam[] parameters)
        {
            // The rows are loaded into a DataTable before commit, so the returned reader still
            // works after the connection is gone.
            var dt = InTransaction((conn, trans) =>
            {
                var table = new DataTable();
                using (var reader = conn.ExecuteReader(sql, ToParameters(parameters), trans))
                    table.Load(reader);
                return table;
            });
            return dt.CreateDataReader();
        }

        public object TransExecuteScalar(string sql, params PreParam[] parameters)
        {
            return InTransaction((conn, trans) => conn.ExecuteScalar(sql, ToParameters(parameters), trans));
        }

        public T TransExecuteScalar<T>(string sql, params PreParam[] parameters)
        {
            return InTransaction((conn, trans) => conn.ExecuteScalar<T>(sql, ToParameters(parameters), trans));
        }

        public T QueryFirst<T>(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
                return conn.QueryFirst<T>(sql, ToParameters(parameters));
        }

        public T QueryFirstOrDefault<T>(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
                return conn.QueryFirstOrDefault<T>(sql, ToParameters(parameters));
        }

        public T QuerySingle<T>(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
                return conn.QuerySingle<T>(sql, ToParameters(parameters));
        }

        /// <summary>
        /// sql 含两个结果集：数据，总数
        /// </summary>
        public TableResult<T> QueryMultiple<T>(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
            using (var grid = conn.QueryMultiple(sql, ToParameters(parameters)))
            {
                var data = grid.Read<T>().ToList();
                // If sql yields only one result set, total is the number of data rows. Otherwise
                // it is the first value of the second set.
                var total = grid.IsConsumed ? data.Count : grid.ReadFirstOrDefault<int?>();
                return new TableResult<T> { data = data, total = total };
            }
        }

        public T QuerySingleOrDefault<T>(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
                return conn.QuerySingleOrDefault<T>(sql, ToParameters(parameters));
        }

        public IEnumerable<T> Query<T>(string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
                return conn.Query<T>(sql, ToParameters(parameters)).ToList();
        }

        public IEnumerable<dynamic> Query(Type type, string sql, params PreParam[] parameters)
        {
            using (var conn = Open())
                return conn.Query(type, sql, ToParameters(parameters)).ToList();
        }

        public string GetWhereString<T>(Expression<Func<T, bool>> filters, DynamicParameters dynParameters)
        {
            // Lets callers build their own SQL around a translated filter. The parameters it adds
            // are named w0, w1 and so on, so other parameters in the same DynamicParameters must
            // not use those names.
            return Where(filters, dynParameters);
        }

        #endregion
    }
}
