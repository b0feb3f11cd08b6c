/*
 * Generic single-table maintenance controller for an entity T with an integer id. Query, quick
 * query and Excel export all parse a JSON TableQuery and build a WHERE clause in GetWhere. That
 * clause starts with " 1=1 ", may add OR-joined LIKE terms from the quick search, then passes
 * through the AddWhere hook. Save, Get and Delete each act on one row. Subclasses adjust the
 * database, table, columns and hooks by overriding the virtual members, and import inserts one
 * entity per uploaded sheet row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using GARVIVEX.Base;
using GARVIVEX.Data;
using ServiceStack.Text;

namespace GARVIVEX.Web
{
    /// <summary>
    /// 单表维护控制器: 分页查询, 快速查询, 保存, 获取, 删除, Excel 导出与导入
    /// </summary>
    public class FormController<T> : BaseController where T : BaseModel<int>, new()
    {
        /// <summary>
        /// 数据访问, 默认为管理库
        /// </summary>
        public virtual IDbAccess DB
        {
            get { return DBFactory.AdminDbAccess; }
        }

        /// <summary>
        /// 查询返回的字段
        /// </summary>
        public virtual string QueryField
        {
            get { return "*"; }
        }

        /// <summary>
        /// 表名, 默认为实体类型名称
        /// </summary>
        public virtual string TableName
        {
            get { return typeof(T).Name; }
        }

        /// <summary>
        /// 快速查询表单的格式说明(表单字段 QueryFormat)
        /// </summary>
        public string QueryFormat
        {
            get { return Request == null ? null : Request.Form["QueryFormat"]; }
        }

        /// <summary>
        /// 当前保存的是否新增数据(BeforeSave 中可用)
        /// </summary>
        protected bool IsNew { get; private set; }

        /// <summary>
        /// 分页查询, 条件由 AddWhere 给出
        /// </summary>
        public virtual string Query(string query)
        {
            // False selects plain paging, so only the AddWhere conditions apply.
            return JsonText(QueryResult(GetQuery(query), false));
        }

        /// <summary>
        /// 快速查询: search 为 {字段:值} 的 JSON, 各字段 like 值, 条件之间为或
        /// </summary>
        public virtual string QueryQuick(string query)
        {
            return JsonText(QueryResult(GetQuery(query), true));
        }

        public virtual string Save()
        {
            string funcType = Request.Form["FuncType"];
            T model = GetFormModel<T>();
            // Anything other than exactly "Modify", including a missing field, is treated as an
            // insert.
            IsNew = funcType != "Modify";
            // Runs before the write, so changes made to model here are stored.
            BeforeSave(model);
            if (IsNew)
                model.id = DB.Add(model);
            else
                DB.Update(model);
            return JsonText(model);
        }

        public virtual string Get(int id)
        {
            return JsonText(DB.Get<T>(id));
        }

        public virtual string Delete(int id)
        {
            DB.Delete<T>(id);
            // Runs only after the row has been deleted, so it can clean up dependent data.
            AfterDelete(id);
            return JsonText();
        }

        /// <summary>
        /// 导出查询结果到 Excel(quick 非空时按快速查询)
        /// </summary>
        public virtual ActionResult ExportExcel(string query, string quick)
        {
            // Any non-empty quick value except "false" switches to quick-search conditions.
            var dt = PreExcelData(GetQuery(query), !string.IsNullOrEmpty(quick) && quick != "false");
            var ds = new DataSet();
            ds.Tables.Add(dt);
            // Export direction: coded values become display text.
            var enumdic = GetExcelEnums(dt, false);
            var data = new AsposeExcelExporter().Export(ds, null, enumdic);
            // The .xls name matches the binary format Export writes when no template is given.
            return File(data, "application/vnd.ms-excel", TableName + ".xls");
        }

        /// <summary>
        /// 导入上传的 Excel(第一个文件, 第一张表, 首行为字段名)
        /// </summary>
        public virtual string ImportExcel()
        {
            if (Request.Files.Count == 0)
                return JsonText("请选择文件！", ResultFlag.Error);
            var dt = new AsposeExcelExporter().Import(Request.Files[0].InputStream);
            var hash = new Hashtable();
            // Every posted form field is handed to ExcelDataSave in hash; the default
            // implementation does not read it.
            foreach (string key in Request.Form.AllKeys)
                if (key != null) hash[key] = Request.Form[key];
            ExcelDataSave(dt, hash, GetExcelEnums(dt, true));
            // The count is of the non-empty sheet rows, each of which ExcelDataSave inserts.
            return JsonText("成功导入" + dt.Rows.Count + "条数据！");
        }

        /// <summary>
        /// 给查询增加条件, sql 为已有条件(以 " 1=1 " 开始), 追加 " and ..." 并把参数加入 list
        /// </summary>
        protected virtual string AddWhere(string sql, List<PreParam> list)
        {
            // Override contract: sql is " 1=1 ", possibly followed by the quick-search clause.
            // Append " and ..." and add each parameter to list so it is bound by name.
            return sql;
        }

        protected virtual void BeforeSave(T model)
        {
        }

        protected virtual void AfterDelete(int id)
        {
        }

        /// <summary>
        /// 导出的数据
        /// </summary>
        protected virtual DataTable PreExcelData(TableQuery query, bool isQuick = false)
        {
            var list = new List<PreParam>();
            string where = GetWhere(query, isQuick, list);
            // Export uses the same conditions as the paged query and adds the ordering from
            // GetOrder.
            var dt = DB.QueryDataTable<T>(where, QueryField, GetOrder(query), TableName, list.ToArray());
            dt.TableName = TableName;
            return dt;
        }

        /// <summary>
        /// 保存导入的数据: 列名与实体属性同名的列写入实体, 枚举列由显示文字换为值
        /// </summary>
        protected virtual void ExcelDataSave(DataTable dt, Hashtable hash, Dictionary<string, Hashtable> enumdic)
        {
            // Only writable public properties with a same-named column are filled; id is never
            // taken from the sheet.
            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && p.Name != "id" && dt.Columns.Contains(p.Name)).ToList();
            var list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                var model = new T();
                foreach (var p in props)
                {
                    object value = row[p.Name];
                    if (enumdic.ContainsKey(p.Name) && value != null && !(value is DBNull))
                        value = enumdic[p.Name][value.ToString()];
                    p.SetValue(model, ChangeType(value, p.PropertyType), null);
                }
                list.Add(model);
            }
            if (list.Count > 0)
                DB.Add(list.ToArray(), true);
        }

        private static object ChangeType(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            // Empty input gives 0 or false for a non-nullable value type and null for a nullable
            // or reference type: "" becomes 0 for int but null for int?.
            if (value == null || value is DBNull || (value is string && ((string)value).Trim() == string.Empty && target != typeof(string)))
                return target.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            if (target == typeof(string)) return value.ToString();
            if (target == typeof(DateTime)) return Convert.ToDateTime(value);
            // Parsing uses the invariant culture: the cell text "12" becomes 12 for an int
            // property.
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 由 T_Enums 取列的枚举(枚举名与列名相同): toValue 为真时 显示文字→值, 否则 值→显示文字
        /// </summary>
        private static Dictionary<string, Hashtable> GetExcelEnums(DataTable dt, bool toValue)
        {
            var dic = new Dictionary<string, Hashtable>();
            foreach (DataColumn col in dt.Columns)
            {
                var enums = EnumHelper.GetDBEnum(col.ColumnName);
                // A column qualifies only when an enum of the same name exists with a non-empty
                // value-to-text map at index 0; index 1 holds the reverse map used for import.
                if (enums == null || enums.Count < 2 || enums[0].Count == 0) continue;
                dic[col.ColumnName] = toValue ? enums[1] : enums[0];
            }
            return dic;
        }

        private TableQuery GetQuery(string query)
        {
            // Absent or empty JSON yields a default TableQuery, so callers never see null.
            return GetFormModel<TableQuery>(query) ?? new TableQuery();
        }

        private TableResult<T> QueryResult(TableQuery query, bool isQuick)
        {
            var list = new List<PreParam>();
            string where = GetWhere(query, isQuick, list);
            return DB.Query<T>(query, where, QueryField, TableName, list.ToArray());
        }

        private string GetWhere(TableQuery query, bool isQuick, List<PreParam> list)
        {
            string where = " 1=1 ";
            if (isQuick && !string.IsNullOrWhiteSpace(query.search))
            {
                string wherestr = string.Empty;
                var hash = JsonSerializer.DeserializeFromString<Hashtable>(query.search);
                if (hash != null)
                {
                    foreach (DictionaryEntry item in hash)
                    {
                        string key = item.Key.ToString();
                        // Keys must be a single word of letters, digits or underscores, because
                        // each is placed into the SQL text as both column and parameter name.
                        // Blank values add no term.
                        if (!Regex.IsMatch(key, @"^\w+$") || item.Value == null || string.IsNullOrWhiteSpace(item.Value.ToString()))
                            continue;
                        wherestr += " " + key + " like @" + key + " or";
                        list.Add(new PreParam(key, "%" + item.Value + "%"));
                    }
                }
                if (!string.IsNullOrEmpty(wherestr))
                    where += " and (" + wherestr.Substring(0, wherestr.Length - 2) + ")";
            }
            // AddWhere runs for every query, quick or not.
            return AddWhere(where, list);
        }

        private static string GetOrder(TableQuery query)
        {
            // Only a single-word column name is accepted; anything else yields no ordering text.
            if (string.IsNullOrEmpty(query.sort) || !Regex.IsMatch(query.sort, @"^\w+$"))
                return string.Empty;
            // order is matched case-insensitively: sort "sortindex" with order "DESC" gives
            // "sortindex desc", and any other order gives ascending.
            return query.sort + (string.Equals(query.order, "desc", StringComparison.OrdinalIgnoreCase) ? " desc" : " asc");
        }
    }
}
