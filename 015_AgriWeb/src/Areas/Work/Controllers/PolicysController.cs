/*
 * Renders the policy page for a work type and reads or saves T_Policys records as JSON. Index
 * takes the policy parameter and condition for the type from WorkPolicy's lookups, and uses fixed
 * defaults when the type has no entry.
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
    public class PolicysController : BaseController
    {
        public ActionResult Index(string type)
        {
            WorkHelper.FillViewBag(CurrentUser, type, ViewBag, Response);
            ViewBag.BtnType = "Policys";
            ViewBag.ParamName = WorkPolicy.Params.ContainsKey(type) ? WorkPolicy.Params[type] : PolicyParam.洁净度;
            ViewBag.ConditonName = WorkPolicy.Conditons.ContainsKey(type) ? WorkPolicy.Conditons[type] : Conditon.大于;
            return View();
        }

        public string GetData(short type,int orgid)
        {
            return JsonText(WorkPolicy.GetPolicy(type,orgid));
        }

        public string Save(short type)
        {
           T_Policys polict=GetFormModel<T_Policys>();
           var funType = Request.Form["FuncType"];
           // The posted FuncType decides the write: "Add" stamps the creation time and user before
           // inserting. Any other value updates the record as posted.
           if (funType == "Add")
           {
               polict.crttime = DateTime.Now;
               polict.crtuserid = CurrentUser.ID;
               DBFactory.ProjectDbAccess.Add<T_Policys>(polict);
           }
           else
           {
               DBFactory.ProjectDbAccess.Update<T_Policys>(polict);
           }
           return JsonText(polict);
        }
    }
}
