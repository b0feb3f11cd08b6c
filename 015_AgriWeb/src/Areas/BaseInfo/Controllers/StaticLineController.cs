/*
 * Lists, filters, exports, saves and imports T_StaticLine records in the project database. The
 * line geometry columns are read through AsText, so they reach the grid and the export as text.
 * The grid search and the export build the same query: free-text LIKE terms joined by OR, plus an
 * optional type filter from the posted form. Saves write the whole object, and imports map each
 * sheet row to a new line record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GARVIVEX.Web;
using AgriProject.Model;
using System.Collections;
using ServiceStack.Text;

namespace AgriWeb.Areas.BaseInfo.Controllers
{
    public class StaticLineController : FormController<T_StaticLine>
    {
        // GET: /BaseInfo/StaticLine/List

        public ActionResult List()
        {
            return View();
        }
        public override IDbAccess DB
        {
            get
            {
                return DBFactory.ProjectDbAccess;
            }
        }
        /// <summary>
        /// 返回增加了转换函数的sql查询字段列表
        /// </summary>
        public override string QueryField
        {
            // AsText turns the startpoint, endpoint and points geometries into WKT strings. The
            // aliases keep the original column names for binding.
            get { return "id,machineid,type,AsText(startpoint) startpoint,AsText(endpoint) endpoint,AsText(points) points,radius,uploaddate"; }
        }
        /// <summary>
        /// Combines the search terms and the posted type into one WHERE clause and runs it paged
        /// through DB.Query with queryModel.
        /// </summary>
        public override string QueryQuick(string query)
        {
            string type = Request.Form["type"];
            var queryModel = GetFormModel<TableQuery>(query);
            TableResult<T_StaticLine>
                result = null;
            string sql = "select " + QueryField + " from T_StaticLine ";
            //文件参数数组
            List<PreParam> paramList = new List<PreParam>();
            string wherestr = string.Empty;
            if (!string.IsNullOrWhiteSpace(queryModel.search))
            {
                var form = new DataForm(QueryFormat);
                var hash = JsonSerializer.DeserializeFromString<Hashtable>(queryModel.search);
                foreach (DictionaryEntry item in hash)
                {
                    string key = item.Key.ToString();
                    var value = item.Value;
                    // Keys are spliced into the SQL, so any key with a character outside letters,
                    // digits and underscore is skipped.
                    if (!Regex.IsMatch(key, @"^\w+$"))
                    {
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(value.ToString()))
                    {
                        continue;
                    }
                    // Geometry columns are matched on their AsText form. The check looks for the
                    // key followed by a comma inside the list string.
                    if ("startpoint,endpoint,points,".Contains(key + ","))
                    {
                        wherestr += " ASTEXT(" + key + ") like @" + key + " or";
                    }
                    else
                    {
                        wherestr += " " + key + " like @" + key + " or";
                    }
                    paramList.Add(new PreParam(key, "%" + value + "%"));
                }
            }
            if (!string.IsNullOrEmpty(wherestr))
            {
                // The OR terms are wrapped in parentheses so the type condition is ANDed with the
                // whole group. Example: {"radius":"5"} with type "1" gives "where ( radius like
                // @radius ) and type=@type".
                sql += " where (" + wherestr.Substring(0, wherestr.Length - 2) + ") ";
                if (!string.IsNullOrEmpty(type))
                {
                    sql += " and type=@type";
                    paramList.Add(new PreParam("type", type));
                }
            }
            else
            {
                // With no search terms, type alone makes the WHERE clause. With neither, every row
                // is returned.
                if (!string.IsNullOrEmpty(type))
                {
                    sql += " where type=@type";
                    paramList.Add(new PreParam("type", type));
                }
            }
            result = DB.Query<T_StaticLine>(queryModel, sql, paramList.ToArray());
            return JsonText(result);

        }
        /// <summary>
        /// Applies the same filter as QueryQuick but without paging. It names the table
        /// T_StaticLine for the export.
        /// </summary>
        protected override DataTable PreExcelData(TableQuery queryModel, bool isQuick = false)
        {
            string type = Request.Form["type"];
            string sql = "select " + QueryField + " from T_StaticLine ";
            //文件参数数组
            List<PreParam> paramList = new List<PreParam>();
            string wherestr = string.Empty;
            if (!string.IsNullOrWhiteSpace(queryModel.search))
            {
                var form = new DataForm(QueryFormat);
                var hash = JsonSerializer.DeserializeFromString<Hashtable>(queryModel.search);
                foreach (DictionaryEntry item in hash)
                {
                    string key = item.Key.ToString();
                    var value = item.Value;
                    if (!Regex.IsMatch(key, @"^\w+$"))
                    {
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(value.ToString()))
                    {
                        continue;
                    }
                    if ("startpoint,endpoint,points,".Contains(key + ","))
                    {
                        wherestr += " ASTEXT(" + key + ") like @" + key + " or";
                    }
                    else
                    {
                        wherestr += " " + key + " like @" + key + " or";
                    }
                    paramList.Add(new PreParam(key, "%" + value + "%"));
                }
            }
            if (!string.IsNullOrEmpty(wherestr))
            {
                sql += " where (" + wherestr.Substring(0, wherestr.Length - 2) + ") ";
                if (!string.IsNullOrEmpty(type))
                {
                    sql += " and type=@type";
                    paramList.Add(new PreParam("type", type));
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(type))
                {
                    sql += " where type=@type";
                    paramList.Add(new PreParam("type", type));
                }
            }
            DataTable dt = DB.QueryDataTable(sql, paramList.ToArray()); 
            dt.TableName = "T_StaticLine";
            return dt;
        }
        /// <summary>
        /// FuncType "Modify" updates the full record from FormData, and any other value adds it as
        /// new. Both calls go straight to ProjectDbAccess.
        /// </summary>
        public override string Save()
        {
            string funcType = Request.Form["FuncType"];
            string data = Request.Form["FormData"];
            var line = JsonSerializer.DeserializeFromString<T_StaticLine>(data);
            if (funcType == "Modify")
            {
                DBFactory.ProjectDbAccess.Update<T_StaticLine>(line);
            }
            else
            {
                DBFactory.ProjectDbAccess.Add<T_StaticLine>(line);
            }
            return JsonText(line);
        }
        /// <summary>
        /// Builds one T_StaticLine per sheet row and adds them all in a single call at the end.
        /// </summary>
        protected override void ExcelDataSave(DataTable dt, Hashtable hash, Dictionary<string, Hashtable> enumdic)
        {
            List<T_StaticLine> lineList = new List<T_StaticLine>();
            foreach (DataRow item in dt.Rows)
            {
                T_StaticLine line = new T_StaticLine();
                line.endpoint = item["endpoint"].ToStringEx();
                line.points = item["points"].ToStringEx();
                line.radius = item["radius"].ToDecimal();
                line.startpoint = item["startpoint"].ToStringEx();
                // The sheet holds the type's display text. It is looked up in enumdic["type"] to
                // get the stored value, then converted to short.
                line.type = enumdic["type"][item["type"].ToStringEx()].ToShort();
                line.uploaddate = item["uploaddate"].ToDateTime();
                // Every imported line is stamped with the current user as creator.
                line.crtuserid = CurrentUser.ID;
                lineList.Add(line);
            }
            DB.Add(lineList.ToArray(), true);
        }
        /// <summary>
        /// Returns one line by id as JSON, read with DB.Get instead of the QueryField column list.
        /// </summary>
        public override string Get(int id)
        {
            return JsonText(DB.Get<T_StaticLine>(id));
        }
    }
}
