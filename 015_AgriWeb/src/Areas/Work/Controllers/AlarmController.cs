/*
 * Renders the Work area's alarm page. WorkHelper fills the ViewBag for the current user and
 * requested type, and BtnType "Alarm" tells the view which buttons to show.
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
    public class AlarmController : BaseController
    {
        //
        // GET: /Work/Alarm/
        public ActionResult Index(string type)
        {
            WorkHelper.FillViewBag(CurrentUser, type, ViewBag, Response);
            ViewBag.BtnType = "Alarm";
            return View();
        }
    }
}
