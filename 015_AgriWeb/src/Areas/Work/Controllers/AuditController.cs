/*
 * Shows the audit list and approves or rejects a T_Works record by id.
 */
using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Data;
using GARVIVEX.Web;
using System;
using System.Web;
using System.Web.Mvc;

namespace AgriWeb.Areas.Work.Controllers
{
    public class AuditController : BaseController
    {
        //
        // GET: /Work/Audit/
        public ActionResult Index(string type)
        {
            WorkHelper.FillViewBag(CurrentUser, type, ViewBag, Response);
            ViewBag.BtnType = "Audit";
            return View();
        }

        //Pass
        public string Pass(int id,decimal qualifiedarea,decimal workarea)
        {
            // The qualified ratio is rounded to two places, so 45 of 60 gives 0.75. A zero work
            // area stores null instead of dividing by zero.
            decimal? scale = workarea == 0 ? (decimal?)null : Math.Round(qualifiedarea / workarea, 2);
            DBFactory.ProjectDbAccess.Update<T_Works>(s => new T_Works {qualifiedarea = qualifiedarea,qualifiedscale=scale,ispassed=1 }, id);
            return JsonText();
        }

        //UnPass
        public string UnPass(int id)
        {
            // Rejecting clears both the qualified area and the ratio, so a later Pass recomputes
            // them.
            DBFactory.ProjectDbAccess.Update<T_Works>(s => new T_Works { qualifiedarea = null, qualifiedscale = null, ispassed = 0 }, id);

            return JsonText();
        }
    }
}
