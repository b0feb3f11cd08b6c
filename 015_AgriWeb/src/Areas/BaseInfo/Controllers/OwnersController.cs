/*
 * Serves the pages that list, export, create, import and delete accounts of type 2, which are
 * T_Users rows linked to organisations through R_User_Org. QueryQuick and PreExcelData build the
 * same SQL: a join of users, orgs and the link table, OR-ed LIKE filters taken from the JSON
 * search text, and an org scope chosen by the posted parentid. Save and ExcelDataSave insert a
 * user row first and then its R_User_Org link using the id from LAST_INSERT_ID, so those two steps
 * must stay in that order. AfterDelete clears the link rows that reference a deleted user id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using GARVIVEX.Web;
using AgriProject.Model;
using AgriProject.Logic;
using GARVIVEX.Base;
using GARVIVEX.Data;
using AgriAdmin.Model;
using System.Collections;
using ServiceStack.Text;

namespace AgriWeb.Areas.BaseInfo.Controllers
{
    /// <summary>
    /// The DB override points this controller's own queries at the admin database, the same one
    /// GetOrgs and the org lookups use.
    /// </summary>
    public class OwnersController : FormController<T_Users>
    {
        // GET: /BaseInfo/Owners/List

        public ActionResult List()
        {
            MachineHelper.FillViewBag(CurrentUser,ViewBag, Response);
            return View();
        }
        public string GetOrgs(int id,string query)
        {
            // Returns only the direct children of organisation id as JSON, so the tree is loaded
            // one level per call.
            var data = DBFactory.AdminDbAccess.Query<T_Orgs>(s => s.parentid == id);
            return JsonText(data);
        }
        public override IDbAccess DB
        {
            get { return DBFactory.AdminDbAccess; }
        }
        public override string QueryQuick(string query)
        {
            var queryModel = GetFormModel<TableQuery>(query);
            TableResult<T_Users>
                result = null;
            // accounttype=2 keeps results to the same account type that Save and ExcelDataSave
            // insert.
            string sql = "select t.* from T_Users t,T_Orgs o,R_User_Org r where t.id=r.userid and o.id=r.orgid and t.accounttype=2";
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
                    // Keys are pasted into the SQL as column and parameter names, so only word
                    // characters are allowed; any other key is skipped without an error.
                    if (!Regex.IsMatch(key, @"^\w+$"))
                    {
                        continue;
                    }
                    // A blank value adds no filter for that key.
                    if (string.IsNullOrWhiteSpace(value.ToString()))
                    {
                        continue;
                    }
                    // Each filter ends in " or", so a row matches if any one field matches; for
                    // example {"username":"li","phoneno":"138"} gives " t.username like @username
                    // or t.phoneno like @phoneno or".
                    wherestr += " t." + key + " like @" + key + " or";
                    paramList.Add(new PreParam(key, "%" + value + "%"));
                }
            }
            if (!string.IsNullOrEmpty(wherestr))
            {
                // Drops the trailing "or" (two characters) and wraps the list in parentheses so
                // the ORs do not mix with the earlier AND conditions.
                sql += " and (" + wherestr.Substring(0, wherestr.Length - 2) + ")";
            }
            var parentid = Request.Form["parentid"];
            // A parentid of "0" adds an always-false condition, so the query returns no rows.
            if (parentid == "0")
            {
                sql += " and 1!=1 ";
            }
            else
            {
                // A non-numeric parentid makes Convert.ToInt32 throw before any query runs.
                T_Orgs org = DBFactory.AdminDbAccess.Get<T_Orgs>(Convert.ToInt32(parentid));
                // Orgs other than Team or Generic match their whole subtree: fullid F becomes the
                // pattern F%, which matches every org whose fullid starts with F.
                if (org.type != OrgNodeType.Team.ToString() && org.type != OrgNodeType.Generic.ToString())
                {
                    string fullid = org.fullid + "%";
                    sql += " and o.fullid like @fullid";
                    paramList.Add(new PreParam("fullid", fullid));
                }
                else
                {
                    // Team and Generic orgs match only users linked directly to that one org.
                    sql += " and o.id=@id";
                    paramList.Add(new PreParam("id", parentid));
                }
            }
            result = DB.Query<T_Users>(queryModel, sql, paramList.ToArray());
            return JsonText(result);

        }
        /// <summary>
        /// Applies the same filters and org scope as QueryQuick but returns every matching row as a
        /// DataTable for export, still reading parentid from the request form, so any change to one
        /// copy must be made to the other.
        /// </summary>
        protected override DataTable PreExcelData(TableQuery queryModel, bool isQuick = false)
        {
            string sql = "select t.* from T_Users t,T_Orgs o,R_User_Org r where t.id=r.userid and o.id=r.orgid and t.accounttype=2";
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
                    wherestr += " t." + key + " like @" + key + " or";
                    paramList.Add(new PreParam(key, "%" + value + "%"));
                }
            }
            if (!string.IsNullOrEmpty(wherestr))
            {
                sql += " and (" + wherestr.Substring(0, wherestr.Length - 2) + ")";
            }
            var parentid = Request.Form["parentid"];
            if (parentid == "0")
            {
                sql += " and 1!=1 ";
            }
            else
            {
                T_Orgs org = DBFactory.AdminDbAccess.Get<T_Orgs>(Convert.ToInt32(parentid));
                if (org.type != OrgNodeType.Team.ToString() && org.type != OrgNodeType.Generic.ToString())
                {
                    string fullid = org.fullid + "%";
                    sql += " and o.fullid like @fullid";
                    paramList.Add(new PreParam("fullid", fullid));
                }
                else
                {
                    sql += " and o.id=@id";
                    paramList.Add(new PreParam("id", parentid));
                }
            }
            DataTable dt = DB.QueryDataTable(sql, paramList.ToArray());
            dt.TableName = "T_Users";
            return dt;
        }

        public override string Save()
        {
            string funcType = Request.Form["FuncType"];
            string data = Request.Form["FormData"];
            var user = JsonSerializer.DeserializeFromString<T_Users>(data);
            // Modify updates only username, relation, address and phoneno on the row whose id
            // matches; accounttype and the org link are left as they are.
            if (funcType == "Modify")
            {
                DB.Update<T_Users>(s => new T_Users() { username = user.username, relation = user.relation, address = user.address, phoneno = user.phoneno }, p => p.id == user.id);
            }
            else
            {
                // orgid is read from the raw form JSON as a Hashtable rather than from the
                // deserialized user.
                var fields = JsonSerializer.DeserializeFromString<Hashtable>(data);
                // The insert and SELECT LAST_INSERT_ID() run as one batch so the scalar returned
                // is the new row's id, which the link row below needs.
                int userid = DB.ExecuteScalar<int>("insert into T_Users(username,relation,address,phoneno,accounttype) values(@username,@relation,@address,@phoneno,2);SELECT LAST_INSERT_ID()",
                    new PreParam("username", user.username), new PreParam("relation", user.relation), new PreParam("address", user.address), new PreParam("phoneno", user.phoneno));
                int orgid = Convert.ToInt32(fields["orgid"]);
                DB.Add(new R_User_Org() { userid = userid, orgid = orgid });
            }
            return JsonText(user);
        }
        protected override void ExcelDataSave(DataTable dt, Hashtable hash, Dictionary<string, Hashtable> enumdic)
        {
            // Every imported row is linked to the single org posted as orgid.
            int orgid = Convert.ToInt32(Request.Form["orgid"]);
            foreach (DataRow item in dt.Rows)
            {
                // Each row is inserted and then linked before moving on, using the same statement
                // as Save, with accounttype fixed at 2.
                int userid = DB.ExecuteScalar<int>("insert into T_Users(username,relation,address,phoneno,accounttype) values(@username,@relation,@address,@phoneno,2);SELECT LAST_INSERT_ID()",
                    new PreParam("username", item["username"]), new PreParam("relation", item["relation"]), new PreParam("address", item["address"]), new PreParam("phoneno", item["phoneno"]));
                DB.Add(new R_User_Org() { userid = userid, orgid = orgid });
            }
        }
        protected override void AfterDelete(int id)
        {
            // Removes the user's org, entry and opr link rows, all matched by userid.
            DB.Delete<R_User_Org>(s => s.userid == id);
            DB.Delete<R_User_Entry>(s => s.userid == id);
            DB.Delete<R_User_Opr>(s => s.userid == id);
        }
    }
}
