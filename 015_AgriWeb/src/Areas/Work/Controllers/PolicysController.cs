/*
 * Shows the policy page for a work type, returns the policy for a type and organisation as JSON,
 * and saves a posted policy.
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
            // When the type has no entry in WorkPolicy, the view falls back to PolicyParam.洁净度 and
            // Conditon.大于.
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
           T_Policys policy=GetFormModel<T_Policys>();
           var funcType = Request.Form["FuncType"];
           // Only "Add" inserts, stamping the creation time and user; any other FuncType value
           // updates the posted record as it is.
           if (funcType == "Add")
           {
               policy.crttime = DateTime.Now;
               policy.crtuserid = CurrentUser.ID;
               DBFactory.ProjectDbAccess.Add<T_Policys>(policy);
           }
           else
           {
               DBFactory.ProjectDbAccess.Update<T_Policys>(policy);
           }
           // Echoes the policy back, including the creation fields set on insert.
           return JsonText(policy);
        }
    }
}
