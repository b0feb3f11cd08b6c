/*
 * Reads and writes permission grants for orgs and users. Each setter takes entry ids as a
 * serialized int array, hands them to AuthHelper and returns an empty JSON result. Each getter
 * returns the entry ids currently linked to that org or user in the relation table.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using GARVIVEX.Web;
using ServiceStack.Text;
using AgriAdmin.Model;
using GARVIVEX.Data.Condition;
using GARVIVEX.Data;

namespace CommonWeb.Controllers
{
    public class AuthSetController : BaseController
    {
        // GET: /AuthSet/

        public ActionResult OrgSet()
        {
            return View();
        }

        [HttpPost]
        public string SetOrgAuth(int orgid, string entryids, short inherit)
        {
            //添加继承信息     
            DBFactory.AdminDbAccess.Update<T_Orgs>(s => new T_Orgs() { inheritparent = inherit }, orgid);

            // entryids comes as text, for example "[3,7]", and GetFormModel turns it into int[].
            int[] ids = GetFormModel<int[]>(entryids);
            AuthHelper.SetOrgAuth(orgid, ids);
            return JsonText();
        }


        [HttpPost]
        public string GetOrgAuth(int orgid)
        {
            var validids = (from s in DBFactory.AdminDbAccess.QueryIEnumerable<R_Org_Entry>(s => s.orgid == orgid)
                            select s.entryid).ToArray();
            // The inherit flag is returned together with the ids in one JSON object.
            int? inherit= DBFactory.AdminDbAccess.Get<T_Orgs>(orgid).inheritparent;

            return JsonText(new {validids,inherit });
        }

        [HttpPost]
        public string SetUserAuth(int userid, string entryids)
        {
            int[] ids = GetFormModel<int[]>(entryids);
            AuthHelper.SetUserAuth(userid, ids);
            return JsonText();
        }

        [HttpPost]
        public string GetUserAuth(int userid)
        {
            int[] validids = (from s in DBFactory.AdminDbAccess.QueryIEnumerable<R_User_Entry>(s => s.userid == userid)
                             select s.entryid).ToArray();
            // hasUserId is 1 only when userid is listed in Config.SupAdmins, otherwise 0. It is
            // sent as a number, not a bool.
            int hasUserId = 0;
            if (Config.SupAdmins.Contains(userid))
                hasUserId = 1;                     

            // The org-derived ids are sent as their own field, apart from validids.
            var orgvalidids = AuthHelper.GetUserOrgEntryIDs(userid);

            return JsonText(new { validids, orgvalidids,hasUserId });
        }

    }
}
