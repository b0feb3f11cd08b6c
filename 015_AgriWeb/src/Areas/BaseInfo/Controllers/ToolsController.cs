/*
 * Manages farm tool records for the org tree. List fills the ViewBag through MachineHelper, and
 * list queries go to the project database. AddWhere narrows those queries to the org chosen in the
 * form field parentid, reading the org tree from the admin database. ExcelDataSave turns imported
 * spreadsheet rows into T_Tools records and inserts them in one batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AgriWeb.Areas.BaseInfo.Controllers
{
    using AgriAdmin.Model;
    using AgriProject.Logic;
    using AgriProject.Model;
    using GARVIVEX.Base;
    using GARVIVEX.Data;
    using GARVIVEX.Web;
    using System.Collections;
    using System.Data;
    using System.Linq.Expressions;
    using System.Web.Mvc;

    public class ToolsController : FormController<T_Tools>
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
        /// A parentid of "0" appends a condition that is never true, so the list comes back empty.
        /// Otherwise the org is loaded. For a City or Cooper node, only its own orgid is matched.
        /// For any other type, every org whose fullid starts with this org's fullid is collected.
        /// That set includes the org itself, since its fullid matches its own prefix. Their ids go
        /// into an IN list such as '3','7','9'.
        /// </summary>
        protected override string AddWhere(string sql, List<PreParam> list)
        {
            string parentid = Request.Form["parentid"];

            if (parentid == "0")
            {
                sql += " and 1!=1 ";
            }
            else
            {
                T_Orgs model = DBFactory.AdminDbAccess.Get<T_Orgs>(Convert.ToInt32(parentid));

                if (model.type != OrgNodeType.City.ToString() && model.type != OrgNodeType.Cooper.ToString())
                {
                    // The trailing % turns the fullid into a prefix pattern for the Like match,
                    // e.g. "1.5" becomes "1.5%".
                    string fullid = model.fullid + "%";
                    IEnumerable<T_Orgs> orgs = DBFactory.AdminDbAccess.QueryIEnumerable<T_Orgs>(s => FormulaHelper.Like(s.fullid, fullid), "*", "", "");
                    string orgids = string.Empty;

                    foreach (T_Orgs org in orgs)
                    {
                        orgids = orgids + "'" + org.id + "',";
                    }

                    // If the prefix query found nothing, the filter falls back to a parameterised
                    // equality on parentid.
                    if (string.IsNullOrEmpty(orgids))
                    {
                        sql += " and orgid=@orgid";
                        list.Add(new PreParam("orgid", parentid));
                    }
                    else
                    {
                        // TrimEnd removes the comma left after the last quoted id.
                        sql = sql + " and orgid in (" + orgids.TrimEnd(',') + ")";
                    }
                }
                else
                {
                    sql += " and orgid=@orgid";
                    list.Add(new PreParam("orgid", parentid));
                }
            }

            return sql;
        }

        /// <summary>
        /// 把excel的数据转换为data.tableee，然后传入
        /// </summary>
        protected override void ExcelDataSave(DataTable dt, Hashtable hash, Dictionary<string, Hashtable> enumdic)
        {
            // One orgid from the posted form is stamped on every imported row.
            int orgid = Convert.ToInt32(Request.Form["orgid"]);
            List<T_Tools> list = new List<T_Tools>();
            Hashtable ownerids = new Hashtable();

            foreach (DataRow dataRow in dt.Rows)
            {
                T_Tools item = new T_Tools();
                item.orgid = orgid;
                item.buydate = dataRow["buydate"].ToDateTime();
                item.crttime = DateTime.Now;
                item.crtuserid = CurrentUser.ID;
                item.ownername = dataRow["ownername"].ToStringEx();
                if (ownerids.ContainsKey(item.ownername))
                {
                    item.ownerid = ownerids[item.ownername].ToInt();
                }
                else
                {
                    // The owner id is the id of the user whose username equals the sheet's
                    // ownername and whose accounttype is 2.
                    int ownerid = DBFactory.AdminDbAccess.ExecuteScalar<int>("select id from T_Users where username=@username and accounttype=2", new PreParam("username", item.ownername));
                    item.ownerid = ownerid;
                }
                item.ownerrelation = dataRow["ownerrelation"].ToStringEx();
                item.qamoni = dataRow["qamoni"].ToShort();
                item.rfid = dataRow["rfid"].ToStringEx();
                item.speedmoni = dataRow["speedmoni"].ToShort();
                item.toolbrand = dataRow["toolbrand"].ToStringEx();
                item.toolwidth = dataRow["toolwidth"].ToDecimal();
                // The sheet holds the work type as text. The "worktype" table in enumdic maps that
                // text to the stored short value.
                item.worktype = enumdic["worktype"][dataRow["worktype"].ToStringEx()].ToShort();
                list.Add(item);
            }

            // Rows are written only after the loop has converted all of them. An exception on any
            // row therefore leaves nothing inserted.
            DB.Add<T_Tools>(list.ToArray(), true);
        }
    }
}
