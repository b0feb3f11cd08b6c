/*
 * Maintains the org tree (T_Orgs) through TreeHelper and serves the current user's entry list.
 * Nodes are added through TreeHelper with a node-type value but updated straight through the admin
 * database. The two tree reads differ only in the OrgAuthNodeType they pass, Province or
 * Organization, under the same root label.
 */
using System.Web;
using System.Web.Mvc;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GARVIVEX.Web;
using AgriAdmin.Model;

namespace CommonWeb.Controllers
{
    public class OrgAuthController : BaseController
    {
        // GET: /OrgAuth/

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult OrgUserEdit()
        {
            return View();
        }

        [HttpGet]
        public string GetNode(int id)
        {
            T_Orgs node = DBFactory.AdminDbAccess.Get<T_Orgs>(id);
            return JsonText(node);
        }

        public string GetAllNodes()
        {
            TreeNode node = TreeHelper<T_Orgs>.GetAllNodes("中华人民共和国", (int)OrgAuthNodeType.Province);
            return JsonText(node);
        }

        public string GetUserViewNodes()
        {
            TreeNode node = TreeHelper<T_Orgs>.GetAllNodes("中华人民共和国", (int)OrgAuthNodeType.Organization);
            return JsonText(node);
        }


        [HttpPost]
        public string GetNewSortNo()
        {
            return JsonText(TreeHelper<T_Orgs>.GetNewSortNo());
        }

        [HttpPost]
        public string Add()
        {
            var model = GetFormModel<T_Orgs>();
            // The id is drawn from the orgauth sequence before the insert, so the returned model
            // already carries it.
            model.id = DBFactory.DefaultSequence.nextval("orgauth_sequece");
            TreeHelper<T_Orgs>.Add<OrgNodeType>(model, (int)OrgAuthNodeType.Province);
            return JsonText(model);
        }

        [HttpPost]
        public string Update()
        {
            T_Orgs model = GetFormModel<T_Orgs>();
            // Update writes the row directly and does not go through TreeHelper, unlike Add and
            // Delete.
            DBFactory.AdminDbAccess.Update<T_Orgs>(model);
            return JsonText(model);
        }

        [HttpPost]
        public string Delete(int id)
        {
            TreeHelper<T_Orgs>.Delete(id);
            return JsonText();
        }

        public string ChangeSortIndex(int previd, int nextid)
        {
            TreeHelper<T_Orgs>.ChangeSortIndex(previd, nextid);
            return JsonText();
        }

        public string GetEntryInfos()
        {
            var user = CurrentUser;
            var tEntrys = AuthHelper.GetUserEntrys(user);
            var name = user.GetPlatName();
            // The user name and platform name are HTML-encoded before they go out, so any markup
            // in them shows as plain text. The entry list is sent unchanged.
            return JsonText(new { enties = tEntrys, UserName = this.Server.HtmlEncode(user.UserName), platName = this.Server.HtmlEncode(name) });
        }
    }
}
