/*
 * Manages machine records: it serves the list page, looks up child organizations, narrows list
 * queries to an organization subtree, fills region fields before a single save, and bulk-imports
 * machines from a spreadsheet table. AddWhere, BeforeSave, ExcelDataSave and DB override members
 * of FormController, and DB sends the base class's data access to the project database.
 * Organizations are read from the admin database instead. An org's fullid is a dot-separated chain
 * of ancestor ids, which is split to fill the province, city, county and town columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using AgriAdmin.Model;
using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GARVIVEX.Web;

namespace AgriWeb.Areas.BaseInfo.Controllers
{
    public class MachinesController : FormController<T_Machines>
    {
        public ActionResult List()
        {
            MachineHelper.FillViewBag(CurrentUser, ViewBag, Response);
            return View();
        }

        /// <summary>
        /// Returns the direct children of org id as JSON, with paging and filter settings taken
        /// from the query form model.
        /// </summary>
        public string GetOrgs(int id,string query)
        {
            var result = DBFactory.AdminDbAccess.Query<T_Orgs>(GetFormModel<TableQuery>(query), (s => s.parentid == id), "*", "");
            return JsonText(result);
        }

        public override IDbAccess DB
        {
            get
            {
                return DBFactory.ProjectDbAccess;
            }
        }

        protected override string AddWhere(string sql, List<PreParam> list)
        {
            var parentid = Request.Form["parentid"];
            // A parentid of "0" appends an always-false condition, so the list comes back empty
            // rather than unfiltered.
            if (parentid == "0")
            {
                sql = sql + " and 1!=1 ";
            }
            else
            {
                T_Orgs torg = DBFactory.AdminDbAccess.Get<T_Orgs>(Convert.ToInt32(parentid));
                // Orgs that are not Town or Cooper match their whole subtree. The prefix pattern
                // also matches the org itself, so for fullid "1.2." every org whose fullid starts
                // with "1.2." is included.
                if (torg.type != OrgNodeType.Town.ToString() && torg.type != OrgNodeType.Cooper.ToString())
                {
                    var fullidPattern = (torg.fullid + "%");
                    var torgs = DBFactory.AdminDbAccess.QueryIEnumerable<T_Orgs>(s => FormulaHelper.Like(s.fullid, fullidPattern), "*", "", "");
                    var orgids = string.Empty;
                    foreach (var o in torgs)
                    {
                        orgids += "'" + o.id + "',";
                    }
                    // If no org matched, the filter falls back to the selected org alone, passed
                    // as a parameter.
                    if (string.IsNullOrEmpty(orgids))
                    {
                        // Every branch also limits rows to source 0, the value BeforeSave and
                        // ExcelDataSave store.
                        sql += " and orgid=@orgid and source=0 ";
                        list.Add(new PreParam("orgid", parentid));
                    }
                    else
                        sql +=" and orgid in (" + orgids.TrimEnd(',') + ") and source=0 ";
                }
                else
                {
                    sql += " and orgid=@orgid and source=0 ";
                    list.Add(new PreParam("orgid", parentid));
                }

                
            }
            return sql;
        }

        protected override void BeforeSave(T_Machines model)
        {
            if (IsNew)
                model.lastpoint = "POINT(0 0)";
            model.source = 0;
            if (model.orgid.HasValue)
            {
                string cols = "id,parentid,type,fullid,text";
                var org = DBFactory.AdminDbAccess.Get<T_Orgs>(s => s.id == model.orgid, cols);
                // Trimming the trailing dot before splitting keeps an empty last element out, so
                // "1.2.3.4." gives four parts for a Town.
                string[] fullid = org.fullid.TrimEnd('.').Split('.');
                string ownplaceText = string.Empty;
                // A Town's own id is the fourth part. For a Cooper, the town id is the fourth of
                // five parts, and the Cooper's text is appended to the path. Any other type or
                // depth leaves the region ids untouched and sets ownplace to an empty string.
                if (org.type == OrgNodeType.Town.ToString() && fullid.Length == 4)
                {
                    model.provid = Convert.ToInt32(fullid[0]);
                    model.cityid = Convert.ToInt32(fullid[1]);
                    model.countyid = Convert.ToInt32(fullid[2]);
                    model.townid = org.id;
                    // The place text joins each level's org name with ">", from province down to
                    // town.
                    ownplaceText = AuthHelper.GetOrg(model.provid.Value).OrgName + ">" + AuthHelper.GetOrg(model.cityid.Value).OrgName + ">"
                            + AuthHelper.GetOrg(model.countyid.Value).OrgName + ">" + AuthHelper.GetOrg(model.townid.Value).OrgName;

                }
                else if (org.type == OrgNodeType.Cooper.ToString() && fullid.Length == 5)
                {
                    model.provid = Convert.ToInt32(fullid[0]);
                    model.cityid = Convert.ToInt32(fullid[1]);
                    model.countyid = Convert.ToInt32(fullid[2]);
                    model.townid = Convert.ToInt32(fullid[3]);
                    ownplaceText = AuthHelper.GetOrg(model.provid.Value).OrgName + ">" + AuthHelper.GetOrg(model.cityid.Value).OrgName + ">"
                            + AuthHelper.GetOrg(model.countyid.Value).OrgName + ">" + AuthHelper.GetOrg(model.townid.Value).OrgName + ">" + org.text;
                }
                model.ownplace = ownplaceText;
            }
        }

        protected override void ExcelDataSave(System.Data.DataTable dt, Hashtable hash, Dictionary<string, Hashtable> enumdic)
        {
            // Every imported row goes under the one org posted with the upload, so the region ids
            // are worked out once, before the loop.
            int orgid = Convert.ToInt32(Request.Form["orgid"]);
            List<T_Machines> models = new List<T_Machines>();
            string cols = "id,parentid,type,fullid";
            int? provid = null;
            int? cityid = null;
            int? countyid = null;
            int? townid = null;
           
            var org = DBFactory.AdminDbAccess.Get<T_Orgs>(s => s.id == orgid, cols);
            string[] fullid = org.fullid.TrimEnd('.').Split('.');
            if (org.type == OrgNodeType.Town.ToString() && fullid.Length == 4)
            {
                provid = Convert.ToInt32(fullid[0]);
                cityid = Convert.ToInt32(fullid[1]);
                countyid = Convert.ToInt32(fullid[2]);
                townid = org.id;
            }
            else if (org.type == OrgNodeType.Cooper.ToString() && fullid.Length == 5)
            {
                provid = Convert.ToInt32(fullid[0]);
                cityid = Convert.ToInt32(fullid[1]);
                countyid = Convert.ToInt32(fullid[2]);
                townid = Convert.ToInt32(fullid[3]);
            }
            foreach (DataRow row in dt.Rows)
            {
                T_Machines model = new T_Machines();
                model.buydate = row["buydate"].ToDateTime();
                model.carbrand = row["carbrand"].ToStringEx();
                model.carno = row["carno"].ToStringEx();
                model.crttime = DateTime.Now;
                model.crtuserid = CurrentUser.ID;
                model.engineid = row["engineid"].ToStringEx();
                // enumdic maps the display text in a cell to its stored code for each enumerated
                // column (hasnav, mtype, worktype).
                model.hasnav = enumdic["hasnav"][row["hasnav"].ToStringEx()].ToShort();
                model.horsepower = row["horsepower"].ToStringEx();
                model.model = row["model"].ToStringEx();
                model.mtype = enumdic["mtype"][row["mtype"].ToStringEx()].ToShort();
                model.orgid = orgid;
                model.provid = provid;
                model.cityid = cityid;
                model.countyid = countyid;
                model.townid = townid;
                model.ownername = row["ownername"].ToStringEx();
                model.ownerrelation = row["ownerrelation"].ToStringEx();
                model.source = 0;
                model.terminalid = row["terminalid"].ToStringEx();
                model.worktype = enumdic["worktype"][row["worktype"].ToStringEx()].ToShort();
                model.workwidth = row["workwidth"].ToDecimal();
                models.Add(model);
            }
            // All rows are added in one call after every row has been converted, so a row that
            // fails to convert stops the import before anything is written.
            DB.Add(models.ToArray(),true);
        }


        /// <summary>
        /// Records who changed the configuration and when, using the posted form, then returns an
        /// empty JSON reply.
        /// </summary>
        public string ModifyConfig()
        {
            var configModify = GetFormModel<E_ConfigModify>();
            configModify.crttime = DateTime.Now;
            configModify.crtuserid = CurrentUser.ID;
            DBFactory.ProjectDbAccess.Add(configModify);
            return JsonText();
        }
    }
}
