/*
 * Backs the work-task pages: it renders the index view, limits list queries to the posted
 * organization and work type, and returns the enabled task plus child organizations as JSON.
 * Saving a new task enables it and disables the others that share its work type and organization.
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
using System.Web;
using System.Web.Mvc;

namespace AgriWeb.Areas.Work.Controllers
{
    public class TasksController : FormController<T_Tasks>
    {

        public ActionResult Index(string type)
        {
            WorkHelper.FillViewBag(CurrentUser, type, ViewBag, Response);
            ViewBag.BtnType = "Tasks";
            ViewBag.CurUrl =Request.RawUrl;
            return View();
        }

        /// <summary>
        /// Points the base form controller's queries and saves at the project database.
        /// </summary>
        public override IDbAccess DB { get { return DBFactory.ProjectDbAccess; } }

        protected override string AddWhere(string sql, List<PreParam> list)
        {
            string curorgid = Request.Form["curorgid"];
            string worktype = Request.Form["worktype"];
            // Both filter values are read from posted form fields and passed as parameters, not
            // concatenated.
            sql += " and curorgid=@curorgid and worktype=@worktype";
            list.Add(new PreParam("curorgid", curorgid));
            list.Add(new PreParam("worktype", worktype));
            return sql;
        }

        public string GetData(short worktype, int curorgid)
        {
            // BeforeSave leaves at most one enabled task per work type and organization.
            var task = DB.Get<T_Tasks>(s => s.worktype == worktype && s.orgid == curorgid && s.isenabled == 1, "*");
            var childOrgs = DBFactory.AdminDbAccess.QueryIEnumerable<T_Orgs>(s => s.parentid == curorgid, "id,text");
            Hashtable table = new Hashtable();
            foreach (var org in childOrgs)
            {
                // Maps child organization id to its text, for example 7 to its name.
                table[org.id] = org.text;
            }
            object mdata = null;
            if (task != null)
            {
                // The areas value gets a unit suffix: 12 becomes "12亩". If no task is found, mdata
                // stays null.
                mdata = new { worktime = task.areas + "亩", starttime = task.starttime, endtime = task.endtime };             
            }
            return JsonText(new { mdata, table });
        }


        protected override void BeforeSave(T_Tasks model)
        {
            if (IsNew)
            {
                model.isenabled = 1;

                // The condition id != model.id keeps the new record enabled while its siblings are
                // switched off.
                DBFactory.ProjectDbAccess.Update<T_Tasks>(s => new T_Tasks { isenabled=0},
                    s => s.id != model.id && s.worktype == model.worktype &&  s.orgid==model.orgid);
            }
        }

    }
}
