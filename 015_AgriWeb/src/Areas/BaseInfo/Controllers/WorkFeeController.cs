/*
 * Manages work fee records per org. List fills the ViewBag through MachineHelper, and queries go
 * to the project database. AddWhere limits list queries to the org chosen in parentid, using the
 * org tree in the admin database. ExcelDataSave converts imported sheet rows into T_WorkFee
 * records and inserts them together.
 */
using AgriAdmin.Model;
using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GARVIVEX.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;

namespace AgriWeb.Areas.BaseInfo.Controllers
{
    public class WorkFeeController : FormController<T_WorkFee>
    {
        public ActionResult List()
        {
            MachineHelper.FillViewBag(CurrentUser, ViewBag, Response);
            return View();
        }
        /// <summary>
        /// 数据访问
        /// </summary>
        public override IDbAccess DB
        {
            get
            {
                return DBFactory.ProjectDbAccess;
            }
        }

        /// <summary>
        /// Same filtering rule as the tools list, but the "0" case returns early. A parentid of "0"
        /// yields an always-false condition and an empty list. City and Cooper nodes match only
        /// their own orgid. Other node types match every org whose fullid begins with the selected
        /// org's fullid, including that org.
        /// </summary>
        protected override string AddWhere(string sql, List<PreParam> list)
        {

            var parentid = Request.Form["parentid"];
            if (parentid == "0")
            {
                sql += " and 1!=1 ";
                return sql;
            }
            var model = DBFactory.AdminDbAccess.Get<T_Orgs>(Convert.ToInt32(parentid));
            if (model.type != OrgNodeType.City.ToString() && model.type != OrgNodeType.Cooper.ToString())
            {
                var fullid = model.fullid + "%";
                // The Like pattern is the parent's fullid plus %. For example, "1.5%" picks up
                // "1.5" and deeper entries such as "1.5.12".
                var orgs = DBFactory.AdminDbAccess.QueryIEnumerable<T_Orgs>(s => FormulaHelper.Like(s.fullid, fullid), "*", "", "");
                string orgids = string.Empty;
                foreach (var item in orgs)
                {
                    orgids += "'" + item.id + "',";
                }
                // With no orgs found, the filter falls back to a parameterised equality on
                // parentid.
                if (string.IsNullOrEmpty(orgids))
                {
                    sql += " and orgid=@orgid";
                    list.Add(new PreParam("orgid", parentid));
                }
                else
                {
                    sql += " and orgid in (" + orgids.TrimEnd(',') + ")";
                }

            }
            else
            {
                sql += " and orgid=@orgid";
                list.Add(new PreParam("orgid", parentid));

            }

            return sql;
        }
        /// <summary>
        /// 把excel的数据转换为data.tableee，然后传入
        /// </summary>
        protected override void ExcelDataSave(DataTable dt, Hashtable hash, Dictionary<string, Hashtable> enumdic)
        {
            // The orgid posted with the upload applies to every row in the sheet.
            int orgid = Convert.ToInt32(Request.Form["orgid"]);
            var list = new List<T_WorkFee>();
            foreach (DataRow dr in dt.Rows)
            {
                var model = new T_WorkFee();
                model.orgid = orgid;
                model.subsidy = dr["subsidy"].ToDecimal();
                model.subusedate = dr["subusedate"].ToDateTime();
                model.tag = dr["tag"].ToStringEx();
                model.workfee = dr["workfee"].ToDecimal();
                // The sheet's worktype text is translated to its stored short value through the
                // "worktype" table in enumdic.
                model.worktype = enumdic["worktype"][dr["worktype"].ToStringEx()].ToShort();
                model.workvalue = dr["workvalue"].ToDecimal();
                list.Add(model);
            }

            // Insertion happens once, after the loop, so a failure while converting any row writes
            // no rows.
            DB.Add<T_WorkFee>(list.ToArray(), true);

        }
    }
}
