/*
 * Renders the main work page and exposes WorkHelper's drill-down queries as JSON endpoints. Index
 * fills the shared ViewBag and sets BtnType to "Main". Each Get method passes its arguments
 * straight to the matching WorkHelper call and serialises the result with JsonText.
 */
using System;
using System.Web;
using System.Web.Mvc;
using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Data;
using GARVIVEX.Web;

namespace AgriWeb.Areas.Work.Controllers
{
    public class MainController : BaseController
    {
        public ActionResult Index(string type)
        {
            WorkHelper.FillViewBag(CurrentUser, type, ViewBag, Response);
            ViewBag.BtnType = "Main";
            return View();
        }

        public string GetChildOrgs(string worktype, string parentid, string parenttype)
        {
            return JsonText(WorkHelper.GetChildOrgs(worktype, parentid, parenttype));
        }

        public string GetCountyWorks(string worktype, string parentid, string parenttype)
        {
            return JsonText(WorkHelper.GetCountyWorks(worktype, parentid, parenttype));
        }

        public string GetTownWorks(string worktype, string parentid, string parenttype)
        {
            return JsonText(WorkHelper.GetTownWorks(worktype, parentid, parenttype));
        }

        public string GetCooperWorks(string worktype, string parentid, string parenttype)
        {
            return JsonText(WorkHelper.GetCooperWorks(worktype, parentid, parenttype));
        }

        public string GetMachineWorks(string worktype, string parentid)
        {
            // Convert.ToInt32 turns a null parentid into 0 and throws on non-numeric text.
            return JsonText(WorkHelper.GetMachineWorks(worktype, Convert.ToInt32(parentid)));
        }
    }
}
